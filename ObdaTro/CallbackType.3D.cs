/*
 * Callback signatures the 3D hosts call: UCD3DImage3D_Type1 and UCD3DImage3D_Type2 call create,
 * destroy and render around their device's lifetime, and Type2 also calls the rendered callback
 * with a bitmap copy of each frame.
 */
using SharpDX.DXGI;
using SharpDX.Direct3D11;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.D3DCompiler;
using System.Windows.Media;
using System.Windows;

using System.Windows.Interop;


namespace ObdaTro
{
    // デバイス作成時コールバック
    public delegate void CBD3DDeviceCreate(object sender, ICallbackParam3D param);

    // デバイス解放時
    public delegate void CBD3DDeviceDestroy(object sender, ICallbackParam3D param);

    // 描画時(毎回呼ばれるよ)
    public delegate void CBD3DRender(object sender, ICallbackParam3D param, bool isNewSurface);

    public delegate void CBD3DRendered(object sender, ICallbackParam3D param, System.Windows.Media.ImageSource img);

}
