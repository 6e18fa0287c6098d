/*
 * Converts drawing elements and table grids into lists of BmpLine, BmpArc and BmpString objects
 * grouped by kind, which is the list-of-lists form that Writer.MakeBitmap paints. Each inner list
 * holds one kind only and is added only when it has items, because the painter picks how to draw a
 * whole list from its first item. MakeWriteData maps shapes one to one. MakeTableData lays out
 * grid cells row by row, turning cell borders into lines and cell text into strings.
 */
using PictureWriter.BmpWriter.BmpClasses;
using PictureWriter.Interface;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace PictureWriter.BmpWriter.Data
{
    class CBmpData
    {
        /// <summary>
        /// 引数のデータをBmpに書き込みできるように変換する
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        internal List<List<object>> MakeWriteData(Elements elements)
        {
            // Each kind goes into its own list so every inner list of the result holds one type,
            // since MakeBitmap casts every element of a list to the type of its first one.
            List<object> lines = new List<object>();
            List<object> arcs = new List<object>();
            List<object> strs = new List<object>();

            //線
            foreach (PictureWriter.Interface.Line item in elements.Lines)
            {
                BmpLine bmp = new BmpLine();
                bmp.color = Color.Black;
                // The style number is kept as is; MakeBitmap draws 0 and 1 solid and maps other
                // values through ConvertDashPattern.
                bmp.dashStyle = item.penStyle;
                bmp.p1.X = item.p1.X;
                bmp.p1.Y = item.p1.Y;
                bmp.p2.X = item.p2.X;
                bmp.p2.Y = item.p2.Y;
                // The int cast truncates, so a width of 2.7 becomes a 2-pixel pen.
                bmp.w = (int)item.w;
                lines.Add(bmp);
            }

            //円
            foreach (Arc item in elements.Arcs)
            {
                BmpArc bmp = new BmpArc();
                bmp.pc.X = item.pc.X;
                bmp.pc.Y = item.pc.Y;
                // Arcs always get a 1-pixel pen, and their colour keeps the BmpArc default.
                bmp.w = 1;
                bmp.r = item.r;
                bmp.sdo = item.sdo;
                bmp.edo = item.edo;
                arcs.Add(bmp);

            }
            foreach (Circle item in elements.Circles)
            {
                BmpArc bmp = new BmpArc();
                bmp.pc.X = item.pc.X;
                bmp.pc.Y = item.pc.Y;
                bmp.w = 1;
                bmp.r = item.r;
                // A circle becomes an arc from 0 to 360 degrees, which MakeBitmap turns into a
                // full 360-degree sweep.
                bmp.sdo = 0;
                bmp.edo = 360;
                arcs.Add(bmp);

            }
            //文字
            foreach (PictureWriter.Interface.Text item in elements.Texts)
            {
                BmpString bmp = new BmpString();
                bmp.pc.X = item.pc.X;
                bmp.pc.Y = item.pc.Y;
                bmp.deg = (float)item.deg;
                // Every text uses this one fixed font name. The element's w value becomes the font
                // size after truncation, so 10.5 gives 10.
                bmp.fontname = "ＭＳ ゴシック";
                bmp.fontsize = (int)item.w;
                bmp.str = item.str;
                strs.Add(bmp);

            }

            //出力データ作成
            List<List<object>> data = new List<List<object>>();
            // Empty kinds are left out because MakeBitmap reads item[0] of every inner list. The
            // order lines, arcs, strings is also the paint order, so text ends up over the shapes.
            if (lines.Count > 0) data.Add(lines);
            if (arcs.Count > 0) data.Add(arcs);
            if (strs.Count > 0) data.Add(strs);


            return data;
        }

        /// <summary>
        /// Lays out the grid as a table with its top-left corner at (0, 0) and Y growing upward, so
        /// rows stack at negative Y. Returns the lines list and then the strings list, each only
        /// when it has items.
        /// </summary>
        internal List<List<object>> MakeTableData(Interface.Grid.Grid grid)
        {
            List<object> lines = new List<object>();
            List<object> strs = new List<object>();

            // xmember is the left edge of the current cell, ymember is the top edge of the current
            // row, and maxHeightMember is the height of the tallest visible cell seen so far in
            // the row.
            double xmember = 0;
            double ymember = 0;
            double maxHeightMember = 0;

            //文字
            foreach (Interface.Grid.Column[] item in new Interface.Grid.Column[][] { new Interface.Grid.Column[] { grid.Title }, }.Concat(grid.Header.Rows).Concat(grid.Data.Rows).Concat(grid.Footer.Rows))
            {
                //上記行周りで
                xmember = 0;
                // The title acts as a one-cell first row, followed by header, data and footer
                // rows. Each row starts where the previous row's tallest cell ended: cells of
                // height 10 and 15 put the next row's top 15 lower. The first row starts at Y 0
                // because the height is still 0.
                ymember -= maxHeightMember;
                maxHeightMember = 0;
                //列分繰り返す
                foreach (Interface.Grid.Column column in item)
                {
                    //境界を超えたらもう何もしない
                    if (column == null) break;
                    // A hidden cell takes no space, because continue skips the xmember step, so
                    // the next visible cell starts at this cell's left edge.
                    if (!column.Visible) continue;

                    // Only visible cells count toward the row height. Each cell's borders still
                    // use its own Height, so a short cell in a tall row is boxed at its own size.
                    if (maxHeightMember < column.Height) maxHeightMember = column.Height;

                    //上罫線
                    if (column.BorderTop)
                    {
                        BmpLine line = new BmpLine();
                        line.color = Color.Black;
                        line.p1.X = xmember;
                        line.p1.Y = ymember;
                        line.p2.X = xmember + column.Width;
                        line.p2.Y = ymember;
                        line.w = 1;
                        lines.Add(line);
                    }
                    //下罫線
                    if (column.BorderButtom)
                    {
                        BmpLine line = new BmpLine();
                        line.color = Color.Black;
                        line.p1.X = xmember;
                        // Y grows upward after MakeBitmap's flip, so the bottom border lies Height
                        // below the top.
                        line.p1.Y = ymember + -column.Height;
                        line.p2.X = xmember + column.Width;
                        line.p2.Y = ymember + -column.Height;
                        line.w = 1;
                        lines.Add(line);
                    }

                    //左罫線
                    if (column.BorderLeft)
                    {
                        BmpLine line = new BmpLine();
                        line.color = Color.Black;
                        line.p1.X = xmember;
                        line.p1.Y = ymember;
                        line.p2.X = xmember;
                        line.p2.Y = ymember + -column.Height;
                        line.w = 1;
                        lines.Add(line);
                    }

                    //右罫線
                    if (column.BorderRight)
                    {
                        BmpLine line = new BmpLine();
                        line.color = Color.Black;
                        line.p1.X = xmember + column.Width;
                        line.p1.Y = ymember;
                        line.p2.X = xmember + column.Width;
                        line.p2.Y = ymember + -column.Height;
                        line.w = 1;
                        lines.Add(line);
                    }

                    //文字設定
                    if (!string.IsNullOrEmpty(column.Text))
                    {
                        BmpString str = new BmpString();

                        // The anchor sits MargenLeft right of the cell's left edge and Height plus
                        // MargenTop below its top: a top of -20, Height 10 and MargenTop 2 give Y
                        // -32. The font size is not set, so the BmpString default applies.
                        str.pc.X = xmember + column.MargenLeft;
                        str.pc.Y = ymember - column.Height + -column.MargenTop;
                        str.fontname = "ＭＳ ゴシック";
                        str.str = column.Text;

                        //文字センタリング
                        if (column.Centering)
                        {
                            // Despite its name, celWidth is an absolute X: the right edge of the
                            // usable text area.
                            double celWidth = xmember + column.Width - column.MargenRight;

                            // The Shift_JIS byte count serves as the text width in half-width
                            // units, since full-width characters take two bytes and half-width
                            // ones take one.
                            var strBytes = Encoding.GetEncoding("Shift_JIS").GetBytes(str.str);
                            //文字位置調整
                            str.pc.X = str.pc.X + ((celWidth - str.pc.X) / 2) - strBytes.Length / 2 - ((strBytes.Length % 2 == 1) ? 0.5 : 0);
                            //文字調整（文字が文字フォントサイズ分はみ出るため。）
                            str.pc.X -= strBytes.Length * 10;
                        }
                        strs.Add(str);

                    }
                    // Moves to the next cell's left edge; hidden cells never reach this line.
                    xmember += column.Width;
                }
            }
            List<List<object>> data = new List<List<object>>();
            // Same rule as MakeWriteData: only non-empty lists are added, with lines before
            // strings.
            if (lines.Count > 0) data.Add(lines);
            if (strs.Count > 0) data.Add(strs);
            return data;
        }
    }
}
