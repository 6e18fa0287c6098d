/*
 * Shared enumerations and a delegate type for the drawing control: size units, line dash styles,
 * grid display modes and the drawn-event signature.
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
    /// <summary>
    /// Whether a size is in world millimetres or screen pixels; pixel sizes are converted to world
    /// units at the current zoom where they are used.
    /// </summary>
    public enum ESizeType
    {
        MM,
        Pixel
    }

    public enum DashStyle
    {
        Solid,
        Dash,
        /// <summary>
        /// Dash2 has no mapping in the circle's stroke setup, which leaves the Direct2D default
        /// dash style.
        /// </summary>
        Dash2,
        Dot,
        DashDot,
        DashDotDot
    }

    /// <summary>
    /// グリッド表示モード
    /// </summary>
    public enum EGridDisplayMode
    {
        /// <summary>
        /// 点
        /// </summary>
        POINT,
        /// <summary>
        /// 線
        /// </summary>
        LINE
    }
    /// <summary>
    /// 描画ルーチンデリゲート
    /// </summary>
    /// <param name="sender">送信者</param>
    /// <param name="e">イベントパラメータ</param>
    public delegate void DrawnEventHndler(Object sender, RoutedEventArgs e);

}
