/*
 * Orders ZPG2 items ascending by xVal, for any sort that takes an IComparer<ZPG2>.
 */
using System.Collections.Generic;

namespace jalronix
{
    class ZPG2XComp : IComparer<ZPG2>
    {
        public int Compare(ZPG2 A, ZPG2 B)
        {
            int Po = 0 ;
            // A null on either side returns 0, the same as equal xVal.
            if (A != null && B != null && A.xVal != B.xVal)
            {
                if (A.xVal < B.xVal)
                {
                    Po = -1;
                }
                else
                {
                    Po = 1;
                }
            }
            return Po;
        }
    }
}
