/*
 * Models several named sections of a JDT text file, each as a class derived from JDTFile._SecBase
 * that converts between raw text lines and typed properties. Reading goes through a static Read,
 * which builds the section and calls Deserialize on the raw lines when a SectionRaw is given.
 * Writing goes through Write, which stores the serialized header (":" plus the section name) in
 * SectionName and the remaining lines in strLines. Property getters and setters address fields in
 * the inherited lines list by row index and, for most, a column index, so values live only in that
 * list and serialization emits it unchanged. SecORYOKUDO also splits its lines into twelve
 * two-line Item objects, and its Write checks only for null without copying anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace GARROLIN.JDT
{
    /// <summary>
    /// Section whose body is twelve items of two lines each, exposed through Items as well as
    /// through the inherited lines list.
    /// </summary>
    public class SecORYOKUDO : JDTFile._SecBase
    {
        public SecORYOKUDO(JDTFile jdtFile) : base(jdtFile, "ORYOKUDO") { }

        /// <summary>
        /// Output comes only from the inherited lines list; each Item keeps its own line list, so a
        /// change made through an Item (such as 名称) does not appear in this output.
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;

            foreach (var line in lines)
            {
                yield return line;
            }
        }

        /// <summary>
        /// Needs at least 24 lines after the base call; with fewer, the indexing below throws
        /// ArgumentOutOfRangeException. Items are appended to, not cleared first.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);

            for (int i = 0; i < 12; i++)
            {
                var row = new Item(jdtFile);
                row.ID = i + 1;
                // Items 0 to 8 get "1" to "9" and items 9 to 11 get letters, e.g. i = 10 gives 'A'
                // + 1 = "B" with ID 11.
                row.IDText = i < 9 ? ((char)('1' + i)).ToString() : ((char)('A' + i - 9)).ToString();
                row.Deserialize(lines[i * 2], lines[i * 2 + 1]);
                Items.Add(row);
            }

            return true;
        }

        /// <summary>
        /// JDTファイルの材種情報が壊れていると、プログラムが落ちるので、
        /// 材種情報を使用して更新する前に、一度JDTファイルから読み直す
        /// </summary>
        public bool Update材種(JDTFile jdtFile, IList<string> strSectionLines)
        {
            // Acts only when the first given line starts with ":ORYOKUDO" (IndexOf returns 0);
            // otherwise, or when the file has no such section, it returns false and changes
            // nothing.
            if (strSectionLines.Any() && strSectionLines[0].IndexOf(":ORYOKUDO") == 0)
            {
                var section = jdtFile.FindSection(":ORYOKUDO");
                if (section != null)
                {
                    // Overwrites the file's raw section with the 24 lines after the header; Take
                    // yields fewer if fewer exist, and Read then throws in Deserialize.
                    section.strLines = strSectionLines.Skip(1).Take(24).ToList();
                    // A fresh section is parsed and only its Items are taken; this instance's own
                    // lines list is left as it was.
                    var orgSec = Read(jdtFile, section);
                    this.Items = orgSec.Items;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A null section yields an empty object on which Deserialize is never called.
        /// </summary>
        public static SecORYOKUDO Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var s = new SecORYOKUDO(jdtFile);
            if (section != null)
            {
                s.Deserialize(section.strLines);
            }
            return s;
        }

        /// <summary>
        /// Only checks the argument and leaves the section untouched, unlike the Write methods of
        /// the other sections.
        /// </summary>
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
            {
                return false;
            }

            return true;
        }




        public class Item : JDTFile.ItemBase
        {
            public string IDText { get; set; } = "";

            /// <summary>
            /// Filled only by Deserialize; every getter below indexes into these two lines.
            /// </summary>
            List<string> lines = new List<string>();

            public Item(JDTFile jdtFile) : base(jdtFile) { }

            public int ID { get; set; }

            public string 名称
            {
                get { return Common.GetFieldStrData(lines, 0); }
                set { Common.SetFieldValue(lines, 0, value); }
            }

            /// <summary>
            /// The numeric properties read row 1 at the given column; their private setters are
            /// empty, so assignments are silently ignored.
            /// </summary>
            public double 圧縮
            {
                get { return Common.GetFieldReal(lines, 1, 0); }
                private set { }
            }

            public double 引張り
            {
                get { return Common.GetFieldReal(lines, 1, 1); }
                private set { }
            }

            public double 曲げ
            {
                get { return Common.GetFieldReal(lines, 1, 2); }
                private set { }
            }

            public double せん断
            {
                get { return Common.GetFieldReal(lines, 1, 3); }
                private set { }
            }

            public double めり込み
            {
                get { return Common.GetFieldReal(lines, 1, 4); }
                private set { }
            }

            public double ヤング係数
            {
                get { return Common.GetFieldReal(lines, 1, 5); }
                private set { }
            }

            public double 曲げ幅
            {
                get { return Common.GetFieldReal(lines, 1, 6); }
                private set { }
            }

            public double せん断幅
            {
                get { return Common.GetFieldReal(lines, 1, 7); }
                private set { }
            }

            public double ヤング係数幅
            {
                get { return Common.GetFieldReal(lines, 1, 8); }
                private set { }
            }

            public double 最小梁せい
            {
                get { return Common.GetFieldReal(lines, 1, 9); }
                private set { }
            }

            public double 最大梁せい
            {
                // Reads column 65 of row 1, not the next column after 最小梁せい's 9.
                get { return Common.GetFieldReal(lines, 1, 65); }
                private set { }
            }

            public override IEnumerable<string> Serialize()
            {
                foreach (var line in lines)
                {
                    yield return line;
                }
            }

            /// <summary>
            /// Appends rather than replaces, so a second call leaves four lines while the getters
            /// still read the first two.
            /// </summary>
            public bool Deserialize(string line1, string line2)
            {
                lines.AddRange(new string[] { line1, line2 });
                return true;
            }
        }
    }


    /// <summary>
    /// Free-text section with one string field per line, rows 0 to 7.
    /// </summary>
    public class SecCOMMENT : JDTFile._SecBase
    {
        public SecCOMMENT(JDTFile jdtFile) : base(jdtFile, "COMMENT") { }

        public string コメント
        {
            get { return Common.GetFieldStrData(lines, 0); }
            // Reading goes through Common.GetFieldStrData, while writing goes through the
            // inherited SetFieldsValue, which also receives the field name.
            set { SetFieldsValue(lines, 0, value, "コメント"); }
        }

        public string 構造設計者氏名
        {
            get { return Common.GetFieldStrData(lines, 1); }
            set { SetFieldsValue(lines, 1, value, "構造設計者氏名"); }
        }

        public string 建築士資格
        {
            get { return Common.GetFieldStrData(lines, 2); }
            set { SetFieldsValue(lines, 2, value, "建築士資格"); }
        }

        public string 所属建築士事務所
        {
            get { return Common.GetFieldStrData(lines, 3); }
            set { SetFieldsValue(lines, 3, value, "所属建築士事務所"); }
        }

        public string 郵便番号
        {
            get { return Common.GetFieldStrData(lines, 4); }
            set { SetFieldsValue(lines, 4, value, "郵便番号"); }
        }

        public string 所在地
        {
            get { return Common.GetFieldStrData(lines, 5); }
            set { SetFieldsValue(lines, 5, value, "所在地"); }
        }

        public string 電話番号
        {
            get { return Common.GetFieldStrData(lines, 6); }
            set { SetFieldsValue(lines, 6, value, "電話番号"); }
        }

        public string 主要用途
        {
            get { return Common.GetFieldStrData(lines, 7); }
            set { SetFieldsValue(lines, 7, value, "主要用途"); }
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;

            foreach (var line in lines)
            {
                yield return line;
            }
        }

        /// <summary>
        /// Adds no parsing of its own; the properties read the lines lazily on each get.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);

            return true;
        }

        public static SecCOMMENT Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var s = new SecCOMMENT(jdtFile);
            if (section != null)
            {
                s.Deserialize(section.strLines);
            }
            return s;
        }

        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
            {
                return false;
            }

            // Serialize is lazy and is enumerated twice, once for the header and once for the
            // body, each time re-reading the current lines.
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }
    }


    /// <summary>
    /// 略伏図に関する設定
    /// </summary>
    public class SecVIEW : JDTFile._SecBase
    {
        /// <summary>
        /// Numeric view settings laid out as row 0 (display mode and four reals), row 1 (three
        /// flag/size pairs), row 2 (two line types) and row 3 (one flag).
        /// </summary>
        public SecVIEW(JDTFile jdtFile) : base(jdtFile, "VIEW") { }

        /// <summary>
        /// Row 0 column 0 is read as an int; columns 1 to 4 of the same row are read as reals by
        /// the next properties.
        /// </summary>
        public int 略伏図入力画面の表示モード
        {
            get { return Common.GetFieldInt(lines, 0, 0); }
            set { SetField(lines, 0, 0, value, "略伏図入力画面の表示モード"); }
        }

        public double 略伏図入力_固定
        {
            get { return Common.GetFieldReal(lines, 0, 1); }
            set { SetField(lines, 0, 1, value, "略伏図入力_固定"); }
        }

        public double 略伏図入力_可変
        {
            get { return Common.GetFieldReal(lines, 0, 2); }
            set { SetField(lines, 0, 2, value, "略伏図入力_可変"); }
        }

        public double 応力図
        {
            get { return Common.GetFieldReal(lines, 0, 3); }
            set { SetField(lines, 0, 3, value, "応力図"); }
        }

        public double 計算を行う柱_梁の登録
        {
            get { return Common.GetFieldReal(lines, 0, 4); }
            set { SetField(lines, 0, 4, value, "計算を行う柱_梁の登録"); }
        }

        /// <summary>
        /// 0:自動設定, 1:指定
        /// </summary>
        public int 応力図_フォントサイズ指定
        {
            // Row 1 holds three pairs in the order flag, size: columns 0/1, 2/3 and 4/5; each size
            // is meaningful only when its flag is 1.
            get { return Common.GetFieldInt(lines, 1, 0); }
            set { SetField(lines, 1, 0, value, "応力図_フォントサイズ指定"); }
        }

        /// <summary>
        /// 指定時のみ
        /// </summary>
        public double 応力図_フォントサイズ
        {
            get { return Common.GetFieldReal(lines, 1, 1); }
            set { SetField(lines, 1, 1, value, "応力図_フォントサイズ"); }
        }

        /// <summary>
        /// 0:自動設定, 1:指定
        /// </summary>
        public int 軸力図_フォントサイズ指定
        {
            get { return Common.GetFieldInt(lines, 1, 2); }
            set { SetField(lines, 1, 2, value, "軸力図_フォントサイズ指定"); }
        }

        /// <summary>
        /// 指定時のみ
        /// </summary>
        public double 軸力図_フォントサイズ
        {
            get { return Common.GetFieldReal(lines, 1, 3); }
            set { SetField(lines, 1, 3, value, "軸力図_フォントサイズ"); }
        }

        /// <summary>
        /// 0:自動設定, 1:指定
        /// </summary>
        public int 梁算定図_フォントサイズ指定
        {
            get { return Common.GetFieldInt(lines, 1, 4); }
            set { SetField(lines, 1, 4, value, "梁算定図_フォントサイズ指定"); }
        }

        /// <summary>
        /// 指定時のみ
        /// </summary>
        public double 梁算定図_フォントサイズ
        {
            get { return Common.GetFieldReal(lines, 1, 5); }
            set { SetField(lines, 1, 5, value, "梁算定図_フォントサイズ"); }
        }

        /// <summary>
        /// <para>0:実線</para>
        /// <para>1:破線</para>
        /// </summary>
        public int 床分配図_の線種
        {
            // Row 2 column 0; column 1 of the same row belongs to 耐力壁誠意_の線種.
            get { return Common.GetFieldInt(lines, 2, 0); }
            set { SetField(lines, 2, 0, value, "床分配図_の線種"); }
        }

        /// <summary>
        /// <para>0:実線</para>
        /// <para>1:破線</para>
        /// </summary>
        public int 耐力壁誠意_の線種
        {
            get { return Common.GetFieldInt(lines, 2, 1); }
            set { SetField(lines, 2, 1, value, "耐力壁誠意_の線種"); }
        }

        public int 略伏図に根太を印刷するか
        {
            // Row 3 holds this single int field.
            get { return Common.GetFieldInt(lines, 3, 0); }
            set { SetField(lines, 3, 0, value, "略伏図に根太を印刷するか"); }
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;

            foreach (var line in lines)
            {
                yield return line;
            }
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);

            return true;
        }

        public static SecVIEW Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var s = new SecVIEW(jdtFile);
            if (section != null)
            {
                s.Deserialize(section.strLines);
            }
            return s;
        }

        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
            {
                return false;
            }

            // Header and body are split the same way as in the other sections, so SectionName
            // carries the leading colon.
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }
    }


    /// <summary>
    /// Three file names stored one per line, rows 0 to 2.
    /// </summary>
    public class SecSUBFILE : JDTFile._SecBase
    {
        public SecSUBFILE(JDTFile jdtFile) : base(jdtFile, "SUBFILE") { }

        /// <summary>
        /// たるき母屋根太を計算するかで「行いう」をチェックした場合にのみ必要となる
        /// </summary>
        public string たるき_母屋_根太用ファイル名
        {
            get { return Common.GetFieldStrData(lines, 0); }
            // Unlike SecCOMMENT, the setters call Common.SetFieldValue directly and pass no field
            // name.
            set { Common.SetFieldValue(lines, 0, value); }
        }

        public string 基礎用ファイル名
        {
            get { return Common.GetFieldStrData(lines, 1); }
            set { Common.SetFieldValue(lines, 1, value); }
        }

        public string N値計算用ファイル名
        {
            get { return Common.GetFieldStrData(lines, 2); }
            set { Common.SetFieldValue(lines, 2, value); }
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;

            foreach (var line in lines)
            {
                yield return line;
            }
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);

            return true;
        }

        public static SecSUBFILE Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var s = new SecSUBFILE(jdtFile);
            if (section != null)
            {
                s.Deserialize(section.strLines);
            }
            return s;
        }

        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
            {
                return false;
            }

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }
    }


    /// <summary>
    /// Row 0 holds a line count and the free-format text follows it, one line per row starting at
    /// row 1.
    /// </summary>
    public class SecGAIYOU01060 : JDTFile._SecBase
    {
        public SecGAIYOU01060(JDTFile jdtFile) : base(jdtFile, "GAIYOU01060") { }

        /// <summary>
        /// [構造上の特徴] フリーフォーマット部分
        /// </summary>
        public int 構造上の特徴_フリーフォーマット部分行数
        {
            get { return Common.GetFieldInt(lines, 0, 0); }
            // Private because the count is only changed by the text setter below, which keeps it
            // in step with the lines.
            private set { SetField(lines, 0, 0, value, "構造上の特徴_フリーフォーマット部分行数"); }
        }

        /// <summary>
        /// [構造上の特徴] フリーフォーマット部分
        /// </summary>
        public string 構造上の特徴_フリーフォーマット部分
        {
            // Reads as many lines from row 1 as the current count in row 0 says; a count of 0
            // reads no lines.
            get { return Common.GetFieldCount(lines, 1, 構造上の特徴_フリーフォーマット部分行数); }
            // The current count is read as an argument before it is overwritten; the value
            // returned by SetFieldNewLineValues is then written back into row 0.
            set { var r = Common.SetFieldNewLineValues(lines, 1, 構造上の特徴_フリーフォーマット部分行数, value); 構造上の特徴_フリーフォーマット部分行数 = r; }
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;

            foreach (var line in lines)
            {
                yield return line;
            }
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);

            return true;
        }

        public static SecGAIYOU01060 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var s = new SecGAIYOU01060(jdtFile);
            if (section != null)
            {
                s.Deserialize(section.strLines);
            }
            return s;
        }

        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
            {
                return false;
            }

            section.SectionName = Serialize().First();
            // Row 0's count is emitted as stored, so it must match the number of text lines that
            // follow.
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }
    }


    /// <summary>
    /// Same layout as SecGAIYOU01060: a count in row 0, then that many free-format lines from row
    /// 1.
    /// </summary>
    public class SecGAIYOU01070 : JDTFile._SecBase
    {
        public SecGAIYOU01070(JDTFile jdtFile) : base(jdtFile, "GAIYOU01070") { }

        /// <summary>
        /// [構造計算方針] フリーフォーマット部分
        /// </summary>
        public int 構造計算方針_フリーフォーマット部分行数
        {
            get { return Common.GetFieldInt(lines, 0, 0); }
            private set { SetField(lines, 0, 0, value, "構造計算方針_フリーフォーマット部分行数"); }
        }

        /// <summary>
        /// [構造計算方針] フリーフォーマット部分
        /// </summary>
        public string 構造計算方針_フリーフォーマット部分
        {
            // The count from row 0 decides how many lines from row 1 are joined into the returned
            // text.
            get { return Common.GetFieldCount(lines, 1, 構造計算方針_フリーフォーマット部分行数); }
            // Passes the old count, then stores the returned one in row 0 so the header count
            // tracks the new text.
            set { var r = Common.SetFieldNewLineValues(lines, 1, 構造計算方針_フリーフォーマット部分行数, value); 構造計算方針_フリーフォーマット部分行数 = r; }
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;

            foreach (var line in lines)
            {
                yield return line;
            }
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);

            return true;
        }

        public static SecGAIYOU01070 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var s = new SecGAIYOU01070(jdtFile);
            if (section != null)
            {
                s.Deserialize(section.strLines);
            }
            return s;
        }

        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
            {
                return false;
            }

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }
    }


    /// <summary>
    /// Same count-then-lines layout as the other free-format sections, with its own section name.
    /// </summary>
    public class SecGAIYOU01120 : JDTFile._SecBase
    {
        public SecGAIYOU01120(JDTFile jdtFile) : base(jdtFile, "GAIYOU01120") { }

        /// <summary>
        /// [地盤説明書] フリーフォーマット部分
        /// </summary>
        public int 地盤説明書_フリーフォーマット部分行数
        {
            get { return Common.GetFieldInt(lines, 0, 0); }
            private set { SetField(lines, 0, 0, value, "地盤説明書_フリーフォーマット部分行数"); }
        }

        /// <summary>
        /// [地盤説明書] フリーフォーマット部分
        /// </summary>
        public string 地盤説明書_フリーフォーマット部分
        {
            // Reads the number of lines given in row 0, starting at row 1.
            get { return Common.GetFieldCount(lines, 1, 地盤説明書_フリーフォーマット部分行数); }
            // The count is read before the write and updated from the helper's return value after
            // it.
            set { var r = Common.SetFieldNewLineValues(lines, 1, 地盤説明書_フリーフォーマット部分行数, value); 地盤説明書_フリーフォーマット部分行数 = r; }
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;

            foreach (var line in lines)
            {
                yield return line;
            }
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);

            return true;
        }

        public static SecGAIYOU01120 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var s = new SecGAIYOU01120(jdtFile);
            if (section != null)
            {
                s.Deserialize(section.strLines);
            }
            return s;
        }

        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
            {
                return false;
            }

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }
    }


    /// <summary>
    /// Single-field section holding one int at row 0, column 0.
    /// </summary>
    public class SecGAIYOU01080 : JDTFile._SecBase
    {
        public SecGAIYOU01080(JDTFile jdtFile) : base(jdtFile, "GAIYOU01080") { }

        /// <summary>
        /// 「0」：木造計算書　「1」：木造耐震診断計算書　「2」両方
        /// </summary>
        public int 適用する構造計算書の種類
        {
            // Per the summary, 0 selects the timber calculation document, 1 the seismic diagnosis
            // document and 2 both.
            get { return Common.GetFieldInt(lines, 0, 0); }
            set { SetField(lines, 0, 0, value, "適用する構造計算書の種類"); }
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;

            foreach (var line in lines)
            {
                yield return line;
            }
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);

            return true;
        }

        public static SecGAIYOU01080 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var s = new SecGAIYOU01080(jdtFile);
            if (section != null)
            {
                s.Deserialize(section.strLines);
            }
            return s;
        }

        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null)
            {
                return false;
            }

            section.SectionName = Serialize().First();
            // The body is whatever the lines list holds, including any rows beyond the one field
            // read here.
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }
    }
}
