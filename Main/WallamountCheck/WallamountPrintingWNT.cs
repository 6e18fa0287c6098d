/*
 * Produces the per-floor N-value table from a calculation run with only the N-value flag, plus
 * legacy when the calculation mode is 0. PrintingCalculation returns a list of PrintingData for
 * one floor. WritePrintingData turns that list into a grid, tells the grid whether legacy mode is
 * on, and writes it as PDF, Jww or DXF according to the PrintingMode setting, with the floor
 * number in the file name.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using WallamountCalc;
using WallamountCalc.Printing;
using WallamountCalc.Printing.WallamountNValTable;

namespace Main.WallamountCheck
{
    class WallamountPrintingWNT
    {
        private const double Gtol = 0.1; // 誤差

        /// <summary>
        /// 保持クラス
        /// </summary>
        internal JDTImplementPrinting Wallamount { get; set; }

        //計算モード
        WALLAMOUNT_CALCULATION_MODE mode = WALLAMOUNT_CALCULATION_MODE.EVALUATE_NVALUE;

        /// <summary>
        /// The floor is appended when the file is written, so floor 2 gives "N値計算表(2F)".
        /// </summary>
        private const string fileName = @"N値計算表";

        /// <summary>
        /// 床面積計算書印刷クラスの保持
        /// </summary>
        public WallamountPrintingWNT()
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
        public List<PrintingData> PrintingCalculation(int floorNumber)
        {
            PrintingMain<GARROLIN.JDT.JDTFile> printing = new PrintingMain<GARROLIN.JDT.JDTFile>(Wallamount);
            // The calculation is rerun on every call, and the floor number picks the rows
            // PrintingMain returns.
            var result = printing.PrintingCalculation(Wallamount.Calculation(mode), floorNumber);
            return result;
         }

        /// <summary>
        /// 床面積計算書の出力
        /// </summary>
        public string WritePrintingData(int floorNumber, List<PrintingData> data, string path)
        {
            try
            {
                // The wait cursor is reset in the finally block, even when a writer throws.
                Mouse.OverrideCursor = Cursors.Wait;

                if (Main.Properties.Settings.Default.PrintingMode == 0)
                {
                    // The second argument is true exactly when the constructor added LEGACY_MODE,
                    // that is, when 計算モード was 0. For example, EVALUATE_NVALUE | LEGACY_MODE gives
                    // true, and EVALUATE_NVALUE alone gives false. The third argument is true only
                    // on this bitmap-to-PDF path.
                    using (Bitmap bitmap = PictureWriter.Bmp.MakeBitmap(new PictureWriter.WallamountNValTable.Grid(data, (mode & WALLAMOUNT_CALCULATION_MODE.LEGACY_MODE) > 0 ? true : false, true)))
                    {
                        string result = PictureWriter.Bmp.ConvertPDF(bitmap, path, fileName + $"({floorNumber}F)");
                        return result;
                    }
                }
                else if (Main.Properties.Settings.Default.PrintingMode == 1)
                {
                    // PrintingMode 1 writes Jww output with the same legacy test and false as the
                    // last argument.
                    string result = PictureWriter.Jww.WritingData(new PictureWriter.WallamountNValTable.Grid(data, (mode & WALLAMOUNT_CALCULATION_MODE.LEGACY_MODE) > 0 ? true : false, false), path, fileName + $"({floorNumber}F)");
                    return result;
                }
                else
                {
                    // Any PrintingMode other than 0 or 1 writes DXF output.
                    string result = PictureWriter.Dxf.WritingData(new PictureWriter.WallamountNValTable.Grid(data, (mode & WALLAMOUNT_CALCULATION_MODE.LEGACY_MODE) > 0 ? true : false, false), path, fileName + $"({floorNumber}F)");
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
