/*
 * Line attributes: 2D endpoints, int flags, an untyped ptr and a ZQQ reference that is null until
 * assigned.
 */
using CG;


namespace jalronix
{
    // 線属性
    public class ZLO {
        public int iAtr;
        public object ptr;
        public V2D p1;
        public V2D p2;
        public int iMeji;
        public int iShas;

        public ZQQ zqq;
    }
}
