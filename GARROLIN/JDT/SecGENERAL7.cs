using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GARROLIN.JDT
{
    public class SecGENERAL7 : JDTFile._SecBase
    {
        /// <summary>
        /// The name "GENERAL7" given here is what Serialize writes after the leading colon.
        /// </summary>
        public SecGENERAL7(JDTFile jdtFile) : base(jdtFile, "GENERAL7"){}

        
        public int 床の種別 { get { return Common.GetFieldInt(lines,0,0); } set{ SetField<int>(lines,0,0,value);} }
        public int 建築基準法_同施行令_告示等 { get { return Common.GetFieldInt(lines,1,0); } set{ SetField<int>(lines,1,0,value);} }
        public int 建築物の構造関係技術基準解説書 { get { return Common.GetFieldInt(lines,1,1); } set{ SetField<int>(lines,1,1,value);} }
        public int 鉄筋コンクリート構造計算規準_同解説 { get { return Common.GetFieldInt(lines,1,2); } set{ SetField<int>(lines,1,2,value);} }
        public int 鋼構造設計規準 { get { return Common.GetFieldInt(lines,1,3); } set{ SetField<int>(lines,1,3,value);} }
        public int 建築基礎構造設計指針 { get { return Common.GetFieldInt(lines,1,4); } set{ SetField<int>(lines,1,4,value);} }
        public int 小規模建築物基礎設計の手引き { get { return Common.GetFieldInt(lines,1,5); } set{ SetField<int>(lines,1,5,value);} }
        public int 木質構造設計規準_同解説 { get { return Common.GetFieldInt(lines,1,6); } set{ SetField<int>(lines,1,6,value);} }
        public int _3階建て木造住宅の構造設計と防火設計の手引き { get { return Common.GetFieldInt(lines,1,7); } set{ SetField<int>(lines,1,7,value);} }
        public int 木質系混構造建築物の構造設計の手引き { get { return Common.GetFieldInt(lines,1,8); } set{ SetField<int>(lines,1,8,value);} }
        public int 準耐火建築物の防火設計指針 { get { return Common.GetFieldInt(lines,1,9); } set{ SetField<int>(lines,1,9,value);} }
        public int 木造軸組工法住宅の許容応力度設計_2001年_3版 { get { return Common.GetFieldInt(lines,1,10); } set{ SetField<int>(lines,1,10,value);} }
        public int 木造軸組工法住宅の許容応力度設計_2008年版 { get { return Common.GetFieldInt(lines,1,11); } set{ SetField<int>(lines,1,11,value);} }
        public int 静岡県建築構造設計指針_同解説2009年版 { get { return Common.GetFieldInt(lines,1,12); } set{ SetField<int>(lines,1,12,value);} }
        public int 木造軸組工法住宅の許容応力度設計_2017年版 { get { return Common.GetFieldInt(lines,1,13); } set{ SetField<int>(lines,1,13,value);} }
        
        // @@@override;
        /// <summary>
        /// セクション名と１段落の構成行を出力する
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            // The header comes first, then the stored lines unchanged and in order. The iterator
            // is lazy, so every enumeration sees the current content.
            yield return ":" + Name;
            foreach (string line in lines)
            {
                yield return line;
            }
        }
        /// <summary>
        /// Whatever the base reports, true is returned.
        /// </summary>
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }

        
        /// <summary>
        /// A null raw section gives an object on which Deserialize never ran.
        /// </summary>
        public static SecGENERAL7 Read(JDTFile jdtFile,JDTFile.SectionRaw section)
        {
            SecGENERAL7 sec=new SecGENERAL7(jdtFile);
            if(section!=null)
                sec.Deserialize(section.strLines);
            return sec;
        }
        /// <summary>
        /// SectionName receives the header with its colon, and strLines receives a new list of the
        /// remaining lines. False means the section was null and nothing was written.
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
