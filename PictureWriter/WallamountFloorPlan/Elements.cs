/*
 * Builds the drawing primitives for one floor's plan from a PrintingData: pillar outlines with
 * numbers and marks, wall outlines whose ends are shaped against pillars, bearing-wall labels,
 * surface lines and check arrows, grid labels, eccentricity markers, quarter lines and dimension
 * strings. The constructor can swap the shared static PrintingScale and FontSize, runs MakeData
 * once, and restores both statics in a finally block. MakeData collects everything into local
 * lists in unscaled coordinates and multiplies each coordinate and size by PrintingScale as it is
 * stored. Only at the end does it copy the lists into the arrays that the overridden properties
 * expose. Pillars are processed first because both wall loops look up the recorded pillar outlines
 * to decide how wall ends are closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CG;
using jalronix;
using WallamountCalc;
using static WallamountCalc.DtWall;
using WallamountCalc.Printing;
using WallamountCalc.Printing.WallamountFloorPlan;
using PictureWriter.Interface;
using Circle = PictureWriter.Interface.Circle;

namespace PictureWriter.WallamountFloorPlan
{
	/// <summary>
	/// Holds the finished primitive arrays; MakeData fills all five during construction, and no
	/// other code in this class assigns them.
	/// </summary>
	class Elements : Interface.Elements
	{
		/// <summary>
		/// Multiplier applied to every coordinate and size before it is stored; at 0.01 an unscaled
		/// length of 100 becomes 1. It is public and static, so every instance shares it and
		/// outside code can change it between constructions.
		/// </summary>
		public static double PrintingScale = 0.01;
		/// <summary>
		/// Base text height and width before scaling; with the default scale each text gets 200 *
		/// 0.01 = 2 for both h and w.
		/// </summary>
		public static int FontSize = 200;

		/// <summary>
		/// Assigned only at the very end of MakeData, from the local lists.
		/// </summary>
		Interface.Line[] Lines_;
		Interface.Arc[] Arcs_;
		Interface.Circle[] Circles_;
		Interface.Text[] Texts_;
		Interface.Point[] Points_;

		/// <summary>
		/// Each getter returns the stored array itself, so a caller that changes an element changes
		/// what later callers of the same property see.
		/// </summary>
		public override Interface.Line[] Lines { get { return Lines_; } }
		public override Interface.Arc[] Arcs { get { return Arcs_; } }
		public override Interface.Circle[] Circles { get { return Circles_; } }
		public override Interface.Text[] Texts { get { return Texts_; } }
		public override Interface.Point[] Points { get { return Points_; } }

		/// <summary>
		/// bitmapsize selects scale 0.1 and font size 150. Text h and w then become 150 * 0.1 = 15
		/// instead of 2, and every coordinate comes out ten times larger than at the default 0.01.
		/// </summary>
		public Elements (PrintingData printingData, bool bitmapsize = false)
		{
			// Saves whatever values the statics hold now, so the finally block puts back exactly
			// what the caller had rather than the declared defaults.
			var PrintingScale_ = PrintingScale;
			var FontSize_ = FontSize;

			// When bitmapsize is false the current static values are used unchanged, including any
			// value a caller assigned earlier.
			if ( bitmapsize )
			{
				PrintingScale = 0.1;
				FontSize = 150;
			}

			// MakeData reads PrintingScale and FontSize directly instead of taking them as
			// parameters, so the temporary values must stay in place for the whole call. The
			// finally block restores them even when MakeData throws.
			try
			{
				MakeData (printingData);
			}
			finally
			{
				PrintingScale = PrintingScale_;
				FontSize = FontSize_;
			}
		}

		/// <summary>
		/// Emits primitives in a fixed order: title, pillars, plain walls, bearing walls, X and Y
		/// grid labels, eccentricity markers, quarter lines, then dimensions. Pillars must come
		/// before both wall loops, because those loops read the pillars list to decide how each
		/// wall end is closed.
		/// </summary>
		void MakeData(PrintingData printingData)
        {
			// Nothing below adds to arcs or points, so Arcs and Points end up as empty, non-null
			// arrays.
			var lines = new List<Interface.Line>();
			var arcs = new List<Interface.Arc>();
			var circles = new List<Interface.Circle>();
			var texts = new List<Interface.Text>();
			var points = new List<Interface.Point>();

			// Title anchored at (2000, -1800) before scaling, with the floor number and F
			// appended; FloorNumber 2 gives a title ending in (2F). Its size follows FontSize *
			// PrintingScale, and its last argument is 0.
			texts.Add(new Interface.Text(G2.xy(2000, -1800) * PrintingScale, $"◆壁量平面図({printingData.FloorNumber}F)", (float)(FontSize * PrintingScale), (float)(FontSize * PrintingScale), 0));

			// Each entry pairs a pillar position with the vertex array of its G2.rect outline.
			// Both wall loops match wall ends against the first component of each entry.
			var pillars = new List<Tuple<V2D, V2D[]>>();

			// 柱
			foreach (var pillar in printingData.PillarList )
            {
                // The outline is built unscaled, with arguments G2.xy(1, 0) and 100. Only the line
                // copies are scaled; the stored vertices stay unscaled so they can be compared
                // with the unscaled wall geometry.
                XV2D rect = G2.rect(pillar.Position, G2.xy(1, 0), 100);

                pillars.Add(new Tuple<V2D, V2D[]>(pillar.Position, rect.ToArray()));

                for ( int i = 0; i < rect.Count; i++ )
                {
                    V2D p1 = rect[i];
                    // The last vertex pairs with index 0, which closes the outline, so an outline
                    // of n vertices yields n lines.
                    V2D p2 = rect[ i == rect.Count-1 ? 0 : i + 1];
                    Line line = new Line();
                    {
                        line.p1 = p1 * PrintingScale;
                        line.p2 = p2 * PrintingScale;
                        lines.Add(line);
                    }
                }

                // The summary lookup uses exact Position equality, unlike the 0.1 tolerance used
                // for wall ends. If several entries share a position, the first one wins.
                var foundPSI = printingData.PillarSummaryInfoList.FirstOrDefault(summary => summary.Position == pillar.Position);

                // ThroughFlg is the only condition that adds a circle at a pillar. Its radius of
                // 200 becomes 2 at the default scale and 20 with bitmapsize.
                if (foundPSI.ThroughFlg) //貫通柱
                {
                    var cIndicate = new Circle();
                    cIndicate.pc = pillar.Position * PrintingScale;
                    cIndicate.r = (float)(200 * PrintingScale);
                    circles.Add(cIndicate);
                }

                // The pillar number is offset along G2.xy(-1, 0) by 50 per character, then by 100
                // along G2.xy(0, -1). A two-digit number is offset by 100 * 2 / 2 = 100; because
                // 100 * Length is always even, the integer division loses nothing.
                string indicate01 = string.Format("{0}", foundPSI.PillarNumber);
                var text = new Text();
                text.pc = G2.pvt(G2.pvt(pillar.Position, G2.xy(-1, 0), 100 * indicate01.Length / 2), G2.xy(0, -1), 100) * PrintingScale;
                text.h = (float)(FontSize * PrintingScale);
                text.w = (float)(FontSize * PrintingScale);
                // Holds the same formatted string as indicate01.
                text.str = string.Format("{0}", foundPSI.PillarNumber);
                texts.Add(text);

                // NValueMark is drawn as given. Its anchor X is the pillar X minus 100 for each
                // character plus 200, and its Y is the pillar Y plus 100. For a two-character mark
                // at a pillar at (5000, 3000), the anchor is (4600, 3100) before scaling.
                string indicate = foundPSI.NValueMark;
                var text2 = new Text();
                V2D p3 = new V2D();
                p3.x = pillar.Position.X - 100 * (indicate.Length + 2);
                p3.y = pillar.Position.Y + 100;
                text2.pc = p3 * PrintingScale;
                text2.h = (float)(FontSize * PrintingScale);
                text2.w = (float)(FontSize * PrintingScale);
                text2.str = indicate;
                texts.Add(text2);
            }

			// 壁
			foreach (var wall in printingData.WallList)
            {
                // Wall ends stay unscaled here; both the side lines and the pillar matching below
                // use these raw values.
                V2D start = wall.LineCoordinate.Item1;
                V2D end = wall.LineCoordinate.Item2;

                // startIn and endIn are taken 100 and -100 along dir from the two ends. offPP with
                // +100 and -100 then yields the two side lines sideA1–sideA2 and sideB1–sideB2
                // that are drawn below.
                V2D dir = G2.ppv(start, end);
                V2D startIn = G2.pvt(start, dir, 100);
                V2D endIn = G2.pvt(end, dir, -100);

                V2D sideA1, sideA2, sideB1, sideB2;
                G2.offPP(startIn, endIn, 100, out sideA1, out sideA2);
                G2.offPP(startIn, endIn, -100, out sideB1, out sideB2);

                // These stay null unless a pillar lies within 0.1 of the corresponding wall end. A
                // null value later selects a single straight closing line instead of pillar-shaped
                // end segments.
                V2D[] pointArray1 = null;
                V2D[] pointArray2 = null;

                // 壁の端が柱の位置と一致すれば、その柱の四角の頂点配列を pointArray 1、2 に取得
                foreach ( var pair in pillars )
                {
                    // Only the first pillar within tolerance is kept for each end, and the loop
                    // stops early once both ends have a match.
                    if (pointArray1 is null && G2.ppd(start, pair.Item1) < 0.1)
                    {
                        pointArray1 = pair.Item2;
                    }

                    if (pointArray2 is null && G2.ppd(end, pair.Item1) < 0.1)
                    {
                        pointArray2 = pair.Item2;
                    }

                    if ( pointArray1 != null && pointArray2 != null )
                    {
                        break;
                    }
                }

                // Both side lines are always drawn; only the end caps depend on the pillar
                // matches.
                Line line = new Line();
                {
                    line.p1 = sideA1 * PrintingScale;
                    line.p2 = sideA2 * PrintingScale;
                    lines.Add(line);
                }

                Line line2 = new Line();
                {
                    line2.p1 = sideB1 * PrintingScale;
                    line2.p2 = sideB2 * PrintingScale;
                    lines.Add(line2);
                }

                // With a pillar at the start, the cap from sideA1 to sideB1 is passed to
                // G2.LoutArea together with the pillar vertices and a count of 4. Whatever
                // segments it places in startSegs are drawn; if it places none, that end gets no
                // cap at all.
                if ( pointArray1 != null )
                {
                    var startEdge = new ZPP(sideA1, sideB1);
                    var startSegs = new List<ZPP>();
                    G2.LoutArea(startEdge, new XV2D(pointArray1, 4), startSegs, 1);
                    foreach (var seg in startSegs)
                    {
                        Line l = new Line();
                        l.p1 = seg.p1 * PrintingScale;
                        l.p2 = seg.p2 * PrintingScale;
                        lines.Add(l);
                    }
                }
                else
                {
                    // With no pillar at the start, the end is closed by one line from sideA1 to
                    // sideB1.
                    Line l = new Line();
                    l.p1 = sideA1 * PrintingScale;
                    l.p2 = sideB1 * PrintingScale;
                    lines.Add(l);
                }

                // The far end is handled the same way, using sideA2 and sideB2 and the pillar
                // matched to end.
                if ( pointArray2 != null )
                {
                    var endEdge = new ZPP(sideA2, sideB2);
                    var endSegs = new List<ZPP>();
                    G2.LoutArea(endEdge, new XV2D(pointArray2, 4), endSegs, 1);
                    foreach (var seg in endSegs)
                    {
                        Line l = new Line();
                        l.p1 = seg.p1 * PrintingScale;
                        l.p2 = seg.p2 * PrintingScale;
                        lines.Add(l);
                    }
                }
                else
                {
                    Line l = new Line();
                    l.p1 = sideA2 * PrintingScale;
                    l.p2 = sideB2 * PrintingScale;
                    lines.Add(l);
                }
            }

            // Bearing walls get the same outline and end handling as plain walls, plus a surface
            // line, a magnification label and optional check arrows.
            foreach(var bearingWall in printingData.BearingWallList)
            {
                // Geometry comes from BaseWall when it is set; otherwise it comes from the bearing
                // wall itself, cast to WallInfo. The label values and flags further down are
                // always read from bearingWall, never from BaseWall.
                WallInfo baseWall = bearingWall.BaseWall ?? (WallInfo)bearingWall;

                V2D start = baseWall.LineCoordinate.Item1;
                V2D end = baseWall.LineCoordinate.Item2;

                // mid serves as the reference point for the label, for every relAPI probe and for
                // all arrow figures.
                V2D mid = G2.ppm(start, end);

                V2D dir = G2.ppv(start, end);
                V2D startIn = G2.pvt(start, dir, 100);
                V2D endIn = G2.pvt(end, dir, -100);

                V2D sideA1, sideA2, sideB1, sideB2;
                G2.offPP(startIn, endIn, 100, out sideA1, out sideA2);
                G2.offPP(startIn, endIn, -100, out sideB1, out sideB2);

                // surfaceLine is the wall line offset by ±140, beyond the ±100 side lines. Its
                // sign is chosen below, and it is drawn only when SurfaceMaterialMagnification
                // exceeds 0.1.
                ZPP surfaceLine = new ZPP();

                int? relIdx1 = 0, relIdx2 = 0;
                // The floor outline is first probed at (mid.X, mid.Y - 1): a result of 0 selects
                // +140 and 2 selects -140. Any other result falls through to a second probe at
                // (mid.X - 1, mid.Y), where 0 selects -140 and anything else +140.
                int rel = G2.relAPI(new XAR2D(printingData.FloorAreaInfo.FloorCoordinate), G2.xy(mid.X, mid.Y - 1), ref relIdx1, ref relIdx2);
                if (rel == 0)
                {
                    G2.offPP(startIn, endIn, 140, out V2D off1, out V2D off2);
                    surfaceLine.p1 = off1;
                    surfaceLine.p2 = off2;
                }
                else if (rel == 2)
                {
                    G2.offPP(startIn, endIn, -140, out V2D off1, out V2D off2);
                    surfaceLine.p1 = off1;
                    surfaceLine.p2 = off2;
                }
                else if (G2.relAPI(new XAR2D(printingData.FloorAreaInfo.FloorCoordinate), G2.xy(mid.X - 1, mid.Y), ref relIdx1, ref relIdx2) == 0)
                {
                    G2.offPP(startIn, endIn, -140, out V2D off1, out V2D off2);
                    surfaceLine.p1 = off1;
                    surfaceLine.p2 = off2;
                }
                else
                {
                    G2.offPP(startIn, endIn, 140, out V2D off1, out V2D off2);
                    surfaceLine.p1 = off1;
                    surfaceLine.p2 = off2;
                }

                // Same pillar lookup as in the plain-wall loop, but matched against the ends of
                // the base wall.
                V2D[] pointArray1 = null;
                V2D[] pointArray2 = null;

                foreach (var pair in pillars)
                {
                    if (pointArray1 is null && G2.ppd(start, pair.Item1) < 0.1)
                    {
                        pointArray1 = pair.Item2;
                    }

                    if (pointArray2 is null && G2.ppd(end, pair.Item1) < 0.1)
                    {
                        pointArray2 = pair.Item2;
                    }

                    if (pointArray1 != null && pointArray2 != null)
                    {
                        break;
                    }
                }

                {

                    Line lineA = new Line();
                    lineA.p1 = sideA1 * PrintingScale;
                    lineA.p2 = sideA2 * PrintingScale;
                    lines.Add(lineA);

                    Line lineB = new Line();
                    lineB.p1 = sideB1 * PrintingScale;
                    lineB.p2 = sideB2 * PrintingScale;
                    lines.Add(lineB);

                    // The caps are built exactly as for plain walls: pillar segments from
                    // G2.LoutArea when a pillar matches, otherwise a straight closing line.
                    if (pointArray1 != null)
                    {
                        ZPP startEdge = new ZPP(sideA1, sideB1);
                        List<ZPP> startSegs = new List<ZPP>();
                        G2.LoutArea(startEdge, new XV2D(pointArray1, 4), startSegs, 1);

                        foreach (var seg in startSegs)
                        {
                            Line l = new Line();
                            l.p1 = seg.p1 * PrintingScale;
                            l.p2 = seg.p2 * PrintingScale;
                            lines.Add(l);
                        }
                    }
                    else
                    {
                        Line l = new Line();
                        l.p1 = sideA1 * PrintingScale;
                        l.p2 = sideB1 * PrintingScale;
                        lines.Add(l);
                    }

                    if (pointArray2 != null)
                    {
                        ZPP endEdge = new ZPP(sideA2, sideB2);
                        List<ZPP> endSegs = new List<ZPP>();
                        G2.LoutArea(endEdge, new XV2D(pointArray2, 4), endSegs, 1);

                        foreach (var seg in endSegs)
                        {
                            Line l = new Line();
                            l.p1 = seg.p1 * PrintingScale;
                            l.p2 = seg.p2 * PrintingScale;
                            lines.Add(l);
                        }
                    }
                    else
                    {
                        Line l = new Line();
                        l.p1 = sideA2 * PrintingScale;
                        l.p2 = sideB2 * PrintingScale;
                        lines.Add(l);
                    }

                    // The reduction flag is chosen by floor: FloorNumber 1 reads the _1F flag, and
                    // any other floor number reads the _2F flag. When the flag is set, the label
                    // is prefixed with 低.
                    var lowMark = (printingData.FloorNumber == 1 ? bearingWall.AlpNZXWallMultiplierReductionFlg_1F : bearingWall.AlpNZXWallMultiplierReductionFlg_2F ) ? "低" : "";
                    // With ReduceMagnification the label shows FullMagnification followed by
                    // Magnification in parentheses, with a trailing space: 2.5 and 2 give "2.5(2)
                    // ". Otherwise only Magnification appears, and 2.0 formats as "2" under 0.#.
                    var label = lowMark + (bearingWall.ReduceMagnification ? string.Format("{0:0.#}({1:0.#}) ", bearingWall.FullMagnification, bearingWall.Magnification) : string.Format("{0:0.#}", bearingWall.Magnification));

                    // The label is offset along dir by -50 per character, so the seven-character
                    // "2.5(2) " moves 350, and then by -100 along G2.ccw(dir). Its angle comes
                    // from G2.radFromX(start, end), converted with G2.rad2deg.
                    V2D labelPos = G2.pvt(G2.pvt(mid, dir, -100 * label.Length / 2), G2.ccw(dir), -100);
                    Text text = new Text();
                    {
                        text.pc = labelPos * PrintingScale;
                        text.h = (float)(FontSize * PrintingScale);
                        text.w = (float)(FontSize * PrintingScale);
                        double rad = G2.radFromX(start, end);
                        text.deg = G2.rad2deg(rad);
                        text.str = label;
                        texts.Add(text);
                    }

                    // A SurfaceMaterialMagnification of 0.1 or below draws no surface line,
                    // although the line was still computed above.
                    if (bearingWall.SurfaceMaterialMagnification > 0.1)
                    {
                        Line line = new Line();
                        {
                            line.p1 = surfaceLine.p1 * PrintingScale;
                            line.p2 = surfaceLine.p2 * PrintingScale;
                            lines.Add(line);
                        }
                    }

                    // Any Item1 value other than CheckArrowType.None draws a figure; the specific
                    // value is not distinguished here. Where the figure goes and which way it
                    // faces depend on the two relAPI probes, and their branches are tried in
                    // order, so _2In is tested before _3In.
                    if (bearingWall.alpNZX.Item1 != CheckArrowType.None) //左右チェック矢印
                    {
                        // Fresh nullable indices are passed by reference; only the returned probe
                        // values drive the branches.
                        var idx1 = new int?(0);
                        var idx2 = new int?(0);
                        var _2In = G2.relAPI(new XAR2D(printingData.FloorAreaInfo.FloorCoordinate), G2.xy(mid.X - 1, mid.Y), ref idx1, ref idx2);//壁の左は平面図の四角の中
                        var _3In = G2.relAPI(new XAR2D(printingData.FloorAreaInfo.FloorCoordinate), G2.xy(mid.X, mid.Y - 1), ref idx1, ref idx2);//壁の下は平面図の四角の中

                        //両方とも領域内
                        if (_2In == 0 && _3In == 0)
                        {
                            // When both probes return 0, the orientation of surfaceLine decides.
                            // If both ends share X within 0.1, the figure is placed to the side at
                            // mid.X + 150; otherwise it is placed at mid.Y - 150.
                            if ( Math.Abs(surfaceLine.p1.X - surfaceLine.p2.X) < 0.1 )//左右方向
                            {
                                // Three segments form a closed figure. The first is a 300-long
                                // edge through basePt from Y - 150 to Y + 150, the second runs to
                                // (X + 100, Y - 150), and the third returns to the start. With mid
                                // at (1000, 0) the corners are (1150, -150), (1150, 150) and
                                // (1250, -150).
                                V2D basePt = G2.xy(mid.X + 150, mid.Y);
                                Line l1 = new Line();
                                {
                                    l1.p1 = G2.xy(basePt.X, basePt.Y - 150) * PrintingScale;
                                    l1.p2 = G2.xy(basePt.X, basePt.Y + 150) * PrintingScale;
                                    lines.Add(l1);
                                }
                                Line l2 = new Line();
                                {
                                    l2.p1 = G2.xy(basePt.X, basePt.Y + 150) * PrintingScale;
                                    l2.p2 = G2.xy(basePt.X + 100, basePt.Y - 150) * PrintingScale;
                                    lines.Add(l2);
                                }
                                Line l3 = new Line();
                                {
                                    l3.p1 = G2.xy(basePt.X + 100, basePt.Y - 150) * PrintingScale;
                                    l3.p2 = G2.xy(basePt.X, basePt.Y - 150) * PrintingScale;
                                    lines.Add(l3);
                                }
                            }
                            else
                            {
                                // The horizontal counterpart: basePt sits 150 below mid in Y, the
                                // figure spans X ± 150, and its third corner is at (X - 150, Y -
                                // 100).
                                V2D basePt = G2.xy(mid.X, mid.Y - 150);
                                Line l1 = new Line();
                                {
                                    l1.p1 = G2.xy(basePt.X + 150, basePt.Y) * PrintingScale;
                                    l1.p2 = G2.xy(basePt.X - 150, basePt.Y) * PrintingScale;
                                    lines.Add(l1);
                                }
                                Line l2 = new Line();
                                {
                                    l2.p1 = G2.xy(basePt.X - 150, basePt.Y) * PrintingScale;
                                    l2.p2 = G2.xy(basePt.X - 150, basePt.Y - 100) * PrintingScale;
                                    lines.Add(l2);
                                }
                                Line l3 = new Line();
                                {
                                    l3.p1 = G2.xy(basePt.X - 150, basePt.Y - 100) * PrintingScale;
                                    l3.p2 = G2.xy(basePt.X + 150, basePt.Y) * PrintingScale;
                                    lines.Add(l3);
                                }
                            }
                        }
                        else if (_2In == 0)
                        {
                            //左は領域内で、右は領域外
                            V2D basePt = G2.xy(mid.X - 150, mid.Y);
                            // Mirror of the mid.X + 150 figure: basePt sits at mid.X - 150, and
                            // the third corner is at (X - 100, Y - 150).
                            Line l1 = new Line();
                            {
                                l1.p1 = G2.xy(basePt.X, basePt.Y + 150) * PrintingScale;
                                l1.p2 = G2.xy(basePt.X, basePt.Y - 150) * PrintingScale;
                                lines.Add(l1);
                            }
                            Line l2 = new Line();
                            {
                                l2.p1 = G2.xy(basePt.X, basePt.Y - 150) * PrintingScale;
                                l2.p2 = G2.xy(basePt.X - 100, basePt.Y - 150) * PrintingScale;
                                lines.Add(l2);
                            }
                            Line l3 = new Line();
                            {
                                l3.p1 = G2.xy(basePt.X - 100, basePt.Y - 150) * PrintingScale;
                                l3.p2 = G2.xy(basePt.X, basePt.Y + 150) * PrintingScale;
                                lines.Add(l3);
                            }
                        }
                        else if (_2In == 2)
                        {
                            //左は領域外で、右は領域内
                            V2D basePt = G2.xy(mid.X + 150, mid.Y);
                            // A _2In of 2 draws the same figure as the both-zero case when
                            // surfaceLine has matching X values.
                            Line l1 = new Line();
                            {
                                l1.p1 = G2.xy(basePt.X, basePt.Y - 150) * PrintingScale;
                                l1.p2 = G2.xy(basePt.X, basePt.Y + 150) * PrintingScale;
                                lines.Add(l1);
                            }
                            Line l2 = new Line();
                            {
                                l2.p1 = G2.xy(basePt.X, basePt.Y + 150) * PrintingScale;
                                l2.p2 = G2.xy(basePt.X + 100, basePt.Y - 150) * PrintingScale;
                                lines.Add(l2);
                            }
                            Line l3 = new Line();
                            {
                                l3.p1 = G2.xy(basePt.X + 100, basePt.Y - 150) * PrintingScale;
                                l3.p2 = G2.xy(basePt.X, basePt.Y - 150) * PrintingScale;
                                lines.Add(l3);
                            }
                        }
                        else if (_3In == 0) //下が領域内
                        {
                            // Reached only when _2In is neither 0 nor 2; it draws the same figure
                            // as the both-zero case when surfaceLine X values differ.
                            V2D basePt = G2.xy(mid.X, mid.Y - 150);
                            Line l1 = new Line();
                            {
                                l1.p1 = G2.xy(basePt.X + 150, basePt.Y) * PrintingScale;
                                l1.p2 = G2.xy(basePt.X - 150, basePt.Y) * PrintingScale;
                                lines.Add(l1);
                            }
                            Line l2 = new Line();
                            {
                                l2.p1 = G2.xy(basePt.X - 150, basePt.Y) * PrintingScale;
                                l2.p2 = G2.xy(basePt.X - 150, basePt.Y - 100) * PrintingScale;
                                lines.Add(l2);
                            }
                            Line l3 = new Line();
                            {
                                l3.p1 = G2.xy(basePt.X - 150, basePt.Y - 100) * PrintingScale;
                                l3.p2 = G2.xy(basePt.X + 150, basePt.Y) * PrintingScale;
                                lines.Add(l3);
                            }
                        }
                        else if (_3In == 2)
                        {
                            // Figure at mid.Y + 150 spanning X ± 150, with its third corner at (X
                            // - 150, Y + 100). If _3In is also neither 0 nor 2, no Item1 figure is
                            // added.
                            V2D basePt = G2.xy(mid.X, mid.Y + 150);
                            Line l1 = new Line();
                            {
                                l1.p1 = G2.xy(basePt.X - 150, basePt.Y) * PrintingScale;
                                l1.p2 = G2.xy(basePt.X + 150, basePt.Y) * PrintingScale;
                                lines.Add(l1);
                            }
                            Line l2 = new Line();
                            {
                                l2.p1 = G2.xy(basePt.X + 150, basePt.Y) * PrintingScale;
                                l2.p2 = G2.xy(basePt.X - 150, basePt.Y + 100) * PrintingScale;
                                lines.Add(l2);
                            }
                            Line l3 = new Line();
                            {
                                l3.p1 = G2.xy(basePt.X - 150, basePt.Y + 100) * PrintingScale;
                                l3.p2 = G2.xy(basePt.X - 150, basePt.Y) * PrintingScale;
                                lines.Add(l3);
                            }
                        }
                    }

                    // Item2 uses the same probes and the same branch order as Item1, but each
                    // figure moves its short corner to the other end. For example, the mid.X + 150
                    // figure has its third corner at (X + 100, Y + 150) instead of (X + 100, Y -
                    // 150). When both items are set, both figures are added.
                    if (bearingWall.alpNZX.Item2 != CheckArrowType.None) //上下チェック矢印
                    {
                        var idx1 = new int?(0);
                        var idx2 = new int?(0);
                        var _2In = G2.relAPI(new XAR2D(printingData.FloorAreaInfo.FloorCoordinate), G2.xy(mid.X - 1, mid.Y), ref idx1, ref idx2);
                        var _3In = G2.relAPI(new XAR2D(printingData.FloorAreaInfo.FloorCoordinate), G2.xy(mid.X, mid.Y - 1), ref idx1, ref idx2);

                        //両方領域の中
                        if (_2In == 0 && _3In == 0)
                        {
                            if ( Math.Abs(surfaceLine.p1.X - surfaceLine.p2.X) < 0.1 )//左右方向
                            {
                                V2D basePt = G2.xy(mid.X + 150, mid.Y);
                                Line l1 = new Line();
                                {
                                    l1.p1 = G2.xy(basePt.X, basePt.Y - 150) * PrintingScale;
                                    l1.p2 = G2.xy(basePt.X, basePt.Y + 150) * PrintingScale;
                                    lines.Add(l1);
                                }
                                Line l2 = new Line();
                                {
                                    l2.p1 = G2.xy(basePt.X, basePt.Y + 150) * PrintingScale;
                                    l2.p2 = G2.xy(basePt.X + 100, basePt.Y + 150) * PrintingScale;
                                    lines.Add(l2);
                                }
                                Line l3 = new Line();
                                {
                                    l3.p1 = G2.xy(basePt.X + 100, basePt.Y + 150) * PrintingScale;
                                    l3.p2 = G2.xy(basePt.X, basePt.Y - 150) * PrintingScale;
                                    lines.Add(l3);
                                }
                            }
                            else
                            {
                                // Figure at mid.Y - 150 with its third corner at (X + 150, Y -
                                // 100), the reverse of the Item1 version.
                                V2D basePt = G2.xy(mid.X, mid.Y - 150);
                                Line l1 = new Line();
                                {
                                    l1.p1 = G2.xy(basePt.X - 150, basePt.Y) * PrintingScale;
                                    l1.p2 = G2.xy(basePt.X + 150, basePt.Y) * PrintingScale;
                                    lines.Add(l1);
                                }
                                Line l2 = new Line();
                                {
                                    l2.p1 = G2.xy(basePt.X + 150, basePt.Y) * PrintingScale;
                                    l2.p2 = G2.xy(basePt.X + 150, basePt.Y - 100) * PrintingScale;
                                    lines.Add(l2);
                                }
                                Line l3 = new Line();
                                {
                                    l3.p1 = G2.xy(basePt.X + 150, basePt.Y - 100) * PrintingScale;
                                    l3.p2 = G2.xy(basePt.X - 150, basePt.Y) * PrintingScale;
                                    lines.Add(l3);
                                }
                            }
                        }
                        else if (_2In == 0) //左が領域内
                        {
                            // Figure at mid.X - 150 with its third corner at (X - 100, Y + 150).
                            V2D basePt = G2.xy(mid.X - 150, mid.Y);
                            Line l1 = new Line();
                            {
                                l1.p1 = G2.xy(basePt.X, basePt.Y - 150) * PrintingScale;
                                l1.p2 = G2.xy(basePt.X, basePt.Y + 150) * PrintingScale;
                                lines.Add(l1);
                            }
                            Line l2 = new Line();
                            {
                                l2.p1 = G2.xy(basePt.X, basePt.Y + 150) * PrintingScale;
                                l2.p2 = G2.xy(basePt.X - 100, basePt.Y + 150) * PrintingScale;
                                lines.Add(l2);
                            }
                            Line l3 = new Line();
                            {
                                l3.p1 = G2.xy(basePt.X - 100, basePt.Y + 150) * PrintingScale;
                                l3.p2 = G2.xy(basePt.X, basePt.Y - 150) * PrintingScale;
                                lines.Add(l3);
                            }
                        }
                        else if (_2In == 2)
                        {
                            // Same figure as the Item2 both-zero case with matching surfaceLine X
                            // values.
                            V2D basePt = G2.xy(mid.X + 150, mid.Y);
                            Line l1 = new Line();
                            {
                                l1.p1 = G2.xy(basePt.X, basePt.Y - 150) * PrintingScale;
                                l1.p2 = G2.xy(basePt.X, basePt.Y + 150) * PrintingScale;
                                lines.Add(l1);
                            }
                            Line l2 = new Line();
                            {
                                l2.p1 = G2.xy(basePt.X, basePt.Y + 150) * PrintingScale;
                                l2.p2 = G2.xy(basePt.X + 100, basePt.Y + 150) * PrintingScale;
                                lines.Add(l2);
                            }
                            Line l3 = new Line();
                            {
                                l3.p1 = G2.xy(basePt.X + 100, basePt.Y + 150) * PrintingScale;
                                l3.p2 = G2.xy(basePt.X, basePt.Y - 150) * PrintingScale;
                                lines.Add(l3);
                            }
                        }
                        else if (_3In == 0)
                        {
                            //下が領域内
                            V2D basePt = G2.xy(mid.X, mid.Y - 150);
                            // Same figure as the Item2 both-zero case with differing surfaceLine X
                            // values.
                            Line l1 = new Line();
                            {
                                l1.p1 = G2.xy(basePt.X - 150, basePt.Y) * PrintingScale;
                                l1.p2 = G2.xy(basePt.X + 150, basePt.Y) * PrintingScale;
                                lines.Add(l1);
                            }
                            Line l2 = new Line();
                            {
                                l2.p1 = G2.xy(basePt.X + 150, basePt.Y) * PrintingScale;
                                l2.p2 = G2.xy(basePt.X + 150, basePt.Y - 100) * PrintingScale;
                                lines.Add(l2);
                            }
                            Line l3 = new Line();
                            {
                                l3.p1 = G2.xy(basePt.X + 150, basePt.Y - 100) * PrintingScale;
                                l3.p2 = G2.xy(basePt.X - 150, basePt.Y) * PrintingScale;
                                lines.Add(l3);
                            }

                        }
                        else if (_3In == 2)
                        {
                            // Figure at mid.Y + 150; unlike the Item1 version, its third corner is
                            // (X + 150, Y + 100).
                            V2D basePt = G2.xy(mid.X, mid.Y + 150);
                            Line l1 = new Line();
                            {
                                l1.p1 = G2.xy(basePt.X - 150, basePt.Y) * PrintingScale;
                                l1.p2 = G2.xy(basePt.X + 150, basePt.Y) * PrintingScale;
                                lines.Add(l1);
                            }
                            Line l2 = new Line();
                            {
                                l2.p1 = G2.xy(basePt.X + 150, basePt.Y) * PrintingScale;
                                l2.p2 = G2.xy(basePt.X + 150, basePt.Y + 100) * PrintingScale;
                                lines.Add(l2);
                            }
                            Line l3 = new Line();
                            {
                                l3.p1 = G2.xy(basePt.X + 150, basePt.Y + 100) * PrintingScale;
                                l3.p2 = G2.xy(basePt.X - 150, basePt.Y) * PrintingScale;
                                lines.Add(l3);
                            }
                        }
                    }
                }
            }
			
			// 通りグリッド(X方向)
			foreach (var gridPos in printingData.GridPosX)
			{
				// Each X grid entry carries a coordinate in Item1 and a label in Item2. The anchor
				// is (Item1, -1500) before scaling.
				V2D p = G2.xy(gridPos.Item1, -1500);

				// A grid entry is labelled only if some pillar passes the G2.pvpd test against the
				// anchor and G2.xy(0, 1) within 0.1. The break limits each entry to one text and
				// one line, however many pillars match.
				foreach (var pdata in printingData.PillarList)
				{
					if (Math.Abs(G2.pvpd(p, G2.xy(0, 1), pdata.Position)) < 0.1)
					{
						var text = new Text();
						text.pc = p * PrintingScale;
						text.h = (float)(FontSize * PrintingScale);
						text.w = (float)(FontSize * PrintingScale);
						// deg 90 applies to the X-grid labels only; the Y-grid labels below leave
						// deg unset.
						text.deg = 90;
						text.str = gridPos.Item2;
						texts.Add(text);

						// Line from the label anchor to (Item1, -200) with penStyle 6, a value set
						// only on these grid lines.
						var line = new Line();
						line.p1 = p * PrintingScale;
						line.p2 = G2.xy(gridPos.Item1, -200) * PrintingScale;
						line.penStyle = 6;
						lines.Add(line);
						break;
					}
				}
			}

			// 通りグリッド(Y方向)
			foreach (var gridPos in printingData.GridPosY)
			{
				// The Y grid mirrors the X grid: the anchor is (-1500, Item1), the test uses
				// G2.xy(1, 0), and the line ends at (-200, Item1).
				V2D p = G2.xy(-1500, gridPos.Item1);

				foreach (var pdata in printingData.PillarList)
				{
					if (Math.Abs(G2.pvpd(p, G2.xy(1, 0), pdata.Position)) < 0.1)
					{
						var text = new Text();
						text.pc = p * PrintingScale;
						text.h = (float)(FontSize * PrintingScale);
						text.w = (float)(FontSize * PrintingScale);
						text.str = gridPos.Item2;
						texts.Add(text);

						var line = new Line();
						line.p1 = p * PrintingScale;
						line.p2 = G2.xy(-200, gridPos.Item1) * PrintingScale;
						line.penStyle = 6;
						lines.Add(line);
						break;
					}
				}
			}

			// 重心・剛心
			{
				// All three circles take CenterGravity for pc. Their radii are a fixed 100, then
				// Radius15 and Radius30, each scaled; at the default scale a Radius30 of 3000
				// gives r 30.
				var indicate = new Circle();
				indicate.pc = printingData.Eccentricity.CenterGravity * PrintingScale;
				indicate.r = (float)(100 * PrintingScale);
				circles.Add(indicate);
			}
			{
				var indicate = new Circle();
				indicate.pc = printingData.Eccentricity.CenterGravity * PrintingScale;
				indicate.r = (float)(printingData.Eccentricity.Radius15 * PrintingScale);
				circles.Add(indicate);
			}
			{
				var indicate = new Circle();
				indicate.pc = printingData.Eccentricity.CenterGravity * PrintingScale;
				indicate.r = (float)(printingData.Eccentricity.Radius30 * PrintingScale);
				circles.Add(indicate);
			}

			{
				// CenterRigidity gets two lines instead of a circle. Each line comes from G2.pvd
				// with 100 along a direction and along its negation: (-1, 1) with (1, -1), and (1,
				// 1) with (-1, -1).
				var indicate = new Line();
				indicate.p1 = G2.pvd(printingData.Eccentricity.CenterRigidity, G2.xy(-1, 1), 100) * PrintingScale;
				indicate.p2 = G2.pvd(printingData.Eccentricity.CenterRigidity, G2.xy(1, -1), 100) * PrintingScale;
				lines.Add(indicate);
			}

			{
				var indicate = new Line();
				indicate.p1 = G2.pvd(printingData.Eccentricity.CenterRigidity, G2.xy(1, 1), 100) * PrintingScale;
				indicate.p2 = G2.pvd(printingData.Eccentricity.CenterRigidity, G2.xy(-1, -1), 100) * PrintingScale;
				lines.Add(indicate);
			}


			{
				// Only Item2, Item4, Item6 and Rest.Item1 of QuarterLineCoordinate are drawn, each
				// from element [0] to element [1] with penStyle 3. Each of those arrays must hold
				// at least two points. Item1, Item3, Item5 and Item7 are used only as dimension
				// references below.
				var indicate = new Line();
				indicate.penStyle = 3;
				indicate.p1 = printingData.QuarterLineCoordinate.Item2[0] * PrintingScale;
				indicate.p2 = printingData.QuarterLineCoordinate.Item2[1] * PrintingScale;
				lines.Add(indicate);
			}
			{
				var indicate = new Line();
				indicate.penStyle = 3;
				indicate.p1 = printingData.QuarterLineCoordinate.Item4[0] * PrintingScale;
				indicate.p2 = printingData.QuarterLineCoordinate.Item4[1] * PrintingScale;
				lines.Add(indicate);
			}
			{
				var indicate = new Line();
				indicate.penStyle = 3;
				indicate.p1 = printingData.QuarterLineCoordinate.Item6[0] * PrintingScale;
				indicate.p2 = printingData.QuarterLineCoordinate.Item6[1] * PrintingScale;
				lines.Add(indicate);
			}
			{
				var indicate = new Line();
				indicate.penStyle = 3;
				indicate.p1 = printingData.QuarterLineCoordinate.Rest.Item1[0] * PrintingScale;
				indicate.p2 = printingData.QuarterLineCoordinate.Rest.Item1[1] * PrintingScale;
				lines.Add(indicate);
			}

			// 数字表示
			var A5_x = printingData.QuarterLineCoordinate.Item5[0].X;
			// The dimension row sits at Item1[0].Y + 2000, with stops at the [0].X of Item5,
			// Item6, Rest.Item1 and Item7, in that order.
			var B1_y = printingData.QuarterLineCoordinate.Item1[0].Y;
			var A5_B1 = G2.xy(A5_x, B1_y + 2000);

			var A6_x = printingData.QuarterLineCoordinate.Item6[0].X;
			var A6_B1 = G2.xy(A6_x, B1_y + 2000);

			var C1_x = printingData.QuarterLineCoordinate.Rest.Item1[0].X;
			var C1_B1 = G2.xy(C1_x, B1_y + 2000);

			var A7_x = printingData.QuarterLineCoordinate.Item7[0].X;
			var A7_B1 = G2.xy(A7_x, B1_y + 2000);

			// The dimension column sits at Item7[0].X + 2000, with stops at the [0].Y of Item1,
			// Item2, Item4 and Item3, in that order.
			var Bx_A1 = G2.xy(A7_x + 2000, B1_y);

			var By_y = printingData.QuarterLineCoordinate.Item2[0].Y;
			var By_A1 = G2.xy(A7_x + 2000, By_y);

			var Bz_y = printingData.QuarterLineCoordinate.Item4[0].Y;
			var Bz_A1 = G2.xy(A7_x + 2000, Bz_y);

			var Bz2_y = printingData.QuarterLineCoordinate.Item3[0].Y;
			var Bz2_A1 = G2.xy(A7_x + 2000, Bz2_y);

			{
				// Each distance is measured between the [0] points of the items named in the call,
				// not between the row or column stops. For example, A6C measures Item7 to
				// Rest.Item1, and A5C measures Item6 to Rest.Item1.
				var A5A6 = G2.ppd(printingData.QuarterLineCoordinate.Item5[0], printingData.QuarterLineCoordinate.Item6[0]);
				var A6C = G2.ppd(printingData.QuarterLineCoordinate.Item7[0], printingData.QuarterLineCoordinate.Rest.Item1[0]);
				var A5C = G2.ppd(printingData.QuarterLineCoordinate.Item6[0], printingData.QuarterLineCoordinate.Rest.Item1[0]);
				var A5A = G2.ppd(printingData.QuarterLineCoordinate.Item5[0], printingData.QuarterLineCoordinate.Item7[0]);
				var A1A2 = G2.ppd(printingData.QuarterLineCoordinate.Item1[0], printingData.QuarterLineCoordinate.Item2[0]);
				var B1B2 = G2.ppd(printingData.QuarterLineCoordinate.Item3[0], printingData.QuarterLineCoordinate.Item4[0]);
				var A2B2 = G2.ppd(printingData.QuarterLineCoordinate.Item2[0], printingData.QuarterLineCoordinate.Item4[0]);
				var A1B1 = G2.ppd(printingData.QuarterLineCoordinate.Item1[0], printingData.QuarterLineCoordinate.Item3[0]);
				// Under the current culture, #,##0.# groups thousands and keeps at most one
				// decimal: 1820 becomes 1,820 and 910.54 becomes 910.5. The five-character 1,820
				// is then offset 250 along G2.xy(-1, 0).
				string a1 = String.Format("{0:#,##0.#}", A5A6);
				var text = new Text();
				{
					text.pc = G2.pvt(G2.ppm(A5_B1, A6_B1), G2.xy(-1, 0), 100 * a1.Length / 2) * PrintingScale;
					text.h = (float)(FontSize * PrintingScale);
					text.w = (float)(FontSize * PrintingScale);
					text.str = a1;
					texts.Add(text);
				}

				// A5C is written between the Item6 and Rest.Item1 stops.
				string a2 = String.Format("{0:#,##0.#}", A5C);
				var text3 = new Text();
				{
					text3.pc = G2.pvt(G2.ppm(A6_B1, C1_B1), G2.xy(-1, 0), 100 * a2.Length / 2) * PrintingScale;
					text3.h = (float)(FontSize * PrintingScale);
					text3.w = (float)(FontSize * PrintingScale);
					text3.str = a2;
					texts.Add(text3);
				}

				// A6C is written between the Rest.Item1 and Item7 stops.
				string a3 = String.Format("{0:#,##0.#}", A6C);
				var text2 = new Text();
				{
					text2.pc = G2.pvt(G2.ppm(C1_B1, A7_B1), G2.xy(-1, 0), 100 * a3.Length / 2) * PrintingScale;
					text2.h = (float)(FontSize * PrintingScale);
					text2.w = (float)(FontSize * PrintingScale);
					text2.str = a3;
					texts.Add(text2);
				}

				// The overall Item5 to Item7 distance uses the same row plus an extra 500 along
				// G2.xy(0, 1), the offset shared by the second row baseline below.
				string a4 = String.Format("{0:#,##0.#}", A5A);
				var text50 = new Text();
				{
					text50.pc = G2.pvt(G2.pvt(G2.ppm(A5_B1, A7_B1), G2.xy(0, 1), 500), G2.xy(-1, 0), 100 * a4.Length / 2) * PrintingScale;
					text50.h = (float)(FontSize * PrintingScale);
					text50.w = (float)(FontSize * PrintingScale);
					text50.str = a4;
					texts.Add(text50);
				}

				string a5 = String.Format("{0:#,##0.#}", A1A2);
				var text4 = new Text();
				{
					// Column texts use deg 90 and are offset by 50 per character along G2.xy(0,
					// -1) instead of along X.
					text4.pc = G2.pvt(G2.ppm(Bx_A1, By_A1), G2.xy(0, -1), 100 * a5.Length / 2) * PrintingScale;
					text4.h = (float)(FontSize * PrintingScale);
					text4.w = (float)(FontSize * PrintingScale);
					text4.deg = 90;
					text4.str = a5;
					texts.Add(text4);
				}

				string a6 = String.Format("{0:#,##0.#}", A2B2);
				var text5 = new Text();
				{
					text5.pc = G2.pvt(G2.ppm(By_A1, Bz_A1), G2.xy(0, -1), 100 * a6.Length / 2) * PrintingScale;
					text5.h = (float)(FontSize * PrintingScale);
					text5.w = (float)(FontSize * PrintingScale);
					text5.deg = 90;
					text5.str = a6;
					texts.Add(text5);
				}

				string a7 = String.Format("{0:#,##0.#}", B1B2);
				var text6 = new Text();
				{
					// B1B2, from Item3 to Item4, is written between the Item4 and Item3 column
					// stops.
					text6.pc = G2.pvt(G2.ppm(Bz_A1, Bz2_A1), G2.xy(0, -1), 100 * a7.Length / 2) * PrintingScale;
					text6.h = (float)(FontSize * PrintingScale);
					text6.w = (float)(FontSize * PrintingScale);
					text6.deg = 90;
					text6.str = a7;
					texts.Add(text6);
				}

				string a8 = String.Format("{0:#,##0.#}", A1B1);
				var text7 = new Text();
				{
					// The overall Item1 to Item3 distance is offset 500 along G2.xy(1, 0),
					// matching the second column baseline.
					text7.pc = G2.pvt(G2.pvt(G2.ppm(Bx_A1, Bz2_A1), G2.xy(1, 0), 500), G2.xy(0, -1), 100 * a8.Length / 2) * PrintingScale;
					text7.h = (float)(FontSize * PrintingScale);
					text7.w = (float)(FontSize * PrintingScale);
					text7.deg = 90;
					text7.str = a8;
					texts.Add(text7);
				}
			}

			{
				var line = new Line();
				// At the row stops, the two outer stops (Item5 and Item7) use 520 along both
				// G2.xy(0, 1) and G2.xy(0, -1). The inner stops use 20 and 520. The value 520 is
				// the 500 of the total line plus the 20 margin used throughout.
				line.p1 = G2.pvt(A5_B1, G2.xy(0, 1), 520) * PrintingScale;
				line.p2 = G2.pvt(A5_B1, G2.xy(0, -1), 520) * PrintingScale;
				lines.Add(line);
			}
			{
				var line = new Line();
				line.p1 = G2.pvt(A6_B1, G2.xy(0, 1), 20) * PrintingScale;
				line.p2 = G2.pvt(A6_B1, G2.xy(0, -1), 520) * PrintingScale;
				lines.Add(line);
			}
			{
				var line = new Line();
				line.p1 = G2.pvt(C1_B1, G2.xy(0, 1), 20) * PrintingScale;
				line.p2 = G2.pvt(C1_B1, G2.xy(0, -1), 520) * PrintingScale;
				lines.Add(line);
			}
			{
				var line = new Line();
				line.p1 = G2.pvt(A7_B1, G2.xy(0, 1), 520) * PrintingScale;
				line.p2 = G2.pvt(A7_B1, G2.xy(0, -1), 520) * PrintingScale;
				lines.Add(line);
			}

			{
				var line = new Line();
				// Row baseline from the Item5 stop to the Item7 stop, each end offset 20 outward
				// along G2.xy(-1, 0) and G2.xy(1, 0).
				line.p1 = G2.pvt(A5_B1, G2.xy(-1, 0), 20) * PrintingScale;
				line.p2 = G2.pvt(A7_B1, G2.xy(1, 0), 20) * PrintingScale;
				lines.Add(line);
			}

			{
				var line = new Line();
				// Second row baseline, taken 500 along G2.xy(0, 1) from the stops.
				line.p1 = G2.pvt(G2.pvt(A5_B1, G2.xy(0, 1), 500), G2.xy(-1, 0), 20) * PrintingScale;
				line.p2 = G2.pvt(G2.pvt(A7_B1, G2.xy(0, 1), 500), G2.xy(1, 0), 20) * PrintingScale;
				lines.Add(line);
			}


			{
				var line = new Line();
				// Column ticks repeat the row pattern with the axes swapped: the outer stops Item1
				// and Item3 get 520 both ways, and the inner stops get 20 and 520.
				line.p1 = G2.pvt(Bx_A1, G2.xy(1, 0), 520) * PrintingScale;
				line.p2 = G2.pvt(Bx_A1, G2.xy(-1, 0), 520) * PrintingScale;
				lines.Add(line);
			}
			{
				var line = new Line();
				line.p1 = G2.pvt(By_A1, G2.xy(1, 0), 20) * PrintingScale;
				line.p2 = G2.pvt(By_A1, G2.xy(-1, 0), 520) * PrintingScale;
				lines.Add(line);
			}
			{
				var line = new Line();
				line.p1 = G2.pvt(Bz_A1, G2.xy(1, 0), 20) * PrintingScale;
				line.p2 = G2.pvt(Bz_A1, G2.xy(-1, 0), 520) * PrintingScale;
				lines.Add(line);
			}
			{
				var line = new Line();
				line.p1 = G2.pvt(Bz2_A1, G2.xy(1, 0), 520) * PrintingScale;
				line.p2 = G2.pvt(Bz2_A1, G2.xy(-1, 0), 520) * PrintingScale;
				lines.Add(line);
			}

			{
				var line = new Line();
				// Column baseline from the Item1 stop to the Item3 stop, with 20 beyond each end.
				line.p1 = G2.pvt(Bx_A1, G2.xy(0, 1), 20) * PrintingScale;
				line.p2 = G2.pvt(Bz2_A1, G2.xy(0, -1), 20) * PrintingScale;
				lines.Add(line);
			}

			{
				var line = new Line();
				// Second column baseline, taken 500 along G2.xy(1, 0) from the stops.
				line.p1 = G2.pvt(G2.pvt(Bx_A1, G2.xy(1, 0), 500), G2.xy(0, 1), 20) * PrintingScale;
				line.p2 = G2.pvt(G2.pvt(Bz2_A1, G2.xy(1, 0), 500), G2.xy(0, -1), 20) * PrintingScale;
				lines.Add(line);
			}

			// The lists become arrays only here, after every primitive has been scaled. If any
			// earlier step throws, the backing fields are never assigned.
			Lines_ = lines.ToArray();
			Arcs_ = arcs.ToArray();
			Circles_ = circles.ToArray();
			Texts_ = texts.ToArray();
			Points_ = points.ToArray();
		}

	}
}
