/*
 * Produces the wall-amount calculation table and writes it to a single file. PrintingCalculation
 * reruns the calculation with this class's flags (general method, floor area and both heights,
 * plus legacy when the calculation mode is 0) and returns a list of PrintingData.
 * WritePrintingData turns that list into a grid and writes it as PDF, Jww or DXF, depending on the
 * PrintingMode setting.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using WallamountCalc;
using WallamountCalc.Printing;
using WallamountCalc.Printing.WallamountCalcTable;

namespace Main.WallamountCheck
{
    class WallamountPrintingWCT
    {
        private const double Gtol = 0.1; // 誤差

        /// <summary>
        /// Built once in the constructor and shared by both methods, so the table is written from
        /// the same object that produced the data.
        /// </summary>
        private JDTImplementPrinting wallamount;

        //計算モード
        WALLAMOUNT_CALCULATION_MODE mode = WALLAMOUNT_CALCULATION_MODE.WALLAMOUNT_GENERAL_METHOD | WALLAMOUNT_CALCULATION_MODE.FLOOR_AREA
            | WALLAMOUNT_CALCULATION_MODE.BUILDING_HEIGHT | WALLAMOUNT_CALCULATION_MODE.FOUNDATION_HEIGHT;

        /// <summary>
        /// Used as it is; the output is not split by floor, unlike the per-floor writers.
        /// </summary>
        private const string fileName = @"壁量計算表";

        /// <summary>
        /// 床面積計算書印刷クラスの保持
        /// </summary>
        public WallamountPrintingWCT()
        {
            if (MainWindow.jdtData.arTGAISYUU.計算モード == 0)
            {
                //2024 4.17 壁量計算書の計算モード 計算モードが０の時、２階床の出力を行う
                mode |= WALLAMOUNT_CALCULATION_MODE.LEGACY_MODE;
            }

            wallamount = new JDTImplementPrinting(MainWindow.jdtData, mode);
        }

        /// <summary>
        /// 床面積計算書印刷データの取得
        /// </summary>
        public List<PrintingData> PrintingCalculation()
        {
            PrintingMain<GARROLIN.JDT.JDTFile> printing = new PrintingMain<GARROLIN.JDT.JDTFile>(wallamount);
            // Takes no floor argument and returns a list covering the whole table.
            var result = printing.PrintingCalculation(wallamount.Calculation(mode));
            return result;
        }

        /// <summary>
        /// 床面積計算書の出力
        /// </summary>
        public string WritePrintingData(List<PrintingData> data, string path)
        {
            try
            {
                // The wait cursor is cleared in the finally block, even when a writer throws.
                Mouse.OverrideCursor = Cursors.Wait;

                if (Main.Properties.Settings.Default.PrintingMode == 0)
                {
                    // The grid also takes the mode flags and the ground type and seismic region
                    // factor from the calculation object's base input. The last argument is true
                    // only on this bitmap-to-PDF path.
                    using (Bitmap bitmap = PictureWriter.Bmp.MakeBitmap(new PictureWriter.WallamountCalcTable.Grid(data, mode, wallamount.WallamountBaseInput.GroundType, wallamount.WallamountBaseInput.SeismicForceRegionFactor, true)))
                    {
                        string result = PictureWriter.Bmp.ConvertPDF(bitmap, path, fileName);
                        return result;
                    }
                }
                else if (Main.Properties.Settings.Default.PrintingMode == 1)
                {
                    // PrintingMode 1 writes Jww output with the last argument set to false.
                    string result = PictureWriter.Jww.WritingData(new PictureWriter.WallamountCalcTable.Grid(data, mode, wallamount.WallamountBaseInput.GroundType, wallamount.WallamountBaseInput.SeismicForceRegionFactor, false), path, fileName);
                    return result;
                }
                else
                {
                    // Any PrintingMode other than 0 or 1 ends up here and writes DXF output.
                    string result = PictureWriter.Dxf.WritingData(new PictureWriter.WallamountCalcTable.Grid(data, mode, wallamount.WallamountBaseInput.GroundType, wallamount.WallamountBaseInput.SeismicForceRegionFactor, false), path, fileName);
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
