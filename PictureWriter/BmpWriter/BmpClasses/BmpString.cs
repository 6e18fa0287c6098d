/*
 * Holds one text item to draw: colour, font name and size, anchor point, text and rotation in
 * degrees.
 */
using CG;
using System.Drawing;

namespace PictureWriter.BmpWriter.BmpClasses
{
    class BmpString
    {
        public Color color = Color.Black;
        public int fontsize = 30;
        public V2D pc;
        public string str;
        public string fontname;
        public float deg;
    }
}
