/*
 * Exposes the GENERAL10 section of a JDT file as typed properties, each tied to a fixed line index
 * and field index in the section's lines list, which the base class holds. Read creates the object
 * and fills lines through Deserialize from a raw section. The getters and setters then parse or
 * rewrite single fields in place. Write turns the current lines back into a raw section through
 * Serialize. Serialize emits lines unchanged, so fields that no property covers keep the text that
 * was loaded when they are written back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GARROLIN.JDT
{
    // @@@set_section_class JDTFile->SecGENERAL10;
    public class SecGENERAL10 : JDTFile._SecBase
    {
        /// <summary>
        /// Binds the section to its owning file and fixes the name "GENERAL10", which Serialize
        /// later emits after a leading colon.
        /// </summary>
        public SecGENERAL10(JDTFile jdtFile) : base(jdtFile, "GENERAL10"){}

        
        public int 地表面粗度区分 { get { return Common.GetFieldInt(lines,0,0); } set{ SetField<int>(lines,0,0,value);} }
        public int 基準風速 { get { return Common.GetFieldInt(lines,0,1); } set{ SetField<int>(lines,0,1,value);} }
        public int 積雪低減用の屋根勾配 { get { return Common.GetFieldInt(lines,0,2); } set{ SetField<int>(lines,0,2,value);} }
        public double 風力係数X屋根 { get { return Common.GetFieldReal(lines,1,0); } set{ SetField<double>(lines,1,0,value);} }
        public double 風力係数Y屋根 { get { return Common.GetFieldReal(lines,1,1); } set{ SetField<double>(lines,1,1,value);} }
        public double 風力係数X1階 { get { return Common.GetFieldReal(lines,1,2); } set{ SetField<double>(lines,1,2,value);} }
        public double 風力係数Y1階 { get { return Common.GetFieldReal(lines,1,3); } set{ SetField<double>(lines,1,3,value);} }
        public double 風力係数X2階 { get { return Common.GetFieldReal(lines,1,4); } set{ SetField<double>(lines,1,4,value);} }
        public double 風力係数Y2階 { get { return Common.GetFieldReal(lines,1,5); } set{ SetField<double>(lines,1,5,value);} }
        public double 風力係数X3階 { get { return Common.GetFieldReal(lines,1,6); } set{ SetField<double>(lines,1,6,value);} }
        public double 風力係数Y3階 { get { return Common.GetFieldReal(lines,1,7); } set{ SetField<double>(lines,1,7,value);} }
        public double ペントハウス風力係数X { get { return Common.GetFieldReal(lines,2,0); } set{ SetField<double>(lines,2,0,value);} }
        public double ペントハウス風力係数Y { get { return Common.GetFieldReal(lines,2,1); } set{ SetField<double>(lines,2,1,value);} }
        public double ペントハウス風力係数X屋根 { get { return Common.GetFieldReal(lines,2,2); } set{ SetField<double>(lines,2,2,value);} }
        public double ペントハウス風力係数Y屋根 { get { return Common.GetFieldReal(lines,2,3); } set{ SetField<double>(lines,2,3,value);} }
        public double たわみ制限_小屋梁_長期_1x { get { return Common.GetFieldReal(lines,3,0); } set{ SetField<double>(lines,3,0,value);} }
        public double たわみ制限_小屋梁_長期_cm { get { return Common.GetFieldReal(lines,3,1); } set{ SetField<double>(lines,3,1,value);} }
        public double たわみ制限_小屋梁_短期_1x { get { return Common.GetFieldReal(lines,3,2); } set{ SetField<double>(lines,3,2,value);} }
        public double たわみ制限_小屋梁_短期_cm { get { return Common.GetFieldReal(lines,3,3); } set{ SetField<double>(lines,3,3,value);} }
        public double たわみ制限_小屋梁_中長期_1x { get { return Common.GetFieldReal(lines,3,4); } set{ SetField<double>(lines,3,4,value);} }
        public double たわみ制限_小屋梁_中長期_cm { get { return Common.GetFieldReal(lines,3,5); } set{ SetField<double>(lines,3,5,value);} }
        public double たわみ制限_小屋梁_積雪時_1x { get { return Common.GetFieldReal(lines,3,6); } set{ SetField<double>(lines,3,6,value);} }
        public double たわみ制限_小屋梁_積雪時_cm { get { return Common.GetFieldReal(lines,3,7); } set{ SetField<double>(lines,3,7,value);} }
        public double たわみ制限_床梁_長期_1x { get { return Common.GetFieldReal(lines,4,0); } set{ SetField<double>(lines,4,0,value);} }
        public double たわみ制限_床梁_長期_cm { get { return Common.GetFieldReal(lines,4,1); } set{ SetField<double>(lines,4,1,value);} }
        public double たわみ制限_床梁_短期_1x { get { return Common.GetFieldReal(lines,4,2); } set{ SetField<double>(lines,4,2,value);} }
        public double たわみ制限_床梁_短期_cm { get { return Common.GetFieldReal(lines,4,3); } set{ SetField<double>(lines,4,3,value);} }
        public double たわみ制限_床梁_中長期_1x { get { return Common.GetFieldReal(lines,4,4); } set{ SetField<double>(lines,4,4,value);} }
        public double たわみ制限_床梁_中長期_cm { get { return Common.GetFieldReal(lines,4,5); } set{ SetField<double>(lines,4,5,value);} }
        public double たわみ制限_床梁_積雪時_1x { get { return Common.GetFieldReal(lines,4,6); } set{ SetField<double>(lines,4,6,value);} }
        public double たわみ制限_床梁_積雪時_cm { get { return Common.GetFieldReal(lines,4,7); } set{ SetField<double>(lines,4,7,value);} }
        public double たわみ制限_片持ち梁_長期_1x { get { return Common.GetFieldReal(lines,5,0); } set{ SetField<double>(lines,5,0,value);} }
        public double たわみ制限_片持ち梁_長期_cm { get { return Common.GetFieldReal(lines,5,1); } set{ SetField<double>(lines,5,1,value);} }
        public double たわみ制限_片持ち梁_短期_1x { get { return Common.GetFieldReal(lines,5,2); } set{ SetField<double>(lines,5,2,value);} }
        public double たわみ制限_片持ち梁_短期_cm { get { return Common.GetFieldReal(lines,5,3); } set{ SetField<double>(lines,5,3,value);} }
        public double たわみ制限_片持ち梁_中長期_1x { get { return Common.GetFieldReal(lines,5,4); } set{ SetField<double>(lines,5,4,value);} }
        public double たわみ制限_片持ち梁_中長期_cm { get { return Common.GetFieldReal(lines,5,5); } set{ SetField<double>(lines,5,5,value);} }
        public double たわみ制限_片持ち梁_積雪時_1x { get { return Common.GetFieldReal(lines,5,6); } set{ SetField<double>(lines,5,6,value);} }
        public double たわみ制限_片持ち梁_積雪時_cm { get { return Common.GetFieldReal(lines,5,7); } set{ SetField<double>(lines,5,7,value);} }
        public double 変形増大係数_長期 { get { return Common.GetFieldReal(lines,6,0); } set{ SetField<double>(lines,6,0,value);} }
        public int 最下階の少量のめり込みを許容する { get { return Common.GetFieldInt(lines,6,1); } set{ SetField<int>(lines,6,1,value);} }
        public double たわみ制限_クリープ長期_1x { get { return Common.GetFieldReal(lines,6,3); } set{ SetField<double>(lines,6,3,value);} }
        public int 上下で同一の位置にある柱の_柱脚金物_柱頭金物_が異なる場合は大きい金物に合わせる { get { return Common.GetFieldInt(lines,6,4); } set{ SetField<int>(lines,6,4,value);} }
        // @@@override;
        /// <summary>
        /// セクション名と１段落の構成行を出力する
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            // The header is the name with ":" in front. The iterator runs lazily, so each
            // enumeration reads lines as they stand at that moment.
            yield return ":" + Name;
            foreach (string line in lines)
            {
                yield return line;
            }
        }
        /// <summary>
        /// The base result is discarded, and true is returned whatever the input.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }

        
        /// <summary>
        /// With a null raw section Deserialize is skipped, so the getters read whatever lines the
        /// base constructor leaves.
        /// </summary>
        public static SecGENERAL10 Read(JDTFile jdtFile,JDTFile.SectionRaw section)
        {
            SecGENERAL10 sec=new SecGENERAL10(jdtFile);
            if(section!=null)
                sec.Deserialize(section.strLines);
            return sec;
        }
        /// <summary>
        /// Serialize is enumerated twice. Its first item, the name including the colon, becomes
        /// SectionName. Every later item is copied into a new list, so the raw section does not
        /// share this object's lines list. False is returned only for a null section, and then
        /// nothing is written.
        /// </summary>
        public bool Write(JDTFile.SectionRaw section)
        {
            if(section == null)
                return false;
            section.SectionName=Serialize().First();
            section.strLines=Serialize().Skip(1).ToList();
            return true;
        }
    }
}
