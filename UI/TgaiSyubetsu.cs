/*
 * Integer codes kept as enums inside static classes: the kinds of the wall-quantity floor outline,
 * and the number of the first floor.
 */
namespace UI
{
    /// <summary>
    /// 壁量床外周（TGAISYUU）の種別の値（SecTGAISYUU.Item.種別）
    /// 0:床面, 1:吹抜け（点線で描く）, 2:ロフト（ロフト高を持つ）
    /// </summary>
    public static class TgaiSyubetsu
    {
        public enum TgaiSyubetsu_Type
        {
            FLOOR = 0,
            FUKINUKE = 1,
            LOFT = 2,
        }
    }

    /// <summary>
    /// 階の番号（FloorDef.No）
    /// </summary>
    public static class Floor
    {
        public enum Floor_Def
        {
            General1F = 1,
        }
    }
}
