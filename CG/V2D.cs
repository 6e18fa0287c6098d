/*
 * A 2D point or vector of doubles, with component-wise arithmetic, exact equality, and the dot,
 * cross, length and distance helpers of the plane.
 */
using System;

namespace CG
{
    /// <summary>
    /// 2D vector / point in double precision. X and Y share storage with x and y.
    /// </summary>
    public struct V2D : IEquatable<V2D>
    {
        public double x;
        public double y;

        public double X { get => x; set => x = value; }
        public double Y { get => y; set => y = value; }

        public V2D(double v) { x = v; y = v; }
        public V2D(double x, double y) { this.x = x; this.y = y; }
        public V2D(V2D v) { x = v.x; y = v.y; }
        /// <summary>
        /// Projects a V3D onto the plane by dropping its z.
        /// </summary>
        public V2D(V3D v) { x = v.x; y = v.y; }

        public static V2D operator +(V2D a, V2D b) => new V2D(a.x + b.x, a.y + b.y);
        public static V2D operator -(V2D a, V2D b) => new V2D(a.x - b.x, a.y - b.y);
        public static V2D operator -(V2D a) => new V2D(-a.x, -a.y);
        public static V2D operator *(V2D a, double s) => new V2D(a.x * s, a.y * s);
        public static V2D operator *(double s, V2D a) => new V2D(a.x * s, a.y * s);
        public static V2D operator /(V2D a, double s) => new V2D(a.x / s, a.y / s);
        /// <summary>
        /// Compares exactly, with no tolerance, so values reached by different sums, such as 0.1 +
        /// 0.2 and 0.3, are not equal.
        /// </summary>
        public static bool operator ==(V2D a, V2D b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(V2D a, V2D b) => !(a == b);

        public bool Equals(V2D other) => this == other;
        public override bool Equals(object obj) => obj is V2D v && this == v;
        /// <summary>
        /// Scaling y's hash by 397 keeps swapped components apart; with a plain XOR, (1, 2) and (2,
        /// 1) would hash alike.
        /// </summary>
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() * 397);
        public override string ToString() => $"({x}, {y})";

        public static double Dot(V2D a, V2D b) => a.x * b.x + a.y * b.y;
        /// <summary>z of the 3D cross product: positive when b turns counter-clockwise from a.</summary>
        public static double Cross(V2D a, V2D b) => a.x * b.y - a.y * b.x;
        public static double Length(V2D a) => Math.Sqrt(a.x * a.x + a.y * a.y);
        /// <summary>
        /// Length of b − a, so swapping the arguments gives the same result.
        /// </summary>
        public static double Distance(V2D a, V2D b) => Length(b - a);
    }
}
