/*
 * Static geometry helpers for hit testing in world coordinates, together with mouse and pick event
 * delegate types. One helper turns a pixel offset along a direction vector into a world shift.
 * Others measure the distance from a point to a segment, or test a segment against an axis-aligned
 * box for containment or contact. Segments come either as two endpoints or as a start point, unit
 * direction and length. The endpoint overloads normalise and forward to the direction form,
 * treating segments shorter than 0.0001 as degenerate.
 */
using System.Numerics;
using System;



using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using SharpDX.Mathematics.Interop;
using SharpDX.Direct3D;

using System.Windows;
using System.Windows.Media;

using Buffer = SharpDX.Direct3D11.Buffer;
using Device = SharpDX.Direct3D11.Device;
using Ellipse = SharpDX.Direct2D1.Ellipse;
using Rectangle = SharpDX.Mathematics.Interop.RawRectangle;
using Factory = SharpDX.DXGI.Factory;
using MapFlags = SharpDX.Direct3D11.MapFlags;
using Matrix = SharpDX.Mathematics.Interop.RawMatrix3x2;
using Point = System.Windows.Point;

namespace CadDrawControl
{
    class GCommon
    {
        /// <summary>
        /// VAVBに片方向Pixel距離を掛ける
        /// </summary>
        /// <param name="vX">方向ベクトル</param>
        /// <param name="vY">方向ベクトル</param>
        /// <param name="x">横軸距離、ワールドではなくPixelで指定</param>
        /// <param name="y">縦軸距離、ワールドではなくPixelで指定</param>
        /// <param name="fnPixelToWorld">ピクセルからワールド座標への変換</param>
        public static (float, float) PixelTransformation(float vX, float vY, float x, float y, Func<float, float> fnPixelToWorld)
        {
            // Both offsets go through the same pixel-to-world conversion; with a null function
            // they are used as given. The result is x along (vX, vY) plus y along that vector
            // turned 90 degrees counter-clockwise. With (vX, vY) = (0, 1), x = 3 and y = 2, the
            // shift is (-2, 3).
            if (fnPixelToWorld != null) x = fnPixelToWorld(x);
            if (fnPixelToWorld != null) y = fnPixelToWorld(y);

            // ベクトルAを計算
            (float a, float b) vectorA = (vX, vY);

            // ベクトルBを計算
            (float c, float d) vectorB = (-vectorA.b, vectorA.a);

            // 加算する値を計算
            return (vectorA.a * x + vectorB.c * y, vectorA.b * x + vectorB.d * y);
        }

        /// <summary>
        /// 点と線分(方向ベクトルと長さを指定)の距離
        /// </summary>
        /// <param name="px">線分の始点ｘ位置</param>
        /// <param name="py">線分の始点ｙ位置</param>
        /// <param name="vx">方向ベクトルｘ成分。単期</param>
        /// <param name="vy">方向ベクトルｙ成分。単期</param>
        /// <param name="Length">長さ</param>
        /// <param name="ptHit">点</param>
        /// <returns></returns>
        public static double Distance(float px, float py, float vx, float vy, float Length, (float, float) ptHit)
        {
            var d = double.MaxValue;
            // ptRel is the point relative to the start. With a unit direction, crsLen holds the
            // dot product (position along the segment) and dotLen the cross product (signed
            // distance from the line).
            var ptRel = Util.Sub(ptHit, (px, py));
            float dotLen = Util.Crs((vx, vy), ptRel);
            float crsLen = Util.Dot((vx, vy), ptRel);

            // Before the start or past the end, the distance is to that endpoint; in between, it
            // is the perpendicular distance. Example: start (0,0), direction (1,0), length 10 and
            // hit (12,3) give the distance to (10,0), about 3.61.
            if (crsLen < 0)
            {
                d = Math.Sqrt(Util.SqureDistance((px, py), ptHit));
            }
            else if (crsLen > Length)
            {
                d = Math.Sqrt(Util.SqureDistance((px + vx * Length, py + vy * Length), ptHit));
            }
            else d = Math.Abs(dotLen);
            return d;
        }

