/*
 * Base for a single drawable geometry held by a DrawGNode. It keeps the bit masks that DrawGNode
 * tests against the owner's DisplayMask. It supplies empty defaults for drawing, destruction,
 * render-resource clearing and world centre, which concrete geometry types override.
 */
using SharpDX;


namespace CadDrawControl3D
{
    class DrawGeometry : DrawObject, IDrawGeometry
    {
        /// <summary>
        /// All bits are set by default, so the geometry passes any non-zero DisplayMask.
        /// </summary>
        private ulong DrawBitMask_ = ulong.MaxValue;
        public ulong DrawBitMask
        {
            get
            {
                return DrawBitMask_;
            }
            set
            {
                DrawBitMask_ = value;
            }
        }
        private ulong DrawBitMaskText_;
        public ulong DrawBitMaskText
        {
            get
            {
                return DrawBitMaskText_;
            }
            set
            {
                DrawBitMaskText_ = value;
            }
        }

        internal DrawGeometry(ObdaTro.ICallbackParam3D paramDX, CadDrawControl.CadDrawControl3D0 owner) : base(paramDX, owner)
        {
        }

        public override void Destroy()
        {
        }

        internal virtual void Draw(ObdaTro.ICallbackParam3D param, Vector4 rgba, bool isAlpha, Matrix m)
        {
        }
        internal bool isValid3Dobject;

        internal virtual Vector3 CenterOfWorld(Matrix m)
        {
            return Vector3.Zero;
        }

        public virtual void ClearRenderResource()
        {
        }
    }
}
