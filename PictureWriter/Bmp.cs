/*
 * Produces raster output from drawing elements or a grid: a file written by BmpWriter.Writer, an
 * in-memory Bitmap, or a one-page PDF wrapping a Bitmap. Each public overload converts its input
 * through a new CBmpData into the nested object lists the writer consumes, then hands them to the
 * internal overload. Elements go through MakeWriteData and grids through MakeTableData. ConvertPDF
 * serialises the bitmap into a memory stream and draws it onto a page sized to the image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using PictureWriter.BmpWriter.Data;
using PictureWriter.Interface;
using PictureWriter.Interface.Grid;

using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace PictureWriter
{
    public static class Bmp
    {
        /// <summary>
        /// A new Writer is created on every call, so no writer state carries over between outputs;
        /// the string Write returns is passed straight back.
        /// </summary>
        internal static string WritingData(List<List<object>> writeList, string path, string fileName)
        {
            var writer = new BmpWriter.Writer();
            return writer.Write(writeList, path, fileName);
        }

        public static string WritingData(Elements elements, string path, string fileName)
        {
            var cbmp = new CBmpData();
            return WritingData(cbmp.MakeWriteData(elements), path, fileName);
        }

        public static string WritingData(Grid grid, string path, string fileName)
        {
            var cbmp = new CBmpData();
            return WritingData(cbmp.MakeTableData(grid), path, fileName);
        }

        /// <summary>
        /// Builds the image in memory instead of writing a file, using the same nested list shape
        /// as WritingData.
        /// </summary>
        internal static Bitmap MakeBitmap(List<List<object>> writeList)
        {
            var writer = new BmpWriter.Writer();
            return writer.MakeBitmap(writeList);
        }

        public static Bitmap MakeBitmap(Elements elements)
        {
            var cbmp = new CBmpData();
            return MakeBitmap(cbmp.MakeWriteData(elements));
        }

        public static Bitmap MakeBitmap(Grid grid)
        {
            var cbmp = new CBmpData();
            return MakeBitmap(cbmp.MakeTableData(grid));
        }

        /// <summary>
        /// 作成したビットマップデータをPDFデータに変換して出力
        /// </summary>
        /// <param name="newBmp">出力用ビットマップデータ</param>
        /// <param name="filePath">ファイルパス</param>
        /// <param name="fileName">ファイル名（拡張子は別途提案する）</param>
        /// <returns>生成ファイルフルパス</returns>
        public static string ConvertPDF(Bitmap newBmp, string filePath, string fileName)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                newBmp.Save(stream, ImageFormat.Bmp);
                // Saving leaves the stream position at the end, so it is rewound before
                // XImage.FromStream reads the image back.
                stream.Seek(0, System.IO.SeekOrigin.Begin);

                using (var document = new PdfDocument())
                {
                    var page = document.AddPage();

                    using (var im = XImage.FromStream(stream))
                    {
                        // The page takes the image's point size, so drawing at 0,0 fills the page
                        // exactly with no scaling.
                        page.Width = im.PointWidth;
                        page.Height = im.PointHeight;

                        using (var xgraphics = XGraphics.FromPdfPage(page))
                            xgraphics.DrawImage(im, 0, 0);
                    }

                    // ".pdf" is always appended, so fileName should come without an extension.
                    var outputFilePath = System.IO.Path.Combine(filePath, fileName + ".pdf");

                    try
                    {
                        document.Save(outputFilePath); // ファイルの保存
                    }
                    catch (Exception ex)
                    {
                        // A save failure is shown to the user in a message box and then rethrown,
                        // so the caller still sees the exception and gets no path.
                        MessageBox.Show($"図書出力に失敗しました。:{ex.Message}");
                        throw ex;
                    }
                    return outputFilePath;
                }
            }
        }
    }
}
