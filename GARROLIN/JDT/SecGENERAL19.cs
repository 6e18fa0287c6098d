/*
 * Maps the GENERAL19 section of a JDT file onto a fixed set of material entries and back.
 * Deserialize slices the raw lines into fifteen 材料 items and registers each in both 材料s and Items.
 * Each item takes its own field from the shared second line plus six lines of its own. Serialize
 * reverses this: it rebuilds the shared line from each item's first value, then emits every item's
 * remaining lines in list order. Read and Write move the section between this object and a
 * SectionRaw.
 */
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    /// <summary>構造計算調書 材料(19)</summary>
    public class SecGENERAL19 : JDTFile._SecBase
    {
        /// <summary>
        /// Filled by Deserialize; Serialize emits entries in this order, so list order fixes both
        /// the field order of the shared line and the order of the detail blocks.
        /// </summary>
        public List<材料> 材料s = new List<材料>();

        public SecGENERAL19(JDTFile jdtFile) : base(jdtFile, "GENERAL19")
        {
        }

        /// <summary>
        /// 材料の数
        /// </summary>
        public int 材料の数 { get => Common.GetFieldInt(lines, 0, 0); set => SetField(lines, 0, 0, value, nameof(材料の数)); }
        /// <summary>
        /// 材料項目部数
        /// </summary>
		public int 材料の項目数 { get => Common.GetFieldInt(lines, 0, 1); set => SetField(lines, 0, 1, value, nameof(材料の項目数)); }

        public override IEnumerable<string> Serialize()
        {
            // The first yielded value is the section marker, which Write splits off as the section
            // name.
            yield return ":" + Name;

            yield return lines[0];  // GENERAL19_H1	//材料の数 材料の項目数
            // txt19 collects one value per material for the shared line; details collects the six
            // per-material lines that follow it.
            var txt19 = new List<string>(材料s.Count);
            var details = new List<string>(材料s.Count);
            foreach (var zai in 材料s)
            {
                var u = zai.Serialize();
                // ElementAt(0) is the value taken from the shared line during Deserialize; Skip(1)
                // leaves the six property lines.
                txt19.Add(u.ElementAt(0));
                details.AddRange(u.Skip(1));
            }
            // Values are joined with two spaces and padded with one space on each side to rebuild
            // the shared line.
            yield return " " + string.Join("  ", txt19) + " ";
            foreach (var zai in details)
            {
                yield return zai;
            }
        }
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);    // 改行区切りは未対応
            for (int i = 0; i < 15; i++)
            {
                var zai = new 材料(jdtFile);
                zai.ID = i;
                zai.Deserialize(lines[1], lines[i * 6 + 2], lines[i * 6 + 3], lines[i * 6 + 4], lines[i * 6 + 5], lines[i * 6 + 6], lines[i * 6 + 7]);
                this.材料s.Add(zai);
                // Added to Items as well as 材料s, so both collections hold the same objects.
                this.Items.Add(zai);
            }
            return true;
        }

        public static SecGENERAL19 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            SecGENERAL19 sec = new SecGENERAL19(jdtFile);
            // With a null section the result has no lines and no materials.
            if (section != null)
                sec.Deserialize(section.strLines);
            return sec;
        }
        /// <returns>同じsectionに書き込めればtrue</returns>
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
                return false;
            // Serialize runs twice; the name keeps its leading colon, and the remaining lines
            // replace strLines.
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }


        /// <summary>材料1件分</summary>
        public class 材料 : JDTFile.ItemBase
        {
            /// <summary>
            /// Row 0 holds the field from the shared line (read by 有効か); rows 1 to 6 hold the text
            /// properties.
            /// </summary>
            protected List<string> lines = new List<string>();
            public 材料(JDTFile jdtFile) : base(jdtFile) { }
            public int ID { get; set; }

            /// <summary>0:無し 1:あり</summary>
            public int 有効か { get => Common.FieldsIntValue(lines, 0, 0); set => SetFieldsValue(lines, 0, value.ToString(), nameof(有効か)); }
            /// <summary>材料名称(40表記)</summary>
            public string 名称 { get => Common.FieldsStringValue(lines, 1, ""); set => SetFieldsValue(lines, 1, value, nameof(名称)); }
            /// <summary>材料規格(40表記;例JIS Z 1101)</summary>
            public string 規格 { get => Common.FieldsStringValue(lines, 2, ""); set => SetFieldsValue(lines, 2, value, nameof(規格)); }
            /// <summary>材料等級(40表記;例構造用製材 SD30)</summary>
            public string 等級 { get => Common.FieldsStringValue(lines, 3, ""); set => SetFieldsValue(lines, 3, value, nameof(等級)); }
            /// <summary>材料樹種(40表記;例アカマツ・クロマツ)</summary>
            public string 樹種 { get => Common.FieldsStringValue(lines, 4, ""); set => SetFieldsValue(lines, 4, value, nameof(樹種)); }
            /// <summary>使用部位(40表記;例柱/未選別構造材)</summary>
            public string 使用部位 { get => Common.FieldsStringValue(lines, 5, ""); set => SetFieldsValue(lines, 5, value, nameof(使用部位)); }
            /// <summary>備考(40表記;例最低横圧縮強度　σｒｃ＝2.4N/mm2)</summary>
            public string 備考 { get => Common.FieldsStringValue(lines, 6, ""); set => SetFieldsValue(lines, 6, value, nameof(備考)); }


            public override IEnumerable<string> Serialize()
            {
                // Yields the stored rows unchanged, the shared field first.
                foreach (var line in this.lines)
                {
                    yield return line;
                }
            }
            public bool Deserialize(string line1, string line2, string line3, string line4, string line5, string line6, string line7)
            {
                // line1 is wrapped as a one-row list so GetField can pick field ID from it; the
                // other six lines are stored whole.
                this.lines.AddRange(new[] { Common.GetField(new List<string> { line1 }, 0, ID), line2, line3, line4, line5, line6, line7 });
                return true;
            }

        }
    }

}
