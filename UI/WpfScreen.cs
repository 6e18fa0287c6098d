using System.Windows;
using System.Windows.Interop;

namespace UI
{
    /// <summary>
    /// ウィンドウのある画面と、その画面の拡大率（デバイス ピクセル ÷ WPF 単位）
    /// </summary>
    public static class WpfScreen
    {
        /// <summary>
        /// The scale of the window's monitor; (1, 1) before the window is shown.
        /// </summary>
        public static (double sclX, double sclY) Scale(Window win)
        {
            var source = PresentationSource.FromVisual(win);
            if (source?.CompositionTarget == null)
                return (1.0, 1.0);
            var m = source.CompositionTarget.TransformToDevice;
            return (m.M11, m.M22);
        }

        /// <summary>
        /// A screen point in device pixels (e.g. from PointToScreen) converted to WPF units.
        /// </summary>
        public static Point ScaledPoint(Window win, Point pt)
        {
            var scale = Scale(win);
            return new Point(pt.X / scale.sclX, pt.Y / scale.sclY);
        }

        /// <summary>
        /// The screen that holds the window (WorkingArea in device pixels).
        /// </summary>
        public static System.Windows.Forms.Screen GetScreenFrom(Window win)
        {
            return System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(win).Handle);
        }
    }
}
