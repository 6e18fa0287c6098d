/*
 * Wraps the GENERAL17 section, which stores six name-and-value pairs on alternating rows. Each
 * even row holds a name string, and the next odd row holds a real value in field 0. The pairs are
 * F階 on rows 0 and 1, then 1階 to 5階 on rows 2 to 11. Read, Serialize and Write handle the section
 * as raw lines behind a colon-prefixed header, so row order is what ties each name to its value.
 */
using CG;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    public class SecGENERAL17 : JDTFile._SecBase
    {
        public SecGENERAL17(JDTFile jdtFile) : base(jdtFile, "GENERAL17") { }

        #region プロパティ
        /// <summary>
        /// Name rows are read with a row number only, not with a row and field pair.
        /// </summary>
        public string F階地震力用建物重量の追加_荷重名称 { get => Common.GetFieldStrData(lines, 0); set => SetFieldsValue(lines, 0, value, "F階地震力用建物重量の追加_荷重名称"); }
        public double F階地震力用建物重量の追加_荷重 { get => Common.GetFieldReal(lines, 1, 0); set => SetField(lines, 1, 0, value, "F階地震力用建物重量の追加_荷重"); }
        public string _1階地震力用建物重量の追加_荷重名称 { get => Common.GetFieldStrData(lines, 2); set => SetFieldsValue(lines, 2, value, "_1階地震力用建物重量の追加_荷重名称"); }
        public double _1階地震力用建物重量の追加_荷重 { get => Common.GetFieldReal(lines, 3, 0); set => SetField(lines, 3, 0, value, "_1階地震力用建物重量の追加_荷重"); }
        public string _2階地震力用建物重量の追加_荷重名称 { get => Common.GetFieldStrData(lines, 4); set => SetFieldsValue(lines, 4, value, "_2階地震力用建物重量の追加_荷重名称"); }
        public double _2階地震力用建物重量の追加_荷重 { get => Common.GetFieldReal(lines, 5, 0); set => SetField(lines, 5, 0, value, "_2階地震力用建物重量の追加_荷重"); }
        public string _3階地震力用建物重量の追加_荷重名称 { get => Common.GetFieldStrData(lines, 6); set => SetField(lines, 6, 0, value, "_3階地震力用建物重量の追加_荷重名称"); }
        public double _3階地震力用建物重量の追加_荷重 { get => Common.GetFieldReal(lines, 7, 0); set => SetField(lines, 7, 0, value, "_3階地震力用建物重量の追加_荷重"); }
        public string _4階地震力用建物重量の追加_荷重名称 { get => Common.GetFieldStrData(lines, 8); set => SetFieldsValue(lines, 8, value, "_4階地震力用建物重量の追加_荷重名称"); }
        public double _4階地震力用建物重量の追加_荷重 { get => Common.GetFieldReal(lines, 9, 0); set => SetField(lines, 9, 0, value, "_4階地震力用建物重量の追加_荷重"); }
        public string _5階地震力用建物重量の追加_荷重名称 { get => Common.GetFieldStrData(lines, 10); set => SetFieldsValue(lines, 10, value, "_5階地震力用建物重量の追加_荷重名称"); }
        public double _5階地震力用建物重量の追加_荷重 { get => Common.GetFieldReal(lines, 11, 0); set => SetField(lines, 11, 0, value, "_5階地震力用建物重量の追加_荷重"); }
        #endregion

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            // Emits rows in stored order, which keeps each name directly before its value.
            foreach (var line in lines)
                yield return line;
        }
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize( lines);
            return true;
        }
        public static SecGENERAL17 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var ret = new SecGENERAL17(jdtFile);
            // A null section leaves the object unfilled rather than failing.
            if (section != null )
                ret.Deserialize( section.strLines);
            return ret;
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;
            // The header comes from a first Serialize pass, and the body lines come from a second
            // pass that skips that header.
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }
    }
}
