/*
 * Holds a start and an end parameter as two doubles, both zero by default.
 */
using CG;

namespace jalronix
{
    // 始点t1 終点t2
    public class ZTT
    {
        public double t1;    // 始点
        public double t2;    // 終点
        public ZTT() {
            t1 = 0;t2=0;
        }
        public ZTT(double t1,double t2) { 
            this.t1 = t1; this.t2 = t2; 
        }
    }
}
