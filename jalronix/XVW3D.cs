/*
 * Collects what a 3D view draws and maps 3D points to view coordinates through the nested
 * Projection. Clipping sends regions and segments through G3 against every plane in m_xClipPlanes,
 * or copies a region unchanged when there are no planes. Section segments are projected into
 * m_ppL, and FitToScreen then scans m_ixS and m_ppL to set the 2D extent and a status flag. The
 * constructor creates none of the lists, so they must be set before use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

//----------┲
//          |
//  jalronix   |
//          |
//----------┺
namespace jalronix
{
    //3次元表示のクラス
    public class XVW3D
    {
        public List<Plane> m_xClipPlanes;
        private List<ZPTR> m_BadPtr;
        public XAL3D m_aqDan;
        private List<ZLI> m_qqLDan;
        public List<ZPG2> m_ixS;
        public List<ZLO> m_ppL;
        private int m_iStat;
        private CG.V2D m_pmin, m_pmax;

        //------------------------------------------------------

        //クリップ平面の数を返す
        public int NumClipPlanes
        {
            get { return m_xClipPlanes.Count; }
        }

        public List<ZPTR> BadPtr
        {
            get { return m_BadPtr; }
            set { m_BadPtr = value; }
        }

        public int NBadPtr
        {
            get { return m_BadPtr.Count; }
        }

        /// <summary>
        /// Compares the object with each entry's ptr using == and stops at the first match; the
        /// cost grows with the list length.
        /// </summary>
        public bool IsBadPtr(object ptr)
        {
            for (int i = 0; i < m_BadPtr.Count; i++)
            {
                if (ptr == m_BadPtr[i].ptr)
                    return true;
            }
            return false;
        }

        //ポリゴンの数を返す
        public int NumS
        {
            get { return m_ixS.Count; }
        }

        //線本数を返す
        public int NumL
        {
            get { return m_ppL.Count; }
        }

        //------------------------------------------------------

        //プロジェクション
        public Projection Proj { get; set; } = new Projection();

        //コンストラクタ
        public XVW3D()
        {
        }

        //変換
        public CG.V3D Convert(CG.V3D q)
        {
            return Proj.Convert(q);
        }

        public XV3D Convert(XAR3D jadr)
        {
            // Converts every vertex through Proj into a new XV3D sized to the region.
            XV3D ret = new XV3D(jadr.Num);
            for (int i = 0; i < jadr.Num; i++)
                ret.Add(Proj.Convert(jadr[i]));

            return ret;
        }

        //3D領域のクリッピング
        public int Clipping(XAR3D qArea, XAL3D ZanList)
        {
            // Returns 0 and resets ZanList to hold only qArea when no clip planes exist; otherwise
            // returns the result of G3.clipSurfM, which fills ZanList.
            int iCross = 0;
            if (m_xClipPlanes.Count == 0)
            {
                ZanList.InitAdd(qArea);
            }
            else
            {
                iCross = G3.clipSurfM(qArea, m_xClipPlanes, ZanList);
            }
            return iCross;
        }

        //３次元線のクリッピング
        public int Clipping(ref CG.V3D q1, ref CG.V3D q2)
        {
            // The endpoints are passed by reference, so G3.clipLineM can move them onto the clip
            // planes.
            return G3.clipLineM(ref q1, ref q2, m_xClipPlanes);
        }

        //断面ポリゴンの描画登録
        public void 断面ポリゴンの描画登録()
        {
            // The loop count comes from m_aqDan.Num while the segments are read from m_qqLDan, so
            // m_qqLDan needs at least that many entries. Each segment is projected, flattened with
            // G3.vp and stored with attribute 0 and no source pointer, so FitToScreen includes it.
            for (int i = 0; i < m_aqDan.Num; i++)
            {
                CG.V3D q = m_qqLDan[i].q1;
                CG.V3D p = m_qqLDan[i].q2;
                q = Convert(q);
                p = Convert(p);

                ZLO pML = new ZLO();
                pML.iAtr = 0;
                pML.ptr = null;
                pML.p1 = G3.vp( q);
                pML.p2 =G3.vp( p);
                m_ppL.Add(pML);
            }
        }

        //表示用の座標の範囲（最小・最大）を求める
        public void FitToScreen()
        {
            // With nothing to show, the status becomes 0 and both corners become default vectors.
            if (m_ixS.Count + m_ppL.Count == 0)
            {
                m_iStat = 0;
                m_pmin = new CG.V2D();
                m_pmax = new CG.V2D();
                return;
            }

            m_iStat = 1;
            CG.V2D pmin = new CG.V2D();
            CG.V2D pmax = new CG.V2D();

            // Starting at ±1e20 lets the first vertex set both corners. For example, vertex (3,8)
            // and line (-2,5)-(4,1) give min (-2,1) and max (4,8).
            pmin.x = pmin.y = 1e20;
            pmax.x = pmax.y = -1e20;

            //ポリゴン
            for (int i = 0; i < m_ixS.Count; i++)
            {
                XAR2D area = m_ixS[i].iadr;
                for (int j = 0; j < area.Num; j++)
                {
                    double x = area[j].x;
                    double y = area[j].y;

                    pmin.x = Math.Min(pmin.x, x);
                    pmax.x = Math.Max(pmax.x, x);
                    pmin.y = Math.Min(pmin.y, y);
                    pmax.y = Math.Max(pmax.y, y);
                }
            }

            //ライン
            for (int i = 0; i < m_ppL.Count; i++)
            {
                // j=0 reads p1 and j=1 reads p2, so both endpoints widen the extent.
                for (int j = 0; j < 2; j++)
                {
                    CG.V2D point = m_ppL[i].p1;
                    if (j == 1)
                        point = m_ppL[i].p2;
                    double x = point.x;
                    double y = point.y;

                    pmin.x = Math.Min(pmin.x, x);
                    pmax.x = Math.Max(pmax.x, x);
                    pmin.y = Math.Min(pmin.y, y);
                    pmax.y = Math.Max(pmax.y, y);
                }
            }

            m_pmin = pmin;
            m_pmax = pmax;
        }

        //クラス Projection ***************************************
        //視点からのプロジェクション（変換行列、視線方向、平行移動量）
        public class Projection
        {
            public enum ParseType {アイソメ = 1 ,パース２点 = 2 ,パース３点 = 3}

            public double Dist { get; set; }
            public double Dz { get; set; }
            public CG.V3D VX { get; set; }
            public CG.V3D VY { get; set; }
            public CG.V3D VZ { get; set; }
            public CG.V3D QObj { get; set; }
            public CG.V3D QEye { get; set; }
            private CG.V3D m_tvx;
            private CG.V3D m_tvy;
            private CG.V3D m_tvz;
            public ParseType Parse { get; set; } = ParseType.アイソメ;

            public CG.V3D Convert(CG.V3D q)
            {
                // The point is first moved into local coordinates with origin QObj and axes VX,
                // VY, VZ; the isometric mode returns that unchanged.
                CG.V3D p = G3.convGtoL(QObj, VX, VY, VZ, q);
                if (Parse == ParseType.アイソメ)
                    return p;

                //パースの場合
                double depth = Dist - p.z;

                double k = 0;
                // k = Dist / (Dist - z). For example, Dist 1000 and z 200 give k 1.25, so x 40
                // becomes 50 and z becomes 1250. When the depth is within 0.001 of zero, k stays 0
                // and the point collapses.
                if (Math.Abs(depth) > 0.001)
                    k = Dist / depth;

                if (Parse == ParseType.パース３点)
                {
                    p.x *= k;
                    p.y *= k;
                    p.z = Dist * k;
                }
                else
                {
                    p.x *= k;
                    // The two-point mode scales y about Dz, so points at y = Dz keep their height
                    // while x is still scaled.
                    p.y = (p.y - Dz) * k + Dz;
                    p.z = Dist * k;
                }

                return p;
            }
        }
    }
}
