/*
 * Bit-flag enums for beam kinds and for element attribute, axis, floor, element type and selection
 * fields. Apart from E梁種別_JDT, each uses ulong as its underlying type and pairs its flags with a
 * _MASK to extract its field and a _NOT to clear it. EBitYouso, EBitFloor, EBitAxis and EBitSelect
 * occupy disjoint bit ranges, so one value of each can be ORed into a single ulong without
 * collision; EBitAttr uses low bits that overlap them.
 */
using CG;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using GARROLIN.YousoUI;

namespace GARROLIN.YousoUI
{
    /// <summary>
    /// 梁種別
    /// </summary>
    public enum E梁種別_JDT
    {
        Kn_HARI = 1,
        Kn_KOBARI = 2,
        Kn_HaneHARI = 4,
        /// <summary>
        /// Kn_HaneHARI1 sets the same 16 bit as Kn_DUMMY, and Kn_HaneHARI2 the same 32 bit as
        /// Kn_Dodai, so a flag test for Kn_DUMMY also matches Kn_HaneHARI1.
        /// </summary>
        Kn_HaneHARI1 = 4 | 16,
        Kn_HaneHARI2 = 4 | 32,
        Kn_MARUTA = 8,
        Kn_DUMMY = 16,
        Kn_Dodai = 32,
        Kn_Beta = 64,
        Kn_kataHARI = 256,
        Kn_kataHARI1 = 256 | 16,
        Kn_kataHARI2 = 256 | 32,

        /// <summary>
        /// The combined members add no new bits, so the mask is 1|2|4|8|16|32|64|256 = 383 (0x17F).
        /// </summary>
        _Kn_MASK = Kn_HARI | Kn_KOBARI | Kn_HaneHARI | Kn_HaneHARI1 | Kn_HaneHARI2 | Kn_MARUTA | Kn_DUMMY | Kn_Dodai | Kn_Beta | Kn_kataHARI | Kn_kataHARI1 | Kn_kataHARI2,
    }

    /// <summary>
    /// 内部属性
    /// </summary>
    public enum EBitAttr : ulong
    {
        /// <summary>
        /// Values climb past 32 bits (the last, 0x40000000000, is bit 42), which is why the ulong
        /// base type is needed.
        /// </summary>
        HASHIRA_K = 0x00000001,
        HASHIRA_S = 0x00000002,
        HASHIRA_W = 0x00000004,
        HASHIRA_H1 = 0x00000008,
        HASHIRA_H2 = 0x00000010,
        HASHIRA_N = 0x00000020,
        TAIRYOKUKABE_S = 0x00000040,
        TAIRYOKUKABE_H = 0x00000080,
        HARI_K = 0x00000100,
        HARI_S = 0x00000200,
        HARI_W = 0x00000400,
        HARI_H = 0x00000800,
        HARI_基礎タイプ = 0x00001000,
        NEDADIRECTION_K = 0x00002000,
        NEDADIRECTION_S = 0x00004000,
        PNEDA_K = 0x00008000,
        PNEDA_S = 0x00010000,
        SHARI_S = 0x00020000,
        TSUKA_W = 0x00040000,
        BUZAIX布基礎_T = 0x00100000,      // 平らの布基礎と偏芯布基礎はどちらかなので、このビットも記録する。
        BUZAIX布基礎_基礎タイプ = 0x00200000,
        BUZAIX布基礎_地中基礎幅 = 0x00400000,
        BUZAIX布基礎_立上りh1 = 0x00800000,
        BUZAIX布基礎_立上りh2 = 0x01000000,
        BUZAIXべた基礎_T = 0x02000000,
        BUZAIXべた基礎_種別 = 0x04000000,
        BUZAIXべた基礎_スラブタイプ = 0x08000000,
        BUZAIXべた基礎_スラブ厚 = 0x10000000,
        BUZAIXべた基礎梁_基礎タイプ = 0x20000000,
        BUZAIXべた基礎梁_地中基礎幅 = 0x40000000,
        BUZAIXべた基礎梁_立上りh1 = 0x80000000,
        BUZAIXべた基礎梁_立上りh2 = 0x100000000,
        BUZAIX地中梁長期_T = 0x200000000,
        BUZAIX地中梁長期_梁成 = 0x400000000,
        BUZAIX地中梁長期_梁幅 = 0x800000000,
        BUZAIX地中梁長期_上部主筋 = 0x1000000000,
        BUZAIX地中梁長期_下部主筋 = 0x2000000000,
        BUZAIX地中梁短期_T = 0x4000000000,
        BUZAIX地中梁短期_梁成 = 0x8000000000,
        BUZAIX地中梁短期_梁幅 = 0x10000000000,
        BUZAIX地中梁短期_上部主筋 = 0x20000000000,
        BUZAIX地中梁短期_下部主筋 = 0x40000000000,

