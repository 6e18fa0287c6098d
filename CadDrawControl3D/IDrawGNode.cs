/*
 * Declares a group node that holds geometry items, added or removed one at a time.
 */
namespace CadDrawControl3D
{
    /// <summary>
    /// 3D绘图组节点
    /// </summary>
    public interface IDrawGNode : IDrawNodeBase, IDrawObject
    {
        void AddGeometry(IDrawGeometry item);

        void RemoveGeometry(IDrawGeometry item);
    }
}
