/*
 * Prepares the data for one floor of a wall-amount basis diagram. PrintingCalculation resets the
 * two label counters and, for floor 2, first runs MakePrintingData for floor 1 and discards the
 * result, so that second-floor labels continue after the first floor's. MakePrintingData derives
 * eight guide lines and four cut positions per axis from the quarter-balance coordinates. It then
 * splits the floor outline and each counted loft outline along those cuts with G2, labels every
 * piece and groups the pieces into 3 by 3 lists. Outlines, atria, lofts and pillars come from
 * PrintingInterface.Wallamount, while the quarter-balance coordinates come from the wallamount
 * argument.
 */
using System.Linq;
using System.Collections.Generic;

using CG;
using jalronix;

namespace WallamountCalc.Printing.WallamountBasisDiagram
{
    public class PrintingMain<T>
    {
        protected PrintingInterface<T> PrintingInterface { get; set; } = null;

        /// <summary>
        /// Labels a to z; from the 27th piece on, a label is the letter at count mod 26 followed by
        /// count / 26.
        /// </summary>
        readonly string[] floorAreaStrList = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z" };

        /// <summary>
        /// These counters persist between MakePrintingData calls and are reset only by
        /// PrintingCalculation, so a direct call to MakePrintingData continues the numbering from
        /// the previous call.
        /// </summary>
        private int floorAreaStrCnt = 0;
        private int loftAreaStrCnt = 0;

        public PrintingMain(PrintingInterface<T> printingInterface)
        {
            this.PrintingInterface = printingInterface;
        }

        // 印刷用データ関数
        public PrintingData PrintingCalculation(DtCalcWallamount wallamount, int floorNumber)
        {
            floorAreaStrCnt = 0;
            loftAreaStrCnt = 0;

            // Example: if floor 1 yields pieces a to e, the floor 2 pieces are labeled from f on;
            // loft labels continue the same way on their own counter.
            if (floorNumber == 2)
            {
                MakePrintingData(wallamount, 1);
            }

            return MakePrintingData(wallamount, floorNumber);
        }

