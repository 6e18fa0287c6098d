using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PictureWriter.DxfWriter.Data;

namespace PictureWriter.DxfWriter
{
    /// <summary>
    /// Writes an ASCII DXF file: the HEADER section, a TABLES section with the line types the
    /// entities may name, the given pairs (the ENTITIES section), then EOF.
    /// </summary>
    internal class Writer
    {
        /// <summary>
        /// Dash patterns (drawing units, negative = gap) of the line types CDxfData names.
        /// </summary>
        // The lengths are guessed; only their dash/gap shape follows the bitmap writer's patterns.
        private static readonly Dictionary<string, double[]> LineTypePatterns = new Dictionary<string, double[]>
        {
            { "DOT",     new[] { 0, -0.25 } },
            { "DASHED",  new[] { 0.5, -0.25 } },
            { "HIDDEN",  new[] { 0.25, -0.125 } },
            { "DASHDOT", new[] { 0.5, -0.25, 0, -0.25 } },
            { "CENTER",  new[] { 1.25, -0.25, 0.25, -0.25 } },
            { "DIVIDE",  new[] { 0.5, -0.25, 0, -0.25, 0, -0.25 } },
            { "PHANTOM", new[] { 1.25, -0.25, 0.25, -0.25, 0.25, -0.25 } },
        };

        internal Writer() { }

        /// <summary>
        /// Writes path\fileName.dxf (Shift_JIS, as Japanese CAD programs read DXF) and returns its
        /// full path. On failure the user is told and the exception is rethrown.
        /// </summary>
        internal string Write(IEnumerable<(int, string)> data, string path, string fileName)
        {
            string dxfFilePath = Path.Combine(path, fileName + ".dxf");
            try
            {
                using (var sw = new StreamWriter(dxfFilePath, false, Encoding.GetEncoding(Common.jwwFileEncoding)))
                {
                    sw.NewLine = "\r\n";
                    foreach (var (code, value) in DxfHeader.Items.Concat(Tables()).Concat(data).Concat(new[] { (0, "EOF") }))
                    {
                        sw.WriteLine(code.ToString(CultureInfo.InvariantCulture).PadLeft(3));
                        sw.WriteLine(value);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"図書出力に失敗しました。:" + ex.Message);
                throw ex;
            }
            return dxfFilePath;
        }

        /// <summary>
        /// TABLES section holding the LTYPE table: CONTINUOUS and the broken line types.
        /// </summary>
        private static IEnumerable<(int, string)> Tables()
        {
            yield return (0, "SECTION");
            yield return (2, "TABLES");
            yield return (0, "TABLE");
            yield return (2, "LTYPE");
            yield return (70, $"{LineTypePatterns.Count + 1}");

            yield return (0, "LTYPE");
            yield return (2, "CONTINUOUS");
            yield return (70, "0");
            yield return (3, "Solid line");
            yield return (72, "65");
            yield return (73, "0");
            yield return (40, "0.0");

            foreach (var lt in LineTypePatterns)
            {
                yield return (0, "LTYPE");
                yield return (2, lt.Key);
                yield return (70, "0");
                yield return (3, lt.Key);
                yield return (72, "65");
                yield return (73, $"{lt.Value.Length}");
                yield return (40, lt.Value.Sum(Math.Abs).ToString(CultureInfo.InvariantCulture));
                foreach (var d in lt.Value)
                {
                    yield return (49, d.ToString(CultureInfo.InvariantCulture));
                }
            }

            yield return (0, "ENDTAB");
            yield return (0, "ENDSEC");
        }
    }
}
