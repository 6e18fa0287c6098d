using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GARROLIN.JDT
{
    // @@@set_section_class JDTFile->SecGENERAL6;
    public class SecGENERAL6 : JDTFile._SecBase
    {
        public SecGENERAL6(JDTFile jdtFile) : base(jdtFile, "GENERAL6"){}

        /// <summary>
        /// Only the 使用材料 setter writes this count, which keeps it tied to the text just stored.
        /// </summary>
        public int 使用材料のバイト数 { get{ return Common.GetFieldInt(lines,0,0);}private set{ SetField<int>(lines,0,0,value);} }
        public string 使用材料 { get{
                return Common.GetFieldLineStraddleValues(lines,1,使用材料のバイト数);
            }
            set{
                // The count changes only when the straddling write reports success. It becomes the
                // string length plus the newline length, so "ABC" with a two-character newline
                // stores 5.
                if (SetFieldLineStraddleValues(lines,1,使用材料のバイト数,value))
                {
                    使用材料のバイト数=value.Length + System.Environment.NewLine.Length;
                }
            }
        }
        int lineCnt;
        private void CalLineCnt()
        {
            // StringSplitOptions.None keeps empty pieces, so "A" gives 1, "A" + NewLine + "B"
            // gives 2, and a trailing newline adds one more.
            lineCnt = 使用材料.Split(new []{Environment.NewLine},StringSplitOptions.None).Count();
        }
        public double 布基礎の全長 { get { return Common.GetFieldReal(lines,lineCnt+2,0); } set{ SetField<double>(lines,lineCnt+2,0,value);} }
        public double 基礎幅検討の安全率 { get { return Common.GetFieldReal(lines,lineCnt+2,1); } set{ SetField<double>(lines,lineCnt+2,1,value);} }
        public double 基礎の底盤面積 { get { return Common.GetFieldReal(lines,lineCnt+2,2); } set{ SetField<double>(lines,lineCnt+2,2,value);} }
        public double スラブ重量 { get { return Common.GetFieldReal(lines,lineCnt+2,3); } set{ SetField<double>(lines,lineCnt+2,3,value);} }
        public double 布基礎立上り部重量 { get { return Common.GetFieldReal(lines,lineCnt+2,4); } set{ SetField<double>(lines,lineCnt+2,4,value);} }
        public double 転倒基礎根入れ { get { return Common.GetFieldReal(lines,lineCnt+2,5); } set{ SetField<double>(lines,lineCnt+2,5,value);} }
        public double 転倒基倒重量 { get { return Common.GetFieldReal(lines,lineCnt+2,6); } set{ SetField<double>(lines,lineCnt+2,6,value);} }
        public double _1階床重量 { get { return Common.GetFieldReal(lines,lineCnt+3,0); } set{ SetField<double>(lines,lineCnt+3,0,value);} }
        public double 積載荷重 { get { return Common.GetFieldReal(lines,lineCnt+3,1); } set{ SetField<double>(lines,lineCnt+3,1,value);} }
        // @@@override;
        /// <summary>
        /// セクション名と１段落の構成行を出力する
        /// </summary>
        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            foreach (string line in lines)
            {
                yield return line;
            }
        }
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            // The handler recomputes lineCnt whenever a change to 使用材料 is announced, so the row
            // offsets follow the text. base.Deserialize runs first so that CalLineCnt reads the
            // loaded text.
            this.PropertyChanged +=  (sender, e) =>
            {
                if (e.PropertyName == nameof(使用材料))
                {
                    CalLineCnt();
                }
            };
            CalLineCnt();

            return true;
        }

        
        public static SecGENERAL6 Read(JDTFile jdtFile,JDTFile.SectionRaw section)
        {
            SecGENERAL6 sec=new SecGENERAL6(jdtFile);
            if(section!=null)
                sec.Deserialize(section.strLines);
            return sec;
        }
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
