/*
 * Supplies the legend printed under the table as three single-cell rows without borders or
 * margins. The rows explain the # mark, the corner column symbols, and bracketed diagonal walls.
 */
using System.Collections.Generic;
using System.Linq;

namespace PictureWriter.WallamountNValTable
{
    class Footer : Interface.Grid.Footer
    {
        /// <summary>
        /// Read only when a Footer is constructed, because RowsBase is an instance field
        /// initializer, so changing it later affects only footers created afterwards. It is
        /// separate from Header.PrintingScale.
        /// </summary>
        public static double PrintingScale = 0.2;
        private Interface.Grid.Column[][] RowsBase = new Interface.Grid.Column[][]
        {
            new Interface.Grid.Column[]
            {
                new Interface.Grid.Column
                {
                    Height = 10*PrintingScale, Width = 20*PrintingScale, BorderTop = false, BorderButtom = false, BorderLeft = false, BorderRight = false, Text = "#:1階より2階のN値が大きい場合、2階の金物を1階で使用する場合に表記", MargenBottom = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                }
            },
            new Interface.Grid.Column[]
            {
                new Interface.Grid.Column
                {
                    Height = 10*PrintingScale, Width = 20*PrintingScale, BorderTop = false, BorderButtom = false, BorderLeft = false, BorderRight = false, Text = "出隅柱凡例:〇出隅柱 ×その他の柱 －は柱がないことを示す", MargenBottom = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                }
            },
            new Interface.Grid.Column[]
            {
                new Interface.Grid.Column
                {
                    Height = 10*PrintingScale, Width = 20*PrintingScale, BorderTop = false, BorderButtom = false, BorderLeft = false, BorderRight = false, Text = "[]表記は斜め耐力壁", MargenBottom = 0 * PrintingScale, MargenLeft = 0 * PrintingScale
                }
            },
        };
        public override Interface.Grid.Column[][] Rows
        {
            get
            {
                // Copies the stored rows into a new outer array on each read, so replacing entries
                // in the result leaves RowsBase unchanged.
                List<Interface.Grid.Column[]> rows = new List<Interface.Grid.Column[]>();
                rows.AddRange(RowsBase);
                return rows.ToArray();
            }
        }
    }
}
