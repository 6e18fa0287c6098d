/*
 * Holds the rebar and concrete settings of a JDTFile section: two integer type selectors and
 * sixteen double allowable stress values, each keyed by a two-character code. A new instance takes
 * every value from the public InitValue_ constants. Read fills an instance from a raw section
 * through Deserialize, and Write turns Serialize output into a section name plus lines, appending
 * a new raw section to the file when none is given. Serialize also writes keys "22" and "23" with
 * a fixed 0, which Deserialize does not read back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Linq;

namespace GARROLIN.JDT
{
    /// <summary>
    /// 基礎　基礎伏図入力データ：鉄筋種類,　材料強度
    /// </summary>
    public class SecKISO_GENERAL4 : JDTFile._SecBase
    {
        #region const メンバ

        /// <summary>
        /// 「00」鉄筋の種類のデフォルト値：SR235
        /// </summary>
        public const int InitValue_鉄筋の種類 = 1;

        /// <summary>
        /// 「01」SR235長期引っ張り許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_SR235_長期引っ張り許容応力度 = 155;

        /// <summary>
        /// 「02」SR235短期引っ張り許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_SR235_短期引っ張り許容応力度 = 235;

        /// <summary>
        /// 「03」SD295長期引っ張り許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_SD295_長期引っ張り許容応力度 = 195;

        /// <summary>
        /// 「04」SD295短期引っ張り許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_SD295_短期引っ張り許容応力度 = 295;

        /// <summary>
        /// 「05」SD345長期引っ張り許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_SD345_長期引っ張り許容応力度 = 215;

        /// <summary>
        /// 「06」SD345短期引っ張り許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_SD345_短期引っ張り許容応力度 = 345;

        /// <summary>
        /// 「10」コンクリートの種類のデフォルト値です
        /// </summary>
        public const int InitValue_コンクリートの種類 = 1;

        /// <summary>
        /// 「11」Fc18長期せん断許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_Fc18_長期せん断許容応力度 = 0.6;

        /// <summary>
        /// 「12」Fc18短期せん断許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_Fc18_短期せん断許容応力度 = 0.9;

        /// <summary>
        /// 「13」Fc21長期せん断許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_Fc21_長期せん断許容応力度 = 0.7;

        /// <summary>
        /// 「14」Fc21短期せん断許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_Fc21_短期せん断許容応力度 = 1.05;

        /// <summary>
        /// 「15」Fc24長期せん断許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_Fc24_長期せん断許容応力度 = 0.73;

        /// <summary>
        /// 「16」Fc24短期せん断許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_Fc24_短期せん断許容応力度 = 1.095;

        /// <summary>
        /// 「17」Fc27長期せん断許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_Fc27_長期せん断許容応力度 = 0.76;

        /// <summary>
        /// 「18」Fc27短期せん断許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_Fc27_短期せん断許容応力度 = 1.14;

        /// <summary>
        /// 「20」Fc30長期せん断許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_Fc30_長期せん断許容応力度 = 0.79;

        /// <summary>
        /// 「21」Fc30短期せん断許容応力度のデフォルト値
        /// </summary>
        public const double InitValue_Fc30_短期せん断許容応力度 = 1.185;

        #endregion
        #region public メンバ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SecKISO_GENERAL4(JDTFile jdtFile) : base(jdtFile, SectionName: "KISO_GENERAL4")
        {

        }

        /// <summary>
        /// 「00」鉄筋の種類
        /// </summary>
        [KisoProperty(true)]
        public int 鉄筋の種類 { get => 鉄筋の種類_; set => SetProperty(ref 鉄筋の種類_, value, nameof(鉄筋の種類)); }
        /// <summary>
        /// Starts at InitValue_鉄筋の種類, 1; an instance built by Read without a raw section keeps it,
        /// while Deserialize overwrites it with the "00" field.
        /// </summary>
        int 鉄筋の種類_ = InitValue_鉄筋の種類;

        /// <summary>
        /// 「01」SR235_長期引っ張り許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double SR235_長期引っ張り許容応力度 { get => SR235_長期引っ張り許容応力度_; set => SetProperty(ref SR235_長期引っ張り許容応力度_, value, nameof(SR235_長期引っ張り許容応力度)); }
        /// <summary>
        /// Each double field below starts from its matching InitValue_ constant, so a new instance
        /// already holds the full default table, e.g. 155 here and 235 for the short-term SR235
        /// value.
        /// </summary>
        double SR235_長期引っ張り許容応力度_ = InitValue_SR235_長期引っ張り許容応力度;

        /// <summary>
        /// 「02」SR235_短期引っ張り許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double SR235_短期引っ張り許容応力度 { get => SR235_短期引っ張り許容応力度_; set => SetProperty(ref SR235_短期引っ張り許容応力度_, value, nameof(SR235_短期引っ張り許容応力度)); }
        /// <summary>
        /// Starts at 235 and is written under key "02", directly after the long-term SR235 value.
        /// </summary>
        double SR235_短期引っ張り許容応力度_ = InitValue_SR235_短期引っ張り許容応力度;

        /// <summary>
        /// 「03」SD295_長期引っ張り許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double SD295_長期引っ張り許容応力度 { get => SD295_長期引っ張り許容応力度_; set => SetProperty(ref SD295_長期引っ張り許容応力度_, value, nameof(SD295_長期引っ張り許容応力度)); }
        /// <summary>
        /// Starts at 195 from InitValue_SD295_長期引っ張り許容応力度 and is written under key "03".
        /// </summary>
        double SD295_長期引っ張り許容応力度_ = InitValue_SD295_長期引っ張り許容応力度;

        /// <summary>
        /// 「04」SD295_短期引っ張り許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double SD295_短期引っ張り許容応力度 { get => SD295_短期引っ張り許容応力度_; set => SetProperty(ref SD295_短期引っ張り許容応力度_, value, nameof(SD295_短期引っ張り許容応力度)); }
        /// <summary>
        /// Starts at 295 and is written under key "04".
        /// </summary>
        double SD295_短期引っ張り許容応力度_ = InitValue_SD295_短期引っ張り許容応力度;

        /// <summary>
        /// 「05」SD345_長期引っ張り許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double SD345_長期引っ張り許容応力度 { get => SD345_長期引っ張り許容応力度_; set => SetProperty(ref SD345_長期引っ張り許容応力度_, value, nameof(SD345_長期引っ張り許容応力度)); }
        /// <summary>
        /// Starts at 215 and is written under key "05".
        /// </summary>
        double SD345_長期引っ張り許容応力度_ = InitValue_SD345_長期引っ張り許容応力度;

        /// <summary>
        /// 「06」SD345_短期引っ張り許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double SD345_短期引っ張り許容応力度 { get => SD345_短期引っ張り許容応力度_; set => SetProperty(ref SD345_短期引っ張り許容応力度_, value, nameof(SD345_短期引っ張り許容応力度)); }
        /// <summary>
        /// Starts at 345 and is written under key "06", the last rebar key before the concrete
        /// group at "10".
        /// </summary>
        double SD345_短期引っ張り許容応力度_ = InitValue_SD345_短期引っ張り許容応力度;

        /// <summary>
        /// 「10」コンクリートの種類
        /// </summary>
        [KisoProperty(true)]
        public int コンクリートの種類 { get => コンクリートの種類_; set => SetProperty(ref コンクリートの種類_, value, nameof(コンクリートの種類)); }
        /// <summary>
        /// Starts at InitValue_コンクリートの種類, 1, and is stored under key "10"; Deserialize reads it
        /// with the int literal 0, as it does for 鉄筋の種類_.
        /// </summary>
        int コンクリートの種類_ = InitValue_コンクリートの種類;

        /// <summary>
        /// 「11」Fc18_長期せん断許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double Fc18_長期せん断許容応力度 { get => Fc18_長期せん断許容応力度_; set => SetProperty(ref Fc18_長期せん断許容応力度_, value, nameof(Fc18_長期せん断許容応力度)); }
        /// <summary>
        /// The concrete values use keys "11" to "18" and then continue at "20" and "21"; neither
        /// Serialize nor Deserialize here uses key "19".
        /// </summary>
        double Fc18_長期せん断許容応力度_ = InitValue_Fc18_長期せん断許容応力度;

        /// <summary>
        /// 「12」Fc18_短期せん断許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double Fc18_短期せん断許容応力度 { get => Fc18_短期せん断許容応力度_; set => SetProperty(ref Fc18_短期せん断許容応力度_, value, nameof(Fc18_短期せん断許容応力度)); }
        /// <summary>
        /// Starts at 0.9 and is stored under key "12".
        /// </summary>
        double Fc18_短期せん断許容応力度_ = InitValue_Fc18_短期せん断許容応力度;

        /// <summary>
        /// 「13」Fc21_長期せん断許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double Fc21_長期せん断許容応力度 { get => Fc21_長期せん断許容応力度_; set => SetProperty(ref Fc21_長期せん断許容応力度_, value, nameof(Fc21_長期せん断許容応力度)); }
        /// <summary>
        /// Starts at 0.7 and is stored under key "13".
        /// </summary>
        double Fc21_長期せん断許容応力度_ = InitValue_Fc21_長期せん断許容応力度;

        /// <summary>
        /// 「14」Fc21_短期せん断許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double Fc21_短期せん断許容応力度 { get => Fc21_短期せん断許容応力度_; set => SetProperty(ref Fc21_短期せん断許容応力度_, value, nameof(Fc21_短期せん断許容応力度)); }
        /// <summary>
        /// Starts at 1.05 and is stored under key "14".
        /// </summary>
        double Fc21_短期せん断許容応力度_ = InitValue_Fc21_短期せん断許容応力度;

        /// <summary>
        /// 「15」Fc24_長期せん断許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double Fc24_長期せん断許容応力度 { get => Fc24_長期せん断許容応力度_; set => SetProperty(ref Fc24_長期せん断許容応力度_, value, nameof(Fc24_長期せん断許容応力度)); }
        /// <summary>
        /// Starts at 0.73 and is stored under key "15".
        /// </summary>
        double Fc24_長期せん断許容応力度_ = InitValue_Fc24_長期せん断許容応力度;

        /// <summary>
        /// 「16」Fc24_短期せん断許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double Fc24_短期せん断許容応力度 { get => Fc24_短期せん断許容応力度_; set => SetProperty(ref Fc24_短期せん断許容応力度_, value, nameof(Fc24_短期せん断許容応力度)); }
        /// <summary>
        /// Starts at 1.095 and is stored under key "16".
        /// </summary>
        double Fc24_短期せん断許容応力度_ = InitValue_Fc24_短期せん断許容応力度;

        /// <summary>
        /// 「17」Fc27_長期せん断許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double Fc27_長期せん断許容応力度 { get => Fc27_長期せん断許容応力度_; set => SetProperty(ref Fc27_長期せん断許容応力度_, value, nameof(Fc27_長期せん断許容応力度)); }
        /// <summary>
        /// Starts at 0.76 and is stored under key "17".
        /// </summary>
        double Fc27_長期せん断許容応力度_ = InitValue_Fc27_長期せん断許容応力度;

        /// <summary>
        /// 「18」Fc27_短期せん断許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double Fc27_短期せん断許容応力度 { get => Fc27_短期せん断許容応力度_; set => SetProperty(ref Fc27_短期せん断許容応力度_, value, nameof(Fc27_短期せん断許容応力度)); }
        /// <summary>
        /// Starts at 1.14 and is stored under key "18", the last key before the jump to "20".
        /// </summary>
        double Fc27_短期せん断許容応力度_ = InitValue_Fc27_短期せん断許容応力度;

        /// <summary>
        /// 「20」Fc30_長期せん断許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double Fc30_長期せん断許容応力度 { get => Fc30_長期せん断許容応力度_; set => SetProperty(ref Fc30_長期せん断許容応力度_, value, nameof(Fc30_長期せん断許容応力度)); }
        /// <summary>
        /// Starts at 0.79 and is stored under key "20", the first key after the skipped "19".
        /// </summary>
        double Fc30_長期せん断許容応力度_ = InitValue_Fc30_長期せん断許容応力度;

        /// <summary>
        /// 「21」Fc30_短期せん断許容応力度
        /// </summary>
        [KisoProperty(true)]
        public double Fc30_短期せん断許容応力度 { get => Fc30_短期せん断許容応力度_; set => SetProperty(ref Fc30_短期せん断許容応力度_, value, nameof(Fc30_短期せん断許容応力度)); }
        /// <summary>
        /// Starts at 1.185; it is the last value Deserialize reads, under key "21".
        /// </summary>
        double Fc30_短期せん断許容応力度_ = InitValue_Fc30_短期せん断許容応力度;


        /// <summary>
        /// シリアライズ
        /// </summary>
        /// <returns>シリアライズされた文字列</returns>
        public override IEnumerable<string> Serialize()
        {
            // The header line comes first; Write takes it with First as the section name and the
            // remaining lines with Skip(1).
            yield return $":{this.Name}";

            // SetField fills this list of token lists from each key and value text; each inner
            // list becomes one output line in the loop below.
            var lines = new List<List<string>>();
            lines.SetField("00", Common.ValueToString(this.鉄筋の種類));
            lines.SetField("01", Common.ValueToString(this.SR235_長期引っ張り許容応力度));
            lines.SetField("02", Common.ValueToString(this.SR235_短期引っ張り許容応力度));
            lines.SetField("03", Common.ValueToString(this.SD295_長期引っ張り許容応力度));
            lines.SetField("04", Common.ValueToString(this.SD295_短期引っ張り許容応力度));
            lines.SetField("05", Common.ValueToString(this.SD345_長期引っ張り許容応力度));
            lines.SetField("06", Common.ValueToString(this.SD345_短期引っ張り許容応力度));
            // The integer concrete type is written between the rebar stresses and the concrete
            // stresses, in the same key order that Deserialize reads.
            lines.SetField("10", Common.ValueToString(this.コンクリートの種類));
            lines.SetField("11", Common.ValueToString(this.Fc18_長期せん断許容応力度));
            lines.SetField("12", Common.ValueToString(this.Fc18_短期せん断許容応力度));
            lines.SetField("13", Common.ValueToString(this.Fc21_長期せん断許容応力度));
            lines.SetField("14", Common.ValueToString(this.Fc21_短期せん断許容応力度));
            lines.SetField("15", Common.ValueToString(this.Fc24_長期せん断許容応力度));
            lines.SetField("16", Common.ValueToString(this.Fc24_短期せん断許容応力度));
            lines.SetField("17", Common.ValueToString(this.Fc27_長期せん断許容応力度));
            lines.SetField("18", Common.ValueToString(this.Fc27_短期せん断許容応力度));
            lines.SetField("20", Common.ValueToString(this.Fc30_長期せん断許容応力度));
            lines.SetField("21", Common.ValueToString(this.Fc30_短期せん断許容応力度));
            // Keys "22" and "23" are always written with 0 and have no backing property;
            // Deserialize does not read them, so they exist only in the written text.
            lines.SetField("22", Common.ValueToString(0));
            lines.SetField("23", Common.ValueToString(0));

            // 同じ処理しますよ
            foreach (var item in lines)
            {
                // Tokens of one entry are joined by single spaces and the line ends with one
                // trailing space, e.g. tokens "a" and "b" give "a b ".
                yield return $"{string.Join(" ", item)} ";
            }
        }


        /// <summary>
        /// デシリアライズ
        /// </summary>
        /// <param name="lines">シリアライズされた文字列の配列</param>
        public override bool Deserialize(List<string> lines)
        {
            // The base class handles the lines first; its result is ignored.
            base.Deserialize(lines);
            this.鉄筋の種類_ = lines.FieldsValue("00", 0); // 面倒だがDebuggerDisplayがわるさしてるので直接指定。
            // The double fields pass 0D and the two type fields pass 0, so each read matches the
            // type of the backing field it fills.
            this.SR235_長期引っ張り許容応力度_ = lines.FieldsValue("01", 0D);
            this.SR235_短期引っ張り許容応力度_ = lines.FieldsValue("02", 0D);
            this.SD295_長期引っ張り許容応力度_ = lines.FieldsValue("03", 0D);
            this.SD295_短期引っ張り許容応力度_ = lines.FieldsValue("04", 0D);
            this.SD345_長期引っ張り許容応力度_ = lines.FieldsValue("05", 0D);
            this.SD345_短期引っ張り許容応力度_ = lines.FieldsValue("06", 0D);
            this.コンクリートの種類_ = lines.FieldsValue("10", 0); // 面倒だがDebuggerDisplayがわるさしてるので直接指定。
            // The concrete reads follow the same key order as Serialize, skipping "19" and
            // ignoring the written "22" and "23".
            this.Fc18_長期せん断許容応力度_ = lines.FieldsValue("11", 0D);
            this.Fc18_短期せん断許容応力度_ = lines.FieldsValue("12", 0D);
            this.Fc21_長期せん断許容応力度_ = lines.FieldsValue("13", 0D);
            this.Fc21_短期せん断許容応力度_ = lines.FieldsValue("14", 0D);
            this.Fc24_長期せん断許容応力度_ = lines.FieldsValue("15", 0D);
            this.Fc24_短期せん断許容応力度_ = lines.FieldsValue("16", 0D);
            this.Fc27_長期せん断許容応力度_ = lines.FieldsValue("17", 0D);
            this.Fc27_短期せん断許容応力度_ = lines.FieldsValue("18", 0D);
            this.Fc30_長期せん断許容応力度_ = lines.FieldsValue("20", 0D);
            this.Fc30_短期せん断許容応力度_ = lines.FieldsValue("21", 0D);
            // Returns true whichever keys were present in the lines.
            return true;
        }

        /// <summary>
        /// ファイルのコレクションから読む
        /// </summary>
        public static SecKISO_GENERAL4 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var result = new SecKISO_GENERAL4(jdtFile);
            // With a null section the instance keeps the InitValue_ defaults, e.g. 鉄筋の種類 1 and
            // Fc18_長期せん断許容応力度 0.6.
            if (section != null)
            {
                // The boolean returned by Deserialize is not checked.
                result.Deserialize(section.strLines);
            }
            return result;
        }

        /// <summary>
        /// ファイルに上書きする
        /// </summary>
        public bool Write(JDTFile.SectionRaw section)
        {
            // A null section is replaced by a new one that is appended to RawSections, so the
            // output always lands in the file's section list.
            if (section == null)
            {
                // The sequence number is one past the current count, e.g. 7 existing raw sections
                // give iSeq 8.
                section = new JDTFile.SectionRaw()
                {
                    iSeq = this.jdtFile.RawSections.Count() + 1,
                };
                // The parameter holds a copy of the caller's reference, so the caller's variable
                // stays null; the new section is reachable through RawSections.
                this.jdtFile.RawSections.Add(section);
            }
            // Serialize is an iterator, so this call and the next each enumerate it again from the
            // start and rebuild the lines from the current values.
            section.SectionName = this.Serialize().First();
            // Skip(1) drops the header, leaving one line per key, including the fixed "22" and
            // "23" lines.
            section.strLines = this.Serialize().Skip(1).ToList();
            // Returns true in both branches, whether the section was passed in or created here.
            return true;
        }

        #endregion
    }

}
