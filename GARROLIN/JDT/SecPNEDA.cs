/*
 * Reads and writes a section of shape items, one line each. A line holds a floor, a packed 床種別
 * code, a せん断耐力 value, a vertex count and up to four 1-based grid index pairs. Deserialize reads a
 * count line and then treats every following line as an item, and Item.Read drops items whose used
 * vertices fall outside GridX or GridY. Within an item, 図形の頂点数 decides how many of the four
 * positions are checked, converted, written by Serialize and returned by EnumPositions; positions
 * past that count keep their default value. Write splits the Serialize output into a SectionRaw's
 * name and body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CG;

namespace GARROLIN.JDT
{
    public class SecPNEDA : JDTFile._SecBase
    {
        /// <summary>
        /// No floor is passed to the base; each item carries its own 階 instead.
        /// </summary>
        public SecPNEDA(JDTFile jdtFile, string strName) : base(jdtFile, strName) { }

        override public bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            //Count
            int count = Common.GetFieldInt(lines, 0, 0);
            // The count only gates reading: when it is above 0, every remaining line is read as
            // one item, so a count of 2 with three item lines still reads three.
            for (int i = 1; (count > 0) && (i < lines.Count); i++)
            {
                Item? item = Item.Read(jdtFile, lines[i]);
                // Items rejected by the range check are skipped, and the section still loads.
                if (item != null) this.Items.Add(item);
            }
            return true;
        }

        public static SecPNEDA? Read(JDTFile jdtFile, JDTFile.SectionRaw? section)
        {
            var ret = new SecPNEDA(jdtFile, section != null ? section.SectionName : "");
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
                foreach (var value in item.Serialize()) yield return value;
            }
        }

        public bool Write(JDTFile.SectionRaw? section)
        {
            if (section == null) return false;
            // Serialize runs twice. The first line becomes the name, and the rest becomes the
            // body, starting with the count line that Deserialize reads from lines[0].
            section.SectionName = this.Serialize().First();
            section.strLines = this.Serialize().Skip(1).ToList();
            return true;
        }

        public class Item : JDTFile.ItemBase
        {
            private int 階_;
            private int 種類_;
            private int 向き_;
            private int せん断耐力_;
            private int 図形の頂点数_;

            public int 階
            {
                get { return this.階_; }
                set { this.SetProperty(ref 階_, value); }
            }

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
            /// For example, 種類 0x80 with 向き 2 gives 0x82. This undoes the split in Deserialize only
            /// while 種類 has its low four bits clear and 向き stays below 16.
            /// </summary>
            public int 床種別 { get { return this.種類 | this.向き; } }

            public int せん断耐力
            {
                get { return せん断耐力_; }
                set { this.SetProperty(ref せん断耐力_, value); }
            }

            public int 図形の頂点数
            {
                get { return this.図形の頂点数_; }
                set { this.SetProperty(ref 図形の頂点数_, value); }
            }

            /// <summary>
            /// Accessors for positions past 図形の頂点数 are not used by Serialize.
            /// </summary>
            public int xIdx0 { get { return this.Pos[0].x.idx; } }
            public int yIdx0 { get { return this.Pos[0].y.idx; } }
            public int xIdx1 { get { return this.Pos[1].x.idx; } }
            public int yIdx1 { get { return this.Pos[1].y.idx; } }
            public int xIdx2 { get { return this.Pos[2].x.idx; } }
            public int yIdx2 { get { return this.Pos[2].y.idx; } }
            public int xIdx3 { get { return this.Pos[3].x.idx; } }
            public int yIdx3 { get { return this.Pos[3].y.idx; } }

            private static int GetValue向き(int 床種別) { return 床種別 & 0xF; }
            private static int GetValue種類(int 床種別) { return 床種別 & 0xFFF0; }

            /// <summary>
            /// A new item has 階 and 図形の頂点数 at 0, so EnumPositions yields nothing until the vertex
            /// count is set. It also starts with 種類 0x80, 向き 1 and せん断耐力 -1.
            /// </summary>
            protected Item(JDTFile jdtFile) : base(jdtFile)
            {
                this.種類_ = 0x80;
                this.向き_ = 1;
                this.せん断耐力_ = -1;
                this.Pos = new Position[]
                { new Position(), new Position(), new Position(), new Position() };
            }

            protected Item(Item item, bool fCreateNew = false) : base(item, fCreateNew)
            {
                this.階_ = item.階_;
                this.種類_ = item.種類_;
                this.向き_ = item.向き_;
                this.せん断耐力_ = item.せん断耐力_;
                this.図形の頂点数_ = item.図形の頂点数_;
            }

            public override object Clone() { return new Item(this); }
            public override object CreateCopy() { return new Item(this, true); }

            public static Item CreateNew(JDTFile jdtFile)
            {
                var ret = new Item(jdtFile);
                return ret;
            }

            public static Item? Read(JDTFile jdtFile, string line1)
            {
                var ret = new Item(jdtFile);
                if (!ret.Deserialize(line1)) return null;

                return ret;
            }

            public bool Deserialize(string line1)
            {
                List<List<string>> fields = new() { new List<string>()
                {
                "階",
                "床種別",
                "せん断耐力",
                "??",
                "??",
                "図形の頂点数",
                "接続点0のX方向位置",
                "接続点0のY方向位置",
                "接続点1のX方向位置",
                "接続点1のY方向位置",
                "接続点2のX方向位置",
                "接続点2のY方向位置",
                "接続点3のX方向位置",
                "接続点3のY方向位置"
                } };
                // Splitting on spaces with empty entries removed means runs of spaces between
                // fields count as one separator.
                fields[0] = line1.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                this.階 = Common.FieldsIntValue(fields[0], 0, 0);
                // The split works as in the direction items: 0x0F82 becomes 種類 0x0F80 and 向き 2.
                int kataType = Common.FieldsIntValue(fields[0], 1, 0);
                this.種類 = GetValue種類(kataType);
                this.向き = GetValue向き(kataType);
                this.せん断耐力 = Common.FieldsIntValue(fields[0], 2, 0);
                // Fields 3 and 4 are not read, and Serialize writes them as 0.
                this.図形の頂点数 = Common.FieldsIntValue(fields[0], 5, 0);
                // All four pairs are parsed even when fewer vertices are used, but unused pairs
                // are never checked or stored.
                int x0 = Common.FieldsIntValue(fields[0], 6, 0);
                int y0 = Common.FieldsIntValue(fields[0], 7, 0);
                int x1 = Common.FieldsIntValue(fields[0], 8, 0);
                int y1 = Common.FieldsIntValue(fields[0], 9, 0);
                int x2 = Common.FieldsIntValue(fields[0], 10, 0);
                int y2 = Common.FieldsIntValue(fields[0], 11, 0);
                int x3 = Common.FieldsIntValue(fields[0], 12, 0);
                int y3 = Common.FieldsIntValue(fields[0], 13, 0);
                // A pair is checked only if the vertex count reaches it. With 2 vertices, pairs 0
                // and 1 must lie within 1..GridX.Count and 1..GridY.Count while pairs 2 and 3 are
                // ignored. A count above 4 checks all four pairs, and a count of 0 or less checks
                // none.
                if (this.図形の頂点数 > 0)
                    if (x0 < 1 || x0 > jdtFile.GridX.Count || y0 < 1 || y0 > jdtFile.GridY.Count) return false;
                if (this.図形の頂点数 > 1)
                    if (x1 < 1 || x1 > jdtFile.GridX.Count || y1 < 1 || y1 > jdtFile.GridY.Count) return false;
                if (this.図形の頂点数 > 2)
                    if (x2 < 1 || x2 > jdtFile.GridX.Count || y2 < 1 || y2 > jdtFile.GridY.Count) return false;
                if (this.図形の頂点数 > 3)
                    if (x3 < 1 || x3 > jdtFile.GridX.Count || y3 < 1 || y3 > jdtFile.GridY.Count) return false;
                // Conversion runs only after every used pair has passed, so a rejected line never
                // reaches IndexToReal.
                if (this.図形の頂点数 > 0) this.Pos[0] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, x0, y0);
                if (this.図形の頂点数 > 1) this.Pos[1] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, x1, y1);
                if (this.図形の頂点数 > 2) this.Pos[2] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, x2, y2);
                if (this.図形の頂点数 > 3) this.Pos[3] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, x3, y3);
                return true;
            }

            //文字列作成
            //----------
            public override IEnumerable<string> Serialize()
            {
                var Field = new List<string>();

                Field.Clear();
                Common.SetFieldValue(Field, 0, Common.ValueToString(this.階));
                Common.SetFieldValue(Field, 1, Common.ValueToString(this.床種別));
                Common.SetFieldValue(Field, 2, Common.ValueToString(this.せん断耐力));
                Common.SetFieldValue(Field, 3, Common.ValueToString(0));
                Common.SetFieldValue(Field, 4, Common.ValueToString(0));
                Common.SetFieldValue(Field, 5, Common.ValueToString(this.図形の頂点数));
                // Vertex fields are set only up to the count: a 2-vertex item sets fields 6 to 9
                // and leaves 10 to 13 unset, and a count above 4 still writes only four pairs.
                if (this.図形の頂点数 > 0) Common.SetFieldValue(Field, 6, Common.ValueToString(this.xIdx0));
                if (this.図形の頂点数 > 0) Common.SetFieldValue(Field, 7, Common.ValueToString(this.yIdx0));
                if (this.図形の頂点数 > 1) Common.SetFieldValue(Field, 8, Common.ValueToString(this.xIdx1));
                if (this.図形の頂点数 > 1) Common.SetFieldValue(Field, 9, Common.ValueToString(this.yIdx1));
                if (this.図形の頂点数 > 2) Common.SetFieldValue(Field, 10, Common.ValueToString(this.xIdx2));
                if (this.図形の頂点数 > 2) Common.SetFieldValue(Field, 11, Common.ValueToString(this.yIdx2));
                if (this.図形の頂点数 > 3) Common.SetFieldValue(Field, 12, Common.ValueToString(this.xIdx3));
                if (this.図形の頂点数 > 3) Common.SetFieldValue(Field, 13, Common.ValueToString(this.yIdx3));
                yield return String.Join(" ", Field);
            }

            //Positionコレクション作成
            //----------
            public IEnumerable<Position> EnumPositions()
            {
                // The count of positions yielded follows the vertex count, capped at four; a count
                // of 3 yields Pos[0], Pos[1] and Pos[2].
                if (this.図形の頂点数 > 0)
                    yield return this.Pos[0];
                if (this.図形の頂点数 > 1)
                    yield return this.Pos[1];
                if (this.図形の頂点数 > 2)
                    yield return this.Pos[2];
                if (this.図形の頂点数 > 3)
                    yield return this.Pos[3];
            }
        }
    }
}
