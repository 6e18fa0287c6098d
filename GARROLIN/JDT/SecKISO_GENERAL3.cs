/*
 * Holds one JDTFile section as thirteen numeric properties, each keyed by a two-character code
 * from "00" to "1B", and converts them to and from text lines. Read creates an instance and, when
 * a raw section is passed, fills it through Deserialize. Write runs Serialize, stores the first
 * line as the section name and the rest as the section's lines, and appends a new raw section to
 * the file when none is given. Property setters go through SetProperty, while Deserialize writes
 * the backing fields directly.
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
    /// 基礎　基礎伏図入力データ：基礎仕様
    /// </summary>
    public class SecKISO_GENERAL3 : JDTFile._SecBase
    {
        #region public メンバ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SecKISO_GENERAL3(JDTFile jdtFile) : base(jdtFile, SectionName: "KISO_GENERAL3")
        {

        }

        /// <summary>
        /// 「00」地業
        /// </summary>
        [KisoProperty(true)]
        public int 地業 { get => 地業_; set => SetProperty(ref 地業_, value, nameof(地業)); }
        /// <summary>
        /// Starts at 1 for a new instance; Read keeps this value when no raw section is passed, and
        /// Deserialize replaces it with the "00" field.
        /// </summary>
        int 地業_ = 1;

        /// <summary>
        /// 「10」基礎版面積
        /// </summary>
        [KisoProperty(true)]
        public double 基礎版面積A { get => 基礎版面積A_; set => SetProperty(ref 基礎版面積A_, value, nameof(基礎版面積A)); }
        double 基礎版面積A_;

        /// <summary>
        /// 「11」スラブ重量
        /// </summary>
        [KisoProperty(true)]
        public double スラブ重量 { get => スラブ重量_; set => SetProperty(ref スラブ重量_, value, nameof(スラブ重量)); }
        double スラブ重量_;

        /// <summary>
        /// 「12」基礎全長ΣL
        /// </summary>
        [KisoProperty(true)]
        public double 基礎全長ΣL { get => 基礎全長ΣL_; set => SetProperty(ref 基礎全長ΣL_, value, nameof(基礎全長ΣL)); }
        double 基礎全長ΣL_;

        /// <summary>
        /// 「13」根入れ深さ１
        /// </summary>
        [KisoProperty(true)]
        public double 根入れ深さH1 { get => 根入れ深さH1_; set => SetProperty(ref 根入れ深さH1_, value, nameof(根入れ深さH1)); }
        double 根入れ深さH1_;

        /// <summary>
        /// 「14」根入れ深さ２
        /// </summary>
        [KisoProperty(true)]
        public double 根入れ深さH2 { get => 根入れ深さH2_; set => SetProperty(ref 根入れ深さH2_, value, nameof(根入れ深さH2)); }
        double 根入れ深さH2_;

        /// <summary>
        /// 「15」立上り部幅  b   
        /// </summary>
        [KisoProperty(true)]
        public double 立上り部幅b { get => 立上り部幅b_; set => SetProperty(ref 立上り部幅b_, value, nameof(立上り部幅b)); }
        double 立上り部幅b_;

        /// <summary>
        /// 「16」底板厚      t  
        /// </summary>
        [KisoProperty(true)]
        public double 底板厚t { get => 底板厚t_; set => SetProperty(ref 底板厚t_, value, nameof(底板厚t)); }
        double 底板厚t_;

        /// <summary>
        /// 「17」旧基礎かぶり
        /// </summary>
        [KisoProperty(true)]
        public double 旧基礎かぶり厚 { get => 旧基礎かぶり厚_; set => SetProperty(ref 旧基礎かぶり厚_, value, nameof(旧基礎かぶり厚)); }
        double 旧基礎かぶり厚_;

        /// <summary>
        /// 「18」安全率      n  
        /// </summary>
        [KisoProperty(true)]
        public double 安全率n { get => 安全率n_; set => SetProperty(ref 安全率n_, value, nameof(安全率n)); }
        /// <summary>
        /// Starts at 1 and is the only double field here with a non-zero start value, so an
        /// instance built without a raw section has n = 1 and every other double at 0.
        /// </summary>
        double 安全率n_ = 1;

        /// <summary>
        /// 「19」基礎立上り部重量
        /// </summary>
        [KisoProperty(true)]
        public double 基礎立上り部重量 { get => 基礎立上り部重量_; set => SetProperty(ref 基礎立上り部重量_, value, nameof(基礎立上り部重量)); }
        double 基礎立上り部重量_;

        /// <summary>
        /// 「1A」積載荷重
        /// </summary>
        [KisoProperty(true)]
        public double 積載荷重 { get => 積載荷重_; set => SetProperty(ref 積載荷重_, value, nameof(積載荷重)); }
        double 積載荷重_;

        /// <summary>
        /// 「1B」1階床重量
        /// </summary>
        [KisoProperty(true)]
        public double _1階床重量 { get => _1階床重量_; set => SetProperty(ref _1階床重量_, value, nameof(_1階床重量)); }
        double _1階床重量_;


        /// <summary>
        /// シリアライズ
        /// </summary>
        /// <returns>シリアライズされた文字列</returns>
        public override IEnumerable<string> Serialize()
        {
            // The first yielded line is the header, a colon followed by Name; Write depends on
            // this order, taking it with First and the field lines with Skip(1).
            yield return $":{this.Name}";

            // SetField fills this list of token lists from each key and its value text; each inner
            // list becomes one output line in the loop below.
            var lines = new List<List<string>>();
            lines.SetField("00", Common.ValueToString(this.地業));
            lines.SetField("10", Common.ValueToString(this.基礎版面積A));
            lines.SetField("11", Common.ValueToString(this.スラブ重量));
            lines.SetField("12", Common.ValueToString(this.基礎全長ΣL));
            lines.SetField("13", Common.ValueToString(this.根入れ深さH1));
            lines.SetField("14", Common.ValueToString(this.根入れ深さH2));
            lines.SetField("15", Common.ValueToString(this.立上り部幅b));
            lines.SetField("16", Common.ValueToString(this.底板厚t));
            lines.SetField("17", Common.ValueToString(this.旧基礎かぶり厚));
            lines.SetField("18", Common.ValueToString(this.安全率n));
            lines.SetField("19", Common.ValueToString(this.基礎立上り部重量));
            lines.SetField("1A", Common.ValueToString(this.積載荷重));
            lines.SetField("1B", Common.ValueToString(this._1階床重量));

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
            // The base class handles the lines first; its result is not used, and this method
            // returns true in every case.
            base.Deserialize(lines);
            this.地業_ = lines.FieldsValue("00", 0); // 面倒だがDebuggerDisplayがわるさしてるので直接指定。
            // Double fields pass 0D and the int field above passes 0, so each read matches the
            // type of the field it fills.
            this.基礎版面積A_ = lines.FieldsValue("10", 0D);
            this.スラブ重量_ = lines.FieldsValue("11", 0D);
            this.基礎全長ΣL_ = lines.FieldsValue("12", 0D);
            this.根入れ深さH1_ = lines.FieldsValue("13", 0D);
            this.根入れ深さH2_ = lines.FieldsValue("14", 0D);
            this.立上り部幅b_ = lines.FieldsValue("15", 0D);
            this.底板厚t_ = lines.FieldsValue("16", 0D);
            this.旧基礎かぶり厚_ = lines.FieldsValue("17", 0D);
            this.安全率n_ = lines.FieldsValue("18", 0D);
            this.基礎立上り部重量_ = lines.FieldsValue("19", 0D);
            this.積載荷重_ = lines.FieldsValue("1A", 0D);
            this._1階床重量_ = lines.FieldsValue("1B", 0D);
            return true;
        }

        /// <summary>
        /// ファイルのコレクションから読む
        /// </summary>
        public static SecKISO_GENERAL3 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var result = new SecKISO_GENERAL3(jdtFile);
            // With a null section the new instance keeps its field initializers, so 地業 and 安全率n
            // are 1 and all other values are 0.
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
            // A null section is replaced by a new one that is appended to RawSections, so the data
            // always lands in the file's section list.
            if (section == null)
            {
                // The sequence number is one past the current count, e.g. 4 existing raw sections
                // give iSeq 5.
                section = new JDTFile.SectionRaw()
                {
                    iSeq = this.jdtFile.RawSections.Count() + 1,
                };
                // The parameter holds a copy of the caller's reference, so the caller's variable
                // stays null; the new section is reachable through RawSections.
                this.jdtFile.RawSections.Add(section);
            }
            // Serialize is an iterator, so each call here enumerates it again from the start and
            // rebuilds the lines from the current property values.
            section.SectionName = this.Serialize().First();
            // Skip(1) drops the header, leaving one line per field key.
            section.strLines = this.Serialize().Skip(1).ToList();
            return true;
        }

        #endregion
    }

}
