/*
 * Produces the floor-area table from a calculation run with only the floor-area flag (plus legacy
 * when the calculation mode is 0), and writes it to a single file. PrintingCalculation reruns the
 * calculation and converts the result into one PrintingData object. That object is passed to
 * WritePrintingData, which chooses PDF, Jww or DXF output from the PrintingMode setting and
 * returns the writer's result.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using WallamountCalc;
using WallamountCalc.Printing;
using WallamountCalc.Printing.WallamountFloorArea;

namespace Main.WallamountCheck
{
    class WallamountPrintingWFA
    {
        private const double Gtol = 0.1; // 誤差

        /// <summary>
        /// 保持クラス
        /// </summary>
        internal JDTImplementPrinting Wallamount { get; set; }

        //計算モード
        WALLAMOUNT_CALCULATION_MODE mode = WALLAMOUNT_CALCULATION_MODE.FLOOR_AREA;

        /// <summary>
        /// No floor number is appended, so every call writes to the same name under the given path.
        /// </summary>
        private const string fileName = @"床面積表";

        /// <summary>
        /// 床面積計算書印刷クラスの保持
        /// </summary>
        public WallamountPrintingWFA()
        {
            if (MainWindow.jdtData.arTGAISYUU.計算モード == 0)
            {
                //2024 4.17 壁量計算書の計算モード 計算モードが０の時、２階床の出力を行う
                mode |= WALLAMOUNT_CALCULATION_MODE.LEGACY_MODE;
            }

            // Built once; both methods use this same object.
            Wallamount = new JDTImplementPrinting(MainWindow.jdtData, mode);
        }

        /// <summary>
        /// 床面積計算書印刷データの取得
        /// </summary>
        public PrintingData PrintingCalculation()
        {
            PrintingMain<GARROLIN.JDT.JDTFile> printing = new PrintingMain<GARROLIN.JDT.JDTFile>(Wallamount);
            // Calculation is rerun on every call rather than reused from an earlier call.
            var result = printing.PrintingCalculation(Wallamount.Calculation(mode));
            return result;
        }

        /// <summary>
        /// 床面積計算書の出力
        /// </summary>
        public string WritePrintingData(PrintingData data, string path)
        {
            try
            {
                // The wait cursor is reset in the finally block, even when conversion or writing
                // throws.
                Mouse.OverrideCursor = Cursors.Wait;

                if (Main.Properties.Settings.Default.PrintingMode == 0)
                {
                    // PrintingMode 0 builds the elements with true, draws them to a bitmap and
                    // converts that to PDF; the bitmap is disposed of after the conversion.
                    using (Bitmap wfaBitmap = PictureWriter.Bmp.MakeBitmap(new PictureWriter.WallamountFloorArea.Elements(data, true)))
                    {
                        string result = PictureWriter.Bmp.ConvertPDF(wfaBitmap, path, fileName);
                        return result;
                    }
                }
                else if (Main.Properties.Settings.Default.PrintingMode == 1)
                {
                    // PrintingMode 1 writes Jww output; any other value writes DXF output, and
                    // both build the elements with false.
                    string result = PictureWriter.Jww.WritingData(new PictureWriter.WallamountFloorArea.Elements(data, false), path, fileName);
                    return result;
                }
                else
                {
                    string result = PictureWriter.Dxf.WritingData(new PictureWriter.WallamountFloorArea.Elements(data, false), path, fileName);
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
