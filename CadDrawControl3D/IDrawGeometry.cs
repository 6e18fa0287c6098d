/*
 * Base contract for drawable geometry, adding two 64-bit masks to IDrawObject.
 */
namespace CadDrawControl3D
{
    public interface IDrawGeometry : IDrawObject
    {
        ulong DrawBitMask { get; set; }

        ulong DrawBitMaskText { get; set; }
    }
}
