/*
 * Wraps the GENERAL18 section, exposing fields in rows 0 to 7 of its raw lines as typed properties
 * at fixed row and field positions. Row 0, row 5 and parts of rows 3 and 7 hold real values; the
 * rest are int values. Read fills the lines through the base Deserialize when it is given a raw
 * section, Serialize writes them back verbatim after a colon-prefixed header, and Write copies
 * that into a raw section. Because whole lines round-trip, fields that no property maps, such as
 * row 1 field 2 or row 2 field 0, are kept as read.
 */
using CG;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    public class SecGENERAL18 : JDTFile._SecBase
    {
        public SecGENERAL18(JDTFile jdtFile) : base(jdtFile, "GENERAL18") { }
        #region プロパティ
        /// <summary>
        /// Row 0 holds four reals: the two 転倒架構幅 values in fields 0 and 1 and the two 転倒架構始点 values
        /// in fields 2 and 3, with X before Y in each pair.
        /// </summary>
        public double X方向転倒架構幅 { get => Common.GetFieldReal(lines, 0, 0); set => SetField(lines, 0, 0, value, "X方向転倒架構幅"); }
        public double Y方向転倒架構幅 { get => Common.GetFieldReal(lines, 0, 1); set => SetField(lines, 0, 1, value, "Y方向転倒架構幅"); }
        public double X方向転倒架構始点 { get => Common.GetFieldReal(lines, 0, 2); set => SetField(lines, 0, 2, value, "X方向転倒架構始点"); }
        public double Y方向転倒架構始点 { get => Common.GetFieldReal(lines, 0, 3); set => SetField(lines, 0, 3, value, "Y方向転倒架構始点"); }
        /// <summary>
        /// Row 1 maps fields 0, 1 and 3; field 2 has no property.
        /// </summary>
        public int 壁の剛性Px { get => Common.GetFieldInt(lines, 1, 0); set => SetField(lines, 1, 0, value, "壁の剛性Px"); }
        public int 短期のめり込みも検討する { get => Common.GetFieldInt(lines, 1, 1); set => SetField(lines, 1, 1, value, "短期のめり込みも検討する"); }
        public int 荷重拾いを柱負担で行う { get => Common.GetFieldInt(lines, 1, 3); set => SetField(lines, 1, 3, value, "荷重拾いを柱負担で行う"); }
        /// <summary>
        /// Row 2 holds twelve int values for 材種1 to 材種12 at fields 1 to 12, so field n belongs to
        /// 材種n and field 0 is not mapped.
        /// </summary>
        public int 材種1が集成材か { get => Common.GetFieldInt(lines, 2, 1); set => SetField(lines, 2, 1, value, "材種1が集成材か"); }
        public int 材種2が集成材か { get => Common.GetFieldInt(lines, 2, 2); set => SetField(lines, 2, 2, value, "材種2が集成材か"); }
        public int 材種3が集成材か { get => Common.GetFieldInt(lines, 2, 3); set => SetField(lines, 2, 3, value, "材種3が集成材か"); }
        public int 材種4が集成材か { get => Common.GetFieldInt(lines, 2, 4); set => SetField(lines, 2, 4, value, "材種4が集成材か"); }
        public int 材種5が集成材か { get => Common.GetFieldInt(lines, 2, 5); set => SetField(lines, 2, 5, value, "材種5が集成材か"); }
        public int 材種6が集成材か { get => Common.GetFieldInt(lines, 2, 6); set => SetField(lines, 2, 6, value, "材種6が集成材か"); }
        public int 材種7が集成材か { get => Common.GetFieldInt(lines, 2, 7); set => SetField(lines, 2, 7, value, "材種7が集成材か"); }
        public int 材種8が集成材か { get => Common.GetFieldInt(lines, 2, 8); set => SetField(lines, 2, 8, value, "材種8が集成材か"); }
        public int 材種9が集成材か { get => Common.GetFieldInt(lines, 2, 9); set => SetField(lines, 2, 9, value, "材種9が集成材か"); }
        public int 材種10が集成材か { get => Common.GetFieldInt(lines, 2, 10); set => SetField(lines, 2, 10, value, "材種10が集成材か"); }
        public int 材種11が集成材か { get => Common.GetFieldInt(lines, 2, 11); set => SetField(lines, 2, 11, value, "材種11が集成材か"); }
        public int 材種12が集成材か { get => Common.GetFieldInt(lines, 2, 12); set => SetField(lines, 2, 12, value, "材種12が集成材か"); }
        /// <summary>
        /// Row 3 mixes an int value in field 0 with two reals in fields 1 and 2.
        /// </summary>
        public int 配筋 { get => Common.GetFieldInt(lines, 3, 0); set => SetField(lines, 3, 0, value, "配筋"); }
        public double 基礎底版厚 { get => Common.GetFieldReal(lines, 3, 1); set => SetField(lines, 3, 1, value, "基礎底版厚"); }
        public double かぶり厚 { get => Common.GetFieldReal(lines, 3, 2); set => SetField(lines, 3, 2, value, "かぶり厚"); }
        /// <summary>
        /// Row 4 holds three int values in fields 0 to 2.
        /// </summary>
        public int ペントハウスの偏心率を計算しないか { get => Common.GetFieldInt(lines, 4, 0); set => SetField(lines, 4, 0, value, "ペントハウスの偏心率を計算しないか"); }
        public int 横架材接合部の引抜き力の計算 { get => Common.GetFieldInt(lines, 4, 1); set => SetField(lines, 4, 1, value, "横架材接合部の引抜き力の計算"); }
        public int 斜め壁を両方向有効にするか { get => Common.GetFieldInt(lines, 4, 2); set => SetField(lines, 4, 2, value, "斜め壁を両方向有効にするか"); }
        /// <summary>
        /// Row 5 holds four real values: field 0 for 梁せい and fields 1 to 3 for 柱.
        /// </summary>
        public double 梁せいの算定で_検定比を下記値以下にする_金物工法検定比 { get => Common.GetFieldReal(lines, 5, 0); set => SetField(lines, 5, 0, value, "梁せいの算定で_検定比を下記値以下にする_金物工法検定比"); }
        public double 柱の検定比を下記値以下にする_長期 { get => Common.GetFieldReal(lines, 5, 1); set => SetField(lines, 5, 1, value, "柱の検定比を下記値以下にする_長期"); }
        public double 柱の検定比を下記値以下にする_短期 { get => Common.GetFieldReal(lines, 5, 2); set => SetField(lines, 5, 2, value, "柱の検定比を下記値以下にする_短期"); }
        public double 柱の検定比を下記値以下にする_軸力_曲げ { get => Common.GetFieldReal(lines, 5, 3); set => SetField(lines, 5, 3, value, "柱の検定比を下記値以下にする_軸力_曲げ"); }
        /// <summary>
        /// Row 6 starts at field 2, matching 材種2 to 材種11 by number; fields 0 and 1 are not mapped.
        /// </summary>
        public int 梁_変更する材種2 { get => Common.GetFieldInt(lines, 6, 2); set => SetField(lines, 6, 2, value, "梁_変更する材種2"); }
        public int 梁_変更する材種3 { get => Common.GetFieldInt(lines, 6, 3); set => SetField(lines, 6, 3, value, "梁_変更する材種3"); }
        public int 梁_変更する材種4 { get => Common.GetFieldInt(lines, 6, 4); set => SetField(lines, 6, 4, value, "梁_変更する材種4"); }
        public int 梁_変更する材種5 { get => Common.GetFieldInt(lines, 6, 5); set => SetField(lines, 6, 5, value, "梁_変更する材種5"); }
        public int 梁_変更する材種6 { get => Common.GetFieldInt(lines, 6, 6); set => SetField(lines, 6, 6, value, "梁_変更する材種6"); }
        public int 梁_変更する材種7 { get => Common.GetFieldInt(lines, 6, 7); set => SetField(lines, 6, 7, value, "梁_変更する材種7"); }
        public int 梁_変更する材種8 { get => Common.GetFieldInt(lines, 6, 8); set => SetField(lines, 6, 8, value, "梁_変更する材種8"); }
        public int 梁_変更する材種9 { get => Common.GetFieldInt(lines, 6, 9); set => SetField(lines, 6, 9, value, "梁_変更する材種9"); }
        public int 梁_変更する材種10 { get => Common.GetFieldInt(lines, 6, 10); set => SetField(lines, 6, 10, value, "梁_変更する材種10"); }
        public int 梁_変更する材種11 { get => Common.GetFieldInt(lines, 6, 11); set => SetField(lines, 6, 11, value, "梁_変更する材種11"); }
        /// <summary>
        /// Row 7 has an int value in field 0 and three reals for 1階 to 3階 in fields 2 to 4; field 1
        /// is not mapped.
        /// </summary>
        public int 梁_階毎 { get => Common.GetFieldInt(lines, 7, 0); set => SetField(lines, 7, 0, value, "梁_階毎"); }
        public double 外周最小梁せい_1階 { get => Common.GetFieldReal(lines, 7, 2); set => SetField(lines, 7, 2, value, "外周最小梁せい_1階"); }
        public double 外周最小梁せい_2階 { get => Common.GetFieldReal(lines, 7, 3); set => SetField(lines, 7, 3, value, "外周最小梁せい_2階"); }
        public double 外周最小梁せい_3階 { get => Common.GetFieldReal(lines, 7, 4); set => SetField(lines, 7, 4, value, "外周最小梁せい_3階"); }
        #endregion
        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            // No reformatting happens here; the output is exactly the stored rows.
            foreach (var line in lines)
                yield return line;
        }
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }
        public static SecGENERAL18 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var ret = new SecGENERAL18(jdtFile);
            // Skipping Deserialize on a null section gives an object whose lines are still in
            // their initial, unread state.
            if (section != null)
                ret.Deserialize(section.strLines);
            return ret;
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;
            // Serialize is enumerated twice, taking the header from the first pass and the body
            // from the second. A null section returns false and is left untouched.
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }
    }
}
