/*
 * A finite 2D segment built on ZPV. The constructor stores p2, caches the length in dist and
 * scales v to unit length; below about 0.001 it uses a zero vector and zero length instead. The
 * point tests project p onto the line with PVP or PVPT and compare the along-line value with 0 and
 * dist, and the offset with a tolerance.
 */
using System;
using CG;


namespace jalronix
{
    // ２点による直線
    public class ZPP : ZPV
    {
        public V2D p2;          // 終点

        private double dist; 
        public enum 位置関係 { 線分外 = -1, 完全内部 = 0, 始点と一致 = 1,終点と一致 = 2, }

        public ZPP() { }

        public ZPP(V2D p1,V2D p2) :base(p1,p2-p1) {
            this.p2 = p2;
            dist = V2D.Length(v);
            if(dist < 0.000999999500000375){ 
            // we have a zero vector, no points between p2 and p1
                v = new V2D(0);
                dist = 0;
                return;
            }
            // After this division v has unit length, so along-line values can be compared directly
            // with dist in length units.
            v = v/dist;
        }

        /// <summary>
        /// Copies the cached dist as well, so the copy needs no renormalizing.
        /// </summary>
        public ZPP(ZPP zPP) :base((ZPV)zPP) {
            p2 = zPP.p2;
            dist = zPP.dist;
        }

        // p はこの線分上にあるか
        public bool IsOnEdge(V2D p,double tolerance,out double t) {
            var op = p - p1;
            t = V2D.Dot(v, op);
            // Only the perpendicular offset is tested, so points beyond either end still return
            // true; t carries the along-line position for the caller to check.
            return Math.Abs(V2D.Cross(v, op)) < tolerance;
        }

        // 直線上にある場合その点との関係を返す
        public bool IsInside(V2D p,double tolerance=0.1) { 
            var n = PVP(p);
            // For example, with tolerance 0.1 and dist 10, n.x of 0.05 fails and 5 passes, so
            // points near the ends are excluded.
            return Math.Abs(n.y) < tolerance && (tolerance < n.x && n.x < dist - tolerance); // 端点距離に位置しないものがin
        }

        // 直線上にある場合その点との関係を返す
        public bool IsOnOutside(V2D p,double tolerance=0.1) {
            var n = PVP(p);
            // Unlike IsInside, the ends and up to tolerance beyond them count: with dist 10, n.x
            // values of -0.05 and 10.05 both pass.
            return Math.Abs(n.y) < tolerance && (-tolerance < n.x && n.x < dist + tolerance); // 端点距離に位置する物がout
        }

        // 直線上の点：その点が有限直線外か
        public bool 交点が有限直線外部に存在する(double t)	    { return t < -0.0001 || dist + 0.0001 < t; }
        /// <summary>
        /// Also counts points within tol of either end as outside; for example, t 0.05 with tol 0.1
        /// returns true.
        /// </summary>
        public bool 交点が境界点も含めて外部に存在する(double t,double tol=0.1)	{ return t < tol      || dist - tol < t; }

        public ZPP.位置関係 交点との位置関係(V2D p) 
        {
            double t = PVPT(p);
            ZPP.位置関係 rt = ZPP.位置関係.完全内部;
            // The outside check runs first, then the near-start check, then the near-end check. No
            // perpendicular offset is checked here.
            if( 交点が有限直線外部に存在する(t) ) rt = ZPP.位置関係.線分外;
            else if( t < 0.0001 ) rt = ZPP.位置関係.始点と一致;
            else if( t > Dist-0.0001 ) rt =  ZPP.位置関係.終点と一致;
            return rt;
        }

        public ZPP.位置関係 交点との位置関係垂直距離含む(V2D p) {
            var ab = PVP(p);
            // 直線外れている
            if( Math.Abs( ab.y ) > 0.000999999500000375 )return ZPP.位置関係.線分外;
            ZPP.位置関係 rt =  ZPP.位置関係.完全内部;//まずは線分内
            if(交点が有限直線外部に存在する(ab.x))rt = ZPP.位置関係.線分外;// 始点終点の外側だ
            else if( ab.x < 0.000999999500000375 )rt = ZPP.位置関係.始点と一致;
            else if( ab.x > dist - 0.000999999500000375  ) rt =  ZPP.位置関係.終点と一致;
            return rt;
        }

        public int RelLP(V2D p) {
            // Returns the enum as its int: -1 outside, 0 inside, 1 at the start, 2 at the end.
            return (int)交点との位置関係垂直距離含む(p);
        }



        public double Dist	{ get { return dist; }}
        public V2D V		    { get { return v; }}
        public V2D PPM()	{ return G2.ppm(p1,p2); }
        /// <summary>
        /// t is a distance, and dividing it by Dist turns it into a fraction of the segment.
        /// </summary>
        public V2D PPS(double t) { return G2.pps(p1,p2,t/Dist); }
        public V2D Center()	{ return G2.ppm(p1,p2); }
        /// <summary>
        /// Swaps p1 and p2 and reverses v.
        /// </summary>
        public void Swap()	{ V2D q = p2; V2D p = p1; p1 = q; p2 = p; v = new V2D(0) - v; }

        public override string ToString() {
            return string.Format("{0}, {1}",p1,p2);
        }
    }
}
