/*
 * Carries calculated check results as plain auto-properties with no logic: wall amounts, quarter
 * balance, centres of gravity and rigidity with eccentricity, column-base joint placement and semi
 * wall amounts, mostly split by floor (1F, 2F) and direction (X, Y). Each check pairs a Judgment
 * string with a _COL SolidColorBrush of the same floor and direction, and nothing here keeps the
 * two consistent, so the writer must set both. The properties raise no change notification, so a
 * WPF binding sees only the values present when it reads them. Unset doubles are 0, and unset
 * strings and brushes are null.
 */
using System.Windows.Controls;
using System.Windows.Media;

using GARROLIN.JDT;

namespace UI.Extended
{
    /// <summary>
    /// MainからInputへ渡す情報
    /// </summary>
    public class MainViewModel
    {
        /// <summary>
        /// Defaults to false; it is the only property here with an explicit initialiser.
        /// </summary>
        public bool CalcStats { get; set; } = false;

        #region 壁量・四分割法
        // 壁量計算
        public double WallamountCalculation_X_2F_SeismicForce
        {
            // The seismic values are four independent figures indexed by direction (X/Y) and floor
            // (2F/1F).
            get; set;
        }// 地震用_2階 X方向
        public double WallamountCalculation_Y_2F_SeismicForce
        {
            get; set;
        }// 地震用_2階 Y方向
        public double WallamountCalculation_X_1F_SeismicForce
        {
            get; set;
        }// 地震用_1階 X方向
        public double WallamountCalculation_Y_1F_SeismicForce
        {
            get; set;
        }// 地震用_1階 Y方向
        
        /// <summary>
        /// The wind values use the same four-way split as the seismic ones above; no property here
        /// combines seismic and wind into one figure.
        /// </summary>
        public double WallamountCalculation_X_2F_WindPressure
        {
            get; set;
        }// 風用_2階 X方向
        public double WallamountCalculation_Y_2F_WindPressure
        {
            get; set;
        }// 風用_2階 Y方向
        public double WallamountCalculation_X_1F_WindPressure
        {
            get; set;
        }// 風用_1階 X方向
        public double WallamountCalculation_Y_1F_WindPressure
        {
            get; set;
        }// 風用_1階 Y方向
        
        #region 必要壁量と判定
        /// <summary>
        /// Required amounts are stored, not derived from the seismic or wind values above; whoever
        /// fills this object must compute and assign them.
        /// </summary>
        public double WallamountCalculation_X_2F_RequiredWallAmount
        {
            get; set;
        }// 必要壁量_2階 X方向
        public double WallamountCalculation_Y_2F_RequiredWallAmount
        {
            get; set;
        }// 必要壁量_2階 Y方向
        public double WallamountCalculation_X_1F_RequiredWallAmount
        {
            get; set;
        }// 必要壁量_1階 X方向
        public double WallamountCalculation_Y_1F_RequiredWallAmount
        {
            get; set;
        }// 必要壁量_1階 Y方向

        /// <summary>
        /// Existing amounts are stored figures as well; no comparison with the required amounts is
        /// made here, and only its outcome is kept, in the Judgment strings below.
        /// </summary>
        public double WallamountCalculation_X_2F_ExistingWallAmount
        {
            get; set;
        }// 存在壁量_2階 X方向
        public double WallamountCalculation_Y_2F_ExistingWallAmount
        {
            get; set;
        }// 存在壁量_2階 Y方向
        public double WallamountCalculation_X_1F_ExistingWallAmount
        {
            get; set;
        }// 存在壁量_1階 X方向
        public double WallamountCalculation_Y_1F_ExistingWallAmount
        {
            get; set;
        }// 存在壁量_1階 Y方向

