/*
 * Holds the results of a two-story wall-amount check, each kept separately for the X and Y
 * directions of the 1st and 2nd floors. The checks are required versus existing wall amount,
 * semi-wall ratio, quarter balance, eccentricity, beneath rates and N values. DtCalcWallamount
 * owns one group object per check. Each group carries an IsCalculated flag and four per-floor,
 * per-direction info objects whose result setters are mostly internal, so mainly code in this
 * assembly fills them. The few values derived here, such as the governing required wall amount,
 * quarter-balance totals and eccentricity circle radii, are recomputed on every read from the
 * stored fields.
 */
using CG;
using jalronix;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallamountCalc
{
    public class DtCalcWallamount
    {
        #region Data

        public bool CalcStats { get; set; } = true;

        /// <summary>
        /// Starts empty rather than null, so it can be read or appended to without a null check.
        /// </summary>
        public string Message { get; set; } = string.Empty;

        /// <summary>
        /// Every group is created up front, so readers never meet a null group; the group's
        /// IsCalculated flag, not a null check, tells whether its numbers have been filled.
        /// </summary>
        public WallamountCalculation_ WallamountCalculation { get; internal set; } = new WallamountCalculation_();
        public SemiWallamountCalculation_ SemiWallamountCalculation { get; internal set; } = new SemiWallamountCalculation_();
        public QuarterBalance_ QuarterBalance { get; internal set; } = new QuarterBalance_();
        public Eccentricity_ Eccentricity { get; internal set; } = new Eccentricity_();
        public BeneathRate_ BeneathRate { get; internal set; } = new BeneathRate_();
        public NValueCalc_ NValueCalc { get; internal set; } = new NValueCalc_();

        /// <summary>
        /// The seismic and wind requirements are stored separately and internally, and callers see
        /// only the governing one through RequiredWallamount, the larger of the two: seismic 29 and
        /// wind 35 gives 35.
        /// </summary>
        public class WallamountCalculationInfo
        {
            /// <summary>
            /// 地震力による必要壁量[㎝/㎡]
            /// </summary>
            public double Required_SeismicForce { get; internal set; }
            /// <summary>
            /// 地震力[kN]
            /// </summary>
            public double SeismicForce { get; internal set; }
            /// <summary>
            /// 風圧力[N/㎡]
            /// </summary>
            public double WindPressure { get; internal set; }
            /// <summary>
            /// 地震力による必要壁量[㎝/㎡] - (0.55倍又は0.75倍を考慮する前)
            /// </summary>
            internal double RequiredWallamount_SeismicForce { get; set; }
            /// <summary>
            /// 見付面積[㎡]
            /// </summary>
            internal double ProjectedArea { get; set; }
            /// <summary>
            /// 風圧力の倍率
            /// </summary>
            internal double MultiplicationFactor_WindPressure { get; set; }
            /// <summary>
            /// 風圧力による必要壁量[㎝/m]
            /// </summary>
            internal double RequiredWallamount_WindPressure { get; set; }
            /// <summary>
            /// 必要壁量[cm/㎡]
            /// </summary>
            public double RequiredWallamount => Math.Max(RequiredWallamount_SeismicForce, RequiredWallamount_WindPressure);
            /// <summary>
            /// 存在壁量[cm/㎡]
            /// </summary>
            public double ExistingWallamount { get; internal set; }
            /// <summary>
            /// Starts false, so an info object that has not been evaluated reads as not passing.
            /// </summary>
            public bool Judgment { get; internal set; } = false;
        }
        /// <summary>
        /// WallRatio is a stored value; nothing in this type recomputes it when RequiredWallamount
        /// or ExistingSemiWallamount change.
        /// </summary>
        public class SemiWallamountCalculationInfo
        {
            /// <summary>
            /// 存在壁量[cm/㎡]
            /// </summary>
            public double RequiredWallamount { get; internal set; }
            /// <summary>
            /// 存在準壁量[cm/㎡]
            /// </summary>
            public double ExistingSemiWallamount { get; internal set; }
            /// <summary>
            /// 存在準壁量/存在壁量
            /// </summary>
            public double WallRatio { get; internal set; }
            public bool Judgment { get; internal set; } = false;
        }
        /// <summary>
        /// Each per-side quantity is a two-element array. The non-single-story and single-story
        /// parts are stored separately and summed by the read-only ExistingWallamount and FloorArea
        /// properties, which build a new array on each read, so writing into an element they return
        /// changes nothing stored. FloorArea also multiplies by 10: non-single-story {3, 4} with
        /// single-story {1, 0} gives {40, 40}. SoftGroundPremium starts at {1, 1}, so multiplying
        /// by it is neutral until it is set.
        /// </summary>
        public class QuarterBalanceInfo
        {
            /// <summary>
            /// 存在壁量[kN]
            /// 通し(平屋建て以外のものをいう)
            /// </summary>
            internal double[] ExistingWallamount_NonSingleStory { get; set; } = new double[2];
            /// <summary>
            /// 必要壁量[kN]
            /// 地震力
            /// </summary>
            internal double[] RequiredWallamount_SeismicForce { get; set; } = new double[2];
            /// <summary>
            /// 軟弱地盤の割増し(地震力)(2階部分では1.0とする)
            /// </summary>
            internal double[] SoftGroundPremium { get; set; } = new double[] { 1, 1 };
            /// <summary>
            /// 存在壁量[kN]
            /// 平屋
            /// </summary>
            internal double[] ExistingWallamount_SingleStory { get; set; } = new double[2];
            /// <summary>
            /// 存在壁量[kN]
            /// </summary>
            public double[] ExistingWallamount => new double[] { ExistingWallamount_NonSingleStory[0] + ExistingWallamount_SingleStory[0], ExistingWallamount_NonSingleStory[1] + ExistingWallamount_SingleStory[1] };
            /// <summary>
            /// 階の床面積+階の床面積-y[㎡]
            /// </summary>
            internal double[] FloorArea_NonSingleStory { get; set; } = new double[2];
            /// <summary>
            /// 階の床面積+階の床面積-y[㎡]
            /// </summary>
            internal double[] FloorArea_SingleStory { get; set; } = new double[2];
            /// <summary>
            /// 階の床面積+階の床面積-y[㎡]
            /// </summary>
            public double[] FloorArea => new double[] { (FloorArea_NonSingleStory[0] + FloorArea_SingleStory[0]) * 10, (FloorArea_NonSingleStory[1] + FloorArea_SingleStory[1]) * 10 };
            /// <summary>
            /// 必要壁量[kN]
            /// </summary>
            public double[] RequiredWallamount { get; internal set; } = new double[2];
            /// <summary>
            /// 必要壁量[kN]
            /// 平屋
            /// </summary>
            internal double[] RequiredWallamount_SingleStory { get; set; } = new double[2];
            /// <summary>
            /// 充足率[cm/㎡]
            /// </summary>
            public double[] FillRate { get; internal set; } = new double[2];
            /// <summary>
            /// 存在壁量/必要壁量
            /// &gt;= WallParam.After05_CornerReinforcement.LtRatio
            /// </summary>
            public double WallRatio { get; internal set; }
            /// <summary>
            /// Stored independently of WallRatio and FillRate; nothing in this type sets it from
            /// them.
            /// </summary>
            public bool Judgment { get; internal set; } = false;
        }
        /// <summary>
        /// CenterGravity and CenterRigidity each hold one coordinate;
        /// Eccentricity_.CircleDrawingInfo pairs the X-direction and Y-direction instances into
        /// points, and uses ExistingWallamount for its rigidity-center visibility test.
        /// </summary>
        public class EccentricityInfo
        {
            /// <summary>
            /// Wg
            /// </summary>
            internal double CenterGravity { get; set; }
            /// <summary>
            /// Wr
            /// </summary>
            internal double CenterRigidity { get; set; }
            /// <summary>
            /// Besides being a result, the larger of the X and Y values becomes the divisor of the
            /// circle radii in CircleDrawingInfo.
            /// </summary>
            public double Eccentricity { get; internal set; }
            /// <summary>
            /// 存在壁量[cm/㎡]
            /// </summary>
            internal double ExistingWallamount { get; set; }
            public bool Judgment { get; internal set; } = false;
        }
        public class BeneathRateInfo
        {
            public double BeneathRate { get; internal set; }
            public bool Judgment { get; internal set; } = false;
        }
        /// <summary>
        /// The three lists have no initializer, so they stay null until a calculation assigns them.
        /// </summary>
        public class BeneathRateSourcePillar
        {
            /// <summary>
            /// 通し柱
            /// </summary>
            public List<V2D> WrapList { get; internal set; }
            /// <summary>
            /// 1F通し柱以外
            /// </summary>
            public List<V2D> noWrapList1F { get; internal set; }
            /// <summary>
            /// 2F通し柱以外
            /// </summary>
            public List<V2D> noWrapList2F { get; internal set; }
        }
        /// <summary>
        /// Same split as BeneathRateSourcePillar but holding ZPP items; these lists also stay null
        /// until assigned.
        /// </summary>
        public class BeneathRateSourceWall
        {
            /// <summary>
            /// 通し柱
            /// </summary>
            public List<ZPP> WrapList { get; internal set; }
            /// <summary>
            /// 1F通し柱以外
            /// </summary>
            public List<ZPP> noWrapList1F { get; internal set; }
            /// <summary>
            /// 2F通し柱以外
            /// </summary>
            public List<ZPP> noWrapList2F { get; internal set; }
        }

        /// <summary>
        /// The four info objects are independent instances, one per floor and direction, created
        /// with the group.
        /// </summary>
        public class WallamountCalculation_
        {
            public bool IsCalculated { get; set; } = false;
            public WallamountCalculationInfo X_1F { get; internal set; } = new WallamountCalculationInfo();
            public WallamountCalculationInfo Y_1F { get; internal set; } = new WallamountCalculationInfo();
            public WallamountCalculationInfo X_2F { get; internal set; } = new WallamountCalculationInfo();
            public WallamountCalculationInfo Y_2F { get; internal set; } = new WallamountCalculationInfo();
        }
        public class SemiWallamountCalculation_
        {
            public bool IsCalculated { get; set; } = false;
            public SemiWallamountCalculationInfo X_1F { get; internal set; } = new SemiWallamountCalculationInfo();
            public SemiWallamountCalculationInfo Y_1F { get; internal set; } = new SemiWallamountCalculationInfo();
            public SemiWallamountCalculationInfo X_2F { get; internal set; } = new SemiWallamountCalculationInfo();
            public SemiWallamountCalculationInfo Y_2F { get; internal set; } = new SemiWallamountCalculationInfo();
        }
        public class QuarterBalance_
        {
            public bool IsCalculated { get; set; } = false;
            public QuarterBalanceInfo X_1F { get; internal set; } = new QuarterBalanceInfo();
            public QuarterBalanceInfo Y_1F { get; internal set; } = new QuarterBalanceInfo();
            public QuarterBalanceInfo X_2F { get; internal set; } = new QuarterBalanceInfo();
            public QuarterBalanceInfo Y_2F { get; internal set; } = new QuarterBalanceInfo();

            /// <summary>
            /// Four coordinate lists named q1 to q4, started empty so they can be filled with Add
            /// without first allocating them.
            /// </summary>
            public (List<XV2D> q1, List<XV2D> q2, List<XV2D> q3, List<XV2D> q4) QuarterFloorCoordinate_1F { get; set; } = (new List<XV2D>(), new List<XV2D>(), new List<XV2D>(), new List<XV2D>());
            /// <summary>
            /// Unlike the 1F tuple this one is nullable, so readers must check HasValue; it starts
            /// with a value holding four empty lists and becomes null only if something assigns
            /// null through the public setter.
            /// </summary>
            public (List<XV2D> q1, List<XV2D> q2, List<XV2D> q3, List<XV2D> q4)? QuarterFloorCoordinate_2F { get; set; } = (new List<XV2D>(), new List<XV2D>(), new List<XV2D>(), new List<XV2D>());

            public bool bVisible { get; internal set; } = true;
        }
        public class Eccentricity_
        {
            public bool IsCalculated { get; set; } = false;
            /// <summary>
            /// Circle_1F and Circle_2F build a new CircleDrawingInfo on every read, so each one
            /// wraps whichever X and Y info objects are current at that moment.
            /// </summary>
            public CircleDrawingInfo Circle_1F => new CircleDrawingInfo(X_1F, Y_1F);
            public CircleDrawingInfo Circle_2F => new CircleDrawingInfo(X_2F, Y_2F);
            /// <summary>
            /// These setters are public, unlike the info setters of the other groups, so callers
            /// outside the assembly can replace the info objects.
            /// </summary>
            public EccentricityInfo X_1F { get; set; } = new EccentricityInfo();
            public EccentricityInfo Y_1F { get; set; } = new EccentricityInfo();
            public EccentricityInfo X_2F { get; set; } = new EccentricityInfo();
            public EccentricityInfo Y_2F { get; set; } = new EccentricityInfo();

            public bool bVisible { get; internal set; } = true;

            /// <summary>
            /// Keeps references to the two info objects instead of copying their values, so every
            /// property reflects their fields at the time it is read.
            /// </summary>
            public class CircleDrawingInfo
            {
                /// <summary>
                /// The radius properties divide the G2.ppd value of the two centers by the larger
                /// of X.Eccentricity and Y.Eccentricity. With a G2.ppd value of 2.0 and
                /// eccentricities 0.3 and 0.4, Radius15 = 0.15 × 2.0 / 0.4 = 0.75 and Radius30 =
                /// 1.5. When both eccentricities are 0 the double division gives infinity, or NaN
                /// if the numerator is also 0.
                /// </summary>
                private EccentricityInfo X;
                private EccentricityInfo Y;

                /// <summary>
                /// Neither argument is checked; a null one only throws when a property that reads
                /// it is accessed.
                /// </summary>
                public CircleDrawingInfo(EccentricityInfo X, EccentricityInfo Y)
                {
                    this.X = X;
                    this.Y = Y;
                }

                /// <summary>
                /// 重心
                /// </summary>
                public V2D CenterGravity => new V2D(X.CenterGravity, Y.CenterGravity);
                /// <summary>
                /// 最大偏心率の 0.15 倍の半径
                /// </summary>
                public double Radius15 => 0.15 * G2.ppd(CenterGravity, CenterRigidity) / Math.Max(X.Eccentricity, Y.Eccentricity);
                /// <summary>
                /// 最大偏心率の 0.3 倍の半径
                /// </summary>
                public double Radius30 => 0.3 * G2.ppd(CenterGravity, CenterRigidity) / Math.Max(X.Eccentricity, Y.Eccentricity);
                /// <summary>
                /// 剛心
                /// </summary>
                public V2D CenterRigidity => new V2D(X.CenterRigidity, Y.CenterRigidity);
                /// <summary>
                /// 剛心を表示しても良いか
                /// x方向の存在壁量 > 0
                /// かつ
                /// y方向の存在壁量 > 0
                /// </summary>
                public bool IsViewableCenterRigidity => X.ExistingWallamount > 0 && Y.ExistingWallamount > 0;
            }
        }
        /// <summary>
        /// Pillar and Wall each pair a result with the source lists it was built from; the
        /// bearing-wall results have no source lists here.
        /// </summary>
        public class BeneathRate_
        {
            public bool IsCalculated { get; set; } = false;
            /// <summary>
            /// 通し柱
            /// </summary>
            public BeneathRateInfo Pillar { get; internal set; } = new BeneathRateInfo();
            /// <summary>
            /// need lv 3
            /// </summary>
            public BeneathRateSourcePillar PillarSource { get; internal set; } = new BeneathRateSourcePillar();
            /// <summary>
            /// 架構が出来ていなくても算出可能
            /// </summary>
            public BeneathRateInfo Wall { get; internal set; } = new BeneathRateInfo();
            /// <summary>
            /// 架構が出来ていなくても算出可能
            /// </summary>
            public BeneathRateSourceWall WallSource { get; internal set; } = new BeneathRateSourceWall();

            public BeneathRateInfo BearingWall_X { get; internal set; } = new BeneathRateInfo();
            public BeneathRateInfo BearingWall_Y { get; internal set; } = new BeneathRateInfo();

            public bool bVisible { get; internal set; } = true;
        }
        /// <summary>
        /// Per-floor lists of N-value results, started empty; each entry pairs X and Y data with a
        /// position and a corner flag.
        /// </summary>
        public class NValueCalc_
        {
            public List<NValueInfo> NValueInfo_1F { get; internal set; } = new List<NValueInfo>();
            public List<NValueInfo> NValueInfo_2F { get; internal set; } = new List<NValueInfo>();

            public bool IsCalculated { get; set; } = false;

            public class NValueInfo
            {
                /// <summary>
                /// Public fields with no initializer, so they are null until assigned.
                /// </summary>
                public NValueData NValueData_X;
                public NValueData NValueData_Y;
                public V2D Position { get; internal set; }
                public bool CornerPillar { get; set; }
            }
            /// <summary>
            /// Difference and NValue start at 0, while Difference2, CorrectionValue2,
            /// MaterialCoefficient2 and PullNValue start null; NValue and PullNValue are public
            /// fields rather than properties.
            /// </summary>
            public class NValueData
            {
                /// <summary>
                /// y軸上の値 (柱のみ使用)
                /// </summary>
                public double? Difference { get; set; } = 0;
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

                public double? NValue = 0;

                public double? PullNValue;
            }
        }
    }
    #endregion
}
