/*
 * Gives typed access to the GENERAL3 section of an input data file by reading and writing
 * individual fields in the line list inherited from JDTFile._SecBase. Read builds an instance from
 * a raw section and hands its lines to Deserialize, which only stores them through the base. The
 * properties then get and set single values by line index and field index. Write turns the current
 * state back into a raw section, using Serialize to produce a header line followed by the stored
 * lines.
 */
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
	/// <summary>
	/// 入力データファイルのGENERAL3部
	/// </summary>
	public class SecGENERAL3 : JDTFile._SecBase
	{
        /// <summary>
        /// Passes the owning file and the name GENERAL3 to the base constructor; lines holds
        /// whatever the base sets up until Deserialize is called.
        /// </summary>
        public SecGENERAL3(JDTFile jdtFile) : base(jdtFile, "GENERAL3") { }


        public double _１階床高さ { get { return Common.GetFieldReal(lines, 0, 0); } set { this.SetField<double>(lines, 0, 0, value, "_１階床高さ"); } }
        public double _１階階高 { get { return Common.GetFieldReal(lines, 0, 1); } set { this.SetField<double>(lines, 0, 1, value, "_１階階高"); } }
        public double _２階階高 { get { return Common.GetFieldReal(lines, 0, 2); } set { this.SetField<double>(lines, 0, 2, value, "_２階階高"); } }
        public double _３階階高 { get { return Common.GetFieldReal(lines, 0, 3); } set { this.SetField<double>(lines, 0, 3, value, "_３階階高"); } }
        public double 軒高 { get { return Common.GetFieldReal(lines, 0, 4); } set { this.SetField<double>(lines, 0, 4, value, "軒高"); } }
        public double 最高高さ { get { return Common.GetFieldReal(lines, 0, 5); } set { this.SetField<double>(lines, 0, 5, value, "最高高さ"); } }
        public double 階高差 { get { return Common.GetFieldReal(lines, 0, 6); } set { this.SetField<double>(lines, 0, 6, value, "階高差"); } }
        public int 重い屋根 { get { return Common.GetFieldInt(lines, 1, 0); } set { this.SetField<int>(lines, 1, 0, value, "重い屋根"); } }
        public int 屋根種類 { get { return Common.GetFieldInt(lines, 1, 1); } set { this.SetField<int>(lines, 1, 1, value, "屋根種類"); } }
        public double 軒出X { get { return Common.GetFieldReal(lines, 1, 2); } set { this.SetField<double>(lines, 1, 2, value, "軒出X"); } }
        public double 軒出Y { get { return Common.GetFieldReal(lines, 1, 3); } set { this.SetField<double>(lines, 1, 3, value, "軒出Y"); } }
        public double 屋根勾配X { get { return Common.GetFieldReal(lines, 2, 0); } set { this.SetField<double>(lines, 2, 0, value, "屋根勾配X"); } }
        public double 屋根勾配Y { get { return Common.GetFieldReal(lines, 2, 1); } set { this.SetField<double>(lines, 2, 1, value, "屋根勾配Y"); } }
        public double _１階床面積 { get { return Common.GetFieldReal(lines, 3, 0); } set { this.SetField<double>(lines, 3, 0, value, "_１階床面積"); } }
        public double _２階床面積 { get { return Common.GetFieldReal(lines, 3, 1); } set { this.SetField<double>(lines, 3, 1, value, "_２階床面積"); } }
        public double _３階床面積 { get { return Common.GetFieldReal(lines, 3, 2); } set { this.SetField<double>(lines, 3, 2, value, "_３階床面積"); } }
        public double _１階ロフト面積 { get { return Common.GetFieldReal(lines, 4, 0); } set { this.SetField<double>(lines, 4, 0, value, "_１階ロフト面積"); } }
        public double _２階ロフト面積 { get { return Common.GetFieldReal(lines, 4, 1); } set { this.SetField<double>(lines, 4, 1, value, "_２階ロフト面積"); } }
        public double _３階ロフト面積 { get { return Common.GetFieldReal(lines, 4, 2); } set { this.SetField<double>(lines, 4, 2, value, "_３階ロフト面積"); } }
        public double _１階ロフト高 { get { return Common.GetFieldReal(lines, 5, 0); } set { this.SetField<double>(lines, 5, 0, value, "_１階ロフト高"); } }
        public double _２階ロフト高 { get { return Common.GetFieldReal(lines, 5, 1); } set { this.SetField<double>(lines, 5, 1, value, "_２階ロフト高"); } }
        public double _３階ロフト高 { get { return Common.GetFieldReal(lines, 5, 2); } set { this.SetField<double>(lines, 5, 2, value, "_３階ロフト高"); } }



        /// <summary>
        /// Yields lazily, giving ':' plus Name first and then every stored line unchanged. Each
        /// enumeration walks lines again, so it reflects any setter calls made since the last one.
        /// </summary>
        public override IEnumerable<string> Serialize()
		{
			yield return ":" + this.Name;
			foreach (var item in lines)
			{
				yield return item;
			}

		}

		/// <summary>
		/// The return value of base.Deserialize is not used, and this override returns true for any
		/// input.
		/// </summary>
		public override bool Deserialize(List<string> lines)
		{
			base.Deserialize(lines);

			//本来は項目チェックをするとこだけど
			//現在は決め打ちで読むので、やめておく

			return true;
		}
		/// <summary>
		/// When section is null, the new instance is returned without Deserialize, so its lines are
		/// only what the base constructor set up.
		/// </summary>
		public static SecGENERAL3 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
		{
			var s = new SecGENERAL3(jdtFile);
			if (section != null) s.Deserialize(section.strLines);
			return s;
		}

		/// <summary>
		/// Copies this section into an existing raw section and returns true. A null section
		/// returns false and nothing is written.
		/// </summary>
		public bool Write(JDTFile.SectionRaw section)
		{
			if (section == null) return false;
			// Serialize is enumerated twice. First takes the header, and a fresh enumeration with
			// Skip(1) yields the body lines, which ToList gathers into a new list rather than
			// handing out lines itself.
			section.SectionName = this.Serialize().First();
			section.strLines = this.Serialize().Skip(1).ToList();
			return true;
		}

	}

}
