/*
 * Loads a Shift-JIS JDT text into raw blocks and typed section objects, lets callers query, add
 * and remove items per floor, applies section text handed over by the parent program, and writes
 * everything back. Parse splits the lines into headers and SectionRaw blocks, then each section
 * class builds its object, and rawOf links each object to the block it came from. Write first lets
 * every object refresh its linked block, creating blocks for sections that gained items or were
 * modified, then emits the headers, the linked blocks in write order, and any unclaimed blocks in
 * their original order. Modified flags are cleared after parsing and after each write.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;

namespace GARROLIN.JDT
{
    /// <summary>
    /// JDTファイル（Shift-JIS のテキスト）。
    /// ヘッダ行、":NAME" で始まるセクション（次のセクション行まで）からなり、';' で始まる行はコメント。
    /// 読み込みで生のセクション (RawSections) に分け、各セクションクラスの Read でオブジェクトを作る。
    /// 書き込みは各セクションの Write で生のセクションを更新し、CedxmJDTWrite と同じ順で出力する。
    /// </summary>
    public class JDTFile
    {
        /// <summary>
        /// セクション行（例 ":GENERAL1", ":KISO_GENERAL1", ":HARI1"）
        /// </summary>
        static readonly Regex rxSection = new Regex(@"^:([A-Za-z][A-Za-z0-9_]+)$", RegexOptions.Compiled);

        /// <summary>
        /// 階ごとのセクション ":HARI1", ":TAIRYOKU_KABE11" など（名前 + 階番号）
        /// </summary>
        static readonly Regex rxFloorSection = new Regex(@"^:(TAIRYOKU_KABE|NEDA_DIRECTION|SUNPOSEN|HASHIRA|TSUKA|HARI|KABE)(\d+)$", RegexOptions.Compiled);

        /// <summary>
        /// Code page 932 is Shift-JIS; Read and Write both use it, so the text goes back out in the
        /// encoding it came in.
        /// </summary>
        static Encoding ShiftJis => Encoding.GetEncoding(932);

        /// <summary>
        /// Private: instances come only from Read, which parses before returning.
        /// </summary>
        JDTFile() { }

        #region 生データ
        /// <summary>
        /// 最初のセクションより前の行
        /// </summary>
        public List<string> RawHeaders { get; } = new List<string>();
        /// <summary>
        /// Blocks in file order, each with iSeq counting from 1; blocks that Write adds take the
        /// next numbers. Write uses iSeq to order blocks that no section object claims.
        /// </summary>
        public List<SectionRaw> RawSections { get; } = new List<SectionRaw>();

        /// <summary>
        /// バージョン（ヘッダの最初の空でない行）
        /// </summary>
        public string sVersion => RawHeaders.Select(a => a.Trim()).FirstOrDefault(a => a.Length > 0) ?? "";

        /// <summary>
        /// 名前（":" 付き）でセクションを探す。無ければ null
        /// </summary>
        public SectionRaw FindSection(string name) => RawSections.FirstOrDefault(a => a.SectionName == name);

        /// <summary>
        /// 各セクションオブジェクトが読み書きする生のセクション
        /// </summary>
        readonly Dictionary<_SecBase, SectionRaw> rawOf = new Dictionary<_SecBase, SectionRaw>();
        #endregion

        #region セクション
        /// <summary>
        /// One object per named section, each assigned once in Parse through Load; what it holds
        /// when the file lacks the block depends on that section's Read.
        /// </summary>
        public SecCOMMENT Comment { get; private set; }
        public SecGENERAL1 General1 { get; private set; }
        public SecGENERAL2 General2 { get; private set; }
        public SecGENERAL3 General3 { get; private set; }
        public SecGENERAL4 General4 { get; private set; }
        public SecGENERAL5 General5 { get; private set; }
        public SecGENERAL6 General6 { get; private set; }
        public SecGENERAL7 General7 { get; private set; }
        public SecGENERAL8 General8 { get; private set; }
        public SecGENERAL9 General9 { get; private set; }
        public SecGENERAL10 General10 { get; private set; }
        public SecGENERAL11 General11 { get; private set; }
        public SecGENERAL12 General12 { get; private set; }
        public SecGENERAL13 General13 { get; private set; }
        public SecGENERAL14 General14 { get; private set; }
        public SecGENERAL15 General15 { get; private set; }
        public SecGENERAL16 General16 { get; private set; }
        public SecGENERAL17 General17 { get; private set; }
        public SecGENERAL18 General18 { get; private set; }
        public SecGENERAL19 General19 { get; private set; }
        public SecGENERAL20 General20 { get; private set; }
        public SecGENERAL21 General21 { get; private set; }
        public SecGENERAL22 General22 { get; private set; }
        public SecGENERAL23 General23 { get; private set; }
        public SecGENERAL25 General25 { get; private set; }
        public SecGENERAL26 General26 { get; private set; }
        public SecGENERAL27 General27 { get; private set; }
        public SecGAIYOU01060 Gaiyou01060 { get; private set; }
        public SecGAIYOU01070 Gaiyou01070 { get; private set; }
        public SecGAIYOU01080 Gaiyou01080 { get; private set; }
        public SecGAIYOU01081 Gaiyou01081 { get; private set; }
        public SecGAIYOU01120 Gaiyou01120 { get; private set; }
        public SecGAIYOU01160 Gaiyou01160 { get; private set; }
        public SecGAIYOU02070 Gaiyou02070 { get; private set; }
        public SecGAIYOU05000 Gaiyou05000 { get; private set; }
        public SecORYOKUDO ORYOKUDO { get; private set; }
        public SecJIKUBEND Jikubend { get; private set; }
        public SecSUBFILE cSUBFILE { get; private set; }
        public SecVIEW cVIEW { get; private set; }

        // 階ごとのセクション
        public List<SecTAIRYOKU_KABE> arTAIRYOKU_KABE { get; } = new List<SecTAIRYOKU_KABE>();
        /// <summary>
        /// Per-floor lists, filled in file order by Parse and extended by Add; Parse adds one
        /// object per matching block, while FloorSection and the queries look objects up by their
        /// Floor.
        /// </summary>
        public List<SecKABE> arKABE { get; } = new List<SecKABE>();
        public List<SecHASHIRA> arHASHIRA { get; } = new List<SecHASHIRA>();
        public List<SecTSUKA> arTSUKA { get; } = new List<SecTSUKA>();
        public List<SecHARI> arHARI { get; } = new List<SecHARI>();
        public List<SecNEDA_DIRECTION> arNEDA_DIRECTION { get; } = new List<SecNEDA_DIRECTION>();
        /// <summary>
        /// Private, unlike the other per-floor lists; its items are reached through SUNPOSENs and
        /// Add, and it is written after the whole-file sections.
        /// </summary>
        List<SecSUNPOSEN> arSUNPOSEN { get; } = new List<SecSUNPOSEN>();

        // ファイル全体で一つのセクション（要素は「階」を持つ）
        public SecPNEDA arPNEDA { get; private set; }
        /// <summary>
        /// Built by LoadNamed, so a missing block yields an empty object with the proper name
        /// instead of going through Read. arCHARI is replaced wholesale by
        /// UpdateSectionByMainCHARI.
        /// </summary>
        public SecCHARI arCHARI { get; private set; }
        public SecSHARI arSHARI { get; private set; }
        public SecGAISYUU arGAISYUU { get; private set; }
        public SecTGAISYUU arTGAISYUU { get; private set; }
        public SecKIZRUN arKIZRUN { get; private set; }

        // 基礎
        SecKISO_GENERAL1 KisoGENERAL1 { get; set; }
        /// <summary>
        /// Foundation sections; only KisoDANMEN is public, KisoBUZAIX is reached through the BUZAIX
        /// helpers and Add/Remove, and the rest are only loaded and written back.
        /// </summary>
        SecKISO_GENERAL2 KisoGENERAL2 { get; set; }
        SecKISO_GENERAL3 KisoGENERAL3 { get; set; }
        SecKISO_GENERAL4 KisoGENERAL4 { get; set; }
        SecKISO_GENERAL5 KisoGENERAL5 { get; set; }
        SecKISO_ORYOKUDO KisoORYOKUDO { get; set; }
        SecKISO_BUZAIX KisoBUZAIX { get; set; }
        public SecKISO_DANMEN KisoDANMEN { get; private set; }

        /// <summary>
        /// 書き出し順。CedxmJDTWrite の順に続けて、そこに無いセクション（寸法線、基礎）
        /// </summary>
        IEnumerable<_SecBase> SectionsInWriteOrder()
        {
            // The single sections go out in this fixed order, which puts Gaiyou01120 ahead of
            // Gaiyou01080, unlike the order in Parse.
            var single = new _SecBase[]
            {
                Comment, General1, General2, General3, General4, General5, General6, General7, General8, General9,
                General10, General11, General12, General13, General14, General15, General16, General17, General18,
                General19, General20, General21, General22, General23, General25, General26, General27,
                Gaiyou01060, Gaiyou01070, Gaiyou01120, Gaiyou01080, Gaiyou01081, Gaiyou01160, Gaiyou02070,
                Gaiyou05000, ORYOKUDO, Jikubend,
            };
            // Singles first, then each per-floor list grouped by kind so all floors of one kind
            // stay together.
            foreach (var s in single) yield return s;
            foreach (var s in arTAIRYOKU_KABE) yield return s;
            foreach (var s in arKABE) yield return s;
            foreach (var s in arHASHIRA) yield return s;
            foreach (var s in arTSUKA) yield return s;
            foreach (var s in arHARI) yield return s;
            foreach (var s in arNEDA_DIRECTION) yield return s;
            // cSUBFILE and cVIEW are loaded with the singles but written among the whole-file
            // sections, after arTGAISYUU.
            foreach (var s in new _SecBase[] { arPNEDA, arCHARI, arSHARI, arGAISYUU, arTGAISYUU, cSUBFILE, cVIEW, arKIZRUN }) yield return s;
            foreach (var s in arSUNPOSEN) yield return s;
            // Foundation sections come last; these are the ones that may add their own block from
            // inside Write.
            foreach (var s in new _SecBase[] { KisoGENERAL1, KisoGENERAL2, KisoGENERAL3, KisoGENERAL4, KisoGENERAL5, KisoORYOKUDO, KisoBUZAIX, KisoDANMEN }) yield return s;
        }
        #endregion

        #region グリッド
        /// <summary>
        /// GENERAL2 の X / Y グリッド一つ分の行数（ファイルから）
        /// </summary>
        public int グリッド数 { get; private set; }
        /// <summary>
        /// グリッドはこの本数まで（ファイルの行数と同じ）
        /// </summary>
        public int グリッド数最大 => グリッド数;
        /// <summary>
        /// Grid data lives in General2; these members forward to it, so General2 must be loaded
        /// before any grid access.
        /// </summary>
        public double 基本グリッド間隔 => General2.基本グリッド間隔;
        public List<GRID> GridX => General2.gridX;
        public List<GRID> GridY => General2.gridY;
        /// <summary>
        /// Recomputes grid coordinates inside General2; UpdateByMainグリッド calls it after taking new
        /// names and pitches.
        /// </summary>
        public void GridPositionReset() => General2.GridPositionReset();
        /// <summary>
        /// 地上階数（建物規模）
        /// </summary>
        public int 階数 => General2.建物規模;
        #endregion

        #region 読み込み
        /// <summary>
        /// The whole file is read as Shift-JIS before parsing; I/O errors from File.ReadAllText
        /// reach the caller.
        /// </summary>
        public static JDTFile Read(string path)
        {
            var jdt = new JDTFile();
            jdt.Parse(File.ReadAllText(path, ShiftJis));
            return jdt;
        }

        /// <summary>
        /// JDT テキストの行：改行は '\n' にそろえ、最後の改行一つは取り除く。';' で始まる行はコメントとして除く
        /// </summary>
        internal static IEnumerable<string> TextLines(string text)
        {
            // Worked: "A\r\nB\r\n" becomes "A\nB" and splits to ["A","B"]. A null or empty text
            // gives one empty line, and a lone '\r' stays inside its line.
            text = (text ?? "").Replace("\r\n", "\n");
            if (text.Length > 0 && text[text.Length - 1] == '\n') text = text.Substring(0, text.Length - 1);
            // Only lines starting exactly with ';' are dropped, not indented ones; dropped comment
            // lines are never written back.
            return text.Split('\n').Where(a => !a.StartsWith(";"));
        }

        void Parse(string text)
        {
            // Lines before the first section header go to RawHeaders; after it every line belongs
            // to the most recent block.
            SectionRaw cur = null;
            foreach (var line in TextLines(text))
            {
                // The header must be the whole line: trailing spaces, or a one-letter name such as
                // ":A", make it an ordinary data line.
                if (rxSection.IsMatch(line))
                {
                    cur = new SectionRaw { iSeq = RawSections.Count + 1, SectionName = line };
                    RawSections.Add(cur);
                }
                else if (cur == null) RawHeaders.Add(line);
                else cur.strLines.Add(line);
            }

            var g2 = FindSection(":GENERAL2");
            // Worked: a :GENERAL2 block of 24 body lines gives (24 - 4) / 2 = 10 grids per axis;
            // fewer than 4 lines gives 0 through Math.Max. It is set before any section object is
            // read.
            グリッド数 = g2 != null ? Math.Max(0, (g2.strLines.Count - 4) / 2) : 0;

            // Each Load finds the block by name and links the object to it; for a section absent
            // from the file the object is whatever its Read returns for a null block.
            Comment = Load(SecCOMMENT.Read, "COMMENT");
            General1 = Load(SecGENERAL1.Read, "GENERAL1");
            General2 = Load(SecGENERAL2.Read, "GENERAL2");
            General3 = Load(SecGENERAL3.Read, "GENERAL3");
            General4 = Load(SecGENERAL4.Read, "GENERAL4");
            General5 = Load(SecGENERAL5.Read, "GENERAL5");
            General6 = Load(SecGENERAL6.Read, "GENERAL6");
            General7 = Load(SecGENERAL7.Read, "GENERAL7");
            General8 = Load(SecGENERAL8.Read, "GENERAL8");
            General9 = Load(SecGENERAL9.Read, "GENERAL9");
            General10 = Load(SecGENERAL10.Read, "GENERAL10");
            General11 = Load(SecGENERAL11.Read, "GENERAL11");
            General12 = Load(SecGENERAL12.Read, "GENERAL12");
            General13 = Load(SecGENERAL13.Read, "GENERAL13");
            General14 = Load(SecGENERAL14.Read, "GENERAL14");
            General15 = Load(SecGENERAL15.Read, "GENERAL15");
            General16 = Load(SecGENERAL16.Read, "GENERAL16");
            General17 = Load(SecGENERAL17.Read, "GENERAL17");
            General18 = Load(SecGENERAL18.Read, "GENERAL18");
            General19 = Load(SecGENERAL19.Read, "GENERAL19");
            General20 = Load(SecGENERAL20.Read, "GENERAL20");
            General21 = Load(SecGENERAL21.Read, "GENERAL21");
            General22 = Load(SecGENERAL22.Read, "GENERAL22");
            General23 = Load(SecGENERAL23.Read, "GENERAL23");
            General25 = Load(SecGENERAL25.Read, "GENERAL25");
            General26 = Load(SecGENERAL26.Read, "GENERAL26");
            General27 = Load(SecGENERAL27.Read, "GENERAL27");
            Gaiyou01060 = Load(SecGAIYOU01060.Read, "GAIYOU01060");
            Gaiyou01070 = Load(SecGAIYOU01070.Read, "GAIYOU01070");
            Gaiyou01080 = Load(SecGAIYOU01080.Read, "GAIYOU01080");
            Gaiyou01081 = Load(SecGAIYOU01081.Read, "GAIYOU01081");
            Gaiyou01120 = Load(SecGAIYOU01120.Read, "GAIYOU01120");
            Gaiyou01160 = Load(SecGAIYOU01160.Read, "GAIYOU01160");
            Gaiyou02070 = Load(SecGAIYOU02070.Read, "GAIYOU02070");
            Gaiyou05000 = Load(SecGAIYOU05000.Read, "GAIYOU05000");
            ORYOKUDO = Load(SecORYOKUDO.Read, "ORYOKUDO");
            Jikubend = Load(SecJIKUBEND.Read, "JIKUBEND");
            cSUBFILE = Load(SecSUBFILE.Read, "SUBFILE");
            cVIEW = Load(SecVIEW.Read, "VIEW");

            // 全体で一つのセクション。無いときは空のセクションを正しい名前で作る
            arPNEDA = LoadNamed(SecPNEDA.Read, n => new SecPNEDA(this, n), "PNEDA");
            arCHARI = LoadNamed(SecCHARI.Read, n => new SecCHARI(this, n), "CHARI");
            arSHARI = LoadNamed(SecSHARI.Read, n => new SecSHARI(this, n), "SHARI");
            arGAISYUU = LoadNamed(SecGAISYUU.Read, n => new SecGAISYUU(this, n), "GAISYUU");
            arTGAISYUU = LoadNamed(SecTGAISYUU.Read, n => new SecTGAISYUU(this, n), "TGAISYUU");
            arKIZRUN = LoadNamed(SecKIZRUN.Read, n => new SecKIZRUN(this, n), "KIZRUN");

            // 階ごとのセクション（ファイルにある順）
            foreach (var raw in RawSections.ToList())
            {
                // Only a kind name followed by digits qualifies: ":HARI1" gives kind HARI and
                // floor 1, ":TAIRYOKU_KABE11" gives TAIRYOKU_KABE and floor 11.
                var m = rxFloorSection.Match(raw.SectionName);
                if (!m.Success) continue;
                // The group holds only digits, but int.Parse throws OverflowException for a digit
                // run beyond int range.
                int iFloor = int.Parse(m.Groups[2].Value);
                switch (m.Groups[1].Value)
                {
                    // Each Read receives the floor number; a null result is dropped by
                    // AddFloorSection, leaving the block unclaimed so Write copies it unchanged.
                    case "TAIRYOKU_KABE": AddFloorSection(arTAIRYOKU_KABE, SecTAIRYOKU_KABE.Read(this, raw, iFloor), raw); break;
                    case "KABE": AddFloorSection(arKABE, SecKABE.Read(this, raw, iFloor), raw); break;
                    case "HASHIRA": AddFloorSection(arHASHIRA, SecHASHIRA.Read(this, raw, iFloor), raw); break;
                    case "TSUKA": AddFloorSection(arTSUKA, SecTSUKA.Read(this, raw, iFloor), raw); break;
                    case "HARI": AddFloorSection(arHARI, SecHARI.Read(this, raw, iFloor), raw); break;
                    case "NEDA_DIRECTION": AddFloorSection(arNEDA_DIRECTION, SecNEDA_DIRECTION.Read(this, raw, iFloor), raw); break;
                    case "SUNPOSEN": AddFloorSection(arSUNPOSEN, SecSUNPOSEN.Read(this, raw, iFloor), raw); break;
                }
            }
            // 1階・2階の柱のセクションは呼び出し側が Find でそのまま使うので、無ければ空で作る
            // （件数 0 のセクションは無いのと同じ。要素が加えられるまで Write は書き出さない）
            for (int floor = 1; floor <= 2; floor++) FloorSection(arHASHIRA, floor, n => new SecHASHIRA(this, n, floor), "HASHIRA");

            // Foundation sections load last; BUZAIX is looked up as ":BUZAIX", without the KISO_
            // prefix the others use.
            KisoGENERAL1 = Load(SecKISO_GENERAL1.Read, "KISO_GENERAL1");
            KisoGENERAL2 = Load(SecKISO_GENERAL2.Read, "KISO_GENERAL2");
            KisoGENERAL3 = Load(SecKISO_GENERAL3.Read, "KISO_GENERAL3");
            KisoGENERAL4 = Load(SecKISO_GENERAL4.Read, "KISO_GENERAL4");
            KisoGENERAL5 = Load(SecKISO_GENERAL5.Read, "KISO_GENERAL5");
            KisoORYOKUDO = Load(SecKISO_ORYOKUDO.Read, "KISO_ORYOKUDO");
            KisoBUZAIX = Load(SecKISO_BUZAIX.Read, "BUZAIX");
            KisoDANMEN = Load(SecKISO_DANMEN.Read, "KISO_DANMEN");

            // 読んだ値は変更扱いにしない
            foreach (var s in SectionsInWriteOrder()) s.ResetModified();
        }

        /// <summary>
        /// read is called even when the block is missing (raw null); the object is linked in rawOf
        /// only when a block exists.
        /// </summary>
        T Load<T>(Func<JDTFile, SectionRaw, T> read, string name) where T : _SecBase
        {
            var raw = FindSection(":" + name);
            var sec = read(this, raw);
            if (raw != null) rawOf[sec] = raw;
            return sec;
        }

        /// <summary>
        /// Unlike Load, a missing block never reaches read: create builds an empty object named
        /// with the ':' prefix, left unlinked until Write makes its block.
        /// </summary>
        T LoadNamed<T>(Func<JDTFile, SectionRaw, T> read, Func<string, T> create, string name) where T : _SecBase
        {
            var raw = FindSection(":" + name);
            if (raw == null) return create(":" + name);
            var sec = read(this, raw);
            rawOf[sec] = raw;
            return sec;
        }

        /// <summary>
        /// Skips null, so a failed per-floor read neither enters the list nor claims its block.
        /// </summary>
        void AddFloorSection<T>(List<T> list, T sec, SectionRaw raw) where T : _SecBase
        {
            if (sec == null) return;
            list.Add(sec);
            rawOf[sec] = raw;
        }
        #endregion

        #region 書き込み
        public void Write(string path)
        {
            // Materialised once so both passes and the final flag reset see the same objects, even
            // though the first pass can add blocks.
            var order = SectionsInWriteOrder().ToList();
            foreach (var sec in order)
            {
                // raw stays null for sections that had no block in the file.
                rawOf.TryGetValue(sec, out var raw);
                // ファイルに無かったセクションは、要素が加えられたか値を変えたとき新しく作る
                if (raw == null && (sec.Items.Any() || sec.IsModified))
                {
                    // The leading ':' is trimmed and re-added, so names stored with or without it
                    // give a single ':' header.
                    raw = new SectionRaw { iSeq = RawSections.Count + 1, SectionName = ":" + sec.Name.TrimStart(':') };
                    RawSections.Add(raw);
                    rawOf[sec] = raw;
                }
                // 各セクションの Write(SectionRaw)（基礎のセクションは無ければ自分で追加する）
                int nRaw = RawSections.Count;
                // Found by reflection on the runtime type: a public Write taking one SectionRaw.
                // When there is none, nothing is invoked; raw may be null here, which lets a
                // section add its own block.
                var write = sec.GetType().GetMethod("Write", new[] { typeof(SectionRaw) });
                write?.Invoke(sec, new object[] { raw });
                // If a section without a block added one during its Write, the last block in
                // RawSections is taken as its own.
                if (raw == null && RawSections.Count > nRaw) rawOf[sec] = RawSections.Last();
            }

            // Output starts with the header lines as read.
            var lines = new List<string>(RawHeaders);
            var written = new HashSet<SectionRaw>();
            foreach (var sec in order)
            {
                // written.Add refuses a block already emitted, so a block linked from two objects
                // goes out once.
                if (rawOf.TryGetValue(sec, out var raw) && written.Add(raw)) AddRaw(lines, raw);
            }
            // モデルの無いセクションは読んだまま
            foreach (var raw in RawSections.OrderBy(a => a.iSeq))
            {
                // Blocks with no object, or whose object was replaced, keep their stored text and
                // their original relative order via iSeq.
                if (written.Add(raw)) AddRaw(lines, raw);
            }

            using (var file = new StreamWriter(path, false, ShiftJis))
            {
                // Lines end in CRLF; the existing file is overwritten, not appended to.
                file.NewLine = "\r\n";
                foreach (var line in lines) file.WriteLine(line);
            }
            // Flags are cleared only after the writer finishes; an exception while writing leaves
            // them set.
            foreach (var s in order) s.ResetModified();
        }

        static void AddRaw(List<string> lines, SectionRaw raw)
        {
            // Header line, then body lines, exactly as stored in the block.
            lines.Add(raw.SectionName);
            lines.AddRange(raw.strLines);
        }
        #endregion

        #region 要素
        /// <summary>
        /// Merges the items of every section of that floor and keeps only those of type TItem; a
        /// floor with no section gives an empty sequence.
        /// </summary>
        IEnumerable<TItem> FloorItems<TSec, TItem>(List<TSec> list, int floor) where TSec : _SecBase
            => list.Where(a => a.Floor == floor).SelectMany(a => a.Items).OfType<TItem>();

        public IEnumerable<SecHARI.Item> HARIs(int floor) => FloorItems<SecHARI, SecHARI.Item>(arHARI, floor);
        public IEnumerable<SecTAIRYOKU_KABE.Item> TAIRYOKU_KABEs(int floor) => FloorItems<SecTAIRYOKU_KABE, SecTAIRYOKU_KABE.Item>(arTAIRYOKU_KABE, floor);
        public IEnumerable<SecHASHIRA.Item> HASHIRAs(int floor) => FloorItems<SecHASHIRA, SecHASHIRA.Item>(arHASHIRA, floor);
        public IEnumerable<SecKABE.Item> KABEs(int floor) => FloorItems<SecKABE, SecKABE.Item>(arKABE, floor);
        public IEnumerable<SecTSUKA.Item> TSUKAs(int floor) => FloorItems<SecTSUKA, SecTSUKA.Item>(arTSUKA, floor);
        public IEnumerable<SecSUNPOSEN.Item> SUNPOSENs(int floor) => FloorItems<SecSUNPOSEN, SecSUNPOSEN.Item>(arSUNPOSEN, floor);
        public IEnumerable<SecNEDA_DIRECTION.Item> NEDA_DIRECTIONs(int floor) => FloorItems<SecNEDA_DIRECTION, SecNEDA_DIRECTION.Item>(arNEDA_DIRECTION, floor);

        /// <summary>
        /// Whole-file sections hold all floors together, so the floor is chosen by each item's 階
        /// field.
        /// </summary>
        public IEnumerable<SecSHARI.Item> SHARIs(int floor) => arSHARI.Items.OfType<SecSHARI.Item>().Where(a => a.階 == floor);
        public IEnumerable<SecGAISYUU.Item> GAISYUUs(int floor) => arGAISYUU.Items.OfType<SecGAISYUU.Item>().Where(a => a.階 == floor);
        public IEnumerable<SecTGAISYUU.Item> TGAISYUUs(int floor) => arTGAISYUU.Items.OfType<SecTGAISYUU.Item>().Where(a => a.階 == floor);
        public IEnumerable<SecPNEDA.Item> PNEDAs(int floor) => arPNEDA.Items.OfType<SecPNEDA.Item>().Where(a => a.階 == floor);
        public IEnumerable<SecKIZRUN.火打ち> 火打ちs(int floor) => arKIZRUN.火打ちs.Where(a => a.階 == floor);

        /// <summary>
        /// All foundation member kinds share KisoBUZAIX.Items and are told apart by runtime type.
        /// </summary>
        public IEnumerable<SecKISO_BUZAIX.BUZAIX布基礎> BUZAIX布基礎s() => KisoBUZAIX.Items.OfType<SecKISO_BUZAIX.BUZAIX布基礎>();
        public IEnumerable<SecKISO_BUZAIX.BUZAIX偏芯布基礎> BUZAIX偏芯布基礎s() => KisoBUZAIX.Items.OfType<SecKISO_BUZAIX.BUZAIX偏芯布基礎>();
        public IEnumerable<SecKISO_BUZAIX.BUZAIXべた基礎> BUZAIXべた基礎s() => KisoBUZAIX.Items.OfType<SecKISO_BUZAIX.BUZAIXべた基礎>();
        public IEnumerable<SecKISO_BUZAIX.BUZAIX地中梁短期> BUZAIX地中梁短期s() => KisoBUZAIX.Items.OfType<SecKISO_BUZAIX.BUZAIX地中梁短期>();
        public IEnumerable<SecKISO_BUZAIX.BUZAIX地中梁長期> BUZAIX地中梁長期s() => KisoBUZAIX.Items.OfType<SecKISO_BUZAIX.BUZAIX地中梁長期>();

        /// <summary>
        /// Forwarded from General11 and General13, which must have been loaded.
        /// </summary>
        public IEnumerable<SecGENERAL11.柱金物> 柱金物s() => General11.柱金物s;
        public IEnumerable<SecGENERAL13.継ぎ手金物> 継ぎ手金物s() => General13.継ぎ手金物s;
        /// <summary>
        /// 梁端部の金物（梁梁金物）: (ID, 名称, 表示記号)
        /// </summary>
        public IEnumerable<Tuple<int, string, string>> 梁金物s() => General13.梁梁金物s.Select(a => Tuple.Create(a.ID, a.名称, a.IDText));
        /// <summary>
        /// 材種（ORYOKUDO の 12 等級）
        /// </summary>
        public IEnumerable<SecORYOKUDO.Item> 材種s() => ORYOKUDO.Items.OfType<SecORYOKUDO.Item>();

        /// <summary>
        /// 要素を階に加える。階ごとのセクションはその階のセクションへ（無ければ作る）、
        /// 全体のセクションの要素は「階」を持つのでそのセクションへ。
        /// </summary>
        public void Add(int floor, ItemBase item)
        {
            // Dispatch is by runtime type; an item matching no case is ignored without error.
            // floor matters only for per-floor kinds, since whole-file items carry their own 階.
            switch (item)
            {
                // FloorSection creates the floor's section on first use, e.g. a beam for floor 3
                // with no :HARI3 creates it; Write later gives it a block because it has items.
                case SecHARI.Item _: FloorSection(arHARI, floor, n => new SecHARI(this, n, floor), "HARI").Items.Add(item); break;
                case SecTAIRYOKU_KABE.Item _: FloorSection(arTAIRYOKU_KABE, floor, n => new SecTAIRYOKU_KABE(this, n, floor), "TAIRYOKU_KABE").Items.Add(item); break;
                case SecHASHIRA.Item _: FloorSection(arHASHIRA, floor, n => new SecHASHIRA(this, n, floor), "HASHIRA").Items.Add(item); break;
                case SecKABE.Item _: FloorSection(arKABE, floor, n => new SecKABE(this, n, floor), "KABE").Items.Add(item); break;
                case SecTSUKA.Item _: FloorSection(arTSUKA, floor, n => new SecTSUKA(this, n, floor), "TSUKA").Items.Add(item); break;
                case SecNEDA_DIRECTION.Item _: FloorSection(arNEDA_DIRECTION, floor, n => new SecNEDA_DIRECTION(this, n, floor), "NEDA_DIRECTION").Items.Add(item); break;
                case SecSUNPOSEN.Item _: FloorSection(arSUNPOSEN, floor, n => new SecSUNPOSEN(this, n, floor), "SUNPOSEN").Items.Add(item); break;
                case SecSHARI.Item _: arSHARI.Items.Add(item); break;
                case SecGAISYUU.Item _: arGAISYUU.Items.Add(item); break;
                case SecTGAISYUU.Item _: arTGAISYUU.Items.Add(item); break;
                case SecPNEDA.Item _: arPNEDA.Items.Add(item); break;
                case SecCHARI.Item _: arCHARI.Items.Add(item); break;
                // 火打ち items go to their own list in arKIZRUN, not to its Items.
                case SecKIZRUN.火打ち h: arKIZRUN.火打ちs.Add(h); break;
                case SecKISO_BUZAIX.BUZAIX b: KisoBUZAIX.Items.Add(b); break;
            }
        }

        /// <summary>
        /// 要素を取り除く。取り除いたら true
        /// </summary>
        public bool Remove(int floor, ItemBase item)
        {
            // 火打ち and BUZAIX items are removed from their own lists regardless of floor.
            switch (item)
            {
                case SecKIZRUN.火打ち h: return arKIZRUN.火打ちs.Remove(h);
                case SecKISO_BUZAIX.BUZAIX b: return KisoBUZAIX.Items.Remove(b);
            }
            // Whole-file sections are tried before the per-floor ones.
            IEnumerable<_SecBase> secs = new _SecBase[] { arSHARI, arGAISYUU, arTGAISYUU, arPNEDA, arCHARI };
            secs = secs.Concat(arHARI).Concat(arTAIRYOKU_KABE).Concat(arHASHIRA).Concat(arKABE).Concat(arTSUKA)
                .Concat(arNEDA_DIRECTION).Concat(arSUNPOSEN);
            // 階ごとのセクションはその階のものから
            foreach (var sec in secs.Where(a => !IsFloorSection(a) || a.Floor == floor))
            {
                // Stops at the first section that removes the item, so at most one entry is
                // removed.
                if (sec.Items.Remove(item)) return true;
            }
            return false;
        }

        /// <summary>
        /// Decided by name: the name with one leading ':' must match the kind-plus-number pattern,
        /// so "HARI2" and ":HARI2" both count.
        /// </summary>
        bool IsFloorSection(_SecBase sec) => rxFloorSection.IsMatch(":" + sec.Name.TrimStart(':'));

        /// <summary>
        /// Returns the first section of that floor, creating one named like ":HARI3" and appending
        /// it when none exists.
        /// </summary>
        T FloorSection<T>(List<T> list, int floor, Func<string, T> create, string name) where T : _SecBase
        {
            var sec = list.FirstOrDefault(a => a.Floor == floor);
            if (sec == null)
            {
                sec = create(":" + name + floor);
                list.Add(sec);
            }
            return sec;
        }
        #endregion

        #region 親プログラムからの更新
        /// <summary>
        /// 親プログラムがパイプで渡すセクションの文字列を行に分ける（読み込みと同じく改行をそろえ、
        /// 最後の改行一つと ';' のコメント行を除き、最初の ':' の行から）
        /// </summary>
        static List<string> SectionLines(string text) => TextLines(text).SkipWhile(a => !a.StartsWith(":")).ToList();

        /// <summary>
        /// グリッド修正：":GENERAL2" のグリッドの名前とピッチを取り込み、座標を計算し直す
        /// </summary>
        public bool UpdateByMainグリッド(string text)
        {
            // Returns false without touching coordinates when General2 refuses the text; only on
            // success are positions recomputed.
            if (!General2.Updateグリッド(this, SectionLines(text))) return false;
            GridPositionReset();
            return true;
        }

        /// <summary>
        /// 継ぎ手金物の更新（":GENERAL13" の継ぎ手金物）
        /// </summary>
        public bool UpdateByMain継ぎ手金物(string text) => General13.Update継ぎ手金物(this, SectionLines(text));

        /// <summary>
        /// 柱金物の更新（":GENERAL11" の柱金物）
        /// </summary>
        public bool UpdateByMain柱金物(string text) => General11.Update金物(this, SectionLines(text));

        /// <summary>
        /// 許容応力度の材種の更新（":ORYOKUDO"）
        /// </summary>
        public bool UpdateByMain許容応力度材種(string text) => ORYOKUDO.Update材種(this, SectionLines(text));

        /// <summary>
        /// 計算後の梁（":CHARI"）：セクションを渡された内容に置き換える
        /// </summary>
        public bool UpdateSectionByMainCHARI(string text)
        {
            // SectionLines has already dropped everything before the first ':' line, so lines[0]
            // is the header.
            var lines = SectionLines(text);
            // Trailing whitespace on the header is ignored; any other section name is refused.
            if (!lines.Any() || lines[0].TrimEnd() != ":CHARI") return false;
            // The temporary block is not added to RawSections; it only feeds the reader. A null
            // result refuses the update.
            var sec = SecCHARI.Read(this, new SectionRaw { SectionName = ":CHARI", strLines = lines.Skip(1).ToList() });
            if (sec == null) return false;
            // ファイルの生のセクションは新しいオブジェクトが書き出す（無ければ Write で作る）
            if (arCHARI != null && rawOf.TryGetValue(arCHARI, out var raw))
            {
                // Moves the file's :CHARI block from the old object to the new one, so Write
                // overwrites that block in place instead of also keeping the old text as an
                // unclaimed block.
                rawOf.Remove(arCHARI);
                rawOf[sec] = raw;
            }
            arCHARI = sec;
            // Marked modified so Write creates a block for it even when the file had none and the
            // new section has no items.
            sec.IsModified = true;
            return true;
        }
        #endregion

        /// <summary>
        /// 生のセクション：名前（":" 付き）と行
        /// </summary>
        public class SectionRaw
        {
            /// <summary>
            /// Position of the block in the file, counting from 1; orders unclaimed blocks on
            /// write.
            /// </summary>
            public int iSeq { get; set; }
            /// <summary>
            /// Includes the leading ':', e.g. ":GENERAL2"; FindSection compares it exactly.
            /// </summary>
            public string SectionName { get; set; } = "";
            /// <summary>
            /// Body lines after the header, with comment lines already removed.
            /// </summary>
            public List<string> strLines { get; set; } = new List<string>();
        }

        /// <summary>
        /// セクションの基底。行の内容 (lines) と要素 (Items) を持つ
        /// </summary>
        public abstract class _SecBase : NotifyBase
        {
            public JDTFile jdtFile { get; }
            public string Name { get; }
            /// <summary>
            /// Floor number for per-floor sections; 0, the default, for the others.
            /// </summary>
            public int Floor { get; }
            /// <summary>
            /// Copy of the body lines kept by Deserialize.
            /// </summary>
            protected List<string> lines = new List<string>();

            protected _SecBase(JDTFile jdtFile, string SectionName, int iFloor = 0)
            {
                this.jdtFile = jdtFile;
                Name = SectionName;
                Floor = iFloor;
            }

            /// <summary>
            /// Virtual so a section can expose its own item list; Add, Remove, the floor queries
            /// and the modified checks all go through it.
            /// </summary>
            public virtual List<ItemBase> Items { get; set; } = new List<ItemBase>();

            public virtual bool IsModified
            {
                // True when the section's own flag or any item's flag is set; setting changes only
                // the section's own flag.
                get => IsModified_ || Items.Any(a => a.IsModified);
                set => IsModified_ = value;
            }

            /// <summary>
            /// Clears the section flag and every item's flag; Parse and Write call it on all
            /// sections.
            /// </summary>
            public virtual void ResetModified()
            {
                IsModified_ = false;
                Items.ForEach(a => a.ResetModified());
            }

            public virtual IEnumerable<string> Serialize()
            {
                // Header as ':' plus Name, followed by the kept body lines.
                yield return ":" + Name;
                foreach (var line in lines) yield return line;
            }

            /// <summary>
            /// 行を保持する（派生クラスはこの後で要素を読む）
            /// </summary>
            public virtual bool Deserialize(List<string> lines)
            {
                // Copies the list, so later edits to the caller's list do not reach the section.
                this.lines = new List<string>(lines);
                return true;
            }

            /// <summary>
            /// Common.GetFieldLineStraddleValues の書き込み側：iLineIdx から iLength 文字（改行込み）の
            /// 行を value の行で置き換える
            /// </summary>
            protected bool SetFieldLineStraddleValues(List<string> lines, int iLineIdx, int iLength, string value)
            {
                // Counts how many lines iLength characters span, each counted with the platform
                // newline length. Worked: lines of 3 and 5 characters with a 2-character newline
                // and iLength 12 give 5, then 12, so 2 lines are replaced; iLength 0 replaces
                // none.
                int nOld = 0;
                for (int len = 0; len < iLength && iLineIdx + nOld < lines.Count; nOld++)
                    len += lines[iLineIdx + nOld].Length + Environment.NewLine.Length;
                // A null value is passed on as an empty string.
                Common.SetFieldNewLineValues(lines, iLineIdx, nOld, value ?? "");
                // Always marks the section modified and returns true, whatever the old text was.
                IsModified_ = true;
                return true;
            }

            /// <summary>
            /// SecGENERAL2 などが使う
            /// </summary>
            protected static class Util
            {
                /// <summary>
                /// Forwards to the Replace extension so derived sections can call it through Util.
                /// </summary>
                public static IEnumerable<T> Replace<T>(IEnumerable<T> source, int index, int count, IEnumerable<T> items)
                    => source.Replace(index, count, items);
            }
        }

        /// <summary>
        /// セクションと要素の共通：変更フラグと値の書き込み
        /// </summary>
        public abstract class NotifyBase : INotifyPropertyChanged
        {
            /// <summary>
            /// One modified flag shared by sections and items; SetProperty, SetField and
            /// SetFieldsValue set it.
            /// </summary>
            protected bool IsModified_;

            public event PropertyChangedEventHandler PropertyChanged;
            protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
                => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
            {
                // Uses T's default equality: an equal value leaves the field, the flag and the
                // listeners untouched and returns false.
                if (EqualityComparer<T>.Default.Equals(field, value)) return false;
                field = value;
                IsModified_ = true;
                OnPropertyChanged(propertyName);
                return true;
            }

            /// <summary>
            /// (行, 列) の値を書く
            /// </summary>
            protected void SetField<T>(List<string> lines, int iLineIdx, int iColIdx, T value, [CallerMemberName] string propertyName = null)
            {
                // Unlike SetProperty, this writes and marks modified even when the value is
                // unchanged; propertyName defaults to the calling member's name.
                Common.SetField(lines, iLineIdx, iColIdx, value, propertyName);
                IsModified_ = true;
                OnPropertyChanged(propertyName);
            }

            /// <summary>
            /// 行全体を書く
            /// </summary>
            protected void SetFieldsValue(List<string> lines, int iLineIdx, string value, [CallerMemberName] string propertyName = null)
            {
                // Replaces the whole line at iLineIdx, then marks and notifies the same way as
                // SetField.
                Common.SetFieldValue(lines, iLineIdx, value);
                IsModified_ = true;
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// 要素の基底。グリッド上の位置 (Pos) を持つ
        /// </summary>
        public abstract class ItemBase : NotifyBase
        {
            /// <summary>
            /// Back-reference that ResetGridIndex uses to reach the file's grids; when null that
            /// method does nothing.
            /// </summary>
            public JDTFile jdtFile;
            /// <summary>
            /// Grid positions; for two-point items Pos[0] is the start and Pos[1] the end, as
            /// LengthReal reads them. Empty by default.
            /// </summary>
            public Position[] Pos = new Position[0];
            /// <summary>
            /// Identity kept by a plain copy and renewed by CreateCopy or by the copy constructor
            /// with fCreateNew.
            /// </summary>
            public Guid strGuid { get; protected set; } = Guid.NewGuid();

            protected ItemBase(JDTFile jdtFile)
            {
                this.jdtFile = jdtFile;
            }

            /// <summary>
            /// 複製。fCreateNew なら別の要素（新しい Guid）、そうでなければ同じ要素の写し
            /// </summary>
            protected ItemBase(ItemBase sour, bool fCreateNew)
            {
                jdtFile = sour.jdtFile;
                // New Position objects are made, but they refer to the same GRID objects, so the
                // copy still follows the source's grids; null entries stay null.
                Pos = sour.Pos?.Select(a => a == null ? null : new Position(a)).ToArray();
                strGuid = fCreateNew ? Guid.NewGuid() : sour.strGuid;
                // The copy starts with the source's modified state.
                IsModified_ = sour.IsModified_;
            }

            /// <summary>
            /// MemberwiseClone is shallow: the Pos array and its Position objects are shared with
            /// the original, and strGuid is the same.
            /// </summary>
            public virtual object Clone() => MemberwiseClone();

            public virtual object CreateCopy()
            {
                // Shallow like Clone, including the shared Pos array; only strGuid is new.
                var o = (ItemBase)MemberwiseClone();
                o.strGuid = Guid.NewGuid();
                return o;
            }

            /// <summary>
            /// Base items produce no lines.
            /// </summary>
            public virtual IEnumerable<string> Serialize() => Enumerable.Empty<string>();

            public virtual bool IsModified
            {
                get => IsModified_;
                set => IsModified_ = value;
            }

            public virtual void ResetModified() => IsModified_ = false;

            /// <summary>
            /// 始点 Pos[0] から終点 Pos[1] までの実長（mm）。グリッドの実座標 posWorld は m なので 1000 倍。
            /// 位置が二つ無ければ 0。例：ピッチ 0.91 のグリッド 4 つ分離れた 2 点は 3640
            /// </summary>
            public double LengthReal
            {
                get
                {
                    // Fewer than two positions give 0 instead of an index error.
                    if (Pos == null || Pos.Length < 2) return 0;
                    var (x1, y1) = Pos[0].posWorld;
                    var (x2, y2) = Pos[1].posWorld;
                    double dx = x2 - x1, dy = y2 - y1;
                    return Math.Sqrt(dx * dx + dy * dy) * 1000;
                }
            }

            /// <summary>
            /// 計算結果などから JDTProperty の値を写す。基底は写すものなし
            /// </summary>
            public virtual bool CopyJDTPropertysFrom(ItemBase sour) => sour != null;

            /// <summary>
            /// Copies every readable and writable property in the list from sour to this by
            /// reflection; reference-type values are shared, not duplicated. Each property must
            /// belong to a type both objects are.
            /// </summary>
            protected bool CopyJDTPropertysFromImp(ItemBase sour, IEnumerable<PropertyInfo> propertys)
            {
                foreach (var p in propertys.Where(a => a.CanRead && a.CanWrite))
                    p.SetValue(this, p.GetValue(sour));
                return true;
            }

            /// <summary>
            /// 位置を与えたグリッドに付け直す。そのグリッドに無い位置は座標
            /// （fFixPitch なら表示用の座標）で探す
            /// </summary>
            public void ResetPositionReal(IReadOnlyList<GRID> gridsX, IReadOnlyList<GRID> gridsY, bool fFixPitch, double rPitch)
            {
                // Null positions are skipped; each axis is handled separately.
                foreach (var p in Pos.Where(a => a != null))
                {
                    // A GRID already in the target list is kept; otherwise its real coordinate is
                    // matched against the list.
                    if (p.x != null && !gridsX.Contains(p.x))
                    {
                        var i = GRID.RealToIndex(gridsX, p.x.GetReal(fFixPitch), fFixPitch, rPitch);
                        // A negative index means no match, and the old GRID stays.
                        if (i >= 0) p.x = gridsX[i];
                    }
                    if (p.y != null && !gridsY.Contains(p.y))
                    {
                        var i = GRID.RealToIndex(gridsY, p.y.GetReal(fFixPitch), fFixPitch, rPitch);
                        if (i >= 0) p.y = gridsY[i];
                    }
                }
            }

            /// <summary>
            /// 位置をファイルのグリッドの、同じ番号 (idx) のものに付け直す
            /// </summary>
            public void ResetGridIndex()
            {
                // Without a file there are no grids to rebind to.
                if (jdtFile == null) return;
                foreach (var p in Pos.Where(a => a != null))
                {
                    // idx is 1-based: idx 3 maps to GridX[2]. An idx outside 1..Count keeps the
                    // old GRID.
                    if (p.x != null && p.x.idx >= 1 && p.x.idx <= jdtFile.GridX.Count) p.x = jdtFile.GridX[p.x.idx - 1];
                    if (p.y != null && p.y.idx >= 1 && p.y.idx <= jdtFile.GridY.Count) p.y = jdtFile.GridY[p.y.idx - 1];
                }
            }

            /// <summary>
            /// グリッドの交点（X グリッド, Y グリッド）
            /// </summary>
            public class Position
            {
                public GRID x;
                public GRID y;

                public Position()
                {
                    // A default Position gets fresh GRID objects, not nulls.
                    x = new GRID();
                    y = new GRID();
                }
                public Position(Position p)
                {
                    // Shares both GRID objects with p.
                    x = p.x;
                    y = p.y;
                }
                public Position(GRID x, GRID y)
                {
                    this.x = x;
                    this.y = y;
                }

                /// <summary>
                /// Pair form consumed by the GetReal extensions.
                /// </summary>
                public (GRID X, GRID Y) GetGridPos() => (x, y);

                /// <summary>
                /// 実座標（X グリッドと Y グリッドの posWorld、m）
                /// </summary>
                public (float X, float Y) posWorld => (x.posWorld, y.posWorld);

                /// <summary>
                /// The axis tests compare GRIDs with ==, so two positions lie on one X line only
                /// when their Y GRIDs are equal.
                /// </summary>
                public bool IsXAxis(Position p) => IsXAxis(this, p);
                public bool IsYAxis(Position p) => IsYAxis(this, p);

                /// <summary>
                /// 1 から始まる番号で位置を作る
                /// </summary>
                public static Position IndexToReal(IReadOnlyList<GRID> gridsX, IReadOnlyList<GRID> gridsY, int idxX, int idxY)
                {
                    // Uses the GRIDs that GRID.IndexToReal picks for the two 1-based numbers.
                    var g = GRID.IndexToReal(gridsX, gridsY, idxX, idxY);
                    return new Position(g.X, g.Y);
                }

                /// <summary>
                /// X 方向（同じ Y グリッド上）
                /// </summary>
                public static bool IsXAxis(Position p1, Position p2) => p1.y == p2.y;
                /// <summary>
                /// Y 方向（同じ X グリッド上）
                /// </summary>
                public static bool IsYAxis(Position p1, Position p2) => p1.x == p2.x;
                /// <summary>
                /// True only when both the X and the Y GRIDs differ.
                /// </summary>
                public static bool Is斜め(Position p1, Position p2) => !IsXAxis(p1, p2) && !IsYAxis(p1, p2);

                /// <summary>
                /// p1 から見た p2 の象限 (1..4)。軸上なら 0
                /// </summary>
                public static int Quadrant(Position p1, Position p2)
                {
                    // Uses grid numbers, not coordinates. Worked: p1 at (2,3) and p2 at (5,1) give
                    // dx +1, dy -1, so quadrant 4; an equal X or Y number gives 0.
                    int dx = Math.Sign(p2.x.idx - p1.x.idx);
                    int dy = Math.Sign(p2.y.idx - p1.y.idx);
                    if (dx > 0 && dy > 0) return 1;
                    if (dx < 0 && dy > 0) return 2;
                    if (dx < 0 && dy < 0) return 3;
                    if (dx > 0 && dy < 0) return 4;
                    return 0;
                }

                /// <summary>
                /// 始点・終点を番号の小さい順にそろえる
                /// </summary>
                public static void AdjustP1P2(ref Position p1, ref Position p2)
                {
                    // Ordered by X number, then by Y number. Worked: (3,1) and (2,5) swap because
                    // 3 > 2; (2,5) and (2,1) swap because the X numbers tie and 5 > 1.
                    if (p1.x.idx > p2.x.idx || (p1.x.idx == p2.x.idx && p1.y.idx > p2.y.idx))
                    {
                        var t = p1; p1 = p2; p2 = t;
                    }
                }

                public static bool operator ==(Position a, Position b)
                {
                    // The same reference, including both null, is equal; a single null is not.
                    if (ReferenceEquals(a, b)) return true;
                    if (a is null || b is null) return false;
                    // Compares the GRIDs using GRID's own ==.
                    return a.x == b.x && a.y == b.y;
                }
                public static bool operator !=(Position a, Position b) => !(a == b);
            }
        }
    }
}
