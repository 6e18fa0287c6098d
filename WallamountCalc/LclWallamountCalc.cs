/*
 * Holds the input settings for a wall amount calculation and a static helper class of tolerances
 * and numeric routines. DtWallamountBaseInput is a settable data holder: a mode given at
 * construction, building heights, projected areas per floor and direction, required-amount
 * percentages, weighting factors and support-check limit rates. Four flag properties pass through
 * their stored value only when CalcMode is the automatic mode; otherwise their getters return a
 * fixed value that depends on CalcMode. WCMath supplies comparison tolerances, NaN and infinity
 * clean-up, reordering of a line's two endpoints, and rounding up.
 */
using System;

namespace WallamountCalc
{
    /// <summary>
    /// The constructor only requires the mode. NotUnderPillarMode and CalcMode default to 1, and
    /// SeismicForceRegionFactor defaults to 1. No setter checks its value, so zero or negative
    /// heights, areas or rates are stored as given.
    /// </summary>
    public class DtWallamountBaseInput
    {
        public WALLAMOUNT_CALCULATION_MODE Mode { get; set; }                       //計算モードを指定する
        public int NotUnderPillarMode { get; set; } = 1;
        public double SeismicForceRegionFactor { get; set; } = 1;                       // 地域係数
        /// <summary>
        /// The flag getters below compare this int with CALC_MODE members cast to int. Any value
        /// that matches neither the automatic nor an appraisal member falls through to each
        /// getter's last return.
        /// </summary>
        public int CalcMode { get; set; } = 1;
        public DtWallamountBaseInput(WALLAMOUNT_CALCULATION_MODE mode)
        {
            this.Mode = mode;
        }

