/*
 * Defines the drawing primitives a caller hands to a writer: an abstract Elements source exposing
 * arrays of lines, arcs, circles, texts and points, and plain data classes that hold each
 * primitive's CG.V2D position and sizes with no behavior of their own.
 */
namespace PictureWriter.Interface
{
    /// <summary>
    /// CJwwData.MakeWriteData enumerates all five arrays, so an implementation must return a
    /// non-null array for each, possibly empty.
    /// </summary>
    public abstract class Elements
    {
        public abstract Line[] Lines { get; }
        public abstract Arc[] Arcs { get; }
        public abstract Circle[] Circles { get; }
        public abstract Text[] Texts { get; }
        public abstract Point[] Points { get; }
    }

    public class Line
    {
        public CG.V2D p1;
        public CG.V2D p2;
        public double w = 1;
        /// <summary>
        /// penStyle is copied into the output record's pen style; both fields default to 1 when the
        /// parameterless constructor is used.
        /// </summary>
        public byte penStyle = 1;

        public Line() { }

        public Line(CG.V2D p1, CG.V2D p2, double w = 1, byte penStyle = 1)
        {
            this.p1 = p1;
            this.p2 = p2;
            this.w = w;
            this.penStyle = penStyle;
        }
    }

    public class Arc
    {
        public CG.V2D pc;
        public float r;
        /// <summary>
        /// Start and end angles in degrees; MakeWriteData converts them to radians and turns edo
        /// into a sweep from sdo.
        /// </summary>
        public float sdo;
        public float edo;
    }

    public class Circle
    {
        public CG.V2D pc;
        public float r;
    }

    public class Text
    {
        public CG.V2D pc;
        public string str;
        /// <summary>
        /// w is the extent along the baseline used to place the text's end point; deg is the
        /// rotation in degrees.
        /// </summary>
        public float w;
        public float h;
        public double deg;

        public Text() { }

        public Text(CG.V2D pc, string str, float w, float h, double deg = 0)
        {
            this.pc = pc;
            this.str = str;
            this.w = w;
            this.h = h;
            this.deg = deg;
        }
    }

    public class Point
    {
        public CG.V2D pc;
        /// <summary>
        /// w becomes the point record's m_dBairitsu.
        /// </summary>
        public float w;
    }
}
