/*
 * Holds the wall lines of each floor as floor-numbered ZPP line coordinates; both lists start null
 * until assigned.
 */
using System.Collections.Generic;

namespace WallamountCalc.MakeBearingWall
{
    public  class DtWall
    {
        public List<WallInfo> Wall_1F { get; set; }
        public List<WallInfo> Wall_2F { get; set; }

        public DtWall()
        {
        }

        public class WallInfo
        {
            public int FloorNumber { get; set; }
            public jalronix.ZPP LineCoordinate { get; set; }
        }
    }
}
