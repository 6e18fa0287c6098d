/*
 * Builds the note rows printed under the wall amount calculation table. The static PrintingScale
 * and mode must be set before construction, because the per-instance RowsBase initializer reads
 * them to size the cells and word the first note. The Rows getter then reads mode, GroundType and
 * the constructor's angle list at each call to choose which of the four prepared notes appear.
 */
using System.Linq;
using WallamountCalc;
using System.Collections.Generic;
using PictureWriter.Interface.Grid;

namespace PictureWriter.WallamountCalcTable
{
    class Footer : PictureWriter.Interface.Grid.Footer
    {
        static public double PrintingScale = 0.2;
        static public WALLAMOUNT_CALCULATION_MODE mode;
        static public int GroundType;

        public List<int> deg;
        string degstr = "";
        /// <summary>
        /// Four one-cell note rows, picked by index 0 to 3 in the Rows getter. Scale and mode are
        /// captured here once per instance, so later changes to those statics neither resize nor
        /// reword an existing footer.
        /// </summary>
        PictureWriter.Interface.Grid.Column[][]
        RowsBase
        = new Interface.Grid.Column[][]
        {
            new Interface.Grid.Column[]
            {
                new Column()
                {
                    Height = 10 * PrintingScale, Width = 20 * PrintingScale,
                    BorderTop = false, BorderButtom = false, BorderLeft = false, BorderRight = false,
                    Text = string.Concat(
                        "⑤壁倍率:()内の数値は倍率",
                        ((int)mode & 128) > 0 ? "5" : "7",
                        "を上限とする低減倍率を示す"
                        ),
                    MargenBottom = 0* PrintingScale, MargenLeft = 0* PrintingScale,
                }
            },
            new Interface.Grid.Column[]
            {
                new Column()
                {
                    Height = 10 * PrintingScale, Width = 20 * PrintingScale,
                    BorderTop = false, BorderButtom = false, BorderLeft = false, BorderRight = false,
                    Text = "⑤壁倍率:『低』は筋違いの低減倍率を示す",
                    MargenBottom = 0* PrintingScale, MargenLeft = 0* PrintingScale,
                }
            },
            new Interface.Grid.Column[]
            {
                new Column()
                {
                    Height = 10 * PrintingScale, Width = 20 * PrintingScale,
                    BorderTop = false, BorderButtom = false, BorderLeft = false, BorderRight = false,
                    Text = "⑥実長さ:[]内の数値は斜め耐力壁を示す",
                    MargenBottom = 0* PrintingScale, MargenLeft = 0* PrintingScale,
                }
            },
            new Interface.Grid.Column[]
            {
                new Column()
                {
                    Height = 10 * PrintingScale, Width = 20 * PrintingScale,
                    BorderTop = false, BorderButtom = false, BorderLeft = false, BorderRight = false,
                    Text = "⑨床面積に乗ずる係数:軟弱地盤割増(1.5倍)が付与された値となる",
                    MargenBottom = 0* PrintingScale, MargenLeft = 0* PrintingScale,
                }
            },
        };

        /// <summary>
        /// A null list throws at deg.Count, and an empty list leaves degstr empty.
        /// </summary>
        public Footer(List<int> deg)
        {
            this.deg = deg;
            if (deg.Count > 0)
            {
                // Sorts the caller's own list in place, so [45, 30] becomes [30, 45] there too and
                // degstr reads "30度, 45度".
                deg.Sort();
                var comma = "";
                foreach(var i in deg)
                {
                    degstr += comma + string.Format("{0}度", i);
                    comma = ", ";
                }
            }
        }

        public override PictureWriter.Interface.Grid.Column[][] Rows
        {
            get
            {
                var rows = new List<PictureWriter.Interface.Grid.Column[]>();
                rows.Add(RowsBase[0]);
                // Row 0 always appears. The reduced-bracing note is added only when bit 128 of
                // mode is clear, the slanted-wall note only when angles were given, and the
                // soft-ground note only when GroundType is 3.
                if(((int)mode & 128) <= 0)
                {
                    rows.Add(RowsBase[1]);
                }

                if(deg.Count > 0)
                {
                    rows.Add(RowsBase[2]);
                }

                if (GroundType == 3)
                {
                    rows.Add(RowsBase[3]);
                }
                return rows.ToArray();
            }
        }
    }
}