        /// <summary>
        /// Judgments are free text with no enforced set of values, so a view that matches exact
        /// strings depends on the writer's wording.
        /// </summary>
        public string WallamountCalculation_X_2F_Judgment
        {
            get; set;
        }// 判定_2階 X方向
        public string WallamountCalculation_Y_2F_Judgment
        {
            get; set;
        }// 判定_2階 Y方向
        public string WallamountCalculation_X_1F_Judgment
        {
            get; set;
        }// 判定_1階 X方向
        public string WallamountCalculation_Y_1F_Judgment
        {
            get; set;
        }// 判定_1階 Y方向
        /// <summary>
        /// Each brush goes with the Judgment of the same floor and direction; a null brush draws
        /// nothing where it is bound.
        /// </summary>
        public SolidColorBrush WallamountCalculation_X_2F_Judgment_COL
        {
            get; set;
        }// 色
        public SolidColorBrush WallamountCalculation_Y_2F_Judgment_COL
        {
            get; set;
        }// 色
        public SolidColorBrush WallamountCalculation_X_1F_Judgment_COL
        {
            get; set;
        }// 色
        public SolidColorBrush WallamountCalculation_Y_1F_Judgment_COL
        {
            get; set;
        }// 色
        #endregion
        
        #region //----- 四分割法

        /// <summary>
        /// X-direction quarters are TOP and BOTTOM and Y-direction quarters are LEFT and RIGHT,
        /// which gives four existing-amount values per floor.
        /// </summary>
        public double QuarterBalance_X_2F_TOP_ExistingWallAmount
        {
            get; set;
        }// 存在壁量_2階1/4X上
        public double QuarterBalance_X_2F_BOTTOM_ExistingWallAmount
        {
            get; set;
        }// 存在壁量_2階1/4X下
        public double QuarterBalance_Y_2F_LEFT_ExistingWallAmount
        {
            get; set;
        }// 存在壁量_2階1/4Y左
        public double QuarterBalance_Y_2F_RIGHT_ExistingWallAmount
        {
            get; set;
        }// 存在壁量_2階1/4Y右



        /// <summary>
        /// 1F repeats the 2F layout exactly, so code that fills one floor can mirror the other by
        /// swapping the 2F/1F part of the name.
        /// </summary>
        public double QuarterBalance_X_1F_TOP_ExistingWallAmount
        {
            get; set;
        }// 存在壁量_1階1/4X上
        public double QuarterBalance_X_1F_BOTTOM_ExistingWallAmount
        {
            get; set;
        }// 存在壁量_1階1/4X下
        public double QuarterBalance_Y_1F_LEFT_ExistingWallAmount
        {
            get; set;
        }// 存在壁量_1階1/4Y左
        public double QuarterBalance_Y_1F_RIGHT_ExistingWallAmount
        {
            get; set;
        }// 存在壁量_1階1/4Y右


        /// <summary>
        /// Floor areas use the same quarter keys as the existing amounts, so every existing amount
        /// has a matching area under the same floor and quarter.
        /// </summary>
        public double QuarterBalance_X_2F_TOP_FloorArea
        {
            get; set;
        }// 床面積_2階1/4X上
        public double QuarterBalance_X_2F_BOTTOM_FloorArea
        {
            get; set;
        }// 床面積_2階1/4X下
        public double QuarterBalance_Y_2F_LEFT_FloorArea
        {
            get; set;
        }// 床面積_2階1/4Y左
        public double QuarterBalance_Y_2F_RIGHT_FloorArea
        {
            get; set;
        }// 床面積_2階1/4Y右

        public double QuarterBalance_X_1F_TOP_FloorArea
        {
            get; set;
        }// 床面積_1階1/4X上
        public double QuarterBalance_X_1F_BOTTOM_FloorArea
        {
            get; set;
        }// 床面積_1階1/4X下
        public double QuarterBalance_Y_1F_LEFT_FloorArea
        {
            get; set;
        }// 床面積_1階1/4Y左
        public double QuarterBalance_Y_1F_RIGHT_FloorArea
        {
            get; set;
        }// 床面積_1階1/4Y右


        /// <summary>
        /// Fill rates are stored, not computed from the amounts and areas above, and nothing here
        /// checks that they agree.
        /// </summary>
        public double QuarterBalance_X_2F_TOP_FillRate
        {
            get; set;
        }// フィールドに割った値_2階1/4X上
        public double QuarterBalance_X_2F_BOTTOM_FillRate
        {
            get; set;
        }// フィールドに割った値_2階1/4X下
        public double QuarterBalance_Y_2F_LEFT_FillRate
        {
            get; set;
        }// フィールドに割った値_2階1/4Y左
        public double QuarterBalance_Y_2F_RIGHT_FillRate
        {
            get; set;
        }// フィールドに割った値_2階1/4Y右


