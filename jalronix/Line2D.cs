/*
 * Line through P along V; pvpt projects a point's offset from P onto V.
 */
using CG;

namespace jalronix
{
    public class Line2D
    {
        public V2D P { get; set; } = new V2D(0);
        public V2D V { get; set; } = new V2D(1, 0);

        public Line2D(V2D p, V2D v) { P = p; V = v; }

        public double pvpt(V2D p1) { return V2D.Dot(V, p1 - P); }
    }
}
