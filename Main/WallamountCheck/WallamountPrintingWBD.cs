/*
 * Produces a per-floor diagram from the floor-area calculation and writes it to a file. Callers
 * first get PrintingData for a floor from PrintingCalculation, which reruns the calculation on
 * every call. They then pass that data and the floor number to WritePrintingData, which picks PDF,
 * Jww or DXF output from the application's PrintingMode setting and returns the writer's result.
 * The calculation object is built once in the constructor from the main window's data.
 */
using WallamountCalc;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using WallamountCalc.Printing;
using WallamountCalc.Printing.WallamountBasisDiagram;

namespace Main.WallamountCheck
{
    class WallamountPrintingWBD
    {
        private const double Gtol = 0.1; // 誤差

        /// <summary>
        /// 保持クラス
        /// </summary>
        internal JDTImplementPrinting Wallamount { get; set; }

        //計算モード
        WALLAMOUNT_CALCULATION_MODE mode = WALLAMOUNT_CALCULATION_MODE.FLOOR_AREA;

        /// <summary>
        /// This is the base file name. The writers receive it with the floor number appended, so
        /// floor 2 gives "床面積図(2F)".
        /// </summary>
        private const string fileName = @"床面積図";

        /// <summary>
        /// 床面積計算書印刷クラスの保持
        /// </summary>
        public WallamountPrintingWBD()
        {
            if (MainWindow.jdtData.arTGAISYUU.計算モード == 0)
            {
                //2024 4.17 壁量計算書の計算モード 計算モードが０の時、２階床の出力を行う
                mode |= WALLAMOUNT_CALCULATION_MODE.LEGACY_MODE;
            }

            Wallamount = new JDTImplementPrinting(MainWindow.jdtData, mode);
        }

        /// <summary>
        /// 床面積計算書印刷データの取得
        /// </summary>
        public PrintingData PrintingCalculation(int floorNumber)
        {
            // PrintingMain receives the calculation object through its printing interface, which
            // also supplies the grid lines.
            PrintingMain<GARROLIN.JDT.JDTFile> printing = new PrintingMain<GARROLIN.JDT.JDTFile>(Wallamount);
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
                // The wait cursor is cleared in the finally block, even when a writer throws.
                Mouse.OverrideCursor = Cursors.Wait;

                if (Main.Properties.Settings.Default.PrintingMode == 0)
                {
                    // PrintingMode 0 builds the elements with true, draws them to a bitmap and
                    // converts that to PDF. The using block disposes of the bitmap after the
                    // conversion.
                    using (Bitmap bitmap = PictureWriter.Bmp.MakeBitmap(new PictureWriter.WallamountBasisDiagram.Elements(data, true)))
                    {
                        string result = PictureWriter.Bmp.ConvertPDF(bitmap, path, fileName + $"({floorNumber}F)");
                        return result;
                    }
                }
                else if (Main.Properties.Settings.Default.PrintingMode == 1)
                {
                    // PrintingMode 1 writes Jww output; any other value falls through to DXF
                    // output.
                    string result = PictureWriter.Jww.WritingData(new PictureWriter.WallamountBasisDiagram.Elements(data, false), path, fileName + $"({floorNumber}F)");
                    return result;
                }
                else
                {
                    string result = PictureWriter.Dxf.WritingData(new PictureWriter.WallamountBasisDiagram.Elements(data, false), path, fileName + $"({floorNumber}F)");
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
