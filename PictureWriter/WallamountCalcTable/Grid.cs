/*
 * Builds a wall-amount calculation table as a grid of cells. Each PrintingData gets a block of
 * rows, with one sub-block per zone and a closing 合計 row. The constructor sets shared statics on
 * Header and Footer, switches the static PrintingScale to 4 while building for bitmap output, and
 * fills Data_ through MakeData. It restores the scale afterwards, even if MakeData throws.
 * MakeData builds each table column as a vertical list of cells copied from the matching Header
 * cell, then transposes these lists into rows of Data_. The Footer receives the distinct wall
 * angles found in the input, except 180.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PictureWriter.WallamountCalcTable
{
    /// <summary>
    /// Holds one Data instance that is filled once, at construction. Header, Footer and Title are
    /// new objects each time they are read.
    /// </summary>
    class Grid : Interface.Grid.Grid
    {
        /// <summary>
        /// Default scale multiplied into margins and title sizes. The constructor puts back
        /// whatever value this held before it ran, so a value assigned here between constructions
        /// becomes the scale for later instances.
        /// </summary>
        public static double PrintingScale = 0.2;
        /// <summary>
        /// Created by the field initializer, which runs before the constructor body, so it already
        /// exists when MakeData appends rows. Rows from every PrintingData accumulate here in input
        /// order.
        /// </summary>
        Data Data_ = new Data(new Header());
        /// <summary>
        /// Distinct Deg values of all zone entries except 180. It is filled at the end of the
        /// constructor and passed to each new Footer.
        /// </summary>
        List<int> degs = new();
        /// <summary>
        /// Scale in effect during construction, used by Title.
        /// </summary>
        double titleScale_ = PrintingScale;
        /// <summary>
        /// Order matters. The static Header and Footer settings and the scale are set before
        /// MakeData runs, and the angle set is gathered after it. When bitmapsize is true, the
        /// table is built at scale 4 instead of the current PrintingScale.
        /// </summary>
        public Grid(List<WallamountCalc.Printing.WallamountCalcTable.PrintingData> printingDatas, WallamountCalc.WALLAMOUNT_CALCULATION_MODE mode, int groundType, double seismicForceRegionFactor,bool bitmapsize = false)
        {
            // The region factor is written only when it differs from 1.0 by more than 0.0001. It
            // goes into a static on Header, so it is cleared for a factor of 1.0, lest an earlier
            // instance's value be printed.
            if(Math.Abs(seismicForceRegionFactor - 1.0) > .0001) 
            {
                // Two decimals, so a factor of 0.9 prints as 0.90.
                WallamountCalcTable.Header.SeismicForceRegionFactor = $"{seismicForceRegionFactor:0.00}";
            }
            else
            {
                WallamountCalcTable.Header.SeismicForceRegionFactor = "";
            }
            // These statics are shared by every Footer, so each new Grid overwrites what an
            // earlier one set.
            WallamountCalcTable.Footer.mode = mode;
            WallamountCalcTable.Footer.GroundType = groundType;
            // Kept so the finally block can restore the static, so that the bitmap scale of 4 does
            // not carry over into later tables.
            var savedScale = PrintingScale;
            if(bitmapsize)
            {
                PrintingScale = 4;
            }
            try
            {
                // The finally block does not reset these Header and Footer statics. After a
                // bitmap-size construction they stay at 4 until the next Grid sets them.
                WallamountCalcTable.Header.PrintingScale = PrintingScale;
                WallamountCalcTable.Footer.PrintingScale = PrintingScale;
                // Title is read after construction, when PrintingScale has already been restored,
                // so the scale used for this table is captured here.
                titleScale_ = PrintingScale;
                // MakeData reads PrintingScale for every margin it sets, so it must run inside the
                // try while the swapped scale is in place.
                MakeData(printingDatas);
            }
            finally
            {
                // Runs even if MakeData throws, so a failed bitmap build does not leave
                // PrintingScale at 4.
                PrintingScale = savedScale;
            }
            // The set keeps each angle once, even when many zones and entries share it. Entries at
            // 180 are skipped before they reach the set.
            var hash = new HashSet<int>();
            foreach (var i in printingDatas)
            {
                foreach (var zone in i.Zone)
                {
                    foreach (var info in zone.ExistingWallamountCaluc)
                    {
                        if (info.Deg == 180)
                        {
                            continue;
                        }
                        if (hash.Contains(info.Deg)) continue;
                        hash.Add(info.Deg);
                    }
                }
            }
            // The list follows the set's enumeration order, which HashSet does not define, so the
            // angles are not sorted here.
            degs = hash.ToList();
        }
        /// <summary>
        /// Built again on every access, using the scale that was in effect during construction.
        /// </summary>
        public override Interface.Grid.Column Title => new()
        {
            Height = 10.0 * titleScale_,
            Width = 20.0 * titleScale_,
            Text = "◆壁量計算表",
            MargenLeft = 5.0 * titleScale_
        };

        /// <summary>
        /// Returns a new Header on every read. MakeData reads this for each cell it creates, so
        /// every cell copies its template from a freshly built Header's Rows.
        /// </summary>
        public override Interface.Grid.Header Header => new Header();

        /// <summary>
        /// Returns the single Data filled during construction; reading it does not rebuild the
        /// table.
        /// </summary>
        public override Interface.Grid.Data Data => Data_;
        /// <summary>
        /// Each read builds a new Footer from the degs list gathered in the constructor.
        /// </summary>
        public override Interface.Grid.Footer Footer => new Footer(degs);

        /// <summary>
        /// For each PrintingData, fills twenty lists, one per table column, each holding the
        /// block's cells from top to bottom. It then turns the lists into rows of Data_. Each cell
        /// starts as a copy of its Header cell and then gets text, borders and a top margin. A
        /// merged block carries its text in its first cell; the other cells are empty, and only the
        /// last one has a bottom border.
        /// </summary>
        private void MakeData(List<WallamountCalc.Printing.WallamountCalcTable.PrintingData> printingDatas)
        {
            // Holds the current zone's row count. Each zone overwrites the value before it is
            // used.
            var num = 0;
            foreach (var printingData in printingDatas)
            {
                // Each zone takes at least three entry rows plus one 計 row, and the block ends
                // with one 合計 row. Zones with 2 and 5 entries give (3+1)+(5+1)+1 = 11 rows.
                var rowNum = ((printingData.Zone.Sum(zone => (zone.ExistingWallamountCaluc.Length < 3 ? 3 : zone.ExistingWallamountCaluc.Length) + 1)) + 1);
                // Leftmost table column, one cell per row. It holds the direction letter, the
                // characters 軸, 方 and 向, the floor number and 階, one per cell, followed by blanks.
                var row = new List<Interface.Grid.Column>();
                for (var i = 0; i < rowNum; ++i)
                {
                    var column = new Interface.Grid.Column();
                    // Every cell in this column copies header cell Rows[0][0] before the switch
                    // adjusts its borders and text.
                    ColumnCopy(Header.Rows[0][0], column);
                    switch (i)
                    {
                        case 0:
                        {
                            column.BorderTop = true;
                            column.BorderButtom = false;
                            // Direction 0 prints X; any other value prints Y.
                            column.Text = printingData.Direction == 0 ? "X" : "Y";
                            // The direction letter and the floor number are moved 2.5 scaled units
                            // to the right, which is 0.5 at scale 0.2.
                            column.MargenLeft += 2.5 * PrintingScale;
                        }
                            break;
                        case 1:
                        {
                            column.BorderTop = false;
                            column.BorderButtom = false;
                            column.Text = "軸";
                        }
                            break;
                        case 2:
                        {
                            column.BorderTop = false;
                            column.BorderButtom = false;
                            column.Text = "方";
                        }
                            break;
                        case 3:
                        {
                            column.BorderTop = false;
                            column.BorderButtom = false;
                            column.Text = "向";
                        }
                            break;
                        case 4:
                        {
                            column.BorderTop = false;
                            column.BorderButtom = false;
                            column.Text = string.Format("{0}", printingData.FloorNumber);
                            column.MargenLeft += 2.5 * PrintingScale;
                        }
                            break;
                        case 5:
                        {
                            column.BorderTop = false;
                            column.BorderButtom = false;
                            column.Text = "階";
                        }
                            break;
                        default:
                        {
                            column.BorderTop = false;
                            // Only the last cell of the block gets a bottom border, so the whole
                            // left column reads as one framed cell.
                            column.BorderButtom = i == rowNum - 1;
                            column.Text = "";
                        }
                            break;
                    }
                    // Set after the switch, so every cell in this column gets 5 scaled units (1.0
                    // at scale 0.2). ColumnCopy does not copy MargenTop.
                    column.MargenTop = 5d * PrintingScale;
                    row.Add(column);
                }
                // Each list is one table column for this block. The numbers in the names do not
                // follow column order; the list built at the end fixes the order.
                List<Interface.Grid.Column> col1 = new(), col2 = new(), col3 = new(), col4 = new(), col5 = new();
                List<Interface.Grid.Column> col6 = new(), col7 = new(), col8 = new(), col9 = new();
                List<Interface.Grid.Column> col11 = new(), col12 = new(), col13 = new(), col14 = new(), col15 = new(), col16 = new(), col17 = new(), col18 = new(), col19 = new(), col20 = new(), col21 = new();

                // This loop fills only the per-zone columns. The summary columns that span the
                // whole block are filled after it.
                foreach (var zone in printingData.Zone)
                {
                    // Uses the same count as rowNum, max(3, entries) + 1, so a zone with no
                    // entries still gets four rows.
                    num = ((zone.ExistingWallamountCaluc.Length < 3 ? 3 : zone.ExistingWallamountCaluc.Length) + 1);

                    for (int i = 0; i < num; i++)
                    {
                        Interface.Grid.Column column = new();
                        ColumnCopy(Header.Rows[0][1], column);
                        // Appending a newline means Split returns at least two parts, so index 1
                        // is valid. A name "A\nB" gives "A" and "B"; a name "A" gives "A" and an
                        // empty second line. A null name becomes just the newline.
                        var text = zone.ZoneName + "\n";
                        switch (i)
                        {
                            case 0:
                                {
                                    column.Text = text.Split('\n')[0];
                                    column.Centering = true;
                                    // The offset is (num - 1) / 2 steps of 10 scaled units. num 4
                                    // gives 1.5 steps (3.0 at scale 0.2), and num 5 gives 2 steps
                                    // (4.0).
                                    column.MargenTop = (num / 2 - ((num % 2 == 1) ? 0 : 0.5)) * 10 * PrintingScale;
                                    column.MargenLeft = 0;
                                    column.BorderTop = true;
                                    column.BorderButtom = false;
                                }
                                break;
                            case 1:
                                {
                                    // The second line uses the same offset, so it lands one cell
                                    // below the first.
                                    column.Text = text.Split('\n')[1];
                                    column.Centering = true;
                                    column.MargenTop = (num / 2 - ((num % 2 == 1) ? 0 : 0.5)) * 10 * PrintingScale;
                                    column.MargenLeft = 0;
                                    column.BorderTop = false;
                                    column.BorderButtom = false;
                                }
                                break;
                            default:
                                {
                                    column.Text = "";
                                    column.BorderTop = false;
                                    column.BorderButtom = i == (num - 1);
                                }
                                break;
                        }
                        col1.Add(column);
                    }
                    for (int i = 0; i < num; i++)
                    {
                        Interface.Grid.Column column = new();
                        ColumnCopy(Header.Rows[0][2], column);
                        switch (i)
                        {
                            case 0:
                                {
                                    // The street range spans two cells: the start in the first
                                    // cell, and the end prefixed with ～ in the second.
                                    column.Text = zone.StreetFrom;
                                    column.Centering = true;
                                    column.MargenTop = (num / 2 - ((num % 2 == 1) ? 0 : 0.5)) * 10 * PrintingScale;
                                    column.MargenLeft = 0;
                                    column.BorderTop = true;
                                    column.BorderButtom = false;
                                }
                                break;
                            case 1:
                                {
                                    column.Text = "～" + zone.StreetTo;
                                    column.Centering = true;
                                    column.MargenTop = (num / 2 - ((num % 2 == 1) ? 0 : 0.5)) * 10 * PrintingScale;
                                    column.MargenLeft = 0;
                                    column.BorderTop = false;
                                    column.BorderButtom = false;
                                }
                                break;
                            default:
                                {
                                    column.Text = "";
                                    column.BorderTop = false;
                                    column.BorderButtom = i == (num - 1);
                                }
                                break;
                        }
                        col2.Add(column);
                    }
                    for (int i = 0; i < num; i++)
                    {
                        // f marks padding rows past the entry list. Because num is at least
                        // entries + 1, the last row of a zone is always padding and carries the
                        // zone totals.
                        bool f = i >= zone.ExistingWallamountCaluc.Length;
                        var info = f ? null : zone.ExistingWallamountCaluc[i];
                        {
                            Interface.Grid.Column column = new();
                            ColumnCopy(Header.Rows[1][3], column);
                            // Padding rows are blank except the last, which gets the 計 label,
                            // centred with no left margin. Entry rows keep the header's left
                            // margin.
                            column.Text = f ? (i == num - 1 ? "計" : "") : info.BaringWallType;
                            column.MargenLeft = i == num - 1 ? 0 : column.MargenLeft;
                            column.Centering = i == num - 1;
                            column.BorderTop = true;
                            column.BorderButtom = true;
                            col11.Add(column);
                        }
                        {
                            Interface.Grid.Column column = new();
                            ColumnCopy(Header.Rows[1][4], column);
                            // Builds the multiplier text. 低 is prefixed when the reduction flag is
                            // set, and parentheses are added when the decrement flag is set. For
                            // example, 2.5 with both flags prints 低(2.50).
                            column.Text = f ? "" : (info.WallMultiplierReductionFlg ? "低" : "") + (info.WallMagnificationDecrement ? "(" : "") + $"{info.WallMagnification:0.00}" + (info.WallMagnificationDecrement ? ")" : "");
                            column.Centering = true;
                            column.BorderTop = true;
                            column.BorderButtom = true;
                            col12.Add(column);
                        }
                        {
                            Interface.Grid.Column column = new();
                            ColumnCopy(Header.Rows[1][5], column);
                            // The length is bracketed when WallDirection is 2, as in [1.82];
                            // otherwise it is printed plain.
                            column.Text = f ? "" : (info.WallDirection == 2 ) ? $"[{info.RealLength:0.00}]" : $"{info.RealLength:0.00}";
                            column.MargenLeft = 0;
                            column.Centering = true;
                            column.BorderTop = true;
                            column.BorderButtom = true;
                            col13.Add(column);
                        }
                        {
                            Interface.Grid.Column column = new();
                            ColumnCopy(Header.Rows[1][6], column);
                            // Entry rows show their own amount. The last padding row shows the sum
                            // over all entries of the zone, and other padding rows are blank.
                            column.Text = f ? (i == num - 1 ? $"{zone.ExistingWallamountCaluc.Sum(info => info.ExistingWallamount):0.00}" : "") : $"{info.ExistingWallamount:0.00}";
                            column.MargenLeft = 0;
                            column.Centering = true;
                            column.BorderTop = true;
                            column.BorderButtom = true;
                            col14.Add(column);
                        }
                    }
                    for (int i = 0; i < num; i++)
                    {
                        Interface.Grid.Column column = new();
                        ColumnCopy(Header.Rows[1][7], column);
                        if (i == 0)
                        {
                            // Floor area appears once per zone, in the first cell, to five
                            // decimals.
                            column.Text = $"{zone.FloorArea:0.00000}";
                            column.Centering = true;
                            column.MargenTop = (num / 2 - ((num % 2 == 1) ? 0 : 0.5)) * 10 * PrintingScale;
                            column.MargenLeft = 0;
                            column.BorderTop = true;
                            column.BorderButtom = false;
                        }
                        else
                        {
                            column.Text = "";
                            column.BorderTop = false;
                            column.BorderButtom = i == (num - 1);
                        }
                        col15.Add(column);
                    }
                    for (int i = 0; i < num; i++)
                    {
                        Interface.Grid.Column column = new();
                        ColumnCopy(Header.Rows[1][8], column);
                        if (i == 0)
                        {
                            // For ZoneType 2, this column and the next two stay blank.
                            column.Text = $"{(zone.ZoneType == 2 ? "" : $"{zone.WeightingFactorFloorArea:0.00}")}";
                            column.Centering = true;
                            column.MargenTop = (num / 2 - ((num % 2 == 1) ? 0 : 0.5)) * 10 * PrintingScale;
                            column.MargenLeft = 0;
                            column.BorderTop = true;
                            // For ZoneType 2, the borders between this column, the next one and
                            // the FillRate column are turned off on every row, so the three cells
                            // form one open area. Other types keep these borders.
                            column.BorderRight = !(zone.ZoneType == 2);
                            column.BorderButtom = false;
                        }
                        else
                        {
                            column.Text = "";
                            column.BorderTop = false;
                            column.BorderRight = !(zone.ZoneType == 2);
                            column.BorderButtom = i == (num - 1);
                        }
                        col17.Add(column);
                    }
                    for (int i = 0; i < num; i++)
                    {
                        Interface.Grid.Column column = new();
                        ColumnCopy(Header.Rows[1][9], column);
                        if (i == 0)
                        {
                            column.Text = $"{(zone.ZoneType == 2 ? "" : $"{zone.SeismicForceRequiredWallamount:0.00}")}";
                            column.Centering = true;
                            column.MargenTop = (num / 2 - ((num % 2 == 1) ? 0 : 0.5)) * 10 * PrintingScale;
                            column.MargenLeft = 0;
                            column.BorderTop = true;
                            column.BorderButtom = false;
                            column.BorderLeft = !(zone.ZoneType == 2);
                            column.BorderRight = !(zone.ZoneType == 2);
                        }
                        else
                        {
                            column.Text = "";
                            column.BorderTop = false;
                            column.BorderButtom = i == (num - 1);
                            column.BorderLeft = !(zone.ZoneType == 2);
                            column.BorderRight = !(zone.ZoneType == 2);
                        }
                        col18.Add(column);
                    }
                    for (int i = 0; i < num; i++)
                    {
                        Interface.Grid.Column column = new();
                        ColumnCopy(Header.Rows[1][10], column);
                        if (i == 0)
                        {
                            column.Text = $"{(zone.ZoneType == 2 ? "" : $"{zone.FillRate:0.00}")}";
                            column.Centering = true;
                            column.MargenTop = (num / 2 - ((num % 2 == 1) ? 0 : 0.5)) * 10 * PrintingScale;
                            column.MargenLeft = 0;
                            column.BorderTop = true;
                            column.BorderButtom = false;
                            column.BorderLeft = !(zone.ZoneType == 2);
                        }
                        else
                        {
                            column.Text = "";
                            column.BorderTop = false;
                            column.BorderButtom = i == (num - 1);
                            column.BorderLeft = !(zone.ZoneType == 2);
                        }
                        col20.Add(column);
                    }
                }
                {
                    {
                        {
                            Interface.Grid.Column column = new();
                            // The 合計 row begins here. The label goes in the zone-name column, and
                            // each per-zone list gets exactly one more cell, which brings every
                            // list to rowNum cells.
                            ColumnCopy(Header.Rows[0][1], column);
                            column.Text = "合計";
                            column.MargenLeft = 10 * PrintingScale;
                            column.BorderTop = true;
                            column.BorderButtom = true;
                            column.BorderLeft = true;
                            column.BorderRight = true;
                            col1.Add(column);
                        }
                        {
                            Interface.Grid.Column column = new();
                            ColumnCopy(Header.Rows[0][2], column);
                            column.Text = "";
                            column.BorderTop = true;
                            column.BorderButtom = true;
                            column.BorderLeft = true;
                            column.BorderRight = true;
                            col2.Add(column);
                        }
                        {
                            Interface.Grid.Column column = new();
                            ColumnCopy(Header.Rows[1][3], column);
                            column.Text = "";
                            column.BorderTop = true;
                            column.BorderButtom = true;
                            column.BorderLeft = true;
                            // The left border is set here and the right border only on the col13
                            // cell below, so these three cells form one box.
                            column.BorderRight = false;
                            col11.Add(column);
                        }
                        {
                            Interface.Grid.Column column = new();
                            ColumnCopy(Header.Rows[1][4], column);
                            column.Text = "";
                            column.BorderTop = true;
                            column.BorderButtom = true;
                            column.BorderLeft = false;
                            column.BorderRight = false;
                            col12.Add(column);
                        }
                        {
                            Interface.Grid.Column column = new();
                            ColumnCopy(Header.Rows[1][5], column);
                            column.Text = "";
                            column.BorderTop = true;
                            column.BorderButtom = true;
                            column.BorderLeft = false;
                            column.BorderRight = true;
                            col13.Add(column);
                        }
                        {
                            Interface.Grid.Column column = new();
                            ColumnCopy(Header.Rows[1][6], column);
                            // Sums every entry of every zone in this block, then formats the
                            // result to two decimals.
                            column.Text = $"{(printingData.Zone.Sum(info => info.ExistingWallamountCaluc.Sum(info => info.ExistingWallamount))):0.00}";
                            column.MargenLeft = 0;
                            column.Centering = true;
                            column.BorderTop = true;
                            column.BorderButtom = true;
                            column.BorderLeft = true;
                            column.BorderRight = true;
                            col14.Add(column);
                        }
                        {
                            Interface.Grid.Column column = new();
                            // The summed floor area is rounded up to two decimals, so 12.34001
                            // becomes 12.35. The rounded value, not the raw sum, feeds the product
                            // below.
                            var floorArea = Math.Ceiling(printingData.Zone.Sum(zone => zone.FloorArea) * 100) * 0.01;
                            ColumnCopy(Header.Rows[1][7], column);
                            column.Text = $"{floorArea:0.00}";
                            column.MargenLeft = 0;
                            column.Centering = true;
                            column.BorderTop = true;
                            column.BorderLeft = true;
                            column.BorderRight = true;
                            column.BorderButtom = true;
                            col15.Add(column);

                            // Takes the largest zone factor, not a sum, and also rounds it up to
                            // two decimals.
                            var W_hanei = Math.Ceiling(printingData.Zone.Max(zone => zone.WeightingFactorFloorArea) * 100) * 0.01;
                            {
                                Interface.Grid.Column column2 = new();
                                ColumnCopy(Header.Rows[1][8], column2);
                                column2.Text = $"{W_hanei:0.00}";
                                column2.MargenLeft = 0;
                                column2.Centering = true;
                                column2.BorderTop = true;
                                column2.BorderLeft = true;
                                column2.BorderRight = true;
                                column2.BorderButtom = true;
                                col17.Add(column2);
                            }

                            // Multiplies the two rounded values and rounds half away from zero to
                            // two decimals. For example, 12.35 × 0.20 gives 2.47.
                            var ShinsokuShoyoKano = Math.Round(floorArea * W_hanei * 100, MidpointRounding.AwayFromZero) * 0.01;
                            {
                                Interface.Grid.Column column2 = new();
                                ColumnCopy(Header.Rows[1][9], column2);
                                column2.Text = $"{ShinsokuShoyoKano:0.00}";
                                column2.MargenLeft = 0;
                                column2.Centering = true;
                                column2.BorderTop = true;
                                column2.BorderLeft = true;
                                column2.BorderRight = true;
                                column2.BorderButtom = true;
                                col18.Add(column2);
                            }
                            {
                                Interface.Grid.Column column2 = new();
                                ColumnCopy(Header.Rows[1][10], column2);
                                column2.Text = "";
                                column2.Centering = true;
                                column2.BorderTop = true;
                                column2.BorderLeft = true;
                                column2.BorderRight = true;
                                column2.BorderButtom = true;
                                col20.Add(column2);
                            }
                        }
                    }
                    // Summary columns span the whole block, so each gets rowNum cells with text
                    // only in the first one.
                    for (int i = 0; i < rowNum; i++)
                    {
                        col3.Add(SummaryColumn(11, i, rowNum, printingData.WallPositionJudgeFillRate ? "適" : "不適"));
                        // When WallPositionJudgeFillRate is true, the wall ratio here and the
                        // judgement in the next column are wrapped in parentheses; otherwise they
                        // are printed bare.
                        col4.Add(SummaryColumn(12, i, rowNum, string.Format(printingData.WallPositionJudgeFillRate ? "({0:0.00})" : "{0:0.00}", printingData.WallRatio)));
                        col5.Add(SummaryColumn(13, i, rowNum, string.Format(printingData.WallPositionJudgeFillRate ? "({0})" : "{0}", printingData.WallPositionJudgeWallRatio ? "適" : "不適")));
                        col19.Add(SummaryColumn(14, i, rowNum, $"{printingData.ProjectedArea:0.00}"));
                        col21.Add(SummaryColumn(15, i, rowNum, $"{printingData.WeightingFactorProjectedArea:0.0}"));
                        col6.Add(SummaryColumn(16, i, rowNum, $"{printingData.WindRequiredWallamount:0.00}"));
                        col7.Add(SummaryColumn(17, i, rowNum, $"{printingData.RequiredWallamount:0.00}"));
                        col8.Add(SummaryColumn(18, i, rowNum, $"{printingData.ExistingWallamount:0.00}"));
                        col9.Add(SummaryColumn(19, i, rowNum, printingData.Jugement ? "適" : "不適"));
                    }
                }
                {
                    // This list sets the left-to-right column order. It matches header indices 0
                    // to 19 used for the cells, so reordering it would put cells under the wrong
                    // headings.
                    var c = new
                    {
                        rows = new List<Interface.Grid.Column[]> { row.ToArray(), col1.ToArray(), col2.ToArray(), col11.ToArray(), col12.ToArray(), col13.ToArray(), col14.ToArray(), col15.ToArray(), col17.ToArray(), col18.ToArray(), col20.ToArray(), col3.ToArray(), col4.ToArray(), col5.ToArray(), col19.ToArray(), col21.ToArray(), col6.ToArray(), col7.ToArray(), col8.ToArray(), col9.ToArray() }
                    };
                    // Transposes the column lists: row i takes the i-th cell of each list, or null
                    // where a list is shorter. Every list has rowNum cells here, so each block
                    // adds rowNum rows of 20 cells.
                    foreach (var r in Enumerable.Range(0, c.rows.Max(c => c.Count())).Select(i => c.rows.Select(c => i < c.Count() ? c[i] : null)).ToArray())
                        Data_.Rows_.Add(r.ToArray());

                }
            }
        }
        /// <summary>
        /// Builds one cell of a column that spans the whole block, using header cell
        /// Rows[1][headerIndex] as its template. Only the cell at i 0 gets the text, moved down
        /// (rowNum - 1) / 2 steps of 10 scaled units. For rowNum 11 that is 5 steps, or 10.0 at
        /// scale 0.2.
        /// </summary>
        private Interface.Grid.Column SummaryColumn(int headerIndex, int i, int rowNum, string text)
        {
            Interface.Grid.Column column = new();
            ColumnCopy(Header.Rows[1][headerIndex], column);
            if (i == 0)
            {
                column.BorderTop = true;
                column.BorderButtom = false;
                column.Text = text;
                column.MargenLeft = 0;
                column.Centering = true;
                column.MargenTop = (rowNum / 2 - ((rowNum % 2 == 1) ? 0 : 0.5)) * 10 * PrintingScale;
            }
            else
            {
                column.BorderTop = false;
                column.BorderButtom = i == rowNum - 1;
                column.Text = "";
            }
            return column;
        }
        /// <summary>
        /// Copies size, the four borders, text, and the bottom and left margins. MargenTop and
        /// Centering are not copied, so callers set them where needed. Returns the target, which
        /// callers here ignore.
        /// </summary>
        private Interface.Grid.Column ColumnCopy(Interface.Grid.Column from, Interface.Grid.Column to)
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

            return to;
        }
    }
}
