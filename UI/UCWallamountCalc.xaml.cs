/*
 * Runs the wall-amount check and shows its results in a table of grid rows bound to a view model.
 * UpdateData drives everything: it sets which rows are visible for one-storey versus multi-storey
 * buildings, calls WallamountCheck.Calculation, and copies the result into a fresh
 * Extended.MainViewModel. The copy is scaled, rounded and paired with judgment marks and colours.
 * N values are also written back into the floor-1 and floor-2 pillar items of MainWindow.jdtData,
 * followed by a CAD redraw and a property-panel refresh. Rows for sections the result marks as
 * hidden or not calculated are then hidden, and the view model becomes the DataContext last, so
 * bindings read finished data.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CG;

using jalronix;
using CadOperate;
using GARROLIN.JDT;
using Main;
using Main.WallamountCheck;
using WallamountCalc;

namespace UI
{
    /// <summary>
    /// 壁量計算表
    /// </summary>
    public partial class UCWallamountCalc : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Result of the most recent UpdateData call; it is null until UpdateData has run at least
        /// once and is replaced on every call.
        /// </summary>
        public DtCalcWallamount CalcData;

        //データグリッド - データバインド用
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given property; CallerMemberName fills in the calling
        /// member's name when no name is passed, so a property setter can call it with no argument.
        /// </summary>
        protected virtual
            void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Initial, empty view model; UpdateData replaces this instance with a new one each time,
        /// so holding a reference to an older instance will not show later results.
        /// </summary>
        public Extended.MainViewModel viewData = new Extended.MainViewModel();

        /// <summary>
        /// Builds the control's visual tree from its XAML; no calculation runs until UpdateData is
        /// called.
        /// </summary>
        public UCWallamountCalc()
        {
            InitializeComponent();
        }


        //壁量計算開始
        public void UpdateData()
        {
            //決め打ちで不必要な行を非表示に

            //コンポーネント初期化
            InitializeComponent();

            // True only when the grid has row definitions and the floor selector reports two or
            // more storeys; it decides whether the multi-storey-only rows below are shown.
            bool bVisible;
            if (GridDataMain.RowDefinitions != null && 
                MainWindow.mainWindow.uc階選択.is2階建以上 == true)
                bVisible = true;
            else 
                bVisible = false;

            //地震力と風圧力時の必要壁量
            if (GridDataMain.RowDefinitions != null)
            {
                // These fixed row indices are shown for two or more storeys and hidden otherwise;
                // each row definition is cast to RowDefinitionExtended, whose Visible flag
                // controls the row. Later steps in this method can still set some of these rows
                // (22 to 30) to hidden, and because they run afterwards their choice wins.
                foreach (var i in new int[] { 2, 3, 8, 9, 10, 11, 18, 19, 22, 23, 24, 25, 26, 27, 28, 29, 30 })
                    ((Extended.RowDefinitionExtended)GridDataMain.RowDefinitions[i]).Visible = bVisible;
            }

            //壁量データの更新
            Main.WallamountCheck.WallamountCheck wallamountCheck = new Main.WallamountCheck.WallamountCheck();
            // Runs the whole calculation; every value displayed below comes from this one result
            // object.
            CalcData = wallamountCheck.Calculation();

            //表示するデータ一旦クリア
            viewData = new Extended.MainViewModel();

            // When CalcStats is false nothing is copied and CalcData.Message is shown as an error;
            // viewData then stays the empty instance created just above, but the row-hiding steps
            // after this block still run.
            if (CalcData.CalcStats == true)
            {
                //地震力と風圧力時の必要壁量
                if (CalcData.WallamountCalculation is not null && CalcData.WallamountCalculation.IsCalculated == true)
                {
                    // Each amount is multiplied by 0.1 for display, so a calculated value of 250
                    // appears as 25; the same factor is used for all four floor/direction blocks
                    // that follow.
                    viewData.WallamountCalculation_X_2F_SeismicForce = CalcData.WallamountCalculation.X_2F.SeismicForce * 0.1;
                    viewData.WallamountCalculation_X_2F_WindPressure = CalcData.WallamountCalculation.X_2F.WindPressure * 0.1;
                    viewData.WallamountCalculation_X_2F_RequiredWallAmount = CalcData.WallamountCalculation.X_2F.RequiredWallamount * 0.1;
                    viewData.WallamountCalculation_X_2F_ExistingWallAmount = CalcData.WallamountCalculation.X_2F.ExistingWallamount * 0.1;
                    // A passing check is shown as "〇" on a silver background and a failing one as
                    // "×" on pink; this pairing is repeated for every judgment in the
                    // required-wall-amount, quarter-balance and eccentricity sections.
                    if (CalcData.WallamountCalculation.X_2F.Judgment)
                    {
                        viewData.WallamountCalculation_X_2F_Judgment = "〇";
                        viewData.WallamountCalculation_X_2F_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.WallamountCalculation_X_2F_Judgment = "×";
                        viewData.WallamountCalculation_X_2F_Judgment_COL = new SolidColorBrush(Colors.Pink);
                    }
                    // Same four values and judgment as above, taken from the Y direction of floor
                    // 2.
                    viewData.WallamountCalculation_Y_2F_SeismicForce = CalcData.WallamountCalculation.Y_2F.SeismicForce * 0.1;
                    viewData.WallamountCalculation_Y_2F_WindPressure = CalcData.WallamountCalculation.Y_2F.WindPressure * 0.1;
                    viewData.WallamountCalculation_Y_2F_RequiredWallAmount = CalcData.WallamountCalculation.Y_2F.RequiredWallamount * 0.1;
                    viewData.WallamountCalculation_Y_2F_ExistingWallAmount = CalcData.WallamountCalculation.Y_2F.ExistingWallamount * 0.1;
                    if (CalcData.WallamountCalculation.Y_2F.Judgment)
                    {
                        viewData.WallamountCalculation_Y_2F_Judgment = "〇";
                        viewData.WallamountCalculation_Y_2F_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.WallamountCalculation_Y_2F_Judgment = "×";
                        viewData.WallamountCalculation_Y_2F_Judgment_COL = new SolidColorBrush(Colors.Pink);
                    }
                    // Floor 1, X direction, with the same 0.1 scaling and mark/colour rules.
                    viewData.WallamountCalculation_X_1F_SeismicForce = CalcData.WallamountCalculation.X_1F.SeismicForce * 0.1;
                    viewData.WallamountCalculation_X_1F_WindPressure = CalcData.WallamountCalculation.X_1F.WindPressure * 0.1;
                    viewData.WallamountCalculation_X_1F_RequiredWallAmount = CalcData.WallamountCalculation.X_1F.RequiredWallamount * 0.1;
                    viewData.WallamountCalculation_X_1F_ExistingWallAmount = CalcData.WallamountCalculation.X_1F.ExistingWallamount * 0.1;
                    if (CalcData.WallamountCalculation.X_1F.Judgment)
                    {
                        viewData.WallamountCalculation_X_1F_Judgment = "〇";
                        viewData.WallamountCalculation_X_1F_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.WallamountCalculation_X_1F_Judgment = "×";
                        viewData.WallamountCalculation_X_1F_Judgment_COL = new SolidColorBrush(Colors.Pink);
                    }
                    // Floor 1, Y direction, completing the four floor/direction combinations.
                    viewData.WallamountCalculation_Y_1F_SeismicForce = CalcData.WallamountCalculation.Y_1F.SeismicForce * 0.1;
                    viewData.WallamountCalculation_Y_1F_WindPressure = CalcData.WallamountCalculation.Y_1F.WindPressure * 0.1;
                    viewData.WallamountCalculation_Y_1F_RequiredWallAmount = CalcData.WallamountCalculation.Y_1F.RequiredWallamount * 0.1;
                    viewData.WallamountCalculation_Y_1F_ExistingWallAmount = CalcData.WallamountCalculation.Y_1F.ExistingWallamount * 0.1;
                    if (CalcData.WallamountCalculation.Y_1F.Judgment)
                    {
                        viewData.WallamountCalculation_Y_1F_Judgment = "〇";
                        viewData.WallamountCalculation_Y_1F_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.WallamountCalculation_Y_1F_Judgment = "×";
                        viewData.WallamountCalculation_Y_1F_Judgment_COL = new SolidColorBrush(Colors.Pink);
                    }
                }

                //四分率バランス計算
                if (CalcData.QuarterBalance is not null && CalcData.QuarterBalance.IsCalculated == true)
                {
                    //各階の上下左右の通りの位置
                    viewData.QuarterBalance_1F_TOP = CalcData.QuarterBalance.QuarterFloorCoordinate_1F.Item4[0];
                    // Grid-line positions of the quarter boundaries come from the coordinate tuple
                    // by fixed slots: Item4 is TOP, Item2 is BOTTOM, Item1 is LEFT and Item3 is
                    // RIGHT, each taken from element 0. Floor 1 is read directly, while floor 2
                    // uses null-conditional access, so a missing floor-2 tuple or list yields null
                    // for the four floor-2 positions.
                    viewData.QuarterBalance_1F_BOTTOM = CalcData.QuarterBalance.QuarterFloorCoordinate_1F.Item2[0];
                    viewData.QuarterBalance_1F_LEFT = CalcData.QuarterBalance.QuarterFloorCoordinate_1F.Item1[0];
                    viewData.QuarterBalance_1F_RIGHT = CalcData.QuarterBalance.QuarterFloorCoordinate_1F.Item3[0];
                    viewData.QuarterBalance_2F_TOP = CalcData.QuarterBalance.QuarterFloorCoordinate_2F?.Item4?[0];
                    viewData.QuarterBalance_2F_BOTTOM = CalcData.QuarterBalance.QuarterFloorCoordinate_2F?.Item2?[0];
                    viewData.QuarterBalance_2F_LEFT = CalcData.QuarterBalance.QuarterFloorCoordinate_2F?.Item1?[0];
                    viewData.QuarterBalance_2F_RIGHT = CalcData.QuarterBalance.QuarterFloorCoordinate_2F?.Item3?[0];

                    //2階X方向
                    viewData.QuarterBalance_X_2F_TOP_ExistingWallAmount = CalcData.QuarterBalance.X_2F.ExistingWallamount[0] * 0.1;
                    // In the X direction, index 0 of each array is the TOP quarter and index 1 is
                    // the BOTTOM quarter. Floor area is multiplied by 0.000001, so 12,000,000
                    // appears as 12.
                    viewData.QuarterBalance_X_2F_TOP_FloorArea = CalcData.QuarterBalance.X_2F.FloorArea[0] * 0.000001;
                    // Fill rate is rounded to two decimals with midpoints away from zero, for
                    // example 0.456 becomes 0.46.
                    viewData.QuarterBalance_X_2F_TOP_FillRate = Math.Round(CalcData.QuarterBalance.X_2F.FillRate[0], 2, MidpointRounding.AwayFromZero);
                    // There is one wall ratio per floor and direction rather than one per quarter;
                    // it is rounded to two decimals in the same way as the fill rates.
                    viewData.QuarterBalance_X_2F_WallRatio = Math.Round(CalcData.QuarterBalance.X_2F.WallRatio, 2, MidpointRounding.AwayFromZero);
                    // This judgment covers the floor-2 X direction as a whole and uses the same
                    // 〇/× marks and colours.
                    if (CalcData.QuarterBalance.X_2F.Judgment)
                    {
                        viewData.QuarterBalance_X_2F_Judgment = "〇";
                        viewData.QuarterBalance_X_2F_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.QuarterBalance_X_2F_Judgment = "×";
                        viewData.QuarterBalance_X_2F_Judgment_COL = new SolidColorBrush(Colors.Pink);
                    }
                    // Index 1 holds the BOTTOM quarter of floor 2 in the X direction.
                    viewData.QuarterBalance_X_2F_BOTTOM_ExistingWallAmount = CalcData.QuarterBalance.X_2F.ExistingWallamount[1] * 0.1;
                    viewData.QuarterBalance_X_2F_BOTTOM_FloorArea = CalcData.QuarterBalance.X_2F.FloorArea[1] * 0.000001;
                    viewData.QuarterBalance_X_2F_BOTTOM_FillRate = Math.Round(CalcData.QuarterBalance.X_2F.FillRate[1], 2, MidpointRounding.AwayFromZero);

                    //2階Y方向
                    viewData.QuarterBalance_Y_2F_LEFT_ExistingWallAmount = CalcData.QuarterBalance.Y_2F.ExistingWallamount[0] * 0.1;
                    // In the Y direction, index 0 of each array is the LEFT quarter and index 1 is
                    // the RIGHT quarter.
                    viewData.QuarterBalance_Y_2F_LEFT_FloorArea = CalcData.QuarterBalance.Y_2F.FloorArea[0] * 0.000001;
                    viewData.QuarterBalance_Y_2F_LEFT_FillRate = Math.Round(CalcData.QuarterBalance.Y_2F.FillRate[0], 2, MidpointRounding.AwayFromZero);
                    viewData.QuarterBalance_Y_2F_WallRatio = Math.Round(CalcData.QuarterBalance.Y_2F.WallRatio, 2, MidpointRounding.AwayFromZero);
                    if (CalcData.QuarterBalance.Y_2F.Judgment)
                    {
                        viewData.QuarterBalance_Y_2F_Judgment = "〇";
                        viewData.QuarterBalance_Y_2F_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.QuarterBalance_Y_2F_Judgment = "×";
                        viewData.QuarterBalance_Y_2F_Judgment_COL = new SolidColorBrush(Colors.Pink);
                    }
                    // Index 1 holds the RIGHT quarter of floor 2 in the Y direction.
                    viewData.QuarterBalance_Y_2F_RIGHT_ExistingWallAmount = CalcData.QuarterBalance.Y_2F.ExistingWallamount[1] * 0.1;
                    viewData.QuarterBalance_Y_2F_RIGHT_FloorArea = CalcData.QuarterBalance.Y_2F.FloorArea[1] * 0.000001;
                    viewData.QuarterBalance_Y_2F_RIGHT_FillRate = Math.Round(CalcData.QuarterBalance.Y_2F.FillRate[1], 2, MidpointRounding.AwayFromZero);

                    //1階X方向
                    viewData.QuarterBalance_X_1F_TOP_ExistingWallAmount = CalcData.QuarterBalance.X_1F.ExistingWallamount[0] * 0.1;
                    // Floor 1, X direction: index 0 is TOP, with the same scaling and rounding as
                    // floor 2.
                    viewData.QuarterBalance_X_1F_TOP_FloorArea = CalcData.QuarterBalance.X_1F.FloorArea[0] * 0.000001;
                    viewData.QuarterBalance_X_1F_TOP_FillRate = Math.Round(CalcData.QuarterBalance.X_1F.FillRate[0], 2, MidpointRounding.AwayFromZero);
                    viewData.QuarterBalance_X_1F_WallRatio = Math.Round(CalcData.QuarterBalance.X_1F.WallRatio, 2, MidpointRounding.AwayFromZero);
                    if (CalcData.QuarterBalance.X_1F.Judgment)
                    {
                        viewData.QuarterBalance_X_1F_Judgment = "〇";
                        viewData.QuarterBalance_X_1F_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.QuarterBalance_X_1F_Judgment = "×";
                        viewData.QuarterBalance_X_1F_Judgment_COL = new SolidColorBrush(Colors.Pink);
                    }
                    // Index 1 holds the BOTTOM quarter of floor 1 in the X direction.
                    viewData.QuarterBalance_X_1F_BOTTOM_ExistingWallAmount = CalcData.QuarterBalance.X_1F.ExistingWallamount[1] * 0.1;
                    viewData.QuarterBalance_X_1F_BOTTOM_FloorArea = CalcData.QuarterBalance.X_1F.FloorArea[1] * 0.000001;
                    viewData.QuarterBalance_X_1F_BOTTOM_FillRate = Math.Round(CalcData.QuarterBalance.X_1F.FillRate[1], 2, MidpointRounding.AwayFromZero);

                    //1階Y方向
                    viewData.QuarterBalance_Y_1F_LEFT_ExistingWallAmount = CalcData.QuarterBalance.Y_1F.ExistingWallamount[0] * 0.1;
                    // Floor 1, Y direction: index 0 is LEFT and index 1 is RIGHT.
                    viewData.QuarterBalance_Y_1F_LEFT_FloorArea = CalcData.QuarterBalance.Y_1F.FloorArea[0] * 0.000001;
                    viewData.QuarterBalance_Y_1F_LEFT_FillRate = Math.Round(CalcData.QuarterBalance.Y_1F.FillRate[0], 2, MidpointRounding.AwayFromZero);
                    viewData.QuarterBalance_Y_1F_WallRatio = Math.Round(CalcData.QuarterBalance.Y_1F.WallRatio, 2, MidpointRounding.AwayFromZero);
                    if (CalcData.QuarterBalance.Y_1F.Judgment)
                    {
                        viewData.QuarterBalance_Y_1F_Judgment = "〇";
                        viewData.QuarterBalance_Y_1F_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.QuarterBalance_Y_1F_Judgment = "×";
                        viewData.QuarterBalance_Y_1F_Judgment_COL = new SolidColorBrush(Colors.Pink);
                    }
                    viewData.QuarterBalance_Y_1F_RIGHT_ExistingWallAmount = CalcData.QuarterBalance.Y_1F.ExistingWallamount[1] * 0.1;
                    viewData.QuarterBalance_Y_1F_RIGHT_FloorArea = CalcData.QuarterBalance.Y_1F.FloorArea[1] * 0.000001;
                    viewData.QuarterBalance_Y_1F_RIGHT_FillRate = Math.Round(CalcData.QuarterBalance.Y_1F.FillRate[1], 2, MidpointRounding.AwayFromZero);

                }

                //偏心率
                if (CalcData.Eccentricity is not null && CalcData.Eccentricity.IsCalculated == true)
                {
                    // Coordinates are multiplied by 0.001, so 4550 appears as 4.55. If the floor's
                    // circle data is missing, the null-conditional chain yields null and "??
                    // default" turns it into 0.
                    viewData.CenterGravity_2F = new V2D
                    {
                        X = CalcData.Eccentricity?.Circle_2F?.CenterGravity.X * 0.001 ?? default,
                        Y = CalcData.Eccentricity?.Circle_2F?.CenterGravity.Y * 0.001 ?? default
                    };
                    viewData.CenterGravity_1F = new V2D
                    {
                        X = CalcData.Eccentricity?.Circle_1F?.CenterGravity.X * 0.001 ?? default,
                        Y = CalcData.Eccentricity?.Circle_1F?.CenterGravity.Y * 0.001 ?? default
                    };

                    // Eccentricity is rounded to three decimals with midpoints away from zero, for
                    // example 0.12345 becomes 0.123; a missing direction shows 0.
                    viewData.Eccentricity_X_2F = Math.Round(CalcData.Eccentricity?.X_2F?.Eccentricity ?? default, 3, MidpointRounding.AwayFromZero);
                    viewData.Eccentricity_Y_2F = Math.Round(CalcData.Eccentricity?.Y_2F?.Eccentricity ?? default, 3, MidpointRounding.AwayFromZero);
                    viewData.Eccentricity_X_1F = Math.Round(CalcData.Eccentricity?.X_1F?.Eccentricity ?? default, 3, MidpointRounding.AwayFromZero);
                    viewData.Eccentricity_Y_1F = Math.Round(CalcData.Eccentricity?.Y_1F?.Eccentricity ?? default, 3, MidpointRounding.AwayFromZero);

                    // The centre of rigidity uses the same 0.001 scaling and zero fallback as the
                    // centre of gravity.
                    viewData.CenterRigidity_2F = new V2D
                    {
                        X = CalcData.Eccentricity?.Circle_2F?.CenterRigidity.X * 0.001 ?? default,
                        Y = CalcData.Eccentricity?.Circle_2F?.CenterRigidity.Y * 0.001 ?? default
                    };
                    viewData.CenterRigidity_1F = new V2D
                    {
                        X = CalcData.Eccentricity?.Circle_1F?.CenterRigidity.X * 0.001 ?? default,
                        Y = CalcData.Eccentricity?.Circle_1F?.CenterRigidity.Y * 0.001 ?? default
                    };

                    // These two flags are read without null-conditional access, unlike the
                    // surrounding values, and tell the view whether each floor's centre of
                    // rigidity can be drawn.
                    viewData.IsViewableCenterRigidity_2F = CalcData.Eccentricity.Circle_2F.IsViewableCenterRigidity;
                    viewData.IsViewableCenterRigidity_1F = CalcData.Eccentricity.Circle_1F.IsViewableCenterRigidity;

                    // The two radii per floor are scaled by 0.001, with 0 used when the circle
                    // data is absent.
                    viewData.Radius15_2F = CalcData.Eccentricity?.Circle_2F?.Radius15 * 0.001 ?? default;
                    viewData.Radius15_1F = CalcData.Eccentricity?.Circle_1F?.Radius15 * 0.001 ?? default;
                    viewData.Radius30_2F = CalcData.Eccentricity?.Circle_2F?.Radius30 * 0.001 ?? default;
                    viewData.Radius30_1F = CalcData.Eccentricity?.Circle_1F?.Radius30 * 0.001 ?? default;

                    // Comparing with true means a missing direction result, where the chain yields
                    // null, is shown as "×", the same as a failed check.
                    if (CalcData.Eccentricity?.X_2F?.Judgment == true)
                    {
                        viewData.Eccentricity_X_2F_Judgment = "〇";
                        viewData.Eccentricity_X_2F_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.Eccentricity_X_2F_Judgment = "×";
                        viewData.Eccentricity_X_2F_Judgment_COL = new SolidColorBrush(Colors.Pink);
                    }
                    if (CalcData.Eccentricity?.Y_2F?.Judgment == true)
                    {
                        viewData.Eccentricity_Y_2F_Judgment = "〇";
                        viewData.Eccentricity_Y_2F_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.Eccentricity_Y_2F_Judgment = "×";
                        viewData.Eccentricity_Y_2F_Judgment_COL = new SolidColorBrush(Colors.Pink);
                    }
                    if (CalcData.Eccentricity?.X_1F?.Judgment == true)
                    {
                        viewData.Eccentricity_X_1F_Judgment = "〇";
                        viewData.Eccentricity_X_1F_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.Eccentricity_X_1F_Judgment = "×";
                        viewData.Eccentricity_X_1F_Judgment_COL = new SolidColorBrush(Colors.Pink);
                    }
                    if (CalcData.Eccentricity?.Y_1F?.Judgment == true)
                    {
                        viewData.Eccentricity_Y_1F_Judgment = "〇";
                        viewData.Eccentricity_Y_1F_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.Eccentricity_Y_1F_Judgment = "×";
                        viewData.Eccentricity_Y_1F_Judgment_COL = new SolidColorBrush(Colors.Pink);
                    }
                }
                //柱直下率等
                if (CalcData.BeneathRate is not null && CalcData.BeneathRate.IsCalculated == true)
                {
                    // The rate is rounded to one decimal away from zero and formatted with "N1"
                    // plus a percent sign, so 62.25 becomes "62.3%".
                    viewData.BeneathRate_Pillar = $"{Math.Round(CalcData.BeneathRate.Pillar.BeneathRate, 1, MidpointRounding.AwayFromZero).ToString("N1")}%";
                    // Direct-below rates use a different failure mark from the other sections: "△"
                    // on a lemon-chiffon background instead of "×" on pink.
                    if (CalcData.BeneathRate.Pillar.Judgment == true)
                    {
                        viewData.BeneathRate_Pillar_Judgment = "〇";
                        viewData.BeneathRate_Pillar_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.BeneathRate_Pillar_Judgment = "△";
                        viewData.BeneathRate_Pillar_Judgment_COL = new SolidColorBrush(Colors.LemonChiffon);
                    }
                    // The explanation text embeds the project's pillar threshold formatted with
                    // "N0" (no decimals), so a threshold of 60 reads as 60 followed by the percent
                    // sign.
                    viewData.BeneathRate_Pillar_Judgment_Limit = $"柱直下率が{MainWindow.jdtData.arTGAISYUU.柱直下率閾値.ToString("N0")}%以上は「〇」";
                    // The wall direct-below rate follows the same rounding, format and 〇/△ rules
                    // as the pillar rate.
                    viewData.BeneathRate_Wall = $"{Math.Round(CalcData.BeneathRate.Wall.BeneathRate, 1, MidpointRounding.AwayFromZero).ToString("N1")}%";
                    if (CalcData.BeneathRate.Wall.Judgment == true)
                    {
                        viewData.BeneathRate_Wall_Judgment = "〇";
                        viewData.BeneathRate_Wall_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.BeneathRate_Wall_Judgment = "△";
                        viewData.BeneathRate_Wall_Judgment_COL = new SolidColorBrush(Colors.LemonChiffon);
                    }
                    viewData.BeneathRate_Wall_Judgment_Limit = $"壁直下率が{MainWindow.jdtData.arTGAISYUU.壁直下率閾値.ToString("N0")}%以上は「〇」";
                    // Bearing-wall rates are judged separately for X and Y but share one threshold
                    // text, set after the Y result.
                    viewData.BeneathRate_BearingWall_X = $"{Math.Round(CalcData.BeneathRate.BearingWall_X.BeneathRate, 1, MidpointRounding.AwayFromZero).ToString("N1")}%";
                    if (CalcData.BeneathRate.BearingWall_X.Judgment == true)
                    {
                        viewData.BeneathRate_BearingWall_X_Judgment = "〇";
                        viewData.BeneathRate_BearingWall_X_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.BeneathRate_BearingWall_X_Judgment = "△";
                        viewData.BeneathRate_BearingWall_X_Judgment_COL = new SolidColorBrush(Colors.LemonChiffon);
                    }
                    viewData.BeneathRate_BearingWall_Y = $"{Math.Round(CalcData.BeneathRate.BearingWall_Y.BeneathRate, 1, MidpointRounding.AwayFromZero).ToString("N1")}%";
                    if (CalcData.BeneathRate.BearingWall_Y.Judgment == true)
                    {
                        viewData.BeneathRate_BearingWall_Y_Judgment = "〇";
                        viewData.BeneathRate_BearingWall_Y_Judgment_COL = new SolidColorBrush(Colors.Silver);
                    }
                    else
                    {
                        viewData.BeneathRate_BearingWall_Y_Judgment = "△";
                        viewData.BeneathRate_BearingWall_Y_Judgment_COL = new SolidColorBrush(Colors.LemonChiffon);
                    }
                    // The single limit text covers both bearing-wall directions and uses the
                    // bearing-wall threshold from the same settings object.
                    viewData.BeneathRate_BearingWall_Judgment_Limit = $"耐力壁直下率が{MainWindow.jdtData.arTGAISYUU.耐力壁直下率閾値.ToString("N0")}%以上は「〇」";
                }

                //N値計算
                if (CalcData.NValueCalc is not null && CalcData.NValueCalc.IsCalculated == true)
                {
                    // Each floor-1 result is matched to a pillar on floor 1 whose first position,
                    // multiplied by 1000, exactly equals the result's position. If there is no
                    // floor-1 section or no matching pillar, the pattern test fails and that
                    // result is skipped.
                    foreach (var item in CalcData.NValueCalc.NValueInfo_1F)
                    {
                        // The larger of the X and Y N values is kept. A null Y side selects X, so
                        // .Value throws only when both values are unset.
                        double nvalue = (item.NValueData_Y.NValue == null || item.NValueData_X.NValue > item.NValueData_Y.NValue ? item.NValueData_X.NValue : item.NValueData_Y.NValue).Value;
                        if (MainWindow.jdtData.arHASHIRA.Find(hashira => hashira.Floor == 1)?.Items.Find(hashira => hashira.Pos[0].x.posWorld * 1000 == item.Position.X && hashira.Pos[0].y.posWorld * 1000 == item.Position.Y) is GARROLIN.JDT.SecHASHIRA.Item pillar1F) { pillar1F.NValue = nvalue; }
                    }
                    foreach (var item in CalcData.NValueCalc.NValueInfo_2F)
                    {
                        // Floor-2 results are written the same way, but the section lookup and the
                        // cast are applied directly, with no pattern test around them.
                        double nvalue = (item.NValueData_Y.NValue == null || item.NValueData_X.NValue > item.NValueData_Y.NValue ? item.NValueData_X.NValue : item.NValueData_Y.NValue).Value;
                        ((GARROLIN.JDT.SecHASHIRA.Item)MainWindow.jdtData.arHASHIRA.Find(hashira => hashira.Floor == 2).Items.Find(hashira => hashira.Pos[0].x.posWorld * 1000 == item.Position.X && hashira.Pos[0].y.posWorld * 1000 == item.Position.Y)).NValue = nvalue;
                    }
                    // The redraw runs after all N values have been written into the pillar items,
                    // so the drawing picks up the new values. The N-value display flag is then
                    // enabled and the pillar property panel is refreshed to show them.
                    MainWindow.mainWindow.cadYousoDB.RemakeAllDraw();
                    MainWindow.mainWindow.cadEnv.isEnable柱N値 = true;
                    MainWindow.mainWindow.ucPropertyPanel.ucProperty柱.DoExplicitPropertyUpdate();
                }
            }
            else
            {
                //計算停止のメッセージ表示
                CadOperate.Common.ErrorInfo(
                    MainWindow.mainWindow.cadEnv,
                    CalcData.Message
                );
            }

            // Runs whether or not the calculation succeeded. Rows 6 through 15 inclusive, the
            // quarter-balance block, are hidden when the result marks that section as not visible;
            // rows are only ever hidden here, never re-shown.
            if (CalcData.QuarterBalance.bVisible == false)
            {
                if (GridDataMain.RowDefinitions != null)
                    for (int i = 6; i < 15 + 1; i++)
                        ((Extended.RowDefinitionExtended)GridDataMain.RowDefinitions[i]).Visible = false;
            }
            // Rows 16 through 21 inclusive, the eccentricity block, are hidden when that section
            // is flagged as not visible.
            if (CalcData.Eccentricity.bVisible == false)
            {
                if (GridDataMain.RowDefinitions != null)
                    for (int i = 16; i < 21 + 1; i++)
                        ((Extended.RowDefinitionExtended)GridDataMain.RowDefinitions[i]).Visible = false;
            }
            // Rows 22 through 30 inclusive are hidden when the direct-below rate section is
            // flagged as not visible; this range overlaps the multi-storey rows set at the start
            // of the method, and this later assignment overrides them.
            if (CalcData.BeneathRate.bVisible == false)
            {
                if (GridDataMain.RowDefinitions != null)
                    for (int i = 22; i < 30 + 1; i++)
                        ((Extended.RowDefinitionExtended)GridDataMain.RowDefinitions[i]).Visible = false;
            }
            // Rows 31 through 36 inclusive, the simplified-diagnosis block, are hidden whenever
            // that calculation did not run.
            if (!CalcData.SemiWallamountCalculation.IsCalculated)
            {
                //簡易診断法
                if (GridDataMain.RowDefinitions != null)
                    for (int i = 31; i < 36+1; i++)
                        ((Extended.RowDefinitionExtended)GridDataMain.RowDefinitions[i]).Visible = false;

            }

            // The success flag is copied so the view can react to a stopped calculation.
            // DataContext is assigned last, after every property has been filled in, so bindings
            // pick up the whole new view model at once.
            viewData.CalcStats = CalcData.CalcStats;
            //こちらを見せる
            DataContext = viewData;
        }
    }
}
