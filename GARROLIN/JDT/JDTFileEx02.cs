using System.Collections.Generic;
using System.Linq;

#pragma warning disable IDE1006
#pragma warning disable IDE0074

namespace GARROLIN.JDT
{
    public class SecGAIYOU01081 : JDTFile._SecBase //告示第593号における適用関係等
    {
        public SecGAIYOU01081(JDTFile jdtFile)
            : base(jdtFile, "GAIYOU01081")
        {
        }

        public int 告示第593号_鉄骨造における適用関係
        {
            get => Common.GetFieldInt(lines, 0, 0);
            set => SetField(lines, 0, 0, value, "告示第593号_鉄骨造における適用関係");
        }

        public int 告示第593号_混構造
        {
            get => Common.GetFieldInt(lines, 0, 1);
            set => SetField(lines, 0, 1, value, "告示第593号_混構造");
        }

        public int 計算モード
        {
            get => Common.GetFieldInt(lines, 0, 2);
            set => SetField(lines, 0, 2, value, "計算モード");
        }

        /// <summary>
        /// Yields the header ":GAIYOU01081" built from Name first, then each stored line unchanged,
        /// so the header is always element 0 and the body starts at element 1.
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (var line in lines)
                yield return line;
        }

        /// <summary>
        /// Only forwards the raw lines to the base class, then returns true whatever the base call
        /// returns.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }
        /// <summary>
        /// With a null section the caller still gets a usable instance holding whatever state the
        /// constructor set up, so callers need not check for null before reading properties.
        /// </summary>
        public static SecGAIYOU01081 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var data = new SecGAIYOU01081(jdtFile);
            if (section != null)
                data.Deserialize(section.strLines);
            return data;
        }
        /// <summary>
        /// Returns false and leaves nothing changed when no raw section is given; otherwise it
        /// overwrites both the name and the body of that section.
        /// </summary>
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;

            // Serialize is enumerated twice: once for the header from First, and once with Skip(1)
            // for the body, which ToList copies into a new list for the raw section.
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }
    }
    public class SecGAIYOU01160 : JDTFile._SecBase //特別な調査又は研究の結果等
    {
        public SecGAIYOU01160(JDTFile jdtFile)
            : base(jdtFile, "GAIYOU01160")
        {
        }

        public int 特別な調査又は研究の結果等説明書
        {
            get => Common.GetFieldInt(lines, 0, 0);
            set => SetField(lines, 0, 0, value, "特別な調査又は研究の結果等説明書");
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (var line in lines)
                yield return line;
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }
        public static SecGAIYOU01160 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var data = new SecGAIYOU01160(jdtFile);
            if (section != null)
                data.Deserialize(section.strLines);
            return data;
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }
    }
    public class SecGAIYOU02070 : JDTFile._SecBase //その他考慮すべき荷重
    {
        public SecGAIYOU02070(JDTFile jdtFile)
            : base(jdtFile, "GAIYOU02070")
        {
        }

        public int 土圧に対する考慮
        {
            get => Common.GetFieldInt(lines, 0, 0);
            set => SetField(lines, 0, 0, value, "土圧に対する考慮");
        }

        public int 圧に対する考慮
        {
            get => Common.GetFieldInt(lines, 0, 1);
            set => SetField(lines, 0, 1, value, "圧に対する考慮");
        }

        public int その他考慮すべき荷重_外力に対する考慮
        {
            get => Common.GetFieldInt(lines, 0, 2);
            set => SetField(lines, 0, 2, value, "その他考慮すべき荷重_外力に対する考慮");
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (var line in lines)
                yield return line;
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }
        public static SecGAIYOU02070 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var data = new SecGAIYOU02070(jdtFile);
            if (section != null)
                data.Deserialize(section.strLines);
            return data;
        }
        /// <summary>
        /// As in the other sections, the raw section receives ":GAIYOU02070" as its name and a
        /// fresh list of the current lines.
        /// </summary>
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }
    }
    public class SecGAIYOU05000 : JDTFile._SecBase //基礎ぐい等の検討
    {
        public SecGAIYOU05000(JDTFile jdtFile)
            : base(jdtFile, "GAIYOU05000")
        {
        }

        public int 基礎ぐい等の検討
        {
            get => Common.GetFieldInt(lines, 0, 0);
            set => SetField(lines, 0, 0, value, "基礎ぐい等の検討");
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (var line in lines)
                yield return line;
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }
        public static SecGAIYOU05000 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var data = new SecGAIYOU05000(jdtFile);
            if (section != null)
                data.Deserialize(section.strLines);
            return data;
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }
    }
    public class SecGENERAL27 : JDTFile._SecBase //ゾーンファイル名
    {
        public SecGENERAL27(JDTFile jdtFile)
            : base(jdtFile, "GENERAL27")
        {
        }

        /// <summary>
        /// Unlike the numeric properties, this one is addressed by line index only; reading uses
        /// GetFieldStrData and writing uses SetFieldsValue on the same line.
        /// </summary>
        public string ゾーンAファイル名
        {
            get => Common.GetFieldStrData(lines, 0);
            set => SetFieldsValue(lines, 0, value, "ゾーンAファイル名");
        }

        public string ゾーンBファイル名
        {
            get => Common.GetFieldStrData(lines, 1);
            set => SetFieldsValue(lines, 1, value, "ゾーンBファイル名");
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (var line in lines)
                yield return line;
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }
        public static SecGENERAL27 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var data = new SecGENERAL27(jdtFile);
            if (section != null)
                data.Deserialize(section.strLines);
            return data;
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }
    }
    public class SecGENERAL26 : JDTFile._SecBase //原点の位置
    {
        public SecGENERAL26(JDTFile jdtFile)
            : base(jdtFile, "GENERAL26")
        {
        }

        public string 原点X座標名称
        {
            get => Common.GetFieldStrData(lines, 0);
            set => SetFieldsValue(lines, 0, value, "原点X座標名称");
        }

        public double 原点X座標位置
        {
            get => Common.GetFieldReal(lines, 1, 0);
            set => SetField(lines, 1, 0, value, "原点X座標位置");
        }

        public string 原点Y座標名称
        {
            get => Common.GetFieldStrData(lines, 2);
            set => SetFieldsValue(lines, 2, value, "原点Y座標名称");
        }

        public double 原点Y座標位置
        {
            get => Common.GetFieldReal(lines, 3, 0);
            set => SetField(lines, 3, 0, value, "原点Y座標位置");
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (var line in lines)
                yield return line;
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }
        public static SecGENERAL26 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var data = new SecGENERAL26(jdtFile);
            if (section != null)
                data.Deserialize(section.strLines);
            return data;
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }
    }
    public class SecGENERAL25 : JDTFile._SecBase //鉄筋・コンクリートの許容応力度
    {
        public SecGENERAL25(JDTFile jdtFile)
            : base(jdtFile, "GENERAL25")
        {
        }

        public int 鉄筋
        {
            get => Common.GetFieldInt(lines, 0, 0);
            set => SetField(lines, 0, 0, value, "鉄筋");
        }

        public double 鉄筋SR235の長期引っ張り許容応力度
        {
            get => Common.GetFieldReal(lines, 0, 1);
            set => SetField(lines, 0, 1, value, "鉄筋SR235の長期引っ張り許容応力度");
        }

        public double 鉄筋SR235の短期引っ張り許容応力度
        {
            get => Common.GetFieldReal(lines, 0, 2);
            set => SetField(lines, 0, 2, value, "鉄筋SR235の短期引っ張り許容応力度");
        }

        public double 鉄筋SD295Aの長期引っ張り許容応力度
        {
            get => Common.GetFieldReal(lines, 0, 3);
            set => SetField(lines, 0, 3, value, "鉄筋SD295Aの長期引っ張り許容応力度");
        }

        public double 鉄筋SD295Aの短期引っ張り許容応力度
        {
            get => Common.GetFieldReal(lines, 0, 4);
            set => SetField(lines, 0, 4, value, "鉄筋SD295Aの短期引っ張り許容応力度");
        }

        public double 鉄筋SD345の長期引っ張り許容応力度
        {
            get => Common.GetFieldReal(lines, 0, 5);
            set => SetField(lines, 0, 5, value, "鉄筋SD345の長期引っ張り許容応力度");
        }

        public double 鉄筋SD345の短期引っ張り許容応力度
        {
            get => Common.GetFieldReal(lines, 0, 6);
            set => SetField(lines, 0, 6, value, "鉄筋SD345の短期引っ張り許容応力度");
        }

        public int コンクリートの種類
        {
            get => Common.GetFieldInt(lines, 1, 0);
            set => SetField(lines, 1, 0, value, "コンクリートの種類");
        }

        public double コンクリートFc18の長期せん断許容応力度
        {
            get => Common.GetFieldReal(lines, 1, 1);
            set => SetField(lines, 1, 1, value, "コンクリートFc18の長期せん断許容応力度");
        }

        public double コンクリートFc18の短期せん断許容応力度
        {
            get => Common.GetFieldReal(lines, 1, 2);
            set => SetField(lines, 1, 2, value, "コンクリートFc18の短期せん断許容応力度");
        }

        public double コンクリートFc21の長期せん断許容応力度
        {
            get => Common.GetFieldReal(lines, 1, 3);
            set => SetField(lines, 1, 3, value, "コンクリートFc21の長期せん断許容応力度");
        }

        public double コンクリートFc21の短期せん断許容応力度
        {
            get => Common.GetFieldReal(lines, 1, 4);
            set => SetField(lines, 1, 4, value, "コンクリートFc21の短期せん断許容応力度");
        }

        public double コンクリートFc24の長期せん断許容応力度
        {
            get => Common.GetFieldReal(lines, 1, 5);
            set => SetField(lines, 1, 5, value, "コンクリートFc24の長期せん断許容応力度");
        }

        public double コンクリートFc24の短期せん断許容応力度
        {
            get => Common.GetFieldReal(lines, 1, 6);
            set => SetField(lines, 1, 6, value, "コンクリートFc24の短期せん断許容応力度");
        }

        public double コンクリートFc27の長期せん断許容応力度
        {
            get => Common.GetFieldReal(lines, 1, 7);
            set => SetField(lines, 1, 7, value, "コンクリートFc27の長期せん断許容応力度");
        }

        public double コンクリートFc27の短期せん断許容応力度
        {
            get => Common.GetFieldReal(lines, 1, 8);
            set => SetField(lines, 1, 8, value, "コンクリートFc27の短期せん断許容応力度");
        }

        public double コンクリートFc30の長期せん断許容応力度
        {
            get => Common.GetFieldReal(lines, 1, 9);
            set => SetField(lines, 1, 9, value, "コンクリートFc30の長期せん断許容応力度");
        }

        public double コンクリートFc30の短期せん断許容応力度
        {
            get => Common.GetFieldReal(lines, 1, 10);
            set => SetField(lines, 1, 10, value, "コンクリートFc30の短期せん断許容応力度");
        }

        /// <summary>
        /// The header here is ":GENERAL25", followed by both stored lines.
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (var line in lines)
                yield return line;
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }
        public static SecGENERAL25 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var data = new SecGENERAL25(jdtFile);
            if (section != null)
                data.Deserialize(section.strLines);
            return data;
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }
    }
    public class SecGENERAL23 : JDTFile._SecBase //床せん断耐力に関する補足資料
    {
        public SecGENERAL23(JDTFile jdtFile)
            : base(jdtFile, "GENERAL23")
        {
        }

        /// <summary>
        /// The setter is private, so the count changes only through the text property's setter and
        /// stays tied to the lines actually written.
        /// </summary>
        public int 床せん断耐力_フリーフォーマット部分行数
        {
            get => Common.GetFieldInt(lines, 0, 0);
            private set => SetField(lines, 0, 0, value, "床せん断耐力_フリーフォーマット部分行数");
        }

        public string 床せん断耐力_フリーフォーマット部分
        {
            get => Common.GetFieldCount(lines, 1, 床せん断耐力_フリーフォーマット部分行数);
            set
            {
                // The helper receives the current count before the new text replaces it, and
                // returns a number that becomes the new count.
                var x = Common.SetFieldNewLineValues(lines, 1, 床せん断耐力_フリーフォーマット部分行数, value);
                床せん断耐力_フリーフォーマット部分行数 = x;
            }
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (var line in lines)
                yield return line;
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }
        public static SecGENERAL23 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var data = new SecGENERAL23(jdtFile);
            if (section != null)
                data.Deserialize(section.strLines);
            return data;
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }
    }
    public class SecGENERAL22 : JDTFile._SecBase //床用地震荷重
    {
        public SecGENERAL22(JDTFile jdtFile)
            : base(jdtFile, "GENERAL22")
        {
        }

        public string 追加する地震力名称F階
        {
            get => Common.GetFieldStrData(lines, 0);
            set => SetFieldsValue(lines, 0, value, "追加する地震力名称F階");
        }

        public double 追加する地震力F階
        {
            get => Common.GetFieldReal(lines, 1, 0);
            set => SetField(lines, 1, 0, value, "追加する地震力F階");
        }

        public string 追加する地震力名称１階
        {
            get => Common.GetFieldStrData(lines, 2);
            set => SetFieldsValue(lines, 2, value, "追加する地震力名称１階");
        }

        public double 追加する地震力１階
        {
            get => Common.GetFieldReal(lines, 3, 0);
            set => SetField(lines, 3, 0, value, "追加する地震力１階");
        }

        public string 追加する地震力名称２階
        {
            get => Common.GetFieldStrData(lines, 4);
            set => SetFieldsValue(lines, 4, value, "追加する地震力名称２階");
        }

        public double 追加する地震力２階
        {
            get => Common.GetFieldReal(lines, 5, 0);
            set => SetField(lines, 5, 0, value, "追加する地震力２階");
        }

        public string 追加する地震力名称３階
        {
            get => Common.GetFieldStrData(lines, 6);
            set => SetFieldsValue(lines, 6, value, "追加する地震力名称３階");
        }

        public double 追加する地震力３階
        {
            get => Common.GetFieldReal(lines, 7, 0);
            set => SetField(lines, 7, 0, value, "追加する地震力３階");
        }

        public string 追加する地震力名称４階
        {
            get => Common.GetFieldStrData(lines, 8);
            set => SetFieldsValue(lines, 8, value, "追加する地震力名称４階");
        }

        public double 追加する地震力４階
        {
            get => Common.GetFieldReal(lines, 9, 0);
            set => SetField(lines, 9, 0, value, "追加する地震力４階");
        }

        public string 追加する地震力名称５階
        {
            get => Common.GetFieldStrData(lines, 10);
            set => SetFieldsValue(lines, 10, value, "追加する地震力名称５階");
        }

        public double 追加する地震力５階
        {
            get => Common.GetFieldReal(lines, 11, 0);
            set => SetField(lines, 11, 0, value, "追加する地震力５階");
        }

        /// <summary>
        /// Emits ":GENERAL22" followed by all twelve stored lines in order, which keeps every name
        /// directly above its value when written back.
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (var line in lines)
                yield return line;
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }
        public static SecGENERAL22 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var data = new SecGENERAL22(jdtFile);
            if (section != null)
                data.Deserialize(section.strLines);
            return data;
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }
    }
    public class SecGENERAL21 : JDTFile._SecBase //建物概要の参考図書
    {
        public SecGENERAL21(JDTFile jdtFile)
            : base(jdtFile, "GENERAL21")
        {
        }

        /// <summary>
        /// The count is set only by the text setter below, which keeps the stored count and the
        /// body from drifting apart.
        /// </summary>
        public int 参考図書_フリーフォーマット部分行数
        {
            get => Common.GetFieldInt(lines, 0, 0);
            private set => SetField(lines, 0, 0, value, "参考図書_フリーフォーマット部分行数");
        }

        public string 参考図書_フリーフォーマット部分
        {
            get => Common.GetFieldCount(lines, 1, 参考図書_フリーフォーマット部分行数);
            set
            {
                // The old count is passed in before the write, and the returned value replaces it
                // on the next line so later reads match the new text.
                var x = Common.SetFieldNewLineValues(lines, 1, 参考図書_フリーフォーマット部分行数, value);
                参考図書_フリーフォーマット部分行数 = x;
            }
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (var line in lines)
                yield return line;
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }
        public static SecGENERAL21 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var data = new SecGENERAL21(jdtFile);
            if (section != null)
                data.Deserialize(section.strLines);
            return data;
        }
        /// <summary>
        /// Writes ":GENERAL21" and a copy of the count line plus the free-format lines into the raw
        /// section, or returns false when none is given.
        /// </summary>
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }
    }
}
