/*
 * Orders ZPG2 items ascending by yVal, for any sort that takes an IComparer<ZPG2>.
 */
using System.Collections.Generic;

namespace jalronix
{
    class ZPG2YComp : IComparer<ZPG2>
    {
        public int Compare(ZPG2 A, ZPG2 B)
        {
            int Po = 0;
            // A null argument or equal yVal leaves Po at 0, so the pair counts as tied.
            if (A != null && B != null && A.yVal != B.yVal)
            {
                if (A.yVal < B.yVal)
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