        _常時表示用予約 = 0x8000000000000000,

        /// <summary>
        /// Every bit except bit 63, so _NOT is exactly bit 63, the same value as _常時表示用予約.
        /// </summary>
        _MASK = 0x7FFFFFFF_FFFFFFFF,

        _NOT = ~_MASK,
    }

    /// <summary>
    /// AXIS 属性
    /// </summary>
    public enum EBitAxis : ulong
    {
        _NONE = 0x00000000_00000000,

        /// <summary>
        /// Axis flags are bits 58, 57 and 56, so _MASK is 0x07000000_00000000.
        /// </summary>
        AxisX = 0x04000000_00000000,
        AxisY = 0x02000000_00000000,
        AxisDiagonal = 0x01000000_00000000,

        _MASK = AxisX | AxisY | AxisDiagonal,
        _NOT = ~_MASK,
    }

    /// <summary>
    /// 階属性
    /// </summary>
    public enum EBitFloor : ulong
    {
        /// <summary>
        /// F1 to R3 are bits 24 to 31 and BASE is bit 32; _MASK spans bits 24 to 35, leaving bits
        /// 33 to 35 inside the field with no named floor.
        /// </summary>
        F1 = 0x00000000_01000000,
        F2 = 0x00000000_02000000,
        F3 = 0x00000000_04000000,
        F4 = 0x00000000_08000000,
        F5 = 0x00000000_10000000,
        R1 = 0x00000000_20000000,
        R2 = 0x00000000_40000000,
        R3 = 0x00000000_80000000,
        BASE = 0x00000001_00000000,

        _MASK = 0x0000000F_FF000000,
        _NOT = ~_MASK,
    }

    /// <summary>
    /// 種別属性
    /// </summary>
    public enum EBitYouso : ulong
    {
        TAIRYOKU_KABE = 0x00000001,
        KABE = 0x00000002,
        HASHIRA = 0x00000004,
        TSUKA = 0x00000008,
        HARI = 0x00000010,
        NEDA_DIRECTION = 0x00000020,
        PNEDA = 0x00000040,
        CHARI = 0x00000080,
        SHARI = 0x00000100,
        GAISYUU = 0x00000200,
        火打ち = 0x00000400,
        TGAISYUU = 0x00000800,
        ECCENTRICITY = 0x00001000,
        CENTER_RIGIDITY = 0x00002000,
        BACKFIGURE = 0x00004000,
        BUZAIX布基礎 = 0x00008000,
        BUZAIX偏芯布基礎 = 0x00010000,
        BUZAIXべた基礎 = 0x00020000,
        BUZAIXべた基礎梁 = 0x00040000,
        BUZAIX地中梁長期 = 0x00080000,
        BUZAIX地中梁短期 = 0x00100000,
        SUNPOSEN = 0x00200000,

        /// <summary>
        /// Covers bits 0 to 23; SUNPOSEN at bit 21 is the highest named type, and the range stays
        /// below EBitFloor's bit 24.
        /// </summary>
        _MASK = 0x00FFFFFF,
        _NOT = ~_MASK,

    }

    public enum EBitSelect : ulong
    {
        /// <summary>
        /// Selection states are bits 60 to 62; _MASK covers the whole top nibble including bit 63,
        /// while _ALL holds only the three named bits.
        /// </summary>
        NORMAL = 0x10000000_00000000,
        SELECTED = 0x20000000_00000000,
        SELECTING = 0x40000000_00000000,

        /// <summary>
        /// Lets one test match either state: (v &amp; SELECTED_SELECTING) != 0.
        /// </summary>
        SELECTED_SELECTING = SELECTED | SELECTING,

        _ALL = NORMAL | SELECTED | SELECTING,

        _MASK = 0xF0000000_00000000,
        _NOT = ~_MASK,
    }
}
