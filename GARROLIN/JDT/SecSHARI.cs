/*
 * Reads and writes a section of load items, each stored as three lines. The first is a numeric
 * line with a floor, two 1-based grid index pairs and a real 荷重 value; then come a 荷重名称 line and a
 * CadBOT line. Deserialize reads a count line and walks the rest in groups of three, and Item.Read
 * rejects groups whose two points fall outside GridX or GridY. Serialize emits the name, the item
 * count and each item's three lines, and Write turns that into a SectionRaw's name and body.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    public class SecSHARI : JDTFile._SecBase
    {
        public SecSHARI(JDTFile jdtFile, string strName) : base(jdtFile, strName) { }

        override public bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            //Count
            int count = Common.GetFieldInt(lines, 0, 0);
            // The count only decides whether any group is read, and then every complete group of
            // three is read. With a count line plus seven more lines, groups start at 1 and 4, and
            // lines[7] is dropped because i + 2 reaches lines.Count.
            for (int i = 1; (count > 0) && ((i + 2) < lines.Count); i = (i + 3))
            {
                Item item = Item.Read(jdtFile, lines[i], lines[(i + 1)], lines[(i + 2)]);
                // Read returns null when the grid indices fail the range check in Deserialize,
                // and such a group is not added.
                if (item != null) this.Items.Add(item);
            }
            return true;
        }

        public static SecSHARI? Read(JDTFile jdtFile, JDTFile.SectionRaw? section)
        {
            var ret = new SecSHARI(jdtFile, section != null ? section.SectionName : "");
            // A null section gives an empty section named with an empty string, not null.
            if (section != null && !ret.Deserialize(section.strLines)) return null;
            return ret;
        }

        public override IEnumerable<string> Serialize()
        {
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
            // Serialize is enumerated twice: the first line becomes the name, and the body starts
            // with the count line that Deserialize expects at lines[0].
            section.SectionName = this.Serialize().First();
            section.strLines = this.Serialize().Skip(1).ToList();
            return true;
        }

        public class Item : JDTFile.ItemBase
        {
            private int 階_ = new int();
            private double 荷重_ = new double();
            private string 荷重名称_;
            private string CadBOT_;

            public int 階
            {
                get { return this.階_; }
                set { this.SetProperty(ref 階_, value); }
            }

            /// <summary>
            /// There are two endpoint positions, and Serialize writes their idx values as fields 1
            /// to 4.
            /// </summary>
            public int xIdx0 { get { return this.Pos[0].x.idx; } }
            public int yIdx0 { get { return this.Pos[0].y.idx; } }
            public int xIdx1 { get { return this.Pos[1].x.idx; } }
            public int yIdx1 { get { return this.Pos[1].y.idx; } }

            public double 荷重
            {
                get { return this.荷重_; }
                set { this.SetProperty(ref 荷重_, value); }
            }

            public string 荷重名称
            {
                get { return this.荷重名称_; }
                set { this.SetProperty(ref 荷重名称_, value); }
            }

            public string CadBOT
            {
                get { return this.CadBOT_; }
                set { this.SetProperty(ref CadBOT_, value); }
            }

            /// <summary>
            /// A new item has 階 0, 荷重 0, null 荷重名称 and CadBOT, and two default positions.
            /// </summary>
            protected Item(JDTFile jdtFile) : base(jdtFile)
            {
                this.Pos = new Position[] { new Position(), new Position()};
            }

            protected Item(Item item, bool fCreateNew = false) : base(item, fCreateNew)
            {
                this.階_ = item.階_;
                this.荷重_ = item.荷重_;
                this.荷重名称_ = item.荷重名称_;
                this.CadBOT_ = item.CadBOT_;
            }

            public override object Clone() { return new Item(this); }
            public override object CreateCopy() { return new Item(this, true); }

            public static Item CreateNew(JDTFile jdtFile)
            {
                var ret = new Item(jdtFile);
                return ret;
            }
            public static Item? Read(JDTFile jdtFile, string line1, string line2, string line3)
            {
                var ret = new Item(jdtFile);
                if (!ret.Deserialize(line1, line2, line3)) return null;
                return ret;
            }

            public bool Deserialize(string line1, string line2, string line3)
            {
                List<List<string>> fields = new() { new List<string>()
                {
                "階",
                "接続点0のX方向位置",
                "接続点0のY方向位置",
                "接続点1のX方向位置",
                "接続点1のY方向位置",
                "荷重"
                } };
                fields[0] = line1.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                this.階 = Common.FieldsIntValue(fields[0], 0, 0);
                int x0 = Common.FieldsIntValue(fields[0], 1, 0);
                int y0 = Common.FieldsIntValue(fields[0], 2, 0);
                int x1 = Common.FieldsIntValue(fields[0], 3, 0);
                int y1 = Common.FieldsIntValue(fields[0], 4, 0);
                // Both endpoints must be 1-based indices within their grids; if either fails, the
                // whole three-line group is rejected.
                if (x0 < 1 || x0 > jdtFile.GridX.Count || x1 < 1 || x1 > jdtFile.GridX.Count) return false;
                if (y0 < 1 || y0 > jdtFile.GridY.Count || y1 < 1 || y1 > jdtFile.GridY.Count) return false;
                // The load is read as a real number from the sixth field, and the second and third
                // lines are stored whole.
                this.荷重 = Common.FieldsRealValue(fields[0], 5, 0);
                this.荷重名称 = line2;
                this.CadBOT = line3;
                this.Pos[0] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, x0, y0);
                this.Pos[1] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, x1, y1);
                return true;
            }

            public override IEnumerable<string> Serialize()
            {
                List<string> Field = new List<string>();
                Field.Clear();
                Common.SetFieldValue(Field, 0, Common.ValueToString(this.階));
                Common.SetFieldValue(Field, 1, Common.ValueToString(this.xIdx0));
                Common.SetFieldValue(Field, 2, Common.ValueToString(this.yIdx0));
                Common.SetFieldValue(Field, 3, Common.ValueToString(this.xIdx1));
                Common.SetFieldValue(Field, 4, Common.ValueToString(this.yIdx1));
                Common.SetFieldValue(Field, 5, Common.ValueToString(this.荷重));
                yield return String.Join(" ", Field);
                // The name and CadBOT lines are yielded as stored, which keeps the three-line
                // layout that Deserialize reads back.
                yield return this.荷重名称;
                yield return this.CadBOT;
            }
        }
    }
}
