/*
 * Gives string access to the GENERAL4 section of an input data file, one value per line of the
 * list inherited from JDTFile._SecBase. Read creates an instance and, when a raw section is
 * supplied, passes its lines to Deserialize, which stores them through the base. Each property
 * reads or replaces the data at its own line index, and Serialize writes the section back out as a
 * ':' header followed by those lines.
 */
using System.Collections.Generic;

namespace GARROLIN.JDT
{
	/// <summary>
	/// 入力データファイルのGENERAL4部
	/// </summary>
	public class SecGENERAL4 : JDTFile._SecBase
	{
		/// <summary>
		/// Passes the owning file and the name GENERAL4 to the base constructor, and sets nothing
		/// else here.
		/// </summary>
		public SecGENERAL4(JDTFile jdtFile) : base(jdtFile, "GENERAL4") { }
		/// <summary>
		/// Each property takes only a line index, from 0 to 24 in declaration order. It reads
		/// through GetFieldStrData and writes through SetFieldsValue along with its own name. The
		/// value stays a string, so any conversion to numbers is up to the caller.
		/// </summary>
		public string 屋根固定荷重 { get { return Common.GetFieldStrData(lines, 0); } set { this.SetFieldsValue(lines, 0, value, "屋根固定荷重"); } }
		public string 天井固定荷重 { get { return Common.GetFieldStrData(lines, 1); } set { this.SetFieldsValue(lines, 1, value, "天井固定荷重"); } }
		public string _１階床固定荷重 { get { return Common.GetFieldStrData(lines, 2); } set { this.SetFieldsValue(lines, 2, value, "_１階床固定荷重"); } }
		public string _２階床固定荷重 { get { return Common.GetFieldStrData(lines, 3); } set { this.SetFieldsValue(lines, 3, value, "_２階床固定荷重"); } }
		public string _３階床固定荷重 { get { return Common.GetFieldStrData(lines, 4); } set { this.SetFieldsValue(lines, 4, value, "_３階床固定荷重"); } }
		public string 外壁１階固定荷重 { get { return Common.GetFieldStrData(lines, 5); } set { this.SetFieldsValue(lines, 5, value, "外壁１階固定荷重"); } }
		public string 外壁２階固定荷重 { get { return Common.GetFieldStrData(lines, 6); } set { this.SetFieldsValue(lines, 6, value, "外壁２階固定荷重"); } }
		public string 外壁３階固定荷重 { get { return Common.GetFieldStrData(lines, 7); } set { this.SetFieldsValue(lines, 7, value, "外壁３階固定荷重"); } }
		public string 内壁１階固定荷重 { get { return Common.GetFieldStrData(lines, 8); } set { this.SetFieldsValue(lines, 8, value, "内壁１階固定荷重"); } }
		public string 内壁２階固定荷重 { get { return Common.GetFieldStrData(lines, 9); } set { this.SetFieldsValue(lines, 9, value, "内壁２階固定荷重"); } }
		public string 内壁３階固定荷重 { get { return Common.GetFieldStrData(lines, 10); } set { this.SetFieldsValue(lines, 10, value, "内壁３階固定荷重"); } }
		public string その他１固定荷重 { get { return Common.GetFieldStrData(lines, 11); } set { this.SetFieldsValue(lines, 11, value, "その他１固定荷重"); } }
		public string その他２固定荷重 { get { return Common.GetFieldStrData(lines, 12); } set { this.SetFieldsValue(lines, 12, value, "その他２固定荷重"); } }
		public string その他３固定荷重 { get { return Common.GetFieldStrData(lines, 13); } set { this.SetFieldsValue(lines, 13, value, "その他３固定荷重"); } }
		public string その他４固定荷重 { get { return Common.GetFieldStrData(lines, 14); } set { this.SetFieldsValue(lines, 14, value, "その他４固定荷重"); } }
		public string その他５固定荷重 { get { return Common.GetFieldStrData(lines, 15); } set { this.SetFieldsValue(lines, 15, value, "その他５固定荷重"); } }
		public string その他６固定荷重 { get { return Common.GetFieldStrData(lines, 16); } set { this.SetFieldsValue(lines, 16, value, "その他６固定荷重"); } }
		public string その他７固定荷重 { get { return Common.GetFieldStrData(lines, 17); } set { this.SetFieldsValue(lines, 17, value, "その他７固定荷重"); } }
		public string その他８固定荷重 { get { return Common.GetFieldStrData(lines, 18); } set { this.SetFieldsValue(lines, 18, value, "その他８固定荷重"); } }
		public string その他９固定荷重 { get { return Common.GetFieldStrData(lines, 19); } set { this.SetFieldsValue(lines, 19, value, "その他９固定荷重"); } }
		public string その他１０固定荷重 { get { return Common.GetFieldStrData(lines, 20); } set { this.SetFieldsValue(lines, 20, value, "その他１０固定荷重"); } }
		public string その他１１固定荷重 { get { return Common.GetFieldStrData(lines, 21); } set { this.SetFieldsValue(lines, 21, value, "その他１１固定荷重"); } }
		public string その他１２固定荷重 { get { return Common.GetFieldStrData(lines, 22); } set { this.SetFieldsValue(lines, 22, value, "その他１２固定荷重"); } }
		public string その他１３固定荷重 { get { return Common.GetFieldStrData(lines, 23); } set { this.SetFieldsValue(lines, 23, value, "その他１３固定荷重"); } }
		public string その他１４固定荷重 { get { return Common.GetFieldStrData(lines, 24); } set { this.SetFieldsValue(lines, 24, value, "その他１４固定荷重"); } }

		/// <summary>
		/// Lazy iterator that yields ':' plus Name, then every stored line in order. Enumerating it
		/// again reads lines afresh.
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
		/// Returns true for any input, and the base result is not looked at.
		/// </summary>
		public override bool Deserialize(List<string> lines)
		{
			base.Deserialize(lines);

			//本来は項目チェックをするとこだけど
			//現在は決め打ちで読むので、やめておく

			return true;
		}

		/// <summary>
		/// If section is null, no Deserialize call is made, and the instance keeps only the lines
		/// the base constructor provides.
		/// </summary>
		public static SecGENERAL4 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
		{
			var s = new SecGENERAL4(jdtFile);
			if (section != null) s.Deserialize(section.strLines);
			return s;
		}
	}

}
