/*
 * Produces the per-floor wall-amount plan from a calculation that includes the general method,
 * floor area, both heights and N-value evaluation, with the legacy flag added when the calculation
 * mode is 0. PrintingCalculation reruns the calculation and converts it for one floor.
 * WritePrintingData writes that floor's data as PDF, Jww or DXF, depending on the PrintingMode
 * setting, and names the file after the floor.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using WallamountCalc;
using WallamountCalc.Printing;
using WallamountCalc.Printing.WallamountFloorPlan;

namespace Main.WallamountCheck
{
    class WallamountPrintingWFP
    {
        private const double Gtol = 0.1; // 誤差

        /// <summary>
        /// 保持クラス
        /// </summary>
        internal JDTImplementPrinting Wallamount { get; set; }

        //計算モード
        WALLAMOUNT_CALCULATION_MODE mode = WALLAMOUNT_CALCULATION_MODE.WALLAMOUNT_GENERAL_METHOD | WALLAMOUNT_CALCULATION_MODE.FLOOR_AREA
            | WALLAMOUNT_CALCULATION_MODE.BUILDING_HEIGHT | WALLAMOUNT_CALCULATION_MODE.FOUNDATION_HEIGHT | WALLAMOUNT_CALCULATION_MODE.EVALUATE_NVALUE;

        /// <summary>
        /// The floor is appended when the file is written, so floor 1 gives "壁量平面図(1F)".
        /// </summary>
        private const string fileName = @"壁量平面図";

        /// <summary>
        /// 床面積計算書印刷クラスの保持
        /// </summary>
        public WallamountPrintingWFP()
        {
            if (MainWindow.jdtData.arTGAISYUU.計算モード == 0)
            {
                //2024 4.17 壁量計算書の計算モード 計算モードが０の時、２階床の出力を行う
                mode |= WALLAMOUNT_CALCULATION_MODE.LEGACY_MODE;
            }

            // Built once in the constructor and shared by both methods.
            Wallamount = new JDTImplementPrinting(MainWindow.jdtData, mode);
        }

        /// <summary>
        /// 床面積計算書印刷データの取得
        /// </summary>
        public PrintingData PrintingCalculation(int floorNumber)
        {
            PrintingMain<GARROLIN.JDT.JDTFile> printing = new PrintingMain<GARROLIN.JDT.JDTFile>(Wallamount);
            // The floor number selects which floor's data PrintingMain returns; the whole
            // calculation still runs on every call.
            var result = printing.PrintingCalculation(Wallamount.Calculation(mode), floorNumber);
            return result;
        }

        /// <summary>
        /// 床面積計算書の出力
        /// </summary>
        public string WritePrintingData(int floorNumber, PrintingData data, string path)
        {
            try
            {
                // The wait cursor is reset in the finally block, even when a writer throws.
                Mouse.OverrideCursor = Cursors.Wait;

                if (Main.Properties.Settings.Default.PrintingMode == 0)
                {
                    // PrintingMode 0 builds the elements with true, draws them to a bitmap and
                    // converts that to PDF. The using block disposes of the bitmap once the
                    // conversion returns.
                    using (Bitmap bitmap = PictureWriter.Bmp.MakeBitmap(new PictureWriter.WallamountFloorPlan.Elements(data, true)))
                    {
                        string result = PictureWriter.Bmp.ConvertPDF(bitmap, path, fileName + $"({floorNumber}F)");
                        return result;
                    }
                }
                else if (Main.Properties.Settings.Default.PrintingMode == 1)
                {
                    // PrintingMode 1 writes Jww output with the elements built with false.
                    string result = PictureWriter.Jww.WritingData(new PictureWriter.WallamountFloorPlan.Elements(data, false), path, fileName + $"({floorNumber}F)");
                    return result;
                }
                else
                {
                    // Any PrintingMode other than 0 or 1 writes DXF output.
                    string result = PictureWriter.Dxf.WritingData(new PictureWriter.WallamountFloorPlan.Elements(data, false), path, fileName + $"({floorNumber}F)");
                    return result;
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

    }
}
