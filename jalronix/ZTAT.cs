/*
 * Wraps a ZPV line together with an int flag and an untyped ptr.
 */
using CG;


namespace jalronix
{
    // 直線にフラグを付加したクラス
    public class ZTAT
    {
        public int          iOpen;
        public object       ptr;
        public ZPV          line = new ZPV();

        public ZTAT(V2D p,V2D v) { 
            // Replaces the empty ZPV from the field initializer with one built from p and v.
            line = new ZPV(p,v); 
        }
    }
}
