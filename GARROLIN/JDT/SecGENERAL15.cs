/*
 * Wraps the GENERAL15 section as a flat list of raw lines, with each property reading or writing
 * one field at a fixed row and field position. Read fills the list through the base Deserialize
 * when it is given a raw section. Serialize emits a colon-prefixed header followed by every stored
 * line, and Write copies the header and body into a raw section. Fields not covered by a property
 * still survive a round trip, because whole lines are written back.
 */
using CG;
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    public class SecGENERAL15 : JDTFile._SecBase
    {
        public SecGENERAL15(JDTFile jdtFile) : base(jdtFile, "GENERAL15") { }

        #region プロパティ
        /// <summary>
        /// Row 0 holds nine fields: int values in fields 0 and 1, six real values in fields 2 to 7,
        /// and an int value in field 8.
        /// </summary>
        public int 梁梁_接合金物 { get => Common.GetFieldInt(lines, 0, 0); set => SetField(lines, 0, 0, value, "梁梁_接合金物"); }
        public int 柱梁_接合金物 { get => Common.GetFieldInt(lines, 0, 1); set => SetField(lines, 0, 1, value, "柱梁_接合金物"); }
        public double 梁せいの算定で_検定比を下記値以下にする_短期曲げ { get => Common.GetFieldReal(lines, 0, 2); set => SetField(lines, 0, 2, value, "梁せいの算定で_検定比を下記値以下にする_短期曲げ"); }
        public double 梁せいの算定で_検定比を下記値以下にする_短期せん断 { get => Common.GetFieldReal(lines, 0, 3); set => SetField(lines, 0, 3, value, "梁せいの算定で_検定比を下記値以下にする_短期せん断"); }
        public double 梁せいの算定で_検定比を下記値以下にする_短期たわみ { get => Common.GetFieldReal(lines, 0, 4); set => SetField(lines, 0, 4, value, "梁せいの算定で_検定比を下記値以下にする_短期たわみ"); }
        public double 梁せいの算定で_検定比を下記値以下にする_長期曲げ { get => Common.GetFieldReal(lines, 0, 5); set => SetField(lines, 0, 5, value, "梁せいの算定で_検定比を下記値以下にする_長期曲げ"); }
        public double 梁せいの算定で_検定比を下記値以下にする_長期せん断 { get => Common.GetFieldReal(lines, 0, 6); set => SetField(lines, 0, 6, value, "梁せいの算定で_検定比を下記値以下にする_長期せん断"); }
        public double 梁せいの算定で_検定比を下記値以下にする_長期たわみ { get => Common.GetFieldReal(lines, 0, 7); set => SetField(lines, 0, 7, value, "梁せいの算定で_検定比を下記値以下にする_長期たわみ"); }
        public int 梁せいの算定で_受け梁のせいに合わせる { get => Common.GetFieldInt(lines, 0, 8); set => SetField(lines, 0, 8, value, "梁せいの算定で_受け梁のせいに合わせる"); }
        /// <summary>
        /// Row 1 holds seven int fields, 0 to 6, one for each beam kind named in the property.
        /// </summary>
        public int 梁_にデフォルトの梁端部金物を適応するか { get => Common.GetFieldInt(lines, 1, 0); set => SetField(lines, 1, 0, value, "梁_にデフォルトの梁端部金物を適応するか"); }
        public int 小梁_にデフォルトの梁端部金物を適応するか { get => Common.GetFieldInt(lines, 1, 1); set => SetField(lines, 1, 1, value, "小梁_にデフォルトの梁端部金物を適応するか"); }
        public int 丸太_にデフォルトの梁端部金物を適応するか { get => Common.GetFieldInt(lines, 1, 2); set => SetField(lines, 1, 2, value, "丸太_にデフォルトの梁端部金物を適応するか"); }
        public int はね出し梁_にデフォルトの梁端部金物を適応するか { get => Common.GetFieldInt(lines, 1, 3); set => SetField(lines, 1, 3, value, "はね出し梁_にデフォルトの梁端部金物を適応するか"); }
        public int 片持ち梁_にデフォルトの梁端部金物を適応するか { get => Common.GetFieldInt(lines, 1, 4); set => SetField(lines, 1, 4, value, "片持ち梁_にデフォルトの梁端部金物を適応するか"); }
        public int ダミー梁_にデフォルトの梁端部金物を適応するか { get => Common.GetFieldInt(lines, 1, 5); set => SetField(lines, 1, 5, value, "ダミー梁_にデフォルトの梁端部金物を適応するか"); }
        public int 土台_にデフォルトの梁端部金物を適応するか { get => Common.GetFieldInt(lines, 1, 6); set => SetField(lines, 1, 6, value, "土台_にデフォルトの梁端部金物を適応するか"); }
        #endregion

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            // Lines are emitted in stored order without reformatting, so edits made through the
            // SetField setters appear here.
            foreach (var line in lines)
                yield return line;
        }
        public override bool Deserialize(List<string> lines)
        {
            base.Deserialize(lines);
            return true;
        }
        public static SecGENERAL15 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            var ret = new SecGENERAL15(jdtFile);
            if (section != null)
                ret.Deserialize(section.strLines);
            return ret;
        }
        public bool Write(JDTFile.SectionRaw section)
        {
            if (section == null) return false;
            // Serialize runs twice: the first pass supplies only the header, and the second
            // supplies everything after it. A null section returns false and changes nothing.
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();

            return true;
        }
    }

}
