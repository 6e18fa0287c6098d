/*
 * Builds the drawing elements for an area diagram from a PrintingData object. The diagram has
 * outlines and kind labels for each floor area, a shifted copy for loft areas, dash-dot quarter
 * lines with dimension texts and leader lines, grid names at pillar positions, and a title for
 * each pass. The constructor calls MakeData once. MakeData fills local lists and turns them into
 * the arrays returned by the overridden Lines, Arcs, Circles, Texts and Points properties. Every
 * coordinate is multiplied by the static PrintingScale, and each text's h and w come from FontSize
 * * PrintingScale. For bitmap output the constructor sets both statics first and restores them
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WallamountCalc;
using WallamountCalc.Printing.WallamountBasisDiagram;
using PictureWriter.Interface;
using jalronix;
using CG;
using Arc = PictureWriter.Interface.Arc;
using Circle = PictureWriter.Interface.Circle;

namespace PictureWriter.WallamountBasisDiagram
{
    /// <summary>
    /// Produces no further changes after construction: every array is set once at the end of
    /// MakeData, and the properties return those same arrays.
    /// </summary>
    class Elements : Interface.Elements
    {
        /// <summary>
        /// Static, so it is shared by every instance and read throughout MakeData; with the default
        /// 0.01 a coordinate of 5000 becomes 50.
        /// </summary>
        public static double PrintingScale = 0.01;
        /// <summary>
        /// Static like PrintingScale; with both defaults each text gets h and w of 200 * 0.01 = 2.
        /// </summary>
        public static int FontSize = 200;
        Line[] Lines_;
        Arc[] Arcs_;
        Circle[] Circles_;
        Text[] Texts_;
        Point[] Points_;
        public override Line[] Lines { get { return Lines_; } }
        public override Arc[] Arcs { get { return Arcs_; } }
        public override Circle[] Circles { get { return Circles_; } }
        public override Text[] Texts { get { return Texts_; } }
        public override Point[] Points { get { return Points_; } }

        /// <summary>
        /// With bitmapsize true, MakeData runs with PrintingScale 0.1 and FontSize 150, so a
        /// coordinate of 5000 becomes 500 and text h and w become 15.
        /// </summary>
        public Elements(PrintingData printingData, bool bitmapsize = false)
        {
            // The previous static values are kept in locals so they can be put back after
            // MakeData.
            var ps = PrintingScale;
            var fs = FontSize;
            if (bitmapsize)
            {
                PrintingScale = 0.1;
                FontSize = 150;
            }
            // The finally block restores both statics even if MakeData throws, so later instances
            // do not inherit the bitmap values.
            try
            {
                MakeData(printingData);
            }
            finally
            {
                PrintingScale = ps;
                FontSize = fs;
            }
        }


        /// <summary>
        /// Builds all elements into local lists and assigns the backing arrays only at the very
        /// end, so a throw leaves them unassigned. n starts at 1 and becomes 2 only if
        /// LoftSplitList has entries, and the later loops run n passes.
        /// </summary>
        void MakeData(PrintingData printingData)
        {
            var lines = new List<Line>();
            var arcs = new List<Arc>();
            var circles = new List<Circle>();
            var texts = new List<Text>();
            var points = new List<Point>();

            // スケール掛けて変形
            // 床面積と小屋床面積(外周線)
            var n = 1;
            // Each floor area contributes a closed outline and one text holding its kind string.
            foreach (var (areaKind, areaPoints) in printingData.FloorSplitList)
            {
                // The last point links back to index 0, which closes the polygon: four points give
                // the edges 0-1, 1-2, 2-3 and 3-0. A single point gives one line from the point to
                // itself.
                for (var i = 0; i < areaPoints.Count; i++)
                {
                    lines.Add(new Line()
                    {
                        p1 = areaPoints[i] * PrintingScale,
                        p2 = areaPoints[i == areaPoints.Count - 1 ? 0 : i + 1] * PrintingScale,
                    });
                }
                // The extra G2.hat segments are added only for areas whose kind is exactly the
                // empty string.
                if (areaKind == "")
                {
                    var asn = new List<ZPP>();
                    var g0 = 0;
                    G2.Aminmax(areaPoints, out var a, out var b);
                    var pm = G2.ppm(a, b);
                    var pv = G2.ppv(a, b);
                    // The segments G2.hat leaves in asn are scaled and added as plain lines.
                    G2.hat(areaPoints, null, pm, pv, 100000000000.0, asn, g0);
                    foreach (var segment in asn)
                    {
                        lines.Add(new Line()
                        {
                            p1 = segment.p1 * PrintingScale,
                            p2 = segment.p2 * PrintingScale,
                        });
                    }
                    // The second G2.hat call differs from the first only in the sign of pv.x, and
                    // it reuses the same asn list and g0.
                    pv.x *= -1;
                    G2.hat(areaPoints, null, pm, pv, 100000000000.0, asn, g0);
                    foreach (var segment in asn)
                    {
                        lines.Add(new Line()
                        {
                            p1 = segment.p1 * PrintingScale,
                            p2 = segment.p2 * PrintingScale,
                        });
                    }
                }
                // area counting
                var ar = G2.Aarea(areaPoints);
                // The label's start is offset by 100 * length / 2 in integer arithmetic. A kind of
                // length 3 gives 300 / 2 = 150, and an empty kind gives 0. This offset, along with
                // the fixed 100, is applied through G2.pvt to ar.Item2 from G2.Aarea.
                var areaKindStr = areaKind;
                var text = new Text();
                text.pc = (G2.pvt(G2.pvt(ar.Item2, G2.xy(0, -1), 100), G2.xy(-1, 0), 100 * areaKindStr.Length / 2)) * PrintingScale;
                text.h = (float)(FontSize * PrintingScale);
                text.w = (float)(FontSize * PrintingScale);
                text.str = areaKindStr;
                texts.Add(text);
            }

            // Derived from the first point of QuarterLineCoordinate.Item1 plus 5000. It reads
            // Item1[0] even when there are no loft areas, and the same value separates the loft
            // pass from the floor pass everywhere below.
            var loftOffset = printingData.QuarterLineCoordinate.Item1[0].Y + 5000;
            // ロフト床面積
            foreach (var (areaKind, areaHeight, areaPoints) in printingData.LoftSplitList)
            {
                // Setting n inside the loop means any non-empty LoftSplitList doubles the later
                // passes; areaHeight is not read.
                n = 2;
                // Each loft outline is closed the same way as the floor outlines. Every point is
                // passed through G2.pvt with (0,-1) and loftOffset before scaling, matching what
                // the second pass applies to the shared elements.
                for (var i = 0; i < areaPoints.Count; i++)
                {
                    lines.Add(new Line()
                    {
                        // ピクセルYの増分は-で計算したいのでy=-1にしている(戻すときも-1)
                        p1 = G2.pvt(areaPoints[i], G2.xy(0, -1), loftOffset) * PrintingScale,
                        p2 = G2.pvt(areaPoints[i == areaPoints.Count - 1 ? 0 : i + 1], G2.xy(0, -1), loftOffset) * PrintingScale,
                    });
                }
                // area counting
                var ar = G2.Aarea(areaPoints);
                var areaKindStr = areaKind;
                var text = new Text();
                // The label gets the same loftOffset step as the outline, then the fixed 100 step
                // and the half-length step used for floor labels.
                text.pc = (G2.pvt(G2.pvt(G2.pvt(ar.Item2, G2.xy(0, -1), loftOffset), G2.xy(0, -1), 100), G2.xy(-1, 0), 100 * areaKindStr.Length / 2)) * PrintingScale;
                text.h = (float)(FontSize * PrintingScale);
                text.w = (float)(FontSize * PrintingScale);
                text.str = areaKindStr;
                texts.Add(text);
            }
            // 1，2階層を表示する場合は外周線を追加しておく
            if (n == 2)
            {
                // Only when loft areas exist, FloorCoordinate is drawn as a closed dashed outline
                // with the loft offset, as context beside the loft areas.
                for (var i = 0; i < printingData.FloorCoordinate.Count; i++)
                {
                    lines.Add(new Line()
                    {
                        penStyle = PenStyles.Dash,
                        p1 = G2.pvt(printingData.FloorCoordinate[i], G2.xy(0, -1), loftOffset) * PrintingScale,
                        p2 = G2.pvt(printingData.FloorCoordinate[i == printingData.FloorCoordinate.Count - 1 ? 0 : i + 1], G2.xy(0, -1), loftOffset) * PrintingScale,
                    });
                }
            }

            // Pass 0 draws the quarter lines and dimensions for the floor; pass 1, present only
            // when n is 2, repeats them with offset loftOffset.
            for (var nLoopIndex = 0; nLoopIndex < n; nLoopIndex++) // 戸建て：１周（１階と２階の２周を表示する）
            {
                // With offset 0, the G2.pvt calls that use offset receive 0 on the first pass.
                var offset = loftOffset * nLoopIndex;
                // Dash-dot lines are drawn from Item2, Item4, Item6 and Rest.Item1, each from
                // index 0 to index 1. Item1, Item3, Item5 and Item7 are not drawn, but they are
                // used for the dimensions below.
                lines.Add(
                    new Line()
                    {
                        penStyle = PenStyles.DashDot,
                        p1 = G2.pvt(printingData.QuarterLineCoordinate.Item2[0], G2.xy(0, -1), offset) * PrintingScale,
                        p2 = G2.pvt(printingData.QuarterLineCoordinate.Item2[1], G2.xy(0, -1), offset) * PrintingScale
                    }
                );
                lines.Add(
                    new Line()
                    {
                        penStyle = PenStyles.DashDot,
                        p1 = G2.pvt(printingData.QuarterLineCoordinate.Item4[0], G2.xy(0, -1), offset) * PrintingScale,
                        p2 = G2.pvt(printingData.QuarterLineCoordinate.Item4[1], G2.xy(0, -1), offset) * PrintingScale
                    }
                );
                lines.Add(
                    new Line()
                    {
                        penStyle = PenStyles.DashDot,
                        p1 = G2.pvt(printingData.QuarterLineCoordinate.Item6[0], G2.xy(0, -1), offset) * PrintingScale,
                        p2 = G2.pvt(printingData.QuarterLineCoordinate.Item6[1], G2.xy(0, -1), offset) * PrintingScale
                    }
                );
                lines.Add(
                    new Line()
                    {
                        penStyle = PenStyles.DashDot,
                        p1 = G2.pvt(printingData.QuarterLineCoordinate.Rest.Item1[0], G2.xy(0, -1), offset) * PrintingScale,
                        p2 = G2.pvt(printingData.QuarterLineCoordinate.Rest.Item1[1], G2.xy(0, -1), offset) * PrintingScale
                    }
                );

                //値の引出線計算
                var dp1 = G2.xy(printingData.QuarterLineCoordinate.Item5[0].X, printingData.QuarterLineCoordinate.Item1[0].Y + 2000);
                // The horizontal anchors dp1 to dp4 all sit at Item1[0].Y + 2000, with X taken
                // from Item5, Item6, Rest.Item1 and Item7 in that order. This order sets where
                // each horizontal value lands.
                var dp2 = G2.xy(printingData.QuarterLineCoordinate.Item6[0].X, printingData.QuarterLineCoordinate.Item1[0].Y + 2000);
                var dp3 = G2.xy(printingData.QuarterLineCoordinate.Rest.Item1[0].X, printingData.QuarterLineCoordinate.Item1[0].Y + 2000);
                var dp4 = G2.xy(printingData.QuarterLineCoordinate.Item7[0].X, printingData.QuarterLineCoordinate.Item1[0].Y + 2000);
                // The vertical anchors dy1 to dy4 all sit at Item7[0].X + 2000, with Y taken from
                // Item1, Item2, Item4 and Item3 in that order.
                var dy1 = G2.xy(printingData.QuarterLineCoordinate.Item7[0].X + 2000, printingData.QuarterLineCoordinate.Item1[0].Y);
                var dy2 = G2.xy(printingData.QuarterLineCoordinate.Item7[0].X + 2000, printingData.QuarterLineCoordinate.Item2[0].Y);
                var dy3 = G2.xy(printingData.QuarterLineCoordinate.Item7[0].X + 2000, printingData.QuarterLineCoordinate.Item4[0].Y);
                var dy4 = G2.xy(printingData.QuarterLineCoordinate.Item7[0].X + 2000, printingData.QuarterLineCoordinate.Item3[0].Y);

                //XY寸法文字
                var value0 = G2.ppd(printingData.QuarterLineCoordinate.Item5[0], printingData.QuarterLineCoordinate.Item6[0]);
                // Each value pairs the same two points whose coordinates built the neighboring
                // anchors. For example, value2 uses Item6 and Rest.Item1, and its text sits
                // between dp2 and dp3.
                var value1 = G2.ppd(printingData.QuarterLineCoordinate.Item7[0], printingData.QuarterLineCoordinate.Rest.Item1[0]);
                var value2 = G2.ppd(printingData.QuarterLineCoordinate.Item6[0], printingData.QuarterLineCoordinate.Rest.Item1[0]);
                var value3 = G2.ppd(printingData.QuarterLineCoordinate.Item5[0], printingData.QuarterLineCoordinate.Item7[0]);
                var value4 = G2.ppd(printingData.QuarterLineCoordinate.Item1[0], printingData.QuarterLineCoordinate.Item2[0]);
                var value5 = G2.ppd(printingData.QuarterLineCoordinate.Item3[0], printingData.QuarterLineCoordinate.Item4[0]);
                var value6 = G2.ppd(printingData.QuarterLineCoordinate.Item2[0], printingData.QuarterLineCoordinate.Item4[0]);
                var value7 = G2.ppd(printingData.QuarterLineCoordinate.Item1[0], printingData.QuarterLineCoordinate.Item3[0]);

                // 1
                var valueStr0 = String.Format("{0:#,##0.#}", value0);
                // The format "#,##0.#" keeps at most one decimal and groups thousands using the
                // current culture: 3640 prints as "3,640" and 910.25 as "910.3". Each text start
                // is moved back by 100 * length / 2 from the middle, so "3,640" moves by 250.
                var text0 = new Text();
                text0.pc = (G2.pvt(G2.pvt(G2.ppm(dp1, dp2), G2.xy(-1, 0), 100 * valueStr0.Length / 2), G2.xy(0, -1), offset)) * PrintingScale;
                text0.h = (float)(FontSize * PrintingScale);
                text0.w = (float)(FontSize * PrintingScale);
                text0.str = valueStr0;
                texts.Add(text0);
                // 2
                var valueStr1 = String.Format("{0:#,##0.#}", value2);
                // The valueStr and value numbers do not match one to one. Texts follow anchor
                // order along the dimension line, so text1 shows value2 and text2 shows value1.
                var text1 = new Text();
                text1.pc = (G2.pvt(G2.pvt(G2.ppm(dp2, dp3), G2.xy(-1, 0), 100 * valueStr1.Length / 2), G2.xy(0, -1), offset)) * PrintingScale;
                text1.h = (float)(FontSize * PrintingScale);
                text1.w = (float)(FontSize * PrintingScale);
                text1.str = valueStr1;
                texts.Add(text1);
                // 3
                var valueStr2 = String.Format("{0:#,##0.#}", value1);
                var text2 = new Text();
                text2.pc = (G2.pvt(G2.pvt(G2.ppm(dp3, dp4), G2.xy(-1, 0), 100 * valueStr2.Length / 2), G2.xy(0, -1), offset)) * PrintingScale;
                text2.h = (float)(FontSize * PrintingScale);
                text2.w = (float)(FontSize * PrintingScale);
                text2.str = valueStr2;
                texts.Add(text2);

                //4
                var valueStr3 = String.Format("{0:#,##0.#}", value3);
                // The overall width value3, from Item5 to Item7, is placed at the middle of dp1
                // and dp4 but moved 500 along (0,1), so it sits apart from the three partial
                // widths.
                var text3 = new Text();
                text3.pc = (G2.pvt(G2.pvt(G2.pvt(G2.ppm(dp1, dp4), G2.xy(0, 1), 500), G2.xy(-1, 0), 100 * valueStr3.Length / 2), G2.xy(0, -1), offset)) * PrintingScale;
                text3.h = (float)(FontSize * PrintingScale);
                text3.w = (float)(FontSize * PrintingScale);
                text3.str = valueStr3;
                texts.Add(text3);
                //5
                var valueStr4 = String.Format("{0:#,##0.#}", value4);
                var text4 = new Text();
                // Texts for the vertical dimensions set deg to 90, and their half-length step uses
                // (0,-1) instead of (-1,0).
                text4.pc = (G2.pvt(G2.pvt(G2.ppm(dy1, dy2), G2.xy(0, -1), 100 * valueStr4.Length / 2), G2.xy(0, -1), offset)) * PrintingScale;
                text4.h = (float)(FontSize * PrintingScale);
                text4.w = (float)(FontSize * PrintingScale);
                text4.deg = 90;
                text4.str = valueStr4;
                texts.Add(text4);
                //6
                var valueStr5 = String.Format("{0:#,##0.#}", value6);
                var text5 = new Text();
                // value6 pairs Item2 and Item4, the Y sources of dy2 and dy3, so it is placed
                // between those anchors.
                text5.pc = (G2.pvt(G2.pvt(G2.ppm(dy2, dy3), G2.xy(0, -1), 100 * valueStr5.Length / 2), G2.xy(0, -1), offset)) * PrintingScale;
                text5.h = (float)(FontSize * PrintingScale);
                text5.w = (float)(FontSize * PrintingScale);
                text5.deg = 90;
                text5.str = valueStr5;
                texts.Add(text5);
                //7
                var valueStr6 = String.Format("{0:#,##0.#}", value5);
                var text6 = new Text();
                // value5 pairs Item3 and Item4, the Y sources of dy4 and dy3, which puts it in the
                // last vertical segment.
                text6.pc = (G2.pvt(G2.pvt(G2.ppm(dy3, dy4), G2.xy(0, -1), 100 * valueStr6.Length / 2), G2.xy(0, -1), offset)) * PrintingScale;
                text6.h = (float)(FontSize * PrintingScale);
                text6.w = (float)(FontSize * PrintingScale);
                text6.deg = 90;
                text6.str = valueStr6;
                texts.Add(text6);
                //8
                var valueStr7 = String.Format("{0:#,##0.#}", value7);
                var text7 = new Text();
                // The overall height value7, from Item1 to Item3, is moved 500 along (1,0), the
                // vertical counterpart of text3's 500 step.
                text7.pc = (G2.pvt(G2.pvt(G2.pvt(G2.ppm(dy1, dy4), G2.xy(1, 0), 500), G2.xy(0, -1), 100 * valueStr7.Length / 2), G2.xy(0, -1), offset)) * PrintingScale;
                text7.h = (float)(FontSize * PrintingScale);
                text7.w = (float)(FontSize * PrintingScale);
                text7.deg = 90;
                text7.str = valueStr7;
                texts.Add(text7);

                //引出線1～4
                lines.Add(new Line()
                {
                    p1 = G2.pvt(G2.pvt(dp1, G2.xy(0, 1), 520), G2.xy(0, -1), offset) * PrintingScale,
                    p2 = G2.pvt(G2.pvt(dp1, G2.xy(0, -1), 520), G2.xy(0, -1), offset) * PrintingScale
                });
                // Leader lines at the outer anchors dp1 and dp4 run 520 each way. The inner
                // anchors dp2 and dp3 run from 20 on one side to 520 on the other, so they stop
                // short of the second dimension line at 500.
                lines.Add(new Line()
                {
                    p1 = G2.pvt(G2.pvt(dp2, G2.xy(0, 1), 20), G2.xy(0, -1), offset) * PrintingScale,
                    p2 = G2.pvt(G2.pvt(dp2, G2.xy(0, -1), 520), G2.xy(0, -1), offset) * PrintingScale
                });
                lines.Add(new Line()
                {
                    p1 = G2.pvt(G2.pvt(dp3, G2.xy(0, 1), 20), G2.xy(0, -1), offset) * PrintingScale,
                    p2 = G2.pvt(G2.pvt(dp3, G2.xy(0, -1), 520), G2.xy(0, -1), offset) * PrintingScale
                });
                lines.Add(new Line()
                {
                    p1 = G2.pvt(G2.pvt(dp4, G2.xy(0, 1), 520), G2.xy(0, -1), offset) * PrintingScale,
                    p2 = G2.pvt(G2.pvt(dp4, G2.xy(0, -1), 520), G2.xy(0, -1), offset) * PrintingScale
                });
                //引出線5
                lines.Add(new Line()
                {
                    p1 = G2.pvt(G2.pvt(dp1, G2.xy(-1, 0), 20), G2.xy(0, -1), offset) * PrintingScale,
                    p2 = G2.pvt(G2.pvt(dp4, G2.xy(1, 0), 20), G2.xy(0, -1), offset) * PrintingScale,
                });
                //引出線6～7
                lines.Add(new Line()
                {
                    p1 = G2.pvt(G2.pvt(G2.pvt(dp1, G2.xy(0, 1), 500), G2.xy(-1, 0), 20), G2.xy(0, -1), offset) * PrintingScale,
                    p2 = G2.pvt(G2.pvt(G2.pvt(dp4, G2.xy(0, 1), 500), G2.xy(1, 0), 20), G2.xy(0, -1), offset) * PrintingScale,
                });
                //引出線8～11
                lines.Add(new Line()
                {
                    p1 = G2.pvt(G2.pvt(dy1, G2.xy(1, 0), 520), G2.xy(0, -1), offset) * PrintingScale,
                    p2 = G2.pvt(G2.pvt(dy1, G2.xy(-1, 0), 520), G2.xy(0, -1), offset) * PrintingScale,
                });
                // The vertical leader lines use the same 20/520 and 520/520 pattern along x. They
                // are followed by the two dimension lines: one through dy1 to dy4, and one 500
                // further along (1,0). Both are extended by 20 at each end.
                lines.Add(new Line()
                {
                    p1 = G2.pvt(G2.pvt(dy2, G2.xy(1, 0), 20), G2.xy(0, -1), offset) * PrintingScale,
                    p2 = G2.pvt(G2.pvt(dy2, G2.xy(-1, 0), 520), G2.xy(0, -1), offset) * PrintingScale,
                });
                lines.Add(new Line()
                {
                    p1 = G2.pvt(G2.pvt(dy3, G2.xy(1, 0), 20), G2.xy(0, -1), offset) * PrintingScale,
                    p2 = G2.pvt(G2.pvt(dy3, G2.xy(-1, 0), 520), G2.xy(0, -1), offset) * PrintingScale,
                });
                lines.Add(new Line()
                {
                    p1 = G2.pvt(G2.pvt(dy4, G2.xy(1, 0), 520), G2.xy(0, -1), offset) * PrintingScale,
                    p2 = G2.pvt(G2.pvt(dy4, G2.xy(-1, 0), 520), G2.xy(0, -1), offset) * PrintingScale,
                });

                // 引出線12
                lines.Add(new Line()
                {
                    p1 = G2.pvt(G2.pvt(dy1, G2.xy(0, 1), 20), G2.xy(0, -1), offset) * PrintingScale,
                    p2 = G2.pvt(G2.pvt(dy4, G2.xy(0, -1), 20), G2.xy(0, -1), offset) * PrintingScale,
                });
                //引出線13～16
                lines.Add(new Line()
                {
                    p1 = G2.pvt(G2.pvt(G2.pvt(dy1, G2.xy(1, 0), 500), G2.xy(0, 1), 20), G2.xy(0, -1), offset) * PrintingScale,
                    p2 = G2.pvt(G2.pvt(G2.pvt(dy4, G2.xy(1, 0), 500), G2.xy(0, -1), 20), G2.xy(0, -1), offset) * PrintingScale,
                });

            }


            // Grid names are drawn only for grid positions that line up with a pillar, once per
            // pass, using the same offset as the dimensions.
            for (var nLoopIndex = 0; nLoopIndex < n; nLoopIndex++) // 戸建て：１周（１階と２階の２周を表示する）
            {
                var loopOffset = loftOffset * nLoopIndex;
                foreach (var (x, name) in printingData.GridPosX)
                {
                    var cp = G2.xy(x, -1500);
                    foreach (var item in printingData.PillarList)
                    {
                        {
                            // A grid X counts as matched when the absolute G2.pvpd value for cp,
                            // (0,1) and a pillar position is under 0.1. If no pillar matches, that
                            // grid name is not drawn at all.
                            if (Math.Abs(G2.pvpd(cp, G2.xy(0, 1), item.Position)) < 0.1)
                            {
                                {
                                    var text = new Text();
                                    text.pc = (G2.pvt(cp, G2.xy(0, -1), loopOffset)) * PrintingScale;
                                    text.h = (float)(FontSize * PrintingScale);
                                    text.w = (float)(FontSize * PrintingScale);
                                    text.deg = 90;
                                    text.str = name;
                                    texts.Add(text);
                                    var line = new Line();
                                    line.p1 = G2.pvt(cp, G2.xy(0, -1), loopOffset) * PrintingScale;
                                    line.p2 = G2.pvt(G2.xy(x, -200), G2.xy(0, -1), loopOffset) * PrintingScale;
                                    line.penStyle = PenStyles.DotDot;
                                    lines.Add(line);
                                }
                                // The break stops after the first matching pillar, so each grid
                                // position gets at most one name and one dotted line per pass,
                                // whatever the number of pillars on it.
                                break;
                            }
                        }
                    }
                }
                foreach (var (y, name) in printingData.GridPosY)
                {
                    // Grid Y names use the mirrored layout: the anchor is at x -1500, the dotted
                    // line ends at x -200, and no deg is set.
                    var cp = G2.xy(-1500, y);
                    foreach (var item in printingData.PillarList)
                    {
                        {
                            if (Math.Abs(G2.pvpd(cp, G2.xy(1, 0), item.Position)) < 0.1)
                            {
                                {
                                    var text = new Text();
                                    text.pc = (G2.pvt(cp, G2.xy(0, -1), loopOffset)) * PrintingScale;
                                    text.h = (float)(FontSize * PrintingScale);
                                    text.w = (float)(FontSize * PrintingScale);
                                    text.str = name;
                                    texts.Add(text);
                                    var line = new Line();
                                    line.p1 = G2.pvt(cp, G2.xy(0, -1), loopOffset) * PrintingScale;
                                    line.p2 = G2.pvt(G2.xy(-200, y), G2.xy(0, -1), loopOffset) * PrintingScale;
                                    line.penStyle = PenStyles.DotDot;
                                    lines.Add(line);
                                }
                                break;
                            }
                        }
                    }
                }

            }

            // One title per pass, built from FloorNumber and 床 for pass 0 or ロフト for pass 1, drawn
            // at (2000,-1800) plus the pass offset.
            for (var nLoopIndex = 0; nLoopIndex < n; nLoopIndex++) // 戸建て：１周（１階と２階の２周を表示する）
            {
                var coordinateText = nLoopIndex == 0 ? "床" : "ロフト";
                var offset = loftOffset * nLoopIndex;
                var text = String.Format("◆壁量計算用{0}階{1}面積図", 
                    printingData.FloorNumber,
                    coordinateText);
                // 寸法に近づくように座標指定変更
                var textCorrd = G2.xy(2000, -1800);

                var textDef = new Text();
                textDef.pc = (G2.pvt(textCorrd, G2.xy(0, -1), offset)) * PrintingScale;
                textDef.h = (float)(FontSize * PrintingScale);
                textDef.w = (float)(FontSize * PrintingScale);
                textDef.str = text;
                texts.Add(textDef);
            }


            // Arcs, circles and points are never added to, so those three arrays are always empty;
            // only lines and texts carry content.
            Lines_ = lines.ToArray();
            Arcs_ = arcs.ToArray();
            Circles_ = circles.ToArray();
            Texts_ = texts.ToArray();
            Points_ = points.ToArray();
        }
    }
}
