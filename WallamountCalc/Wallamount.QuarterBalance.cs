/*
 * Checks, for each floor and each direction, how evenly the bearing walls are spread, and copies
 * eccentricity results into the result object; these are the quarter-balance and eccentricity
 * steps of a wall-amount calculation. QuarterBalance.Calculation works in a fixed order: floor
 * area per quarter, existing wall amount, required wall amount, fill rate per quarter, the ratio
 * of the two fill rates in each direction, and finally a pass/fail judgment. It reads the
 * inherited wallamount object (its Floorarea, Bearingwall and a new SeismicForce built from it)
 * and writes into calcWallamount.QuarterBalance, with each later stage reading arrays an earlier
 * stage filled. EccentricityRatio only copies centre of gravity, centre of rigidity and
 * eccentricity values that Floorarea and Bearingwall already hold. It then adds existing wall
 * totals and a threshold judgment. DirectBelowRatio is shown here only as a constructor that
 * passes the wall-amount object to the base class.
 */
using System;
using WallamountCalc;

namespace WallamountCalc
{
    /// <summary>
    /// 壁量計算法に関するクラス
    /// </summary>
    public abstract partial class Wallamount<T>
    {
        // ------------ 計算クラスの継承クラス　------------

        // ============ 4分の1バランス計算　============