        public double QuarterBalance_X_1F_TOP_FillRate
        {
            get; set;
        }// フィールドに割った値_1階1/4X上
        public double QuarterBalance_X_1F_BOTTOM_FillRate
        {
            get; set;
        }// フィールドに割った値_1階1/4X下
        public double QuarterBalance_Y_1F_LEFT_FillRate
        {
            get; set;
        }// フィールドに割った値_1階1/4Y左
        public double QuarterBalance_Y_1F_RIGHT_FillRate
        {
            get; set;
        }// フィールドに割った値_1階1/4Y右


        /// <summary>
        /// Wall ratios are kept once per floor and direction, not once per quarter.
        /// </summary>
        public double QuarterBalance_X_2F_WallRatio
        {
            get; set;
        }// 2F_X方向壁率比
        public double QuarterBalance_Y_2F_WallRatio
        {
            get; set;
        }// 2F_Y方向壁率比
        public double QuarterBalance_X_1F_WallRatio
        {
            get; set;
        }// 1F_X方向壁率比
        public double QuarterBalance_Y_1F_WallRatio
        {
            get; set;
        }// 1F_Y方向壁率比
        // 判定
        public string QuarterBalance_X_2F_Judgment
        {
            get; set;
        }// 判定_2階 X方向
        /// <summary>
        /// These judgments and the brushes below follow the same floor-by-direction pairing as the
        /// wall-amount judgments.
        /// </summary>
        public string QuarterBalance_Y_2F_Judgment
        {
            get; set;
        }// 判定_2階 Y方向
        public string QuarterBalance_X_1F_Judgment
        {
            get; set;
        }// 判定_1階 X方向
        public string QuarterBalance_Y_1F_Judgment
        {
            get; set;
        }// 判定_1階 Y方向
        // 色
        public SolidColorBrush QuarterBalance_X_2F_Judgment_COL
        {
            get; set;
        }// 色
        public SolidColorBrush QuarterBalance_Y_2F_Judgment_COL
        {
            get; set;
        }// 色
        public SolidColorBrush QuarterBalance_X_1F_Judgment_COL
        {
            get; set;
        }// 色
        public SolidColorBrush QuarterBalance_Y_1F_Judgment_COL
        {
            get; set;
        }// 色
        #endregion
        #endregion

        #region 偏心率

        #region 重心
        /// <summary>
        /// Centres of gravity are CG.V2D values, one per floor; the eccentricity distances below
        /// are separate doubles per direction and are not read from these points here.
        /// </summary>
        public CG.V2D CenterGravity_2F { get; set; }// 2F重心
        public CG.V2D CenterGravity_1F { get; set; }// 1F重心
        public double Eccentricity_X_2F { get; set; }// 2F偏芯距離X
        public double Eccentricity_Y_2F { get; set; }// 2F偏芯距離Y
        public double Eccentricity_X_1F { get; set; }// 1F偏芯距離X
        public double Eccentricity_Y_1F { get; set; }// 1F偏芯距離Y
        #endregion

        #region 剛心
        /// <summary>
        /// Radii are kept per floor only, with no X/Y split.
        /// </summary>
        public double Radius15_2F { get; set; }// 2F上下15度の距離
        public double Radius15_1F { get; set; }// 1F上下15度の距離
        public double Radius30_2F { get; set; }// 2F上下30度の距離
        public double Radius30_1F { get; set; }// 1F上下30度の距離
        /// <summary>
        /// Centres of rigidity use the same type and per-floor layout as the centres of gravity
        /// above.
        /// </summary>
        public CG.V2D CenterRigidity_2F { get; set; }// 2F剛心
        public CG.V2D CenterRigidity_1F { get; set; }// 1F剛心
        /// <summary>
        /// These flags default to false and are not tied to CenterRigidity, so a floor can hold a
        /// rigidity centre while its flag stays false; the writer must set each flag explicitly.
        /// </summary>
        public bool IsViewableCenterRigidity_2F { get; set; }// 存在壁量を持つ工事用ボタンを有効化true/無効化false 2F
        public bool IsViewableCenterRigidity_1F { get; set; }// 存在壁量を持つ工事用ボタンを有効化true/無効化false 1F


