/*
 * Top of the scene tree. Every clear, including the one run by the constructor, re-adds a hidden
 * red DrawGNode named _Pivot as the first child. Being hidden, it is skipped by Draw and picking.
 */
using System.Windows.Media;

namespace CadDrawControl3D
{
    internal class RootNode : DrawNode
    {
        internal RootNode(ObdaTro.ICallbackParam3D paramDX, CadDrawControl.CadDrawControl3D0 owner) : base(paramDX, owner)
        {
            ClearItems();
        }

        public override void ClearItems()
        {
            base.ClearItems();
            DrawGNode pivot = new DrawGNode(paramDX, owner);
            pivot.Name = "_Pivot";
            pivot.RGBA = Colors.Red;
            pivot.IsVisible = false;
            AddNode(pivot);

            DrawGeoCube cube = new DrawGeoCube(paramDX, owner);
            cube.Size = (0.3f, 0.3f, 0.3f);
            cube.RotateAxisZ = SharpDX.MathUtil.DegreesToRadians(45);
            cube.RotateAxisX = SharpDX.MathUtil.DegreesToRadians(45);
        }
    }
}
