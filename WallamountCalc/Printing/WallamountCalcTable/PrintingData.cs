/*
 * Holds one floor and direction's wall-quantity figures for a printed table and derives the checks
 * from them. Callers fill in the stored inputs: areas, factors and, per zone, rows of wall
 * magnification and length. Every result is a getter recomputed on each read. Row wall amounts
 * feed each zone's fill rate and the floor's existing total. Zone floor areas, factors and the
 * projected area give the required amount, which the judgement compares with that existing total,
 * while the fill rates of Zone[0] and Zone[2] drive the wall-position checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace WallamountCalc.Printing.WallamountCalcTable
{
    /// <summary>
    /// Starts with three zones, each holding three calculation rows.
    /// </summary>
    public class PrintingData
    {
        /// <summary>
        /// 階数
        /// </summary>
        public int FloorNumber { get; set; }

        /// <summary>
        /// 方向 X:0, Y:1
        /// </summary>
        public int Direction { get; set; }

        /// <summary>
        /// 両側の充足率がともに 1 を超える
        /// </summary>
        public bool WallPositionJudgeFillRate
        {
            get
            {
                // Only the first and third zones take part in the position checks; Zone[1] is
                // ignored here.
                return Zone[0].FillRate > 1 && Zone[2].FillRate > 1;
            }
        }

        /// <summary>
        /// 充足率のうち低い値を大きい値で割った率
        /// </summary>
        public double WallRatio
        {
            get
            {
                double[] fillRates = { Zone[0].FillRate, Zone[2].FillRate };
                // The ratio is truncated to two decimals, so fill rates 0.8 and 1.7 give 0.8 / 1.7
                // = 0.4705…, times 100 is 47.05…, truncated to 47, giving 0.47.
                return Math.Truncate(fillRates.Min() / fillRates.Max() * 100) * 0.01;
            }
        }

        /// <summary>
        /// 低い値を大きい値で割った数値で評価
        /// </summary>
        public bool WallPositionJudgeWallRatio
        {
            get
            {
                // Passes when both sides exceed 1 even if their ratio is low, so 1.2 and 3.0
                // (ratio 0.4) still pass.
                return WallPositionJudgeFillRate || WallRatio >= 0.5;
            }
        }

        /// <summary>
        /// 面積
        /// </summary>
        public double ProjectedArea { get; set; }

        /// <summary>
        /// 面積の係数
        /// </summary>
        public double WeightingFactorProjectedArea { get; set; }

        /// <summary>
        /// 風圧時の壁量
        /// </summary>
        public double WindRequiredWallamount
        {
            // Kept unrounded, unlike the seismic figures, which are rounded up to two decimals.
            get { return ProjectedArea * WeightingFactorProjectedArea; }
        }

        /// <summary>
        /// 地震力による必要壁量
        /// </summary>
        public double RequiredWallamount
        {
            get
            {
                // Sums the floor area of all three zones, rounds it up to two decimals and
                // multiplies by the largest zone factor rather than each zone's own factor: areas
                // 10.004, 20 and 5 make 35.004, which rounds to 35.01; with a largest factor of
                // 0.29 this gives 10.1529.
                double wallamountByZone = Math.Ceiling(Zone.Sum(zone => zone.FloorArea) * 100) * 0.01 *
                    Zone.Max(zone => zone.WeightingFactorFloorArea);
                // The required amount is the larger of the seismic and wind values; on a tie the
                // wind value is returned, which is the same number.
                if (wallamountByZone > WindRequiredWallamount)
                {
                    return wallamountByZone;
                }
                return WindRequiredWallamount;
            }
        }

        /// <summary>
        /// 既存壁量
        /// </summary>
        public double ExistingWallamount
        {
            // Counts every row of every zone, including rows flagged with SemiBaringWallFlg 1,
            // which FillRate leaves out; rows whose amount is null add 0.
            get { return Zone.Sum(zone => zone.ExistingWallamountCaluc.Sum(calc => calc.ExistingWallamount ?? 0)); }
        }

        /// <summary>
        /// 必要壁量と既存壁量の判定
        /// </summary>
        public bool Jugement
        {
            // The comparison is inclusive, so an existing amount exactly equal to the requirement
            // passes.
            get { return ExistingWallamount >= RequiredWallamount; }
        }


        /// <summary>
        /// ゾーン間情報
        /// </summary>
        public ZoneInfo[] Zone = { new ZoneInfo(), new ZoneInfo(), new ZoneInfo() };

        /// <summary>
        /// ゾーン間情報
        /// </summary>
        public class ZoneInfo
        {
            /// <summary>
            /// ゾーンタイプ（前、後、左、右）
            /// </summary>
            public int ZoneType { get; set; }

            /// <summary>
            /// ゾーン名
            /// </summary>
            public string ZoneName { get; set; }

            /// <summary>
            /// 開始辺
            /// </summary>
            public string StreetFrom { get; set; }

            /// <summary>
            /// 終了辺
            /// </summary>
            public string StreetTo { get; set; }

            /// <summary>
            /// 負担床面積
            /// </summary>
            public double FloorArea { get; set; }

            /// <summary>
            /// 面積の係数
            /// </summary>
            public double WeightingFactorFloorArea { get; set; }

            /// <summary>
            /// 地震力に対する必要壁量
            /// </summary>
            public double SeismicForceRequiredWallamount
            {
                // Rounds up to two decimals: 12.3 × 0.33 = 4.059, times 100 is 405.9, rounded up
                // to 406, giving 4.06.
                get
                {
                    //小数点第三位切り上げ
                    return Math.Ceiling(FloorArea * WeightingFactorFloorArea * 100) * 0.01;
                }
            }

            /// <summary>
            /// 充足率
            /// </summary>
            public double FillRate
            {
                // Rows flagged 1 contribute nothing and null rows count as 0. The sum is divided
                // by this zone's own requirement and truncated to two decimals, so 3.5 against
                // 4.06 gives 0.862…, which becomes 0.86.
                get
                {
                    // 小数点第三位切捨て
                    return
                        Math.Truncate(
                            ExistingWallamountCaluc.Sum(calc => (calc.SemiBaringWallFlg == 1 ? 0 : (calc.ExistingWallamount ?? 0)))
                           / SeismicForceRequiredWallamount * 100) * 0.01;
                }
            }

            /// <summary>
            /// 既存壁量計算一覧
            /// </summary>
            public ExistingWallamountCalucInfo[] ExistingWallamountCaluc { get; set; } = { new ExistingWallamountCalucInfo(), new ExistingWallamountCalucInfo(), new ExistingWallamountCalucInfo() };

            /// <summary>
            /// 既存壁量計算
            /// </summary>
            public class ExistingWallamountCalucInfo
            {
                /// <summary>
                /// 非耐力壁か
                /// </summary>
                public int SemiBaringWallFlg { get; set; }

                /// <summary>
                /// 耐力壁種
                /// </summary>
                public string BaringWallType { get; set; }

                /// <summary>
                /// 壁倍率
                /// </summary>
                public double? WallMagnification { get; set; }

                /// <summary>
                /// 低減フラグ
                /// </summary>
                public bool WallMultiplierReductionFlg { get; set; }

                /// <summary>
                /// 壁倍率減分
                /// </summary>
                public bool WallMagnificationDecrement { get; set; }

                /// <summary>
                /// 実長
                /// </summary>
                public double? RealLength { get; set; }

                /// <summary>
                /// 壁方向
                /// </summary>
                public int WallDirection { get; set; }

                /// <summary>
                /// 角度
                /// </summary>
                public int Deg { get; set; } = 180;

                /// <summary>
                /// 既存壁量
                /// </summary>
                public double? ExistingWallamount
                {
                    get
                    {
                        // Yields null unless both magnification and length are set, so an unfilled
                        // row stays distinguishable; the sums treat it as 0.
                        if (WallMagnification != null && RealLength != null)
                        {
                            // Neither WallMultiplierReductionFlg nor WallMagnificationDecrement
                            // affects this product.
                            return WallMagnification.GetValueOrDefault() *
                                   RealLength.GetValueOrDefault();
                        }
                        else
                        {
                            return null;
                        }
                    }
                }
            }
        }
    }
}
