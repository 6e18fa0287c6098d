/*
 * Reads and writes a grid-indexed section in which each item takes two lines. The first is a
 * numeric line with 1-based X and Y grid indices, a packed 床種別 code and a せん断耐力 value; the second
 * is a free-text CadBOT line. Deserialize reads a count line, then walks the remaining lines in
 * pairs and builds each Item through Item.Read, dropping any whose indices fall outside the file's
 * GridX and GridY. Serialize emits the section name, the item count and each item's two lines, and
 * Write splits that output back into a SectionRaw's name and body. The constructor passes a floor
 * number on to the base.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    public class SecNEDA_DIRECTION : JDTFile._SecBase
    {
        public SecNEDA_DIRECTION(JDTFile jdtFile, string strName, int iFloor) : base(jdtFile, strName, iFloor) { }

        override public bool Deserialize(List<string> lines)
        {
            // The count is read with Common.GetFieldInt(lines, 0, 0), which matches the count line
            // that Serialize writes right after the name.
            base.Deserialize(lines);
            //Count
            int count = Common.GetFieldInt(lines, 0, 0);
            // The count only decides whether anything is read, and every full pair is read after
            // that. With six lines (the count plus five), pairs (1,2) and (3,4) are read and
            // lines[5] is ignored because i + 1 reaches lines.Count.
            for (int i = 1; (count > 0) && ((i + 1) < lines.Count); i = (i + 2))
            {
                Item? item = Item.Read(jdtFile, lines[i], lines[(i + 1)]);
                // A null item means its grid indices failed the range check, so the pair is
                // skipped and reading goes on.
                if (item != null) this.Items.Add(item);
            }
            return true;
        }

        public static SecNEDA_DIRECTION? Read(JDTFile jdtFile, JDTFile.SectionRaw? section, int iFloor)
        {
            var ret = new SecNEDA_DIRECTION(jdtFile, section != null ? section.SectionName : "", iFloor);
            // A null section gives an empty section whose name is an empty string, not null.
            if (section != null && !ret.Deserialize(section.strLines)) return null;
            return ret;
        }

        public override IEnumerable<string> Serialize()
        {
            // The first yielded line is the name and the second the count; Write relies on this
            // order to separate the name from the body.
            yield return Name;
            yield return Common.ValueToString(this.Items.Count);
            foreach (Item item in this.Items)
            {
                foreach (var line in item.Serialize()) yield return line;
            }
        }

        public bool Write(JDTFile.SectionRaw? section)
        {
            if (section == null) return false;
            // Serialize is enumerated twice, so the body starts with the count line, which is
            // where Deserialize looks for it.
            section.SectionName = this.Serialize().First();
            section.strLines = this.Serialize().Skip(1).ToList();
            return true;
        }

        public class Item : JDTFile.ItemBase
        {
            private int 種類_;
            private int 向き_;
            private int せん断耐力_;
            private string CadBOT_;

            /// <summary>
            /// Grid indices are the idx values of the single position in Pos; Serialize writes them
            /// as the first two fields.
            /// </summary>
            public int xIdx { get { return this.Pos[0].x.idx; } }
            public int yIdx { get { return this.Pos[0].y.idx; } }
            public int 種類
            {
                get { return 種類_; }
                set { this.SetProperty(ref 種類_, value); }
            }

            public int 向き
            {
                get { return 向き_; }
                set { this.SetProperty(ref 向き_, value); }
            }

            /// <summary>
            /// This recombines the split code by OR. For example, 種類 0x80 with 向き 3 gives 0x83, the
            /// same code Deserialize split, because 種類 keeps only bits 4 to 15 and 向き only the low
            /// four.
            /// </summary>
            public int 床種別 { get { return this.種類 | this.向き; } }

            public int せん断耐力
            {
                get { return せん断耐力_; }
                set { this.SetProperty(ref せん断耐力_, value); }
            }

            public string CadBOT
            {
                get { return this.CadBOT_; }
                set { this.SetProperty(ref CadBOT_, value); }
            }

            private static int GetValue向き(int 床種別) { return 床種別 & 0xF; }
            private static int GetValue種類(int 床種別) { return 床種別 & 0xFFF0; }

            /// <summary>
            /// A new item defaults to 種類 0x80 and 向き 1 (so 床種別 is 0x81), せん断耐力 -1 and one position.
            /// </summary>
            protected Item(JDTFile jdtFile) : base(jdtFile) 
            {
                this.種類_ = 0x80;
                this.向き_ = 1;
                this.せん断耐力_ = -1;
                this.Pos = new Position[] { new Position() };
            }

            protected Item(Item item, bool fCreateNew = false) : base(item, fCreateNew)
            {
                this.種類_ = item.種類_;
                this.向き_ = item.向き_;
                this.せん断耐力_ = item.せん断耐力_;
                this.CadBOT_ = item.CadBOT_;
            }

            public override object Clone() { return new Item(this); }
            public override object CreateCopy() { return new Item(this, true); }

            public static Item CreateNew(JDTFile jdtFile)
            {
                var ret = new Item(jdtFile);
                return ret;
            }

            public static Item? Read(JDTFile jdtFile, string line1, string line2)
            {
                var ret = new Item(jdtFile);
                if (!ret.Deserialize(line1, line2)) return null;
                return ret;
            }

            public bool Deserialize(string line1, string line2)
            {
                List<List<string>> fields = new() { new List<string>()
                {
                "接続点のX方向位置",
                "接続点のY方向位置",
                "床種別",
                "せん断耐力",
                "??",
                "??"
                } };
                fields[0] = line1.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                int x0 = Common.FieldsIntValue(fields[0], 0, 0);
                int y0 = Common.FieldsIntValue(fields[0], 1, 0);
                // Indices are 1-based: a value below 1, or above GridX.Count or GridY.Count,
                // rejects the item.
                if (x0 < 1 || x0 > jdtFile.GridX.Count || y0 < 1 || y0 > jdtFile.GridY.Count) return false;
                int kataType = Common.FieldsIntValue(fields[0], 2, 0);
                // A code of 0x123 gives 種類 0x120 and 向き 3, and bits above 0xFFFF are dropped.
                this.種類 = GetValue種類(kataType);
                this.向き = GetValue向き(kataType);
                this.せん断耐力 = Common.FieldsIntValue(fields[0], 3, 0);
                // The second line is kept whole, without trimming or splitting.
                this.CadBOT = line2;
                this.Pos[0] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, x0, y0);
                return true;
            }

            public override IEnumerable<string> Serialize()
            {
                var Field = new List<string>();
                Field.Clear();
                Common.SetFieldValue(Field, 0, Common.ValueToString(this.xIdx));
                Common.SetFieldValue(Field, 1, Common.ValueToString(this.yIdx));
                Common.SetFieldValue(Field, 2, Common.ValueToString(this.床種別));
                Common.SetFieldValue(Field, 3, Common.ValueToString(this.せん断耐力));
                // Fields 4 and 5 are not read by Deserialize and are always written as 0.
                Common.SetFieldValue(Field, 4, Common.ValueToString(0));
                Common.SetFieldValue(Field, 5, Common.ValueToString(0));
                yield return String.Join(" ", Field);
                Field.Clear();
                // Field is cleared so that the second line carries only CadBOT.
                Common.SetFieldValue(Field, 0, this.CadBOT);
                yield return String.Join(" ", Field);
            }
        }
    }
}