        /// <summary>
        /// 4分の1バランス計算
        /// </summary>
        private partial class QuarterBalance : CalculateBase
        {
            /// <summary>
            /// 4分の1バランス計算
            /// </summary>
            public override string Calculation(ref DtCalcWallamount calcWallamount)
            {
                // The quarter coordinates go from Floorarea into Bearingwall before anything else,
                // so Bearingwall holds the same quarter boundaries as the floor areas. The result
                // object then receives the 1F and 2F values from Bearingwall; the single-story 1F
                // coordinate is copied to Bearingwall only and never reaches the result.
                wallamount.Bearingwall.QuarterFloorCoordinate_1F = wallamount.Floorarea.QuarterFloorCoordinate_1F;
                wallamount.Bearingwall.QuarterFloorCoordinate_1F_SingleStory = wallamount.Floorarea.QuarterFloorCoordinate_1F_SingleStory;
                wallamount.Bearingwall.QuarterFloorCoordinate_2F = wallamount.Floorarea.QuarterFloorCoordinate_2F;

                calcWallamount.QuarterBalance.QuarterFloorCoordinate_1F = wallamount.Bearingwall.QuarterFloorCoordinate_1F;
                calcWallamount.QuarterBalance.QuarterFloorCoordinate_2F = wallamount.Bearingwall.QuarterFloorCoordinate_2F;

                // Every QuarterBalanceInfo local below (bXF1, bXF1_S, bXF1_BALC, bXF1_EXA,
                // bXF1_REQ, bXF1_FILL and their Y and 2F counterparts) reads the same X_1F, Y_1F,
                // X_2F or Y_2F property. The arrays they write into are therefore shared, and each
                // stage sees what the earlier stages stored.
                DtCalcWallamount.QuarterBalanceInfo bXF1 = calcWallamount.QuarterBalance.X_1F;
                DtCalcWallamount.QuarterBalanceInfo bYF1 = calcWallamount.QuarterBalance.Y_1F;

                // 床面積
                bXF1.FloorArea_NonSingleStory[0] = WCMath.NaN2Zero(wallamount.Floorarea.QuarterFloorArea_1F.Item4 / 10d);
                // The quarter tuples map to slots the same way throughout the method: in X, slot 0
                // comes from Item4 and slot 1 from Item2; in Y, slot 0 comes from Item1 and slot 1
                // from Item3. Every area is divided by 10 before it is stored, so a quarter area
                // of 250 becomes 25.
                bXF1.FloorArea_NonSingleStory[1] = WCMath.NaN2Zero(wallamount.Floorarea.QuarterFloorArea_1F.Item2 / 10d);
                bYF1.FloorArea_NonSingleStory[0] = WCMath.NaN2Zero(wallamount.Floorarea.QuarterFloorArea_1F.Item1 / 10d);
                bYF1.FloorArea_NonSingleStory[1] = WCMath.NaN2Zero(wallamount.Floorarea.QuarterFloorArea_1F.Item3 / 10d);

                // 平屋部分の床面積
                DtCalcWallamount.QuarterBalanceInfo bXF1_S = calcWallamount.QuarterBalance.X_1F;
                // These are the same X_1F and Y_1F objects as bXF1 and bYF1; only the arrays
                // written to differ.
                DtCalcWallamount.QuarterBalanceInfo bYF1_S = calcWallamount.QuarterBalance.Y_1F;

                // The single-story floor area uses the same Item4/Item2 and Item1/Item3 slot order
                // and the same division by 10 as the non-single-story area.
                bXF1_S.FloorArea_SingleStory[0] = WCMath.NaN2Zero(wallamount.Floorarea.QuarterFloorArea_1F_SingleStory.Item4 / 10d);
                bXF1_S.FloorArea_SingleStory[1] = WCMath.NaN2Zero(wallamount.Floorarea.QuarterFloorArea_1F_SingleStory.Item2 / 10d);
                bYF1_S.FloorArea_SingleStory[0] = WCMath.NaN2Zero(wallamount.Floorarea.QuarterFloorArea_1F_SingleStory.Item1 / 10d);
                bYF1_S.FloorArea_SingleStory[1] = WCMath.NaN2Zero(wallamount.Floorarea.QuarterFloorArea_1F_SingleStory.Item3 / 10d);

                // 平1F(2階建て)
                bXF1_S.FloorArea_SingleStory[0] += WCMath.NaN2Zero(wallamount.Floorarea.QuarterLoftArea_1F_SingleStory.Item4 / 10d);
                // Loft area on the single-story side is added on top of the single-story floor
                // area, not stored separately. Example: a floor area of 120 and a loft area of 30
                // give 12 + 3 = 15 in that slot.
                bXF1_S.FloorArea_SingleStory[1] += WCMath.NaN2Zero(wallamount.Floorarea.QuarterLoftArea_1F_SingleStory.Item2 / 10d);
                bYF1_S.FloorArea_SingleStory[0] += WCMath.NaN2Zero(wallamount.Floorarea.QuarterLoftArea_1F_SingleStory.Item1 / 10d);
                bYF1_S.FloorArea_SingleStory[1] += WCMath.NaN2Zero(wallamount.Floorarea.QuarterLoftArea_1F_SingleStory.Item3 / 10d);

                // If a quarter has any non-single-story area, its single-story area is folded into
                // it and cleared. Example: non-single-story 20 and single-story 5 become 25 and 0.
                // If the non-single-story area is 0, the 5 stays in the single-story slot and is
                // later checked against the single-story requirement.
                if (bXF1.FloorArea_NonSingleStory[0] >0)
                {
                    bXF1.FloorArea_NonSingleStory[0] += bXF1.FloorArea_SingleStory[0];
                    bXF1.FloorArea_SingleStory[0] = 0;
                }
                if (bXF1.FloorArea_NonSingleStory[1] > 0)
                {
                    bXF1.FloorArea_NonSingleStory[1] += bXF1.FloorArea_SingleStory[1];
                    bXF1.FloorArea_SingleStory[1] = 0;
                }

                if (bYF1.FloorArea_NonSingleStory[0] > 0)
                {
                    bYF1.FloorArea_NonSingleStory[0] += bYF1.FloorArea_SingleStory[0];
                    bYF1.FloorArea_SingleStory[0] = 0;
                }
                if (bYF1.FloorArea_NonSingleStory[1] > 0)
                {
                    bYF1.FloorArea_NonSingleStory[1] += bYF1.FloorArea_SingleStory[1];
                    bYF1.FloorArea_SingleStory[1] = 0;
                }


                // 2Fの4分の1バランスをフレームで分けるよ
                DtCalcWallamount.QuarterBalanceInfo bXF2 = calcWallamount.QuarterBalance.X_2F;
                // The second floor fills only the non-single-story slots, with the same slot
                // mapping and scaling as 1F; it has no single-story split and no balcony share.
                DtCalcWallamount.QuarterBalanceInfo bYF2 = calcWallamount.QuarterBalance.Y_2F;
                bXF2.FloorArea_NonSingleStory[0] = WCMath.NaN2Zero(wallamount.Floorarea.QuarterFloorArea_2F.Item4 / 10d);
                bXF2.FloorArea_NonSingleStory[1] = WCMath.NaN2Zero(wallamount.Floorarea.QuarterFloorArea_2F.Item2 / 10d);
                bYF2.FloorArea_NonSingleStory[0] = WCMath.NaN2Zero(wallamount.Floorarea.QuarterFloorArea_2F.Item1 / 10d);
                bYF2.FloorArea_NonSingleStory[1] = WCMath.NaN2Zero(wallamount.Floorarea.QuarterFloorArea_2F.Item3 / 10d);

                // バルコニー面積
                DtCalcWallamount.QuarterBalanceInfo bXF1_BALC = calcWallamount.QuarterBalance.X_1F;
                DtCalcWallamount.QuarterBalanceInfo bYF1_BALC = calcWallamount.QuarterBalance.Y_1F;

                // 40% of the 2F balcony area in each quarter is added to the 1F non-single-story
                // area. This runs after the folding above, so balcony area never moves
                // single-story area. Example: a balcony value of 50 adds 50 / 10 * 0.4 = 2.
                bXF1_BALC.FloorArea_NonSingleStory[0] += WCMath.NaN2Zero(wallamount.Floorarea.QuarterBalconyArea_2F.Item4 / 10d * 0.4);
                bXF1_BALC.FloorArea_NonSingleStory[1] += WCMath.NaN2Zero(wallamount.Floorarea.QuarterBalconyArea_2F.Item2 / 10d * 0.4);
                bYF1_BALC.FloorArea_NonSingleStory[0] += WCMath.NaN2Zero(wallamount.Floorarea.QuarterBalconyArea_2F.Item1 / 10d * 0.4);
                bYF1_BALC.FloorArea_NonSingleStory[1] += WCMath.NaN2Zero(wallamount.Floorarea.QuarterBalconyArea_2F.Item3 / 10d * 0.4);


                // 既存壁量
                var AAA = wallamount.Bearingwall.QuarterBearingWall_1F;

                // 壁種別10は除く
                var eX_plus1 = ExistingWallamount.CalcExistingWallamount(AAA.Item4.FindAll(xxx => !(xxx.WallType== 10)));
                // FindAll builds a new list without WallType 10 walls before the existing wall
                // amount is summed, so the source quarter lists are left as they are. The same
                // exclusion is repeated for the single-story and 2F lists.
                var eX_minus1 = ExistingWallamount.CalcExistingWallamount(AAA.Item2.FindAll(xxx => !(xxx.WallType == 10)));
                var eY_plus1 = ExistingWallamount.CalcExistingWallamount(AAA.Item1.FindAll(xxx => !(xxx.WallType == 10)));
                var eY_minus1 = ExistingWallamount.CalcExistingWallamount(AAA.Item3.FindAll(xxx => !(xxx.WallType == 10)));

                DtCalcWallamount.QuarterBalanceInfo bXF1_EXA = calcWallamount.QuarterBalance.X_1F;
                DtCalcWallamount.QuarterBalanceInfo bYF1_EXA = calcWallamount.QuarterBalance.Y_1F;
                // CalcExistingWallamount returns a pair. Item1 is used for the X direction and
                // Item2 for Y, even though each call is given the wall list of a single quarter.
                bXF1_EXA.ExistingWallamount_NonSingleStory[0] = WCMath.NaN2Zero(eX_plus1.Item1);
                bXF1_EXA.ExistingWallamount_NonSingleStory[1] = WCMath.NaN2Zero(eX_minus1.Item1);
                bYF1_EXA.ExistingWallamount_NonSingleStory[0] = WCMath.NaN2Zero(eY_plus1.Item2);
                bYF1_EXA.ExistingWallamount_NonSingleStory[1] = WCMath.NaN2Zero(eY_minus1.Item2);



                // 平屋用
                var AAA_SS = wallamount.Bearingwall.QuarterBearingWall_1F_SingleStory;

                // The single-story wall lists for 1F go through the same exclusion and slot
                // mapping, into the ExistingWallamount_SingleStory arrays.
                var eX_plus1_SS = ExistingWallamount.CalcExistingWallamount(AAA_SS.Item4.FindAll(xxx => !(xxx.WallType == 10)));
                var eX_minus1_SS = ExistingWallamount.CalcExistingWallamount(AAA_SS.Item2.FindAll(xxx => !(xxx.WallType == 10)));
                var eY_plus1_SS = ExistingWallamount.CalcExistingWallamount(AAA_SS.Item1.FindAll(xxx => !(xxx.WallType == 10)));
                var eY_minus1_SS = ExistingWallamount.CalcExistingWallamount(AAA_SS.Item3.FindAll(xxx => !(xxx.WallType == 10)));



                DtCalcWallamount.QuarterBalanceInfo bXF1_EXA_SS = calcWallamount.QuarterBalance.X_1F;
                DtCalcWallamount.QuarterBalanceInfo bYF1_EXA_SS = calcWallamount.QuarterBalance.Y_1F;
                bXF1_EXA_SS.ExistingWallamount_SingleStory[0] = WCMath.NaN2Zero(eX_plus1_SS.Item1);
                bXF1_EXA_SS.ExistingWallamount_SingleStory[1] = WCMath.NaN2Zero(eX_minus1_SS.Item1);
                bYF1_EXA_SS.ExistingWallamount_SingleStory[0] = WCMath.NaN2Zero(eY_plus1_SS.Item2);
                bYF1_EXA_SS.ExistingWallamount_SingleStory[1] = WCMath.NaN2Zero(eY_minus1_SS.Item2);

                if (bXF1_EXA_SS.FloorArea_NonSingleStory[0] > 0)
                {
                    bXF1_EXA_SS.ExistingWallamount_NonSingleStory[0] += bXF1_EXA_SS.ExistingWallamount_SingleStory[0];
                    bXF1_EXA_SS.ExistingWallamount_SingleStory[0] = 0;
                }
                if (bXF1_EXA_SS.FloorArea_NonSingleStory[1] > 0)
                {
                    bXF1_EXA_SS.ExistingWallamount_NonSingleStory[1] += bXF1_EXA_SS.ExistingWallamount_SingleStory[1];
                    bXF1_EXA_SS.ExistingWallamount_SingleStory[1] = 0;
                }

                if (bYF1_EXA_SS.FloorArea_NonSingleStory[0] > 0)
                {
                    bYF1_EXA_SS.ExistingWallamount_NonSingleStory[0] += bYF1_EXA_SS.ExistingWallamount_SingleStory[0];
                    bYF1_EXA_SS.ExistingWallamount_SingleStory[0] = 0;
                }
                if (bYF1_EXA_SS.FloorArea_NonSingleStory[1] > 0)
                {
                    bYF1_EXA_SS.ExistingWallamount_NonSingleStory[1] += bYF1_EXA_SS.ExistingWallamount_SingleStory[1];
                    bYF1_EXA_SS.ExistingWallamount_SingleStory[1] = 0;
                }

                // The 2F walls have no single-story split, so only the non-single-story slots are
                // filled.
                var AAA02 = wallamount.Bearingwall.QuarterBearingWall_2F;
                var eX_plus2 = ExistingWallamount.CalcExistingWallamount(AAA02.Item4.FindAll(xxx => !(xxx.WallType == 10)));
                var eX_minus2 = ExistingWallamount.CalcExistingWallamount(AAA02.Item2.FindAll(xxx => !(xxx.WallType == 10)));
                var eY_plus2 = ExistingWallamount.CalcExistingWallamount(AAA02.Item1.FindAll(xxx => !(xxx.WallType == 10)));
                var eY_minus2 = ExistingWallamount.CalcExistingWallamount(AAA02.Item3.FindAll(xxx => !(xxx.WallType == 10)));

                DtCalcWallamount.QuarterBalanceInfo bXF2_EXA = calcWallamount.QuarterBalance.X_2F;
                DtCalcWallamount.QuarterBalanceInfo bYF2_EXA = calcWallamount.QuarterBalance.Y_2F;
                bXF2_EXA.ExistingWallamount_NonSingleStory[0] = WCMath.NaN2Zero(eX_plus2.Item1);
                bXF2_EXA.ExistingWallamount_NonSingleStory[1] = WCMath.NaN2Zero(eX_minus2.Item1);
                bYF2_EXA.ExistingWallamount_NonSingleStory[0] = WCMath.NaN2Zero(eY_plus2.Item2);
                bYF2_EXA.ExistingWallamount_NonSingleStory[1] = WCMath.NaN2Zero(eY_minus2.Item2);

                // 必要壁量
                SeismicForce sf = new SeismicForce(wallamount);
                // The required amount per unit area is the seismic-force value for floor 1
                // (non-single-story flag false) times the soft-ground premium. The quarter
                // requirement is area × that product × 0.000001. Example: area 20 and a product of
                // 500 give 20 * 500 * 0.000001 = 0.01.
                var reqWall1 = sf.RequiredWallamount_SeismicForce(1, false) * sf.SoftGroundPremium();
                DtCalcWallamount.QuarterBalanceInfo bXF1_REQ = calcWallamount.QuarterBalance.X_1F;
                DtCalcWallamount.QuarterBalanceInfo bYF1_REQ = calcWallamount.QuarterBalance.Y_1F;
                bXF1_REQ.RequiredWallamount[0] = bXF1_REQ.FloorArea_NonSingleStory[0] * reqWall1 * 0.000001;
                bXF1_REQ.RequiredWallamount[1] = bXF1_REQ.FloorArea_NonSingleStory[1] * reqWall1 * 0.000001;
                bYF1_REQ.RequiredWallamount[0] = bYF1_REQ.FloorArea_NonSingleStory[0] * reqWall1 * 0.000001;
                bYF1_REQ.RequiredWallamount[1] = bYF1_REQ.FloorArea_NonSingleStory[1] * reqWall1 * 0.000001;


                // The seismic-force and soft-ground values kept for display are written only for
                // quarters with non-single-story area. A quarter with zero area keeps whatever
                // those arrays already held.
                if (bXF1_REQ.FloorArea_NonSingleStory[0] > 0)
                {
                    bXF1_REQ.RequiredWallamount_SeismicForce[0] = sf.RequiredWallamount_SeismicForce(1, false);
                    bXF1_REQ.SoftGroundPremium[0] = sf.SoftGroundPremium();
                }
                if (bXF1_REQ.FloorArea_NonSingleStory[1] > 0)
                {
                    bXF1_REQ.RequiredWallamount_SeismicForce[1] = sf.RequiredWallamount_SeismicForce(1, false);
                    bXF1_REQ.SoftGroundPremium[1] = sf.SoftGroundPremium();
                }
                if (bYF1_REQ.FloorArea_NonSingleStory[0] > 0)
                {
                    bYF1_REQ.RequiredWallamount_SeismicForce[0] = sf.RequiredWallamount_SeismicForce(1, false);
                    bYF1_REQ.SoftGroundPremium[0] = sf.SoftGroundPremium();
                }
                if (bYF1_REQ.FloorArea_NonSingleStory[1] > 0)
                {
                    bYF1_REQ.RequiredWallamount_SeismicForce[1] = sf.RequiredWallamount_SeismicForce(1, false);
                    bYF1_REQ.SoftGroundPremium[1] = sf.SoftGroundPremium();
                }

                // The single-story requirement uses the same floor number with the flag set to
                // true, applied to the single-story floor area that survived the folding step.
                var reqWall1_SS = sf.RequiredWallamount_SeismicForce(1,true) * sf.SoftGroundPremium();
                DtCalcWallamount.QuarterBalanceInfo bXF1_REQ_SS = calcWallamount.QuarterBalance.X_1F;
                DtCalcWallamount.QuarterBalanceInfo bYF1_REQ_SS = calcWallamount.QuarterBalance.Y_1F;
                bXF1_REQ_SS.RequiredWallamount_SingleStory[0] = bXF1_REQ_SS.FloorArea_SingleStory[0] * reqWall1_SS * 0.000001;
                bXF1_REQ_SS.RequiredWallamount_SingleStory[1] = bXF1_REQ_SS.FloorArea_SingleStory[1] * reqWall1_SS * 0.000001;
                bYF1_REQ_SS.RequiredWallamount_SingleStory[0] = bYF1_REQ_SS.FloorArea_SingleStory[0] * reqWall1_SS * 0.000001;
                bYF1_REQ_SS.RequiredWallamount_SingleStory[1] = bYF1_REQ_SS.FloorArea_SingleStory[1] * reqWall1_SS * 0.000001;

                if (bXF1_REQ_SS.RequiredWallamount_SingleStory[0] > 0)
                {
                    bXF1_REQ_SS.RequiredWallamount_SeismicForce[0] = sf.RequiredWallamount_SeismicForce(1, true);
                    bXF1_REQ_SS.SoftGroundPremium[0] = sf.SoftGroundPremium();
                }
                if (bXF1_REQ_SS.RequiredWallamount_SingleStory[1] > 0)
                {
                    bXF1_REQ_SS.RequiredWallamount_SeismicForce[1] = sf.RequiredWallamount_SeismicForce(1, true);
                    bXF1_REQ_SS.SoftGroundPremium[1] = sf.SoftGroundPremium();
                }
                if (bYF1_REQ_SS.RequiredWallamount_SingleStory[0] > 0)
                {
                    bYF1_REQ_SS.RequiredWallamount_SeismicForce[0] = sf.RequiredWallamount_SeismicForce(1, true);
                    bYF1_REQ_SS.SoftGroundPremium[0] = sf.SoftGroundPremium();
                }
                if (bYF1_REQ_SS.RequiredWallamount_SingleStory[1] > 0)
                {
                    bYF1_REQ_SS.RequiredWallamount_SeismicForce[1] = sf.RequiredWallamount_SeismicForce(1, true);
                    bYF1_REQ_SS.SoftGroundPremium[1] = sf.SoftGroundPremium();
                }


                // The 2F requirement uses floor 2 with the non-single-story flag and is applied to
                // the 2F quarter areas.
                var reqWall2 = sf.RequiredWallamount_SeismicForce(2, false) * sf.SoftGroundPremium();
                DtCalcWallamount.QuarterBalanceInfo bXF2_REQ = calcWallamount.QuarterBalance.X_2F;
                DtCalcWallamount.QuarterBalanceInfo bYF2_REQ = calcWallamount.QuarterBalance.Y_2F;
                bXF2_REQ.RequiredWallamount[0] = bXF2_REQ.FloorArea_NonSingleStory[0] * reqWall2 * 0.000001;
                bXF2_REQ.RequiredWallamount[1] = bXF2_REQ.FloorArea_NonSingleStory[1] * reqWall2 * 0.000001;
                bYF2_REQ.RequiredWallamount[0] = bYF2_REQ.FloorArea_NonSingleStory[0] * reqWall2 * 0.000001;
                bYF2_REQ.RequiredWallamount[1] = bYF2_REQ.FloorArea_NonSingleStory[1] * reqWall2 * 0.000001;

                // 地震力&軟弱地盤割増は入力から求められるので表示加工のみ行います
                bXF2_REQ.RequiredWallamount_SeismicForce[0] = sf.RequiredWallamount_SeismicForce(2, false);
                // Unlike 1F, the 2F display values are written for all four slots whether or not
                // the quarter has any area.
                bXF2_REQ.RequiredWallamount_SeismicForce[1] = sf.RequiredWallamount_SeismicForce(2, false);
                bYF2_REQ.RequiredWallamount_SeismicForce[0] = sf.RequiredWallamount_SeismicForce(2, false);
                bYF2_REQ.RequiredWallamount_SeismicForce[1] = sf.RequiredWallamount_SeismicForce(2, false);
                bXF2_REQ.SoftGroundPremium[0] = sf.SoftGroundPremium();
                bXF2_REQ.SoftGroundPremium[1] = sf.SoftGroundPremium();
                bYF2_REQ.SoftGroundPremium[0] = sf.SoftGroundPremium();
                bYF2_REQ.SoftGroundPremium[1] = sf.SoftGroundPremium();

                // 充足率（4分の1バランス毎）
                DtCalcWallamount.QuarterBalanceInfo bXF1_FILL = calcWallamount.QuarterBalance.X_1F;
                DtCalcWallamount.QuarterBalanceInfo bYF1_FILL = calcWallamount.QuarterBalance.Y_1F;
                // Fill rate = existing / required, where the requirement is first rounded up to
                // three decimals; the quotient is truncated to a whole number and then multiplied
                // by 0.01. Example: existing 3.5 and required 0.0123 → the divisor becomes 0.013 →
                // 269.23 → 269 → a fill rate of 2.69.
                bXF1_FILL.FillRate[0] = WCMath.NaN2Zero((Math.Truncate(bXF1_FILL.ExistingWallamount_NonSingleStory[0] / (Math.Ceiling(bXF1_FILL.RequiredWallamount[0] * 1000) * 0.001)) * 0.01));
                bXF1_FILL.FillRate[1] = WCMath.NaN2Zero((Math.Truncate(bXF1_FILL.ExistingWallamount_NonSingleStory[1] / (Math.Ceiling(bXF1_FILL.RequiredWallamount[1] * 1000) * 0.001)) * 0.01));
                bYF1_FILL.FillRate[0] = WCMath.NaN2Zero((Math.Truncate(bYF1_FILL.ExistingWallamount_NonSingleStory[0] / (Math.Ceiling(bYF1_FILL.RequiredWallamount[0] * 1000) * 0.001)) * 0.01));
                bYF1_FILL.FillRate[1] = WCMath.NaN2Zero((Math.Truncate(bYF1_FILL.ExistingWallamount_NonSingleStory[1] / (Math.Ceiling(bYF1_FILL.RequiredWallamount[1] * 1000) * 0.001)) * 0.01));


                // The single-story fill rate is added onto the same FillRate slot, so a 1F slot
                // holds the sum of its non-single-story and single-story rates. In merged quarters
                // the single-story amounts are 0, so only the non-single-story part remains.
                bXF1_FILL.FillRate[0] += WCMath.NaN2Zero((Math.Truncate(bXF1_FILL.ExistingWallamount_SingleStory[0] / (Math.Ceiling(bXF1_FILL.RequiredWallamount_SingleStory[0] * 1000) * 0.001)) * 0.01));
                bXF1_FILL.FillRate[1] += WCMath.NaN2Zero((Math.Truncate(bXF1_FILL.ExistingWallamount_SingleStory[1] / (Math.Ceiling(bXF1_FILL.RequiredWallamount_SingleStory[1] * 1000) * 0.001)) * 0.01));
                bYF1_FILL.FillRate[0] += WCMath.NaN2Zero((Math.Truncate(bYF1_FILL.ExistingWallamount_SingleStory[0] / (Math.Ceiling(bYF1_FILL.RequiredWallamount_SingleStory[0] * 1000) * 0.001)) * 0.01));
                bYF1_FILL.FillRate[1] += WCMath.NaN2Zero((Math.Truncate(bYF1_FILL.ExistingWallamount_SingleStory[1] / (Math.Ceiling(bYF1_FILL.RequiredWallamount_SingleStory[1] * 1000) * 0.001)) * 0.01));

                DtCalcWallamount.QuarterBalanceInfo bXF2_FILL = calcWallamount.QuarterBalance.X_2F;
                DtCalcWallamount.QuarterBalanceInfo bYF2_FILL = calcWallamount.QuarterBalance.Y_2F;
                // The 2F fill rates use the same formula with only the non-single-story amounts.
                bXF2_FILL.FillRate[0] = WCMath.NaN2Zero((Math.Truncate(bXF2_FILL.ExistingWallamount_NonSingleStory[0] / (Math.Ceiling(bXF2_FILL.RequiredWallamount[0] * 1000) * 0.001)) * 0.01));
                bXF2_FILL.FillRate[1] = WCMath.NaN2Zero((Math.Truncate(bXF2_FILL.ExistingWallamount_NonSingleStory[1] / (Math.Ceiling(bXF2_FILL.RequiredWallamount[1] * 1000) * 0.001)) * 0.01));
                bYF2_FILL.FillRate[0] = WCMath.NaN2Zero((Math.Truncate(bYF2_FILL.ExistingWallamount_NonSingleStory[0] / (Math.Ceiling(bYF2_FILL.RequiredWallamount[0] * 1000) * 0.001)) * 0.01));
                bYF2_FILL.FillRate[1] = WCMath.NaN2Zero((Math.Truncate(bYF2_FILL.ExistingWallamount_NonSingleStory[1] / (Math.Ceiling(bYF2_FILL.RequiredWallamount[1] * 1000) * 0.001)) * 0.01));

                // 小さい方の充足率を大きい方で割ります
                double baseFill1;
                // baseFill takes the smaller fill rate of a direction and cmpFill the larger. When
                // the two are equal, the else branch puts slot 0 in baseFill. These two variables
                // are reused for the Y direction.
                double cmpFill1 = 0;
                if (calcWallamount.QuarterBalance.X_1F.FillRate[0] > calcWallamount.QuarterBalance.X_1F.FillRate[1])
                {
                    baseFill1 = calcWallamount.QuarterBalance.X_1F.FillRate[1];
                    cmpFill1 = calcWallamount.QuarterBalance.X_1F.FillRate[0];
                }
                else
                {
                    baseFill1 = calcWallamount.QuarterBalance.X_1F.FillRate[0];
                    cmpFill1 = calcWallamount.QuarterBalance.X_1F.FillRate[1];
                }
                // The ratio is smaller ÷ larger, truncated to two decimals. Example: fill rates
                // 0.8 and 1.6 give 0.5 * 100 = 50 → 0.50.
                calcWallamount.QuarterBalance.X_1F.WallRatio = WCMath.NaN2Zero((Math.Truncate(baseFill1 / cmpFill1 * 100) * 0.01));

                if (calcWallamount.QuarterBalance.Y_1F.FillRate[0] > calcWallamount.QuarterBalance.Y_1F.FillRate[1])
                {
                    baseFill1 = calcWallamount.QuarterBalance.Y_1F.FillRate[1];
                    cmpFill1 = calcWallamount.QuarterBalance.Y_1F.FillRate[0];
                }
                else
                {
                    baseFill1 = calcWallamount.QuarterBalance.Y_1F.FillRate[0];
                    cmpFill1 = calcWallamount.QuarterBalance.Y_1F.FillRate[1];
                }
                calcWallamount.QuarterBalance.Y_1F.WallRatio = WCMath.NaN2Zero((Math.Truncate(baseFill1 / cmpFill1 * 100) * 0.01));

                // The 2F ratio pair follows the same smaller-over-larger rule as 1F.
                double baseFill2;
                double cmpFill2 = 0;
                if (calcWallamount.QuarterBalance.X_2F.FillRate[0] > calcWallamount.QuarterBalance.X_2F.FillRate[1])
                {
                    baseFill2 = calcWallamount.QuarterBalance.X_2F.FillRate[1];
                    cmpFill2 = calcWallamount.QuarterBalance.X_2F.FillRate[0];
                }
                else
                {
                    baseFill2 = calcWallamount.QuarterBalance.X_2F.FillRate[0];
                    cmpFill2 = calcWallamount.QuarterBalance.X_2F.FillRate[1];
                }
                // X_2F relies on NaN2Zero for a zero pair, while Y_2F below tests for it
                // explicitly.
                calcWallamount.QuarterBalance.X_2F.WallRatio = WCMath.NaN2Zero((Math.Truncate(baseFill2 / cmpFill2 * 100) * 0.01));

                if (calcWallamount.QuarterBalance.Y_2F.FillRate[0] > calcWallamount.QuarterBalance.Y_2F.FillRate[1])
                {
                    baseFill2 = calcWallamount.QuarterBalance.Y_2F.FillRate[1];
                    cmpFill2 = calcWallamount.QuarterBalance.Y_2F.FillRate[0];
                }
                else
                {
                    baseFill2 = calcWallamount.QuarterBalance.Y_2F.FillRate[0];
                    cmpFill2 = calcWallamount.QuarterBalance.Y_2F.FillRate[1];
                }
                //wall1とwall2の分母相違→ゼロ割に弾かれるためゼロ指定を行う
                if (baseFill2 == 0)
                    calcWallamount.QuarterBalance.Y_2F.WallRatio = 0;
                else
                    calcWallamount.QuarterBalance.Y_2F.WallRatio = WCMath.NaN2Zero((Math.Truncate(baseFill2 / cmpFill2 * 100) * 0.01));

                // 判定
                calcWallamount.QuarterBalance.X_1F.Judgment = false;
                // A direction passes if both of its fill rates exceed 1.0; otherwise it passes
                // only if the ratio is strictly above 0.5. Example: fill rates 1.2 and 0.4 give a
                // ratio of 0.33 and fail, while fill rates 0.8 and 1.6 give exactly 0.5 and also
                // fail.
                if (calcWallamount.QuarterBalance.X_1F.FillRate[0] > 1.0 && calcWallamount.QuarterBalance.X_1F.FillRate[1] > 1.0)
                {
                    calcWallamount.QuarterBalance.X_1F.Judgment = true;
                }
                else if(calcWallamount.QuarterBalance.X_1F.WallRatio > 0.5)
                {
                    calcWallamount.QuarterBalance.X_1F.Judgment = true;
                }

                // Y on 1F uses the same two-step judgment as X: both fill rates above 1.0, or
                // otherwise a ratio above 0.5.
                calcWallamount.QuarterBalance.Y_1F.Judgment = false;
                if (calcWallamount.QuarterBalance.Y_1F.FillRate[0] > 1.0 && calcWallamount.QuarterBalance.Y_1F.FillRate[1] > 1.0)
                {
                    calcWallamount.QuarterBalance.Y_1F.Judgment = true;
                }
                else if (calcWallamount.QuarterBalance.Y_1F.WallRatio > 0.5)
                {
                    calcWallamount.QuarterBalance.Y_1F.Judgment = true;
                }

                // The 2F judgments repeat the rule above with the X_2F and Y_2F results.
                calcWallamount.QuarterBalance.X_2F.Judgment = false;
                if (calcWallamount.QuarterBalance.X_2F.FillRate[0] > 1.0 && calcWallamount.QuarterBalance.X_2F.FillRate[1] > 1.0)
                {
                    calcWallamount.QuarterBalance.X_2F.Judgment = true;
                }
                else if (calcWallamount.QuarterBalance.X_2F.WallRatio > 0.5)
                {
                    calcWallamount.QuarterBalance.X_2F.Judgment = true;
                }

                calcWallamount.QuarterBalance.Y_2F.Judgment = false;
                if (calcWallamount.QuarterBalance.Y_2F.FillRate[0] > 1.0 && calcWallamount.QuarterBalance.Y_2F.FillRate[1] > 1.0)
                {
                    calcWallamount.QuarterBalance.Y_2F.Judgment = true;
                }
                else if (calcWallamount.QuarterBalance.Y_2F.WallRatio > 0.5)
                {
                    calcWallamount.QuarterBalance.Y_2F.Judgment = true;
                }

                // The calculated flag is set only after all four judgments are stored. The empty
                // string returned here is the only return value in this method.
                calcWallamount.QuarterBalance.IsCalculated = true;

                return "";

            }

        }