        /// <summary>
        /// 階数(1=平家,2=2階建て)
        /// </summary>
        public int FloorNumber { get; set; }
        /// <summary>
        /// 使用するときのみ初期化する
        /// 芯長さ方式時の屋根荷重 屋根瓦 or 板葺き=2100 他=1300 評価流用は1500
        /// </summary>
        public int RoofWeight { get; set; }
        /// <summary>
        /// 壁量の風圧力(N/m2)
        /// </summary>
        public double Wallamount_WindPressure { get; set; }
        /// <summary>
        /// 地盤種別
        /// </summary>
        public int GroundType { get; set; }
        /// <summary>
        /// 最高高さ
        /// 単位は[m]
        /// </summary>
        public double MaxHeigth { get; set; }
        /// <summary>
        /// 1階部分の床の高さ
        /// </summary>
        public double FloorHeigth_1F { get; set; }
        /// <summary>
        /// 2階部分の床の高さ
        /// 軒の高さではないので注意
        /// </summary>
        public double FloorHeigth_2F { get; set; }
        /// <summary>
        /// 小屋裏部分のX方向投影面積
        /// 単位は㎡
        /// </summary>
        public double ProjectedArea_X_1F_UP { get; set; }
        /// <summary>
        /// 小屋裏部分のY方向投影面積
        /// 単位は㎡
        /// </summary>
        public double ProjectedArea_Y_1F_UP { get; set; }
        /// <summary>
        /// 2階小屋裏部分のX方向投影面積
        /// 単位は㎡
        /// </summary>
        public double ProjectedArea_X_2F_BM { get; set; }
        /// <summary>
        /// 2階小屋裏部分のY方向投影面積
        /// 単位は㎡
        /// </summary>
        public double ProjectedArea_Y_2F_BM { get; set; }
        /// <summary>
        /// 2階軸組部分のX方向投影面積
        /// 単位は㎡
        /// </summary>
        public double ProjectedArea_X_2F_UP { get; set; }
        /// <summary>
        /// 2階軸組部分のY方向投影面積
        /// 単位は㎡
        /// </summary>
        public double ProjectedArea_Y_2F_UP { get; set; }
        /// <summary>
        /// 屋根・天井部分のX方向投影面積
        /// 単位は㎡
        /// </summary>
        public double ProjectedArea_X_ROOF { get; set; }
        /// <summary>
        /// 屋根・天井部分のY方向投影面積
        /// 単位は㎡
        /// </summary>
        public double ProjectedArea_Y_ROOF { get; set; }
        /// <summary>
        /// 1階建の際の必要地震力に対する耐力壁の量
        /// 単位は%
        /// </summary>
        public double SeismicForceRequiredWallamount_SingleStory { get; set; }
        /// <summary>
        /// 2階建の際の下階の必要地震力に対する耐力壁の量
        /// 単位は%
        /// </summary>
        public double SeismicForceRequiredWallamount_1F { get; set; }
        /// <summary>
        /// 2階建の際の上階の必要地震力に対する耐力壁の量
        /// 単位は%
        /// </summary>
        public double SeismicForceRequiredWallamount_2F { get; set; }
        /// <summary>
        /// 2階の下部壁量の重み付け割合
        /// </summary>
        public double WeightingFactor_1F { get; set; }
        /// <summary>
        /// 2階の上部壁量の重み付け割合
        /// </summary>
        public double WeightingFactor_2F { get; set; }
        /// <summary>
        /// 一括伏せ図での束の支え判定限界割合
        /// </summary>
        public int PillerBeneathRateLimit { get; set; }
        /// <summary>
        /// 一括伏せ図での耐力要素の支え判定限界割合
        /// </summary>
        public int WallBeneathRateLimit { get; set; }
        /// <summary>
        /// 一括伏せ図での耐力壁の支え判定限界割合
        /// </summary>
        public int BearingWallBeneathRateLimit { get; set; }
        /// <summary>
        /// 新耐震評価法において梁の突出も考慮して壁量・必要壁量を計算するか否かの設定
        /// </summary>
        private bool CalcOverHang_ = false;
        /// <summary>
        /// Only the automatic mode returns the stored value. The core-length appraisal mode always
        /// returns false, and any other CalcMode returns true. The setter stores the value in every
        /// mode, but it is only seen while CalcMode is automatic.
        /// </summary>
        public bool CalcOverHang
        {
            get
            {
                if (this.CalcMode == (int)CALC_MODE.CALC_MODE_AUTOMATIC_CALC)
                {
                    return this.CalcOverHang_;
                }
                else if (this.CalcMode == (int)CALC_MODE.CALC_MODE_APPRAISAL_USING_CORE_LENGTH_METHOD)
                {
                    return false;
                }

                return true;
            }
            set
            {
                this.CalcOverHang_ = value;
            }
        }
        /// <summary>
        /// バルコニーの有無
        /// </summary>
        private bool CalcBalcony_ = false;

        /// <summary>
        /// Follows the same pattern as CalcOverHang: in automatic mode the stored flag is returned,
        /// in core-length appraisal mode false, and in any other mode true.
        /// </summary>
        public bool CalcBalcony
        {
            get
            {
                if (this.CalcMode == (int)CALC_MODE.CALC_MODE_AUTOMATIC_CALC)
                {
                    return this.CalcBalcony_;
                }
                else if (this.CalcMode == (int)CALC_MODE.CALC_MODE_APPRAISAL_USING_CORE_LENGTH_METHOD)
                {
                    return false;
                }

                return true;
            }
            set
            {
                this.CalcBalcony_ = value;
            }
        }

        /// <summary>
        /// 吹き抜け
        /// </summary>
        private bool CalcAtrium_ = true;
        /// <summary>
        /// Unlike the two flags above, outside automatic mode this returns true only in core-length
        /// appraisal mode and false for every other CalcMode. The stored value defaults to true.
        /// </summary>
        public bool CalcAtrium
        {
            get
            {
                if (this.CalcMode == (int)CALC_MODE.CALC_MODE_AUTOMATIC_CALC)
                {
                    return this.CalcAtrium_;
                }

                return this.CalcMode == (int)CALC_MODE.CALC_MODE_APPRAISAL_USING_CORE_LENGTH_METHOD;
            }
            set
            {
                this.CalcAtrium_ = value;
            }
        }
        /// <summary>
        /// 偏心率
        /// </summary>
        private bool CalcEccAtr_ = true;
        /// <summary>
        /// Outside automatic mode this is true for every CalcMode except the ply-method appraisal
        /// mode, where it is false.
        /// </summary>
        public bool CalcEccAtr
        {
            get
            {
                if (this.CalcMode == (int)CALC_MODE.CALC_MODE_AUTOMATIC_CALC)
                {
                    return this.CalcEccAtr_;
                }

                return this.CalcMode != (int)CALC_MODE.CALC_MODE_APPRAISAL_USING_PLY_METHOD;
            }
            set
            {
                this.CalcEccAtr_ = value;
            }
        }
        //部材記号を使うかどうかを表すフラグ
        public bool MaterialNameUsing { get; set; }
    }

