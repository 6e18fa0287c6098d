/*
 * Holds the pillars of the first and second floors and works out how many second-floor pillars
 * stand on a first-floor pillar. Pillar identity is by position: PillarInfo overrides Equals and
 * GetHashCode so that LINQ Intersect and Except match pillars of the two floors that share a
 * Position. Reading BeneathRate can first insert first-floor pillars under second-floor through
 * pillars, so it changes Pillar_1F.
 */
using CG;
using jalronix;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallamountCalc
{
    public class DtPillar
    {
        /// <summary>
        /// Neither list has an initializer; both must be assigned before BeneathRate is read, or
        /// its List and LINQ calls throw.
        /// </summary>
        public List<PillarInfo> Pillar_1F { get; set; }
        public List<PillarInfo> Pillar_2F { get; set; }

        public bool AddThroughPillar { get; set; } = true;

        /// <summary>
        /// 判断材の接合部の短期許容せん断力計算用の引抜耐力倍率算定
        /// 自動判断材が1Fに含まれていない場合
        /// 仮に自動判断材を挿入する
        /// （貫通柱のみ対象）
        /// </summary>

        public (double _100Per_rate, List<V2D> wrap, List<V2D> no_wrap1F, List<V2D> no_wrap2F) BeneathRate
        {
            get
            {
                // Runs before the counting so that inserted pillars are counted as wrapped. The
                // check against Pillar_1F keeps repeated reads from adding the same position
                // twice. Each inserted pillar gets floor 1 and ThroughLv 0.
                if (AddThroughPillar)
                {
                    foreach (var item in Pillar_2F.FindAll(val => val.ThroughLv > 0))
                    {
                        // Intersecting a one-item list is empty exactly when no first-floor pillar
                        // is equal to this one under PillarInfo.Equals, that is, shares its
                        // Position.
                        if (new List<PillarInfo>() { item }.Intersect(Pillar_1F).Count() == 0)
                        {
                            Pillar_1F.Add(new PillarInfo(1, item.Position, 0));
                        }
                    }
                }

                var wrap = new List<V2D>();
                // Intersect and Except return distinct elements, so pillars repeated at one
                // position on the same floor appear once in these lists.
                foreach (var item in Pillar_2F.Intersect(Pillar_1F))
                {
                    wrap.Add(item.Position);
                }

                var no_wrap1F = new List<V2D>();
                foreach (var item in Pillar_1F.Except(Pillar_2F))
                {
                    no_wrap1F.Add(item.Position);
                }

                var no_wrap2F = new List<V2D>();
                foreach (var item in Pillar_2F.Except(Pillar_1F))
                {
                    no_wrap2F.Add(item.Position);
                }

                // Percentage of second-floor pillars that have a first-floor pillar at the same
                // position: 3 matches out of 4 second-floor pillars gives 3 / 4 × 100 = 75. The
                // zero check returns 0 when nothing matches, which includes an empty Pillar_2F and
                // so avoids 0 / 0. The denominator counts duplicate positions, while the numerator
                // does not.
                return (
                    Pillar_2F.Intersect(Pillar_1F).Count() == 0 ? 0 : Convert.ToDouble(Pillar_2F.Intersect(Pillar_1F).Count()) / Pillar_2F.Count * 100,
                    wrap, no_wrap1F, no_wrap2F);
            }
        }

        public class PillarInfo
        {
            internal _NValueInfo NValueInfo { get; set; } = new _NValueInfo();

            public PillarInfo(int FloorNumber, V2D Position, int ThroughLv)
            {
                this.FloorNumber = FloorNumber;
                this.Position = Position;
                this.ThroughLv = ThroughLv;
            }

            /// <summary>
            /// 階数
            /// </summary>
            public int FloorNumber { get; set; }

            /// <summary>
            /// 座標
            /// </summary>
            public V2D Position { get; set; }

            /// <summary>
            /// 上階に対して通し柱の階数
            /// </summary>
            internal int ThroughLv { get; set; }

            /// <summary>
            /// Two pillars are equal when their Positions compare equal with ==, ignoring
            /// FloorNumber and ThroughLv; this lets pillars on different floors match. A non-null
            /// argument that is not a PillarInfo makes the cast throw InvalidCastException.
            /// </summary>
            public override bool Equals(object obj)
            {
                // Check for null values.
                if (obj == null)
                {
                    return false;
                }

                // Reference を比較
                if (obj == this)
                {
                    return true;
                }

                // Reference先を比較
                if (((PillarInfo)obj).Position == Position)
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// ハッシュコードを作成
            /// </summary>
            public override int GetHashCode()
            {
                // Averages the hash codes of Position.x and Position.y with integer division, so
                // pillars with equal coordinates hash alike, as Intersect and Except require of
                // equal items.
                return (Position.x.GetHashCode() + Position.y.GetHashCode()) / 2;
            }

            /// <summary>
            /// Every N-value data slot is created up front, while the connection pillars and points
            /// start null.
            /// </summary>
            public class _NValueInfo
            {
                public _NValueData NValueData_X { get; set; } = new _NValueData();
                public _NValueData NValueData_X_Axis { get; set; } = new _NValueData();
                public _NValueData NValueData_Y { get; set; } = new _NValueData();
                public _NValueData NValueData_Y_Axis { get; set; } = new _NValueData();

                public _NValueData NValueData_U { get; set; } = new _NValueData();
                public _NValueData NValueData_D { get; set; } = new _NValueData();

                public bool CornerPillar { get; set; }

                /// <summary>
                ///  0 : none_corner
                /// -1 : left
                ///  1 : rihgt
                /// </summary>
                public int Location { get; set; } = 0;

                /// <summary>
                /// 階高さ 1階
                /// z座標の差
                /// 基礎上端～1階の床上
                /// </summary>
                public double FloorHeigth_1F { get; set; } = 0;

                /// <summary>
                /// 階高さ 2階
                /// z座標の差
                /// 1階の床上～2階の床上
                /// </summary>
                public double FloorHeigth_2F { get; set; } = 0;

                public PillarInfo ConnectPiller { get; set; }

                public PillarInfo ConnectPiller_Axis { get; set; }

                public V2D? ConnectPoint { get; set; }

                public V2D? ConnectPoint_Axis { get; set; }
            }

            /// <summary>
            /// Differs from NValueCalc_.NValueData: here Difference and NValue start null, NValue
            /// and PullNValue are properties, and NValueCalc keeps the formula text.
            /// </summary>
            public class _NValueData
            {
                /// <summary>
                /// y軸上の値 (柱のみ使用)
                /// </summary>
                public double? Difference { get; set; }
                /// <summary>
                /// 補正値
                /// </summary>
                public double CorrectionValue { get; set; }
                /// <summary>
                /// 材料に応じた係数
                /// </summary>
                public double MaterialCoefficient { get; set; }

                public double? Difference2 { get; set; }

                public double? CorrectionValue2 { get; set; }

                public double? MaterialCoefficient2 { get; set; }
                /// <summary>
                /// 鉛直荷重による値
                /// </summary>
                public double VerticalWeight { get; set; }

                /// <summary>
                /// N=
                /// </summary>
                public double? NValue { get; set; }
                /// <summary>
                /// N= 計算式
                /// </summary>
                public string NValueCalc { get; set; }
                /// <summary>
                /// 引抜力
                /// </summary>
                public double? PullNValue { get; set; }
            }
        }
    }
}
