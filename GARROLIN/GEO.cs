using System;
using System.Collections.Generic;
using CG;
using GARROLIN.JDT;
using jalronix;

namespace GARROLIN
{
    /// <summary>
    /// Plane geometry on grid positions (world coordinates, posWorld) and on point lists, for the
    /// ValidCheck rules, the area/polygon input and the outline drawing.
    /// </summary>
    public static class GEO
    {
        public static V2D ToV2D(JDTFile.ItemBase.Position p)
        {
            return new V2D(p.x.posWorld, p.y.posWorld);
        }

        /// <summary>
        /// p1 - p2 as a vector.
        /// </summary>
        public static V2D Sub(JDTFile.ItemBase.Position p1, JDTFile.ItemBase.Position p2)
        {
            return ToV2D(p1) - ToV2D(p2);
        }

        public static double Dot(V2D a, V2D b)
        {
            return V2D.Dot(a, b);
        }

        public static double Crs(V2D a, V2D b)
        {
            return V2D.Cross(a, b);
        }

        /// <summary>
        /// Unit direction from p1 to p2 and the distance. Equal points give a zero vector.
        /// </summary>
        public static (V2D unitVector, double distance) NormalVL(JDTFile.ItemBase.Position p1, JDTFile.ItemBase.Position p2)
        {
            var v = Sub(p2, p1);
            var len = V2D.Length(v);
            return (len > 0 ? v / len : new V2D(0, 0), len);
        }

        public static double SqureDistance(JDTFile.ItemBase.Position p1, JDTFile.ItemBase.Position p2)
        {
            var v = Sub(p2, p1);
            return V2D.Dot(v, v);
        }

        public static ZPP ToLine(JDTFile.ItemBase.Position p1, JDTFile.ItemBase.Position p2)
        {
            return new ZPP(ToV2D(p1), ToV2D(p2));
        }

        /// <summary>
        /// The edges of a closed polygon: each point to the next, and the last back to the first.
        /// </summary>
        public static IEnumerable<((float x, float y) p1, (float x, float y) p2)> GetLines(IList<(float x, float y)> points)
        {
            for (int i = 0; i < points.Count; i++)
            {
                yield return (points[i], points[(i + 1) % points.Count]);
            }
        }

        /// <summary>
        /// Twice the signed area of the closed polygon; positive when counter-clockwise.
        /// </summary>
        static double Area2(IList<(float x, float y)> points)
        {
            double s = 0;
            for (int i = 0; i < points.Count; i++)
            {
                var a = points[i];
                var b = points[(i + 1) % points.Count];
                s += (double)a.x * b.y - (double)b.x * a.y;
            }
            return s;
        }

        public static bool IsCCW(IList<(float x, float y)> points)
        {
            return Area2(points) > 0;
        }

        /// <summary>
        /// True when every turn of the closed polygon bends the same way. Straight (collinear)
        /// corners do not count as a turn.
        /// </summary>
        public static bool IsConvex(IList<(float x, float y)> points)
        {
            int sign = 0;
            for (int i = 0; i < points.Count; i++)
            {
                var a = points[i];
                var b = points[(i + 1) % points.Count];
                var c = points[(i + 2) % points.Count];
                var crs = ((double)b.x - a.x) * ((double)c.y - b.y) - ((double)b.y - a.y) * ((double)c.x - b.x);
                if (Math.Abs(crs) < 1e-9)
                {
                    continue;
                }
                var s = crs > 0 ? 1 : -1;
                if (sign == 0)
                {
                    sign = s;
                }
                else if (sign != s)
                {
                    return false;
                }
            }
            return sign != 0;
        }
    }
}
