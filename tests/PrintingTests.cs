using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using GARROLIN.JDT;
using Main.WallamountCheck;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PictureWriter.Interface;
using WallamountCalc;
using Xunit;
using Column = PictureWriter.Interface.Grid.Column;

namespace Tests
{
    /// <summary>
    /// The wall-amount outputs (壁量計算表, 壁量平面図, N値計算表, 根拠図 1F/2F, 面積表) for the two-storey
    /// test house, built as the WallamountPrintingW* classes build them: JDTImplementPrinting(jdt,
    /// mode) → PrintingMain.PrintingCalculation(Calculation(mode)) → the PictureWriter adapter →
    /// PrintingMode 0 (Bmp.MakeBitmap + ConvertPDF), 1 (Jww.WritingData), else Dxf.WritingData.
    /// </summary>
    public class PrintingTests : IDisposable
    {
        static readonly Encoding ShiftJis = Encoding.GetEncoding(932);

        const WALLAMOUNT_CALCULATION_MODE General = WALLAMOUNT_CALCULATION_MODE.WALLAMOUNT_GENERAL_METHOD | WALLAMOUNT_CALCULATION_MODE.FLOOR_AREA
            | WALLAMOUNT_CALCULATION_MODE.BUILDING_HEIGHT | WALLAMOUNT_CALCULATION_MODE.FOUNDATION_HEIGHT;

        readonly string dir = Path.Combine(Path.GetTempPath(), "PrintingTests_" + Guid.NewGuid().ToString("N"));
        readonly JDTFile jdt;

        public PrintingTests()
        {
            Directory.CreateDirectory(dir);
            var path = TestHouses.TwoStorey();
            try { jdt = JDTFile.Read(path); }
            finally { File.Delete(path); }
        }

        public void Dispose() => Directory.Delete(dir, true);

        // 計算モード 0 adds the legacy bit, as each WallamountPrintingW* constructor does
        WALLAMOUNT_CALCULATION_MODE Mode(WALLAMOUNT_CALCULATION_MODE mode)
            => jdt.arTGAISYUU.計算モード == 0 ? mode | WALLAMOUNT_CALCULATION_MODE.LEGACY_MODE : mode;

        /// <summary>
        /// Writes one output in the three formats; make(true) is the bitmap-sized adapter for the PDF.
        /// </summary>
        void WriteAll(string fileName, Func<bool, object> make)
        {
            using (var bitmap = make(true) is Elements e ? PictureWriter.Bmp.MakeBitmap(e) : PictureWriter.Bmp.MakeBitmap((PictureWriter.Interface.Grid.Grid)make(true)))
                CheckPdf(PictureWriter.Bmp.ConvertPDF(bitmap, dir, fileName), bitmap);

            var cad = make(false);
            var jww = cad is Elements ce ? PictureWriter.Jww.WritingData(ce, dir, fileName) : PictureWriter.Jww.WritingData((PictureWriter.Interface.Grid.Grid)cad, dir, fileName);
            var dxf = cad is Elements de ? PictureWriter.Dxf.WritingData(de, dir, fileName) : PictureWriter.Dxf.WritingData((PictureWriter.Interface.Grid.Grid)cad, dir, fileName);
            Assert.Equal(Path.Combine(dir, fileName + ".jww"), jww);
            Assert.Equal(Path.Combine(dir, fileName + ".dxf"), dxf);

            var entities = DxfEntities(dxf);
            var jwwCount = JwwEntityCount(jww);
            if (cad is Elements el)
            {
                Assert.Equal(el.Lines.Length + el.Arcs.Length + el.Circles.Length + el.Texts.Length + el.Points.Length, jwwCount);
                Assert.Equal(el.Lines.Length, entities.Count(a => a.type == "LINE"));
                Assert.Equal(el.Circles.Length, entities.Count(a => a.type == "CIRCLE"));
                var texts = el.Texts.Select(t => t.str).Where(s => !string.IsNullOrEmpty(s)).ToList();
                Assert.NotEmpty(texts);
                Assert.Equal(texts, entities.Where(a => a.type == "TEXT").Select(a => a.pairs.Single(p => p.code == 1).value));
                Assert.Contains(texts[0], ShiftJis.GetString(File.ReadAllBytes(jww)));
            }
            else
            {
                // both writers lay the table out by the same rules: one line per border, one text per filled cell
                var title = ((PictureWriter.Interface.Grid.Grid)cad).Title.Text;
                Assert.Equal(entities.Count, jwwCount);
                Assert.Contains(entities, a => a.type == "TEXT" && a.pairs.Contains((1, title)));
                Assert.Contains(entities, a => a.type == "LINE");
                Assert.Contains(title, ShiftJis.GetString(File.ReadAllBytes(jww)));
            }
        }

