using GARROLIN.YousoUI;

namespace UI
{
    /// <summary>
    /// 梁型: the 梁種別 codes (SecHARI.Item.梁種別) that the beam checks of UC階選択 compare with.
    /// 大梁 and 小梁 are the JDT kinds HARI and KOBARI. The X Y 仕口 kinds have their butt end (小口)
    /// on another beam; SecHARI.Item stores the 金物番号 of that end as -2: the right end (Pos[1])
    /// for 0x14 and 0x110, the left end (Pos[0]) for 0x24 and 0x120. 壁梁小梁仕口 and 小梁壁梁仕口
    /// are carried at both ends.
    /// </summary>
    public enum HARI_GATA
    {
        大梁 = E梁種別_JDT.Kn_HARI,
        小梁 = E梁種別_JDT.Kn_KOBARI,
        壁梁 = E梁種別_JDT.Kn_HaneHARI,
        大梁壁梁仕口 = E梁種別_JDT.Kn_HaneHARI1,
        壁梁大梁仕口 = E梁種別_JDT.Kn_HaneHARI2,
        大梁小梁仕口 = E梁種別_JDT.Kn_kataHARI1,
        小梁大梁仕口 = E梁種別_JDT.Kn_kataHARI2,
        壁梁小梁仕口 = E梁種別_JDT.Kn_HaneHARI | E梁種別_JDT.Kn_KOBARI,
        小梁壁梁仕口 = E梁種別_JDT.Kn_kataHARI | E梁種別_JDT.Kn_KOBARI,
    }

    /// <summary>
    /// Floor number of the column sections (:HASHIRA1, :HASHIRA2 → SecHASHIRA.Floor), which is also
    /// FloorDef.No of 1階 and 2階.
    /// </summary>
    public enum HASHIRA_FLOOR
    {
        F1 = 1,
        F2 = 2,
    }
}
