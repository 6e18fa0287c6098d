/*
 * Shared contract for node types: identity through ID and Name, an attached user object, color and
 * alpha, a draw mask, visibility, and a transform of scale, position and per-axis rotation.
 */
namespace CadDrawControl3D
{
    public interface IDrawNodeBase : IDrawObject
    {
        int ID { get; set; }

        string Name { get; set; }

        /// <summary>
        /// 用户对象，和DrawMode或DrawNode进行关联
        /// </summary>
        object UserObject { get; set; }

        /// <summary>
        /// The WPF Color type carries its own alpha channel alongside the separate Alpha property.
        /// </summary>
        System.Windows.Media.Color RGBA { get; set; }

        float Alpha { get; set; }

        ulong DrawBitMask { get; set; }

        bool IsVisible { get; set; }

        (float x, float y, float z) Scale { get; set; }

        (float x, float y, float z) Position { get; set; }

        float RotateAxisX { get; set; }

        float RotateAxisY { get; set; }

        float RotateAxisZ { get; set; }

        void ClearItems();
    }
}
