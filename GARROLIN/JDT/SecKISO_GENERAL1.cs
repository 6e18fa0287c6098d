/*
 * Defines two fixed-layout sections of a JDT file, KISO_GENERAL1 and KISO_GENERAL2. Each section
 * is a set of scalar values exposed as properties whose setters go through SetProperty. Serialize
 * emits a header line of ':' plus the section name, then field lines built by KisoCommon.SetField
 * under two-digit keys. Deserialize reads the same keys back with KisoCommon.FieldsValue, writing
 * the backing fields directly. Read builds a section and fills it from a raw section when one is
 * given, and Write stores the serialized text into a raw section, appending a new one to the file
 * when none is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    /// <summary>
    /// Holds ten scalar values stored under keys 00–01, 10–12 and 20–24; key 25 is also written.
    /// </summary>
    public class SecKISO_GENERAL1 : JDTFile._SecBase
    {
        public SecKISO_GENERAL1(JDTFile jdtFile) : base(jdtFile, "KISO_GENERAL1")
        {
        }

        /// <summary>
        /// These initial values (1 and 46) apply only to an object that has not been deserialized.
        /// Deserialize falls back to 0 when a key is missing.
        /// </summary>
        private int 地表面粗度区分_ = 1;
        private int 基準風速_ = 46;

        [KisoProperty(true)]
        public int 地表面粗度区分
        {
            get => 地表面粗度区分_;
            set => SetProperty(ref 地表面粗度区分_, value);
        }

        [KisoProperty(true)]
        public int 基準風速
        {
            get => 基準風速_;
            set => SetProperty(ref 基準風速_, value);
        }

        private bool 多雪地域_;
        private double 長期積雪荷重_;
        private double 短期積雪荷重_;

        [KisoProperty(true)]
        public bool 多雪地域
        {
            get => 多雪地域_;
            set => SetProperty(ref 多雪地域_, value);
        }

        [KisoProperty(true)]
        public double 長期積雪荷重
        {
            get => 長期積雪荷重_;
            set => SetProperty(ref 長期積雪荷重_, value);
        }

        [KisoProperty(true)]
        public double 短期積雪荷重
        {
            get => 短期積雪荷重_;
            set => SetProperty(ref 短期積雪荷重_, value);
        }

        private double 建物総重量_;
        private double 最高高さ_;
        private double 建物軒高_;
        private int 等級表示をするか_;
        private int 耐風等級_ = 1;

        [KisoProperty(true)]
        public double 建物総重量
        {
            get => 建物総重量_;
            set => SetProperty(ref 建物総重量_, value);
        }

        [KisoProperty(true)]
        public double 最高高さ
        {
            get => 最高高さ_;
            set => SetProperty(ref 最高高さ_, value);
        }

        [KisoProperty(true)]
        public double 建物軒高
        {
            get => 建物軒高_;
            set => SetProperty(ref 建物軒高_, value);
        }

        [KisoProperty(true)]
        public int 等級表示をするか
        {
            get => 等級表示をするか_;
            set => SetProperty(ref 等級表示をするか_, value);
        }

        [KisoProperty(true)]
        public int 耐風等級
        {
            get => 耐風等級_;
            set => SetProperty(ref 耐風等級_, value);
        }

        /// <summary>
        /// The header line must come first: Write takes it with First() as the section name and
        /// treats everything after it as the body. Because this is an iterator, the whole body runs
        /// again on each enumeration.
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;

            var a = new List<List<string>>();

            // Each key string here must match the one used in Deserialize, or the value does not
            // round-trip and is read back as its default.
            KisoCommon.SetField(a, "00", Common.ValueToString(地表面粗度区分));
            KisoCommon.SetField(a, "01", Common.ValueToString(基準風速));
            KisoCommon.SetField(a, "10", Common.ValueToString(多雪地域));
            // Double values use the two-argument ValueToString overload with null. Int and bool
            // values use the one-argument form.
            KisoCommon.SetField(a, "11", Common.ValueToString(長期積雪荷重, null));
            KisoCommon.SetField(a, "12", Common.ValueToString(短期積雪荷重, null));
            KisoCommon.SetField(a, "20", Common.ValueToString(建物総重量, null));
            KisoCommon.SetField(a, "21", Common.ValueToString(最高高さ, null));
            KisoCommon.SetField(a, "22", Common.ValueToString(建物軒高, null));
            KisoCommon.SetField(a, "23", Common.ValueToString(等級表示をするか));
            KisoCommon.SetField(a, "24", Common.ValueToString(耐風等級));
            // Key 25 is always written as 0, and Deserialize never reads it back.
            KisoCommon.SetField(a, "25", Common.ValueToString(0));

            // Each row collected in a is joined with single spaces and given a trailing space.
            foreach (var line in a)
                yield return string.Join(" ", line) + " ";
        }

        /// <summary>
        /// Calls the base first, then reads every key; a missing key yields the default passed to
        /// FieldsValue. The base result is ignored, and the method returns true in every case.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);

            // Assigning backing fields directly bypasses SetProperty, so nothing that setter does
            // on a change happens during loading.
            地表面粗度区分_ = KisoCommon.FieldsValue<int>(lines, "00", 0);
            基準風速_ = KisoCommon.FieldsValue<int>(lines, "01", 0);
            多雪地域_ = KisoCommon.FieldsValue<bool>(lines, "10", false);
            長期積雪荷重_ = KisoCommon.FieldsValue<double>(lines, "11", 0);
            短期積雪荷重_ = KisoCommon.FieldsValue<double>(lines, "12", 0);
            建物総重量_ = KisoCommon.FieldsValue<double>(lines, "20", 0);
            最高高さ_ = KisoCommon.FieldsValue<double>(lines, "21", 0);
            建物軒高_ = KisoCommon.FieldsValue<double>(lines, "22", 0);
            等級表示をするか_ = KisoCommon.FieldsValue<int>(lines, "23", 0);
            耐風等級_ = KisoCommon.FieldsValue<int>(lines, "24", 0);

            return true;
        }

        /// <summary>
        /// When section is null, the returned object keeps its field initializers; for example,
        /// 基準風速 stays 46 instead of the 0 a load without that key would give.
        /// </summary>
        public static SecKISO_GENERAL1 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var ret = new SecKISO_GENERAL1(jdtFile);

            if (section != null)
                ret.Deserialize(section.strLines);

            return ret;
        }

        /// <summary>
        /// Writes into the given raw section, or creates and appends one when section is null.
        /// </summary>
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
            {
                section = new JDTFile.SectionRaw();
                section = new JDTFile.SectionRaw();
                // The new section is numbered one past the current count. For example, with 5 raw
                // sections it gets iSeq 6, and it is added at the end of RawSections.
                section.iSeq = jdtFile.RawSections.Count() + 1;
                jdtFile.RawSections.Add(section);
            }

            // Serialize is enumerated twice. The first element (":KISO_GENERAL1") becomes
            // SectionName, and the remaining lines become strLines.
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }
    }

    /// <summary>
    /// Holds seven int values under keys 00–06 and one double under key 10. Keys 07–09 and 11–14
    /// are written as 0 and never read back.
    /// </summary>
    public class SecKISO_GENERAL2 : JDTFile._SecBase
    {
        public SecKISO_GENERAL2(JDTFile jdtFile) : base(jdtFile, "KISO_GENERAL2")
        {
        }

        private int 地盤調査方法_素掘り_;

        [KisoProperty(true)]
        public int 地盤調査方法_素掘り
        {
            get => 地盤調査方法_素掘り_;
            set => SetProperty(ref 地盤調査方法_素掘り_, value);
        }

        private int 地盤調査方法_ハンドオーガーボーリング_;

        [KisoProperty(true)]
        public int 地盤調査方法_ハンドオーガーボーリング
        {
            get => 地盤調査方法_ハンドオーガーボーリング_;
            set => SetProperty(ref 地盤調査方法_ハンドオーガーボーリング_, value);
        }

        private int 地盤調査方法_ロータリーボーリング_;

        [KisoProperty(true)]
        public int 地盤調査方法_ロータリーボーリング
        {
            get => 地盤調査方法_ロータリーボーリング_;
            set => SetProperty(ref 地盤調査方法_ロータリーボーリング_, value);
        }

        private int 地盤調査方法_標準貫入試験_;

        [KisoProperty(true)]
        public int 地盤調査方法_標準貫入試験
        {
            get => 地盤調査方法_標準貫入試験_;
            set => SetProperty(ref 地盤調査方法_標準貫入試験_, value);
        }

        private int 地盤調査方法_サウンディング_;

        [KisoProperty(true)]
        public int 地盤調査方法_サウンディング
        {
            get => 地盤調査方法_サウンディング_;
            set => SetProperty(ref 地盤調査方法_サウンディング_, value);
        }

        private int 地盤調査方法_スェーデン式サウンディング_;

        [KisoProperty(true)]
        public int 地盤調査方法_スェーデン式サウンディング
        {
            get => 地盤調査方法_スェーデン式サウンディング_;
            set => SetProperty(ref 地盤調査方法_スェーデン式サウンディング_, value);
        }

        private int 地盤調査方法_音波探査法_;

        [KisoProperty(true)]
        public int 地盤調査方法_音波探査法
        {
            get => 地盤調査方法_音波探査法_;
            set => SetProperty(ref 地盤調査方法_音波探査法_, value);
        }

        private double 地盤支持力_;

        [KisoProperty(true)]
        public double 地盤支持力
        {
            get => 地盤支持力_;
            set => SetProperty(ref 地盤支持力_, value);
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;

            var a = new List<List<string>>();

            KisoCommon.SetField(a, "00", Common.ValueToString(地盤調査方法_素掘り));
            KisoCommon.SetField(a, "01", Common.ValueToString(地盤調査方法_ハンドオーガーボーリング));
            KisoCommon.SetField(a, "02", Common.ValueToString(地盤調査方法_ロータリーボーリング));
            // Reads the backing field instead of the property; the getter returns that same field,
            // so the output is identical.
            KisoCommon.SetField(a, "03", Common.ValueToString(地盤調査方法_標準貫入試験_));
            KisoCommon.SetField(a, "04", Common.ValueToString(地盤調査方法_サウンディング));
            KisoCommon.SetField(a, "05", Common.ValueToString(地盤調査方法_スェーデン式サウンディング));
            KisoCommon.SetField(a, "06", Common.ValueToString(地盤調査方法_音波探査法));
            // Placeholder zeros keep keys 07–09 present in the output even though no property
            // backs them.
            KisoCommon.SetField(a, "07", Common.ValueToString(0));
            KisoCommon.SetField(a, "08", Common.ValueToString(0));
            KisoCommon.SetField(a, "09", Common.ValueToString(0));
            KisoCommon.SetField(a, "10", Common.ValueToString(地盤支持力, null));
            KisoCommon.SetField(a, "11", Common.ValueToString(0));
            KisoCommon.SetField(a, "12", Common.ValueToString(0));
            KisoCommon.SetField(a, "13", Common.ValueToString(0));
            KisoCommon.SetField(a, "14", Common.ValueToString(0));

            foreach (var line in a)
                yield return string.Join(" ", line) + " ";
        }

        /// <summary>
        /// Mirrors Serialize for the eight real keys only. A missing key gives 0, or 0.0 for the
        /// double.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);

            地盤調査方法_素掘り_ = KisoCommon.FieldsValue<int>(lines, "00", 0);
            地盤調査方法_ハンドオーガーボーリング_ = KisoCommon.FieldsValue<int>(lines, "01", 0);
            地盤調査方法_ロータリーボーリング_ = KisoCommon.FieldsValue<int>(lines, "02", 0);
            地盤調査方法_標準貫入試験_ = KisoCommon.FieldsValue<int>(lines, "03", 0);
            地盤調査方法_サウンディング_ = KisoCommon.FieldsValue<int>(lines, "04", 0);
            地盤調査方法_スェーデン式サウンディング_ = KisoCommon.FieldsValue<int>(lines, "05", 0);
            地盤調査方法_音波探査法_ = KisoCommon.FieldsValue<int>(lines, "06", 0);
            地盤支持力_ = KisoCommon.FieldsValue<double>(lines, "10", 0.0);
            return true;
        }

        /// <summary>
        /// Same pattern as SecKISO_GENERAL1.Read: a null section leaves every value at its default
        /// of zero.
        /// </summary>
        public static SecKISO_GENERAL2 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var ret = new SecKISO_GENERAL2(jdtFile);

            if (section != null)
                ret.Deserialize(section.strLines);

            return ret;
        }

        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
            {
                section = new JDTFile.SectionRaw();
                section = new JDTFile.SectionRaw();
                // As in SecKISO_GENERAL1.Write, a new section gets iSeq equal to the existing
                // count plus one.
                section.iSeq = jdtFile.RawSections.Count() + 1;
                jdtFile.RawSections.Add(section);
            }

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }
    }
}
