/*
 * Holds one arc or circle to draw: pen colour and width, centre, radius, and start and end angles
 * in degrees.
 */
using CG;
using System.Drawing;

namespace PictureWriter.BmpWriter.BmpClasses
{
    class BmpArc
    {
        public Color color = Color.Black;
        public int w = 1;
        public V2D pc;
        public float r;
        internal float sdo;
        internal float edo;
    }
}