    /// <summary>
    /// Gtol is compared against raw coordinate differences in ChangeRightDirectionLine. The unit
    /// comments mark Gtol in mm and Gtol2 in m, so callers must pick the one that matches their
    /// data.
    /// </summary>
    static class WCMath
    {
        public const double Gtol = 0.1;         //(mm)
        public const double Gtol2 = 0.01;       //(m)
        public const double Gtol3 = 0.0001;     // 浮動小数点誤差を考慮
        /// <summary>
        /// Only NaN is replaced; positive or negative infinity is returned unchanged. Infinity2Zero
        /// clears both.
        /// </summary>
        public static double NaN2Zero(double val)
        {
            if (double.IsNaN(val))
            {
                return (0.0);
            }
            return (val);
        }
        /// <summary>
        /// Maps NaN and both infinities to 0, so a division by zero upstream ends up as 0 rather
        /// than propagating.
        /// </summary>
        public static double Infinity2Zero(double val)
        {
            if (double.IsNaN(val))
            {
                return 0;
            }
            else if (double.IsInfinity(val))
            {
                return 0;
            }
            return val;
        }

        /// <summary>
        /// 線分の始点が図形ランタイムでX,Y座標が右上を原点として +になるように向きを変える
        /// </summary>
        /// <param name="point1">線分の始点</param>
        /// <param name="point2">線分の終点</param>
        public static void ChangeRightDirectionLine(ref CG.V2D point1, ref CG.V2D point2)
        {
            // x_WhichSide stays 0 unless both the x and y differences exceed Gtol. A line that is
            // horizontal or vertical within 0.1 is therefore never reordered. For example, (10,0)
            // to (0,0.05) keeps its order because |dy| = 0.05.
            int x_WhichSide = 0;
            CG.V2D vec = point2 - point1;
            // 指定した座標データが直線かどうか
            if (Math.Abs(vec.x) > WCMath.Gtol && Math.Abs(vec.y) > WCMath.Gtol)
            {
                // 指定した座標データは直線である

                // X座標が左側かどうか
                x_WhichSide = 1;      // 右側

                // A line qualifies for reordering only when it runs diagonally with a negative x
                // delta. For example, (10,0) to (0,5) gives a vector of (-10,5), so the points are
                // swapped.
                if (vec.x < 0)
                {
                    x_WhichSide = -1;      // 左側
                }
            }

            //X座標が左側の時入れ替え
            if (x_WhichSide == -1)
            {
                // Both parameters are ref, so the swap reassigns the caller's variables and
                // afterwards point1 has the smaller x.
                CG.V2D temp = point1;

                point1 = point2;
                point2 = temp;
            }
        }

        /// <summary>
        /// 切り上げ(最大で小数点第8位まで)
        /// </summary>
        /// <param name="val"></param>
        public static double RoundUp(double val)
        {
            // For a negative input the ceiling is applied to the absolute value and then negated,
            // so negatives round away from zero. For example, -2.3 becomes -3, where Math.Ceiling
            // alone would give -2.
            if (val < 0)
            {
                return -Math.Ceiling(Math.Truncate(Math.Abs(val) * 100000000) * 0.00000001);
            }
            else
            {
                // Truncating at 8 decimal places drops tiny floating-point excess before the
                // ceiling is taken. For example, 2.000000001 scales to 200000000.1, truncates to
                // 200000000, scales back to 2 and stays 2, while 2.3 rounds up to 3.
                return Math.Ceiling(Math.Truncate(val * 100000000) * 0.00000001);
            }
        }
    }
}
