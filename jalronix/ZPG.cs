/*
 * Extends SurfAtt with a 3D point array reference that is null until assigned.
 */
using CG;

namespace jalronix
{
    // 面情報．３Ｄ
    public class ZPG : SurfAtt
    {
        public XAR3D iadr = null;      // 点データ
    }

}
