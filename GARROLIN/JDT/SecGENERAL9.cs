using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GARROLIN.JDT
{
    public class SecGENERAL9 : JDTFile._SecBase
    {
        public SecGENERAL9(JDTFile jdtFile) : base(jdtFile, "GENERAL9"){}

        
        public double 根太間隔 { get { return Common.GetFieldReal(lines,0,0); } set{ SetField<double>(lines,0,0,value);} }
        public double 垂木間隔 { get { return Common.GetFieldReal(lines,0,1); } set{ SetField<double>(lines,0,1,value);} }
        /// <summary>
        /// This integer at field 2 sits between reals. Its type decides how the field is parsed and
        /// how it is written back.
        /// </summary>
        public int ペントハウス { get { return Common.GetFieldInt(lines,0,2); } set{ SetField<int>(lines,0,2,value);} }
        public double PH最高高さ { get { return Common.GetFieldReal(lines,0,3); } set{ SetField<double>(lines,0,3,value);} }
        public double PH階階高 { get { return Common.GetFieldReal(lines,0,4); } set{ SetField<double>(lines,0,4,value);} }
        public double PH階床面積 { get { return Common.GetFieldReal(lines,0,5); } set{ SetField<double>(lines,0,5,value);} }
        /// <summary>
        /// Unlike every other property here, this one passes only line index 1 with no field index,
        /// both to GetFieldStrData and to SetFieldsValue.
        /// </summary>
        public string PH床固定荷重 { get{ return Common.GetFieldStrData(lines,1); } set{SetFieldsValue(lines,1,value);} }
        public double _87条PH階見付け面積下部Ｘ方向 { get { return Common.GetFieldReal(lines,2,0); } set{ SetField<double>(lines,2,0,value);} }
        public double _87条PH階見付け面積下部Y方向 { get { return Common.GetFieldReal(lines,2,1); } set{ SetField<double>(lines,2,1,value);} }
        public double _87条PH階見付け面積上部X方向 { get { return Common.GetFieldReal(lines,2,2); } set{ SetField<double>(lines,2,2,value);} }
        public double _87条PH階見付け面積上部Y方向 { get { return Common.GetFieldReal(lines,2,3); } set{ SetField<double>(lines,2,3,value);} }
        public double _87条PH屋根見付け面積下部X方向 { get { return Common.GetFieldReal(lines,3,0); } set{ SetField<double>(lines,3,0,value);} }
        public double _87条PH屋根見付け面積下部Y方向 { get { return Common.GetFieldReal(lines,3,1); } set{ SetField<double>(lines,3,1,value);} }
        public double _87条PH屋根見付け面積上部X方向 { get { return Common.GetFieldReal(lines,3,2); } set{ SetField<double>(lines,3,2,value);} }
        public double _87条PH屋根見付け面積上部Y方向 { get { return Common.GetFieldReal(lines,3,3); } set{ SetField<double>(lines,3,3,value);} }
        public double _46条PH階見付け面積下部Ｘ方向 { get { return Common.GetFieldReal(lines,4,0); } set{ SetField<double>(lines,4,0,value);} }
        public double _46条PH階見付け面積下部Y方向 { get { return Common.GetFieldReal(lines,4,1); } set{ SetField<double>(lines,4,1,value);} }
        public double _46条PH階見付け面積上部X方向 { get { return Common.GetFieldReal(lines,4,2); } set{ SetField<double>(lines,4,2,value);} }
        public double _46条PH階見付け面積上部Y方向 { get { return Common.GetFieldReal(lines,4,3); } set{ SetField<double>(lines,4,3,value);} }
        public double _46条PH屋根見付け面積下部X方向 { get { return Common.GetFieldReal(lines,5,0); } set{ SetField<double>(lines,5,0,value);} }
        public double _46条PH屋根見付け面積下部Y方向 { get { return Common.GetFieldReal(lines,5,1); } set{ SetField<double>(lines,5,1,value);} }
        public double _46条PH屋根見付け面積上部X方向 { get { return Common.GetFieldReal(lines,5,2); } set{ SetField<double>(lines,5,2,value);} }
        public double _46条PH屋根見付け面積上部Y方向 { get { return Common.GetFieldReal(lines,5,3); } set{ SetField<double>(lines,5,3,value);} }
        
        // @@@override;
        /// <summary>
        /// セクション名と１段落の構成行を出力する
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            // Emits the colon-prefixed name, then the stored lines in order, reading them at
            // enumeration time.
            yield return ":" + Name;
            foreach (string line in lines)
            {
                yield return line;
            }
        }
        public override bool Deserialize(List<string> lines)
        {
            // The base result is ignored, and true is returned.
            base.Deserialize(lines);
            return true;
        }

        
        /// <summary>
        /// A null raw section skips Deserialize, so the getters read whatever lines the constructor
        /// left.
        /// </summary>
        public static SecGENERAL9 Read(JDTFile jdtFile,JDTFile.SectionRaw section)
        {
            SecGENERAL9 sec=new SecGENERAL9(jdtFile);
            if(section!=null)
                sec.Deserialize(section.strLines);
            return sec;
        }
        /// <summary>
        /// The first serialized item, including its colon, becomes SectionName, and the rest are
        /// copied into a new list. False is returned only when there is no section to fill.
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
