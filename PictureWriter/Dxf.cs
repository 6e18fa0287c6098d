/*
 * Public entry for DXF output. Elements and grids are converted by a new CDxfData into (int,
 * string) pairs, which a new DxfWriter.Writer writes under path and fileName.
 */
using System.Collections.Generic;

using PictureWriter.DxfWriter.Data;
using PictureWriter.Interface;
using PictureWriter.Interface.Grid;

namespace PictureWriter
{
    public static class Dxf
    {

        /// <summary>
        /// Accepts any sequence of pairs and returns the string the writer's Write gives back.
        /// </summary>
        internal static string WritingData(IEnumerable<(int, string)> writeList, string path, string fileName)
        {
            var writer = new DxfWriter.Writer();
            return writer.Write(writeList, path, fileName);
        }

        public static string WritingData(Elements elements, string path, string fileName)
        {
            var cdxf = new CDxfData();
            return WritingData(cdxf.MakeWriteData(elements), path, fileName);
        }

        public static string WritingData(Grid grid, string path, string fileName)
        {
            var cdxf = new CDxfData();
            return WritingData(cdxf.MakeTableData(grid), path, fileName);
        }
    }
}
