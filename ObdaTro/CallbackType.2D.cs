/*
 * Callback signatures for a Direct2D-based host: device creation, device release, a per-frame
 * render call told whether the surface is new, and a rendered call that receives the finished WPF
 * ImageSource, all receiving an ICallbackParam2D.
 */
using SharpDX.DXGI;
using SharpDX.Direct3D11;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.D3DCompiler;
using System.Windows.Media;
using System.Windows;
using System.Windows.Interop;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;

namespace ObdaTro
{
    // デバイス作成時コールバック
    public delegate void CBD2DDeviceCreate(object sender, ICallbackParam2D param);

    // デバイス解放時
    public delegate void CBD2DDeviceDestroy(object sender, ICallbackParam2D param);

    // 描画時(毎回呼ばれるよ)
    public delegate void CBD2DRender(object sender, ICallbackParam2D param, bool isNewSurface);

    public delegate void CBD2DRendered(object sender, ICallbackParam2D param, System.Windows.Media.ImageSource img);

}
