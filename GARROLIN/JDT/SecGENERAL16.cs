/*
 * Wraps the GENERAL16 section as raw lines with eight real properties. Row 0 holds Ai値１階X方向 to
 * Ai値４階X方向 in fields 0 to 3, and row 1 holds the Y-direction values in the same field order. Read,
 * Serialize and Write store the raw lines, emit them after a colon-prefixed header, and copy them
 * into a raw section.
 */
using CG;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    public class SecGENERAL16 : JDTFile._SecBase
    {
        public SecGENERAL16(JDTFile jdtFile) : base(jdtFile, "GENERAL16") { }

        #region プロパティ
        public double Ai値１階X方向 { get => Common.GetFieldReal(lines, 0, 0); set => SetField(lines, 0, 0, value, "Ai値１階X方向"); }
        public double Ai値２階X方向 { get => Common.GetFieldReal(lines, 0, 1); set => SetField(lines, 0, 1, value, "Ai値２階X方向"); }
        public double Ai値３階X方向 { get => Common.GetFieldReal(lines, 0, 2); set => SetField(lines, 0, 2, value, "Ai値３階X方向"); }
        public double Ai値４階X方向 { get => Common.GetFieldReal(lines, 0, 3); set => SetField(lines, 0, 3, value, "Ai値４階X方向"); }
        /// <summary>
        /// The field index is the digit in the name minus one; for example, Ai値３階Y方向 is row 1,
        /// field 2.
        /// </summary>
        public double Ai値１階Y方向 { get => Common.GetFieldReal(lines, 1, 0); set => SetField(lines, 1, 0, value, "Ai値１階Y方向"); }
        public double Ai値２階Y方向 { get => Common.GetFieldReal(lines, 1, 1); set => SetField(lines, 1, 1, value, "Ai値２階Y方向"); }
        public double Ai値３階Y方向 { get => Common.GetFieldReal(lines, 1, 2); set => SetField(lines, 1, 2, value, "Ai値３階Y方向"); }
        public double Ai値４階Y方向 { get => Common.GetFieldReal(lines, 1, 3); set => SetField(lines, 1, 3, value, "Ai値４階Y方向"); }
        #endregion

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (var line in lines)
                yield return line;
        }
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }
        public static SecGENERAL16 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var ret = new SecGENERAL16(jdtFile);
            // With a null section, Deserialize is skipped and the lines keep their initial state.
            if (section != null)
                ret.Deserialize(section.strLines);
            return ret;
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }
    }
}
