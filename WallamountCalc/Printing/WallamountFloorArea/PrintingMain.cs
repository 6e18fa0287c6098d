/*
 * Builds the printable floor-area and floor-quarter figures for one or two floors. The base class
 * computes the per-floor data, and MakePrintingData turns it into formula strings and numeric
 * values. Each named floor and loft shape gets an area formula and value, stored both in
 * AreaCalcInfoList and in a dictionary keyed by role. The quarter section then reads that
 * dictionary through cells [0..2, 0..2] of each floor's AreaCalcWork and LoftAreaCalcWork. It sums
 * one grid row for each X-direction zone and one grid column for each Y-direction zone, then
 * records a total for each floor and direction. The area sections must run first, because every
 * role in the grids needs a stored area before the quarter sums read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalronix;

namespace WallamountCalc.Printing.WallamountFloorArea
{
    /// <summary>
    /// 印刷本体（壁量計算書）
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PrintingMain<T> : WallamountCalc.Printing.WallamountBasisDiagram.PrintingMain<T>
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="printingInterface">印刷インターフェイス</param>
        public PrintingMain(WallamountCalc.Printing.PrintingInterface<T> printingInterface) : base(printingInterface) { }

        /// <summary>
        /// 印刷計算処理（床面積・スケルトンチェック計算）
        /// </summary>
        /// <param name="wallamount">壁量計算データ</param>
        public PrintingData PrintingCalculation(DtCalcWallamount wallamount)
        {
            // The first floor is always calculated by the inherited two-argument overload; its
            // result must not be null, because MakePrintingData reads it unconditionally.
            WallamountCalc.Printing.WallamountBasisDiagram.PrintingData printingData1F = PrintingCalculation(wallamount, 1);
            // When the building has a floor total of 1, the second floor is passed as null, and
            // MakePrintingData leaves every second-floor quarter list and summary untouched.
            WallamountCalc.Printing.WallamountBasisDiagram.PrintingData printingData2F = (PrintingInterface.Wallamount.FloorTotal == 1) ? null : PrintingCalculation(wallamount, 2);
            // Floor and loft areas must be computed before the quarter sums, and MakePrintingData
            // does them in that order, so the caller only hands over the two per-floor results.
            return MakePrintingData(printingData1F, printingData2F);
        }

        /// <summary>
        /// 床面積・スケルトンチェック計算用の印刷データ作成
        /// </summary>
        /// <param name="printingData1F">１階計算結果データ</param>
        /// <param name="printingData2F">２階計算結果データ</param>
        /// <returns></returns>
        protected PrintingData MakePrintingData(WallamountCalc.Printing.WallamountBasisDiagram.PrintingData printingData1F, WallamountCalc.Printing.WallamountBasisDiagram.PrintingData printingData2F)
        {
            // The result object collects three kinds of output: area formulas for every named
            // shape, quarter formulas per zone, and a total per floor and direction.
            PrintingData printingData = new PrintingData();
            // This dictionary is filled by both area sections and then read by every quarter sum.
            // It links the grids, which only carry roles, to the computed areas. Floor and loft
            // roles of both floors share it, so together they must form one set of unique keys.
            Dictionary<string, double> valueOfArea = new Dictionary<string, double>();
            {
                // 床面積
                IEnumerable<(string p_Role, XV2D p_Shape)> floorSplitList = printingData1F.FloorSplitList;
                // The second floor's shapes are appended after the first floor's, so
                // AreaCalcInfoList lists first-floor entries before second-floor ones.
                if (printingData2F != null)
                {
                    floorSplitList = floorSplitList.Concat(printingData2F.FloorSplitList);
                }
                // The shape is only read here through indexes 0 to 3, so the branches below expect
                // at least three points, and the trapezoid branch expects a fourth.
                foreach ((string p_Role, XV2D p_Shape) in floorSplitList)
                {
                    // Entries with an empty role get no printed formula and no dictionary entry. A
                    // quarter grid that listed such an entry would make the dictionary lookup
                    // below throw KeyNotFoundException.
                    if (p_Role != "")
                    {
                        int l_lengthCase = 0;
                        // G2.Draw_Adjust writes a case number into l_lengthCase that picks the
                        // formula: 0 uses a×b, 1 uses (a+c)×b÷2, and any other value uses a×b÷2.
                        G2.Draw_Adjust(p_Shape, out l_lengthCase);
                        // The first length is what G2.ppd returns for the shape's points 0 and 1,
                        // multiplied by 0.001. It is kept unrounded here and rounded in each
                        // branch.
                        double X1Length = G2.ppd(p_Shape[0], p_Shape[1]) * 0.001;
                        // The second length is what G2.pvpd returns for point 0, the G2.ppv result
                        // of points 0 to 1, and point 2, also multiplied by 0.001.
                        double X2Length = G2.pvpd(p_Shape[0], G2.ppv(p_Shape[0], p_Shape[1]), p_Shape[2]) * 0.001;
                        string areaString;
                        double areaValue;
                        // Each length is rounded half away from zero to four decimals, by
                        // multiplying by 10000, rounding, and multiplying by 0.0001. The format
                        // "0.000#" always prints three decimals and adds a fourth only when it is
                        // not zero. Example: lengths 3.64 and 2.73 print as "3.640x2.730".
                        if (l_lengthCase == 0)
                        {
                            // 長方形
                            areaString = string.Format("{0:0.000#}x{1:0.000#}", Math.Round(X1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001, Math.Round(X2Length * 10000, MidpointRounding.AwayFromZero) * 0.0001);
                            // The value is built from the same rounded lengths that are printed,
                            // so the printed formula reproduces it. Example: 3.64 × 2.73 = 9.9372.
                            areaValue = Math.Round(X1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001 * (Math.Round(X2Length * 10000, MidpointRounding.AwayFromZero) * 0.0001);
                        }
                        else if (l_lengthCase == 1)
                        {
                            // 台形
                            double topX1Length = Math.Round(G2.ppd(p_Shape[2], p_Shape[3]), MidpointRounding.AwayFromZero) * 0.001;
                            // The top side, from points 2 and 3, is rounded to a whole number
                            // before scaling by 0.001 and then rounded again to four decimals.
                            // Example: bottom 4.0, top 2.0 and height 3.0 print as
                            // "(4.000+2.000)x3.000÷2".
                            areaString = string.Format("({0:0.000#}+{1:0.000#})x{2:0.000#}÷2", Math.Round(X1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001, Math.Round(topX1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001, Math.Round(X2Length * 10000, MidpointRounding.AwayFromZero) * 0.0001);
                            // Trapezoid area is (bottom + top) × height ÷ 2 on the rounded
                            // lengths. In the example above this is (4 + 2) × 3 ÷ 2 = 9.0.
                            areaValue = (Math.Round(X1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001 + Math.Round(topX1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001) * Math.Round(X2Length * 10000, MidpointRounding.AwayFromZero) * 0.0001 / 2;
                        }
                        else
                        {
                            // 三角形
                            areaString = string.Format("{0:0.000#}x{1:0.000#}÷2", Math.Round(X1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001, Math.Round(X2Length * 10000, MidpointRounding.AwayFromZero) * 0.0001);
                            // Triangle area is the two rounded lengths multiplied and halved.
                            // Example: 3.0 and 2.5 print as "3.000x2.500÷2" with a value of 3.75.
                            areaValue = Math.Round(X1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001 * Math.Round(X2Length * 10000, MidpointRounding.AwayFromZero) * 0.0001 / 2;
                        }
                        // The value is stored unrounded beyond the rounding of its lengths; the
                        // five-decimal truncation happens only later, when quarter sums read it.
                        printingData.AreaCalcInfoList.Add(new PrintingData.AreaCalcInfo(p_Role, areaString, areaValue));
                        // Dictionary.Add throws ArgumentException on a repeated key, so two named
                        // floor shapes with the same role, even on different floors, stop the
                        // whole build.
                        valueOfArea.Add(p_Role, areaValue);
                    }
                }
            }
            {
                // ロフト
                IEnumerable<(string p_Role, double p_Height, XV2D p_Shape)> loftSplitList = printingData1F.LoftSplitList;
                // Loft shapes are gathered the same way as floor shapes, first floor before
                // second, and appended to the same AreaCalcInfoList after all floor entries.
                if (printingData2F != null)
                {
                    loftSplitList = loftSplitList.Concat(printingData2F.LoftSplitList);
                }
                // Each loft entry also carries a height, which scales its plan area by height ÷
                // 2.1.
                foreach ((string p_Role, double p_Height, XV2D p_Shape) in loftSplitList)
                {
                    // As with floors, loft entries with an empty role are neither printed nor
                    // stored.
                    if (p_Role != "")
                    {
                        int l_lengthCase = 0;
                        // The same case number as in the floor section picks rectangle, trapezoid
                        // or triangle, with the lengths taken from the same points.
                        G2.Draw_Adjust(p_Shape, out l_lengthCase);
                        double X1Length = G2.ppd(p_Shape[0], p_Shape[1]) * 0.001;
                        double X2Length = G2.pvpd(p_Shape[0], G2.ppv(p_Shape[0], p_Shape[1]), p_Shape[2]) * 0.001;
                        // The height is rounded up to four decimals after scaling by 0.001: it is
                        // multiplied by 10, rounded up, then multiplied by 0.0001. Example:
                        // 1234.56 → 12345.6 → 12346 → 1.2346, and 1400 → 1.4.
                        double valueOfHeight = Math.Ceiling(p_Height * 10) * 0.0001;
                        string areaString;
                        double areaValue;
                        // Each loft branch is the matching floor formula multiplied by (height ÷
                        // 2.1), and the printed text shows that factor in brackets.
                        if (l_lengthCase == 0)
                        {
                            // 長方形
                            areaString = string.Format("{0:0.000}x{1:0.000}x({2:0.0000}÷2.1)", Math.Round(X1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001, Math.Round(X2Length * 10000, MidpointRounding.AwayFromZero) * 0.0001, valueOfHeight);
                            // Example: lengths 2.0 and 3.0 with height 1.4 print
                            // "2.000x3.000x(1.4000÷2.1)" and give 6 × 1.4 ÷ 2.1 = 4.0. This text
                            // uses "0.000", so any fourth decimal of a length is rounded in the
                            // print only, while the value keeps it.
                            areaValue = Math.Round(X1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001 * (Math.Round(X2Length * 10000, MidpointRounding.AwayFromZero) * 0.0001) * valueOfHeight / 2.1;
                        }
                        else if (l_lengthCase == 1)
                        {
                            // 台形
                            double topX1Length = Math.Round(G2.ppd(p_Shape[2], p_Shape[3]), MidpointRounding.AwayFromZero) * 0.001;
                            // For loft trapezoids, the two parallel sides print with exactly three
                            // decimals and the height side with "0.000#", before the height
                            // factor.
                            areaString = string.Format("({0:0.000}+{1:0.000})x{2:0.000#}÷2x({3:0.0000}÷2.1)", Math.Round(X1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001, Math.Round(topX1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001, Math.Round(X2Length * 10000, MidpointRounding.AwayFromZero) * 0.0001, valueOfHeight);
                            // The order is (bottom + top) × side ÷ 2, then × height ÷ 2.1.
                            // Example: 4, 2 and 3 with height 2.1 give exactly 9.0.
                            areaValue = (Math.Round(X1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001 + Math.Round(topX1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001) * Math.Round(X2Length * 10000, MidpointRounding.AwayFromZero) * 0.0001 / 2 * valueOfHeight / 2.1;
                        }
                        else
                        {
                            // 三角形
                            areaString = string.Format("{0:0.000#}x{1:0.000#}÷2x({2:0.0000}÷2.1)", Math.Round(X1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001, Math.Round(X2Length * 10000, MidpointRounding.AwayFromZero) * 0.0001, valueOfHeight);
                            // Example: 3.0 and 2.0 with height 1.05 give 3 × 2 ÷ 2 × 1.05 ÷ 2.1 =
                            // 1.5.
                            areaValue = Math.Round(X1Length * 10000, MidpointRounding.AwayFromZero) * 0.0001 * Math.Round(X2Length * 10000, MidpointRounding.AwayFromZero) * 0.0001 / 2 * valueOfHeight / 2.1;
                        }
                        // Loft entries go into the same list and type as floor entries, so the
                        // printed area table mixes them and tells them apart only by role.
                        printingData.AreaCalcInfoList.Add(new PrintingData.AreaCalcInfo(p_Role, areaString, areaValue));
                        // A loft role equal to any floor role, or to another loft role, throws
                        // here, because both sections add to one dictionary.
                        valueOfArea.Add(p_Role, areaValue);
                    }
                }
            }
            {
                // 床倍率
                double valueOfXQuater = 0;
                {
                    // 外周＋ロフト
                    // 上部
                    {
                        // Each quarter record is tagged with floor number, direction (0 for X, 1
                        // for Y) and zone (0 to 2), plus a printed position label.
                        PrintingData.QuarterCalcInfo quarterCalcInfo = new PrintingData.QuarterCalcInfo();
                        quarterCalcInfo.FloorNumber = 1;
                        quarterCalcInfo.Direction = 0;
                        quarterCalcInfo.Zone = 0;
                        // The label reads first floor, X direction, upper side. Zones 1 and 2
                        // below are the centre and lower side.
                        quarterCalcInfo.PositionStr = "1階X方向上側";
                        string formulaString = "";
                        string plusStr = "";
                        // The zone sum starts at zero, so a zone whose cells are all empty gets a
                        // blank formula and a value of 0.
                        double calcResult = 0;
                        // An X-direction zone takes one grid row: zone 0 is row 0, read across
                        // columns 0, 1 and 2 in that order.
                        foreach ((string p_Role, XV2D p_Shape) in printingData1F.AreaCalcWork[0, 0].Concat(printingData1F.AreaCalcWork[0, 1]).Concat(printingData1F.AreaCalcWork[0, 2]))
                        {
                            // Roles are joined with "+", which is empty before the first one, so
                            // three roles A, B and C print as "A+B+C" with no leading sign.
                            formulaString += plusStr + p_Role;
                            plusStr = "+";
                            // Each area is truncated, not rounded, to five decimals before it is
                            // added. Example: 9.937245 → 993724.5 → 993724 → 9.93724.
                            calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                        }
                        // Loft roles of the same row are appended after the floor roles, to the
                        // same formula and the same sum.
                        foreach ((string p_Role, XV2D p_Shape) in printingData1F.LoftAreaCalcWork[0, 0].Concat(printingData1F.LoftAreaCalcWork[0, 1]).Concat(printingData1F.LoftAreaCalcWork[0, 2]))
                        {
                            formulaString += plusStr + p_Role;
                            plusStr = "+";
                            calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                        }
                        // The formula and value are filled in only after both loops, so they
                        // always describe the same set of roles.
                        quarterCalcInfo.CalcFormula = formulaString;
                        quarterCalcInfo.CalcValue = calcResult;
                        printingData.QuarterCalcInfo_X1F.Add(quarterCalcInfo);
                        // The running X total for the floor collects each zone's sum after that
                        // zone's record is added to the list.
                        valueOfXQuater += calcResult;
                    }
                    {
                        PrintingData.QuarterCalcInfo quarterCalcInfo = new PrintingData.QuarterCalcInfo();
                        quarterCalcInfo.FloorNumber = 1;
                        quarterCalcInfo.Direction = 0;
                        quarterCalcInfo.Zone = 1;
                        quarterCalcInfo.PositionStr = "1階X方向中央";
                        string formulaString = "";
                        string plusStr = "";
                        double calcResult = 0;
                        // The centre X zone takes row 1 across all three columns, for floor shapes
                        // and then loft shapes.
                        foreach ((string p_Role, XV2D p_Shape) in printingData1F.AreaCalcWork[1, 0].Concat(printingData1F.AreaCalcWork[1, 1]).Concat(printingData1F.AreaCalcWork[1, 2]))
                        {
                            formulaString += plusStr + p_Role;
                            plusStr = "+";
                            calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                        }
                        foreach ((string p_Role, XV2D p_Shape) in printingData1F.LoftAreaCalcWork[1, 0].Concat(printingData1F.LoftAreaCalcWork[1, 1]).Concat(printingData1F.LoftAreaCalcWork[1, 2]))
                        {
                            formulaString += plusStr + p_Role;
                            plusStr = "+";
                            calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                        }
                        quarterCalcInfo.CalcFormula = formulaString;
                        quarterCalcInfo.CalcValue = calcResult;
                        printingData.QuarterCalcInfo_X1F.Add(quarterCalcInfo);
                        valueOfXQuater += calcResult;
                    }
                    {
                        PrintingData.QuarterCalcInfo quarterCalcInfo = new PrintingData.QuarterCalcInfo();
                        quarterCalcInfo.FloorNumber = 1;
                        quarterCalcInfo.Direction = 0;
                        quarterCalcInfo.Zone = 2;
                        quarterCalcInfo.PositionStr = "1階X方向下側";
                        string formulaString = "";
                        string plusStr = "";
                        double calcResult = 0;
                        // The lower X zone takes row 2. The three rows together cover all nine
                        // cells, so every grid entry counts exactly once in the X total.
                        foreach ((string p_Role, XV2D p_Shape) in printingData1F.AreaCalcWork[2, 0].Concat(printingData1F.AreaCalcWork[2, 1]).Concat(printingData1F.AreaCalcWork[2, 2]))
                        {
                            formulaString += plusStr + p_Role;
                            plusStr = "+";
                            calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                        }
                        foreach ((string p_Role, XV2D p_Shape) in printingData1F.LoftAreaCalcWork[2, 0].Concat(printingData1F.LoftAreaCalcWork[2, 1]).Concat(printingData1F.LoftAreaCalcWork[2, 2]))
                        {
                            formulaString += plusStr + p_Role;
                            plusStr = "+";
                            calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                        }
                        quarterCalcInfo.CalcFormula = formulaString;
                        quarterCalcInfo.CalcValue = calcResult;
                        printingData.QuarterCalcInfo_X1F.Add(quarterCalcInfo);
                        valueOfXQuater += calcResult;
                    }
                    // CalcValue keeps the exact sum of the three zone sums, and TrunValue keeps
                    // that sum rounded up.
                    printingData.QuaterCalcSummary_X1F.CalcValue = valueOfXQuater;
                    // The total is rounded up to two decimals, not truncated. Example: 12.341 →
                    // 1234.1 → 1235 → 12.35, while an exact 12.34 stays 12.34.
                    printingData.QuaterCalcSummary_X1F.TrunValue = Math.Ceiling(valueOfXQuater * 100)/100;
                }
                {
                    // 左右＋ロフト
                    // 左部
                    double valueOfYQuater = 0;
                    {

                        // Y-direction records use direction 1. Their zones are grid columns
                        // instead of rows, labelled left, centre and right.
                        PrintingData.QuarterCalcInfo quarterCalcInfo = new PrintingData.QuarterCalcInfo();
                        quarterCalcInfo.FloorNumber = 1;
                        quarterCalcInfo.Direction = 1;
                        quarterCalcInfo.Zone = 0;
                        quarterCalcInfo.PositionStr = "1階Y方向左側";
                        string formulaString = "";
                        string plusStr = "";
                        double calcResult = 0;
                        // The left Y zone takes column 0, read down rows 0, 1 and 2, so it picks
                        // up the first cell of each X zone.
                        foreach ((string p_Role, XV2D p_Shape) in printingData1F.AreaCalcWork[0, 0].Concat(printingData1F.AreaCalcWork[1, 0]).Concat(printingData1F.AreaCalcWork[2, 0]))
                        {
                            formulaString += plusStr + p_Role;
                            plusStr = "+";
                            calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                        }
                        foreach ((string p_Role, XV2D p_Shape) in printingData1F.LoftAreaCalcWork[0, 0].Concat(printingData1F.LoftAreaCalcWork[1, 0]).Concat(printingData1F.LoftAreaCalcWork[2, 0]))
                        {
                            formulaString += plusStr + p_Role;
                            plusStr = "+";
                            calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                        }
                        quarterCalcInfo.CalcFormula = formulaString;
                        quarterCalcInfo.CalcValue = calcResult;
                        printingData.QuarterCalcInfo_Y1F.Add(quarterCalcInfo);
                        valueOfYQuater += calcResult;
                    }
                    {
                        PrintingData.QuarterCalcInfo quarterCalcInfo = new PrintingData.QuarterCalcInfo();
                        quarterCalcInfo.FloorNumber = 1;
                        quarterCalcInfo.Direction = 1;
                        quarterCalcInfo.Zone = 1;
                        quarterCalcInfo.PositionStr = "1階Y方向中央";
                        string formulaString = "";
                        string plusStr = "";
                        double calcResult = 0;
                        // The centre Y zone takes column 1 of every row, for floor shapes and then
                        // loft shapes.
                        foreach ((string p_Role, XV2D p_Shape) in printingData1F.AreaCalcWork[0, 1].Concat(printingData1F.AreaCalcWork[1, 1]).Concat(printingData1F.AreaCalcWork[2, 1]))
                        {
                            formulaString += plusStr + p_Role;
                            plusStr = "+";
                            calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                        }
                        foreach ((string p_Role, XV2D p_Shape) in printingData1F.LoftAreaCalcWork[0, 1].Concat(printingData1F.LoftAreaCalcWork[1, 1]).Concat(printingData1F.LoftAreaCalcWork[2, 1]))
                        {
                            formulaString += plusStr + p_Role;
                            plusStr = "+";
                            calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                        }
                        quarterCalcInfo.CalcFormula = formulaString;
                        quarterCalcInfo.CalcValue = calcResult;
                        printingData.QuarterCalcInfo_Y1F.Add(quarterCalcInfo);
                        valueOfYQuater += calcResult;
                    }
                    {
                        PrintingData.QuarterCalcInfo quarterCalcInfo = new PrintingData.QuarterCalcInfo();
                        quarterCalcInfo.FloorNumber = 1;
                        quarterCalcInfo.Direction = 1;
                        quarterCalcInfo.Zone = 2;
                        quarterCalcInfo.PositionStr = "1階Y方向右側";
                        string formulaString = "";
                        string plusStr = "";
                        double calcResult = 0;
                        // The right Y zone takes column 2. Like the X zones, the three columns
                        // cover all nine cells, so the Y total adds the same truncated areas as
                        // the X total, grouped differently.
                        foreach ((string p_Role, XV2D p_Shape) in printingData1F.AreaCalcWork[0, 2].Concat(printingData1F.AreaCalcWork[1, 2]).Concat(printingData1F.AreaCalcWork[2, 2]))
                        {
                            formulaString += plusStr + p_Role;
                            plusStr = "+";
                            calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                        }
                        foreach ((string p_Role, XV2D p_Shape) in printingData1F.LoftAreaCalcWork[0, 2].Concat(printingData1F.LoftAreaCalcWork[1, 2]).Concat(printingData1F.LoftAreaCalcWork[2, 2]))
                        {
                            formulaString += plusStr + p_Role;
                            plusStr = "+";
                            calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                        }
                        quarterCalcInfo.CalcFormula = formulaString;
                        quarterCalcInfo.CalcValue = calcResult;
                        printingData.QuarterCalcInfo_Y1F.Add(quarterCalcInfo);
                        valueOfYQuater += calcResult;
                    }        
                    // The Y summary is set the same way as the X summary: an exact sum, then a
                    // copy rounded up to two decimals.
                    printingData.QuaterCalcSummary_Y1F.CalcValue = valueOfYQuater;
                    printingData.QuaterCalcSummary_Y1F.TrunValue = Math.Ceiling(valueOfYQuater * 100) / 100;
                    // Second-floor quarters run only when a second-floor result exists. They read
                    // the same dictionary, which already holds second-floor areas from the area
                    // sections above.
                    if (printingData2F != null)
                    {
                        {
                            // The second floor keeps its own totals, so first-floor sums never mix
                            // into them.
                            double valueOfXQuater2F = 0;
                            {
                                // 二階床倍率X方向
                                PrintingData.QuarterCalcInfo quarterCalcInfo = new PrintingData.QuarterCalcInfo();
                                quarterCalcInfo.FloorNumber = 2;
                                quarterCalcInfo.Direction = 0;
                                quarterCalcInfo.Zone = 0;
                                quarterCalcInfo.PositionStr = "2階X方向上側";
                                string formulaString = "";
                                string plusStr = "";
                                double calcResult = 0;
                                // The upper X zone on the second floor uses row 0 of the second
                                // floor's grid. The grid rules match the first floor, only the
                                // floor number and labels change.
                                foreach ((string p_Role, XV2D p_Shape) in printingData2F.AreaCalcWork[0, 0].Concat(printingData2F.AreaCalcWork[0, 1]).Concat(printingData2F.AreaCalcWork[0, 2]))
                                {
                                    formulaString += plusStr + p_Role;
                                    plusStr = "+";
                                    calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                                }
                                // Second-floor loft roles are read from the same dictionary, where
                                // they were stored under their own roles in the loft section.
                                foreach ((string p_Role, XV2D p_Shape) in printingData2F.LoftAreaCalcWork[0, 0].Concat(printingData2F.LoftAreaCalcWork[0, 1]).Concat(printingData2F.LoftAreaCalcWork[0, 2]))
                                {
                                    formulaString += plusStr + p_Role;
                                    plusStr = "+";
                                    calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                                }
                                quarterCalcInfo.CalcFormula = formulaString;
                                quarterCalcInfo.CalcValue = calcResult;
                                printingData.QuarterCalcInfo_X2F.Add(quarterCalcInfo);
                                valueOfXQuater2F += calcResult;
                            }
                            {
                                PrintingData.QuarterCalcInfo quarterCalcInfo = new PrintingData.QuarterCalcInfo();
                                quarterCalcInfo.FloorNumber = 2;
                                quarterCalcInfo.Direction = 0;
                                quarterCalcInfo.Zone = 1;
                                quarterCalcInfo.PositionStr = "2階X方向中央";
                                string formulaString = "";
                                string plusStr = "";
                                double calcResult = 0;
                                foreach ((string p_Role, XV2D p_Shape) in printingData2F.AreaCalcWork[1, 0].Concat(printingData2F.AreaCalcWork[1, 1]).Concat(printingData2F.AreaCalcWork[1, 2]))
                                {
                                    formulaString += plusStr + p_Role;
                                    plusStr = "+";
                                    calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                                }
                                // The centre X zone on the second floor takes row 1, floor roles
                                // first and loft roles after.
                                foreach ((string p_Role, XV2D p_Shape) in printingData2F.LoftAreaCalcWork[1, 0].Concat(printingData2F.LoftAreaCalcWork[1, 1]).Concat(printingData2F.LoftAreaCalcWork[1, 2]))
                                {
                                    formulaString += plusStr + p_Role;
                                    plusStr = "+";
                                    calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                                }
                                quarterCalcInfo.CalcFormula = formulaString;
                                quarterCalcInfo.CalcValue = calcResult;
                                printingData.QuarterCalcInfo_X2F.Add(quarterCalcInfo);
                                valueOfXQuater2F += calcResult;
                            }
                            {
                                PrintingData.QuarterCalcInfo quarterCalcInfo = new PrintingData.QuarterCalcInfo();
                                quarterCalcInfo.FloorNumber = 2;
                                quarterCalcInfo.Direction = 0;
                                quarterCalcInfo.Zone = 2;
                                quarterCalcInfo.PositionStr = "2階X方向下側";
                                string formulaString = "";
                                string plusStr = "";
                                double calcResult = 0;
                                foreach ((string p_Role, XV2D p_Shape) in printingData2F.AreaCalcWork[2, 0].Concat(printingData2F.AreaCalcWork[2, 1]).Concat(printingData2F.AreaCalcWork[2, 2]))
                                {
                                    formulaString += plusStr + p_Role;
                                    plusStr = "+";
                                    calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                                }
                                // The lower X zone on the second floor takes row 2, completing all
                                // nine cells for the second-floor X total.
                                foreach ((string p_Role, XV2D p_Shape) in printingData2F.LoftAreaCalcWork[2, 0].Concat(printingData2F.LoftAreaCalcWork[2, 1]).Concat(printingData2F.LoftAreaCalcWork[2, 2]))
                                {
                                    formulaString += plusStr + p_Role;
                                    plusStr = "+";
                                    calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                                }
                                quarterCalcInfo.CalcFormula = formulaString;
                                quarterCalcInfo.CalcValue = calcResult;
                                printingData.QuarterCalcInfo_X2F.Add(quarterCalcInfo);
                                valueOfXQuater2F += calcResult;

                                // The second-floor X summary is written inside the last zone's
                                // block, after all three zone sums are added, and it is rounded up
                                // to two decimals like the first floor's.
                                printingData.QuaterCalcSummary_X2F.CalcValue = valueOfXQuater2F;
                                printingData.QuaterCalcSummary_X2F.TrunValue = Math.Ceiling(valueOfXQuater2F * 100) / 100;
                            }
                        }
                        {
                            // 二階床倍率Y方向
                            double valueOfYQuater2F = 0;
                            { 
                                // The second-floor Y zones are built like the first floor's, using
                                // direction 1 and reading columns.
                                PrintingData.QuarterCalcInfo quarterCalcInfo = new PrintingData.QuarterCalcInfo();
                                quarterCalcInfo.FloorNumber = 2;
                                quarterCalcInfo.Direction = 1;
                                quarterCalcInfo.Zone = 0;
                                quarterCalcInfo.PositionStr = "2階Y方向左側";
                                string formulaString = "";
                                string plusStr = "";
                                double calcResult = 0;
                                // The left Y zone on the second floor takes column 0 across rows 0
                                // to 2.
                                foreach ((string p_Role, XV2D p_Shape) in printingData2F.AreaCalcWork[0, 0].Concat(printingData2F.AreaCalcWork[1, 0]).Concat(printingData2F.AreaCalcWork[2, 0]))
                                {
                                    formulaString += plusStr + p_Role;
                                    plusStr = "+";
                                    calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                                }
                                foreach ((string p_Role, XV2D p_Shape) in printingData2F.LoftAreaCalcWork[0, 0].Concat(printingData2F.LoftAreaCalcWork[1, 0]).Concat(printingData2F.LoftAreaCalcWork[2, 0]))
                                {
                                    formulaString += plusStr + p_Role;
                                    plusStr = "+";
                                    calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                                }
                                quarterCalcInfo.CalcFormula = formulaString;
                                quarterCalcInfo.CalcValue = calcResult;
                                printingData.QuarterCalcInfo_Y2F.Add(quarterCalcInfo);
                                valueOfYQuater2F += calcResult;
                            }
                            {
                                PrintingData.QuarterCalcInfo quarterCalcInfo = new PrintingData.QuarterCalcInfo();
                                quarterCalcInfo.FloorNumber = 2;
                                quarterCalcInfo.Direction = 1;
                                quarterCalcInfo.Zone = 1;
                                quarterCalcInfo.PositionStr = "2階Y方向中央";
                                string formulaString = "";
                                string plusStr = "";
                                double calcResult = 0;
                                // The centre Y zone on the second floor takes column 1 across rows
                                // 0 to 2.
                                foreach ((string p_Role, XV2D p_Shape) in printingData2F.AreaCalcWork[0, 1].Concat(printingData2F.AreaCalcWork[1, 1]).Concat(printingData2F.AreaCalcWork[2, 1]))
                                {
                                    formulaString += plusStr + p_Role;
                                    plusStr = "+";
                                    calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                                }
                                foreach ((string p_Role, XV2D p_Shape) in printingData2F.LoftAreaCalcWork[0, 1].Concat(printingData2F.LoftAreaCalcWork[1, 1]).Concat(printingData2F.LoftAreaCalcWork[2, 1]))
                                {
                                    formulaString += plusStr + p_Role;
                                    plusStr = "+";
                                    calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                                }
                                quarterCalcInfo.CalcFormula = formulaString;
                                quarterCalcInfo.CalcValue = calcResult;
                                printingData.QuarterCalcInfo_Y2F.Add(quarterCalcInfo);
                                valueOfYQuater2F += calcResult;
                            }
                            {
                                PrintingData.QuarterCalcInfo quarterCalcInfo = new PrintingData.QuarterCalcInfo();
                                quarterCalcInfo.FloorNumber = 2;
                                quarterCalcInfo.Direction = 1;
                                quarterCalcInfo.Zone = 2;
                                quarterCalcInfo.PositionStr = "2階Y方向右側";
                                string formulaString = "";
                                string plusStr = "";
                                double calcResult = 0;
                                // The right Y zone on the second floor takes column 2, completing
                                // the nine cells for the Y total.
                                foreach ((string p_Role, XV2D p_Shape) in printingData2F.AreaCalcWork[0, 2].Concat(printingData2F.AreaCalcWork[1, 2]).Concat(printingData2F.AreaCalcWork[2, 2]))
                                {
                                    formulaString += plusStr + p_Role;
                                    plusStr = "+";
                                    calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                                }
                                foreach ((string p_Role, XV2D p_Shape) in printingData2F.LoftAreaCalcWork[0, 2].Concat(printingData2F.LoftAreaCalcWork[1, 2]).Concat(printingData2F.LoftAreaCalcWork[2, 2]))
                                {
                                    formulaString += plusStr + p_Role;
                                    plusStr = "+";
                                    calcResult += Math.Truncate(valueOfArea[p_Role] * 100000) * 0.00001;
                                }
                                quarterCalcInfo.CalcFormula = formulaString;
                                quarterCalcInfo.CalcValue = calcResult;
                                printingData.QuarterCalcInfo_Y2F.Add(quarterCalcInfo);
                                valueOfYQuater2F += calcResult;

                                // The second-floor Y summary is written after the last zone is
                                // added: an exact sum, then a copy rounded up to two decimals.
                                printingData.QuaterCalcSummary_Y2F.CalcValue = valueOfYQuater2F;
                                printingData.QuaterCalcSummary_Y2F.TrunValue = Math.Ceiling(valueOfYQuater2F * 100) / 100;
                            }
                        }
                    }

                }
            }
            // For a one-floor building the result holds only first-floor quarter data, with the
            // second-floor lists and summaries left as the PrintingData constructor made them.
            return printingData;
        }
    }
}
