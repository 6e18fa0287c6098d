/*
 * Builds the drawing primitives for a printed floor-area table: a left table with one row per area
 * entry, and a right table with up to four stacked sections of quarter calculations, each followed
 * by a total row. The constructor can swap the shared static scale and font size for bitmap
 * output, then runs MakeData and restores both values afterwards. MakeData lays out lines and
 * texts in layout units and multiplies every coordinate and text size by PrintingScale. It
 * collects them in working lists and converts those lists into the arrays returned by the
 * read-only properties. Nothing is ever added for arcs, circles or points, so those arrays are
 * empty.
 */
using System;
using System.Collections.Generic;

namespace PictureWriter.WallamountFloorArea
{
    class Elements : Interface.Elements
    {
        //プロパティ
        private Interface.Line[] Lines_;
        /// <summary>
        /// Returns the array MakeData filled. The constructor always runs MakeData, so a
        /// constructed instance never returns null here. The same array instance is handed out on
        /// every call.
        /// </summary>
        public override Interface.Line[] Lines
        {
            get 
            {
                return Lines_;
            }
        }
        /// <summary>
        /// MakeData never adds an arc, so after construction this is a zero-length array.
        /// </summary>
        private Interface.Arc[] Arcs_;
        public override Interface.Arc[] Arcs
        {
            get
            {
                return Arcs_;
            }
        }
        /// <summary>
        /// MakeData never adds a circle, so after construction this is a zero-length array.
        /// </summary>
        private Interface.Circle[] Circles_;
        public override Interface.Circle[] Circles
        {
            get
            {
                return Circles_;
            }
        }
        /// <summary>
        /// Holds the title, three texts per data row (label, formula, value) and two texts per
        /// total row.
        /// </summary>
        private Interface.Text[] Texts_;
        public override Interface.Text[] Texts
        {
            get
            {
                return Texts_;
            }
        }
        /// <summary>
        /// MakeData never adds a point, so after construction this is a zero-length array.
        /// </summary>
        private Interface.Point[] Points_;
        public override Interface.Point[] Points
        {
            get
            {
                return Points_;
            }
        }

        //コンストラクタ
        public static double PrintingScale = 0.05;  // 印刷データのスケール
        /// <summary>
        /// Every text's size is FontSize * PrintingScale and every point is multiplied by
        /// PrintingScale. By default that gives 40 * 0.05 = 2 units of text; in bitmap mode it
        /// gives 35 * 1.0 = 35.
        /// </summary>
        public static int FontSize = 40;     // フォントサイズ
        /// <summary>
        /// When bitmapsize is true, only this construction uses a scale of 1.0 and a font size of
        /// 35. MakeData reads the static fields rather than parameters, so they are swapped around
        /// the call.
        /// </summary>
        public Elements(WallamountCalc.Printing.WallamountFloorArea.PrintingData printingData, bool bitmapsize = false)
        {
            // Saves the current values rather than the defaults, so a value set earlier by other
            // code is the one restored.
            double wScale = PrintingScale;
            int wFontSize = FontSize;

            // Both fields are static, so any other code that reads them while this constructor
            // runs sees the bitmap values.
            if (bitmapsize)
            {
                PrintingScale = 1.0;
                FontSize = 35;  // 床倍率なし図形の縮尺比率
            }

            // The finally block puts the saved values back even if MakeData throws, for example on
            // a null AreaMark.
            try
            {
                MakeData(printingData);
            }
            finally
            {
                PrintingScale = wScale;
                FontSize = wFontSize;
            }
        }