        /// <summary>
        /// One page showing the bitmap as an image the page's size.
        /// </summary>
        static void CheckPdf(string path, Bitmap bitmap)
        {
            Assert.EndsWith(".pdf", path);
            using (var doc = PdfReader.Open(path, PdfDocumentOpenMode.Import))
            {
                Assert.Equal(1, doc.PageCount);
                var xobjects = doc.Pages[0].Resources.Elements.GetDictionary("/XObject");
                var image = xobjects.Elements.Values.Select(v => (PdfDictionary)((PdfSharp.Pdf.Advanced.PdfReference)v).Value).Single();
                Assert.Equal("/Image", image.Elements.GetName("/Subtype"));
                Assert.Equal(bitmap.Width, image.Elements.GetInteger("/Width"));
                Assert.Equal(bitmap.Height, image.Elements.GetInteger("/Height"));
            }
        }

        /// <summary>
        /// The element count that follows the "JwwData." header: the ushort before the first class
        /// header (0xFFFF, version 700, name length, name).
        /// </summary>
        static int JwwEntityCount(string path)
        {
            var bytes = File.ReadAllBytes(path);
            Assert.Equal("JwwData.", Encoding.ASCII.GetString(bytes, 0, 8));
            Assert.Equal(700u, BitConverter.ToUInt32(bytes, 8));
            var name = Encoding.ASCII.GetBytes("CDataSen");
            var first = Enumerable.Range(0, bytes.Length - 14).First(i => bytes[i] == 0xFF && bytes[i + 1] == 0xFF && bytes[i + 2] == 0xBC && bytes[i + 3] == 0x02
                && bytes[i + 4] == 8 && bytes.Skip(i + 6).Take(8).SequenceEqual(name));
            return BitConverter.ToUInt16(bytes, first - 2);
        }

        /// <summary>
        /// Reads the DXF as (code, value) pairs: HEADER first, then TABLES, ENTITIES, and EOF last;
        /// returns the entities.
        /// </summary>
        static List<(string type, List<(int code, string value)> pairs)> DxfEntities(string path)
        {
            var lines = File.ReadAllLines(path, ShiftJis);
            Assert.True(lines.Length % 2 == 0);
            var pairs = Enumerable.Range(0, lines.Length / 2).Select(i => (code: int.Parse(lines[2 * i].Trim()), value: lines[2 * i + 1])).ToList();
            Assert.Equal((0, "SECTION"), pairs[0]);
            Assert.Equal((2, "HEADER"), pairs[1]);
            Assert.Equal((0, "EOF"), pairs.Last());
            var start = pairs.IndexOf((2, "ENTITIES"));
            Assert.Equal((0, "SECTION"), pairs[start - 1]);
            var end = pairs.FindIndex(start, p => p == (0, "ENDSEC"));
            Assert.Equal(pairs.Count - 2, end);

            var entities = new List<(string, List<(int, string)>)>();
            foreach (var p in pairs.Skip(start + 1).Take(end - start - 1))
            {
                if (p.code == 0) entities.Add((p.value, new List<(int, string)>()));
                else entities.Last().Item2.Add(p);
            }
            return entities;
        }

        class Table : PictureWriter.Interface.Grid.Grid
        {
            class RowSet : PictureWriter.Interface.Grid.Data { public Column[][] rows; public override Column[][] Rows => rows; }
            static readonly RowSet None = new RowSet { rows = new Column[0][] };
            public Column title;
            public Column[][] data;
            public override Column Title => title;
            public override PictureWriter.Interface.Grid.Header Header => None;
            public override PictureWriter.Interface.Grid.Data Data => new RowSet { rows = data };
            public override PictureWriter.Interface.Grid.Footer Footer => new Footer();
        }

        class Footer : PictureWriter.Interface.Grid.Footer { public override Column[][] Rows => new Column[0][]; }

