/*
 * Holds one line segment to draw: colour, pen width, dash style number and two endpoints.
 */
using CG;
using System.Drawing;

namespace PictureWriter.BmpWriter.BmpClasses
{
    class BmpLine
    {
        public Color color = Color.Black;
        public int w = 1;
        public int dashStyle;
        public V2D p1;
        public V2D p2;
    }
}
