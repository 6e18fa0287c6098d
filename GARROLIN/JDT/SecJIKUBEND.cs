/*
 * Handles the fixed-name JIKUBEND section, keeping its lines as read and writing them back
 * unchanged after a colon-prefixed header.
 */
using System.Collections.Generic;
using System.Linq;
using static GARROLIN.JDT.Common;

namespace GARROLIN.JDT
{
    public class SecJIKUBEND : JDTFile._SecBase
    {
        public SecJIKUBEND(JDTFile jdtFile) : base(jdtFile, "JIKUBEND") { }

        /// <summary>
        /// Reads and writes the first column of the first stored line; SetField creates that line
        /// if it is absent.
        /// </summary>
        public int 固定
        {
            get => GetFieldInt(lines, 0);
            set => SetField(lines, 0, 0, value);
        }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (var l in lines) yield return l;
        }

        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }

        /// <summary>
        /// The section's own name is ignored, and a null section still gives an object.
        /// </summary>
        public static SecJIKUBEND Read(JDTFile jdtFile, JDTFile.SectionRaw? section)
        {
            var o = new SecJIKUBEND(jdtFile);
            if (section!=null) o.Deserialize(section.strLines);
            return o;
        }
        public bool Write(JDTFile.SectionRaw? section)
        {
            if (section == null) return false;
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }
    }

}
