/*
 * Holds a flat list of geometry objects under one transform and serves them to the tree for
 * drawing, ray picking, bounds and triangle export. Each operation puts the node's own matrix in
 * front of the parent matrix and hands the product to every geometry. The own matrix is rebuilt
 * from the transform when it has been flagged invalid. During Draw with iStep 1 and a transparent
 * colour, the node only queues itself in the shared alpha list with its average centre. List
 * changes and clears ask the owner to redraw.
 */
using SharpDX;
using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;
using System.Windows.Media;
using Matrix = SharpDX.Matrix;


namespace CadDrawControl3D
{
    internal class DrawGNode : DrawNodeBase, IDrawGNode
    {
        /// <summary>
        /// Items are cast to DrawGeometry when drawn, picked or measured, so every item must be a
        /// DrawGeometry or those enumerations throw.
        /// </summary>
        internal List<IDrawGeometry> lstGeometry = new List<IDrawGeometry>();
        private (float x, float y, float z) WorldPosition_ = (0, 0, 0);

        internal DrawGNode(ObdaTro.ICallbackParam3D paramDX, CadDrawControl.CadDrawControl3D0 owner) : base(paramDX, owner)
        {
        }


        public override void ClearItems()
        {
            base.ClearItems();

            foreach (IDrawGeometry gobj in lstGeometry.Cast<IDrawGeometry>())
            {
                gobj.Destroy();
            }
            lstGeometry.Clear();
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

            foreach (IDrawGeometry gobj in lstGeometry.Cast<IDrawGeometry>())
            {
                gobj.ClearRenderResource();
            }
        }
        public void AddGeometry(IDrawGeometry item)
        {
            lstGeometry.Add(item);
            owner.Draw();
        }
        public void RemoveGeometry(IDrawGeometry item)
        {
            lstGeometry.Remove(item);
            owner.Draw();
        }

        public (float x, float y, float z) WorldPosition { get => WorldPosition_; set => WorldPosition_ = value; }
        /// <summary>
        /// Tests all geometry, ignoring masks and visibility, and returns the nearest positive hit
        /// distance; with no hit it returns (false, float.MaxValue).
        /// </summary>
        internal (bool isValid, float distance) RayIntersectsGeo(Matrix m, ref Ray ray)
        {
            bool fRc = false;

            float dMin = float.MaxValue;
            m = matrix * m;
            foreach (DrawGeometry line in lstGeometry.Cast<DrawGeometry>())
            {
                foreach (var tri in line.GetTriangles(m))
                {
                    // Only triangles whose normal has a positive component along the ray direction
                    // are tested; a dot product of zero or less skips the triangle.
                    if (Vector3.Dot(ray.Direction, tri.nomral) <= 0) continue;
                    var v0 = tri.v1;
                    var v1 = tri.v2;
                    var v2 = tri.v3;
                    // d > 0 drops hits at the ray origin, and the strict d < dMin keeps the first
                    // of equally near hits.
                    if (SharpDX.Collision.RayIntersectsTriangle(ref ray, ref v0, ref v1, ref v2, out float d) && d > 0)
                    {
                        if (d < dMin)
                        {
                            dMin = d;
                            fRc = true;
                        }
                    }
                }
            }
            return (fRc, dMin);
        }

        /// <summary>
        /// Yields the triangles of all geometry, ignoring masks and visibility; the matrix is
        /// rebuilt first if a setter flagged it.
        /// </summary>
        public override IEnumerable<(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 nomral)> GetTriangles(Matrix m)
        {
            if (isInvalidMatrix)
            {
                BuildMatrix();
                isInvalidMatrix = false;
            }

            var tm = matrix * m;
            foreach (DrawGeometry node in lstGeometry.Cast<DrawGeometry>())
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
            // Starting from the inverted default box, a node with no triangles returns min above
            // max.
            var ret = DefaultMinMax3D;
            var m2 = matrix * m;
            foreach (DrawGeometry node in lstGeometry.Cast<DrawGeometry>())
            {
                foreach (var v in node.GetTriangles(m2))
                {
                    ret = MinMax(ret, v.v1);
                    ret = MinMax(ret, v.v2);
                    ret = MinMax(ret, v.v3);
                }
            }
            return ret;
        }

        public override (Vector3 min, Vector3 max) ScreenMinMax(ref Matrix wvpMatrix, float rWidth, float rHeight, Matrix m)
        {
            var ret = DefaultMinMax3D;
            var m2 = matrix * m;
            foreach (DrawGeometry node in lstGeometry.Cast<DrawGeometry>())
            {
                foreach (var v in node.GetTriangles(m2))
                {
                    // Each world vertex is projected through wvpMatrix into an rWidth by rHeight
                    // viewport with depth 0 to 1.
                    ret = MinMax(ret, Vector3.Project(v.v1, 0, 0, rWidth, rHeight, 0, 1, wvpMatrix));
                    ret = MinMax(ret, Vector3.Project(v.v2, 0, 0, rWidth, rHeight, 0, 1, wvpMatrix));
                    ret = MinMax(ret, Vector3.Project(v.v3, 0, 0, rWidth, rHeight, 0, 1, wvpMatrix));
                }
            }
            return ret;
        }


        internal override void Draw(int iStep, ulong drawMask, Vector4 rgba, bool isAlpha, Matrix m, List<(DrawGNode node, Vector3 n, Vector4 vrgba, Matrix mat)> lstAlphaNode)
        {
            if (isInvalidMatrix)
            {
                BuildMatrix();
                isInvalidMatrix = false;
            }

            // A zero colour means none was passed down, so the node's own colour and transparency
            // flag apply; a non-zero parent colour keeps the parent's flag.
            if (rgba.IsZero)
            {
                rgba = this.vRGBA;
                isAlpha = this.isAlpha;
            }
            // With iStep 1 and a transparent colour nothing is drawn here; instead the node is
            // queued with the mean world centre of its displayed geometry, the colour, and the
            // parent matrix m without this node's matrix. Centres (0,0,0) and (2,0,0) give
            // (1,0,0). A node with no displayed geometry is not queued.
            if (iStep == 1 && isAlpha)
            {
                var m2 = matrix * m;
                var v = Vector3.Zero;
                var p = lstGeometry.Cast<DrawGeometry>().Where(a => ((a.DrawBitMask & owner.DisplayMask) != 0));
                if (p.Any())
                {
                    foreach (DrawGeometry line in p)
                    {
                        v += line.CenterOfWorld(m2);
                    }
                    v /= p.Count();
                    lstAlphaNode.Add((this, v, rgba, m));
                }
            }
            else
            {
                m = matrix * m;

                // Any other step, or an opaque colour, draws each geometry whose DrawBitMask
                // shares a bit with the owner's DisplayMask, using the combined matrix.
                foreach (DrawGeometry line in lstGeometry.Cast<DrawGeometry>().Where(a => ((a.DrawBitMask & owner.DisplayMask) != 0)))
                {
                    line.Draw(paramDX, rgba, isAlpha, m);
                }
            }
        }
    }
}
