/*
 * Picks the floor-area weighting factor used for the centre of gravity from dtWallamountBaseInput.
 * Floor 2 gets the 2F factor and any other floor the 1F factor. A single-storey part of a building
 * with more than one floor has the 1F factor scaled by the single-storey-to-1F seismic requirement
 * ratio, e.g. 1.2 × 16/24 = 0.8.
 */
namespace WallamountCalc
{
    public partial class DtFloorArea
    {
        /// <summary>
        /// 重心算定用の床面積加重係数
        /// 2階建ての1階のうち平屋部分は、1階の係数に平屋と1階の必要壁量（地震力）の比を掛ける
        /// </summary>
        /// <param name="floor">1:1階 2:2階</param>
        /// <param name="singleStory">2階建ての1階のうち平屋部分</param>
        private double GetWeightingFactor(int floor, bool singleStory)
        {
            if (floor == 2)
                return dtWallamountBaseInput.WeightingFactor_2F;
            // 平屋部分の係数（必要壁量の比を掛ける）は推測
            if (singleStory && dtWallamountBaseInput.FloorNumber > 1)
                return dtWallamountBaseInput.WeightingFactor_1F
                    * WCMath.Infinity2Zero(dtWallamountBaseInput.SeismicForceRequiredWallamount_SingleStory / dtWallamountBaseInput.SeismicForceRequiredWallamount_1F);
            return dtWallamountBaseInput.WeightingFactor_1F;
        }
    }
}
