/*
 * Forms the inner nodes of the scene tree: each node owns a list of children, either further
 * DrawNodes or geometry-holding DrawGNodes, and every access goes through LockUtility with a
 * ReaderWriterLockSlim. Draw, picking and bounds recurse down the tree, each level putting its own
 * lazily rebuilt matrix in front of the parent matrix. Colour and selection flow downward during
 * Draw. RayIntersects returns upward the chain of DrawNodes above the nearest hit. Structural and
 * selection changes ask the owner to redraw.
 */
using SharpDX;
using System.Collections;
using System.Collections.Generic;

using System.Linq;
using System.Windows.Media;
using Matrix = SharpDX.Matrix;


namespace CadDrawControl3D
{
    public class DrawNode : DrawNodeBase, IDrawNode
    {
        bool IsSelected_;
        internal List<IDrawNodeBase> lstNode = new List<IDrawNodeBase>();
        private System.Threading.ReaderWriterLockSlim _locker = new System.Threading.ReaderWriterLockSlim();
        private bool IsSelectable_ = true;
        /// <summary>
        /// All bits are set by default, so the node is pickable under any non-zero SelectMask.
        /// </summary>
        private ulong SelectBitMask_ = ulong.MaxValue;

        internal DrawNode(ObdaTro.ICallbackParam3D paramDX, CadDrawControl.CadDrawControl3D0 owner) : base(paramDX, owner)
        {
        }

        /// <summary>
        /// Recurses into child DrawNodes only, since DrawGNodes carry no selection; each node whose
        /// flag actually changes requests a redraw.
        /// </summary>
        public void ResetSelected()
        {
            this.IsSelected = false;
            LockUtility.Read(() =>
            {
                foreach (var p in lstNode.OfType<DrawNode>())
                {
                    p.ResetSelected();
                }
            }, _locker);
        }
        public override void ClearItems()
        {
            base.ClearItems();

            LockUtility.Write(() =>
            {
                // Destroying a DrawNode child clears its own subtree before this list is emptied.
                foreach (DrawNodeBase gobj in lstNode.Cast<DrawNodeBase>())
                {
                    gobj.Destroy();
                }
                lstNode.Clear();
            }, _locker);
            owner.Draw();
        }
        public override void Destroy()
        {
            ClearItems();

            base.Destroy();
            owner.Draw();
        }

        public override void ClearRenderResource()
        {
            base.ClearRenderResource();
            LockUtility.Read(() =>
            {
                foreach (DrawNodeBase gobj in lstNode.Cast<DrawNodeBase>())
                {
                    gobj.ClearRenderResource();
                }
            }, _locker);
        }
        public void AddNode(IDrawNodeBase node)
        {
            LockUtility.Write(() =>
            {
                lstNode.Add(node);
            }, _locker);
            owner.Draw();

        }
        public void RemoveNode(IDrawNodeBase node)
        {
            LockUtility.Write(() =>
            {
                lstNode.Remove(node);
            }, _locker);
            owner.Draw();
        }

        public bool IsSelected
        {
            get
            {
                return IsSelected_;
            }

            set
            {
                if (IsSelected_ != value)
                {
                    IsSelected_ = value;
                    owner.Draw();
                }
            }
        }
        public bool IsSelectable
        {
            get
            {
                return IsSelectable_;
            }

            set
            {
                IsSelectable_ = value;
            }
        }

        public ulong SelectBitMask
        {
            get
            {
                return SelectBitMask_;
            }
            set
            {
                SelectBitMask_ = value;
            }
        }


        internal override void Draw(int iStep, ulong drawMask, Vector4 rgba, bool isAlpha, Matrix m, List<(DrawGNode node, Vector3 n, Vector4 vrgba, Matrix mat)> lstAlphaNode)
        {
            if (isInvalidMatrix)
            {
                BuildMatrix();
                isInvalidMatrix = false;
            }

            m = matrix * m;

            // A zero incoming colour means no ancestor set one, so the node's own colour is used;
            // if that is also zero, zero is passed on and each child falls back to its own. A
            // non-zero inherited colour overrides the node's own.
            bool isOwnColour = rgba.IsZero;
            if (rgba.IsZero)
            {
                rgba = this.vRGBA;
            }
            // The selection colour overrides both, and because it is passed down, the whole
            // subtree draws in it.
            if (IsSelected)
            {
                rgba = owner.clrSelected;
            }

            // The transparency flag follows the colour this node resolves to, unless the colour
            // was inherited.
            if (isOwnColour && !(rgba.IsZero))
            {
                isAlpha = this.isAlpha;
            }

            LockUtility.Read(() =>
            {
                // Child DrawNodes draw before child DrawGNodes. A child is skipped when hidden or
                // when its DrawBitMask shares no bit with DisplayMask; for example, 0b0100 against
                // 0b0110 gives 0b0100, so it is drawn.
                foreach (var obj in lstNode.OfType<DrawNode>().Where(a => a.IsVisible && ((a.DrawBitMask & owner.DisplayMask) != 0)))
                {
                    obj.Draw(iStep, drawMask, rgba, isAlpha, m, lstAlphaNode);
                }
                foreach (var obj in lstNode.OfType<DrawGNode>().Where(a => a.IsVisible && ((a.DrawBitMask & owner.DisplayMask) != 0)))
                {
                    obj.Draw(iStep, drawMask, rgba, isAlpha, m, lstAlphaNode);
                }
            }, _locker);

        }

