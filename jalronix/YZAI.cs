/*
 * Holds a flat set of material and eave parameters whose defaults are set in the constructor.
 * Every field is public, so any default can be overwritten directly.
 */
using jalronix;


namespace jalronix
{
    public class YZAI
    {

        public int iKesho;
        public double rAtu;
        public double rSiage;
        public double rSDe;
        public double rSDeK;
        public double rHana;
        public double rHafu;
        public int iNoki;
        public int iNcut;
        public int iHafuK;
        public int iHana;
        public string fHana;
        public int iHafu;
        public string fHafu;
        public double rHafuEx;
        public int iHafuCut;
        public double rHafuTH;
        public int iNtoi;
        public string fNtoi;
        public double rNokiKe;
        public double rNokiSa;
        public double rNokiW;
        public double rNokiH;
        public double rNokiHG;
        public double rNokiT;
        public double rNokiZ;
        public int iSodeK;
        public string fSodeK;
        public double rOku;

        /// <summary>
        /// Sets every field explicitly. The string fields fHana, fHafu, fNtoi and fSodeK therefore
        /// start empty rather than null. Numeric defaults such as rAtu 80, rNokiW 170 and rOku 300
        /// are fixed only here.
        /// </summary>
        public YZAI()
        {
            iKesho = 0;
            rAtu = 80;
            rSiage = 30;
            rSDe = 30;
            rSDeK = 30;
            rHana = 120;
            rHafu = 150;
            iNoki = 0;
            iNcut = 0;
            iHafuK = 0;
            iHana = 0;
            fHana = "";
            iHafu = 0;
            fHafu = "";
            rHafuEx = 0;
            iHafuCut = 0;
            // 180 mirrors the default of HafuBase.TH in YCOM.
            rHafuTH = 180;
            iNtoi = 0;
            fNtoi = "";
            rNokiKe = 0;
            rNokiSa = 0;
            rNokiW = 170;
            rNokiH = 90;
            rNokiHG = 120;
            rNokiT = 0;
            rNokiZ = 0;
            iSodeK = 0;
            fSodeK = "";
            rOku = 300;
        }
    }
}
