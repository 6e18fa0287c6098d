using PictureWriter.Interface;
using PictureWriter.Interface.Grid;
using PictureWriter.JwwWriter.Data;
using PictureWriter.JwwWriter.JwwClasses;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PictureWriter.DxfWriter.Data
{
    /// <summary>
    /// Turns the drawing elements or a table grid into the DXF ENTITIES section as (group code,
    /// value) pairs. Coordinates are written as they come; the writer adds HEADER, TABLES and EOF.
    /// </summary>
    internal class CDxfData
    {
        /// <summary>
        /// Layer that every entity is put on.
        /// </summary>
        internal const string Layer = "0";

        /// <summary>
        /// Line type names for the Jw_cad pen styles 2 to 8; 0 and 1 (and any other value) are solid.
        /// The writer's LTYPE table defines each of them.
        /// </summary>
        // The names are guessed from the bitmap writer's dash patterns for the same pen styles.
        internal static readonly Dictionary<byte, string> LineTypes = new Dictionary<byte, string>
        {
            { 2, "DOT" },
            { 3, "DASHED" },
            { 4, "HIDDEN" },
            { 5, "DASHDOT" },
            { 6, "CENTER" },
            { 7, "DIVIDE" },
            { 8, "PHANTOM" },
        };

        /// <summary>
        /// Lines, arcs, circles, texts and points in that order.
        /// </summary>
        internal IEnumerable<(int, string)> MakeWriteData(Elements elements)
        {
            yield return (0, "SECTION");
            yield return (2, "ENTITIES");

            foreach (var e in elements.Lines)
            {
                foreach (var p in LineEntity(e.p1.X, e.p1.Y, e.p2.X, e.p2.Y, e.penStyle)) yield return p;
            }

            // Arc angles are in degrees, counter-clockwise from start to end, as DXF wants them.
            foreach (var e in elements.Arcs)
            {
                yield return (0, "ARC");
                yield return (8, Layer);
                yield return (10, Num(e.pc.X));
                yield return (20, Num(e.pc.Y));
                yield return (30, Num(0));
                yield return (40, Num(e.r));
                yield return (50, Num(e.sdo));
                yield return (51, Num(e.edo));
            }

            foreach (var e in elements.Circles)
            {
                yield return (0, "CIRCLE");
                yield return (8, Layer);
                yield return (10, Num(e.pc.X));
                yield return (20, Num(e.pc.Y));
                yield return (30, Num(0));
                yield return (40, Num(e.r));
            }

            // h is the character height; the width w becomes the width factor w / h.
            foreach (var e in elements.Texts)
            {
                if (string.IsNullOrEmpty(e.str)) continue;
                foreach (var p in TextEntity(e.pc.X, e.pc.Y, e.h, e.h > 0 ? e.w / e.h : 1, e.deg, e.str)) yield return p;
            }

            foreach (var e in elements.Points)
            {
                yield return (0, "POINT");
                yield return (8, Layer);
                yield return (10, Num(e.pc.X));
                yield return (20, Num(e.pc.Y));
                yield return (30, Num(0));
            }

            yield return (0, "ENDSEC");
        }

        /// <summary>
        /// The table as the JWW writer lays it out: its border lines become LINE entities and its
        /// cell texts TEXT entities of the cell's height.
        /// </summary>
        internal IEnumerable<(int, string)> MakeTableData(Grid grid)
        {
            yield return (0, "SECTION");
            yield return (2, "ENTITIES");

            foreach (var o in new CJwwData().MakeTableData(grid).SelectMany(a => a))
            {
                if (o is CDataSen l)
                    foreach (var p in LineEntity(l.m_startX, l.m_startY, l.m_endX, l.m_endY, 1)) yield return p;
                else if (o is CDataMoji t)
                    foreach (var p in TextEntity(t.m_startX, t.m_startY, t.m_dSizeY, 1, 0, t.m_string)) yield return p;
            }

            yield return (0, "ENDSEC");
        }

        private static IEnumerable<(int, string)> LineEntity(double x1, double y1, double x2, double y2, byte penStyle)
        {
            yield return (0, "LINE");
            yield return (8, Layer);
            if (LineTypes.TryGetValue(penStyle, out var ltype)) yield return (6, ltype);
            yield return (10, Num(x1));
            yield return (20, Num(y1));
            yield return (30, Num(0));
            yield return (11, Num(x2));
            yield return (21, Num(y2));
            yield return (31, Num(0));
        }

        private static IEnumerable<(int, string)> TextEntity(double x, double y, double height, double widthFactor, double deg, string str)
        {
            yield return (0, "TEXT");
            yield return (8, Layer);
            yield return (10, Num(x));
            yield return (20, Num(y));
            yield return (30, Num(0));
            yield return (40, Num(height));
            yield return (1, str);
            if (deg != 0) yield return (50, Num(deg));
            if (widthFactor != 1) yield return (41, Num(widthFactor));
        }

        private static string Num(double v)
        {
            return v.ToString("0.0#####", CultureInfo.InvariantCulture);
        }
    }
}
