/*
 * Draws a CAD background grid in world coordinates on a Direct2D render target, either as a dot at
 * every X/Y crossing or as lines across the viewport. The constructor copies the X and Y grid
 * positions into arrays. Each position is paired with a string that drawing ignores. DoDraw walks
 * both arrays against the viewport range. Both loops stop at the first value past the viewport
 * maximum, so each array is expected in ascending order; a value beyond the maximum ends the walk
 * even if smaller values follow it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.InteropServices;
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
using SolidColorBrush = SharpDX.Direct2D1.SolidColorBrush;
using DeviceContext = SharpDX.Direct3D11.DeviceContext;

namespace CadDrawControl
{
    /// <summary>
    /// グリッドクラス
    /// </summary>
    class DrawItemAreadGrid : DrawItem
    {
        /// <summary>
        /// グリッドＸ毎の情報
        /// </summary>
        public (float, string)[] gridX;

        /// <summary>
        /// グリッドＹ毎の情報
        /// </summary>
        public (float, string)[] gridY;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="Owner_">コントロールオーナー</param>
        /// <param name="UserObject_">ユーザオブジェクト</param>
        /// <param name="argb">A,R,G,B各c255</param>
        public DrawItemAreadGrid(DrawControl0 Owner_, Object UserObject_, UInt32 argb, IEnumerable<(float, String)> gridX_, IEnumerable<(float, String)> gridY_)
            : base(Owner_, UserObject_, argb)
        {
            // ToArray enumerates each sequence once here, so later changes to the caller's
            // collections don't reach the grid.
            gridX = gridX_.ToArray();
            gridY = gridY_.ToArray();
        }


        /// <summary>
        /// グリッドを描く
        /// </summary>
        /// <param name="dispMode">グリッド表示モード</param>
        /// <param name="colorGrid">グリッドの色</param>
        /// <param name="ViewPortWorldMin">ビューポート内の最小値</param>
        /// <param name="ViewPortWorldMax">ビューポート内の最大値</param>
        /// <param name="ScaleDotPerMilli">mm当たりの表示倍率</param>
        public void DoDraw(DeviceContext ImmediateContext, RenderTarget rt, EGridDisplayMode dispMode, RawColor4 colorGrid, (float, float) ViewPortWorldMin, (float, float) ViewPortWorldMax, float ScaleDotPerMilli)
        {
            int data_count = 0;

            // This is one screen pixel in world units; for example ScaleDotPerMilli = 4 gives px =
            // 0.25. It serves as both the dot length and the line width, so the grid stays one
            // pixel thick at any zoom.
            float px = 1 / ScaleDotPerMilli;
            if (dispMode == EGridDisplayMode.POINT)
            {
                var brush = new SolidColorBrush(rt, colorGrid);
                foreach ((float numberX, string _) in gridX)
                {
                    // Values below the viewport minimum are skipped, and the first value above the
                    // maximum ends the loop; this relies on ascending order.
                    if (numberX < ViewPortWorldMin.Item1) continue;
                    if (numberX > ViewPortWorldMax.Item1) break;

                    foreach ((float numberY, string _) in gridY)
                    {
                        if (numberY < ViewPortWorldMin.Item2) continue;
                        if (numberY > ViewPortWorldMax.Item2) break;

                        // Each point is drawn as a horizontal segment one pixel long and one pixel
                        // wide, which renders as a single-pixel dot.
                        rt.DrawLine(new RawVector2(numberX, numberY), new RawVector2((float)(numberX + px * 1), (float)numberY), brush, (float)(px * 1));

                        // data_count counts points across all columns. Every 10000th point flushes
                        // the immediate context, which limits how much queued work builds up on
                        // dense grids.
                        if (++data_count == 10000)
                        {
                            data_count = 0;

                            ImmediateContext.Flush();
                        }
                    }
                }
                brush.Dispose();
            }

            // Line mode draws each visible X as a vertical line and each visible Y as a horizontal
            // line spanning the whole viewport, so its cost grows with the sum of visible
            // positions rather than their product.
            if (dispMode == EGridDisplayMode.LINE)
            {
                var brush = new SolidColorBrush(rt, colorGrid);
                float xMin = ViewPortWorldMin.Item1;
                float yMin = ViewPortWorldMin.Item2;
                float xMax = ViewPortWorldMax.Item1;
                float yMax = ViewPortWorldMax.Item2;

                foreach ((float numberX, string _) in gridX)
                {
                    if (numberX < ViewPortWorldMin.Item1) continue;
                    if (numberX > ViewPortWorldMax.Item1) break;
                    rt.DrawLine(new RawVector2(numberX, yMin), new RawVector2(numberX, yMax), brush, px);
                }

                foreach ((float numberY, string _) in gridY)
                {
                    if (numberY < ViewPortWorldMin.Item2) continue;
                    if (numberY > ViewPortWorldMax.Item2) break;
                    rt.DrawLine(new RawVector2(xMin, numberY), new RawVector2(xMax, numberY), brush, px);
                }
                brush.Dispose();
            }

        }
    }
}
