/*
 * Holds a 2D coordinate range as a minimum corner and a maximum corner.
 */
using CG;

namespace jalronix
{
    public struct JZON
    {
        public V2D pmin;  // 座標最小
        public V2D pmax;  // 座標最大
    }
}
