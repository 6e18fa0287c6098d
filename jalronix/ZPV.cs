/*
 * An infinite 2D line given as a base point p1 and a direction v. Most methods forward p1 and v to
 * G2 helpers. intersect solves for the crossing point of two such lines and signals when there is
 * none.
 */
using System;
using CG;


namespace jalronix
{
    // ベクトルによって表現された線
    public class ZPV
    {

        public V2D p1; // 基準点
        public V2D v;  // ベクトル

        public ZPV() { }

        public ZPV(V2D p,V2D v) { 
            p1 = p; this.v = v; 
        }

        public ZPV(ZPV zpv) { 
            p1 = zpv.p1; v = zpv.v; 
        }

        public V2D PVT(double t)	  { return G2.pvt(p1,v,t); }
        public V2D PVD(double d)	  { return G2.pvd(p1,v,d); }
        public double PVPT(V2D p)	  { return G2.pvpt(p1,v,p); }
        public double PVPD(V2D p)	  { return G2.pvpd(p1,v,p); }

        public void PVP(V2D p,out double t,out double d) {
            // overload
            G2.pvp(p1,v,p,out t,out d);
        }
        public V2D PVP(V2D p)		  { return G2.pvp(p1,v,p); }

        public V2D PVTD(double t,double d) { return G2.pvtd(p1,v,t,d); }
        public override string ToString() {
            return string.Format("{0}, {1}",p1,v);
        }
        // p1点を根元にしたベクトルv の直線どうしの交点を求める
        public static int intersect(ZPV l1,ZPV l2,out V2D p) {
            // returns 0  if l1 & l2 are intersecting
            // p is the result value
            var n = G2.ccw(l2.v);
            // m is the dot product of l1's direction with n; it is the denominator used to solve
            // for t.
            var m = G2.dot(l1.v,n);
            // A near-zero m leaves no unique solution, so p is set to zero and -1 is returned.
            if(Math.Abs(m) < 1.0e-10) {
                p = new V2D(0);
                return -1;
            }
            // t solves dot(l1.p1 + t·l1.v − l2.p1, n) = 0, and that t is then evaluated on l1.
            var t = G2.dot(l2.p1 - l1.p1,n) / m;
            p = l1.PVT(t);
            return 0;
        }
    }
}
