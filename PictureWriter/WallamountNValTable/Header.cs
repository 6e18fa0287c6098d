/*
 * Builds the three stacked header rows of the wall amount and N value table as bordered, centred
 * cells whose sizes are multiples of PrintingScale. Tall headings are formed by stacking cells in
 * the same column position across the rows and switching off the borders between them, so a
 * heading such as floor or column number looks like one cell spanning all three rows. Wide
 * first-row headings such as column position or formula sit above narrower cells whose widths add
 * up to theirs. OldMode hides the floor height column.
 */
namespace PictureWriter.WallamountNValTable
{
    /// <summary>
    /// Every row adds up to the same total width of 1190 units, for example
    /// 20+30+120+120+140+700+30+30 in the first row, so each row is 238 wide at the default scale.
    /// A width change in one row needs a matching change in the other rows to keep the columns
    /// aligned.
    /// </summary>
    class Header : Interface.Grid.Header
    {
        /// <summary>
        /// Multiplies every height, width and margin below. It is read each time Rows is got, so a
        /// new value affects the next read. At 0.2, a cell height of 10 becomes 2 and the 700-unit
        /// formula heading becomes 140.
        /// </summary>
        public static double PrintingScale = 0.2;
        /// <summary>
        /// When true, the floor height heading, its note about the 3.2 m threshold and the H1 and
        /// H2 subheadings are marked not visible. Their widths stay in the arrays, so the width
        /// total of each row does not change.
        /// </summary>
        public static bool OldMode = false;
        public override Interface.Grid.Column[][] Rows
        {
            // The arrays and cells are built anew on every read, so the current PrintingScale and
            // OldMode are picked up each time, and changes to returned cells do not carry into
            // later reads.
            get
            {
                // The three rows hold eight, eleven and fourteen cells. The counts differ because
                // wide upper headings are split into two cells below, as when the 120-wide column
                // position heading sits over the 60-wide X and Y cells.
                return new Interface.Grid.Column[][]
                {
                    new Interface.Grid.Column[]
                    {
                        new Interface.Grid.Column
                        {
                            // The first two cells and the last two have a top border but no bottom
                            // border. The matching cells of the second row have neither, and those
                            // of the third row have only a bottom border, so together they form
                            // boxes three rows tall with the label in the middle row. The corner
                            // column width of 120 spans the two 60-wide cells under it, and the
                            // floor height width of 140 spans the note and then H1 plus H2
                            // (70+70).
                            Height = 10*PrintingScale, Width = 20*PrintingScale, BorderTop = true, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale, Width = 30*PrintingScale, BorderTop = true, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale, Width = 120*PrintingScale, BorderTop = true, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "柱位置", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale, Width = 120*PrintingScale, BorderTop = true, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "出隅柱", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale, Width = 140*PrintingScale, BorderTop = true, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "階高", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale,Visible= !OldMode
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale, Width = 700*PrintingScale, BorderTop = true, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "計算式", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale, Width = 30*PrintingScale, BorderTop = true, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale, Width = 30*PrintingScale, BorderTop = true, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        }
                    },
                    new Interface.Grid.Column[]
                    {
                        new Interface.Grid.Column
                        {
                            // Second row: labels of the tall columns plus subheadings. X, Y, X
                            // direction and Y direction carry a top margin of 5 units (1 at the
                            // default scale) and no bottom border. With the blank, bottom-bordered
                            // cells under them, each reads as a two-row box with its label moved
                            // down. The two 60-wide corner column cells hold the first halves of
                            // labels that the third row finishes. The floor height note has a
                            // bottom border because H1 and H2 split the column beneath it.
                            Height = 10*PrintingScale, Width = 20*PrintingScale, BorderTop = false, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "階", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale,  Width = 30*PrintingScale, BorderTop = false, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "柱番号", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 60*PrintingScale, BorderTop = true, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "X", Centering=true, MargenTop = 5*PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 60*PrintingScale, BorderTop = true, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "Y", Centering=true, MargenTop = 5*PrintingScale, MargenLeft = 0 * PrintingScale
                        },

                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 60*PrintingScale, BorderTop = true, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "階数１または", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 60*PrintingScale, BorderTop = true, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "階数２の", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 140*PrintingScale, BorderTop = false, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "※3.2m以下の場合は2.7で計算", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale,Visible = !OldMode
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 350*PrintingScale, BorderTop = true, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "X方向", Centering=true, MargenTop = 5*PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 350*PrintingScale, BorderTop = true, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "Y方向", Centering=true, MargenTop = 5*PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale,Width = 30*PrintingScale, BorderTop = false, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "N値", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale,Width = 30*PrintingScale, BorderTop = false, BorderButtom = false, BorderLeft = true, BorderRight = true, Text = "記号", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        }
                    },
                    new Interface.Grid.Column[]
                    {
                        new Interface.Grid.Column
                        {
                            // Third row: closes the tall boxes with bottom borders. Under each
                            // 350-wide direction heading, a 320 cell without a right border meets
                            // a 30 cell without a left border, so the pair shows as one undivided
                            // box. The H1(m) and H2(m) cells, each 70 wide, are bordered
                            // separately.
                            Height = 10 * PrintingScale, Width = 20*PrintingScale, BorderTop = false, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 30*PrintingScale, BorderTop = false, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },


                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 60*PrintingScale, BorderTop = false, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 60*PrintingScale, BorderTop = false, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 60*PrintingScale, BorderTop = false, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "階数２の２階", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 60*PrintingScale, BorderTop = false, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "１階", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 70*PrintingScale, BorderTop = true, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "H1(m)", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale,Visible= !OldMode
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10 * PrintingScale, Width = 70*PrintingScale, BorderTop = true, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "H2(m)", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale,Visible = !OldMode
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale,Width = 320*PrintingScale, BorderTop = false, BorderButtom = true, BorderLeft = true, BorderRight = false, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale,Width = 30*PrintingScale, BorderTop = false, BorderButtom = true, BorderLeft = false, BorderRight = true, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale,Width = 320*PrintingScale, BorderTop = false, BorderButtom = true, BorderLeft = true, BorderRight = false, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale,Width = 30*PrintingScale, BorderTop = false, BorderButtom = true, BorderLeft = false, BorderRight = true, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale, Width = 30*PrintingScale, BorderTop = false, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        },
                        new Interface.Grid.Column
                        {
                            Height = 10*PrintingScale, Width = 30*PrintingScale, BorderTop = false, BorderButtom = true, BorderLeft = true, BorderRight = true, Text = "", Centering=true, MargenTop = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                        }
                    },
                };
            }
        }
    }
}
