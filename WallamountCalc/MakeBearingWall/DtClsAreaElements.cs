/*
 * Plain data holders that keep area and line elements split into first-floor and second-floor
 * lists, each entry carrying its floor number, an integer type code and its coordinates.
 */
using jalronix;
using System.Collections.Generic;

namespace WallamountCalc.MakeBearingWall
{
    public class DtAreaElements
    {
        public List<ElementsInfo> Elements_1F { get; set; }
        public List<ElementsInfo> Elements_2F { get; set; }

        /// <summary>
        /// The constructor leaves both lists null, so a caller must assign them before adding
        /// entries or iterating.
        /// </summary>
        public DtAreaElements()
        {
        }

        public class ElementsInfo
        {
            public int FloorNumber { get; set; }
            public int AreaType { get; set; }
            public XV2D AreaCoordinate { get; set; }
        }
    }

    public class DtLineElements
    {
        public List<ElementsInfo> Elements_1F { get; set; }
        public List<ElementsInfo> Elements_2F { get; set; }

        /// <summary>
        /// As with DtAreaElements, both floor lists start null and must be assigned before use.
        /// </summary>
        public DtLineElements()
        {
        }

        public class ElementsInfo
        {
            public int FloorNumber { get; set; }
            public int LineType { get; set; }
            public ZPP LineCoordinate { get; set; }
        }
    }
}
