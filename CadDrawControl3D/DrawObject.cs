/*
 * Base of every scene object. It keeps the owning control and the DirectX callback parameter, and
 * supplies empty virtual defaults for destruction, render resources, triangles and bounds. It also
 * provides static helpers that grow an axis-aligned box by points or by other boxes.
 */
using SharpDX;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

namespace CadDrawControl3D
{
    public class DrawObject : IDrawObject
    {
        internal CadDrawControl.CadDrawControl3D0 owner;
        internal ObdaTro.ICallbackParam3D paramDX;
        internal DrawObject(ObdaTro.ICallbackParam3D paramDX, CadDrawControl.CadDrawControl3D0 owner)
        {
            this.paramDX = paramDX;
            this.owner = owner;
        }
        public virtual void Destroy()
        {
        }

        public virtual void ClearRenderResource()
        {
        }
        public virtual IEnumerable<(Vector3 v1, Vector3 v2, Vector3 v3, Vector3 nomral)> GetTriangles(Matrix m)
        {
            yield break;
        }
        public virtual (Vector3 min, Vector3 max) WorldMinMax(Matrix m)
        {
            return DefaultMinMax3D;
        }

        public virtual (Vector3 min, Vector3 max) ScreenMinMax(ref Matrix wvpMatrix, float rWidth, float rHeight, Matrix m)
        {
            return DefaultMinMax3D;
        }

        public static (Vector3 min, Vector3 max) MinMax((Vector3 min, Vector3 max) val1, Vector3 val2)
        {
            // Works per component, so the result can pair the X of one point with the Y of
            // another.
            return (Vector3.Min(val1.min, val2), Vector3.Max(val1.max, val2));
        }
        public static (Vector3 min, Vector3 max) MinMax((Vector3 min, Vector3 max) val1, (Vector3 min, Vector3 max) val2)
        {
            return (Vector3.Min(val1.min, val2.min), Vector3.Max(val1.max, val2.max));
        }
        /// <summary>
        /// An inverted box with min at float.MaxValue and max at float.MinValue. The first point
        /// merged into it becomes both min and max, and a box still in this state means nothing was
        /// added.
        /// </summary>
        static internal (Vector3 min, Vector3 max) DefaultMinMax3D = (new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), new Vector3(float.MinValue, float.MinValue, float.MinValue));

        /// <summary>
        /// Projects all eight corners through wvpMatrix into an rWidth by rHeight viewport with
        /// depth 0 to 1 and returns their screen bounds; using every corner covers views where min
        /// and max alone do not project to the extremes.
        /// </summary>
        public static (Vector3 min, Vector3 max) CubeMinMax(ref Matrix wvpMatrix, float rWidth, float rHeight, (Vector3 min, Vector3 max) cube)
        {
            return
                MinMax(MinMax(MinMax(MinMax(MinMax(MinMax(MinMax(MinMax(DefaultMinMax3D,
                Vector3.Project(new Vector3(cube.min.X, cube.min.Y, cube.min.Z), 0, 0, rWidth, rHeight, 0, 1, wvpMatrix)),
                Vector3.Project(new Vector3(cube.max.X, cube.min.Y, cube.min.Z), 0, 0, rWidth, rHeight, 0, 1, wvpMatrix))
                , Vector3.Project(new Vector3(cube.max.X, cube.max.Y, cube.min.Z), 0, 0, rWidth, rHeight, 0, 1, wvpMatrix))
                , Vector3.Project(new Vector3(cube.min.X, cube.max.Y, cube.min.Z), 0, 0, rWidth, rHeight, 0, 1, wvpMatrix))
                , Vector3.Project(new Vector3(cube.min.X, cube.min.Y, cube.max.Z), 0, 0, rWidth, rHeight, 0, 1, wvpMatrix))
                , Vector3.Project(new Vector3(cube.max.X, cube.min.Y, cube.max.Z), 0, 0, rWidth, rHeight, 0, 1, wvpMatrix))
                , Vector3.Project(new Vector3(cube.max.X, cube.max.Y, cube.max.Z), 0, 0, rWidth, rHeight, 0, 1, wvpMatrix))
                , Vector3.Project(new Vector3(cube.min.X, cube.max.Y, cube.max.Z), 0, 0, rWidth, rHeight, 0, 1, wvpMatrix));

        }
    }
}
