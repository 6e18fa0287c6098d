/*
 * Turns a section of text lines into a list of wall items, and turns the list back into lines.
 * Read builds the section and calls Deserialize, which takes a count from the first line and then
 * passes later lines in pairs to Item.Read. Serialize emits the section name, the item count and
 * each item's two lines, and Write keeps everything after the name as the section's lines, so
 * Deserialize finds the count first. Each Item checks its four grid indices against the file's X
 * and Y grids, converts them to positions, and packs brace type and brace size into one integer
 * field.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
	/// <summary>構造計算用の耐力壁情報</summary>
	public class SecTAIRYOKU_KABE : JDTFile._SecBase
	{
		/// <summary>耐力壁情報を作成
		/// </summary>
		public SecTAIRYOKU_KABE(JDTFile jdtFile, string strName, int iFloor) : 
			base(jdtFile, strName, iFloor)
		{
		}
		/// <inheritdoc/>
		public override bool Deserialize(List<string> lines)
		{
			base.Deserialize(lines);
			for (int cnt = Common.GetFieldInt(lines, 0), pos = 1;
				cnt > 0 && pos + 1 < lines.Count;
				pos += 2)
			{
				// Read returns null when a grid index is out of range, and that pair is skipped
				// without stopping the loop.
				Item item = Item.Read(jdtFile, lines[pos], lines[pos + 1]);
				if (item != null) {
					Items.Add(item);
				}
			}
			// Bad items are dropped rather than failing the section, so this override reports
			// success whenever the loop finishes.
			return true;
		}
		/// <inheritdoc/>
		public override IEnumerable<string> Serialize()
		{
			yield return Name;
			// The count written here is what Deserialize reads back from lines[0].
			yield return Common.ValueToString(Items.Count);
			foreach (JDTFile.ItemBase item in Items) {
				foreach (string str in item.Serialize()) {
					yield return str;
				}
			}
		}
		/// <summary>耐力壁情報を作成
		/// </summary>
		public static SecTAIRYOKU_KABE Read(JDTFile jdtFile, JDTFile.SectionRaw section, int iFloor)
		{
			// With a null section the result has an empty name and no items, and no parsing is
			// done.
			SecTAIRYOKU_KABE gly = new SecTAIRYOKU_KABE(jdtFile, section != null ? section.SectionName : "", iFloor);
			if (section != null && !gly.Deserialize(section.strLines)) {
				return null;
			}
			return gly;
		}
		/// <summary>情報保存
		/// </summary>
		public bool Write(JDTFile.SectionRaw section)
		{
			if (section == null) {
				return false;
			}
			// Serialize is enumerated twice: once here for the name, and once below for every line
			// after it, which starts with the count line.
			section.SectionName = Serialize().First();
			section.strLines = Serialize().Skip(1).ToList();
			return true;
		}

		/// <summary>
		/// 					/[対象葺き範囲X1]	/[対象葺き範囲Y1] / [対象葺き範囲X2] / [対象葺き範囲Y2] / [壁倍率] / [筋かいNZ情報] / [[true]真壁/[false]大壁] / [[Command]PUSH方向] / [[Command]PULL方向] / [[Command]NZ方向] / [壁の剛性] / [横架材天端間高さ] / [筋交いの種別] / 0 / - -
		/// </summary>
		/// <!--
		/// 					/[対象葺き範囲X1]
		/// 					/[対象葺き範囲Y1]
		/// 					/[対象葺き範囲X2]
		/// 					/[対象葺き範囲Y2]
		/// 					/[壁倍率]
		/// 					/[筋かいNZ情報]
		/// 					/[[true]真壁/[false]大壁]
		/// 					/[[Command]PUSH方向]
		/// 					/[[Command]PULL方向]
		/// 					/[[Command]NZ方向]
		/// 					/[壁の剛性]
		/// 					/[横架材天端間高さ]
		/// 					/[筋交いの種別]
		/// 					/0
		/// 					/- -
		/// -->
		public class Item : JDTFile.ItemBase
		{
			/// <summary>x始点のグリッド番号</summary>
			public int xIdx1 => Pos[0].x.idx;
			/// <summary>y始点のグリッド番号</summary>
			public int yIdx1 => Pos[0].y.idx;
			/// <summary>x終点のグリッド番号</summary>
			public int xIdx2 => Pos[1].x.idx;
			/// <summary>y終点のグリッド番号</summary>
			public int yIdx2 => Pos[1].y.idx;
			/// <summary>壁倍率
			/// 
			/// __Ｄ：壁倍率の対象範囲</summary>
			[Developer(Seq=1)]
			public double 面材壁倍率 { get { return 面材壁倍率_; } set { SetProperty(ref 面材壁倍率_, value); } }
			private double 面材壁倍率_;
			/// <summary>0:NZ 1:N 2:X</summary>
			public int 筋違タイプ { get { return 筋違タイプ_; } set {SetProperty(ref 筋違タイプ_, value); } }
			private int 筋違タイプ_;
			public int 筋違寸法 { get { return 筋違寸法_; } set { SetProperty(ref 筋違寸法_, value); } }
			private int 筋違寸法_;
			/// <summary>
			/// Packs brace size and type into one value. For example, size 3 gives 771 for type 2,
			/// since (3&lt;&lt;8)|3 = 768+3; 768 for type 0; and 3 for any other type. Only sizes
			/// from 0 to 255 fit in one byte and unpack to the same values.
			/// </summary>
			public int alpNZX { get {
				switch (筋違タイプ) {
				case 2:
					return (筋違寸法 << 8) | 筋違寸法;
				case 0:
					return 筋違寸法 << 8;
				default:
					return 筋違寸法;
				}
			} }
			public bool 真壁 { get { return 真壁_; } set { SetProperty(ref 真壁_, value); } }
			private bool 真壁_;
			public int alppush { get { return alppush_; } set { SetProperty(ref alppush_, value); } }
			private int alppush_;
			public int alppull { get { return alppull_; } set { SetProperty(ref alppull_, value); } }
			private int alppull_;
			public int alpNZ { get { return alpNZ_; } set { SetProperty(ref alpNZ_, value); } }
			private int alpNZ_;
			public int 変位角 { get { return 変位角_; } set { SetProperty(ref 変位角_, value); } }
			private int 変位角_;
			public double 横架材天端間高さ { get { return 横架材天端間高さ_; } set { SetProperty(ref 横架材天端間高さ_, value); } }
			private double 横架材天端間高さ_;
			/// <summary>筋交いの種別
			/// 筋違種類
			/// </summary>
			public int 筋交いの種別 { get { return 筋交いの種別_; } set { SetProperty(ref 筋交いの種別_, value); } }
			private int 筋交いの種別_;
			public string CadBOT { get { return CadBOT_; } set { SetProperty(ref CadBOT_, value); } }
			private string CadBOT_;

			/// <summary>面材
			/// ALPcal[10]
			/// </summary>
			public double 面材 => 面材壁倍率;
			/// <summary>壁の剛性
			/// ALPcal[12]
			/// </summary>
			public int 壁の剛性 => 変位角;

			/// <summary>筋かいNZ情報の寸法部を取得
			/// </summary>
			private static int GetValue筋違寸法(int alpNZX)
			{
				// The low byte is used first because types N and X both store the size there. Only
				// type Z leaves it empty, so for Z the size comes from the second byte: 768 gives
				// 3.
				if ((alpNZX & 255) != 0) {
					return alpNZX & 255;
				} else {
					return (alpNZX & 65280) >> 8;
				}
			}

			/// <summary>筋かいNZ情報の筋違タイプを取得
			/// </summary>
			private static int GetValue筋違タイプ(int alpNZX)
			{
				// The type comes from which bytes are nonzero. 768 gives 0, 3 gives 1 and 771
				// gives 2.
				if (筋違IsZ(alpNZX)) {
					return 0;
				} else if (筋違IsN(alpNZX)) {
					return 1;
				} else if (筋違IsX(alpNZX)) {
					return 2;
				}
				// A value of 0 matches none of the tests, so it reads as type 0 with size 0. Type
				// 2 with size 0 is also written as 0, so it comes back as type 0.
				return 0;
			}
			/// <summary>Nか判定
			/// </summary>
			private static bool 筋違IsN(int val)
			{
				return (val & 255) != 0 && (val & 65280) == 0;
			}
			/// <summary>Zか判定
			/// </summary>
			private static bool 筋違IsZ(int val)
			{
				return (val & 65280) != 0 && (val & 255) == 0;
			}
			/// <summary>Xか判定
			/// </summary>
			private static bool 筋違IsX(int val)
			{
				return (val & 255) != 0 && (val & 65280) != 0;
			}

			/// <summary>新規作成
			/// </summary>
			protected Item(JDTFile jdtFile) : 
				base(jdtFile)
			{
				// The push, pull and NZ values and the brace kind are not set here and keep their
				// default of zero.
				面材壁倍率_ = 0;
				筋違タイプ_ = 0;
				筋違寸法_ = 0;
				真壁_ = false;
				変位角_ = 0;
				横架材天端間高さ_ = 0;
				CadBOT_ = "";
				// Two positions, start and end. Read overwrites both once the indices are known.
				Pos = new Position[2] { new Position(), new Position() };
			}

			/// <summary>コピー作成
			/// </summary>
			protected Item(Item a, bool fCreateNew) : 
				base(a, fCreateNew)
			{
				面材壁倍率_ = a.面材壁倍率_;
				筋違タイプ_ = a.筋違タイプ_;
				筋違寸法_ = a.筋違寸法_;
				真壁_ = a.真壁_;
				alppush_ = a.alppush_;
				alppull_ = a.alppull_;
				alpNZ_ = a.alpNZ_;
				変位角_ = a.変位角_;
				横架材天端間高さ_ = a.横架材天端間高さ_;
				筋交いの種別_ = a.筋交いの種別_;
				CadBOT_ = a.CadBOT_;
			}

			/// <summary>コピー作成
			/// </summary>
			public override object Clone() => new Item(this, false);
			/// <summary>コピー新規作成
			/// </summary>
			public override object CreateCopy() => new Item(this, true);
			/// <summary>新規作成
			/// </summary>
			public static Item CreateNew(JDTFile jdtFile) => new Item(jdtFile);

			public bool Deserialize(string line1, string line2)
			{
				List<List<string>> Fields = new List<List<string>>() { new List<string>(), new List<string>() };
				// Fields are separated by spaces. RemoveEmptyEntries lets several spaces count as
				// one separator.
				Fields[0] = line1.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
				Fields[1] = line2.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
				// These locals hide the xIdx1 to yIdx2 properties, which read from Pos. Pos is
				// only set at the end, after both range checks pass.
				int xIdx1 = Common.FieldsIntValue(Fields[0], 0);
				int yIdx1 = Common.FieldsIntValue(Fields[0], 1);
				int xIdx2 = Common.FieldsIntValue(Fields[0], 2);
				int yIdx2 = Common.FieldsIntValue(Fields[0], 3);
				// Grid indices start at 1, so valid values run from 1 to the grid count. A failure
				// returns before any property is changed.
				if (xIdx1 < 1 || xIdx1 > jdtFile.GridX.Count || xIdx2 < 1 || xIdx2 > jdtFile.GridX.Count) {
					return false;
				}
				if (yIdx1 < 1 || yIdx1 > jdtFile.GridY.Count || yIdx2 < 1 || yIdx2 > jdtFile.GridY.Count) {
					return false;
				}
				面材壁倍率 = Common.FieldsRealValue(Fields[0], 4);
				var 筋違 = Common.FieldsIntValue(Fields[0], 5);
				// Field 5 holds the packed brace value from alpNZX. It is split back into size and
				// type here.
				筋違寸法 = GetValue筋違寸法(筋違);
				筋違タイプ = GetValue筋違タイプ(筋違);
				真壁 = Common.FieldsBoolValue(Fields[0], 6);
				alppush = Common.FieldsIntValue(Fields[0], 7);
				alppull = Common.FieldsIntValue(Fields[0], 8);
				alpNZ = Common.FieldsIntValue(Fields[0], 9);
				変位角 = Common.FieldsIntValue(Fields[0], 10);
				横架材天端間高さ = Common.FieldsRealValue(Fields[0], 11);
				筋交いの種別 = Common.FieldsIntValue(Fields[0], 12);
				CadBOT = Common.FieldsStringValue(Fields[1], 0);
				// Pos keeps the index as well as the real coordinate, which is why Serialize can
				// write indices from Pos again.
				Pos[0] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, xIdx1, yIdx1);
				Pos[1] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, xIdx2, yIdx2);

				return true;
			}

			public override IEnumerable<string> Serialize()
			{
				List<string> Field = new List<string>();
				Field.Clear();
				Common.SetFieldValue(Field, 0, Common.ValueToString(xIdx1));
				Common.SetFieldValue(Field, 1, Common.ValueToString(yIdx1));
				Common.SetFieldValue(Field, 2, Common.ValueToString(xIdx2));
				Common.SetFieldValue(Field, 3, Common.ValueToString(yIdx2));
				Common.SetFieldValue(Field, 4, Common.ValueToString(面材壁倍率));
				// The packed value is rebuilt from type and size, not kept from the file. So an
				// unusual input, such as a size above 255, is not written back unchanged.
				Common.SetFieldValue(Field, 5, Common.ValueToString(alpNZX));
				Common.SetFieldValue(Field, 6, Common.ValueToString(真壁));
				Common.SetFieldValue(Field, 7, Common.ValueToString(alppush));
				Common.SetFieldValue(Field, 8, Common.ValueToString(alppull));
				Common.SetFieldValue(Field, 9, Common.ValueToString(alpNZ));
				Common.SetFieldValue(Field, 10, Common.ValueToString(変位角));
				Common.SetFieldValue(Field, 11, Common.ValueToString(横架材天端間高さ));
				Common.SetFieldValue(Field, 12, Common.ValueToString(筋交いの種別));
				// Fields 13 and 14 are always written as "0", and Deserialize does not read them.
				Common.SetFieldValue(Field, 13, "0");
				Common.SetFieldValue(Field, 14, "0");
				yield return string.Join(" ", Field);
				Field.Clear();
				// The second line carries only CadBOT. Deserialize reads only its first field.
				Common.SetFieldValue(Field, 0, CadBOT);
				yield return string.Join(" ", Field);
			}

			/// <summary>耐力壁情報を作成
			/// </summary>
			public static Item Read(JDTFile jdtFile, string line1, string line2)
			{
				// A line that fails the grid checks yields null, so no item with default fields is
				// added.
				Item item = new Item(jdtFile);
				if (!item.Deserialize(line1, line2)) {
					return null;
				}
				return item;
			}
		}
	}
}
