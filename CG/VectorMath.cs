/*
 * Double-precision helpers for 2D and 3D graphics: scalar and vector interpolation, a 3x3 matrix
 * for 2D affine transforms in homogeneous coordinates, and a 4x4 matrix. Both matrices store
 * columns in _0.._3. Multiplying matrix by vector sums the columns weighted by the vector's
 * components, while vector times matrix dots the vector with each column. The 2D transform helpers
 * each return a new matrix: the plain versions multiply the transform on the right, and most
 * inverse_ versions apply the opposite transform on the left.
 */
using System;

namespace CG
{
    public class GMath
    {
        public const double PI = 3.141592653589793;

        public static double Radians(double x) => x * Math.PI / 180.0;
        public static double Degrees(double x) => x * 180.0 / Math.PI;
        public static double Sign(double x) => Math.Sign(x);
        /// <summary>
        /// Halves round away from zero, so 2.5 gives 3 and -2.5 gives -3.
        /// </summary>
        public static double Round(double x) => Math.Round(x, MidpointRounding.AwayFromZero);

        /// <summary>
        /// Returns 0 when value is below min and 1 otherwise, including when they are equal.
        /// </summary>
        public static double Step(double min, double value) => (value < min) ? (0) : (1);

        /// <summary>
        /// Uses Floor, so negatives give a positive fraction: -1.25 gives 0.75.
        /// </summary>
        public static double Fract(double x) => x - Math.Floor(x);

        /// <summary>
        /// Weighted form; at t = 1 it yields b exactly for finite a. The Mix overloads compute the
        /// same blend as a + (b - a) * t, which can differ in the last bits.
        /// </summary>
        public static double Lerp(double a, double b, double t) => a * (1.0 - t) + b * t;
        public static V2D Lerp(V2D a, V2D b, double t) => a * (1.0 - t) + b * t;
        public static V3D Lerp(V3D a, V3D b, double t) => a * (1.0 - t) + b * t;

        public static double Mix(double a, double b, double t) => a + (b - a) * t;
        public static V2D Mix(V2D a, V2D b, double t) => a + (b - a) * t;
        public static V3D Mix(V3D a, V3D b, double t) => a + (b - a) * t;

        /// <summary>
        /// s blends a0 to a1 and a2 to a3, then t blends those two results. For s = t = 0.5 with 0,
        /// 2, 4, 6: 1 and 5, then 3.
        /// </summary>
        public static double Bilinear(double s, double t,
                                 double a0, double a1, double a2, double a3) => Lerp(Lerp(a0, a1, s), Lerp(a2, a3, s), t);
        public static V2D Bilinear(double s, double t,
                                 V2D a0, V2D a1, V2D a2, V2D a3) => Lerp(Lerp(a0, a1, s), Lerp(a2, a3, s), t);
        public static V3D Bilinear(double s, double t,
                                 V3D a0, V3D a1, V3D a2, V3D a3) => Lerp(Lerp(a0, a1, s), Lerp(a2, a3, s), t);
    }

    /// <summary>
    /// 3x3 matrix for 2D affine transforms; _0, _1 and _2 are columns, and setRowN writes component
    /// N of each column.
    /// </summary>
    public class mat3d
    {
        public V3D _0;
        public V3D _1;
        public V3D _2;

        /// <summary>
        /// Diagonal is (v, v, 1): the homogeneous entry stays 1 whatever v is, so mat3d(2) scales x
        /// and y by 2.
        /// </summary>
        public mat3d(double v = 1.0)
        {
            _0 = new V3D(v, 0.0, 0.0);
            _1 = new V3D(0.0, v, 0.0);
            _2 = new V3D(0.0, 0.0, 1.0);
        }

        /// <summary>
        /// Affine shorthand: (a, b) is the first column, (c, d) the second and (e, f) the
        /// translation column, with the bottom row fixed to 0, 0, 1.
        /// </summary>
        public mat3d(double a, double b, double c,
                     double d, double e, double f)
        {
            _0 = new V3D(a, b, 0.0);
            _1 = new V3D(c, d, 0.0);
            _2 = new V3D(e, f, 1.0);
        }

        public mat3d(mat3d src)
        {
            _0 = src._0;
            _1 = src._1;
            _2 = src._2;
        }

        /// <summary>
        /// Arguments come column by column, so the first three fill _0.
        /// </summary>
        public mat3d(double a00, double a10, double a20,
                     double a01, double a11, double a21,
                     double a02, double a12, double a22)
        {
            _0 = new V3D(a00, a10, a20);
            _1 = new V3D(a01, a11, a21);
            _2 = new V3D(a02, a12, a22);
        }

