/*
 * Reads and writes a section of single-point items. Each item is stored as three text lines: a
 * numeric line with its grid indices, added loads and 通し束, a free-text 追加荷重名称 line, and a CadBOT
 * line. Deserialize walks the section three lines at a time through Item.Read, which drops items
 * outside the grid. Serialize and Write produce the name, count and item lines in that same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    public class SecTSUKA : JDTFile._SecBase
    {
        public SecTSUKA(JDTFile jdtFile, string strName, int iFloor) : base(jdtFile, strName, iFloor) { }

        /// <summary>
        /// Same scheme as the beam section but with three lines per item: iLine advances by 1
        /// before the read and by 2 after, and the lines at iLine+1 through iLine+3 must exist.
        /// Example: with Count 7 (count line plus two items), items start at indices 1 and 4, and
        /// the loop stops at iLine 6 because 6 + 3 is not below 7.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);

            var iLine = 0;
            var n = Common.GetFieldInt(lines, iLine, 0);
            while (n > 0 && iLine + 3 < lines.Count)
            {
                iLine += 1;
                var adata = Item.Read(jdtFile, lines[iLine], lines[iLine + 1], lines[iLine + 2]);
                if (adata != null)
                {
                    Items.Add(adata);
                }

                iLine += 2;
            }

            return true;
        }

        /// <summary>
        /// A null raw section gives an empty section named with an empty string.
        /// </summary>
        public static new SecTSUKA Read(JDTFile jdtFile, JDTFile.SectionRaw section, int iFloor)
        {
            var mem = new SecTSUKA(jdtFile, (section != null ? section.SectionName : ""), iFloor);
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
        /// Layout: the name, then the item count, then three lines per item.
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
        /// Splits Serialize output into the raw section's name and body; a null section returns
        /// false.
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
        /// A single-point item: Pos holds one Position, and xIdx and yIdx read its grid indices
        /// back.
        /// </summary>
        public class Item : JDTFile.ItemBase
        {
            private Double 追加荷重Ｇ_;
            private Int32 通し束_;
            private Double 追加荷重Ｐ_;
            private Double 追加荷重Ｐｅ_;
            private Double 追加荷重Ｓ_;
            private string 追加荷重名称_;
            private string CadBOT_;

            public Int32 xIdx => Pos[0].x.idx;
            public Int32 yIdx => Pos[0].y.idx;

            public Double 追加荷重Ｇ { get => 追加荷重Ｇ_; set => SetProperty(ref 追加荷重Ｇ_, value); }
            public Int32 通し束 { get => 通し束_; set => SetProperty(ref 通し束_, value); }
            public Double 追加荷重Ｐ { get => 追加荷重Ｐ_; set => SetProperty(ref 追加荷重Ｐ_, value); }
            public Double 追加荷重Ｐｅ { get => 追加荷重Ｐｅ_; set => SetProperty(ref 追加荷重Ｐｅ_, value); }
            public Double 追加荷重Ｓ { get => 追加荷重Ｓ_; set => SetProperty(ref 追加荷重Ｓ_, value); }
            public string 追加荷重名称 { get => 追加荷重名称_; set => SetProperty(ref 追加荷重名称_, value); }
            public string CadBOT { get => CadBOT_; set => SetProperty(ref CadBOT_, value); }

            /// <summary>
            /// Protected, so outside code creates items through CreateNew or Read; the string
            /// fields stay null until they are read or set.
            /// </summary>
            protected Item(JDTFile jdtFile) : base(jdtFile)
            {
                Pos = new Position[] { new Position() };
            }

            /// <summary>
            /// Copies backing fields without SetProperty; fCreateNew goes to the base, false from
            /// Clone and true from CreateCopy.
            /// </summary>
            protected Item(Item item, bool fCreateNew) : base(item, fCreateNew)
            {
                追加荷重Ｇ_ = item.追加荷重Ｇ_;
                通し束_ = item.通し束_;
                追加荷重Ｐ_ = item.追加荷重Ｐ_;
                追加荷重Ｐｅ_ = item.追加荷重Ｐｅ_;
                追加荷重Ｓ_ = item.追加荷重Ｓ_;
                追加荷重名称_ = item.追加荷重名称_;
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
            /// Returns null when the grid indices are out of range, and the section then skips
            /// those three lines.
            /// </summary>
            public static Item Read(JDTFile jdtFile, string line1, string line2, string line3)
            {
                var mem = new Item(jdtFile);
                if (!mem.Deserialize(line1, line2, line3))
                {
                    return null;
                }
                return mem;
            }

            /// <summary>
            /// Only line1 is tokenized: tokens 0-1 are 1-based grid indices checked against
            /// GridX.Count and GridY.Count, and tokens 2-6 hold the loads and 通し束. line2 and line3
            /// are stored whole, without trimming, so spaces inside them are kept.
            /// </summary>
            public bool Deserialize(string line1, string line2, string line3)
            {
                var Fields = new List<List<string>>() { new List<string>() };

                Fields[0] = line1.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                var idx = Common.FieldsIntValue(Fields[0], 0, 0);              // グリッド入力行 122-0
                var idy = Common.FieldsIntValue(Fields[0], 1, 0);              // グリッド入力行 122-1
                if (idx < 1 || idx > jdtFile.GridX.Count || idy < 1 || idy > jdtFile.GridY.Count)
                {
                    return false;
                }

                追加荷重Ｇ = Common.FieldsRealValue(Fields[0], 2, 0);            // グリッド入力行 122-2
                通し束 = Common.FieldsIntValue(Fields[0], 3, 0);                    // グリッド入力行 122-3 通し束
                追加荷重Ｐ = Common.FieldsRealValue(Fields[0], 4, 0);            // グリッド入力行 122-4
                追加荷重Ｐｅ = Common.FieldsRealValue(Fields[0], 5, 0);          // グリッド入力行 122-5
                追加荷重Ｓ = Common.FieldsRealValue(Fields[0], 6, 0);            // グリッド入力行 122-6

                追加荷重名称 = line2;                                               // グリッド入力行 123-0
                CadBOT = line3;                                                // グリッド入力行 124-0

                Pos[0] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, idx, idy);

                return true;
            }

            /// <summary>
            /// Writes three lines mirroring Deserialize; the name line and the CadBOT line each
            /// hold a single field.
            /// </summary>
            public override IEnumerable<string> Serialize()
            {
                var Field = new List<string>();

                Field.Clear();
                Common.SetFieldValue(Field, 0, Common.ValueToString(xIdx));     // グリッド入力行 122-0
                Common.SetFieldValue(Field, 1, Common.ValueToString(yIdx));   // グリッド入力行 122-1
                Common.SetFieldValue(Field, 2, Common.ValueToString(追加荷重Ｇ, null));   // グリッド入力行 122-2
                Common.SetFieldValue(Field, 3, Common.ValueToString(通し束));   // グリッド入力行 122-3 通し束
                Common.SetFieldValue(Field, 4, Common.ValueToString(追加荷重Ｐ, null));   // グリッド入力行 122-4
                Common.SetFieldValue(Field, 5, Common.ValueToString(追加荷重Ｐｅ, null)); // グリッド入力行 122-5
                Common.SetFieldValue(Field, 6, Common.ValueToString(追加荷重Ｓ, null));   // グリッド入力行 122-6
                yield return string.Join(" ", Field);

                Field.Clear();
                Common.SetFieldValue(Field, 0, 追加荷重名称);
                yield return string.Join(" ", Field);

                Field.Clear();
                Common.SetFieldValue(Field, 0, CadBOT);
                yield return string.Join(" ", Field);
            }
        }
    }
}
