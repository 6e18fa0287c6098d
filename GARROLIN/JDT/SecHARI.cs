/*
 * Reads and writes the beam section for one floor index. Each beam is an Item spanning two grid
 * points and stored as two text lines. Read builds the section from a raw section, and Deserialize
 * walks its lines two at a time, handing each pair to Item.Read, which drops beams whose grid
 * indices fall outside the file's GridX or GridY. Serialize emits the name, the item count and
 * each item's lines, and Write splits that output back into a raw section's name and body.
 * UpdateBy計算結果 merges freshly parsed beams into existing ones by type and endpoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GARROLIN.JDT
{
    /// <summary>
    /// Section whose Items are beam Items; the name and floor index go to the base section, and
    /// base.Deserialize runs before any beam is parsed.
    /// </summary>
    public class SecHARI : JDTFile._SecBase
    {
        public SecHARI(JDTFile jdtFile, string strName, int iFloor) : base(jdtFile, strName, iFloor) { }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);

            var iLine = 0;
            var n = Common.GetFieldInt(lines, iLine, 0);
            // Example: with lines count, A1, A2, B1, B2 (Count 5), the passes read A1/A2 at index
            // 1 and B1/B2 at index 3, then stop because 4 + 2 is not below 5.
            while (n > 0 && iLine + 2 < lines.Count)
            {
                iLine += 1;
                var adata = Item.Read(jdtFile, lines[iLine], lines[iLine + 1]);
                if (adata != null)
                {
                    Items.Add(adata);
                }

                iLine += 1;
            }

            return true;
        }

        /// <summary>
        /// A null raw section still yields an empty section named with an empty string; null comes
        /// back only when Deserialize reports failure.
        /// </summary>
        public static new SecHARI Read(JDTFile jdtFile, JDTFile.SectionRaw section, int iFloor)
        {
            var mem = new SecHARI(jdtFile, (section != null ? section.SectionName : ""), iFloor);
            if (section != null)
            {
                if (!mem.Deserialize(section.strLines))
                {
                    return null;
                }
            }
            return mem;
        }

        /// <summary>
        /// The layout is the name, then the count, then two lines per beam; it matches what
        /// Deserialize expects once the name line is removed. Item.Serialize normalizes fields as
        /// it runs, so enumerating this changes the items.
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            yield return Name;
            yield return Common.ValueToString(Items.Count);

            foreach (var item in Items)
            {
                foreach (var kur in item.Serialize())
                {
                    yield return kur;
                }
            }
        }

        /// <summary>
        /// Enumerates Serialize twice, once for the name and once for the rest; the second pass
        /// reruns the item normalization, which sets the same constants again. A null section
        /// returns false and nothing is written.
        /// </summary>
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
            {
                return false;
            }

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }

        /// <summary>
        /// Parses strSectionLines (count line first, then two lines per beam, with no name line)
        /// into a throwaway section. For each parsed beam it looks for an existing item with the
        /// same 梁種別 and the same two grid points in either order. A match receives the JDT-marked
        /// properties through CopyJDTPropertysFrom, and a beam with no match goes into the returned
        /// list, not into Items. Example: an existing beam from (1,1) to (3,1) matches a new one of
        /// the same type from (3,1) to (1,1). Empty input returns an empty list.
        /// </summary>
        public List<Item> UpdateBy計算結果(JDTFile jdtFile, IEnumerable<string> strSectionLines)
        {
            var items = new List<Item>();
            if (strSectionLines.Any())
            {
                var tempSec = new SecHARI(jdtFile, "temp", 0);
                tempSec.Deserialize(strSectionLines.ToList());

                foreach (var newItem in tempSec.Items.OfType<Item>())
                {
                    var item = Items.OfType<Item>().FirstOrDefault(a => a.梁種別 == newItem.梁種別 &&
                            ((a.xIdx1 == newItem.xIdx1 && a.yIdx1 == newItem.yIdx1 && a.xIdx2 == newItem.xIdx2 && a.yIdx2 == newItem.yIdx2) ||
                             (a.xIdx1 == newItem.xIdx2 && a.yIdx1 == newItem.yIdx2 && a.xIdx2 == newItem.xIdx1 && a.yIdx2 == newItem.yIdx1)));
                    if (item != null)
                    {
                        item.CopyJDTPropertysFrom(newItem);
                    }
                    else
                    {
                        items.Add(newItem);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// A beam between two grid points: Pos[0] is the start and Pos[1] is the end, and xIdx1
        /// through yIdx2 read the grid indices back from them. Properties marked JDTProperty are
        /// the ones CopyJDTPropertysFrom copies.
        /// </summary>
        public class Item : JDTFile.ItemBase
        {
            private Int32 梁種別_;
            private Int32 材種_;
            private Int32 梁幅_;
            private Int32 梁せい_;
            private Int32 左端金物番号_;
            private Int32 右端金物番号_;
            private Int32 たわみ種別_;
            private Boolean 耐風梁か_;
            private Double 耐風梁スパン_;
            private Double 耐風梁風圧力負担高さ_;
            private Double 耐風梁風力係数_;
            private Double 耐風梁鉛直等分布荷重_;
            private Int32 べた基礎タイプNo_;
            private string CadBOT_;

            public Int32 xIdx1 => Pos[0].x.idx;          // 始点が属する大梁紋のX通し
            public Int32 yIdx1 => Pos[0].y.idx;        // 始点が属する大梁紋のY通し
            public Int32 xIdx2 => Pos[1].x.idx;          // 終点が属する大梁紋のX通し
            public Int32 yIdx2 => Pos[1].y.idx;        // 終点が属する大梁紋のY通し

            [JDTProperty(true)]
            public Int32 梁種別 { get => 梁種別_; set => SetProperty(ref 梁種別_, value); }        // 8 基礎梁, 32 鉄筋
            [JDTProperty(true)]
            public Int32 材種 { get => 材種_; set => SetProperty(ref 材種_, value); }
            [JDTProperty(true)]
            public Int32 梁幅 { get => 梁幅_; set => SetProperty(ref 梁幅_, value); }
            [JDTProperty(true)]
            public Int32 梁せい { get => 梁せい_; set => SetProperty(ref 梁せい_, value); }
            /// <summary>
            /// The setter reads 梁種別 at the moment it runs, so 梁種別 must be assigned first, as
            /// Deserialize does. For types 0x24 and 0x120, both the stored value and the getter are
            /// forced to -2.
            /// </summary>
            [JDTProperty(true)]
            public Int32 左端金物番号 { get => (梁種別 == 0x24) || (梁種別 == 0x120) ? -2 : 左端金物番号_; set => SetProperty(ref 左端金物番号_, ((梁種別 == 0x24) || (梁種別 == 0x120)) ? -2 : value); }  // -2=小口梁
            /// <summary>
            /// The same rule applies to the right end, keyed on types 0x14 and 0x110 instead.
            /// </summary>
            [JDTProperty(true)]
            public Int32 右端金物番号 { get => (梁種別 == 0x14) || (梁種別 == 0x110) ? -2 : 右端金物番号_; set => SetProperty(ref 右端金物番号_, ((梁種別 == 0x14) || (梁種別 == 0x110)) ? -2 : value); }    // -2=終端が小口梁
            [JDTProperty(true)]
            public Int32 たわみ種別 { get => たわみ種別_; set => SetProperty(ref たわみ種別_, value); }
            [JDTProperty(true)]
            public Boolean 耐風梁か { get => 耐風梁か_; set => SetProperty(ref 耐風梁か_, value); }
            [JDTProperty(true)]
            public Double 耐風梁スパン { get => 耐風梁スパン_; set => SetProperty(ref 耐風梁スパン_, value); }
            [JDTProperty(true)]
            public Double 耐風梁風圧力負担高さ { get => 耐風梁風圧力負担高さ_; set => SetProperty(ref 耐風梁風圧力負担高さ_, value); }
            [JDTProperty(true)]
            public Double 耐風梁風力係数 { get => 耐風梁風力係数_; set => SetProperty(ref 耐風梁風力係数_, value); }
            [JDTProperty(true)]
            public Double 耐風梁鉛直等分布荷重 { get => 耐風梁鉛直等分布荷重_; set => SetProperty(ref 耐風梁鉛直等分布荷重_, value); }
            [JDTProperty(true)]
            public Int32 べた基礎タイプNo { get => べた基礎タイプNo_; set => SetProperty(ref べた基礎タイプNo_, value); }
            [JDTProperty(true)]
            public string CadBOT { get => CadBOT_; set => SetProperty(ref CadBOT_, value); }
            /// <summary>
            /// Masks 梁種別 with 383 (bits 1 through 64, plus 256) and requires exactly bit 64. For
            /// example, 0x40 and 0xC0 give true because bit 128 is outside the mask, while 0x41 or
            /// 0x140 give false.
            /// </summary>
            public Boolean Isべた基礎立上り => (梁種別 & (1 + 2 + 4 + 8 + 16 + 32 + 64 + 256)) == (0x40);

            /// <summary>
            /// Defaults: 梁種別 1, both 金物番号 values -1, 耐風梁風力係数 1, an empty CadBOT, and two fresh
            /// Positions for the ends.
            /// </summary>
            public Item(JDTFile jdtFile) : base(jdtFile)
            {
                梁種別_ = 1;
                材種_ = 0;
                梁幅_ = 0;
                梁せい_ = 0;
                左端金物番号_ = -1;
                右端金物番号_ = -1;
                たわみ種別_ = 0;
                耐風梁か_ = false;
                耐風梁スパン_ = 0;
                耐風梁風圧力負担高さ_ = 0;
                耐風梁風力係数_ = 1;
                耐風梁鉛直等分布荷重_ = 0;
                べた基礎タイプNo_ = 0;
                CadBOT_ = "";
                Pos = new Position[] { new Position(), new Position() };
            }

            /// <summary>
            /// Copies backing fields directly, bypassing SetProperty and the -2 overrides;
            /// fCreateNew is passed to the base, with Clone passing false and CreateCopy passing
            /// true.
            /// </summary>
            protected Item(Item item, bool fCreateNew) : base(item, fCreateNew)
            {
                梁種別_ = item.梁種別_;
                材種_ = item.材種_;
                梁幅_ = item.梁幅_;
                梁せい_ = item.梁せい_;
                左端金物番号_ = item.左端金物番号_;
                右端金物番号_ = item.右端金物番号_;
                たわみ種別_ = item.たわみ種別_;
                耐風梁か_ = item.耐風梁か_;
                耐風梁スパン_ = item.耐風梁スパン_;
                耐風梁風圧力負担高さ_ = item.耐風梁風圧力負担高さ_;
                耐風梁風力係数_ = item.耐風梁風力係数_;
                耐風梁鉛直等分布荷重_ = item.耐風梁鉛直等分布荷重_;
                べた基礎タイプNo_ = item.べた基礎タイプNo_;
                CadBOT_ = item.CadBOT_;
            }

            public override object Clone()
            {
                return new Item(this, false);
            }

            public override object CreateCopy()
            {
                return new Item(this, true);
            }

            public static Item CreateNew(JDTFile jdtFile)
            {
                return new Item(jdtFile);
            }

            /// <summary>
            /// Fails for a non-Item source or when the base copy fails; otherwise it copies each
            /// property listed in eJdtPropertys.
            /// </summary>
            public override bool CopyJDTPropertysFrom(JDTFile.ItemBase sour)
            {
                if (!(sour is Item))
                {
                    return false;
                }

                if (!base.CopyJDTPropertysFrom(sour))
                {
                    return false;
                }

                return CopyJDTPropertysFromImp(sour, eJdtPropertys);
            }

            /// <summary>
            /// Splits both lines on spaces, dropping empty tokens. Tokens 0-3 are 1-based grid
            /// indices and must lie within 1..GridX.Count and 1..GridY.Count; otherwise the item is
            /// rejected before any property is set. Tokens 4-7 and 10-18 fill properties by
            /// position, and tokens 8 and 9 are not read. Only the first token of the second line
            /// becomes CadBOT.
            /// </summary>
            public bool Deserialize(string line1, string line2)
            {
                var Fields = new List<List<string>>() { new List<string>(), new List<string>() };

                Fields[0] = line1.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                Fields[1] = line2.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                var idx1 = Common.FieldsIntValue(Fields[0], 0, 0);              // グリッド入力行 1-0 梁左端点を所属するＸ梁紋のＩＤ
                var idy1 = Common.FieldsIntValue(Fields[0], 1, 0);              // グリッド入力行 1-1 梁左端点を所属するＹ梁紋のＩＤ
                var idx2 = Common.FieldsIntValue(Fields[0], 2, 0);              // グリッド入力行 1-2 梁右端点を所属するＸ梁紋のＩＤ
                var idy2 = Common.FieldsIntValue(Fields[0], 3, 0);              // グリッド入力行 1-3 梁右端点を所属するＹ梁紋のＩＤ
                if (idx1 < 1 || idx1 > jdtFile.GridX.Count || idx2 < 1 || idx2 > jdtFile.GridX.Count
                    || idy1 < 1 || idy1 > jdtFile.GridY.Count || idy2 < 1 || idy2 > jdtFile.GridY.Count)
                {
                    return false;
                }

                // 梁種別 is read first because the 金物番号 setters below depend on it.
                梁種別 = Common.FieldsIntValue(Fields[0], 4, 0);                // 大梁情報行 0-4
                材種 = Common.FieldsIntValue(Fields[0], 5, 0);                      // 大梁情報行 0-5
                梁幅 = Common.FieldsIntValue(Fields[0], 6, 0);                      // 大梁情報行 0-6
                梁せい = Common.FieldsIntValue(Fields[0], 7, 0);                    // 大梁情報行 0-7
                左端金物番号 = Common.FieldsIntValue(Fields[0], 10, 0);         // 大梁情報行 0-10
                右端金物番号 = Common.FieldsIntValue(Fields[0], 11, 0);         // 大梁情報行 0-11
                たわみ種別 = Common.FieldsIntValue(Fields[0], 12, 0);           // 大梁情報行 0-12
                耐風梁か = Common.FieldsBoolValue(Fields[0], 13, false);        // 大梁情報行 0-13
                耐風梁スパン = Common.FieldsRealValue(Fields[0], 14, 0);       // 大梁情報行 0-14
                耐風梁風圧力負担高さ = Common.FieldsRealValue(Fields[0], 15, 0);   // 大梁情報行 0-15
                耐風梁風力係数 = Common.FieldsRealValue(Fields[0], 16, 0);         // 大梁情報行 0-16
                耐風梁鉛直等分布荷重 = Common.FieldsRealValue(Fields[0], 17, 0);   // 大梁情報行 0-17
                べた基礎タイプNo = Common.FieldsIntValue(Fields[0], 18, 0);         // 大梁情報行 0-18
                CadBOT = Common.FieldsStringValue(Fields[1], 0, "");            // 大梁情報行 1-0

                // Ends are converted from indices to positions only after the range check, so
                // IndexToReal receives in-range indices.
                Pos[0] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, idx1, idy1);
                Pos[1] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, idx2, idy2);

                return true;
            }

            /// <summary>
            /// Before writing, types 32 and 16 reset the dimension, hardware, deflection and wind
            /// fields to the constructor defaults, and type 8 clears 梁せい. These writes go through
            /// the setters, so they change the item itself. The output is two lines: 19
            /// space-joined tokens in the order Deserialize reads them, then CadBOT.
            /// </summary>
            public override IEnumerable<string> Serialize()
            {
                if (梁種別 == 32 || 梁種別 == 16)       // 鉄筋など
                {
                    材種 = 0;
                    梁幅 = 0;
                    梁せい = 0;
                    左端金物番号 = -1;
                    右端金物番号 = -1;
                    たわみ種別 = 0;
                    耐風梁か = false;
                    耐風梁スパン = 0;
                    耐風梁風圧力負担高さ = 0;
                    耐風梁風力係数 = 1;
                    耐風梁鉛直等分布荷重 = 0;
                }
                else if (梁種別 == 8)       // 基礎梁など
                {
                    梁せい = 0;
                }

                var Field = new List<string>();

                Field.Clear();
                Common.SetFieldValue(Field, 0, Common.ValueToString(xIdx1));      // グリッド入力行 1-0 梁左端点を所属するＸ梁紋のＩＤ (0)
                Common.SetFieldValue(Field, 1, Common.ValueToString(yIdx1));    // グリッド入力行 1-1 梁左端点を所属するＹ梁紋のＩＤ (0)
                Common.SetFieldValue(Field, 2, Common.ValueToString(xIdx2));      // グリッド入力行 1-2 梁右端点を所属するＸ梁紋のＩＤ(0)
                Common.SetFieldValue(Field, 3, Common.ValueToString(yIdx2));    // グリッド入力行 1-3 梁右端点を所属するＹ梁紋のＩＤ(0)

                Common.SetFieldValue(Field, 4, Common.ValueToString(梁種別));
                Common.SetFieldValue(Field, 5, Common.ValueToString(材種));
                Common.SetFieldValue(Field, 6, Common.ValueToString(梁幅));
                Common.SetFieldValue(Field, 7, Common.ValueToString(梁せい));
                // Tokens 8 and 9 are always written as 0, filling the slots that Deserialize
                // skips.
                Common.SetFieldValue(Field, 8, Common.ValueToString(0));
                Common.SetFieldValue(Field, 9, Common.ValueToString(0));
                Common.SetFieldValue(Field, 10, Common.ValueToString(左端金物番号));
                Common.SetFieldValue(Field, 11, Common.ValueToString(右端金物番号));
                Common.SetFieldValue(Field, 12, Common.ValueToString(たわみ種別));
                Common.SetFieldValue(Field, 13, Common.ValueToString(耐風梁か));
                Common.SetFieldValue(Field, 14, Common.ValueToString(耐風梁スパン, null));
                Common.SetFieldValue(Field, 15, Common.ValueToString(耐風梁風圧力負担高さ, null));
                Common.SetFieldValue(Field, 16, Common.ValueToString(耐風梁風力係数, null));
                Common.SetFieldValue(Field, 17, Common.ValueToString(耐風梁鉛直等分布荷重, null));
                Common.SetFieldValue(Field, 18, Common.ValueToString(べた基礎タイプNo));
                yield return string.Join(" ", Field);

                Field.Clear();
                Common.SetFieldValue(Field, 0, CadBOT);
                yield return string.Join(" ", Field);
            }

            /// <summary>
            /// Returns null when the grid indices fail the range check; SecHARI.Deserialize then
            /// skips that line pair.
            /// </summary>
            public static Item Read(JDTFile jdtFile, string line1, string line2)
            {
                var mem = new Item(jdtFile);
                if (!mem.Deserialize(line1, line2))
                {
                    return null;
                }
                return mem;
            }

            /// <summary>
            /// Found by reflection over public properties carrying JDTPropertyAttribute; the Where
            /// is deferred, so the filter runs again on each enumeration.
            /// </summary>
            public static IEnumerable<PropertyInfo> eJdtPropertys = typeof(Item).GetProperties().Where(a => Attribute.GetCustomAttribute(a, typeof(JDTPropertyAttribute)) != null);
        }
    }
}
