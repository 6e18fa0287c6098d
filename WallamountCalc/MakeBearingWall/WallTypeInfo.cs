/*
 * Plain settable record pairing a wall type code with its magnification and name.
 */
namespace WallamountCalc.MakeBearingWall
{
    public class WallTypeInfo
    {
        // 壁種別
        public int WallType { get; set; }

        // 倍率
        public double Magnification { get; set; }

        // 名称
        public string Name { get; set; }
    }
}
