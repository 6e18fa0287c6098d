/*
 * Double-precision 3D points and vectors (V3D) with component arithmetic, exact equality, dot and
 * cross products and lengths, plus the homogeneous four-component vec4d, which converts to and
 * from V3D for mat4d.
 */
using System;

namespace CG
{
    /// <summary>
    /// 3D vector / point in double precision. X, Y and Z share storage with x, y and z.
    /// </summary>
    public struct V3D : IEquatable<V3D>
    {
        public double x;
        public double y;
        public double z;

        public double X { get => x; set => x = value; }
        public double Y { get => y; set => y = value; }
        public double Z { get => z; set => z = value; }

        public V3D(double v) { x = v; y = v; z = v; }
        public V3D(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        /// <summary>
        /// Lifts a plane point to the given height z.
        /// </summary>
        public V3D(V2D v, double z) { x = v.x; y = v.y; this.z = z; }
        /// <summary>
        /// Takes x, y and z as they are and ignores w, with no division by w, so the point comes
        /// out right only when w is 1.
        /// </summary>
        public V3D(vec4d v) { x = v.x; y = v.y; z = v.z; }

        public static V3D operator +(V3D a, V3D b) => new V3D(a.x + b.x, a.y + b.y, a.z + b.z);
        public static V3D operator -(V3D a, V3D b) => new V3D(a.x - b.x, a.y - b.y, a.z - b.z);
        public static V3D operator *(V3D a, double s) => new V3D(a.x * s, a.y * s, a.z * s);
        public static V3D operator *(double s, V3D a) => new V3D(a.x * s, a.y * s, a.z * s);
        public static V3D operator /(V3D a, double s) => new V3D(a.x / s, a.y / s, a.z / s);
        public static bool operator ==(V3D a, V3D b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(V3D a, V3D b) => !(a == b);

        public bool Equals(V3D other) => this == other;
        public override bool Equals(object obj) => obj is V3D v && this == v;
        /// <summary>
        /// Each component's hash gets its own factor (1, 397, 7919), so permuted components such as
        /// (1, 2, 3) and (3, 2, 1) are less likely to hash alike than with a plain XOR.
        /// </summary>
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() * 397) ^ (z.GetHashCode() * 7919);
        public override string ToString() => $"({x}, {y}, {z})";

        public static double dot(V3D a, V3D b) => a.x * b.x + a.y * b.y + a.z * b.z;
        /// <summary>
        /// Right-handed: cross((1, 0, 0), (0, 1, 0)) = (0, 0, 1), and swapping the arguments
        /// negates the result.
        /// </summary>
        public static V3D cross(V3D a, V3D b) => new V3D(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        /// <summary>
        /// Squared length, with no square root; it is enough to compare lengths, because squaring
        /// keeps the order of non-negative values.
        /// </summary>
        public static double length2(V3D a) => dot(a, a);
        public static double length(V3D a) => Math.Sqrt(length2(a));
        public static double distance(V3D a, V3D b) => length(b - a);
    }

    /// <summary>
    /// Homogeneous 4D vector used by mat4d.
    /// </summary>
    public struct vec4d
    {
        public double x;
        public double y;
        public double z;
        public double w;

        public vec4d(double x, double y, double z, double w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        /// <summary>A point: w is 1, so mat4d * V3D applies the translation.</summary>
        public vec4d(V3D v) { x = v.x; y = v.y; z = v.z; w = 1.0; }

        /// <summary>
        /// Scales all four components, w included, so a point with w = 1 scaled by 2 ends with w =
        /// 2.
        /// </summary>
        public static vec4d operator *(vec4d a, double s) => new vec4d(a.x * s, a.y * s, a.z * s, a.w * s);
        public static vec4d operator +(vec4d a, vec4d b) => new vec4d(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
        public static double dot(vec4d a, vec4d b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
    }
}
