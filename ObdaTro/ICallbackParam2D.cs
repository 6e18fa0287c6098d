/*
 * Read-only state handed to 2D callbacks: the Direct3D 11 device and context, the Direct2D render
 * target to draw on, and the Direct2D and DirectWrite factories for creating drawing resources.
 */
using SharpDX.DXGI;
using SharpDX.Direct3D11;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.D3DCompiler;
using System.Windows;
using System.Windows.Interop;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;

namespace ObdaTro
{
    /// <summary>
    /// データ構造定義
    /// </summary>
    public interface ICallbackParam2D
    {
        SharpDX.Direct3D11.Device Device { get; }
        SharpDX.Direct3D11.DeviceContext context { get; }

        RenderTarget RenderTarget2D { get; }				// Direct2Dでっばいす？

        SharpDX.Direct2D1.Factory Factory2D { get; }  // Direct2D用
        SharpDX.DirectWrite.Factory FactoryDWrite { get; }  // Direct2D用
    }
}