        [Fact]
        public void DxfTableLayout()
        {
            // Title 10 high; data row: A (borders, centred text), a hidden cell, B (left border);
            // next row starts with null, so its cell C is never written
            var grid = new Table
            {
                title = new Column { Height = 10, Width = 40, Text = "表題" },
                data = new[]
                {
                    new[]
                    {
                        new Column { Height = 5, Width = 20, BorderTop = true, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "A", Centering = true, MargenLeft = 1, MargenRight = 3 },
                        new Column { Height = 5, Width = 100, BorderTop = true, Text = "hidden", Visible = false },
                        new Column { Height = 8, Width = 30, BorderLeft = true, Text = "B" },
                    },
                    new[] { null, new Column { Height = 5, Width = 10, BorderTop = true, Text = "C" } },
                },
            };
            var entities = DxfEntities(PictureWriter.Dxf.WritingData(grid, dir, "table"));

            double Get(List<(int code, string value)> pairs, int code) => double.Parse(pairs.Single(p => p.code == code).value, System.Globalization.CultureInfo.InvariantCulture);
            var lines = entities.Where(e => e.type == "LINE").Select(e => e.pairs).ToList();
            Assert.Equal(5, lines.Count);
            // B's left border stands where A ends (the hidden cell takes no room), from the row top y = -10 down 8
            var b = lines.Last();
            Assert.Equal((20.0, -10.0, 20.0, -18.0), (Get(b, 10), Get(b, 20), Get(b, 11), Get(b, 21)));

            var texts = entities.Where(e => e.type == "TEXT").Select(e => e.pairs).ToList();
            Assert.Equal(new[] { "表題", "A", "B" }, texts.Select(t => t.Single(p => p.code == 1).value));
            // A: height = cell height, centred as the JWW writer centres it: 1 + (17 - 1) / 2 less half its one byte
            Assert.Equal(5.0, Get(texts[1], 40));
            Assert.Equal(8.5, Get(texts[1], 10));
        }

        class Drawing : Elements
        {
            public override Line[] Lines => new[] { new Line(new CG.V2D(0, 0), new CG.V2D(10, 0)), new Line(new CG.V2D(0, 0), new CG.V2D(0, 10), 1, PenStyles.DashDot) };
            public override Arc[] Arcs => new[] { new Arc { pc = new CG.V2D(0, 0), r = 5, sdo = 90, edo = 180 } };
            public override Circle[] Circles => new Circle[0];
            public override Text[] Texts => new[] { new Text(new CG.V2D(1, 2), "X1", 3, 6, 90) };
            public override PictureWriter.Interface.Point[] Points => new[] { new PictureWriter.Interface.Point { pc = new CG.V2D(4, 4), w = 1 } };
        }

        [Fact]
        public void DxfDrawingEntities()
        {
            var path = PictureWriter.Dxf.WritingData(new Drawing(), dir, "drawing");
            var entities = DxfEntities(path);
            Assert.Equal(new[] { "LINE", "LINE", "ARC", "TEXT", "POINT" }, entities.Select(e => e.type));
            // a solid line names no line type; a dash-dot one names DASHDOT, which TABLES defines
            Assert.DoesNotContain(entities[0].pairs, p => p.code == 6);
            Assert.Contains((6, "DASHDOT"), entities[1].pairs);
            var all = File.ReadAllLines(path);
            Assert.Contains(Enumerable.Range(0, all.Length - 3), i => all[i].Trim() == "0" && all[i + 1] == "LTYPE" && all[i + 3] == "DASHDOT");
            // arc angles in degrees from start to end; text rotation and width factor w / h
            Assert.Contains((50, "90.0"), entities[2].pairs);
            Assert.Contains((51, "180.0"), entities[2].pairs);
            Assert.Contains((50, "90.0"), entities[3].pairs);
            Assert.Contains((41, "0.5"), entities[3].pairs);
            Assert.Contains((40, "6.0"), entities[3].pairs);
        }

        class Turn : Elements
        {
            public override Line[] Lines => new Line[0];
            public override Arc[] Arcs => new[] { new Arc { pc = new CG.V2D(0, 0), r = 5, sdo = 270, edo = 0 } };
            public override Circle[] Circles => new Circle[0];
            public override Text[] Texts => new[] { new Text(new CG.V2D(0, 0), "X", 3, 6) };
            public override PictureWriter.Interface.Point[] Points => new PictureWriter.Interface.Point[0];
        }

        [Fact]
        public void JwwArcSweepAndTextEnd()
        {
            var data = new PictureWriter.JwwWriter.Data.CJwwData().MakeWriteData(new Turn()).SelectMany(l => l).ToList();
            // an arc from 270 to 0 sweeps a quarter turn (float angles, so 6 places); the text ends its width along the baseline
            Assert.Equal(Math.PI / 2, data.OfType<PictureWriter.JwwWriter.JwwClasses.CDataEnko>().Single().m_radEnkoKaku, 6);
            var text = data.OfType<PictureWriter.JwwWriter.JwwClasses.CDataMoji>().Single();
            Assert.Equal((3.0, 0.0), (Math.Round(text.m_endX, 9), Math.Round(text.m_endY, 9)));
        }