        protected PrintingData MakePrintingData(DtCalcWallamount wallamount, int floorNumber)
        {
            PrintingData printingData = new PrintingData();
            printingData.FloorNumber = floorNumber;

            // From this tuple, bottom and bottomExt are the maximum and minimum Y of the fourth
            // item, and inner1 and inner2 are the minimum and maximum Y of the second. Likewise,
            // left and right are the minimum and maximum X of the first item, and outer and
            // outerExt the maximum and minimum X of the third. Each is taken over every point of
            // every point list in that item.
            var quarterBalance = floorNumber == 1 ? wallamount.QuarterBalance.QuarterFloorCoordinate_1F : wallamount.QuarterBalance.QuarterFloorCoordinate_2F ?? (null, null, null, null);

            // 格子位置線座標取得用処理
            var bottom = quarterBalance.Item4.Max((XV2D xv2d) => { return xv2d.Max(pos => pos.Y); });
            var bottomExt = quarterBalance.Item4.Min((XV2D xv2d) => { return xv2d.Min(pos => pos.Y); });
            var inner1 = quarterBalance.Item2.Min((XV2D xv2d) => { return xv2d.Min(pos => pos.Y); });
            var inner2 = quarterBalance.Item2.Max((XV2D xv2d) => { return xv2d.Max(pos => pos.Y); });
            var left = quarterBalance.Item1.Min((XV2D xv2d) => { return xv2d.Min(pos => pos.X); });
            var right = quarterBalance.Item1.Max((XV2D xv2d) => { return xv2d.Max(pos => pos.X); });
            var outer = quarterBalance.Item3.Max((XV2D xv2d) => { return xv2d.Max(pos => pos.X); });
            var outerExt = quarterBalance.Item3.Min((XV2D xv2d) => { return xv2d.Min(pos => pos.X); });
            var coordinate1 = new XV2D() { new V2D(left - 1000.0, bottom), new V2D(outer + 1000.0, bottom) };
            var coordinate2 = new XV2D() { new V2D(left - 1000.0, bottomExt), new V2D(outer + 1000.0, bottomExt) };
            var coordinate3 = new XV2D() { new V2D(left - 1000.0, inner1), new V2D(outer + 1000.0, inner1) };
            var coordinate4 = new XV2D() { new V2D(left - 1000.0, inner2), new V2D(outer + 1000.0, inner2) };
            var coordinate5 = new XV2D() { new V2D(left, bottom + 1000.0), new V2D(left, inner1 - 1000.0) };
            var coordinate6 = new XV2D() { new V2D(right, bottom + 1000.0), new V2D(right, inner1 - 1000.0) };
            var coordinate7 = new XV2D() { new V2D(outer, bottom + 1000.0), new V2D(outer, inner1 - 1000.0) };
            var coordinate8 = new XV2D() { new V2D(outerExt, bottom + 1000.0), new V2D(outerExt, inner1 - 1000.0) };
            printingData.QuarterLineCoordinate = (coordinate1, coordinate2, coordinate3, coordinate4, coordinate5, coordinate6, coordinate7, coordinate8);

            // 格子線座標
            double lineExt = 20000.0;
            // The X cuts are left - 20000, right, outerExt and outer + 20000, and the Y cuts are
            // bottom + 20000, bottomExt, inner2 and inner1 - 20000. All are read back from the
            // first point of the guide lines, with the two end values pushed 20000 beyond the
            // extents.
            List<double> vertical = new List<double>() { printingData.QuarterLineCoordinate.Item5[0].X - lineExt, printingData.QuarterLineCoordinate.Item6[0].X, printingData.QuarterLineCoordinate.Item8[0].X, printingData.QuarterLineCoordinate.Item7[0].X + lineExt };
            List<double> horizontal = new List<double>() { printingData.QuarterLineCoordinate.Item1[0].Y + lineExt, printingData.QuarterLineCoordinate.Item2[0].Y, printingData.QuarterLineCoordinate.Item4[0].Y, printingData.QuarterLineCoordinate.Item3[0].Y - lineExt };

            // Floor面積分割線座標取得用処理
            for (int cnt1 = 0; cnt1 < printingData.AreaCalcWork.GetLength(0); cnt1++)
            {
                for (int cnt2 = 0; cnt2 < printingData.AreaCalcWork.GetLength(1); cnt2++)
                {
                    printingData.AreaCalcWork[cnt1, cnt2] = new List<(string area, XV2D coordinate)>();
                }
            }

            // The outline comes from PrintingInterface.Wallamount.Floorarea, not from the
            // wallamount argument.
            printingData.FloorCoordinate = (floorNumber == 1 ? PrintingInterface.Wallamount.Floorarea.FloorAreaInfo_1F : PrintingInterface.Wallamount.Floorarea.FloorAreaInfo_2F).FloorCoordinate;
            XAR2D floorCoordinate = new XAR2D(printingData.FloorCoordinate);
            XAL2D floorCoordinateCalc = new XAL2D();
            List<int> floorArea = new List<int>();
            // The index list filled for each piece serves below as its horizontal index and must
            // be 0 to 2, so that 2 minus it is a valid AreaCalcWork row.
            G2.Draw_DivideArea(floorCoordinate, -2, horizontal, floorCoordinateCalc, ref floorArea);        // 水平分割
            for (int cnt1 = 0; cnt1 < floorCoordinateCalc.Num; cnt1++)
            {
                XAL2D floorCoordinateCalc2 = new XAL2D();
                List<int> floorArea2 = new List<int>();
                // This index list gives each piece's vertical index, used directly as the
                // AreaCalcWork column.
                G2.Draw_DivideArea(floorCoordinateCalc[cnt1], 1, vertical, floorCoordinateCalc2, ref floorArea2);    // 垂直分割
                for (int cnt2 = 0; cnt2 < floorCoordinateCalc2.Num; cnt2++)
                {
                    XAL2D floorCoordinateResult = new XAL2D();
                    List<int> floorHole = new List<int>();
                    XAL2D floorCoordinateTmp = new XAL2D();
                    List<int> floorHoleTmp = new List<int>();
                    // The piece is passed with flag 1. On the second floor every atrium outline of
                    // AtriumInfoList_2F follows it with flag -1, and Draw_DivideAreaHole writes
                    // the resulting pieces into floorCoordinateResult; on the first floor the
                    // piece goes in alone.
                    floorCoordinateTmp.Add(floorCoordinateCalc2[cnt2]);
                    floorHoleTmp.Add(1);
                    if (floorNumber == 2)
                    {
                        foreach (var atrium in PrintingInterface.Wallamount.Floorarea.AtriumInfoList_2F)
                        {
                            floorCoordinateTmp.Add(atrium.FloorCoordinate);
                            floorHoleTmp.Add(-1);
                        }
                    }

                    G2.Draw_DivideAreaHole(floorCoordinateTmp, floorHoleTmp, floorCoordinateResult, floorHole);
                    for (int cnt = 0; cnt < floorCoordinateResult.Num; cnt++)
                    {
                        // The points are copied into a new XV2D, so the stored coordinate is a
                        // list of its own rather than the G2 result.
                        XV2D coordinate = new XV2D();
                        for (int num = 0; num < floorCoordinateResult[cnt].Num; num++)
                        {
                            coordinate.Add(floorCoordinateResult[cnt][num]);
                        }

                        string area;
                        if (floorAreaStrCnt < 26)
                        {
                            area = floorAreaStrList[floorAreaStrCnt++];
                        }
                        else
                        {
                            // Example: count 26 gives "a1", count 27 gives "b1" and count 52 gives
                            // "a2".
                            area = string.Format("{0}{1}", floorAreaStrList[floorAreaStrCnt % 26], floorAreaStrCnt / 26);
                            floorAreaStrCnt++;
                        }

                        printingData.FloorSplitList.Add((area, coordinate));
                        // Example: a piece with horizontal index 0 and vertical index 2 goes into
                        // AreaCalcWork[2, 2].
                        printingData.AreaCalcWork[2 - floorArea[cnt1], floorArea2[cnt2]].Add((area, coordinate));
                    }
                }
            }

            if (floorNumber == 2)
            {
                // Atria are appended to FloorSplitList with an empty label and are not entered in
                // AreaCalcWork.
                foreach (var atrium in PrintingInterface.Wallamount.Floorarea.AtriumInfoList_2F)
                {
                    printingData.FloorSplitList.Add(("", atrium.FloorCoordinate));
                }
            }

            // ロフト面積分割線座標取得用処理
            for (int cnt1 = 0; cnt1 < printingData.LoftAreaCalcWork.GetLength(0); cnt1++)
            {
                for (int cnt2 = 0; cnt2 < printingData.LoftAreaCalcWork.GetLength(1); cnt2++)
                {
                    printingData.LoftAreaCalcWork[cnt1, cnt2] = new List<(string area, XV2D coordinate)>();
                }
            }

            // For floor 1 the lofts of both floors are processed, first-floor ones first; for
            // floor 2 only the second-floor lofts are.
            var loftList = floorNumber == 1 ? PrintingInterface.Wallamount.Floorarea.LoftInfoList_1F.Concat(PrintingInterface.Wallamount.Floorarea.LoftInfoList_2F) : PrintingInterface.Wallamount.Floorarea.LoftInfoList_2F;
            foreach (var info in loftList)
            {
                // A loft is skipped when its floor's added loft area is below 0.1. A FloorNumber
                // of 1 checks LoftAddArea_1F, and any other value checks LoftAddArea_2F.
                if (info.FloorNumber == 1 && PrintingInterface.Wallamount.Floorarea.LoftAddArea_1F < 0.1) continue;
                if (info.FloorNumber != 1 && PrintingInterface.Wallamount.Floorarea.LoftAddArea_2F < 0.1) continue;

                XAR2D loftCoordinate = new XAR2D(info.FloorCoordinate);
                XAL2D loftCoordinateCalc = new XAL2D();
                List<int> loftArea = new List<int>();
                G2.Draw_DivideArea(loftCoordinate, -2, horizontal, loftCoordinateCalc, ref loftArea);       // 水平分割
                for (int cnt1 = 0; cnt1 < loftCoordinateCalc.Num; cnt1++)
                {
                    XAL2D loftCoordinateCalc2 = new XAL2D();
                    List<int> loftArea2 = new List<int>();
                    G2.Draw_DivideArea(loftCoordinateCalc[cnt1], 1, vertical, loftCoordinateCalc2, ref loftArea2);   // 垂直分割
                    for (int cnt2 = 0; cnt2 < loftCoordinateCalc2.Num; cnt2++)
                    {
                        XAL2D loftCoordinateResult = new XAL2D();
                        List<int> loftHole = new List<int>();
                        XAL2D loftCoordinateTmp = new XAL2D();
                        List<int> loftHoleTmp = new List<int>();
                        // Lofts are passed without atria, so only the piece itself goes to
                        // Draw_DivideAreaHole.
                        loftCoordinateTmp.Add(loftCoordinateCalc2[cnt2]);
                        loftHoleTmp.Add(1);

                        G2.Draw_DivideAreaHole(loftCoordinateTmp, loftHoleTmp, loftCoordinateResult, loftHole);
                        for (int cnt = 0; cnt < loftCoordinateResult.Num; cnt++)
                        {
                            XV2D coordinate = new XV2D();
                            for (int num = 0; num < loftCoordinateResult[cnt].Num; num++)
                            {
                                coordinate.Add(loftCoordinateResult[cnt][num]);
                            }

                            string area;
                            if (loftAreaStrCnt < 26)
                            {
                                // Loft labels use their own counter with a "k" prefix: "ka" for
                                // count 0 and "ka1" for count 26.
                                area = "k" + floorAreaStrList[loftAreaStrCnt++];
                            }
                            else
                            {
                                area = "k" + string.Format("{0}{1}", floorAreaStrList[loftAreaStrCnt % 26], loftAreaStrCnt / 26);
                                loftAreaStrCnt++;
                            }

                            // Each loft piece keeps the LoftHeight of the loft it was cut from.
                            printingData.LoftSplitList.Add((area, info.LoftHeight, coordinate));
                            printingData.LoftAreaCalcWork[2 - loftArea[cnt1], loftArea2[cnt2]].Add((area, coordinate));
                        }
                    }
                }

            }

            // The pillar list and grid positions are assigned as references to the existing lists,
            // not copied.
            printingData.PillarList = floorNumber == 1 ? PrintingInterface.Wallamount.Pillar.Pillar_1F : PrintingInterface.Wallamount.Pillar.Pillar_2F;
            printingData.GridPosX = PrintingInterface.GridPosX;
            printingData.GridPosY = PrintingInterface.GridPosY;

            return printingData;
        }
    }
}
