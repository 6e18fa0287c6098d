using System;
using System.Collections.Generic;
using CG;

namespace jalronix
{
    /// <summary>
    /// Hidden-line removal for XMD3D.Hidden: the model's lines, clipped and projected by the view,
    /// are cut where they cross the outlines of the projected surfaces, and each piece is kept
    /// when no surface lies in front of it (the view frame's z grows towards the eye).
    /// </summary>
    public class G3HidSL
    {
        public int iOptDan;     // 断面
        public int iOptMej;     // 目地
        public int iOptWire;    // ワイヤーフレーム: 隠線処理しない
        public int iOptUra;     // 裏面
        public int iOptGls;     // ガラス
        public int iZumen;      // 図面種別
        public int iOptSkipL;   // 線のスキップ

        private readonly XVW3D view;
        private readonly XMD3D model;

        public G3HidSL(XVW3D view, XMD3D model)
        {
            this.view = view;
            this.model = model;
        }

        /// <summary>
        /// Visible pieces of the model's lines go into xPolSurf (view coordinates); the projected
        /// outline of every surface goes into Pol2D.
        /// </summary>
        public void Hidden(List<ZQQ> xPolSurf, XAL2D Pol2D)
        {
            List<XV3D> surfs = new List<XV3D>();
            foreach (ZPG s in model.m_ixS)
            {
                if (s.iadr == null || s.iadr.Num < 3) continue;
                XV3D q = view.Convert(s.iadr);
                surfs.Add(q);
                Pol2D?.Add(To2D(q));
            }

            foreach (ZLI l in model.m_qqL)
            {
                V3D q1 = l.q1, q2 = l.q2;
                if (view.m_xClipPlanes != null && view.m_xClipPlanes.Count > 0 && view.Clipping(ref q1, ref q2) < 0) continue;
                q1 = view.Convert(q1);
                q2 = view.Convert(q2);
                if (iOptWire != 0)
                {
                    xPolSurf.Add(new ZQQ(q1, q2));
                    continue;
                }
                foreach (var (t1, t2) in Pieces(q1, q2, surfs))
                {
                    V3D m = q1 + (q2 - q1) * ((t1 + t2) / 2);
                    if (!IsCovered(m, surfs))
                        xPolSurf.Add(new ZQQ(q1 + (q2 - q1) * t1, q1 + (q2 - q1) * t2));
                }
            }
        }

        private static XV2D To2D(XV3D q)
        {
            XV2D ap = new XV2D(q.Count);
            foreach (V3D p in q) ap.Add(new V2D(p));
            return ap;
        }

        // The line's parameter range cut at each crossing with a surface edge in 2D.
        private static IEnumerable<(double, double)> Pieces(V3D q1, V3D q2, List<XV3D> surfs)
        {
            List<double> ts = new List<double> { 0.0, 1.0 };
            V2D a = new V2D(q1), d = new V2D(q2) - a;
            foreach (XV3D s in surfs)
            {
                for (int i = 0; i < s.Count; i++)
                {
                    V2D b = new V2D(s[i]), e = new V2D(s[(i + 1) % s.Count]) - b;
                    double den = V2D.Cross(d, e);
                    if (Math.Abs(den) < 1e-12) continue;
                    double t = V2D.Cross(b - a, e) / den;
                    double u = V2D.Cross(b - a, d) / den;
                    if (t > 0 && t < 1 && u >= 0 && u <= 1) ts.Add(t);
                }
            }
            ts.Sort();
            for (int i = 0; i + 1 < ts.Count; i++)
                if (ts[i + 1] - ts[i] > 1e-9) yield return (ts[i], ts[i + 1]);
        }

        // True when a surface holds the point's projection strictly inside (relAP 0) and lies in front of it.
        private static bool IsCovered(V3D m, List<XV3D> surfs)
        {
            V2D p = new V2D(m);
            foreach (XV3D s in surfs)
            {
                int? ip = -1, il = -1;
                if (G2.relAP(To2D(s), p, ref ip, ref il) != 0) continue;
                V3D n = V3D.cross(s[1] - s[0], s[2] - s[0]);
                if (Math.Abs(n.z) < 1e-12) continue;
                double z = s[0].z - (n.x * (p.x - s[0].x) + n.y * (p.y - s[0].y)) / n.z;
                if (z > m.z + 1e-6) return true;
            }
            return false;
        }
    }
}