        #endregion

        #region 判定
        /// <summary>
        /// Eccentricity judgments reuse the floor-by-direction judgment and brush pairing of the
        /// earlier checks.
        /// </summary>
        public string Eccentricity_X_2F_Judgment
        {
            get; set;
        }// 判定_2階 X方向
        public string Eccentricity_Y_2F_Judgment
        {
            get; set;
        }// 判定_2階 Y方向
        public string Eccentricity_X_1F_Judgment
        {
            get; set;
        }// 判定_1階 X方向
        public string Eccentricity_Y_1F_Judgment
        {
            get; set;
        }// 判定_1階 Y方向
        public SolidColorBrush Eccentricity_X_2F_Judgment_COL
        {
            get; set;
        }// 色
        public SolidColorBrush Eccentricity_Y_2F_Judgment_COL
        {
            get; set;
        }// 色
        public SolidColorBrush Eccentricity_X_1F_Judgment_COL
        {
            get; set;
        }// 色
        public SolidColorBrush Eccentricity_Y_1F_Judgment_COL
        {
            get; set;
        }// 色
        #endregion
        #endregion

        #region //----- 柱脚端接合部の配置<b2909,b2910,b2911>

        /// <summary>
        /// Placement figures are strings, not doubles, so any number formatting is fixed by whoever
        /// writes them, and a view shows them exactly as given.
        /// </summary>
        public string BeneathRate_Pillar
        {
            get; set;
        }// ■柱脚端接合部の配置 柱
        public string BeneathRate_Wall
        {
            get; set;
        }// ■柱脚端接合部の配置 壁
        public string BeneathRate_BearingWall_X
        {
            get; set;
        }// ■柱脚端接合部の配置 耐力壁座標X
        public string BeneathRate_BearingWall_Y
        {
            get; set;
        }// ■柱脚端接合部の配置 耐力壁座標Y

        /// <summary>
        /// There is one judgment for each figure above: pillar, wall, and bearing wall X and Y.
        /// </summary>
        public string BeneathRate_Pillar_Judgment
        {
            get; set;
        }// 判定 柱
        public string BeneathRate_Wall_Judgment
        {
            get; set;
        }// 判定 壁
        public string BeneathRate_BearingWall_X_Judgment
        {
            get; set;
        }// 判定 耐力壁座標X
        public string BeneathRate_BearingWall_Y_Judgment
        {
            get; set;
        }// 判定 耐力壁座標Y

        /// <summary>
        /// These brushes match those four judgments one to one.
        /// </summary>
        public SolidColorBrush BeneathRate_Pillar_Judgment_COL
        {
            get; set;
        }// 色 柱
        public SolidColorBrush BeneathRate_Wall_Judgment_COL
        {
            get; set;
        }// 色 壁
        public SolidColorBrush BeneathRate_BearingWall_X_Judgment_COL
        {
            get; set;
        }// 色 耐力壁座標X
        public SolidColorBrush BeneathRate_BearingWall_Y_Judgment_COL
        {
            get; set;
        }// 色 耐力壁座標Y

        /// <summary>
        /// Limits are strings too; pillar and wall each have their own.
        /// </summary>
        public string BeneathRate_Pillar_Judgment_Limit
        {
            get; set;
        }// 判定 柱*
        public string BeneathRate_Wall_Judgment_Limit
        {
            get; set;
        }// 判定 壁*
        /// <summary>
        /// A single limit serves both the X and Y bearing-wall judgments, unlike the judgments and
        /// brushes, which are kept per direction.
        /// </summary>
        public string BeneathRate_BearingWall_Judgment_Limit
        {
        get; set;
     }// 判定 耐力壁*





    #endregion

        #region//----- 詳細入力対象線分用<b2902>
        /// <summary>
        /// The 1F segments are held as jalronix.XV2D values under the same TOP, BOTTOM, LEFT and
        /// RIGHT keys as the quarter-balance figures.
        /// </summary>
        public jalronix.XV2D QuarterBalance_1F_TOP { get; set; }// 四分割法_1階上部
        public jalronix.XV2D QuarterBalance_1F_BOTTOM { get; set; }// 四分割法_1階下部
        public jalronix.XV2D QuarterBalance_1F_LEFT { get; set; }// 四分割法_1階左部
        public jalronix.XV2D QuarterBalance_1F_RIGHT { get; set; }// 四分割法_1階右部

