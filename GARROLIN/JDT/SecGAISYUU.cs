/*
 * Reads and writes a section made of a count line followed by item lines, each item holding a
 * floor number and two grid points given as 1-based indexes into the file's X and Y grid lists.
 * Items whose indexes fall outside the grids are dropped while reading. Writing emits the name,
 * the item count and one line per item, and Write splits that output into the section's name and
 * lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using static GARROLIN.JDT.Common;

namespace GARROLIN.JDT
{
    public class SecGAISYUU : JDTFile._SecBase
    {
        public SecGAISYUU(JDTFile jdtFile, string strName) : base(jdtFile, strName) { }

        /// <summary>
        /// A nonzero count on the first line only enables reading: every later line is then parsed
        /// as an item, whatever the count says.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            int cnt = GetFieldInt(lines, 0);
            for (int index = 1; cnt > 0 && index < lines.Count; index++)
            {
                var item = SecGAISYUU.Item.Read(jdtFile, lines[index]);
                if (item != null) Items.Add(item);
            }
            return true;
        }

        /// <summary>
        /// A null section gives an empty section with an empty name.
        /// </summary>
        public static SecGAISYUU Read(JDTFile jdtFile, JDTFile.SectionRaw? section)
        {
            var o = new SecGAISYUU(jdtFile, section?.SectionName ?? "");
            if (section != null && !o.Deserialize(section.strLines))
                return null;
            return o;
        }
        public override IEnumerable<string> Serialize()
        {
            yield return Name;
            yield return ValueToString(Items.Count());

            foreach (var item in Items)
                foreach (var l in item.Serialize()) yield return l;
        }
        /// <summary>
        /// Serialize is an iterator, so it runs twice here: once for the name and once for the
        /// lines.
        /// </summary>
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }

        public class Item : JDTFile.ItemBase
        {
            private int 階_; public int 階 { get => 階_; set => SetProperty(ref 階_, value); }

            public int xIdx0 => Pos[0].x.idx;
            public int yIdx0 => Pos[0].y.idx;
            public int xIdx1 => Pos[1].x.idx;
            public int yIdx1 => Pos[1].y.idx;

            protected Item(JDTFile jdtFile) : base(jdtFile) { 
                Pos = new Position[] {new Position(),new Position()};
            } 

            protected Item(Item o, bool fCreateNew) : base(o, fCreateNew)
            {
                 階_ = o.階_;
            }
            public override object Clone()
            {
                return new Item(this, fCreateNew: false);
            }
            public override object CreateCopy()
            {
                return new Item(this, fCreateNew: true);
            }
        
            public static Item CreateNew(JDTFile jdtFile)
            {
                return new Item(jdtFile);
            }
            public static Item Read(JDTFile jdtFile, string line1)
            {
                var item = new Item(jdtFile);
                if (!item.Deserialize(line1)) return null;
                return item;
            }
            /// <summary>
            /// Expects five space-separated integers: floor, x0, y0, x1, y1. Each index must lie in
            /// 1..Count of its grid list; a missing field reads as 0 and so fails the check.
            /// </summary>
            public bool Deserialize(string line1)
            {
                List<List<string>> ss = new() { new() };

                ss[0] = line1.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                階 = FieldsIntValue(ss[0], 0);

                var x0 = FieldsIntValue(ss[0],1);
                var y0 = FieldsIntValue(ss[0],2);
                var x1 = FieldsIntValue(ss[0],3);
                var y1 = FieldsIntValue(ss[0],4);

                if (x0 < 1 || x0 > jdtFile.GridX.Count || x1 < 1 || x1 > jdtFile.GridX.Count) return false;
                if (y0 < 1 || y0 > jdtFile.GridY.Count || y1 < 1 || y1 > jdtFile.GridY.Count) return false;
                Pos[0] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, x0, y0);
                Pos[1] = Position.IndexToReal(jdtFile.GridX, jdtFile.GridY, x1, y1);
                return true;
            }
            /// <summary>
            /// Writes the same five fields, each with a leading space, joined by one space. Floor 1
            /// with indexes 3, 4, 5, 6 gives " 1  3  4  5  6", which Deserialize splits back.
            /// </summary>
            public override IEnumerable<string> Serialize()
            {
                var ss = new List<string>();
                ss.Clear();
                SetFieldValue(ss, 0, ValueToString(階));
                SetFieldValue(ss, 1, ValueToString(xIdx0));
                SetFieldValue(ss, 2, ValueToString(yIdx0));
                SetFieldValue(ss, 3, ValueToString(xIdx1));
                SetFieldValue(ss, 4, ValueToString(yIdx1));
                yield return string.Join(" ", ss);
            }
        }


    }

}
