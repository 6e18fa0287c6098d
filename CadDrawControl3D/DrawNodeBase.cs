/*
 * Holds the state common to every tree node: name, user object, ID, visibility, draw mask, colour
 * with its transparency flag, and a transform made of scale, three axis rotations and position.
 * Transform setters only store the value and set isInvalidMatrix. The node classes call
 * BuildMatrix before use, so several setters in a row cost one rebuild. Setters that affect what
 * is shown request a redraw, and only when the value actually differs.
 */
using SharpDX;
using System.Collections;
using System.Collections.Generic;


using System.Windows.Media;
using Matrix = SharpDX.Matrix;
using Color = System.Windows.Media.Color;


namespace CadDrawControl3D
{
    public class DrawNodeBase : DrawObject, IDrawNodeBase
    {
        internal bool isInValidFigure = false;
        /// <summary>
        /// All zeros means the node has no colour of its own and Draw treats it as inheriting, so
        /// fully transparent black cannot be told apart from unset.
        /// </summary>
        internal Vector4 vRGBA = Vector4.Zero;
        private string Name_;
        private object UserObject_;
        private int ID_;
        private bool IsVisible_ = true;
        private ulong DrawBitMask_ = ulong.MaxValue;
        private float RotateAxisX_;
        private float RotateAxisY_;
        private float RotateAxisZ_;
        private (float x, float y, float z) Scale_ = (1, 1, 1);
        private (float x, float y, float z) Position_ = (0, 0, 0);
        internal Matrix matrix = Matrix.Identity;
        /// <summary>
        /// Starts true so the first use builds the matrix from the default transform.
        /// </summary>
        internal bool isInvalidMatrix = true;
        /// <summary>
        /// Set from the colour's alpha: true whenever alpha is below 1.
        /// </summary>
        internal bool isAlpha;

        internal DrawNodeBase(ObdaTro.ICallbackParam3D paramDX, CadDrawControl.CadDrawControl3D0 owner) : base(paramDX, owner)
        {
        }

        /// <summary>
        /// Releases only the user object reference; the node subclasses clear their children before
        /// calling this.
        /// </summary>
        public override void Destroy()
        {
            UserObject = null;
        }
        public virtual void ClearItems()
        {

        }

        public string Name
        {
            get
            {
                return Name_;
            }

            set
            {
                this.Name_ = value;
            }
        }

        public object UserObject
        {
            get
            {
                return UserObject_;
            }
            set
            {
                this.UserObject_ = value;
            }
        }
        public int ID { get { return ID_; } set { this.ID_ = value; } }
        public bool IsVisible
        {
            get
            {
                return IsVisible_;
            }

            set
            {
                if (IsVisible_ != value)
                {
                    this.IsVisible_ = value;
                    owner.Draw();
                }
            }
        }

        // 색
        public Color RGBA
        {
            get
            {
                // Components are stored from 0 to 1 and scaled back with truncation, so a W of 0.5
                // gives an alpha byte of 127.
                return Color.FromArgb((byte)(vRGBA.W * 255), (byte)((vRGBA.X) * 255), (byte)((vRGBA.Y) * 255), (byte)((vRGBA.Z) * 255));
            }
            set
            {
                // R, G, B and A are divided by 255 into X, Y, Z and W; for example, A of 128 gives
                // W of about 0.502, which marks the node transparent.
                var nr = (float)value.R / 255;
                var nb = (float)value.G / 255;
                var ng = (float)value.B / 255;
                var na = (float)value.A / 255;
                // Exact float comparison skips the update and redraw when the same colour is
                // assigned again.
                if (this.vRGBA.X != nr || this.vRGBA.Y != nb || this.vRGBA.Z != ng || this.vRGBA.W != na)
                {
                    this.vRGBA = new Vector4(nr, nb, ng, na);
                    this.isAlpha = (na < 1);
                    owner.Draw();
                }
            }

        }
        public float Alpha
        {
            get
            {
                return vRGBA.W;
            }

            set
            {
                if (this.vRGBA.W != value)
                {
                    // Only W changes; the colour channels stay as they are.
                    this.vRGBA.W = value;
                    this.isAlpha = (vRGBA.W < 1);
                    owner.Draw();
                }
            }
        }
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
        public (float x, float y, float z) Scale
        {
            get
            {
                return Scale_;
            }
            set
            {
                var p = Scale_;
                var n = value;
                if (p.x != n.x || p.y != n.y || p.z != n.z)
                {
                    Scale_ = value;
                    isInvalidMatrix = true;
                    isInValidFigure = true;
                    owner.Draw();
                }
            }
        }
        public (float x, float y, float z) Position
        {
            get
            {
                return Position_;
            }
            set
            {
                var p = Position_;
                var n = value;
                if (p.x != n.x || p.y != n.y || p.z != n.z)
                {
                    Position_ = value;
                    isInvalidMatrix = true;
                    isInValidFigure = true;
                    owner.Draw();
                }
            }
        }
        public float RotateAxisX
        {
            get
            {
                return RotateAxisX_;
            }
            set
            {
                if (RotateAxisX_ != value)
                {
                    RotateAxisX_ = value;
                    isInvalidMatrix = true;
                    isInValidFigure = true;
                    owner.Draw();
                }

            }
        }

        public float RotateAxisY
        {
            get
            {
                return RotateAxisY_;
            }

            set
            {
                if (RotateAxisY_ != value)
                {
                    RotateAxisY_ = value;
                    isInvalidMatrix = true;
                    isInValidFigure = true;
                    owner.Draw();
                }
            }
        }

        public float RotateAxisZ
        {
            get
            {
                return RotateAxisZ_;
            }

            set
            {
                if (RotateAxisZ_ != value)
                {
                    RotateAxisZ_ = value;
                    isInvalidMatrix = true;
                    isInValidFigure = true;
                    owner.Draw();
                }
            }
        }
        /// <summary>
        /// SharpDX multiplies row vectors, so this product applies scale, then rotations about X, Y
        /// and Z in that order, then translation. Zero angles are skipped, since a zero rotation is
        /// identity anyway.
        /// </summary>
        internal void BuildMatrix()
        {
            Matrix m = Matrix.Identity;
            m *= Matrix.Scaling(Scale.x, Scale.y, Scale.z);
            if (RotateAxisX != 0) m *= Matrix.RotationX(RotateAxisX);
            if (RotateAxisY != 0) m *= Matrix.RotationY(RotateAxisY);
            if (RotateAxisZ != 0) m *= Matrix.RotationZ(RotateAxisZ);
            m *= Matrix.Translation(Position.x, Position.y, Position.z);
            this.matrix = m;
        }
        /// <summary>
        /// Empty here; DrawNode and DrawGNode override it to recurse or draw.
        /// </summary>
        internal virtual void Draw(int iStep, ulong drawMask, Vector4 rgba, bool isAlpha, Matrix m, List<(DrawGNode node, Vector3 n, Vector4 vrgba, Matrix mat)> lstAlphaNode)
        {
        }
        public override IEnumerable<(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 nomral)> GetTriangles(Matrix m)
        {
            yield break;
        }

        public virtual void ClearRenderResource()
        {
        }
    }
}
