using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
	/// <summary>
	/// 入力データファイルのGENERAL5部
	/// </summary>
	public class SecGENERAL5 : JDTFile._SecBase
	{
		/// <summary>
		/// Passes the owning file and the name GENERAL5 to the base constructor.
		/// </summary>
		public SecGENERAL5(JDTFile jdtFile) : base(jdtFile, "GENERAL5") { }

		public int 見付け面積計算方法 { get { return Common.GetFieldInt(lines, 0, 0); } set { this.SetField<int>(lines, 0, 0, value, "見付け面積計算方法"); } }
		public double _87条用見付け面積Ｆ階下部Ｘ方向_使用しない { get { return Common.GetFieldReal(lines, 1, 0); } set { this.SetField<double>(lines, 1, 0, value, "_87条用見付け面積Ｆ階下部Ｘ方向_使用しない"); } }
		public double _87条用見付け面積Ｆ階下部Ｙ方向_使用しない { get { return Common.GetFieldReal(lines, 1, 1); } set { this.SetField<double>(lines, 1, 1, value, "_87条用見付け面積Ｆ階下部Ｙ方向_使用しない"); } }
		public double _87条用見付け面積Ｆ階上部Ｘ方向_使用しない { get { return Common.GetFieldReal(lines, 1, 2); } set { this.SetField<double>(lines, 1, 2, value, "_87条用見付け面積Ｆ階上部Ｘ方向_使用しない"); } }
		public double _87条用見付け面積Ｆ階上部Ｙ方向_使用しない { get { return Common.GetFieldReal(lines, 1, 3); } set { this.SetField<double>(lines, 1, 3, value, "_87条用見付け面積Ｆ階上部Ｙ方向_使用しない"); } }
		public double _87条用見付け面積１階下部Ｘ方向_使用しない { get { return Common.GetFieldReal(lines, 1, 4); } set { this.SetField<double>(lines, 1, 4, value, "_87条用見付け面積１階下部Ｘ方向_使用しない"); } }
		public double _87条用見付け面積１階下部Ｙ方向_使用しない { get { return Common.GetFieldReal(lines, 1, 5); } set { this.SetField<double>(lines, 1, 5, value, "_87条用見付け面積１階下部Ｙ方向_使用しない"); } }
		/// <summary>
		/// Fields 6 to 17, covering １階上部 through ４階下部, are the ones without the _使用しない suffix. The
		/// suffixed properties at fields 0 to 5, 18 and 19 still read and write their own columns
		/// exactly like these. Every position comes from a literal index, so removing or reordering
		/// a property shifts nothing else.
		/// </summary>
		public double _87条用見付け面積１階上部Ｘ方向 { get { return Common.GetFieldReal(lines, 1, 6); } set { this.SetField<double>(lines, 1, 6, value, "_87条用見付け面積１階上部Ｘ方向"); } }
		public double _87条用見付け面積１階上部Ｙ方向 { get { return Common.GetFieldReal(lines, 1, 7); } set { this.SetField<double>(lines, 1, 7, value, "_87条用見付け面積１階上部Ｙ方向"); } }
		public double _87条用見付け面積２階下部Ｘ方向 { get { return Common.GetFieldReal(lines, 1, 8); } set { this.SetField<double>(lines, 1, 8, value, "_87条用見付け面積２階下部Ｘ方向"); } }
		public double _87条用見付け面積２階下部Ｙ方向 { get { return Common.GetFieldReal(lines, 1, 9); } set { this.SetField<double>(lines, 1, 9, value, "_87条用見付け面積２階下部Ｙ方向"); } }
		public double _87条用見付け面積２階上部Ｘ方向 { get { return Common.GetFieldReal(lines, 1, 10); } set { this.SetField<double>(lines, 1, 10, value, "_87条用見付け面積２階上部Ｘ方向"); } }
		public double _87条用見付け面積２階上部Ｙ方向 { get { return Common.GetFieldReal(lines, 1, 11); } set { this.SetField<double>(lines, 1, 11, value, "_87条用見付け面積２階上部Ｙ方向"); } }
		public double _87条用見付け面積３階下部Ｘ方向 { get { return Common.GetFieldReal(lines, 1, 12); } set { this.SetField<double>(lines, 1, 12, value, "_87条用見付け面積３階下部Ｘ方向"); } }
		public double _87条用見付け面積３階下部Ｙ方向 { get { return Common.GetFieldReal(lines, 1, 13); } set { this.SetField<double>(lines, 1, 13, value, "_87条用見付け面積３階下部Ｙ方向"); } }
		public double _87条用見付け面積３階上部Ｘ方向 { get { return Common.GetFieldReal(lines, 1, 14); } set { this.SetField<double>(lines, 1, 14, value, "_87条用見付け面積３階上部Ｘ方向"); } }
		public double _87条用見付け面積３階上部Ｙ方向 { get { return Common.GetFieldReal(lines, 1, 15); } set { this.SetField<double>(lines, 1, 15, value, "_87条用見付け面積３階上部Ｙ方向"); } }
		public double _87条用見付け面積４階下部Ｘ方向 { get { return Common.GetFieldReal(lines, 1, 16); } set { this.SetField<double>(lines, 1, 16, value, "_87条用見付け面積４階下部Ｘ方向"); } }
		public double _87条用見付け面積４階下部Ｙ方向 { get { return Common.GetFieldReal(lines, 1, 17); } set { this.SetField<double>(lines, 1, 17, value, "_87条用見付け面積４階下部Ｙ方向"); } }
		public double _87条用見付け面積４階上部Ｘ方向_使用しない { get { return Common.GetFieldReal(lines, 1, 18); } set { this.SetField<double>(lines, 1, 18, value, "_87条用見付け面積４階上部Ｘ方向_使用しない"); } }
		public double _87条用見付け面積４階上部Ｙ方向_使用しない { get { return Common.GetFieldReal(lines, 1, 19); } set { this.SetField<double>(lines, 1, 19, value, "_87条用見付け面積４階上部Ｙ方向_使用しない"); } }
		public double _46条用見付け面積Ｆ階下部Ｘ方向_使用しない { get { return Common.GetFieldReal(lines, 2, 0); } set { this.SetField<double>(lines, 2, 0, value, "_46条用見付け面積Ｆ階下部Ｘ方向_使用しない"); } }
		public double _46条用見付け面積Ｆ階下部Ｙ方向_使用しない { get { return Common.GetFieldReal(lines, 2, 1); } set { this.SetField<double>(lines, 2, 1, value, "_46条用見付け面積Ｆ階下部Ｙ方向_使用しない"); } }
		public double _46条用見付け面積Ｆ階上部Ｘ方向_使用しない { get { return Common.GetFieldReal(lines, 2, 2); } set { this.SetField<double>(lines, 2, 2, value, "_46条用見付け面積Ｆ階上部Ｘ方向_使用しない"); } }
		public double _46条用見付け面積Ｆ階上部Ｙ方向_使用しない { get { return Common.GetFieldReal(lines, 2, 3); } set { this.SetField<double>(lines, 2, 3, value, "_46条用見付け面積Ｆ階上部Ｙ方向_使用しない"); } }
		public double _46条用見付け面積１階下部Ｘ方向_使用しない { get { return Common.GetFieldReal(lines, 2, 4); } set { this.SetField<double>(lines, 2, 4, value, "_46条用見付け面積１階下部Ｘ方向_使用しない"); } }
		public double _46条用見付け面積１階下部Ｙ方向_使用しない { get { return Common.GetFieldReal(lines, 2, 5); } set { this.SetField<double>(lines, 2, 5, value, "_46条用見付け面積１階下部Ｙ方向_使用しない"); } }
		public double _46条用見付け面積１階上部Ｘ方向 { get { return Common.GetFieldReal(lines, 2, 6); } set { this.SetField<double>(lines, 2, 6, value, "_46条用見付け面積１階上部Ｘ方向"); } }
		public double _46条用見付け面積１階上部Ｙ方向 { get { return Common.GetFieldReal(lines, 2, 7); } set { this.SetField<double>(lines, 2, 7, value, "_46条用見付け面積１階上部Ｙ方向"); } }
		public double _46条用見付け面積２階下部Ｘ方向 { get { return Common.GetFieldReal(lines, 2, 8); } set { this.SetField<double>(lines, 2, 8, value, "_46条用見付け面積２階下部Ｘ方向"); } }
		public double _46条用見付け面積２階下部Ｙ方向 { get { return Common.GetFieldReal(lines, 2, 9); } set { this.SetField<double>(lines, 2, 9, value, "_46条用見付け面積２階下部Ｙ方向"); } }
		public double _46条用見付け面積２階上部Ｘ方向 { get { return Common.GetFieldReal(lines, 2, 10); } set { this.SetField<double>(lines, 2, 10, value, "_46条用見付け面積２階上部Ｘ方向"); } }
		public double _46条用見付け面積２階上部Ｙ方向 { get { return Common.GetFieldReal(lines, 2, 11); } set { this.SetField<double>(lines, 2, 11, value, "_46条用見付け面積２階上部Ｙ方向"); } }
		public double _46条用見付け面積３階下部Ｘ方向 { get { return Common.GetFieldReal(lines, 2, 12); } set { this.SetField<double>(lines, 2, 12, value, "_46条用見付け面積３階下部Ｘ方向"); } }
		public double _46条用見付け面積３階下部Ｙ方向 { get { return Common.GetFieldReal(lines, 2, 13); } set { this.SetField<double>(lines, 2, 13, value, "_46条用見付け面積３階下部Ｙ方向"); } }
		public double _46条用見付け面積３階上部Ｘ方向 { get { return Common.GetFieldReal(lines, 2, 14); } set { this.SetField<double>(lines, 2, 14, value, "_46条用見付け面積３階上部Ｘ方向"); } }
		public double _46条用見付け面積３階上部Ｙ方向 { get { return Common.GetFieldReal(lines, 2, 15); } set { this.SetField<double>(lines, 2, 15, value, "_46条用見付け面積３階上部Ｙ方向"); } }
		public double _46条用見付け面積４階下部Ｘ方向 { get { return Common.GetFieldReal(lines, 2, 16); } set { this.SetField<double>(lines, 2, 16, value, "_46条用見付け面積４階下部Ｘ方向"); } }
		public double _46条用見付け面積４階下部Ｙ方向 { get { return Common.GetFieldReal(lines, 2, 17); } set { this.SetField<double>(lines, 2, 17, value, "_46条用見付け面積４階下部Ｙ方向"); } }
		public double _46条用見付け面積４階上部Ｘ方向_使用しない { get { return Common.GetFieldReal(lines, 2, 18); } set { this.SetField<double>(lines, 2, 18, value, "_46条用見付け面積４階上部Ｘ方向_使用しない"); } }
		public double _46条用見付け面積４階上部Ｙ方向_使用しない { get { return Common.GetFieldReal(lines, 2, 19); } set { this.SetField<double>(lines, 2, 19, value, "_46条用見付け面積４階上部Ｙ方向_使用しない"); } }

		/// <summary>
		/// Yields lazily, giving ':' plus Name first and then each stored line unchanged. A fresh
		/// enumeration reads lines again, so it picks up values changed through the setters.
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
		/// The return of base.Deserialize is ignored, and true comes back whatever lines contains,
		/// including an empty list.
		/// </summary>
		public override bool Deserialize(List<string> lines)
		{
			base.Deserialize(lines);

			//本来は項目チェックをするとこだけど
			//現在は決め打ちで読むので、やめておく

			return true;
		}
		/// <summary>
		/// A null section yields an instance on which Deserialize was never called, so its lines
		/// are only those the base constructor prepared.
		/// </summary>
		public static SecGENERAL5 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
		{
			var s = new SecGENERAL5(jdtFile);
			if (section != null) s.Deserialize(section.strLines);
			return s;
		}

		/// <summary>
		/// Overwrites the name and lines of an existing raw section from this instance's current
		/// state, returning true on success.
		/// </summary>
		public bool Write(JDTFile.SectionRaw section)
		{
			// Returns false when there is no target, before anything is serialized or changed.
			if (section == null) return false;
			// Serialize runs twice here. First gives the ':' header, and the second pass skips
			// that header and copies the remaining lines into a new list through ToList.
			section.SectionName = this.Serialize().First();
			section.strLines = this.Serialize().Skip(1).ToList();
			return true;
		}

	}

}