        // ============ 偏心率　============

        /// <summary>
        ///  偏心率
        /// </summary>
        private class EccentricityRatio : CalculateBase
        {
            /// <summary>
            /// 偏心率クラスを初期化する
            /// </summary>
            public EccentricityRatio(Wallamount<T> wallamount) : base(wallamount)
            {
            }

            /// <summary>
            ///  偏心率
            /// </summary>
            public override string Calculation(ref DtCalcWallamount calcWallamount)
            {
                // 重心
                var g1 = wallamount.Floorarea.CenterGravity_1F;
                // Centre of gravity comes from Floorarea, while centre of rigidity and
                // eccentricity below come from Bearingwall; this method computes none of them
                // itself.
                var g2 = wallamount.Floorarea.CenterGravity_2F;

                // 重心
                calcWallamount.Eccentricity.X_1F.CenterGravity = g1.x;
                calcWallamount.Eccentricity.Y_1F.CenterGravity = g1.y;

                calcWallamount.Eccentricity.X_2F.CenterGravity = g2.x;
                calcWallamount.Eccentricity.Y_2F.CenterGravity = g2.y;

                // 剛心
                var c1 = wallamount.Bearingwall.CenterRigidity_1F;
                // For centre of rigidity and eccentricity, Item1 of each pair goes to the X entry
                // and Item2 to the Y entry, per floor.
                var c2 = wallamount.Bearingwall.CenterRigidity_2F;

                // 剛心
                calcWallamount.Eccentricity.X_1F.CenterRigidity = c1.Item1;
                calcWallamount.Eccentricity.Y_1F.CenterRigidity = c1.Item2;
                calcWallamount.Eccentricity.X_2F.CenterRigidity = c2.Item1;
                calcWallamount.Eccentricity.Y_2F.CenterRigidity = c2.Item2;

                // 偏心率
                var e1 = wallamount.Bearingwall.Eccentricity_1F;
                var e2 = wallamount.Bearingwall.Eccentricity_2F;

                // 偏心率
                calcWallamount.Eccentricity.X_1F.Eccentricity = e1.Item1;
                calcWallamount.Eccentricity.Y_1F.Eccentricity = e1.Item2;
                calcWallamount.Eccentricity.X_2F.Eccentricity = e2.Item1;
                calcWallamount.Eccentricity.Y_2F.Eccentricity = e2.Item2;


                //既存壁量
                var exWall1 = ExistingWallamount.CalcExistingWallamount(wallamount.Bearingwall.BearingWallList_1F.FindAll(wall => !(wall.WallType == 10)));
                // The existing wall amount here uses the whole-floor wall lists, not the quarter
                // lists, with WallType 10 walls excluded the same way as in the quarter balance.
                var exWall2 = ExistingWallamount.CalcExistingWallamount(wallamount.Bearingwall.BearingWallList_2F.FindAll(wall => !(wall.WallType == 10)));

                //既存壁量
                double exWallX1 = exWall1.Item1;     // 1Fのxから
                double exWallY1 = exWall1.Item2;      // 1Fのyから  
                double exWallX2 = exWall2.Item1;     // 2Fのxから
                double exWallY2 = exWall2.Item2;      // 2Fのyから


                //既存壁量
                calcWallamount.Eccentricity.X_1F.ExistingWallamount = exWallX1;
                calcWallamount.Eccentricity.Y_1F.ExistingWallamount = exWallY1;
                calcWallamount.Eccentricity.X_2F.ExistingWallamount = exWallX2;
                calcWallamount.Eccentricity.Y_2F.ExistingWallamount = exWallY2;


                //判定 
                calcWallamount.Eccentricity.X_1F.Judgment = calcWallamount.Eccentricity.X_1F.Eccentricity < 0.3;
                // Each direction passes only when its eccentricity is strictly below 0.3, so
                // exactly 0.3 fails. This judgment uses the copied eccentricity values only.
                calcWallamount.Eccentricity.Y_1F.Judgment = calcWallamount.Eccentricity.Y_1F.Eccentricity < 0.3;
                calcWallamount.Eccentricity.X_2F.Judgment = calcWallamount.Eccentricity.X_2F.Eccentricity < 0.3;
                calcWallamount.Eccentricity.Y_2F.Judgment = calcWallamount.Eccentricity.Y_2F.Eccentricity < 0.3;

                // The calculated flag is set only after all four judgments are written, and the
                // method returns an empty string.
                calcWallamount.Eccentricity.IsCalculated = true;


                return "";

            }

        }

        // ============ 剛性率・直下率の計算　============

        private partial class DirectBelowRatio : CalculateBase
        {
            /// <summary>
            /// The constructor only hands the wall-amount object to CalculateBase.
            /// </summary>
            public DirectBelowRatio(Wallamount<T> wallamount) : base(wallamount)
            {
            }
        }

    }

}
