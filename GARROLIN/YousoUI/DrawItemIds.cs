namespace GARROLIN.YousoUI
{
    /// <summary>
    /// IDs of the two child segments of a 2-point element's figure: the member and its labels.
    /// </summary>
    public enum EDrawItemSegment
    {
        MEMBER = 1,
        TEXT = 2,
    }

    /// <summary>
    /// IDs of the post's (束) symbol segment and its load-label segment.
    /// </summary>
    public enum EIDSeg
    {
        Symbol = 1,
        Weight = 2,
    }

    /// <summary>
    /// Text-mask bits of the column labels; they are the column bits of EBitAttr
    /// (the joint label uses HASHIRA_H2 = 16 and the N label HASHIRA_N = 32 directly).
    /// </summary>
    public enum EBitTagFig : ulong
    {
        柱記号と番号 = EBitAttr.HASHIRA_K,
        柱寸法 = EBitAttr.HASHIRA_S,
        柱荷重 = EBitAttr.HASHIRA_W,
        柱情報 = EBitAttr.HASHIRA_H1,
    }

    /// <summary>
    /// FloorDef.No of the floors (see Common.floorsDefInit): KAI1..KAI4 are the floor levels
    /// 1階床..4階床 (No 0..3), KK1..KK3 the attic floors (小屋, No 11..13), PH the penthouse.
    /// </summary>
    public enum FloorDefNo
    {
        KAI1 = 0,
        KAI2 = 1,
        KAI3 = 2,
        KAI4 = 3,
        KK1 = 11,
        KK2 = 12,
        KK3 = 13,
        PH = 999,
    }
}
