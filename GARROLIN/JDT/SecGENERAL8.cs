using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GARROLIN.JDT
{
    public class SecGENERAL8 : JDTFile._SecBase
    {
        public SecGENERAL8(JDTFile jdtFile) : base(jdtFile, "GENERAL8"){}

        
        public int _2次設計を行うかどうか { get { return Common.GetFieldInt(lines,1,0); } set{ SetField<int>(lines,1,0,value);} }
        public int _2次設計を行うかどうかX方向 { get { return Common.GetFieldInt(lines,1,1); } set{ SetField<int>(lines,1,1,value);} }
        public int _2次設計を行うかどうかY方向 { get { return Common.GetFieldInt(lines,1,2); } set{ SetField<int>(lines,1,2,value);} }
        public double S造の１階の構造階高 { get { return Common.GetFieldReal(lines,1,3); } set{ SetField<double>(lines,1,3,value);} }
        public double 地震時の変位δx { get { return Common.GetFieldReal(lines,1,4); } set{ SetField<double>(lines,1,4,value);} }
        public double 地震時の変位δy { get { return Common.GetFieldReal(lines,1,5); } set{ SetField<double>(lines,1,5,value);} }
        public double _1階許容変形角 { get { return Common.GetFieldReal(lines,1,6); } set{ SetField<double>(lines,1,6,value);} }
        public double _2_3階許容変形角 { get { return Common.GetFieldReal(lines,1,7); } set{ SetField<double>(lines,1,7,value);} }
        public double _2次設計での偏心率判定値 { get { return Common.GetFieldReal(lines,2,0); } set{ SetField<double>(lines,2,0,value);} }
        public int 計算モード { get { return Common.GetFieldInt(lines,2,1); } set{ SetField<int>(lines,2,1,value);} }
        
        // @@@override;
        /// <summary>
        /// セクション名と１段落の構成行を出力する
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            // The colon-prefixed name is emitted first, then each stored line as is.
            yield return ":" + Name;
            foreach (string line in lines)
            {
                yield return line;
            }
        }
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }

        
        /// <summary>
        /// Without a raw section the object is returned without running Deserialize.
        /// </summary>
        public static SecGENERAL8 Read(JDTFile jdtFile,JDTFile.SectionRaw section)
        {
            SecGENERAL8 sec=new SecGENERAL8(jdtFile);
            if(section!=null)
                sec.Deserialize(section.strLines);
            return sec;
        }
        /// <summary>
        /// Write fills the raw section from two enumerations of Serialize. It returns false only
        /// when the section is null.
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
