namespace CadDrawControl3D
{
    /// <summary>
    /// Cube geometry placed by its own position and rotation.
    /// </summary>
    public interface IDrawGeoCube : IDrawGeometry
    {
        (float,float, float) Size { get; set; }

        (float, float, float) Position { get; set; }

        float RotateAxisX { get; set; }

        float RotateAxisY { get; set; }

        float RotateAxisZ { get; set; }
    }
}
