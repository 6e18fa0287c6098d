/*
 * Turns a list of per-pillar printing records into the body rows of an N-value table and supplies
 * the title, header and footer around them. The constructor chooses the print scale, pushes it to
 * the header and footer statics, and fills the shared Data_ object through MakeData while that
 * scale is in effect. MakeData lays each pillar out as a block of lines, as many as its longer
 * N-value list, using header row 2 as the per-column cell template and ColumnCopy to clone it.
 * Header and Footer return new objects on each access.
 */
using PictureWriter.Interface.Grid;
using System.Linq;
using System.Collections.Generic;
using WallamountCalc.Printing.WallamountNValTable;

namespace PictureWriter.WallamountNValTable
{
    class Grid : PictureWriter.Interface.Grid.Grid
    {
        /// <summary>
        /// Default scale for new grids. It is 0.2 again after every constructor, because the
        /// constructor restores it even when MakeData throws.
        /// </summary>
        static public double PrintingScale = 0.2;

        /// <summary>
        /// Every body line of every pillar is appended here in input order; this is the object
        /// returned by Data.
        /// </summary>
        private PictureWriter.WallamountCalcTable.Data Data_ = new WallamountCalcTable.Data( new WallamountCalcTable.Header() );
        private List<int> degs = new List<int>();
        /// <summary>
        /// Overwritten in the constructor with the scale actually used, so members read after
        /// construction keep 4 for bitmap output instead of the restored default.
        /// </summary>
        private double scale_ = PrintingScale;
        
        /// <summary>
        /// oldMode and the chosen scale go into static fields of Header and Footer, so they apply
        /// to later headers and footers of this table until another grid sets them. Only
        /// PrintingScale is restored afterward.
        /// </summary>
        public Grid(List<PrintingData> printingDatas, bool oldMode = false, bool bitmapsize = false)
        {
            PictureWriter.WallamountNValTable.Header.OldMode = oldMode;

            var oldPS = PrintingScale;
            if (bitmapsize)
            {
                // Bitmap output uses 4 instead of 0.2, so every size is 20 times larger.
                PrintingScale = 4;
            }
            try
            {
                PictureWriter.WallamountNValTable.Header.PrintingScale = PrintingScale;
                PictureWriter.WallamountNValTable.Footer.PrintingScale = PrintingScale;
                scale_ = PrintingScale;
                // Must run inside the try, because MakeData reads the static PrintingScale for its
                // margins and would otherwise use the default.
                MakeData(printingDatas);
            }
            finally
            {
                PrintingScale = oldPS;
            }
        }

        /// <summary>
        /// Title is evaluated after the constructor has restored the scale, so it uses the scale
        /// kept from construction, the same one the rows were built with.
        /// </summary>
        public override Column Title => new Column() { Height = 10 * scale_, Width = 20 * scale_, Text = "◆Ｎ値計算表", MargenLeft = 5 * scale_ };

        /// <summary>
        /// Returns a new header on each access. MakeData reads its Rows[2] once per cell, so that
        /// row needs at least 14 cells.
        /// </summary>
        public override PictureWriter.Interface.Grid.Header Header => new Header();

        public override PictureWriter.Interface.Grid.Data Data => Data_;

        public override PictureWriter.Interface.Grid.Footer Footer => new Footer();

