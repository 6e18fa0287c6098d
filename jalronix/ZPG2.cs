/*
 * Builds a 2D face record from a 3D polygon. Make projects each vertex with G3.vp and keeps its z
 * separately in zlist. It then uses the area and sign from G2.Aarea to reject tiny polygons, and
 * it rejects or flips wrongly oriented ones depending on twoside. The result carries a Plane built
 * from the 3D points, an integer z range and the sort keys xVal and yVal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CG;


namespace jalronix
{
    // 面情報．２Ｄ
    public class ZPG2 : SurfAtt {

        public Plane plane = null;
        public XAR2D iadr = new XAR2D(); // 点データ
        public List<double> zlist = new List<double>();
        //
        public double xVal;
        public double yVal;
        // 配置
        public int izmin;    // 低い面からソートする
        public int izmax;
        /// <summary>
        /// Box reads through to iadr, so assigning a new iadr changes Box too.
        /// </summary>
        public I2D Box { get { return iadr.Box; }}

        public static ZPG2 Make(XV3D a3D,int id,bool twoside) {

            XV3D xyz = new XV3D(a3D.Count);
            XV2D pts = new XV2D(a3D.Count);
            List<double> zlist = new List<double>(a3D.Count);

            double area = 0;

            V3D min;
            V3D max;
            int i;
            for( i = 0 ; i < a3D.Count ; i++ ) {
                xyz.Add(a3D[i]);
                pts.Add( G3.vp(a3D[i]) );
                zlist.Add(a3D[i].z);
            }
            // 
            var (a, v, s) = G2.Aarea(pts);
            area = a;
            int isPolarity = s;
            //
            int a_iAtr = 0;
            //
            if( area < 1e-2 )return null;
            if( !twoside && isPolarity < 0 )return null;

            // Reversing both point lists keeps pts and xyz index-aligned. zlist is then rebuilt
            // from the reversed xyz, and iAtr 1 records the flip.
            if( isPolarity < 0 && twoside ){//regular is minus
                G2.Arev(pts); G3.Arev(xyz);
                zlist.Clear();

                for ( i = 0 ; i < a3D.Count ; i++ ) 
                    zlist.Add(xyz[i].z);//z field

                a_iAtr = 1;//reverse
            }

            //
            ZPG2 zpg = new ZPG2() { iadr = new XAR2D(pts), zlist = zlist,
                                    plane = new Plane(xyz), };
            //
            G3.Aminmax(xyz,out min,out max);
            // The range is widened by one on each side; for example, z from 2.5 to 7.2 gives izmin
            // 1 and izmax 9.
            zpg.izmin = (int)Math.Floor(min.z) - 1;//acsz
            zpg.izmax = (int)Math.Ceiling(max.z) + 1;//acsz 
            //
            zpg.id  = id;
            // Higher and larger faces get smaller keys; for example, max z 10 with area 400 gives
            // -(10 + 2) = -12.
            zpg.xVal = -(max.z + 0.1 * Math.Sqrt(area));// 1mm以上なので必ず-値になる 
            zpg.yVal = -area;
            zpg.iAtr = a_iAtr;
            
            return zpg;
        }
    }
}
