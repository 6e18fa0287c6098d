/*
 * Constant buffer layout: five 64-byte matrices and two 16-byte vectors, 352 bytes, which the
 * hosts use as the GPU buffer size.
 */
using SharpDX;
using SharpDX.Direct3D11;

namespace ObdaTro
{
    public struct STConstantBuffer3D
    {
        public Matrix matrixScale;      // スケール用行列
        public Matrix matrixRotate;      // 回転用行列
        public Matrix matrixWorld;      // ワールド行列
        public Matrix matrixRHProj;
        public Matrix matrixRHView;

        public Vector4 col;
        public Vector4 vLHLight;
    }
}
