/*
 * Tracks an axis-aligned rectangle by its four sides and grows it to cover points or other boxes
 * through Merge. The default constructor starts with each minimum above its maximum, so the first
 * Merge sets every side; the other constructors seed from one point and merge the rest. Transform
 * builds a new box around the four mapped corners.
 */
using CG;
using System;

namespace jalronix
{
    public class Box2D
    {
        public double XMin { get; set; }
        public double YMin { get; set; }
        public double XMax { get; set; }
        public double YMax { get; set; }

        /// <summary>
        /// Inverted sentinels: any merged value lowers the minimums and raises the maximums.
        /// </summary>
        public Box2D() { XMin = 1e20; YMin = 1e20; XMax = -1e20; YMax = -1e20; }

        public Box2D(V2D p)
        {
            XMin = p.X; YMin = p.Y; XMax = p.X; YMax = p.Y;
        }

        /// <summary>
        /// Needs at least one point, since ap[0] seeds the sides.
        /// </summary>
        public Box2D(V2D[] ap)
        {
            XMin = ap[0].X; YMin = ap[0].Y; XMax = ap[0].X; YMax = ap[0].Y;
            for (var i = 1; i < ap.Length; i++)
            {
                Merge(ap[i]);
            }
        }

        /// <summary>
        /// Only the first np entries are read; np of one gives a single-point box.
        /// </summary>
        public Box2D(V2D[] ap, int np)
        {
            XMin = ap[0].X; YMin = ap[0].Y; XMax = ap[0].X; YMax = ap[0].Y;
            for (var i = 1; i < np; i++)
            {
                Merge(ap[i]);
            }
        }

        public Box2D(XV2D ap) : this()
        {
            // A null or empty list leaves the sides at the empty sentinels,
            // so the box is empty.
            if (ap == null || ap.Count == 0) return;
            XMin = ap[0].X; YMin = ap[0].Y; XMax = ap[0].X; YMax = ap[0].Y;
            for (var i = 0; i < ap.Count; i++)
            {
                Merge(ap[i]);
            }
        }

        public void Merge(V2D p)
        {
            XMin = Math.Min(XMin, p.X);
            YMin = Math.Min(YMin, p.Y);
            XMax = Math.Max(XMax, p.X);
            YMax = Math.Max(YMax, p.Y);
        }

        public void Merge(Box2D b)
        {
            XMin = Math.Min(XMin, b.XMin);
            YMin = Math.Min(YMin, b.YMin);
            XMax = Math.Max(XMax, b.XMax);
            YMax = Math.Max(YMax, b.YMax);
        }

        public void Inflate(double tol)
        {
            XMin -= tol;
            YMin -= tol;
            XMax += tol;
            YMax += tol;
        }

        public V2D Center() { return new V2D((XMin + XMax) * 0.5, (YMin + YMax) * 0.5); }
        public V2D Delta() { return new V2D(XMax - XMin, YMax - YMin); }

        /// <summary>
        /// Inclusive test against the box widened by tol on every side, e.g. box 0 to 10 with tol
        /// 0.5 accepts x = 10.4.
        /// </summary>
        public bool RelP(V2D p, double tol)
        {
            if (p.X < XMin - tol || p.Y < YMin - tol) return false;
            if (p.X > XMax + tol || p.Y > YMax + tol) return false;
            return true;
        }

        public Box2D Transform(mat3d m)
        {
            // The result bounds the four mapped corners, so after a rotation it can be larger than
            // the source.
            V2D[] ap0 = { new V2D(XMin, YMin), new V2D(XMax, YMin), new V2D(XMax, YMax), new V2D(XMin, YMax) };
            V2D[] ap1 = new V2D[4];
            for (var i = 0; i < 4; i++) { ap1[i] = m * ap0[i]; }
            return new Box2D(ap1);
        }
    }
}
