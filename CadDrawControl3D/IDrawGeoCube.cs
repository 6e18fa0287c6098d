/*
 * Describes a cube geometry by size and position as float triples, plus one rotation value per
 * axis.
 */
namespace CadDrawControl3D
{
    public interface IDrawGeoCube : IDrawGeometry
    {
        (float X, float Y, float Z) Size { get; set; }

        (float X, float Y, float Z) Position { get; set; }

        float RotateAxisX { get; set; }

        float RotateAxisY { get; set; }

        float RotateAxisZ { get; set; }
    }
}
