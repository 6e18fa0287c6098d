/*
 * Common surface of both 3D hosts: ask for a frame, or set the pixel size.
 */
namespace ObdaTro
{
    public interface IUCD3DImage
    {
        void RequestRender();
        void SetPixelSize(int width, int height);
    }
}
