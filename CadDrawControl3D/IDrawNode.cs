/*
 * Declares a node that holds child nodes of any IDrawNodeBase kind and carries a selected flag, a
 * selectable flag and a 64-bit selection mask.
 */
namespace CadDrawControl3D
{
    public interface IDrawNode : IDrawNodeBase, IDrawObject
    {
        /// <summary>
        /// 添加一个节点对象到当前节点
        /// </summary>
        void AddNode(IDrawNodeBase node);

        /// <summary>
        /// 从当前节点移除一个节点对象
        /// </summary>
        void RemoveNode(IDrawNodeBase node);

        bool IsSelected { get; set; }

        bool IsSelectable { get; set; }

        ulong SelectBitMask { get; set; }

        void ResetSelected();
    }
}
