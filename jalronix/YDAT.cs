/*
 * Groups roof shape settings with a nested YZAI material block. The constructor zeroes the shape
 * fields, including iMura.
 */
using jalronix;

namespace jalronix
{
    // 形状で 座標単位系mmを前提
    public class YDAT
    {
        public int iLay;
        public int iKflg;
        public int iBig;
        public int iLowInp;
        public double dz;
        public double rClear;
        public CG.V2D pvt;
        public CG.V2D vDir;

        public int iseq=-1;//壁面材補足品id：-1はy_zunarikaraで配置を行ったもの．

        public int iFig;  // +,0,-
        public int nDiv;
        public double rTaka;

        public int iOrg; // 切妻,入母屋
        public int iDan;

        public double rK = 5;
        public YZAI zai = new YZAI();

        public int iMura = 8;
        public enum YaneKeijou { 屋根形状=0,標準形状=1,半かまぼこ屋根=2,そり屋根=3,むくり屋根=4}

        public double rSoz; // 反り値、起りと同意

        public YDAT()
        {
            iFig = 0;
            nDiv = 0;
            rTaka = 0;
            iOrg = 0;
            iDan = 0;
            rSoz = 0;
            // The constructor runs after the field initializers, so a new YDAT has iMura 0 rather
            // than 8, while rK keeps its initializer value of 5.
            iMura = 0;
        }
    }
}
