/*
 * Renders grouped drawing objects onto a large white bitmap and saves the result as a BMP file.
 * Write calls MakeBitmap, which puts the origin near the canvas's top-left with Y pointing up and
 * paints each list of lines, arcs or strings in the order given. It then passes the canvas to
 * CutBitmap, which finds the bounding box of non-white pixels and copies it, plus a 20-pixel
 * margin, into a new bitmap that is saved. A failure during drawing or saving is shown in a
 * message box instead of being thrown.
 */
using CG;
using jalronix;
using PictureWriter.BmpWriter.BmpClasses;
using PictureWriter.JwwWriter.JwwClasses;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace PictureWriter.BmpWriter
{
    /// <summary>
    /// Bmpを出力するためのクラスです
    /// </summary>
    class Writer : JwdHeader
    {
        internal Writer() { }

        /// <summary>
        /// Builds the bitmap from data and saves it as fileName plus ".bmp" under path. The full
        /// path is returned whether or not saving succeeded; a failure shows up only as a message
        /// box.
        /// </summary>
        internal string Write(List<List<object>> data, string path, string fileName)
        {
            string fullpath = Path.Combine(path, fileName + ".bmp");
            try
            {
                // MakeBitmap returns the cropped copy, not the full canvas.
                Bitmap bmp = MakeBitmap(data);
                bmp.Save(fullpath, ImageFormat.Bmp);
            }
            catch (Exception ex)
            {
                MessageBox.Show("図書出力に失敗しました。:" + ex.Message);
            }
            return fullpath;
        }

        public Bitmap MakeBitmap(List<List<object>> data)
        {
            // The page is 8.27 by 11.69 inches at 300 dpi, which gives 2481 by 3507 dots after
            // truncation.
            int dpi = 300;

            double wmm = 8.27;      //幅（inch）
            double hmm = 11.69;     //高さ（inch）

            //幅dot
            int wdot = (int)(wmm * dpi);
            int hdot = (int)(hmm * dpi);

            // The canvas is four page sizes wide and high, 9924 by 14028 pixels. It is disposed
            // when the method ends, which works because CutBitmap returns a new bitmap.
            using (Bitmap bmp = new Bitmap(wdot * 4, hdot * 4))
            {
                using (Graphics gr = Graphics.FromImage(bmp))
                {
                    // Opaque white background, since CutBitmap treats any other colour as drawn
                    // content.
                    gr.Clear(Color.FromArgb(255, 255, 255, 255));
                    // The origin moves to (1240, 1753), and Y is flipped so positive Y points up.
                    // Points more than 1240 units left of the origin or 1753 above it fall outside
                    // the canvas.
                    gr.TranslateTransform(wdot / 2, hdot / 2);
                    gr.ScaleTransform(1f, -1f);

                    // Each inner list is drawn according to the type of its first element, so
                    // lists must be non-empty and hold only one type.
                    foreach (List<object> item in data)
                    {
                        if (item[0] is BmpLine)
                        {
                            foreach (BmpLine line in item)
                            {
                                using (Pen penLine = new Pen(line.color, line.w))
                                {
                                    // 破線スタイルの設定
                                    if (line.dashStyle != 0 && line.dashStyle != 1) // 0と1は実線扱い
                                    {
                                        // Custom pattern values are scaled by the pen width, so
                                        // style 4 with width 2 draws 12-pixel dashes and 4-pixel
                                        // gaps.
                                        penLine.DashStyle = DashStyle.Custom;
                                        penLine.DashPattern = ConvertDashPattern(line.dashStyle);
                                    }

                                    gr.DrawLine(penLine, (float)line.p1.X, (float)line.p1.Y, (float)line.p2.X, (float)line.p2.Y);
                                }
                            }
                        }

                        if (item[0] is BmpArc)
                        {
                            foreach (BmpArc arc in item)
                            {
                                using (Pen penLine = new Pen(arc.color, arc.w))
                                {
                                    // DrawArc takes a bounding square with side 2r starting at p1.
                                    V2D p1 = G2.pvtd(arc.pc, G2.xy(1, 0), -arc.r, -arc.r);
                                    V2D p2 = G2.pvtd(arc.pc, G2.xy(1, 0), arc.r, arc.r);
                                    // The sweep is end minus start, plus 360 when the end angle is
                                    // smaller: 300 to 30 degrees sweeps 90, and a circle sweeps
                                    // 360. Because Y is flipped, angles run counterclockwise on
                                    // the image.
                                    gr.DrawArc(
                                            penLine,
                                            (float)p1.X,
                                            (float)p1.Y,
                                            arc.r * 2,
                                            arc.r * 2,
                                            arc.sdo,
                                            arc.edo - arc.sdo + (arc.edo < arc.sdo ? 360 : 0)
                                            );
                                }
                            }
                        }

                        if (item[0] is BmpString)
                        {
                            foreach (BmpString text in item)
                            {
                                using (GraphicsPath graphicsPath = new GraphicsPath())
                                {
                                    using (Matrix matrix = new Matrix())
                                    {
                                        using (var font = new Font(text.fontname, text.fontsize))
                                        {
                                            using (SolidBrush brush = new SolidBrush(text.color))
                                            {
                                                // Starting the layout at -fontsize in the path's
                                                // Y-down space puts the top of the text about
                                                // fontsize above its anchor, so the anchor sits near
                                                // the text's lower-left.
                                                graphicsPath.AddString(text.str, font.FontFamily, (int)font.Style, font.SizeInPoints, new PointF(0, -text.fontsize), StringFormat.GenericDefault);

                                                // Rotating by -deg in the Y-down path space turns
                                                // the text counterclockwise by deg once it is
                                                // flipped. The translate uses -pc.Y because the
                                                // extra flip below turns it back into pc.Y.
                                                matrix.Rotate(-text.deg, MatrixOrder.Append);
                                                matrix.Translate((float)text.pc.X, (float)-text.pc.Y, MatrixOrder.Append);
                                                graphicsPath.Transform(matrix);
                                                // Flipping the world back for this fill keeps the
                                                // glyphs upright instead of mirrored, and Save and
                                                // Restore keep that flip from affecting later items.
                                                GraphicsState state = gr.Save();
                                                gr.ScaleTransform(1f, -1f);
                                                gr.FillPath(brush, graphicsPath);
                                                gr.Restore(state);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //余白カット
                return CutBitmap(bmp);
            }
        }
        /// <summary>
        /// 破線スタイルを変換する
        /// </summary>
        /// <param name="penStyle">線種(破線スタイル)</param>
        /// <returns></returns>
        private float[] ConvertDashPattern(int penStyle)
        {

            // Values alternate dash and gap lengths in multiples of the pen width. Styles 0 and 1
            // and unknown styles get the same single-value pattern.
            switch (penStyle) {
                case 0:
                case 1:
                    return new float[] { 5 };
                case 2:
                    return new float[] {2f, 2f};
                case 3:
                    return new float[] {4f, 4f};
                case 4:
                    return new float[] {6f, 2f};
                case 5:
                    return new float[] {5f, 1f, 1f, 1f};
                case 6:
                    return new float[] {10f, 2f, 2f, 2f};
                case 7:
                    return new float[] {3f, 1f, 1f, 1f, 1f, 1f};
                case 8:
                    return new float[] {8f, 2f, 1f, 2f, 1f, 2f};
                default:
                    return new float[] { 5 };
            }
        }

        /// <summary>
        /// 白余白カット
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        private static Bitmap CutBitmap(Bitmap bmp)
        {
            // The scan treats the buffer as 4 bytes per pixel in blue, green, red, alpha order
            // with no row padding, matching the 32-bit ARGB format a new Bitmap uses by default. n
            // steps over the alpha bytes, so n-3 to n-1 are the colour bytes.
            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);

            // Bitmapをロック
            BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.ReadOnly, bmp.PixelFormat);

            // ビットマップデータをコピー
            int byteCount = Math.Abs(bmpData.Stride) * bmpData.Height;
            // The whole pixel buffer is copied out so it can be scanned after the lock is
            // released.
            byte[] bmpBytes = new byte[byteCount];
            Marshal.Copy(bmpData.Scan0, bmpBytes, 0, bmpBytes.Length);

            // Bitmapをアンロック
            bmp.UnlockBits(bmpData);

            // 最大値・最小値を取得するための変数
            int xMax = bmp.Width;
            int yMax = bmp.Height;
            int xMin = 0;
            int yMin = 0;

            // 左上から右下に一つずつみていく
            for (int n = 3; n < bmpBytes.Length; n += 4)
            {
                // ピクセルのRGBの値が255,255,255 = 白ではなかったとき
                if (bmpBytes[n - 1] != 255 || bmpBytes[n - 2] != 255 || bmpBytes[n - 3] != 255)
                {
                    // 横は幅で割った余り、縦は幅で割った商（1ピクセル4Byte）
                    int x = (n / 4) % bmp.Width;
                    // n / 4 is the pixel index; with a width of 9924, pixel 19850 is at x 2, y 2.
                    int y = (n / 4) / bmp.Width;

                    if (xMax > x)
                    { xMax = x; }
                    if (yMax > y)
                    { yMax = y; }
                    if (xMin < x)
                    { xMin = x; }
                    if (yMin < y)
                    { yMin = y; }
                }
            }
            // 切り出すサイズ
            var rectWork = new Rectangle(xMax - 20, yMax - 20, xMin - xMax + 40, yMin - yMax + 40);

            // Img2に書き込み
            var img2 = new Bitmap(rectWork.Width, rectWork.Height);
            // The crop box adds 20 pixels on each side: content from x 100 to 300 gives a box
            // starting at x 80 that is 240 wide. DrawImage copies that source region to the
            // top-left of the new bitmap.
            using (Graphics g = Graphics.FromImage(img2))
            {
                g.DrawImage(
                    bmp,
                    0, 0, rectWork,
                    GraphicsUnit.Pixel);
            }

            // The caller owns the returned bitmap, while MakeBitmap disposes the source canvas.
            return img2;
        }
    }
}