        public mat3d(V3D a, V3D b, V3D c)
        {
            _0 = a;
            _1 = b;
            _2 = c;
        }

        public void setRow0(V3D a)
        {
            _0.x = a.x; _1.x = a.y; _2.x = a.z;
        }

        public void setRow1(V3D a)
        {
            _0.y = a.x; _1.y = a.y; _2.y = a.z;
        }

        public void setRow2(V3D a)
        {
            _0.z = a.x; _1.z = a.y; _2.z = a.z;
        }

        public V3D Get(int i)
        {   // Get i-th vector
            switch (i)
            {
                case 0: return _0;
                case 1: return _1;
                case 2: return _2;
                default: throw new Exception("index error");
            }
        }

        /// <summary>
        /// Scalar triple product of the columns; the identity gives 1.
        /// </summary>
        public double determinant()
        {
            return V3D.dot(_0, V3D.cross(_1, _2));
        }

        /// <summary>
        /// Each row of the inverse is the cross product of the other two columns divided by the
        /// determinant. The determinant is not checked here, so a singular matrix gives infinities
        /// or NaN.
        /// </summary>
        public mat3d inverse()
        {
            double det = determinant();
            double i_det = 1.0 / det;

            mat3d result = new mat3d(1.0);
            result.setRow0(V3D.cross(_1, _2) * i_det);
            result.setRow1(V3D.cross(_2, _0) * i_det);
            result.setRow2(V3D.cross(_0, _1) * i_det);

            return result;
        }

        /// <summary>
        /// Fills the rows of r in place and returns false without doing so when the determinant is
        /// exactly zero.
        /// </summary>
        public bool inverse(mat3d r)
        {
            double det = determinant();
            if (det == 0)
            {
                r = new mat3d(0.0);
                return false;
            }
            double i_det = 1.0d / det;
            r.setRow0(V3D.cross(_1, _2) * i_det);
            r.setRow1(V3D.cross(_2, _0) * i_det);
            r.setRow2(V3D.cross(_0, _1) * i_det);
            return true;
        }

        public mat3d identity()
        {
            return new mat3d(1.0);
        }

        /// <summary>
        /// Adds tx times column 0 plus ty times column 1 to the translation column, which equals
        /// this times a translation matrix. On the identity, translate(2, 3) gives column 2 = (2,
        /// 3, 1).
        /// </summary>
        public mat3d translate(double tx, double ty)
        {
            mat3d result = new mat3d(this);
            result._2.x += tx * result._0.x + ty * result._1.x;
            result._2.y += tx * result._0.y + ty * result._1.y;
            result._2.z += tx * result._0.z + ty * result._1.z;
            return result;
        }

        public mat3d translate(V2D t)
        {
            return translate(t.x, t.y);
        }

        /// <summary>
        /// For each column, x and y drop by its z times tx and ty. This left-multiplies by the
        /// translation (-tx, -ty).
        /// </summary>
        public mat3d inverse_translate(double tx, double ty)
        {
            mat3d result = new mat3d(this);
            result._0.x -= result._0.z * tx;
            result._0.y -= result._0.z * ty;
            result._1.x -= result._1.z * tx;
            result._1.y -= result._1.z * ty;
            result._2.x -= result._2.z * tx;
            result._2.y -= result._2.z * ty;
            return result;
        }

        public mat3d inverse_translate(V2D t)
        {
            return inverse_translate(t.x, t.y);
        }

        /// <summary>
        /// m is a rotation by angle in radians, counterclockwise in a y-up frame. It is applied on
        /// the right like translate.
        /// </summary>
        public mat3d rotate(double angle)
        {
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            mat3d m = new mat3d(
              cos, sin, 0.0,       // 0
             -sin, cos, 0.0,       // 1
              0.0, 0.0, 1.0);      // 2
            return this * m;
        }

        /// <summary>
        /// m is the rotation by -angle, applied on the left, which undoes rotate(angle) when this
        /// is the identity.
        /// </summary>
        public mat3d inverse_rotate(double angle)
        {
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            mat3d m = new mat3d(
              cos, -sin, 0.0,     // 0
              sin, cos, 0.0,      // 1
              0.0, 0.0, 1.0);     // 2
            return m * this;
        }

