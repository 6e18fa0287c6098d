/*
 * State shared between a 3D host and its callbacks. The hosts set and release the device, context,
 * effect, constant buffer and render target view through the concrete CallbackParam3D. The
 * matrices, colour and light vector mirror the fields of STConstantBuffer3D, and Push and Pop
 * operate on them as a matrix stack.
 */
using System;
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
    /// <summary>
    /// データ構造定義
    /// </summary>
    public interface ICallbackParam3D
    {
        SharpDX.Direct3D11.Device Device { get; }
        DeviceContext context { get; }

        Effect effect { get; }		// シェーダー情報

        SharpDX.Direct3D11.Buffer contantBuffer { get; set; } //定数バッファ

        RenderTargetView rt { get; }

        void Flush();
        void ResetMatrix();
        void Push();    // マトリックススタック
        void Pop(); // マトリックススタック

        SharpDX.Matrix matrixScale { get; set; }    // スケール用行列
        SharpDX.Matrix matrixRotate { get; set; }    // 回転用行列
        SharpDX.Matrix matrixWorld { get; set; }    // ワールド行列
        SharpDX.Matrix matrixRHProj { get; set; }
        SharpDX.Matrix matrixRHView { get; set; }

        Vector4 col { get; set; }
        Vector4 vLHLight { get; set; }
    }
}
