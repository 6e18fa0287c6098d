/*
 * ZQV holds a 3D start point and an unnormalized vector. ZQQ adds an end point and a length, which
 * G3.ppvd fills in from the two points.
 */
using CG;


namespace jalronix
{
    // ベクトルによる線分
    public class ZQV
    {
        public V3D q1 { get; set; }  // 始点
        public V3D v;    // not normalized

        public ZQV(V3D q1) { 
            this.q1 = q1; 
        }

        public ZQV(V3D q1,V3D v) { 
            this.q1 = q1; this.v = v; 
        }

        public ZQV(ZQV src) { 
            q1 = src.q1; v = src.v; 
        }
    }
    // ３次元空間で２点により表現された線
    public class ZQQ : ZQV
    {
        public V3D q2;     // 終点
        public double dist;// 長さ

        public ZQQ(V3D q1,V3D q2):base(q1,q2 - q1) { 
            this.q2 = q2;
            // v from the base constructor is overwritten by whatever G3.ppvd writes, and dist is
            // set in the same call.
            G3.ppvd(q1,q2,out v,out dist);
        }

        public ZQQ(ZQQ src):base(src) {
            // Copying through the ZQV base makes q1, v, q2 and dist all match the source.
            q2 = src.q2; dist = src.dist;
        }

        public V3D PPV() 	{ return v; }
        public double Dist	 { get { return dist; }}
        public void PVP(V3D q,out double t, out double d) {
            G3.pvp(q1,v,q,out t,out d);
        }
        public V2D PVP(V3D q) {
            return G3.pvp(q1,v,q);
        }
    }
}
