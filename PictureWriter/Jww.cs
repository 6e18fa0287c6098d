/*
 * Public entry for JWW output. Elements and grids are converted by a new CJwwData into nested
 * object lists, which a new JwwWriter.Writer writes under path and fileName.
 */
using System.Collections.Generic;

using PictureWriter.JwwWriter.Data;
using PictureWriter.Interface;
using PictureWriter.Interface.Grid;

namespace PictureWriter
{
    public static class Jww
    {
        /// <summary>
        /// Returns the string the writer's Write gives back; no state is kept between calls.
        /// </summary>
        internal static string  WritingData(List<List<object>> writeList, string path, string fileName)
        {
            var writer = new JwwWriter.Writer();
            return writer.Write(writeList, path, fileName);
        }

        public static string WritingData(Elements elements, string path, string fileName)
        {
            var cjww = new CJwwData();
            return WritingData(cjww.MakeWriteData(elements), path, fileName);
        }

        public static string WritingData(Grid grid, string path, string fileName)
        {
            var cjww = new CJwwData();
            return WritingData(cjww.MakeTableData(grid), path, fileName);
        }
    }
}