        //メソッド
        private void MakeData(WallamountCalc.Printing.WallamountFloorArea.PrintingData printingData)
        {
            #region 作業用リストの作成

            //作業用リストの作成
            List<Interface.Line> wLines = new List<Interface.Line>();
            // These three lists exist only so the final ToArray calls give empty arrays instead of
            // leaving the fields null.
            List<Interface.Arc> wArcs = new List<Interface.Arc>();
            List<Interface.Circle> wCircles = new List<Interface.Circle>();
            List<Interface.Text> wTexts = new List<Interface.Text>();
            List<Interface.Point> wPoints = new List<Interface.Point>();
            #endregion


            // The title sits at the origin. The first table row begins at y = -25, so the title
            // lies above both tables.
            wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(0, (0)) * Elements.PrintingScale, "◆壁量計算用床面積表", (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));

            // Row slot i spans from y = -50i + wY down to y = -50 - 50i + wY. With wY = -25, slot
            // 0 spans -25 to -75 and slot 1 spans -75 to -125. Texts in a row are anchored at its
            // bottom edge.
            double wY = -25;
            // Left table, one row per area entry. An empty list leaves only the title on the left.
            for (int i = 0; i < printingData.AreaCalcInfoList.Count; i++)
            {
                // Top and bottom edges run from x 0 to 1500. Neighbouring rows share an edge, so
                // each inner edge is added twice.
                wLines.Add(new Interface.Line(jalronix.G2.xy(0, (i * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(1500, (i * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(0, (-50 + i * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(1500, (-50 + i * -50) + wY) * Elements.PrintingScale, 1, 1));
                // Vertical dividers at x 0, 50, 1200 and 1500 give three cells: mark (0–50),
                // formula (50–1200) and value (1200–1500).
                wLines.Add(new Interface.Line(jalronix.G2.xy(0, (i * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(0, (-50 + i * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(50, (i * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(50, (-50 + i * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(1200, (i * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(1200, (-50 + i * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(1500, (i * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(1500, (-50 + i * -50) + wY) * Elements.PrintingScale, 1, 1));

                // The x offset uses integer division, 25 / (length + 1). A one-character mark gets
                // 12, two characters get 8, an empty mark gets 25. AreaMark must not be null,
                // since its Length is read.
                wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy((25 / (printingData.AreaCalcInfoList[i].AreaMark.Length + 1)), (-50 + i * -50) + wY) * Elements.PrintingScale, printingData.AreaCalcInfoList[i].AreaMark, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));
                // The formula starts at x 75, 25 units past the divider at 50.
                wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(75, (-50 + i * -50) + wY) * Elements.PrintingScale, printingData.AreaCalcInfoList[i].CalcFormula, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));

                // Multiplying by 100000, truncating toward zero and scaling back keeps five
                // decimals without rounding up. For example, 12.3456789 becomes 1234567, then
                // 12.34567, shown as "12.34567".
                string wOutFormula = string.Format("{0:##0.00000}", Math.Truncate(printingData.AreaCalcInfoList[i].CalcValue * 100000) * 0.00001D);
                // Right-aligns the value by assuming 20 layout units per character. For "12.34567"
                // (8 characters), x = 1500 - 160 = 1340.
                wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(1500 - 20 * wOutFormula.Length, (-50 + i * -50) + wY) * Elements.PrintingScale, wOutFormula, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));
            }


            // Resets to the same -25, so row slot 0 of the right table lines up with row slot 0 of
            // the left table.
            wY = -25;
            // The X1F section fills row slots from 0 downward. Right-table columns are position
            // (1700–2200), formula (2200–2900) and value (2900–3200).
            for (int i = 0; i < printingData.QuarterCalcInfo_X1F.Count; i++)
            {
                wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (i * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (i * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-50 + i * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-50 + i * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (i * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(1700, (-50 + i * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(2200, (i * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(2200, (-50 + i * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(2900, (i * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(2900, (-50 + i * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(3200, (i * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-50 + i * -50) + wY) * Elements.PrintingScale, 1, 1));


                // The position text starts 50 units past the left border and the formula 25 units
                // past its divider, matching the left table's inset.
                wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy((1750), (-50 + i * -50) + wY) * Elements.PrintingScale, printingData.QuarterCalcInfo_X1F[i].PositionStr, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));
                wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(2225, (-50 + i * -50) + wY) * Elements.PrintingScale, printingData.QuarterCalcInfo_X1F[i].CalcFormula, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));

                // Uses the same five-decimal truncation as the left table. Right alignment is
                // against x 3200, so "0.12345" (7 characters) lands at 3060.
                string wOutFormula = string.Format("{0:##0.00000}", Math.Truncate(printingData.QuarterCalcInfo_X1F[i].CalcValue * 100000) * 0.00001D);
                wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(3200 - 20 * wOutFormula.Length, (-50 + i * -50) + wY) * Elements.PrintingScale, wOutFormula, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));
            }
            // The X1F total row is fixed at row slot 3 (y -175 to -225 after adding wY), whatever
            // the X1F count. It has no divider at 2200, so its label cell spans 1700–2900.
            wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-150.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-150.0D) + wY) * Elements.PrintingScale, 1, 1));
            wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-200.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-200.0D) + wY) * Elements.PrintingScale, 1, 1));
            wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-150.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(1700, (-200.0D) + wY) * Elements.PrintingScale, 1, 1));
            wLines.Add(new Interface.Line(jalronix.G2.xy(2900, (-150.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(2900, (-200.0D) + wY) * Elements.PrintingScale, 1, 1));
            wLines.Add(new Interface.Line(jalronix.G2.xy(3200, (-150.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-200.0D) + wY) * Elements.PrintingScale, 1, 1));

            // The label is anchored at x 2625 inside the merged cell. CalcValue is formatted with
            // "0.00000", which rounds instead of truncating as the row values do.
            wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(2625, (-200) + wY) * Elements.PrintingScale, string.Format("計({0:0.00000})", printingData.QuaterCalcSummary_X1F.CalcValue), (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));

            // TrunValue is shown with two decimals and right-aligned like the row values. For
            // example, 3.5 gives "3.50" (4 characters) at x 3200 - 80 = 3120.
            string wOutFormula2 = string.Format("{0:##0.00}", printingData.QuaterCalcSummary_X1F.TrunValue);
            wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(3200 - 20 * wOutFormula2.Length, (-200) + wY) * Elements.PrintingScale, wOutFormula2, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));


            // The Y1F section starts at row slot 4, directly under the X1F total slot. Its offsets
            // are fixed, so its position does not depend on how many X1F rows were drawn. Its rows
            // and total row are drawn even when both first-floor lists are empty.
            for (int i = 0; i < printingData.QuarterCalcInfo_Y1F.Count; i++)
            {
                // The (4 + i) term shifts each row down four slots. For i = 0 the top is -200 - 25
                // = -225 and the bottom is -275.
                wLines.Add(new Interface.Line(jalronix.G2.xy(1700, ((4 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, ((4 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-50 + (4 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-50 + (4 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(1700, ((4 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(1700, (-50 + (4 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(2200, ((4 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(2200, (-50 + (4 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(2900, ((4 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(2900, (-50 + (4 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(3200, ((4 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-50 + (4 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));

                wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy((1750), (-50 + (4 + i) * -50) + wY) * Elements.PrintingScale, printingData.QuarterCalcInfo_Y1F[i].PositionStr, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));
                wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(2225, (-50 + (4 + i) * -50) + wY) * Elements.PrintingScale, printingData.QuarterCalcInfo_Y1F[i].CalcFormula, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));

                string wOutFormula = string.Format("{0:##0.00000}", Math.Truncate(printingData.QuarterCalcInfo_Y1F[i].CalcValue * 100000) * 0.00001D);
                wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(3200 - 20 * wOutFormula.Length, (-50 + (4 + i) * -50) + wY) * Elements.PrintingScale, wOutFormula, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));
            }
            // The Y1F total row is fixed at row slot 7 (y -375 to -425 after adding wY), with the
            // same merged label cell as the X1F total.
            wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-350.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-350.0D) + wY) * Elements.PrintingScale, 1, 1));
            wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-400.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-400.0D) + wY) * Elements.PrintingScale, 1, 1));
            wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-350.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(1700, (-400.0D) + wY) * Elements.PrintingScale, 1, 1));
            wLines.Add(new Interface.Line(jalronix.G2.xy(2900, (-350.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(2900, (-400.0D) + wY) * Elements.PrintingScale, 1, 1));
            wLines.Add(new Interface.Line(jalronix.G2.xy(3200, (-350.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-400.0D) + wY) * Elements.PrintingScale, 1, 1));

            // CalcValue is shown rounded to five decimals inside the label, anchored at the bottom
            // of slot 7.
            wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(2625, (-400) + wY) * Elements.PrintingScale, string.Format("計({0:0.00000})", printingData.QuaterCalcSummary_Y1F.CalcValue), (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));

            // TrunValue is shown with two decimals and right-aligned to x 3200 by its character
            // count.
            string wOutFormula3 = string.Format("{0:##0.00}", printingData.QuaterCalcSummary_Y1F.TrunValue);
            wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(3200 - 20 * wOutFormula3.Length, (-400) + wY) * Elements.PrintingScale, wOutFormula3, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));

            #region X2階
            // Unlike the first-floor sections, the X2F section and its total row appear only when
            // there is at least one entry. An empty list adds nothing.
            if (printingData.QuarterCalcInfo_X2F.Count > 0)
            {
                // Rows start at fixed slot 8, just below the Y1F total slot.
                for (int i = 0; i < printingData.QuarterCalcInfo_X2F.Count; i++)
                {
                    // For i = 0 the row spans y -425 to -475, the same as slot 8 under the general
                    // row formula.
                    wLines.Add(new Interface.Line(jalronix.G2.xy(1700, ((8 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, ((8 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                    wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-50 + (8 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-50 + (8 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                    wLines.Add(new Interface.Line(jalronix.G2.xy(1700, ((8 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(1700, (-50 + (8 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                    wLines.Add(new Interface.Line(jalronix.G2.xy(2200, ((8 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(2200, (-50 + (8 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                    wLines.Add(new Interface.Line(jalronix.G2.xy(2900, ((8 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(2900, (-50 + (8 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                    wLines.Add(new Interface.Line(jalronix.G2.xy(3200, ((8 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-50 + (8 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));

                    wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy((1750), (-50 + (8 + i) * -50) + wY) * Elements.PrintingScale, printingData.QuarterCalcInfo_X2F[i].PositionStr, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));
                    wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(2225, (-50 + (8 + i) * -50) + wY) * Elements.PrintingScale, printingData.QuarterCalcInfo_X2F[i].CalcFormula, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));

                    // Uses the same truncate-to-five-decimals step as every other data row,
                    // right-aligned against x 3200.
                    string wOutFormula = string.Format("{0:##0.00000}", Math.Truncate(printingData.QuarterCalcInfo_X2F[i].CalcValue * 100000) * 0.00001D);
                    wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(3200 - 20 * wOutFormula.Length, (-50 + (8 + i) * -50) + wY) * Elements.PrintingScale, wOutFormula, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));
                }
                // The X2F total row is fixed at slot 11 (y -575 to -625 after adding wY).
                wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-550.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-550.0D) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-600.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-600.0D) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-550.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(1700, (-600.0D) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(2900, (-550.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(2900, (-600.0D) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(3200, (-550.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-600.0D) + wY) * Elements.PrintingScale, 1, 1));

                // The label carries CalcValue rounded to five decimals, at the same x 2625 as the
                // other totals.
                wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(2625, (-600) + wY) * Elements.PrintingScale, string.Format("計({0:0.00000})", printingData.QuaterCalcSummary_X2F.CalcValue), (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));

                // Reuses the string variable from the X1F total; only the new value is used from
                // here on.
                wOutFormula2 = string.Format("{0:##0.00}", printingData.QuaterCalcSummary_X2F.TrunValue);
                wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(3200 - 20 * wOutFormula2.Length, (-600) + wY) * Elements.PrintingScale, wOutFormula2, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));
            }
            #endregion

            #region Y2階
            // The Y2F section is also drawn only when non-empty. Its rows start at fixed slot 12,
            // so the slots of a skipped X2F section stay blank between the Y1F total and these
            // rows.
            if (printingData.QuarterCalcInfo_Y2F.Count > 0)
            {
                for (int i = 0; i < printingData.QuarterCalcInfo_Y2F.Count; i++)
                {
                    // For i = 0 the row spans y -625 to -675, matching slot 12.
                    wLines.Add(new Interface.Line(jalronix.G2.xy(1700, ((12 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, ((12 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                    wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-50 + (12 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-50 + (12 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                    wLines.Add(new Interface.Line(jalronix.G2.xy(1700, ((12 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(1700, (-50 + (12 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                    wLines.Add(new Interface.Line(jalronix.G2.xy(2200, ((12 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(2200, (-50 + (12 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                    wLines.Add(new Interface.Line(jalronix.G2.xy(2900, ((12 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(2900, (-50 + (12 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));
                    wLines.Add(new Interface.Line(jalronix.G2.xy(3200, ((12 + i) * -50) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-50 + (12 + i) * -50) + wY) * Elements.PrintingScale, 1, 1));

                    wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy((1750), (-50 + (12 + i) * -50) + wY) * Elements.PrintingScale, printingData.QuarterCalcInfo_Y2F[i].PositionStr, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));
                    wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(2225, (-50 + (12 + i) * -50) + wY) * Elements.PrintingScale, printingData.QuarterCalcInfo_Y2F[i].CalcFormula, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));

                    // The same five-decimal truncation and 20-units-per-character right alignment
                    // as the other sections.
                    string wOutFormula = string.Format("{0:##0.00000}", Math.Truncate(printingData.QuarterCalcInfo_Y2F[i].CalcValue * 100000) * 0.00001D);
                    wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(3200 - 20 * wOutFormula.Length, (-50 + (12 + i) * -50) + wY) * Elements.PrintingScale, wOutFormula, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));
                }
                // The Y2F total row is fixed at slot 15 (y -775 to -825 after adding wY).
                wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-750.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-750.0D) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-800.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-800.0D) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(1700, (-750.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(1700, (-800.0D) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(2900, (-750.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(2900, (-800.0D) + wY) * Elements.PrintingScale, 1, 1));
                wLines.Add(new Interface.Line(jalronix.G2.xy(3200, (-750.0D) + wY) * Elements.PrintingScale, jalronix.G2.xy(3200, (-800.0D) + wY) * Elements.PrintingScale, 1, 1));

                // The label gives CalcValue rounded to five decimals, anchored at the bottom of
                // slot 15.
                wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(2625, (-800) + wY) * Elements.PrintingScale, string.Format("計({0:0.00000})", printingData.QuaterCalcSummary_Y2F.CalcValue), (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));

                // Overwrites the reused variable once more with Y2F's two-decimal TrunValue.
                wOutFormula2 = string.Format("{0:##0.00}", printingData.QuaterCalcSummary_Y2F.TrunValue);
                wTexts.Add(new PictureWriter.Interface.Text(jalronix.G2.xy(3200 - 20 * wOutFormula2.Length, (-800) + wY) * Elements.PrintingScale, wOutFormula2, (float)(Elements.FontSize * Elements.PrintingScale), (float)(Elements.FontSize * Elements.PrintingScale), 0));
            }
            #endregion

            //リストを配列に変換
            Lines_ = wLines.ToArray();
            // The arc, circle and point lists were never filled, so these three arrays come out
            // with zero length rather than null.
            Arcs_ = wArcs.ToArray();
            Circles_ = wCircles.ToArray();
            // The text array keeps insertion order: title first, then the left table rows, then
            // the right-table sections from top to bottom.
            Texts_ = wTexts.ToArray();
            Points_ = wPoints.ToArray();
        }
    }
}
