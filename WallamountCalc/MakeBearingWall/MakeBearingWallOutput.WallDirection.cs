/*
 * Classifies the wall line as X (1), Y (2) or oblique (3) by comparing its end coordinates within
 * WCMath.Gtol.
 */
using System;

namespace WallamountCalc.MakeBearingWall
{
    public partial class MakeBearingWallOutput
    {
        /// <summary>
        /// 壁の方向 1:X方向 2:Y方向 3:斜め（LineCoordinate から）
        /// </summary>
        public int WallDirection
        {
            get
            {
                // A zero-length line passes this first test and counts as X.
                if (Math.Abs(LineCoordinate.p1.Y - LineCoordinate.p2.Y) < WCMath.Gtol) return 1;
                if (Math.Abs(LineCoordinate.p1.X - LineCoordinate.p2.X) < WCMath.Gtol) return 2;
                return 3;
            }
        }
    }
}