        /// <summary>
        /// 点と線分両端の距離
        /// </summary>
        /// <param name="x1">線分の始点ｘ位置</param>
        /// <param name="y1">線分の始点ｙ位置</param>
        /// <param name="x2">線分の終点ｘ位置</param>
        /// <param name="y2">線分の終点ｙ位置</param>
        /// <param name="ptHit">点</param>
        /// <returns></returns>
        public static double Distance(float x1, float y1, float x2, float y2, (float, float) ptHit)
        {
            float vx = (float)(x2 - x1);
            float vy = (float)(y2 - y1);
            float Length = (float)Math.Sqrt(vx * vx + vy * vy);
            // A segment shorter than 0.0001 returns float.MaxValue, so it scores as far as
            // possible.
            if (Length < 0.0001) return float.MaxValue;
            else return Distance(x1, y1, vx / Length, vy / Length, Length, ptHit);
        }

        /// <summary>
        /// The test is inclusive, so a point on the box edge counts as inside; boxP1 must be the
        /// minimum corner and boxP2 the maximum.
        /// </summary>
        public static bool IsInside(float x, float y, (float, float) boxP1, (float, float) boxP2)
        {
            if (x < boxP1.Item1) return false;
            if (x > boxP2.Item1) return false;
            if (y < boxP1.Item2) return false;
            if (y > boxP2.Item2) return false;
            return true;
        }

        /// <summary>
        /// A segment is inside when both endpoints are, which is enough because the box is convex.
        /// </summary>
        public static bool IsInside(float x1, float y1, float x2, float y2, (float, float) boxP1, (float, float) boxP2)
        {

            if (x1 < boxP1.Item1) return false;
            if (x2 < boxP1.Item1) return false;
            if (x1 > boxP2.Item1) return false;
            if (x2 > boxP2.Item1) return false;
            if (y1 < boxP1.Item2) return false;
            if (y2 < boxP1.Item2) return false;
            if (y1 > boxP2.Item2) return false;
            if (y2 > boxP2.Item2) return false;

            return true;
        }

        public static bool IsInside(float px, float py, float vx, float vy, float Length, (float, float) boxP1, (float, float) boxP2)
        {
            return IsInside(px, py, px + vx * Length, py + vy * Length, boxP1, boxP2);
        }

        /// <summary>
        /// Zone codes let trivial cases end early. A zero code for either endpoint means that end
        /// is inside the box. A shared bit means both ends lie beyond the same side, so no crossing
        /// is possible.
        /// </summary>
        public static bool IsTouch(float px, float py, float vx, float vy, float Length, (float, float) boxLeftBottom, (float, float) boxRightTop)
        {
            short ptFlagA = Util.ZoneBit(boxLeftBottom, boxRightTop, px, py);
            short ptFlagB = Util.ZoneBit(boxLeftBottom, boxRightTop, px + vx * Length, py + vy * Length);

            if (ptFlagA == 0 || ptFlagB == 0) return true;
            if ((ptFlagA & ptFlagB) != 0) return false;

            float xSize = boxRightTop.Item1 - boxLeftBottom.Item1;
            float ySize = boxRightTop.Item2 - boxLeftBottom.Item2;

            // Otherwise the segment is tested against box edges given as a start, direction and
            // length: from the lower-left corner along +X and +Y, and from the upper-right corner
            // along -X.
            if (Util.IsIntersect(boxLeftBottom, (1, 0), xSize, (px, py), (vx, vy), Length)) return true;
            if (Util.IsIntersect(boxLeftBottom, (0, 1), ySize, (px, py), (vx, vy), Length)) return true;
            if (Util.IsIntersect(boxRightTop, (-1, 0), xSize, (px, py), (vx, vy), Length)) return true;

            return false;
        }

        public static bool IsTouch(float x1, float y1, float x2, float y2, (float, float) boxLeftBottom, (float, float) boxRightTop)
        {
            float vx = (float)(x2 - x1);
            float vy = (float)(y2 - y1);
            float Length = (float)Math.Sqrt(vx * vx + vy * vy);
            // A zero-length segment reports no contact, even if its point lies inside the box.
            if (Length < 0.0001) return false;
            return IsTouch(x1, y1, vx / Length, vy / Length, Length, boxLeftBottom, boxRightTop);
        }
    }


    /// <summary>
    /// イベント引数
    /// </summary>
    public delegate void CadPickItemEventHndler(Object sender, CadPickItemEventArgs e);

    /// <summary>
    /// イベント引数
    /// </summary>
    public delegate void CadMouseEventHndler(Object sender, CadMouseEventArgs e);

    public delegate void CadMouseWheelEventHndler(Object sender, CadMouseWheelEventArgs e);
    
    public delegate void CadMouseButtonEventHndler(Object sender, CadMouseButtonEventArgs e);
}
