using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GARROLIN.JDT;
using Xunit;

namespace Tests
{
    /// <summary>
    /// JDTFile: reading a JDT text into the section objects, writing it back, Add/Remove of items,
    /// a file without optional sections, and the Data/Empty.jdt the program loads without a host.
    /// </summary>
    public class JdtTests : IDisposable
    {
        static readonly Encoding ShiftJis = Encoding.GetEncoding(932);
        readonly string dir = Path.Combine(Path.GetTempPath(), "JdtTests_" + Guid.NewGuid().ToString("N"));

        public JdtTests() => Directory.CreateDirectory(dir);
        public void Dispose() => Directory.Delete(dir, true);

        // Beam line: x1 y1 x2 y2, type, timber, width, depth, 0 0, hardware L/R, ... (SecHARI.Item)
        static string Hari(int x1, int y1, int x2, int y2, int width, int depth)
            => $" {x1}  {y1}  {x2}  {y2}  1  2  {width}  {depth}  0  0 -1 -1  0  0  0  0  1  0  0";

        static readonly string[] Sample =
        {
            "JDT 1.0",
            "; comment lines are dropped",
            ":GENERAL1",
            "TEST HOUSE",
            "TOKYO",
            ":GENERAL2",
            " 2 1 0 0 0 0 0 ",
            " 0 ",
            " 0.91 ",
            " 0 ",
            "X1, 0.91", "X2, 1.82", "X3, 0.91",
            "Y1, 0.91", "Y2, 0.91", "Y3, 0.91",
            ":TAIRYOKU_KABE1",
            " 0",
            ":HARI1",
            " 1",
            Hari(1, 1, 3, 1, 120, 240),
            "B1",
            ":HARI2",
            " 1",
            Hari(1, 2, 1, 3, 105, 180),
            "B2",
            ":KISO_GENERAL1",
            " 1  46 ",
            " 0  0  0 ",
            " 0  0  0  0  1  0 ",
            ":BUZAIX",
            " 1",
            "FB1",
            " 301  0  1001  0  0  0  1.82  0  7  0  0  0  0  0  0  0  0",
            " 1  2 1 1 3 1 1 0 0",
            ":FOO",
            "kept as read",
        };

        string WriteText(string name, IEnumerable<string> lines)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n", ShiftJis);
            return path;
        }

        static List<string> ReadLines(string path) => File.ReadAllLines(path, ShiftJis).ToList();

        /// <summary>Lines of the sections whose header is not in names.</summary>
        static List<string> WithoutSections(List<string> lines, ISet<string> drop)
        {
            var ret = new List<string>();
            bool skip = false;
            foreach (var l in lines)
            {
                if (l.StartsWith(":")) skip = drop.Contains(l);
                if (!skip) ret.Add(l);
            }
            return ret;
        }