        private void MakeData(List<PrintingData> printingDatas)
        {
            foreach (var printingData in printingDatas)
            {
                // A pillar takes MaxSize lines, the longer of its X and Y lists. If both lists are
                // empty it produces no lines at all, so even its floor and pillar number are not
                // printed.
                var xMaxSize = printingData.PillarSummaryInfo.NValueListX.Count;
                var yMaxSize = printingData.PillarSummaryInfo.NValueListY.Count;
                var MaxSize = xMaxSize > yMaxSize ? xMaxSize : yMaxSize;

                // One list per table column, each filled with exactly MaxSize cells and transposed
                // into lines at the end.
                List<Column> cols0 = new List<Column>();
                List<Column> cols1 = new List<Column>();
                List<Column> cols2 = new List<Column>();
                List<Column> cols3 = new List<Column>();
                List<Column> cols4 = new List<Column>();
                List<Column> cols5 = new List<Column>();
                List<Column> cols6 = new List<Column>();
                List<Column> cols7 = new List<Column>();
                List<Column> cols8 = new List<Column>();
                List<Column> cols9 = new List<Column>();
                List<Column> cols10 = new List<Column>();
                List<Column> cols11 = new List<Column>();
                List<Column> cols12 = new List<Column>();
                List<Column> cols13 = new List<Column>();
                for (int i = 0; i < MaxSize; i++)
                {
                    var col0 = new Column();
                    // Header row 2 supplies each column's width, height, side borders and
                    // visibility; its copied text is always replaced below.
                    ColumnCopy(this.Header.Rows[2][0], col0);
                    // Columns 0 to 7, 12 and 13 hold one value per pillar, written only on the
                    // first line; the block's other lines are blank cells.
                    if (i == 0)
                    {
                        col0.Text = $@"{printingData.FloorNumber}階";
                        col0.Centering = true;
                        // Shifts the text down by (MaxSize - 1) / 2 lines of height 10 *
                        // PrintingScale, centering it in the block. MaxSize 4 gives (2 - 0.5) * 10
                        // * 0.2 = 3, MaxSize 3 gives 1 * 10 * 0.2 = 2, and MaxSize 1 gives 0.
                        col0.MargenTop = (MaxSize / 2 - (MaxSize % 2 == 1 ? 0 : 0.5)) * 10 * PrintingScale;
                        col0.MargenLeft = 0;
                        // Only the first line gets a top border and only the last a bottom one, so
                        // the block's lines draw as one tall cell; with MaxSize 1 the same cell
                        // gets both.
                        col0.BorderTop = true;
                        col0.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        // Cleared explicitly because ColumnCopy copied the header's text.
                        col0.Text = "";
                        col0.BorderTop = false;
                        col0.BorderButtom = (i == MaxSize - 1);
                    }
                    cols0.Add(col0);

                    var col1 = new Column();
                    ColumnCopy(this.Header.Rows[2][1], col1);
                    if (i == 0)
                    {
                        col1.Text = $@"{printingData.PillarNumber}";
                        col1.Centering = true;
                        col1.MargenTop = (MaxSize / 2 - (MaxSize % 2 == 1 ? 0 : 0.5)) * 10 * PrintingScale;
                        col1.MargenLeft = 0;
                        col1.BorderTop = true;
                        col1.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        col1.Text = "";
                        col1.BorderTop = false;
                        col1.BorderButtom = (i == MaxSize - 1);
                    }
                    cols1.Add(col1);

                    var col2 = new Column();
                    ColumnCopy(this.Header.Rows[2][2], col2);
                    if (i == 0)
                    {
                        col2.Text = printingData.PillarPositionX??"";
                        col2.Centering = true;
                        col2.MargenTop = (MaxSize / 2 - (MaxSize % 2 == 1 ? 0 : 0.5)) * 10 * PrintingScale;
                        col2.MargenLeft = 0;
                        col2.BorderTop = true;
                        col2.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        col2.Text = "";
                        col2.BorderTop = false;
                        col2.BorderButtom = (i == MaxSize - 1);
                    }
                    cols2.Add(col2);

                    var col3 = new Column();
                    ColumnCopy(this.Header.Rows[2][3], col3);
                    if (i == 0)
                    {
                        col3.Text = printingData.PillarPositionY??"";
                        col3.Centering = true;
                        col3.MargenTop = (MaxSize / 2 - (MaxSize % 2 == 1 ? 0 : 0.5)) * 10 * PrintingScale;
                        col3.MargenLeft = 0;
                        col3.BorderTop = true;
                        col3.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        col3.Text = "";
                        col3.BorderTop = false;
                        col3.BorderButtom = (i == MaxSize - 1);
                    }
                    cols3.Add(col3);

                    var col4 = new Column();
                    ColumnCopy(this.Header.Rows[2][4], col4);
                    if (i == 0)
                    {
                        col4.Text = printingData.CornerPillar1??"";
                        col4.Centering = true;
                        col4.MargenTop = (MaxSize / 2 - (MaxSize % 2 == 1 ? 0 : 0.5)) * 10 * PrintingScale;
                        col4.MargenLeft = 0;
                        col4.BorderTop = true;
                        col4.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        col4.Text = "";
                        col4.BorderTop = false;
                        col4.BorderButtom = (i == MaxSize - 1);
                    }
                    cols4.Add(col4);

                    var col5 = new Column();
                    ColumnCopy(this.Header.Rows[2][5], col5);
                    if (i == 0)
                    {
                        col5.Text = printingData.CornerPillar2??"";
                        col5.Centering = true;
                        col5.MargenTop = (MaxSize / 2 - (MaxSize % 2 == 1 ? 0 : 0.5)) * 10 * PrintingScale;
                        col5.MargenLeft = 0;
                        col5.BorderTop = true;
                        col5.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        col5.Text = "";
                        col5.BorderTop = false;
                        col5.BorderButtom = (i == MaxSize - 1);
                    }
                    cols5.Add(col5);

                    var col6 = new Column();
                    ColumnCopy(this.Header.Rows[2][6], col6);
                    if (i == 0)
                    {
                        col6.Text = printingData.FloorHeigth_1F??"";
                        col6.Centering = true;
                        col6.MargenTop = (MaxSize / 2 - (MaxSize % 2 == 1 ? 0 : 0.5)) * 10 * PrintingScale;
                        col6.MargenLeft = 0;
                        col6.BorderTop = true;
                        col6.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        col6.Text = "";
                        col6.BorderTop = false;
                        col6.BorderButtom = (i == MaxSize - 1);
                    }
                    cols6.Add(col6);

                    var col7 = new Column();
                    ColumnCopy(this.Header.Rows[2][7], col7);
                    if (i == 0)
                    {
                        col7.Text = printingData.FloorHeigth_2F??"";
                        col7.Centering = true;
                        col7.MargenTop = (MaxSize / 2 - (MaxSize % 2 == 1 ? 0 : 0.5)) * 10 * PrintingScale;
                        col7.MargenLeft = 0;
                        col7.BorderTop = true;
                        col7.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        col7.Text = "";
                        col7.BorderTop = false;
                        col7.BorderButtom = (i == MaxSize - 1);
                    }
                    cols7.Add(col7);

                    var col8 = new Column();
                    ColumnCopy(this.Header.Rows[2][8], col8);
                    // Columns 8 to 11 list the X and Y entries one per line. Once a list runs out,
                    // the rest of that pair's lines are blank and keep only the closing bottom
                    // border.
                    if (i < printingData.PillarSummaryInfo.NValueListX.Count)
                    {
                        // Item1 text is left aligned with a small indent of 0.5 * PrintingScale.
                        // Item2 goes in the next column as a centered number with two decimals.
                        col8.Text = printingData.PillarSummaryInfo.NValueListX[i].Value.Item1??"";
                        col8.Centering = false;
                        col8.MargenTop = 0;
                        col8.MargenLeft = 0.5 * PrintingScale;
                        col8.BorderTop = (i == 0);
                        col8.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        col8.Text = "";
                        col8.BorderTop = false;
                        col8.BorderButtom = (i == MaxSize - 1);
                    }
                    cols8.Add(col8);

                    var col9 = new Column();
                    ColumnCopy(this.Header.Rows[2][9], col9);
                    if (i < printingData.PillarSummaryInfo.NValueListX.Count)
                    {
                        col9.Text = $@"{printingData.PillarSummaryInfo.NValueListX[i].Value.Item2:0.00}";
                        col9.Centering = true;
                        col9.MargenTop = 0;
                        col9.MargenLeft = 0;
                        col9.BorderTop = (i == 0);
                        col9.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        col9.Text = "";
                        col9.BorderTop = false;
                        col9.BorderButtom = (i == MaxSize - 1);
                    }
                    cols9.Add(col9);

                    var col10 = new Column();
                    ColumnCopy(this.Header.Rows[2][10], col10);
                    if (i < printingData.PillarSummaryInfo.NValueListY.Count)
                    {
                        col10.Text = printingData.PillarSummaryInfo.NValueListY[i].Value.Item1??"";
                        col10.Centering = false;
                        col10.MargenTop = 0;
                        col10.MargenLeft = 0.5 * PrintingScale;
                        col10.BorderTop = (i == 0);
                        col10.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        col10.Text = "";
                        col10.BorderTop = false;
                        col10.BorderButtom = (i == MaxSize - 1);
                    }
                    cols10.Add(col10);

                    var col11 = new Column();
                    ColumnCopy(this.Header.Rows[2][11], col11);
                    if (i < printingData.PillarSummaryInfo.NValueListY.Count)
                    {
                        col11.Text = $@"{printingData.PillarSummaryInfo.NValueListY[i].Value.Item2:0.00}";
                        col11.Centering = true;
                        col11.MargenTop = 0;
                        col11.MargenLeft = 0;
                        col11.BorderTop = (i == 0);
                        col11.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        col11.Text = "";
                        col11.BorderTop = false;
                        col11.BorderButtom = (i == MaxSize - 1);
                    }
                    cols11.Add(col11);

                    var col12 = new Column();
                    ColumnCopy(this.Header.Rows[2][12], col12);
                    if (i == 0)
                    {
                        // The pillar's overall NValue with two decimals; for example, 1.5 prints
                        // as 1.50.
                        col12.Text = $"{printingData.PillarSummaryInfo.NValue:0.00}";
                        col12.Centering = true;
                        col12.MargenTop = (MaxSize / 2 - (MaxSize % 2 == 1 ? 0 : 0.5)) * 10 * PrintingScale;
                        col12.MargenLeft = 0;
                        col12.BorderTop = true;
                        col12.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        col12.Text = "";
                        col12.BorderTop = false;
                        col12.BorderButtom = (i == MaxSize - 1);
                    }
                    cols12.Add(col12);

                    var col13 = new Column();
                    ColumnCopy(this.Header.Rows[2][13], col13);
                    if (i == 0)
                    {
                        // A mark of "－" is replaced by an ideographic space, and a null mark
                        // becomes an empty string.
                        col13.Text = (printingData.PillarSummaryInfo.NValueMark == "－" ? "\u3000" : printingData.PillarSummaryInfo.NValueMark) ?? "";
                        col13.Centering = true;
                        col13.MargenTop = (MaxSize / 2 - (MaxSize % 2 == 1 ? 0 : 0.5)) * 10 * PrintingScale;
                        col13.MargenLeft = 0;
                        col13.BorderTop = true;
                        col13.BorderButtom = (i == MaxSize - 1);
                    }
                    else
                    {
                        col13.Text = "";
                        col13.BorderTop = false;
                        col13.BorderButtom = (i == MaxSize - 1);
                    }
                    cols13.Add(col13);
                }

                // The order of this list sets the left-to-right order of the 14 table columns.
                var rows2 = new List<Column[]>() { cols0.ToArray(), cols1.ToArray(), cols2.ToArray(), cols3.ToArray(), cols4.ToArray(), cols5.ToArray(), cols6.ToArray(), cols7.ToArray(), cols8.ToArray(), cols9.ToArray(), cols10.ToArray(), cols11.ToArray(), cols12.ToArray(), cols13.ToArray() };
                // Transposes the column lists into lines: line i takes element i of each column,
                // or null where a column is shorter. Every column here has MaxSize cells, so each
                // line gets 14 non-null cells.
                foreach (var cr in Enumerable.Range(0, rows2.Max(c => c.Count())).Select(i => rows2.Select(c => i >= c.Count() ? null : c[i])).ToArray())
                {
                    // Appended after the lines of earlier pillars, so the table lists pillars in
                    // the order of printingDatas.
                    Data_.Rows_.Add(cr.ToArray());
                }
            }
        }

        /// <summary>
        /// Copies layout and text fields but not MargenTop or Centering; callers set those on first
        /// lines and otherwise leave them as the new Column has them. Returns to, which callers
        /// ignore.
        /// </summary>
        private Column ColumnCopy(Column from, Column to)
        {
            to.Height = from.Height;
            to.Width = from.Width;
            to.BorderTop = from.BorderTop;
            to.BorderButtom = from.BorderButtom;
            to.BorderLeft = from.BorderLeft;
            to.BorderRight = from.BorderRight;
            to.Text = from.Text;
            to.MargenBottom = from.MargenBottom;
            to.MargenLeft = from.MargenLeft;
            to.Visible = from.Visible;
            return to;
        }

    }
}