        /// <summary>
        /// Scaling columns 0 and 1 equals this times diag(sx, sy, 1).
        /// </summary>
        public mat3d scale(double sx, double sy)
        {
            mat3d result = new mat3d(this);
            result._0 = result._0 * sx;
            result._1 = result._1 * sy;
            return result;
        }
        public mat3d scale(V2D s)
        {
            return scale(s.x, s.y);
        }
        /// <summary>
        /// Divides the x and y rows of every column, which is diag(1/sx, 1/sy, 1) times this. A
        /// zero factor gives infinities.
        /// </summary>
        public mat3d inverse_scale(double sx, double sy)
        {
            mat3d result = new mat3d(this);
            double i_sx = 1.0 / sx, i_sy = 1.0 / sy;
            result._0.x *= i_sx; result._0.y *= i_sy;
            result._1.x *= i_sx; result._1.y *= i_sy;
            result._2.x *= i_sx; result._2.y *= i_sy;
            return result;
        }

        /// <summary>
        /// Column-vector product: the columns weighted by b's components.
        /// </summary>
        public static V3D mul(mat3d a, V3D b)
        {
            return a._0 * b.x + a._1 * b.y + a._2 * b.z;
        }
        /// <summary>
        /// Row-vector product: each result component is a dot with one column, which equals
        /// multiplying by the transpose.
        /// </summary>
        public static V3D mul(V3D a, mat3d b)
        {
            return new V3D(
                V3D.dot(a, b._0), V3D.dot(a, b._1), V3D.dot(a, b._2));
        }
        public static V3D operator *(mat3d a, V3D b)
        {
            return mat3d.mul(a, b);
        }
        public static V3D operator *(V3D a, mat3d b)
        {
            return mat3d.mul(a, b);
        }
        /// <summary>
        /// Each column of the product is a transforms b's matching column, so b is applied first.
        /// </summary>
        public static mat3d operator *(mat3d a, mat3d b)
        {
            return new mat3d(a * b._0, a * b._1, a * b._2);
        }
        /// <summary>
        /// Treats b as a point with w = 1, so translation applies, then converts back through V2D's
        /// V3D constructor.
        /// </summary>
        public static V2D operator *(mat3d a, V2D b)
        {
            return new V2D(mul(a, new V3D(b, 1.0)));
        }
    }

    /// <summary>
    /// 4x4 counterpart stored as columns _0.._3, with the same multiplication conventions as mat3d.
    /// </summary>
    public struct mat4d
    {
        public vec4d _0;
        public vec4d _1;
        public vec4d _2;
        public vec4d _3;

        public mat4d(double a00, double a10, double a20, double a30,
                     double a01, double a11, double a21, double a31,
                     double a02, double a12, double a22, double a32,
                     double a03, double a13, double a23, double a33)
        {
            _0 = new vec4d(a00, a10, a20, a30);
            _1 = new vec4d(a01, a11, a21, a31);
            _2 = new vec4d(a02, a12, a22, a32);
            _3 = new vec4d(a03, a13, a23, a33);
        }

        public mat4d(vec4d a, vec4d b,
                     vec4d c, vec4d d)
        {
            _0 = a;
            _1 = b;
            _2 = c;
            _3 = d;
        }

        /// <summary>
        /// Indices outside 0 to 3 throw.
        /// </summary>
        public vec4d Get(int i)
        {   // Get i-th vector
            switch (i)
            {
                case 0: return _0;
                case 1: return _1;
                case 2: return _2;
                case 3: return _3;
                default: throw new Exception("index error");
            }
        }

        public static vec4d mul(mat4d a, vec4d b)
        {
            return a._0 * b.x + a._1 * b.y + a._2 * b.z + a._3 * b.w;
        }
        public static vec4d mul(vec4d a, mat4d b)
        {
            return new vec4d(
                vec4d.dot(a, b._0), vec4d.dot(a, b._1), vec4d.dot(a, b._2), vec4d.dot(a, b._3));
        }
        public static vec4d operator *(mat4d a, vec4d b)
        {
            return mat4d.mul(a, b);
        }
        public static vec4d operator *(vec4d a, mat4d b)
        {
            return mat4d.mul(a, b);
        }
        public static mat4d operator *(mat4d a, mat4d b)
        {
            // Column i of the product is a times b's column i, so b applies first.
            return new mat4d(a * b._0, a * b._1, a * b._2, a * b._3);
        }
        /// <summary>
        /// Widens b through vec4d's V3D constructor, multiplies, then narrows through V3D's vec4d
        /// constructor.
        /// </summary>
        public static V3D operator *(mat4d a, V3D b)
        {
            return new V3D(mul(a, new vec4d(b)));
        }
    }

}