        [Fact]
        public void ReadsSectionsAndWritesTheSameFile()
        {
            var jdt = JDTFile.Read(WriteText("in.jdt", Sample));

            Assert.Equal("JDT 1.0", jdt.sVersion);
            Assert.Equal("TEST HOUSE", jdt.General1.物件名);
            Assert.Equal(2, jdt.階数);
            Assert.Equal(3, jdt.グリッド数);
            Assert.Equal(new[] { "X1", "X2", "X3" }, jdt.GridX.Select(a => a.Name));
            Assert.Equal(new[] { 0f, 0.91f, 2.73f }, jdt.GridX.Select(a => a.posWorld), new FloatEq());

            var h1 = Assert.Single(jdt.HARIs(1));
            Assert.Equal((120, 240, "B1"), (h1.梁幅, h1.梁せい, h1.CadBOT));
            Assert.Same(jdt.GridX[2], h1.Pos[1].x);
            Assert.True(JDTFile.ItemBase.Position.IsXAxis(h1.Pos[0], h1.Pos[1]));
            var h2 = Assert.Single(jdt.HARIs(2));
            Assert.Equal((1, 2, 1, 3), (h2.xIdx1, h2.yIdx1, h2.xIdx2, h2.yIdx2));
            Assert.Empty(jdt.HARIs(3));
            Assert.Empty(jdt.TAIRYOKU_KABEs(1));
            Assert.Equal(1, jdt.arTAIRYOKU_KABE.Single().Floor);

            var fb = Assert.Single(jdt.BUZAIX布基礎s());
            Assert.Equal(("FB1", 1001, 1.82, 7.0), (fb.タイトル, fb.布基礎タイプNo, fb.基礎長さ, fb.dt));
            Assert.Equal((3, 1), (fb.Pos[1].x.idx, fb.Pos[1].y.idx));

            // Written back: every section of the file as it was (comments dropped), in the same
            // order; the foundation sections the file lacked are added by their own Write.
            var outPath = Path.Combine(dir, "out.jdt");
            jdt.Write(outPath);
            var written = ReadLines(outPath);
            var inNames = new HashSet<string>(Sample.Where(a => a.StartsWith(":")));
            var added = new HashSet<string>(written.Where(a => a.StartsWith(":") && !inNames.Contains(a)));
            Assert.Equal(new HashSet<string> { ":KISO_GENERAL2", ":KISO_GENERAL3", ":KISO_GENERAL4", ":KISO_GENERAL5", ":KISO_ORYOKUDO", ":KISO_DANMEN" }, added);
            Assert.Equal(Sample.Where(a => !a.StartsWith(";")), WithoutSections(written, added));

            // A complete file reads and writes to the same bytes.
            var again = Path.Combine(dir, "again.jdt");
            JDTFile.Read(outPath).Write(again);
            Assert.Equal(File.ReadAllBytes(outPath), File.ReadAllBytes(again));
        }

        [Fact]
        public void AddedAndRemovedItemsAreWrittenAndReadBack()
        {
            var jdt = JDTFile.Read(WriteText("in.jdt", Sample));
            var item = SecHARI.Item.CreateNew(jdt);
            item.Pos = new[]
            {
                JDTFile.ItemBase.Position.IndexToReal(jdt.GridX, jdt.GridY, 2, 1),
                JDTFile.ItemBase.Position.IndexToReal(jdt.GridX, jdt.GridY, 2, 3),
            };
            item.梁幅 = 150;
            item.CadBOT = "NEW";
            jdt.Add(3, item);                       // floor 3 has no HARI section yet
            Assert.True(jdt.Remove(2, jdt.HARIs(2).Single()));
            Assert.False(jdt.Remove(1, item));      // not on floor 1

            var outPath = Path.Combine(dir, "out.jdt");
            jdt.Write(outPath);
            var back = JDTFile.Read(outPath);

            var h3 = Assert.Single(back.HARIs(3));
            Assert.Equal((2, 1, 2, 3, 150, "NEW"), (h3.xIdx1, h3.yIdx1, h3.xIdx2, h3.yIdx2, h3.梁幅, h3.CadBOT));
            Assert.True(JDTFile.ItemBase.Position.IsYAxis(h3.Pos[0], h3.Pos[1]));
            Assert.Empty(back.HARIs(2));
            Assert.Single(back.HARIs(1));
            Assert.Contains(":HARI3", ReadLines(outPath));
        }

        [Fact]
        public void RecordsOutsideTheGridAreDropped()
        {
            // A beam and a wall whose x index 9 lies beyond the 3x3 grid, next to valid ones.
            var lines = Sample.ToList();
            lines.InsertRange(lines.IndexOf("B1") + 1, new[] { Hari(9, 1, 3, 1, 120, 240), "BAD" });
            lines.InsertRange(lines.IndexOf(":KISO_GENERAL1"), new[] { ":KABE1", " 2", " 1 1 3 1 1 0 0 0", "W1", " 9 1 3 1 1 0 0 0", "W2" });
            var jdt = JDTFile.Read(WriteText("in.jdt", lines));

            Assert.Equal("B1", Assert.Single(jdt.HARIs(1)).CadBOT);
            Assert.Equal("W1", Assert.Single(jdt.KABEs(1)).CadBOT);
        }

