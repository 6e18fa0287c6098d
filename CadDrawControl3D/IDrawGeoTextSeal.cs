/*
 * Describes a text geometry carrying a string, a color, a two-value size, a three-value position
 * and one rotation per axis.
 */
namespace CadDrawControl3D
{
    public interface IDrawGeoTextSeal : IDrawGeometry
    {
        string Text { get; set; }

        System.Windows.Media.Color Color { get; set; }

        (float, float) Size { get; set; }

        (float, float, float) Position { get; set; }

        float RotateAxisX { get; set; }

        float RotateAxisY { get; set; }

        float RotateAxisZ { get; set; }

    }
}