        [Fact]
        public void CalcTable()
        {
            var mode = Mode(General);
            var wallamount = new JDTImplementPrinting(jdt, mode);
            var data = new WallamountCalc.Printing.WallamountCalcTable.PrintingMain<JDTFile>(wallamount).PrintingCalculation(wallamount.Calculation(mode));
            WriteAll("壁量計算表", bmp => new PictureWriter.WallamountCalcTable.Grid(data, mode, wallamount.WallamountBaseInput.GroundType, wallamount.WallamountBaseInput.SeismicForceRegionFactor, bmp));
            // the bitmap-sized table keeps the bitmap scale (4) for its title too
            Assert.Equal(40.0, new PictureWriter.WallamountCalcTable.Grid(data, mode, wallamount.WallamountBaseInput.GroundType, wallamount.WallamountBaseInput.SeismicForceRegionFactor, true).Title.Height);
            // a table with factor 1.0 made after one with 1.5 prints no factor
            new PictureWriter.WallamountCalcTable.Grid(data, mode, wallamount.WallamountBaseInput.GroundType, 1.5);
            Assert.DoesNotContain(new PictureWriter.WallamountCalcTable.Grid(data, mode, wallamount.WallamountBaseInput.GroundType, 1.0).Header.Rows.SelectMany(r => r), c => c.Text?.Contains("1.50") == true);
        }

        [Fact]
        public void FloorPlans()
        {
            var mode = Mode(General | WALLAMOUNT_CALCULATION_MODE.EVALUATE_NVALUE);
            var wallamount = new JDTImplementPrinting(jdt, mode);
            foreach (var floor in new[] { 1, 2 })
            {
                var data = new WallamountCalc.Printing.WallamountFloorPlan.PrintingMain<JDTFile>(wallamount).PrintingCalculation(wallamount.Calculation(mode), floor);
                WriteAll($"壁量平面図({floor}F)", bmp => new PictureWriter.WallamountFloorPlan.Elements(data, bmp));
            }
        }

        [Fact]
        public void NValueTables()
        {
            var mode = Mode(WALLAMOUNT_CALCULATION_MODE.EVALUATE_NVALUE);
            var wallamount = new JDTImplementPrinting(jdt, mode);
            foreach (var floor in new[] { 1, 2 })
            {
                var data = new WallamountCalc.Printing.WallamountNValTable.PrintingMain<JDTFile>(wallamount).PrintingCalculation(wallamount.Calculation(mode), floor);
                WriteAll($"N値計算表({floor}F)", bmp => new PictureWriter.WallamountNValTable.Grid(data, (mode & WALLAMOUNT_CALCULATION_MODE.LEGACY_MODE) > 0, bmp));
            }
            // the bitmap-sized table keeps the bitmap scale (4) for its title too
            Assert.Equal(40.0, new PictureWriter.WallamountNValTable.Grid(new List<WallamountCalc.Printing.WallamountNValTable.PrintingData>(), false, true).Title.Height);
        }

        [Fact]
        public void BasisDiagrams()
        {
            var mode = Mode(WALLAMOUNT_CALCULATION_MODE.FLOOR_AREA);
            var wallamount = new JDTImplementPrinting(jdt, mode);
            foreach (var floor in new[] { 1, 2 })
            {
                var data = new WallamountCalc.Printing.WallamountBasisDiagram.PrintingMain<JDTFile>(wallamount).PrintingCalculation(wallamount.Calculation(mode), floor);
                WriteAll($"床面積図({floor}F)", bmp => new PictureWriter.WallamountBasisDiagram.Elements(data, bmp));
            }
        }

        [Fact]
        public void FloorAreaTable()
        {
            var mode = Mode(WALLAMOUNT_CALCULATION_MODE.FLOOR_AREA);
            var wallamount = new JDTImplementPrinting(jdt, mode);
            var data = new WallamountCalc.Printing.WallamountFloorArea.PrintingMain<JDTFile>(wallamount).PrintingCalculation(wallamount.Calculation(mode));
            WriteAll("床面積表", bmp => new PictureWriter.WallamountFloorArea.Elements(data, bmp));
        }
    }
}
