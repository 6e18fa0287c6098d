// Stand-in for Microsoft.Wpf.Interop.DirectX.D3D11Image (the WPF DirectX interop library, not
// served by any registry). The real class is a D3DImage that owns a shared surface on WPF's
// Direct3D 9 device and calls OnRender with that surface whenever WPF wants a frame. This
// stand-in keeps the owner window and the render hook, but has no shared surface
// to give, so it never calls OnRender and shows nothing; the off-screen mode (DirectXMode 2)
// draws without it.
using System;
using System.Windows.Interop;

namespace Microsoft.Wpf.Interop.DirectX
{
    public class D3D11Image : D3DImage
    {
        public IntPtr WindowOwner { get; set; }

        public Action<IntPtr, bool> OnRender { get; set; }

        public void SetPixelSize(int pixelWidth, int pixelHeight)
        {
        }

        public void RequestRender()
        {
        }
    }
}