        /// <summary>
        /// Returns whether the ray hits displayed geometry below this node, the nearest distance,
        /// and the DrawNodes from the deepest one above the hit up to this node. The matrix is used
        /// as last built, so an earlier Draw or bounds call must have rebuilt it after a transform
        /// change.
        /// </summary>
        public (bool isValid, float distance, List<IDrawNode> l) RayIntersects(Matrix m, ref Ray ray_)
        {
            bool fRc = false;

            float dMin = float.MaxValue;
            List<IDrawNode> lstHierarchy = null;
            m = matrix * m;
            // A ref parameter cannot be used inside a lambda, so the ray is copied to a local
            // first.
            var ray = ray_;
            LockUtility.Read(() =>
            {
                // Child DrawNodes must also be selectable and share a bit with SelectMask;
                // DrawGNode children are filtered only by visibility and DisplayMask.
                foreach (var obj in lstNode.OfType<DrawNode>().Where(a => a.IsVisible && a.IsSelectable && ((a.DrawBitMask & owner.DisplayMask) != 0) && ((a.SelectBitMask & owner.SelectMask) != 0)))
                {
                    var tp = obj.RayIntersects(m, ref ray);
                    if (tp.isValid)
                    {
                        if (tp.distance < dMin)
                        {
                            dMin = tp.distance;
                            // The child's list is reused and this node appends itself after it, so
                            // a hit under root, A, B yields [B, A, root].
                            lstHierarchy = tp.l;
                            fRc = true;
                        }
                    }
                }
                foreach (var obj in lstNode.OfType<DrawGNode>().Where(a => a.IsVisible && ((a.DrawBitMask & owner.DisplayMask) != 0)))
                {
                    var tp = obj.RayIntersectsGeo(m, ref ray);
                    if (tp.isValid)
                    {

                        if (tp.distance < dMin)
                        {
                            dMin = tp.distance;
                            // A hit in a geometry child starts a fresh list, which this node then
                            // heads. Ties keep the earlier hit, and DrawNode children are checked
                            // first.
                            lstHierarchy = new List<IDrawNode>();
                            fRc = true;
                        }
                    }
                }
            }, _locker);
            if (fRc)
                lstHierarchy.Add(this);
            return (fRc, dMin, lstHierarchy);
        }

        public override IEnumerable<(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 nomral)> GetTriangles(Matrix m)
        {
            if (isInvalidMatrix)
            {
                BuildMatrix();
                isInvalidMatrix = false;
            }

            var tm = matrix * m;
            // The child list is copied inside the read call and the lazy loop walks the copy, so
            // yielding happens outside LockUtility and later list changes do not alter this
            // enumeration.
            foreach (var node in LockUtility.Read<List<DrawNodeBase>>(() => { return lstNode.Cast<DrawNodeBase>().ToList(); }, _locker))
            {
                foreach (var v in node.GetTriangles(tm))
                {
                    yield return v;
                }
            }
        }
        public override (Vector3 min, Vector3 max) WorldMinMax(Matrix m)
        {
            if (isInvalidMatrix)
            {
                BuildMatrix();
                isInvalidMatrix = false;
            }
            var ret = DefaultMinMax3D;
            var m2 = matrix * m;
            // Unions every child's box regardless of visibility or masks; with no children the
            // inverted default box is returned.
            foreach (var node in LockUtility.Read<List<DrawNodeBase>>(() => { return lstNode.Cast<DrawNodeBase>().ToList(); }, _locker))
            {
                ret = MinMax(ret, node.WorldMinMax(m2));
            }
            return ret;
        }

        public override (Vector3 min, Vector3 max) ScreenMinMax(ref Matrix wvpMatrix, float rWidth, float rHeight, Matrix m)
        {
            if (isInvalidMatrix)
            {
                BuildMatrix();
                isInvalidMatrix = false;
            }
            var ret = DefaultMinMax3D;
            var m2 = matrix * m;
            foreach (var node in LockUtility.Read<List<DrawNodeBase>>(() => { return lstNode.Cast<DrawNodeBase>().ToList(); }, _locker))
            {
                ret = MinMax(ret, node.ScreenMinMax(ref wvpMatrix, rWidth, rHeight, m2));
            }
            return ret;
        }
    }
}
