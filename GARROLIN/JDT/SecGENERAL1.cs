/*
 * Reads and writes the GENERAL1 section of a JDT file, where each property maps to a fixed line,
 * or to a line and field position, inside the stored lines list. Getters parse through Common, and
 * setters write back through base-class helpers that also receive the property name. Read builds
 * an instance from a raw section, and Write copies the header and body lines back into one.
 * Serialize puts a colon-prefixed name line first, then the stored lines unchanged.
 */
using System.Collections.Generic;
using System.Linq;

using GARROLIN;
using GARROLIN.JDT;

namespace GARROLIN.JDT {
    public class SecGENERAL1 : JDTFile._SecBase {

        
        /// <summary>
        /// Passes GENERAL1 to the base as this section's name.
        /// </summary>
        public SecGENERAL1(JDTFile jdtFile)
            :
            base(jdtFile, "GENERAL1") {

        }

        public string 物件名 {
            get { return Common.GetFieldStrData(lines, 0); }
            set { SetFieldsValue(lines, 0, value, "物件名"); }
        }
        public string 建設場所 {
            get { return Common.GetFieldStrData(lines, 1); }
            set { SetFieldsValue(lines, 1, value, "建設場所"); }
        }
        public string 建設主 {
            get { return Common.GetFieldStrData(lines, 2); }
            set { SetFieldsValue(lines, 2, value, "建設主"); }
        }
        public string 設計者 {
            get { return Common.GetFieldStrData(lines, 3); }
            set { SetFieldsValue(lines, 3, value, "設計者"); }
        }
        public int 地業 {
            get { return Common.GetFieldInt(lines, 4, 0); }
            set { SetField(lines, 4, 0, value, "地業"); }
        }
        public double 地盤許容応力度 {
            get { return Common.GetFieldReal(lines, 5, 0); }
            set { SetField(lines, 5, 0, value, "地盤許容応力度"); }
        }
        public double 根入れ {
            get { return Common.GetFieldReal(lines, 5, 1); }
            set { SetField(lines, 5, 1, value, "根入れ"); }
        }
        public double 風圧力による必要壁量 {
            get { return Common.GetFieldReal(lines, 6, 0); }
            set { SetField(lines, 6, 0, value, "風圧力による必要壁量"); }
        }

        public double 地震地域係数 {
            get { return Common.GetFieldReal(lines, 6, 1); }
            set { SetField(lines, 6, 1, value, "地震地域係数"); }
        }
        public double せん断力係数 {
            get { return Common.GetFieldReal(lines, 6, 2); }
            set { SetField(lines, 6, 2, value, "せん断力係数"); }
        }
        public int 旧軟弱地盤地域 {
            get { return Common.GetFieldInt(lines, 7, 0); }
            set { SetField(lines, 7, 0, value, "旧軟弱地盤地域"); }
        }
        public int 多雪地域 {
            get { return Common.GetFieldInt(lines, 7, 1); }
            set { SetField(lines, 7, 1, value, "多雪地域"); }
        }
        public int 垂直積雪量 {
            get { return Common.GetFieldInt(lines, 7, 3); }
            set { SetField(lines, 7, 3, value, "垂直積雪量"); }
        }
        public int 長期積雪量の低減値 {
            get { return Common.GetFieldInt(lines, 8, 0); }
            set { SetField(lines, 8, 0, value, "長期積雪量の低減値"); }
        }
        public int 短期積雪量の低減値 {
            get { return Common.GetFieldInt(lines, 8, 1); }
            set { SetField(lines, 8, 1, value, "短期積雪量の低減値"); }
        }
        public int 地盤種別 {
            get { return Common.GetFieldInt(lines, 8, 3); }
            set { SetField(lines, 8, 3, value, "地盤種別"); }
        }
        public int 静岡県_建築構造設計指針 {
            get { return Common.GetFieldInt(lines, 9, 0); }
            set { SetField(lines, 9, 0, value, "静岡県_建築構造設計指針"); }
        }
        public int 告示第1791号1項 {
            get { return Common.GetFieldInt(lines, 9, 1); }
            set { SetField(lines, 9, 1, value, "告示第1791号1項"); }
        }
        public int _86条6項に従い低減する {
            get { return Common.GetFieldInt(lines, 9, 2); }
            set { SetField(lines, 9, 2, value, "_86条6項に従い低減する"); }
        }


        /// <summary>
        /// This is an iterator, so each enumeration rebuilds the sequence from the current lines.
        /// Property setters that ran earlier are reflected in the output.
        /// </summary>
        public override IEnumerable<string> Serialize() {

            yield return $":{Name}";
            foreach (var item in lines) {
                yield return item;
            }
        }

        /// <summary>
        /// The base call does the parsing; the return is true whatever the input held.
        /// </summary>
        public override bool Deserialize(List<string> lines) {

            base.Deserialize(lines);
            return true;
        }

        /// <summary>
        /// With a null section, the instance is returned without deserializing and holds only what
        /// construction gives it.
        /// </summary>
        public static SecGENERAL1 Read(JDTFile jdtFile, JDTFile.SectionRaw section) {

            var r = new SecGENERAL1(jdtFile);
            if (section != null)
                r.Deserialize(section.strLines);

            return r;
        }
        /// <summary>
        /// Serialize is enumerated twice: once for the header line, and once more, skipping it, for
        /// the body. The method returns false only for a null section.
        /// </summary>
        public bool Write(JDTFile.SectionRaw section) {

            if (section == null) return false;

            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;

        }

    }

}
