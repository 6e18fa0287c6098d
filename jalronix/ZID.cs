/*
 * A part attribute record: integer flags plus a local frame and three 3D points.
 */
using CG;

namespace jalronix
{
    // 部材属性
    public class ZID
    {
        public int ixBui;   // 全体配列添数 
        public int iGlass;  // 硝子ｵﾝﾘｰ部材フラク
        public int iBoth;

        public int iFil;

        public Local座標 local;
        public CG.V3D qIni;
        public CG.V3D qPvt;
        public CG.V3D qVx;
        public ZID() 
        {
            // Only three flags are set here; iFil and the frame and point fields keep their
            // default values.
            ixBui = 0;iGlass=0;iBoth=0;
        }
    }
}
