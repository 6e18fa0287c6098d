/*
 * Chooses the seismic required wall amount per floor area: the 2F value for floor 2, the
 * single-storey value for single-storey parts or one-floor buildings, and otherwise the 1F value.
 */
namespace WallamountCalc
{
    public abstract partial class Wallamount<T>
    {
        partial class SeismicForce
        {
            /// <summary>
            /// 地震力に対する単位床面積当たりの必要壁量（cm/㎡）
            /// 平屋建て、または2階建ての平屋部分は平屋の値、それ以外は階ごとの値
            /// </summary>
            /// <param name="floor">1:1階 2:2階</param>
            /// <param name="singleStory">2階建ての1階のうち平屋部分</param>
            internal double RequiredWallamount_SeismicForce(int floor, bool singleStory)
            {
                var input = wallamount.WallamountBaseInput;
                if (floor == 2)
                    return input.SeismicForceRequiredWallamount_2F;
                // floor is not checked, so any value but 2 (e.g. 3) falls through to the
                // single-storey or 1F value.
                if (singleStory || wallamount.FloorTotal <= 1)
                    return input.SeismicForceRequiredWallamount_SingleStory;
                return input.SeismicForceRequiredWallamount_1F;
            }
        }
    }
}
