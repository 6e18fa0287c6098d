/*
 * Builds a local frame on a 3D outline and maps points between global 3D and the frame's 2D X/Y
 * plane. MakeFrom sets Z from G3.AnormV of the points. It sets X from the G3.ppvd result between
 * the first vertex and the first later vertex whose reported distance exceeds 0.1. Y is uni of Z
 * cross X, and the origin is the first vertex. ConvertTo and convLtoG then use only the origin, X
 * and Y, so Z plays no part in either mapping.
 */
using System;
using CG;

namespace jalronix
{
    // ---------------------------------
    // Local座標系
    // ---------------------------------
    public class Local座標
    {
        private V3D m_vx = new V3D(1, 0, 0);
        private V3D m_vy = new V3D(0, 1, 0);
        private V3D m_vz = new V3D(0, 0, 1);
        private V3D m_qorg = new V3D(0);

        public V3D X { get => m_vx; set => m_vx = value; }
        public V3D Y { get => m_vy; set => m_vy = value; }
        public V3D Z { get => m_vz; set => m_vz = value; }
        public V3D 基準点 { get => m_qorg; set => m_qorg = value; }

        // Local座標の作成
        public static Local座標 MakeFrom(XV3D aq, int iElev)
        {
            Local座標 local = new Local座標();

            // Local Z
            local.Z = G3.AnormV(aq);
            // The rejection applies only when iElev is 1; it discards a Z whose z component
            // exceeds the threshold in magnitude.
            if (iElev == 1 && Math.Abs(local.Z.z) > 0.999999500000375)
            {
                return null;
            }

            // Local X
            int iFound = -1;
            // With fewer than two points the loop never runs, iFound stays -1, and null is
            // returned.
            for (int i = 1; i < aq.Count; i++)
            {
                G3.ppvd(aq[0], aq[i], out V3D ppv, out double dist);
                local.X = ppv;
                if (dist > 0.1)
                {
                    iFound = i;
                    break;                       // 計算可能であれば、break
                }
            }
            if (iFound < 0)
            {
                return null;
            }

            // Local Y
            local.Y = G3.uni(G3.crs(local.Z, local.X));

            local.基準点 = aq[0];

            return local;
        }

        // Local 2D座標に変換
        public XAR2D ConvertTo(XV3D aq)
        {
            XAR2D area = new XAR2D(aq.Count);
            for (int i = 0; i < aq.Count; i++)
            {
                // Each point goes through the same origin and axes, so the 2D area keeps the
                // input's point count and order.
                area.Add(G3.convGtoL(m_qorg, m_vx, m_vy, aq[i]));
            }
            return area;
        }

        // GL座標に変換
        public V3D convLtoG(V2D q)
        {
            return G3.convLtoG(m_qorg, m_vx, m_vy, q);
        }
    }
}
