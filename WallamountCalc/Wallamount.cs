/*
 * Checks a building of at most two floors against wall-amount rules. Calculation first validates
 * the inputs, then runs, in a fixed order, each check whose flag is set in the mode; each check
 * receives the same DtCalcWallamount by ref. Subclasses supply the input through SetData, which
 * the constructor calls after storing the mode. Each check is a nested CalculateBase that reads
 * the outer instance's floor areas, wall lists and base input. The first check to return a
 * non-empty message ends the run with CalcStats false; otherwise CalcStats ends true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallamountCalc
{
    /// <summary>
    /// 壁量計算情報を取得するクラス
    /// </summary>
    public abstract partial class Wallamount<T>
    {
        /// <summary>
        /// Supplies the floor count, maximum height, ground type, projected areas and wind factor
        /// that the checks read.
        /// </summary>
        public DtWallamountBaseInput WallamountBaseInput { get; set; }
        /// <summary>
        /// Holds bit flags. Calculation overwrites this with its own argument, so Validate sees the
        /// mode passed to Calculation, not the one given to the constructor.
        /// </summary>
        public WALLAMOUNT_CALCULATION_MODE Mode { get; set; }

        public DtFloorArea Floorarea { get; set; }
        public DtBearingWall Bearingwall { get; set; }
        public DtWall Wall { get; set; }
        public DtPillar Pillar { get; set; }

        /// <summary>
        /// A null base input gives 0 floors. That passes the two-floor limit in Validate, and the
        /// wind check then treats the building as single-storey.
        /// </summary>
        public int FloorTotal => WallamountBaseInput?.FloorNumber ?? 0;

        /// <summary>
        /// Minimum ratio of existing to required wall amount for a pass. Calculation copies it into
        /// the sufficiency check, so 1.2 needs existing to be at least 120% of required.
        /// </summary>
        public double SafetyRate { get; set; } = 1.0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected Wallamount(T dat, WALLAMOUNT_CALCULATION_MODE mode = WALLAMOUNT_CALCULATION_MODE.ALL)
        {
            Mode = mode;
            // Mode is stored before SetData runs, so an override of SetData can already read it.
            SetData(dat);
        }

        /// <summary>
        /// Runs from the base constructor before the derived constructor body, so implementations
        /// cannot rely on fields the derived constructor sets.
        /// </summary>
        protected abstract void SetData(T dat);

        /// <summary>
        /// Runs Validate, then each selected check in this order: sufficiency, semi, quarter
        /// balance, eccentricity, direct-below, N value. A non-empty message returns at once with
        /// CalcStats false, so later checks leave their parts of the result untouched. For example,
        /// a mode with only SUFFICIENCY_RATE and N_VALUE set skips the four checks between them.
        /// </summary>
        public virtual DtCalcWallamount Calculation(WALLAMOUNT_CALCULATION_MODE mode = WALLAMOUNT_CALCULATION_MODE.ALL)
        {
            Mode = mode;
            var ans = new DtCalcWallamount();

            string msg = "";

            // Validation failures return before any check runs, so the result then carries only
            // the message.
            if ((msg = Validate()) != "")
            {
                ans.CalcStats = false;
                ans.Message = msg;
                return ans;
            }

            // Masks the mode with one flag's bits; any non-zero result selects the check.
            if ((((ushort)mode) & (ushort)WALLAMOUNT_CALCULATION_MODE.SUFFICIENCY_RATE) > 0)
            {
                var obj = new WallamountSufficiencyRate(this);
                // Only this instance receives the configured SafetyRate; any other
                // WallamountSufficiencyRate keeps its default of 1.0.
                obj.SafetyRate = this.SafetyRate;

                if ((msg = obj.Calculation(ref ans)) != "")
                {
                    ans.CalcStats = false;
                    ans.Message = msg;
                    return ans;
                }
            }


            // If the sufficiency check has not already run, this check runs it itself before its
            // own step.
            if ((((ushort)mode) & (ushort)WALLAMOUNT_CALCULATION_MODE.SEMI_SUFFICIENCY_RATE) > 0)
            {
                var obj = new SemiWallamountSufficiencyRate(this);
                if ((msg = obj.Calculation(ref ans)) != "")
                {
                    ans.CalcStats = false;
                    ans.Message = msg;
                    return ans;
                }
            }

            if ((((ushort)mode) & (ushort)WALLAMOUNT_CALCULATION_MODE.QUARTER_BALANCE) > 0)
            {
                var obj = new QuarterBalance(this);
                if ((msg = obj.Calculation(ref ans)) != "")
                {
                    ans.CalcStats = false;
                    ans.Message = msg;
                    return ans;
                }
            }

            if ((((ushort)mode) & (ushort)WALLAMOUNT_CALCULATION_MODE.ECCENTRICITY_RATIO) > 0)
            {
                var obj = new EccentricityRatio(this);
                if ((msg = obj.Calculation(ref ans)) != "")
                {
                    ans.CalcStats = false;
                    ans.Message = msg;
                    return ans;
                }
            }

            if ((((ushort)mode) & (ushort)WALLAMOUNT_CALCULATION_MODE.DIRECT_BELOW_RATIO) > 0)
            {
                var obj = new DirectBelowRatio(this);
                if ((msg = obj.Calculation(ref ans)) != "")
                {
                    ans.CalcStats = false;
                    ans.Message = msg;
                    return ans;
                }
            }


            if ((((ushort)mode) & (ushort)WALLAMOUNT_CALCULATION_MODE.N_VALUE) > 0)
            {
                var obj = new NValue(this);
                if ((msg = obj.Calculation(ref ans)) != "")
                {
                    ans.CalcStats = false;
                    ans.Message = msg;
                    return ans;
                }
            }


            // Reached only when every selected check returned an empty message, so msg is empty
            // here.
            ans.CalcStats = true;
            ans.Message = msg;

            return ans;
        }

        /// <summary>
        /// Returns the first failing message, or an empty string when all checks pass. It tests for
        /// more than two floors, then total area above 5e8 under METHOD_M or 3e8 otherwise (the
        /// 500㎡ and 300㎡ texts imply mm²). Next, a missing floor area, and finally, outside
        /// METHOD_M, a maximum height above 1.6e4 (16m, so mm).
        /// </summary>
        private string Validate()
        {
            if (FloorTotal > 2)
                return "２階建てを越える建物は計算できません。";

            if ((((ushort)Mode) & (ushort)WALLAMOUNT_CALCULATION_MODE.METHOD_M) > 0)
            {
                if (Floorarea.TotalFloorArea > 5e8)
                    return "延べ面積が500㎡を越える建物は計算できません。";
            }
            else
            {
                if (Floorarea.TotalFloorArea > 3e8)
                    return "延べ面積が300㎡を越える建物は計算できません。";
            }

            // Areas under 0.1 count as not entered. The second floor is tested only when
            // FloorTotal is exactly 2.
            if (Floorarea.FloorArea_1F < 0.1 || (FloorTotal == 2 && Floorarea.FloorArea_2F < 0.1))
                return "壁量床外周が入力されていません。";

            // METHOD_M skips the height limit as well as raising the area limit.
            if ((((ushort)Mode) & (ushort)WALLAMOUNT_CALCULATION_MODE.METHOD_M) <= 0){
                if (WallamountBaseInput.MaxHeigth > 1.600e4)
                    return "最高高さが16mを越える建物は計算できません。";
            }
            return "";
        }

        /// <summary>
        /// Base of the nested checks. Each one keeps the outer instance and returns an empty string
        /// on success, or a message that stops the run.
        /// </summary>
        abstract class CalculateBase
        {
            protected Wallamount<T> wallamount;

            public abstract string Calculation(ref DtCalcWallamount calcWallamount);

            public CalculateBase(Wallamount<T> wallamount)
            {
                this.wallamount = wallamount;
            }
        }


        class WallamountSufficiencyRate : CalculateBase
        {
            /// <summary>
            /// Stays at 1.0 unless the creator sets it, as the outer Calculation does.
            /// </summary>
            public double SafetyRate { get; set; } = 1.0;

            public WallamountSufficiencyRate(Wallamount<T> wallamount) : base(wallamount) { }

            /// <summary>
            /// Steps run in dependency order. Seismic and wind values must exist before
            /// RequiredWallamount copies them, and existing amounts before the ratio judgment; any
            /// message stops the chain.
            /// </summary>
            public override string Calculation(ref DtCalcWallamount calcWallamount)
            {
                string msg = "";


                // 必要壁量算定(地震時)
                if ((msg = new SeismicForce(wallamount).Calculation(ref calcWallamount)) != "") return msg;

                // 必要壁量算定(風圧時)
                if ((msg = new WindPressure(wallamount).Calculation(ref calcWallamount)) != "") return msg;

                // 必要壁量の決定
                if ((msg = new RequiredWallamount(wallamount).Calculation(ref calcWallamount)) != "") return msg;

                // 存在壁量の算定
                if ((msg = new ExistingWallamount(wallamount).Calculation(ref calcWallamount)) != "") return msg;

                // 壁量充足率の算定(判定)
                calcWallamount.WallamountCalculation.X_1F.Judgment = calcWallamount.WallamountCalculation.X_1F.ExistingWallamount
                                                                   / calcWallamount.WallamountCalculation.X_1F.RequiredWallamount >= SafetyRate;
                // Same rule as X_1F: a pass needs existing divided by required to be at least
                // SafetyRate. For example, 18.0 / 15.0 = 1.2 passes at 1.0 and 1.2 but fails at
                // 1.25.
                calcWallamount.WallamountCalculation.Y_1F.Judgment = calcWallamount.WallamountCalculation.Y_1F.ExistingWallamount
                                                                   / calcWallamount.WallamountCalculation.Y_1F.RequiredWallamount >= SafetyRate;
                calcWallamount.WallamountCalculation.X_2F.Judgment = calcWallamount.WallamountCalculation.X_2F.ExistingWallamount
                                                                   / calcWallamount.WallamountCalculation.X_2F.RequiredWallamount >= SafetyRate;
                calcWallamount.WallamountCalculation.Y_2F.Judgment = calcWallamount.WallamountCalculation.Y_2F.ExistingWallamount
                                                                   / calcWallamount.WallamountCalculation.Y_2F.RequiredWallamount >= SafetyRate;

                // 算定済フラグ
                calcWallamount.WallamountCalculation.IsCalculated = true;

                // msg is empty here. The flag set above lets SemiWallamountSufficiencyRate skip
                // rerunning these steps.
                return msg;
            }
        }

        partial class SeismicForce : CalculateBase
        {
            public SeismicForce(Wallamount<T> wallamount) : base(wallamount) { }

            /// <summary>
            /// Builds each floor's requirement from an adjusted area: scale by 0.0001, round up,
            /// scale by 0.1, then multiply by the floor rate and the soft-ground factor. For
            /// example, 50,000,123 gives 5000.0123, ceiling 5001, times 0.1 is 500.1; with rate 15
            /// and factor 1.5 that is 11252.25. X and Y get the same value.
            /// </summary>
            public override string Calculation(ref DtCalcWallamount calcWallamount)
            {
                string msg = "";

                // Rates come from RequiredWallamount_SeismicForce with the floor number; the 2F
                // rate is fetched even for a one-storey building.
                double tempRequiredWallamount1F = RequiredWallamount_SeismicForce(1, false);
                double tempRequiredWallamount2F = RequiredWallamount_SeismicForce(2, false);


                // 地震力による必要壁量

                double tempWallamount1F = Math.Ceiling(
                                        (wallamount.Floorarea.FloorArea_1F + wallamount.Floorarea.LoftAddArea_1F + wallamount.Floorarea.LoftAddArea_2F +
                                         wallamount.Floorarea.OverHangArea_2F  + wallamount.Floorarea.BalconyAreaList_2F.Sum(balcony => balcony.Item1 * 0.4)) * 0.0001)
                                        * 0.1
                                        * tempRequiredWallamount1F
                                        * SoftGroundPremium();

                // Second-floor area adds its loft and subtracts the atrium. The first-floor area
                // above instead adds both lofts, the 2F overhang and 40% of each balcony's Item1,
                // so balconies of 10 and 5 add 6.
                double tempWallamount2F = Math.Ceiling(
                                        (wallamount.Floorarea.FloorArea_2F + + wallamount.Floorarea.LoftAddArea_2F - wallamount.Floorarea.AtriumArea_2F) * 0.0001)
                                        * 0.1
                                        * tempRequiredWallamount2F
                                        * SoftGroundPremium();


                calcWallamount.WallamountCalculation.X_1F.SeismicForce = tempWallamount1F;
                calcWallamount.WallamountCalculation.Y_1F.SeismicForce = tempWallamount1F;

                calcWallamount.WallamountCalculation.X_2F.SeismicForce = tempWallamount2F;
                calcWallamount.WallamountCalculation.Y_2F.SeismicForce = tempWallamount2F;

                // Stored rates include the soft-ground factor, so a rate of 15 on ground type 3 is
                // recorded as 22.5.
                calcWallamount.WallamountCalculation.X_1F.Required_SeismicForce = tempRequiredWallamount1F * SoftGroundPremium();
                calcWallamount.WallamountCalculation.Y_1F.Required_SeismicForce = tempRequiredWallamount1F * SoftGroundPremium();

                calcWallamount.WallamountCalculation.X_2F.Required_SeismicForce = tempRequiredWallamount2F * SoftGroundPremium();
                calcWallamount.WallamountCalculation.Y_2F.Required_SeismicForce = tempRequiredWallamount2F * SoftGroundPremium();

                return msg;
            }


            /// <summary>
            /// 軟弱地盤の割増し
            /// </summary>
            /// <returns></returns>
            internal double SoftGroundPremium()
            {
                // Only ground type 3 gets 1.5; every other value, including 0, gives 1.0.
                if (wallamount.WallamountBaseInput.GroundType != 3)
                    return 1.0;

                return 1.5;
            }

            /// <summary>
            /// Returns the rows whose value at index pos equals val, in their original order. No
            /// match gives an empty array, and a row with fewer than pos+1 entries throws
            /// IndexOutOfRangeException.
            /// </summary>
            internal int[][] RateMappingFilter(int pos, int val, int[][] WallAmountRateMapping)
            {
                var result = new List<int[]>();
                foreach (var mp in WallAmountRateMapping)
                {
                    if (mp[pos] == val)
                        result.Add(mp);
                }
                return result.ToArray();
            }
        }

        class WindPressure : CalculateBase
        {
            public WindPressure(Wallamount<T> wallamount) : base(wallamount) { }

            /// <summary>
            /// Sets each floor and direction's requirement to projected area times the input wind
            /// factor times 0.001. For example, an area of 12,000 with factor 50 gives 600. The
            /// stored area and factor let the breakdown be shown alongside the result.
            /// </summary>
            public override string Calculation(ref DtCalcWallamount calcWallamount)
            {
                double tempProjectedArea_X_1F = 0,  // 風圧力を負担する見付面積を算出する (X方向、一階)
                       tempProjectedArea_Y_1F = 0;  // 風圧力を負担する見付面積を算出する (Y方向、一階)

                double tempProjectedArea_X_2F = 0,  // 風圧力を負担する見付面積を算出する (X方向、二階)
                       tempProjectedArea_Y_2F = 0;  // 風圧力を負担する見付面積を算出する (Y方向、二階)


                // 風圧力を負担する見付面積を算出する (一階)
                // ===============================================
                // 基礎見付上面よりの高さが1mを超える部分の見付面積
                tempProjectedArea_X_1F = wallamount.WallamountBaseInput.ProjectedArea_X_1F_UP;
                // For two floors, the first floor also carries both second-floor projected areas,
                // and in every case the roof area.
                tempProjectedArea_Y_1F = wallamount.WallamountBaseInput.ProjectedArea_Y_1F_UP;

                // ２階建ての場合
                if (wallamount.FloorTotal > 1)
                {
                    // 一階建物の２階高さ分の見付面積を追加
                    tempProjectedArea_X_1F += wallamount.WallamountBaseInput.ProjectedArea_X_2F_BM +
                                              wallamount.WallamountBaseInput.ProjectedArea_X_2F_UP;
                    tempProjectedArea_Y_1F += wallamount.WallamountBaseInput.ProjectedArea_Y_2F_BM +
                                              wallamount.WallamountBaseInput.ProjectedArea_Y_2F_UP;
                }

                // 2階の床レベルから屋上床面までの見上げ面積も含む
                tempProjectedArea_X_1F += wallamount.WallamountBaseInput.ProjectedArea_X_ROOF;
                tempProjectedArea_Y_1F += wallamount.WallamountBaseInput.ProjectedArea_Y_ROOF;


                // 風圧力を負担する見付面積を算出する (二階)
                // ===============================================
                // ２階建ての場合
                if (wallamount.FloorTotal > 1)
                {
                    // 二階高さ分の見付面積を追加
                    tempProjectedArea_X_2F = wallamount.WallamountBaseInput.ProjectedArea_X_2F_UP;
                    tempProjectedArea_Y_2F = wallamount.WallamountBaseInput.ProjectedArea_Y_2F_UP;

                    // 2階の床レベルから屋上床面までの見上げ面積も含む
                    tempProjectedArea_X_2F += wallamount.WallamountBaseInput.ProjectedArea_X_ROOF;
                    tempProjectedArea_Y_2F += wallamount.WallamountBaseInput.ProjectedArea_Y_ROOF;
                }

                // 必要壁量(風圧力時)
                calcWallamount.WallamountCalculation.X_1F.WindPressure = tempProjectedArea_X_1F * RequireWallamount_WindPressure() * 0.001;
                calcWallamount.WallamountCalculation.Y_1F.WindPressure = tempProjectedArea_Y_1F * RequireWallamount_WindPressure() * 0.001;

                calcWallamount.WallamountCalculation.X_2F.WindPressure = tempProjectedArea_X_2F * RequireWallamount_WindPressure() * 0.001;
                calcWallamount.WallamountCalculation.Y_2F.WindPressure = tempProjectedArea_Y_2F * RequireWallamount_WindPressure() * 0.001;

                calcWallamount.WallamountCalculation.X_1F.ProjectedArea = tempProjectedArea_X_1F;
                calcWallamount.WallamountCalculation.Y_1F.ProjectedArea = tempProjectedArea_Y_1F;

                calcWallamount.WallamountCalculation.X_2F.ProjectedArea = tempProjectedArea_X_2F;
                calcWallamount.WallamountCalculation.Y_2F.ProjectedArea = tempProjectedArea_Y_2F;

                calcWallamount.WallamountCalculation.X_1F.MultiplicationFactor_WindPressure = RequireWallamount_WindPressure();
                calcWallamount.WallamountCalculation.Y_1F.MultiplicationFactor_WindPressure = RequireWallamount_WindPressure();

                calcWallamount.WallamountCalculation.X_2F.MultiplicationFactor_WindPressure = RequireWallamount_WindPressure();
                calcWallamount.WallamountCalculation.Y_2F.MultiplicationFactor_WindPressure = RequireWallamount_WindPressure();

                return "";
            }

            /// <summary>
            /// Reads the factor directly from the base input, so every floor and direction uses the
            /// same value.
            /// </summary>
            internal double RequireWallamount_WindPressure()
            {
                return wallamount.WallamountBaseInput.Wallamount_WindPressure;
            }
        }

        /// <summary>
        /// Copies the seismic and wind values into the RequiredWallamount_* fields for each floor
        /// and direction, and always returns an empty string.
        /// </summary>
        class RequiredWallamount : CalculateBase
        {
            public RequiredWallamount(Wallamount<T> wallamount) : base(wallamount) { }

            public override string Calculation(ref DtCalcWallamount calcWallamount)
            {
                calcWallamount.WallamountCalculation.X_1F.RequiredWallamount_SeismicForce = calcWallamount.WallamountCalculation.X_1F.SeismicForce;
                calcWallamount.WallamountCalculation.Y_1F.RequiredWallamount_SeismicForce = calcWallamount.WallamountCalculation.Y_1F.SeismicForce;
                calcWallamount.WallamountCalculation.X_2F.RequiredWallamount_SeismicForce = calcWallamount.WallamountCalculation.X_2F.SeismicForce;
                calcWallamount.WallamountCalculation.Y_2F.RequiredWallamount_SeismicForce = calcWallamount.WallamountCalculation.Y_2F.SeismicForce;

                calcWallamount.WallamountCalculation.X_1F.RequiredWallamount_WindPressure = calcWallamount.WallamountCalculation.X_1F.WindPressure;
                calcWallamount.WallamountCalculation.Y_1F.RequiredWallamount_WindPressure = calcWallamount.WallamountCalculation.Y_1F.WindPressure;
                calcWallamount.WallamountCalculation.X_2F.RequiredWallamount_WindPressure = calcWallamount.WallamountCalculation.X_2F.WindPressure;
                calcWallamount.WallamountCalculation.Y_2F.RequiredWallamount_WindPressure = calcWallamount.WallamountCalculation.Y_2F.WindPressure;

                return "";
            }
        }

        class ExistingWallamount : CalculateBase
        {
            public ExistingWallamount(Wallamount<T> wallamount) : base(wallamount) { }

            public override string Calculation(ref DtCalcWallamount calcWallamount)
            {
                // Both floors are summed even for one storey, so BearingWallList_2F must not be
                // null or the foreach throws.
                var temp1F = CalcExistingWallamount(wallamount.Bearingwall.BearingWallList_1F);
                var temp2F = CalcExistingWallamount(wallamount.Bearingwall.BearingWallList_2F);


                calcWallamount.WallamountCalculation.X_1F.ExistingWallamount = temp1F.Item1;
                calcWallamount.WallamountCalculation.Y_1F.ExistingWallamount = temp1F.Item2;

                calcWallamount.WallamountCalculation.X_2F.ExistingWallamount = temp2F.Item1;
                calcWallamount.WallamountCalculation.Y_2F.ExistingWallamount = temp2F.Item2;

                return "";
            }

            /// <summary>
            /// 壁量を算定する
            /// </summary>
            public static (double, double) CalcExistingWallamount(List<DtBearingWall.BearingWallInfo> wallList)
            {
                // Totals lengths per direction: direction 0 goes to the first value (X), any other
                // direction to the second (Y).
                double v1 = 0;
                double v2 = 0;

                var checkLines = new List<(DtBearingWall.BearingWallInfo, int)>();

                // A BearingWallInfoList contributes its DistinctList; any other list is walked as
                // is.
                foreach (var wall in (wallList as DtBearingWall.BearingWallInfoList<DtBearingWall.BearingWallInfo>)?.DistinctList ?? wallList)
                {
                    var ls_x1 = wall.LineCoordinate.p1;
                    var ls_x2 = wall.LineCoordinate.p2;
                    // The default contribution is the wall's valid magnified length; a wall tied
                    // to a base wall replaces it below.
                    var length = wall.ValidMagnificationWallLength;
                    if (wall.BaseWall != null)
                    {
                        // Walls sharing one base wall and direction count once. The first adds the
                        // base wall's value, and later ones are skipped here.
                        if (checkLines.Any(lst => lst.Item1 == wall.BaseWall && lst.Item2 == wall.WallDirection))
                            continue;

                        CG.V2D v;
                        v = new CG.V2D();
                        double d = 0;
                        // ppvd fills v and d from the base wall's two endpoints. The contribution
                        // is then the square of v.X (direction 0) or v.Y, times d, times the base
                        // wall's magnification. For example, v.X 0.6, d 4000 and magnification 2.5
                        // give 0.36 × 4000 × 2.5 = 3600.
                        jalronix.G2.ppvd(wall.BaseWall.LineCoordinate.p1, wall.BaseWall.LineCoordinate.p2, out v, out d);

                        length = Math.Pow(wall.WallDirection == 0 ? v.X : v.Y, 2) * d * wall.BaseWall.Magnification;

                        // Recorded after use so that later walls with the same base wall and
                        // direction are skipped.
                        checkLines.Add((wall.BaseWall, wall.WallDirection));
                    }

                    if (wall.WallDirection == 0)
                    {
                        v1 += length;
                    }
                    else
                    {
                        v2 += length;
                    }
                }

                return (v1, v2);
            }


        }

        class SemiWallamountSufficiencyRate : CalculateBase
        {
            public SemiWallamountSufficiencyRate(Wallamount<T> wallamount) : base(wallamount) { }

            /// <summary>
            /// Runs the full sufficiency check first if it has not run, then the semi amounts. That
            /// inner check is built without copying SafetyRate, so its judgments use 1.0.
            /// </summary>
            public override string Calculation(ref DtCalcWallamount calcWallamount)
            {
                string msg = "";

                if (!calcWallamount.WallamountCalculation.IsCalculated)
                {
                    if ((msg = new WallamountSufficiencyRate(wallamount).Calculation(ref calcWallamount)) != "") return msg;
                }

                // 存在半壁量の算定
                if ((msg = new ExistingSemiWallamount(wallamount).Calculation(ref calcWallamount)) != "") return msg;

                // 換気等講習会の半壁量充足率の算定(判定)
                calcWallamount.SemiWallamountCalculation.X_1F.Judgment = calcWallamount.SemiWallamountCalculation.X_1F.WallRatio < 0.5;
                // A floor and direction passes only when its rounded ratio is below 0.5, so
                // exactly 0.50 fails.
                calcWallamount.SemiWallamountCalculation.Y_1F.Judgment = calcWallamount.SemiWallamountCalculation.Y_1F.WallRatio < 0.5;
                calcWallamount.SemiWallamountCalculation.X_2F.Judgment = calcWallamount.SemiWallamountCalculation.X_2F.WallRatio < 0.5;
                calcWallamount.SemiWallamountCalculation.Y_2F.Judgment = calcWallamount.SemiWallamountCalculation.Y_2F.WallRatio < 0.5;

                // 算定済フラグ
                calcWallamount.SemiWallamountCalculation.IsCalculated = true;
                // msg is empty here, and IsCalculated marks the semi results as filled.
                return msg;
            }
        }

        class ExistingSemiWallamount : CalculateBase
        {
            public ExistingSemiWallamount(Wallamount<T> wallamount) : base(wallamount) { }

            public override string Calculation(ref DtCalcWallamount calcWallamount)
            {
                // Required amounts are copied from the sufficiency results, so that check must
                // have run first, as SemiWallamountSufficiencyRate ensures.
                calcWallamount.SemiWallamountCalculation.X_1F.RequiredWallamount = calcWallamount.WallamountCalculation.X_1F.RequiredWallamount;
                calcWallamount.SemiWallamountCalculation.Y_1F.RequiredWallamount = calcWallamount.WallamountCalculation.Y_1F.RequiredWallamount;
                calcWallamount.SemiWallamountCalculation.X_2F.RequiredWallamount = calcWallamount.WallamountCalculation.X_2F.RequiredWallamount;
                calcWallamount.SemiWallamountCalculation.Y_2F.RequiredWallamount = calcWallamount.WallamountCalculation.Y_2F.RequiredWallamount;

                // Uses the same per-direction split as the existing-wall totals but counts only
                // WallType 10.
                var temp1F = CalcExistingSemiWallamount(wallamount.Bearingwall.BearingWallList_1F);
                var temp2F = CalcExistingSemiWallamount(wallamount.Bearingwall.BearingWallList_2F);


                calcWallamount.SemiWallamountCalculation.X_1F.ExistingSemiWallamount = temp1F.Item1;
                calcWallamount.SemiWallamountCalculation.Y_1F.ExistingSemiWallamount = temp1F.Item2;

                calcWallamount.SemiWallamountCalculation.X_2F.ExistingSemiWallamount = temp2F.Item1;
                calcWallamount.SemiWallamountCalculation.Y_2F.ExistingSemiWallamount = temp2F.Item2;


                // 半壁の充足率 = 存在半壁量（X,Y）/必要壁量（X,Y）比率は小数点以下２位とすること
                calcWallamount.SemiWallamountCalculation.X_1F.WallRatio
                    = Math.Ceiling(calcWallamount.SemiWallamountCalculation.X_1F.ExistingSemiWallamount / calcWallamount.SemiWallamountCalculation.X_1F.RequiredWallamount * 100) * 0.01;
                // Ratios round up to two decimals: 4.312 / 10 = 0.4312, times 100 is 43.12,
                // ceiling 44, times 0.01 gives 0.44. Because of the round-up, a raw 0.4901 becomes
                // 0.50 and fails the below-0.5 judgment.
                calcWallamount.SemiWallamountCalculation.Y_1F.WallRatio
                    = Math.Ceiling(calcWallamount.SemiWallamountCalculation.Y_1F.ExistingSemiWallamount / calcWallamount.SemiWallamountCalculation.Y_1F.RequiredWallamount * 100) * 0.01;

                calcWallamount.SemiWallamountCalculation.X_2F.WallRatio
                    = Math.Ceiling(calcWallamount.SemiWallamountCalculation.X_2F.ExistingSemiWallamount / calcWallamount.SemiWallamountCalculation.X_2F.RequiredWallamount * 100) * 0.01;
                calcWallamount.SemiWallamountCalculation.Y_2F.WallRatio
                    = Math.Ceiling(calcWallamount.SemiWallamountCalculation.Y_2F.ExistingSemiWallamount / calcWallamount.SemiWallamountCalculation.Y_2F.RequiredWallamount * 100) * 0.01;
                return "";
            }

            /// <summary>
            /// 半壁量を算定する
            /// 　ただし、「換気等講習会資料」に記載されている「半壁量（各階各方向）」の定義は「２倍した値の２００分の」
            /// </summary>
            public static (double, double) CalcExistingSemiWallamount(List<DtBearingWall.BearingWallInfo> wallList)
            {
                // Only WallType 10 walls count. Base walls are not consulted here, so each wall
                // adds its own valid magnified length, and shared base walls are not
                // de-duplicated.
                double v1 = 0;
                double v2 = 0;

                foreach (var wall in (wallList as DtBearingWall.BearingWallInfoList<DtBearingWall.BearingWallInfo>)?.DistinctList ?? wallList)
                {
                    if (wall.WallType != 10) continue;

                    var ls_x1 = wall.LineCoordinate.p1;
                    var ls_x2 = wall.LineCoordinate.p2;
                    var length = wall.ValidMagnificationWallLength;

                    if (wall.WallDirection == 0)
                    {
                        v1 += length;
                    }
                    else
                    {
                        v2 += length;
                    }
                }
                return (v1, v2);
            }
        }

        partial class QuarterBalance : CalculateBase
        {
            public QuarterBalance(Wallamount<T> wallamount) : base(wallamount) { }
        }
    }
}