        public jalronix.XV2D QuarterBalance_2F_TOP { get; set; }// 四分割法_2階上部
        public jalronix.XV2D QuarterBalance_2F_BOTTOM { get; set; }// 四分割法_2階下部
        public jalronix.XV2D QuarterBalance_2F_LEFT { get; set; }// 四分割法_2階左部
        public jalronix.XV2D QuarterBalance_2F_RIGHT { get; set; }// 四分割法_2階右部
        #endregion

        #region 準壁量計算
        #region 必要壁量と判定
        /// <summary>
        /// This section repeats the wall-amount layout: required amounts, two further value sets,
        /// then judgments and brushes, all split by floor and direction.
        /// </summary>
        public double SemiWallamountCalculation_X_2F_RequiredWallAmount
        {
            get; set;
        }// 必要壁量_2階 X方向
        public double SemiWallamountCalculation_Y_2F_RequiredWallAmount
        {
            get; set;
        }// 必要壁量_2階 Y方向
        public double SemiWallamountCalculation_X_1F_RequiredWallAmount
        {
            get; set;
        }// 必要壁量_1階 X方向
        public double SemiWallamountCalculation_Y_1F_RequiredWallAmount
        {
            get; set;
        }// 必要壁量_1階 Y方向


        /// <summary>
        /// The name ends in WallRaito as it stands; a XAML binding path that names a property is a
        /// string, so a rename is not caught at compile time.
        /// </summary>
        public double SemiWallamountCalculation_X_2F_WallRaito
        {
            get; set;
        }// 存在壁量_2階 X方向
        public double SemiWallamountCalculation_Y_2F_WallRaito
        {
            get; set;
        }// 存在壁量_2階 Y方向
        public double SemiWallamountCalculation_X_1F_WallRaito
        {
            get; set;
        }// 存在壁量_1階 X方向
        public double SemiWallamountCalculation_Y_1F_WallRaito
        {
            get; set;
        }// 存在壁量_1階 Y方向

        /// <summary>
        /// Semi existing amounts are stored apart from the plain existing amounts in the
        /// wall-amount section, and neither is derived from the other here.
        /// </summary>
        public double SemiWallamountCalculation_X_2F_ExistingSemiWallAmount
        {
            get; set;
        }// 準存在壁量_2階 X方向
        public double SemiWallamountCalculation_Y_2F_ExistingSemiWallAmount
        {
            get; set;
        }// 準存在壁量_2階 Y方向
        public double SemiWallamountCalculation_X_1F_ExistingSemiWallAmount
        {
            get; set;
        }// 準存在壁量_1階 X方向
        public double SemiWallamountCalculation_Y_1F_ExistingSemiWallAmount
        {
            get; set;
        }// 準存在壁量_1階 Y方向

        /// <summary>
        /// These use the same judgment-and-brush pairing as the other checks, and nothing links
        /// them to the wall-amount judgments.
        /// </summary>
        public string SemiWallamountCalculation_X_2F_Judgment
        {
            get; set;
        }// 判定_2階 X方向
        public string SemiWallamountCalculation_Y_2F_Judgment
        {
            get; set;
        }// 判定_2階 Y方向
        public string SemiWallamountCalculation_X_1F_Judgment
        {
            get; set;
        }// 判定_1階 X方向
        public string SemiWallamountCalculation_Y_1F_Judgment
        {
            get; set;
        }// 判定_1階 Y方向
        public SolidColorBrush SemiWallamountCalculation_X_2F_Judgment_COL
        {
            get; set;
        }// 色
        public SolidColorBrush SemiWallamountCalculation_Y_2F_Judgment_COL
        {
            get; set;
        }// 色
        public SolidColorBrush SemiWallamountCalculation_X_1F_Judgment_COL
        {
            get; set;
        }// 色
        public SolidColorBrush SemiWallamountCalculation_Y_1F_Judgment_COL
        {
            get; set;
        }// 色
        #endregion
        #endregion
    }
}