        [Fact]
        public void KizrunWithTheBraceBlockOfOneFloorReads()
        {
            // Only floor 1 has a %HIUCHIn block; the other floors are absent.
            var jdt = JDTFile.Read(WriteText("in.jdt", Sample.Concat(new[] { ":KIZRUN", "%HIUCHI1", " 1", " 2  2  1" })));

            var h = Assert.Single(jdt.火打ちs(1));
            Assert.Equal((2, 2, 1), (h.Pos[0].x.idx, h.Pos[0].y.idx, h.象限));
            Assert.Single(jdt.arKIZRUN.火打ちs);
        }

        [Fact]
        public void GridChangeFromHostMovesPositionsAndLengths()
        {
            var jdt = JDTFile.Read(WriteText("in.jdt", Sample));
            var fb = jdt.BUZAIX布基礎s().Single();           // X1 to X3: 0.91 + 1.82 m
            Assert.Equal(2730, fb.LengthReal, 1);              // mm, as the input jobs divide by 1000

            // The host sends the whole GENERAL2 section (message 22) with a new pitch for X2.
            var g2 = Sample.SkipWhile(a => a != ":GENERAL2").Take(11).Select(a => a == "X2, 1.82" ? "X2, 2.73" : a);
            Assert.True(jdt.UpdateByMainグリッド(string.Join("\r\n", g2) + "\r\n"));

            Assert.Equal(3.64f, fb.Pos[1].posWorld.X, 3);
            Assert.Equal(3640, fb.LengthReal, 1);
            Assert.False(jdt.UpdateByMainグリッド(":GENERAL3\r\n 0 \r\n"));
        }

        [Fact]
        public void FileWithoutOptionalSectionsReads()
        {
            var jdt = JDTFile.Read(WriteText("min.jdt", Sample.Take(16)));   // GENERAL1 and GENERAL2 only

            Assert.Equal(3, jdt.GridY.Count);
            Assert.Empty(jdt.HARIs(1));
            Assert.Empty(jdt.SHARIs(1));
            Assert.Empty(jdt.BUZAIX布基礎s());
            Assert.Empty(jdt.KisoDANMEN.Items_NUNO);
            Assert.Empty(jdt.材種s());
            Assert.Equal(1, jdt.arTGAISYUU.計算モード);          // defaults when the section is absent
            Assert.Equal(60, jdt.arTGAISYUU.柱直下率閾値);

            // a material text written into the absent GENERAL6 is its last row, and reads back
            jdt.General6.使用材料 = "ABC";
            jdt.Write(Path.Combine(dir, "g6.jdt"));
            Assert.Equal("ABC", JDTFile.Read(Path.Combine(dir, "g6.jdt")).General6.使用材料);
        }

        [Fact]
        public void EmptyJdtReads()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Empty.jdt");
            var jdt = JDTFile.Read(path);

            Assert.Equal(2, jdt.階数);
            Assert.Equal(0.91, jdt.基本グリッド間隔, 6);
            Assert.Equal(30, jdt.GridX.Count);
            Assert.Equal(30, jdt.GridY.Count);
            Assert.Equal(29 * 0.91f, jdt.GridY.Last().posWorld, 3);
            Assert.Equal(2.9, jdt.General3._１階階高, 6);
            Assert.Empty(jdt.HARIs(1));
            Assert.Empty(jdt.HASHIRAs(1));
            // the 1F and 2F pillar sections closing the wall-amount panel clears (UC階選択) are there
            Assert.All(new[] { 1, 2 }, f => Assert.Empty(jdt.arHASHIRA.Find(h => h.Floor == f).Items));
        }

        class FloatEq : IEqualityComparer<float>
        {
            public bool Equals(float a, float b) => Math.Abs(a - b) < 1e-4;
            public int GetHashCode(float a) => 0;
        }
    }
}
