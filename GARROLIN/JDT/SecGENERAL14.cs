/*
 * Wraps the GENERAL14 section. The first twenty raw lines become ten two-line ユーザ定義積載荷重 records,
 * and rows from index 20 on stay in the section's line list, where the typed properties read and
 * write them. Read calls Deserialize when it is given a raw section. Serialize rebuilds the text
 * from the records followed by that tail, and Write stores the result back into a raw section.
 */
using CG;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    public class SecGENERAL14 : JDTFile._SecBase
    {
        public List<ユーザ定義積載荷重> ユーザ定義積載荷重s = new List<ユーザ定義積載荷重>();
        public SecGENERAL14(JDTFile jdtFile) : base(jdtFile, "GENERAL14")
        {
        }
        /// <summary>
        /// Row 20 is the first row after the ten two-line records. Fields 0, 2, 5, 6 and 7 are
        /// mapped here, while fields 1, 3 and 4 have no property and pass through Serialize as
        /// stored.
        /// </summary>
        public double 基礎天端 { get => Common.GetFieldReal(lines, 20, 0); set => SetField(lines, 20, 0, value, "基礎天端"); }
        public int 層間変形角の計算を行う { get => Common.GetFieldInt(lines, 20, 2); set => SetField(lines, 20, 2, value, "層間変形角の計算を行う"); }
        public double _1階梁天端との差 { get => Common.GetFieldReal(lines, 20, 5); set => SetField(lines, 20, 5, value, "_1階梁天端との差"); }
        public double _2階梁天端との差 { get => Common.GetFieldReal(lines, 20, 6); set => SetField(lines, 20, 6, value, "_2階梁天端との差"); }
        public double _3階梁天端との差 { get => Common.GetFieldReal(lines, 20, 7); set => SetField(lines, 20, 7, value, "_3階梁天端との差"); }
        public double 延べ面積 { get => Common.GetFieldReal(lines, 21, 0); set => SetField(lines, 21, 0, value, "延べ面積"); }
        public double 建築面積 { get => Common.GetFieldReal(lines, 21, 1); set => SetField(lines, 21, 1, value, "建築面積"); }
        public int 地下階数 { get => Common.GetFieldInt(lines, 21, 3); set => SetField(lines, 21, 3, value, "地下階数"); }
        public int コンクリートの種類 { get => Common.GetFieldInt(lines, 21, 5); set => SetField(lines, 21, 5, value, "コンクリートの種類"); }
        public int 鉄筋の種類_SR235 { get => Common.GetFieldInt(lines, 21, 6); set => SetField(lines, 21, 6, value, "鉄筋の種類_SR235"); }
        public int 鉄筋の種類_SD295 { get => Common.GetFieldInt(lines, 21, 7); set => SetField(lines, 21, 7, value, "鉄筋の種類_SD295"); }
        public int 鉄筋の種類_SD345 { get => Common.GetFieldInt(lines, 21, 8); set => SetField(lines, 21, 8, value, "鉄筋の種類_SD345"); }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (var ユーザ定義積載荷重 in ユーザ定義積載荷重s)
            {
                foreach (var item in ユーザ定義積載荷重.Serialize())
                {
                    yield return item;
                }
            }
            // Rows 0 to 19 of the stored list are skipped because the record loop above already
            // emitted their replacement. Rows 20 and later, which the properties edit, go out as
            // stored.
            foreach (var line in lines.Skip(20))
                yield return line;
        }
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            // Exactly ten records are built, so the raw list must hold at least 20 lines or the
            // list indexer throws. Neither list is cleared first, so a second call appends ten
            // more records.
            for (int i = 0; i < 10; i++)
            {
                var ユーザ定義積載荷重 = new ユーザ定義積載荷重(jdtFile);
                ユーザ定義積載荷重.ID = i;
                ユーザ定義積載荷重.Deserialize(lines[i * 2], lines[i * 2 + 1]);
                ユーザ定義積載荷重s.Add(ユーザ定義積載荷重);
                Items.Add(ユーザ定義積載荷重);
            }
            return true;
        }
        public static SecGENERAL14 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var ret = new SecGENERAL14(jdtFile);
            if (section != null)
                ret.Deserialize(section.strLines);
            return ret;
        }

        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;
            // Serialize is enumerated twice, and each pass rebuilds the output from the current
            // state. The first pass is used only for its header line.
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }

        #region
        public class ユーザ定義積載荷重 : JDTFile.ItemBase
        {
            protected List<string> lines = new List<string>();

            public ユーザ定義積載荷重(JDTFile jdtFile) : base(jdtFile)
            {
            }
            public int ID { get; set; }
            public string 名称 { get => lines.Count == 0 ? "" : Common.FieldsStringValue(lines, 0, ""); set => SetFieldsValue(lines, 0, value, "名称"); }
            public double 床用荷重
            {
                get => lines.Count == 0 ? 0 : Common.GetFieldReal(lines, 1, 0);
                set => SetField(lines, 1, 0, value, "床用荷重");
            }
            public double 柱_梁用荷重
            {
                get => lines.Count == 0 ? 0 : Common.GetFieldReal(lines, 1, 1);
                set => SetField(lines, 1, 1, value, "柱_梁用荷重");
            }
            public double 地震用荷重
            {
                get => lines.Count == 0 ? 0 : Common.GetFieldReal(lines, 1, 2);
                set => SetField(lines, 1, 2, value, "地震用荷重");
            }

            public override IEnumerable<string> Serialize()
            {
                foreach (var line in lines)
                    yield return line;
            }

            public bool Deserialize(string line1, string line2)
            {
                lines.AddRange(new string[] { line1, line2 });
                return true;
            }
        }
        #endregion
    }
}
