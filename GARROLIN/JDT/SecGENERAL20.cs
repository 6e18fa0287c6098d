/*
 * Exposes the GENERAL20 section of a JDT file as integer properties, each addressed by row and
 * field position within the lines held by the base section. Deserialize hands the raw lines to the
 * base class unchanged. Serialize writes a ":"-prefixed name line followed by those same lines, so
 * fields not covered by a property pass through untouched. Read builds the section from a
 * SectionRaw, and Write copies it back.
 */
using System.Collections.Generic;
using System.Linq;

namespace GARROLIN.JDT
{
    /// <summary>構造計算調書 一般(20)</summary>
    public class SecGENERAL20 : JDTFile._SecBase
    {
        /// <summary>
        /// "GENERAL20" is passed as the section name, which Serialize later prefixes with a colon.
        /// </summary>
        public SecGENERAL20(JDTFile jdtFile) : base(jdtFile, "GENERAL20")
        {
        }

        /// <summary>
        /// 適用する構造計算書の種類
        /// 0;不明；1;標準ルート；2;限界耐力計算ルート；3;エネルギー法計算；4;エネルギー法＋屋根ふき材等構造計算；
        /// 5;屋根ふき材等構造計算；6;屋根ふき材等構造計算／許容応力度設計；7;保有水平耐力計算ルート；8;保有水平耐力計算ルート
        /// </summary>
        public int 適用する構造計算書の種類 { get => Common.GetFieldInt(lines, 0, 0); set => SetField(lines, 0, 0, value, nameof(適用する構造計算書の種類)); }
        /// <summary>
        /// 告示第593号_鉄骨造における適用関係
        /// 0:上記以外；1;他プログラム；2;告示第593号；
        /// </summary>
        public int 告示第593号_鉄骨造における適用関係 { get => Common.GetFieldInt(lines, 0, 1); set => SetField(lines, 0, 1, value, nameof(告示第593号_鉄骨造における適用関係)); }
        /// <summary>
        /// 告告示第593号_混構造
        /// 0:上記以外；1;告示第１２６号第２号イ、第３号イを満たす；2;告示第１２６号第２号ロを満たす；3;告示第１２６号を満たしていない；
        /// </summary>
        public int 告告示第593号_混構造 { get => Common.GetFieldInt(lines, 0, 2); set => SetField(lines, 0, 2, value, nameof(告告示第593号_混構造)); }
        /// <summary>
        /// 特別な調査又は研究の結果等説明書
        /// 0;ルート３の読み替え規定による；1;ルート３による；
        /// </summary>
        public int 特別な調査又は研究の結果等説明書 { get => Common.GetFieldInt(lines, 1, 0); set => SetField(lines, 1, 0, value, nameof(特別な調査又は研究の結果等説明書)); }
        /// <summary>
        /// 土圧に対する考慮
        /// 0:上記以外；1;計算書で考慮しない理由が記載されている；
        /// </summary>
        public int 土圧に対する考慮 { get => Common.GetFieldInt(lines, 1, 1); set => SetField(lines, 1, 1, value, nameof(土圧に対する考慮)); }
        /// <summary>
        /// 水圧に対する考慮
        /// 0:上記以外；1;計算書で考慮しない理由が記載されている；
        /// </summary>
        public int 水圧に対する考慮 { get => Common.GetFieldInt(lines, 1, 2); set => SetField(lines, 1, 2, value, nameof(水圧に対する考慮)); }
        /// <summary>
        /// その他考慮すべき荷重外力に対する考慮
        /// 0:上記以外；1;計算書で考慮しない理由が記載されている；
        /// </summary>
        public int その他考慮すべき荷重_外力に対する考慮 { get => Common.GetFieldInt(lines, 1, 3); set => SetField(lines, 1, 3, value, nameof(その他考慮すべき荷重_外力に対する考慮)); }
        /// <summary>
        /// 基礎ぐい等の検討
        /// 0:上記以外；1;基礎ぐい等の検討が行われていない；
        /// </summary>
        public int 基礎ぐい等の検討 { get => Common.GetFieldInt(lines, 1, 4); set => SetField(lines, 1, 4, value, nameof(基礎ぐい等の検討)); }

        public override IEnumerable<string> Serialize()
        {
            yield return ":" + Name;
            // Lines are emitted in stored order, including values set through the properties, so
            // rows 0 and 1 keep their positions.
            foreach (string line in lines)
            {
                yield return line;
            }
        }
        public override bool Deserialize(List<string> lines)
        {
            // The result of the base call is not checked; this always reports success, and the
            // properties read rows 0 and 1 afterwards.
            base.Deserialize(lines);
            return true;
        }

        public static SecGENERAL20 Read(JDTFile jdtFile, JDTFile.SectionRaw section)
        {
            SecGENERAL20 sec = new SecGENERAL20(jdtFile);
            // A null section yields an object with nothing deserialized.
            if (section != null)
                sec.Deserialize(section.strLines);
            return sec;
        }
        /// <returns>同じsectionに書き込めればtrue</returns>
        public bool Write(JDTFile.SectionRaw section)
        {
            // Returns false without touching anything when there is no section to write into.
            if (section == null)
                return false;
            // Serialize is enumerated twice: the first element, colon included, becomes the
            // section name and the rest replace strLines.
            section.SectionName = Serialize().First();
            section.strLines = Serialize().Skip(1).ToList();
            return true;
        }
    }

}
