/*
 * Adds bearing-wall sides to a shared list of MakeBearingWallOutput records until a wall-amount
 * calculation passes in both X and Y on every floor. MakeWall runs its steps in a fixed order and
 * stops at the first step that returns true. The steps are corner right faces, outer faces or
 * braces, outer left sides, inner faces and inner braces, each gated by its making flag, followed
 * by two upgrade passes. The ref counters endMake1F and endMake2F record which floors already
 * pass, so later steps leave those floors' walls alone. Each step writes flags, magnifications,
 * names and BearingWallInfo objects onto the records, runs CallWallamount over them, and may call
 * the recursive CutSurplusWall to strip unlocked sides that a passing direction does not need.
 * ChangeDirectionAlpNZX always runs last and alternates brace orientation along chains of
 * connected walls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CG;
using jalronix;
using static jalronix.G2;

namespace WallamountCalc.MakeBearingWall
{
    /// <summary>
    /// Inputs are settable properties that callers fill before calling MakeWall. MakeWall returns
    /// nothing and changes the records in the list it is given.
    /// </summary>
    public class MakeMain
    {
        /// <summary>
        /// Read by every step: the outer and inner making flags and their per-floor settings, the
        /// Floor count (1 or 2), MinimumBearingWallFlg, the Shotage upgrade settings, the outer
        /// areas used for brace orientation, and WallamountBaseInput for each new BearingWallInfo.
        /// </summary>
        public DtBaseInput BaseInput { get; set; }
        public DtWall Wall { get; set; }
        public DtPillar Pillar { get; set; }
        public DtLineElements LineElements { get; set; }
        public DtAreaElements AreaElements { get; set; }
        /// <summary>
        /// Per-floor room outlines. MakeInnerSurfaceMaterialWall uses them to decide which side of
        /// an inner wall receives the surface face.
        /// </summary>
        public DtAreaElements RoomAreaElements { get; set; }

        /// <summary>
        /// Each step returns true once every floor passes, and that result in endFlg skips all
        /// later make and upgrade steps. Records are modified in place, so the list holds the
        /// result when this returns.
        /// </summary>
        public void MakeWall(List<MakeBearingWallOutput> output)
        {
            try
            {
                bool endFlg = false;
                // Both counters start at 0, and a step sets a counter to 1 when its calculation
                // passes X and Y on that floor. They are passed by ref through all five make
                // steps, so a floor finished early stays excluded from later steps.
                int endMake1F = 0;
                int endMake2F = 0;
                if (BaseInput.OuterBearingWall.MakingFlg)
                {
                    endFlg = MakeCornerWall(output, ref endMake1F, ref endMake2F);
                    if (!endFlg)
                    {
                        endFlg = MakeOuterWall(output, ref endMake1F, ref endMake2F);
                    }
                    if (!endFlg)
                    {
                        endFlg = MakeOuterInWall(output, ref endMake1F, ref endMake2F);
                    }
                }
                // The inner steps still see endFlg from the outer steps, so they are skipped once
                // an outer step has finished every floor. When the outer making flag is off,
                // endFlg is still false here and the inner steps start from an unchanged list.
                if (BaseInput.InnerBearingWall.MakingFlg)
                {
                    if (!endFlg)
                    {
                        endFlg = MakeInnerSurfaceMaterialWall(output, ref endMake1F, ref endMake2F);
                    }
                    if (!endFlg)
                    {
                        endFlg = MakeInnerAlpNZXWall(output, ref endMake1F, ref endMake2F);
                    }
                }
                // The two upgrade passes take no end counters and look at every floor, but they
                // only touch sides that are locked.
                if (!endFlg)
                {
                    endFlg = ChangeAlpNZX(output);
                }
                if (!endFlg)
                {
                    endFlg = ChangeSurfaceMaterial(output);
                }
                // Runs even when an earlier step returned true, so brace orientation is always set
                // on whatever braces the steps left enabled.
                ChangeDirectionAlpNZX(output);
            }
            catch (Exception)
            {
                // The exception is rethrown with its stack intact, so callers see any failure from
                // a step unchanged.
                throw;
            }
        }

        #region 四隅壁の壁倍率の算出
        /// <summary>
        /// 四隅壁の壁倍率の算出
        /// </summary>
        /// <param name="output"></param>
        /// <param name="endMake1F"></param>
        /// <param name="endMake2F"></param>
        /// <returns></returns>
        internal bool MakeCornerWall(List<MakeBearingWallOutput> output, ref int endMake1F, ref int endMake2F)
        {
            // endFloor picks a single floor to skip: 1 when floor 1 already passed, otherwise 2
            // when floor 2 did, otherwise 0 for none. When both counters are set, only floor 1 is
            // skipped. Example: endMake1F 0 and endMake2F 1 give endFloor 2, and the filter below
            // then keeps only walls whose floor is not 2.
            int endFloor = 0;
            if (endMake1F != 0)
            {
                endFloor = 1;
            }
            else if (endMake2F != 0)
            {
                endFloor = 2;
            }
            DtBaseInput.OuterBearingWallInfo info = BaseInput.OuterBearingWall;
            // Corner records (WallPosition 1) on floors not yet passed get the floor's Corner
            // setting on their right side. Floor 1 reads Corner_1F and any other floor value reads
            // Corner_2F. A magnification of 0 leaves the record untouched.
            foreach (MakeBearingWallOutput out1 in output.FindAll(delegate (MakeBearingWallOutput wall)
            {
                return (endFloor == 0 || endFloor != wall.floor) && wall.WallPosition == 1;
            }))
            {
                if ((out1.floor == 1 ? info.Corner_1F : info.Corner_2F).Magnification != 0)
                {
                    out1.RightWallSurfaceMaterialFlg = 1;
                    out1.RightWallSurfaceMaterialMagnification = (out1.floor == 1 ? info.Corner_1F : info.Corner_2F).Magnification;
                    out1.RightWallSurfaceMaterialName = (out1.floor == 1 ? info.Corner_1F : info.Corner_2F).Name;
                    // Each record gets its own BearingWallInfo built from WallamountBaseInput,
                    // carrying its floor, the wall's two end points and the wall type for the
                    // calculation.
                    DtBearingWall.BearingWallInfo wallInfo = new DtBearingWall.BearingWallInfo(BaseInput.WallamountBaseInput);
                    out1.RightWallInfo = wallInfo;
                    wallInfo.FloorNumber = out1.floor;
                    wallInfo.LineCoordinate = new ValueTuple<V2D, V2D>(((ZPV)out1.LineCoordinate).p1, out1.LineCoordinate.p2);
                    wallInfo.WallType = (out1.floor == 1 ? info.Corner_1F : info.Corner_2F).WallType;
                    // WallType 1 stores the magnification as a surface-material value, and types 2
                    // and 3 turn it into the alpNZX pair below. Corner walls keep every type on
                    // the right face, whereas the outer and inner steps send types other than 1 to
                    // the brace fields.
                    if (wallInfo.WallType == 1)
                    {
                        wallInfo.SurfaceMaterialMagnification = (out1.floor == 1 ? info.Corner_1F : info.Corner_2F).Magnification;
                    }
                    if (wallInfo.WallType == 2)
                    {
                        double magnification = (out1.floor == 1 ? info.Corner_1F : info.Corner_2F).Magnification;
                        // Each test is only an upper bound on the absolute magnification, so the
                        // first branch that fits wins. Example: 2 gives 2−1 = 1 and 2−1.5 = 0.5,
                        // both failing, then 2−2 = 0, which passes, so the pair is (3, 0). Any
                        // value below 1.1, such as 0.5, lands in the first branch, and 3.1 or more
                        // matches no branch and leaves alpNZX as the constructor set it.
                        if (Math.Abs(magnification) - 1 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(1, 0);
                        }
                        else if (Math.Abs(magnification) - 1.5 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(2, 0);
                        }
                        else if (Math.Abs(magnification) - 2 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(3, 0);
                        }
                        else if (Math.Abs(magnification) - 3 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(4, 0);
                        }
                    }
                    if (wallInfo.WallType == 3)
                    {
                        double magnification = (out1.floor == 1 ? info.Corner_1F : info.Corner_2F).Magnification;
                        // Type 3 maps to equal pairs on thresholds 2, 3, 4 and 6. Example: 4 fails
                        // 4−2 and 4−3 and passes 4−4 = 0, giving (3, 3). Values of 6.1 or more
                        // leave alpNZX unassigned here.
                        if (Math.Abs(magnification) - 2 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(1, 1);
                        }
                        else if (Math.Abs(magnification) - 3 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(2, 2);
                        }
                        else if (Math.Abs(magnification) - 4 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(3, 3);
                        }
                        else if (Math.Abs(magnification) - 6 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(4, 4);
                        }
                    }
                }
            }
            // Only right-face check data is loaded into this calculation, matching the only kind
            // of side this step writes.
            WALLAMOUNT_CALCULATION_MODE type = WALLAMOUNT_CALCULATION_MODE.WAL;
            CallWallamount wallamount = new CallWallamount(BaseInput, type);
            wallamount.SetRightWallCheckData(output);
            DtCalcWallamount result = wallamount.Calculation(type);
            // The step is finished when floor 1 passes in X and Y and, for a two-floor input,
            // floor 2 passes as well. A one-floor input never reads the 2F judgments.
            if (result.WallamountCalculation.X_1F.Judgment && result.WallamountCalculation.Y_1F.Judgment)
            {
                if (BaseInput.Floor == 1
                    || (BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment && result.WallamountCalculation.Y_2F.Judgment))
                {
                    // With MinimumBearingWallFlg set, each direction of each floor not finished by
                    // an earlier step is trimmed with delType 1, which may only remove unlocked
                    // right faces on corner walls. The counters still hold their values from
                    // before this step, so floors this step has just finished are trimmed too.
                    if (BaseInput.MinimumBearingWallFlg)
                    {
                        if (endMake1F == 0 && result.WallamountCalculation.X_1F.Judgment)
                        {
                            CutSurplusWall(output, 1, 1, 1);
                        }
                        if (endMake1F == 0 && result.WallamountCalculation.Y_1F.Judgment)
                        {
                            CutSurplusWall(output, 1, 1, 2);
                        }
                        if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment)
                        {
                            CutSurplusWall(output, 2, 1, 1);
                        }
                        if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.Y_2F.Judgment)
                        {
                            CutSurplusWall(output, 2, 1, 2);
                        }
                    }
                    return true;
                }
            }
            // On failure, the directions that already pass are trimmed before the counters are
            // updated. A floor marked finished in an earlier step is therefore never trimmed
            // again, even when one of its directions still passes.
            if (BaseInput.MinimumBearingWallFlg)
            {
                if (endMake1F == 0 && result.WallamountCalculation.X_1F.Judgment)
                {
                    CutSurplusWall(output, 1, 1, 1);
                }
                if (endMake1F == 0 && result.WallamountCalculation.Y_1F.Judgment)
                {
                    CutSurplusWall(output, 1, 1, 2);
                }
                if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment)
                {
                    CutSurplusWall(output, 2, 1, 1);
                }
                if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.Y_2F.Judgment)
                {
                    CutSurplusWall(output, 2, 1, 2);
                }
            }
            // Counters are set only after trimming. The next step then excludes these floors, and
            // the endFloor rule there can skip just one of them.
            if (result.WallamountCalculation.X_1F.Judgment && result.WallamountCalculation.Y_1F.Judgment)
            {
                endMake1F = 1;
            }
            if (BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment && result.WallamountCalculation.Y_2F.Judgment)
            {
                endMake2F = 1;
            }
            // Runs after trimming, so it sees the right-face flags as CutSurplusWall left them.
            // Returning false lets MakeWall go on to the outer step.
            CallWallamount.AddBearingWallFromRightWallCheckData(BaseInput, output, 0, 0);

            return false;
        }
        #endregion

        #region 外周壁の壁倍率の算出
        /// <summary>
        /// 外周壁の壁倍率の算出
        /// </summary>
        /// <param name="output"></param>
        /// <param name="endMake1F"></param>
        /// <param name="endMake2F"></param>
        /// <returns></returns>
        internal bool MakeOuterWall(List<MakeBearingWallOutput> output, ref int endMake1F, ref int endMake2F)
        {
            // Same single-floor skip rule as MakeCornerWall, so a floor that passed in the corner
            // step is left out of this loop.
            int endFloor = 0;
            if (endMake1F != 0)
            {
                endFloor = 1;
            }
            else if (endMake2F != 0)
            {
                endFloor = 2;
            }
            DtBaseInput.OuterBearingWallInfo info = BaseInput.OuterBearingWall;
            // Outer records (WallPosition 2 or 3) take the floor's Outer setting. Corner records
            // are left to the corner step and to MakeOuterInWall.
            foreach (MakeBearingWallOutput out1 in output.FindAll(delegate (MakeBearingWallOutput wall)
            {
                return (endFloor == 0 || endFloor != wall.floor) && (wall.WallPosition == 2 || wall.WallPosition == 3);
            }))
            {
                if ((out1.floor == 1 ? info.Outer_1F : info.Outer_2F).Magnification != 0)
                {
                    DtBearingWall.BearingWallInfo wallInfo = new DtBearingWall.BearingWallInfo(BaseInput.WallamountBaseInput);
                    wallInfo.FloorNumber = out1.floor;
                    wallInfo.LineCoordinate = new ValueTuple<V2D, V2D>(((ZPV)out1.LineCoordinate).p1, out1.LineCoordinate.p2);
                    wallInfo.WallType = (out1.floor == 1 ? info.Outer_1F : info.Outer_2F).WallType;
                    // WallType 1 becomes a right face. Any other type becomes a brace with
                    // alpNZXDirection 2, and alpNZXType is 1 for WallType 2 and 3 for every other
                    // type. The same BearingWallInfo is then completed below by WallType,
                    // whichever field now holds it.
                    if (wallInfo.WallType == 1)
                    {
                        out1.RightWallSurfaceMaterialFlg = 1;
                        out1.RightWallSurfaceMaterialMagnification = (out1.floor == 1 ? info.Outer_1F : info.Outer_2F).Magnification;
                        out1.RightWallSurfaceMaterialName = (out1.floor == 1 ? info.Outer_1F : info.Outer_2F).Name;
                        out1.RightWallInfo = wallInfo;
                    }
                    else
                    {
                        out1.alpNZXFlg = 1;
                        out1.alpNZXDirection = 2;
                        out1.alpNZXType = wallInfo.WallType == 2 ? 1 : 3;
                        out1.alpNZXMagnification = (out1.floor == 1 ? info.Outer_1F : info.Outer_2F).Magnification;
                        out1.alpNZXName = (out1.floor == 1 ? info.Outer_1F : info.Outer_2F).Name;
                        out1.alpNZXWallInfo = wallInfo;
                    }
                    if (wallInfo.WallType == 1)
                    {
                        wallInfo.SurfaceMaterialMagnification = (out1.floor == 1 ? info.Outer_1F : info.Outer_2F).Magnification;
                    }
                    // Same magnification-to-pair mapping as the corner step, read from the Outer
                    // setting.
                    if (wallInfo.WallType == 2)
                    {
                        double magnification = (out1.floor == 1 ? info.Outer_1F : info.Outer_2F).Magnification;
                        if (Math.Abs(magnification) - 1 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(1, 0);
                        }
                        else if (Math.Abs(magnification) - 1.5 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(2, 0);
                        }
                        else if (Math.Abs(magnification) - 2 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(3, 0);
                        }
                        else if (Math.Abs(magnification) - 3 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(4, 0);
                        }
                    }
                    if (wallInfo.WallType == 3)
                    {
                        double magnification = (out1.floor == 1 ? info.Outer_1F : info.Outer_2F).Magnification;
                        if (Math.Abs(magnification) - 2 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(1, 1);
                        }
                        else if (Math.Abs(magnification) - 3 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(2, 2);
                        }
                        else if (Math.Abs(magnification) - 4 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(3, 3);
                        }
                        else if (Math.Abs(magnification) - 6 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(4, 4);
                        }
                    }
                }
            }
            // Both right-face and brace check data go into the calculation, the two kinds of side
            // this loop can create.
            WALLAMOUNT_CALCULATION_MODE type = WALLAMOUNT_CALCULATION_MODE.WAL;
            CallWallamount wallamount = new CallWallamount(BaseInput, type);
            wallamount.SetRightWallCheckData(output);
            wallamount.SetAlpNZXCheckData(output);
            DtCalcWallamount result = wallamount.Calculation(type);
            if (result.WallamountCalculation.X_1F.Judgment && result.WallamountCalculation.Y_1F.Judgment)
            {
                if (BaseInput.Floor == 1
                    || (BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment && result.WallamountCalculation.Y_2F.Judgment))
                {
                    // delType 2 lets CutSurplusWall remove unlocked right faces and braces on
                    // positions 2 and 3, for the floors not finished before this step.
                    if (BaseInput.MinimumBearingWallFlg)
                    {
                        if (endMake1F == 0 && result.WallamountCalculation.X_1F.Judgment)
                        {
                            CutSurplusWall(output, 1, 2, 1);
                        }
                        if (endMake1F == 0 && result.WallamountCalculation.Y_1F.Judgment)
                        {
                            CutSurplusWall(output, 1, 2, 2);
                        }
                        if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment)
                        {
                            CutSurplusWall(output, 2, 2, 1);
                        }
                        if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.Y_2F.Judgment)
                        {
                            CutSurplusWall(output, 2, 2, 2);
                        }
                    }
                    return true;
                }
            }
            // Partial trimming of passing directions, done before the counters change, as in the
            // corner step.
            if (BaseInput.MinimumBearingWallFlg)
            {
                if (endMake1F == 0 && result.WallamountCalculation.X_1F.Judgment)
                {
                    CutSurplusWall(output, 1, 2, 1);
                }
                if (endMake1F == 0 && result.WallamountCalculation.Y_1F.Judgment)
                {
                    CutSurplusWall(output, 1, 2, 2);
                }
                if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment)
                {
                    CutSurplusWall(output, 2, 2, 1);
                }
                if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.Y_2F.Judgment)
                {
                    CutSurplusWall(output, 2, 2, 2);
                }
            }
            // A floor counts as finished only when both directions pass. A floor with just one
            // passing direction keeps a counter of 0 and is revisited by the next step.
            if (result.WallamountCalculation.X_1F.Judgment && result.WallamountCalculation.Y_1F.Judgment)
            {
                endMake1F = 1;
            }
            if (BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment && result.WallamountCalculation.Y_2F.Judgment)
            {
                endMake2F = 1;
            }
            CallWallamount.AddBearingWallFromRightWallCheckData(BaseInput, output, 0, 0);
            // The braces stay unlocked: MakeOuterInWall, which may replace them, loads and adds them.

            return false;
        }
        #endregion

        #region 外部側面の壁倍率の算出
        /// <summary>
        /// 外部側面の壁倍率の算出
        /// </summary>
        /// <param name="output"></param>
        /// <param name="endMake1F"></param>
        /// <param name="endMake2F"></param>
        /// <returns></returns>
        internal bool MakeOuterInWall(List<MakeBearingWallOutput> output, ref int endMake1F, ref int endMake2F)
        {
            // Same skip rule. Floors finished by the corner or outer step are excluded here.
            int endFloor = 0;
            if (endMake1F != 0)
            {
                endFloor = 1;
            }
            else if (endMake2F != 0)
            {
                endFloor = 2;
            }
            DtBaseInput.OuterBearingWallInfo info = BaseInput.OuterBearingWall;
            // This step covers positions 1 to 3, so corner records also receive the floor's Inner
            // setting, on the left face or as a brace.
            foreach (MakeBearingWallOutput out1 in output.FindAll(delegate (MakeBearingWallOutput wall)
            {
                return (endFloor == 0 || endFloor != wall.floor) && (wall.WallPosition == 1 || wall.WallPosition == 2 || wall.WallPosition == 3);
            }))
            {
                if ((out1.floor == 1 ? info.Inner_1F : info.Inner_2F).Magnification != 0)
                {
                    DtBearingWall.BearingWallInfo wallInfo = new DtBearingWall.BearingWallInfo(BaseInput.WallamountBaseInput);
                    wallInfo.FloorNumber = out1.floor;
                    wallInfo.LineCoordinate = new ValueTuple<V2D, V2D>(((ZPV)out1.LineCoordinate).p1, out1.LineCoordinate.p2);
                    wallInfo.WallType = (out1.floor == 1 ? info.Inner_1F : info.Inner_2F).WallType;
                    // WallType 1 sets the left face. Any other type fills the brace fields with
                    // alpNZXDirection 1, replacing any brace MakeOuterWall wrote to the same
                    // record, because both steps use the single set of alpNZX fields.
                    if (wallInfo.WallType == 1)
                    {
                        out1.LeftWallSurfaceMaterialFlg = 1;
                        out1.LeftWallSurfaceMaterialMagnification = (out1.floor == 1 ? info.Inner_1F : info.Inner_2F).Magnification;
                        out1.LeftWallSurfaceMaterialName = (out1.floor == 1 ? info.Inner_1F : info.Inner_2F).Name;
                        out1.LeftWallInfo = wallInfo;
                    }
                    else
                    {
                        out1.alpNZXFlg = 1;
                        out1.alpNZXDirection = 1;
                        out1.alpNZXType = wallInfo.WallType == 2 ? 1 : 3;
                        out1.alpNZXMagnification = (out1.floor == 1 ? info.Inner_1F : info.Inner_2F).Magnification;
                        out1.alpNZXName = (out1.floor == 1 ? info.Inner_1F : info.Inner_2F).Name;
                        out1.alpNZXWallInfo = wallInfo;
                    }
                    if (wallInfo.WallType == 1)
                    {
                        wallInfo.SurfaceMaterialMagnification = (out1.floor == 1 ? info.Inner_1F : info.Inner_2F).Magnification;
                    }
                    // Same pair mapping, read from the Inner setting for the floor.
                    if (wallInfo.WallType == 2)
                    {
                        double magnification = (out1.floor == 1 ? info.Inner_1F : info.Inner_2F).Magnification;
                        if (Math.Abs(magnification) - 1 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(1, 0);
                        }
                        else if (Math.Abs(magnification) - 1.5 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(2, 0);
                        }
                        else if (Math.Abs(magnification) - 2 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(3, 0);
                        }
                        else if (Math.Abs(magnification) - 3 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(4, 0);
                        }
                    }
                    if (wallInfo.WallType == 3)
                    {
                        double magnification = (out1.floor == 1 ? info.Inner_1F : info.Inner_2F).Magnification;
                        if (Math.Abs(magnification) - 2 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(1, 1);
                        }
                        else if (Math.Abs(magnification) - 3 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(2, 2);
                        }
                        else if (Math.Abs(magnification) - 4 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(3, 3);
                        }
                        else if (Math.Abs(magnification) - 6 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(4, 4);
                        }
                    }
                }
            }
            // Left-face and brace check data are loaded. Right faces from the earlier steps are
            // not, so this judgment covers only the kinds this step writes.
            WALLAMOUNT_CALCULATION_MODE type = WALLAMOUNT_CALCULATION_MODE.WAL;
            CallWallamount wallamount = new CallWallamount(BaseInput, type);
            wallamount.SetLeftWallCheckData(output);
            wallamount.SetAlpNZXCheckData(output);
            DtCalcWallamount result = wallamount.Calculation(type);
            if (result.WallamountCalculation.X_1F.Judgment && result.WallamountCalculation.Y_1F.Judgment)
            {
                if (BaseInput.Floor == 1
                    || (BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment && result.WallamountCalculation.Y_2F.Judgment))
                {
                    // delType 3 lets CutSurplusWall remove unlocked left faces and braces on
                    // positions 1 to 3.
                    if (BaseInput.MinimumBearingWallFlg)
                    {
                        if (endMake1F == 0 && result.WallamountCalculation.X_1F.Judgment)
                        {
                            CutSurplusWall(output, 1, 3, 1);
                        }
                        if (endMake1F == 0 && result.WallamountCalculation.Y_1F.Judgment)
                        {
                            CutSurplusWall(output, 1, 3, 2);
                        }
                        if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment)
                        {
                            CutSurplusWall(output, 2, 3, 1);
                        }
                        if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.Y_2F.Judgment)
                        {
                            CutSurplusWall(output, 2, 3, 2);
                        }
                    }
                    return true;
                }
            }
            if (BaseInput.MinimumBearingWallFlg)
            {
                if (endMake1F == 0 && result.WallamountCalculation.X_1F.Judgment)
                {
                    CutSurplusWall(output, 1, 3, 1);
                }
                if (endMake1F == 0 && result.WallamountCalculation.Y_1F.Judgment)
                {
                    CutSurplusWall(output, 1, 3, 2);
                }
                if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment)
                {
                    CutSurplusWall(output, 2, 3, 1);
                }
                if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.Y_2F.Judgment)
                {
                    CutSurplusWall(output, 2, 3, 2);
                }
            }
            if (result.WallamountCalculation.X_1F.Judgment && result.WallamountCalculation.Y_1F.Judgment)
            {
                endMake1F = 1;
            }
            if (BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment && result.WallamountCalculation.Y_2F.Judgment)
            {
                endMake2F = 1;
            }
            // Both kinds this step may write are passed on, after trimming and counter updates,
            // before the inner steps run.
            CallWallamount.AddBearingWallFromLeftWallCheckData(BaseInput, output, 0, 0);
            CallWallamount.AddBearingWallFromAlpNZXCheckData(BaseInput, output, 0, 0);

            return false;
        }
        #endregion

        #region 内部側面(面材)の壁倍率の算出
        /// <summary>
        /// 内部側面(面材)の壁倍率の算出
        /// </summary>
        /// <param name="output"></param>
        /// <param name="endMake1F"></param>
        /// <param name="endMake2F"></param>
        /// <returns></returns>
        internal bool MakeInnerSurfaceMaterialWall(List<MakeBearingWallOutput> output, ref int endMake1F, ref int endMake2F)
        {
            // Same skip rule, now carrying counters set by any of the outer steps.
            int endFloor = 0;
            if (endMake1F != 0)
            {
                endFloor = 1;
            }
            else if (endMake2F != 0)
            {
                endFloor = 2;
            }
            DtBaseInput.InnerBearingWallInfo info = BaseInput.InnerBearingWall;
            // Inner records (WallPosition 4) receive one surface face from the floor's
            // SurfaceMaterial setting. The code below decides whether it goes on the left or the
            // right.
            foreach (MakeBearingWallOutput out1 in output.FindAll(delegate (MakeBearingWallOutput wall)
            {
                return (endFloor == 0 || endFloor != wall.floor) && wall.WallPosition == 4;
            }))
            {
                if ((out1.floor == 1 ? info.SurfaceMaterial_1F : info.SurfaceMaterial_2F).Magnification != 0)
                {
                    DtBearingWall.BearingWallInfo wallInfo = new DtBearingWall.BearingWallInfo(BaseInput.WallamountBaseInput);
                    wallInfo.FloorNumber = out1.floor;
                    wallInfo.LineCoordinate = new ValueTuple<V2D, V2D>(((ZPV)out1.LineCoordinate).p1, out1.LineCoordinate.p2);
                    wallInfo.WallType = (out1.floor == 1 ? info.SurfaceMaterial_1F : info.SurfaceMaterial_2F).WallType;
                    // direction1 compares the two end points on one axis: X when
                    // wallInfo.WallDirection is 0, otherwise Y. It is 1 when the first coordinate
                    // is less than 0.1 above the second, and 2 otherwise. Example: X values 0 and
                    // 500 give −500, so direction1 is 1, while 500 and 0 give 2.
                    int direction1 = 0;
                    if (wallInfo.WallDirection == 0)
                    {
                        if (wallInfo.LineCoordinate.Item1.X - wallInfo.LineCoordinate.Item2.X < 0.1)
                        {
                            direction1 = 1;
                        }
                        else
                        {
                            direction1 = 2;
                        }
                    }
                    else
                    {
                        if (wallInfo.LineCoordinate.Item1.Y - wallInfo.LineCoordinate.Item2.Y < 0.1)
                        {
                            direction1 = 1;
                        }
                        else
                        {
                            direction1 = 2;
                        }
                    }
                    // direction2 starts as 1 when the record's WallDirection agrees with
                    // direction1 (1 with 1, or 2 with 2) and as 2 otherwise. A record with
                    // WallDirection 3 always starts at 2.
                    int direction2 = ((out1.WallDirection == 1 && direction1 == 1) || (out1.WallDirection == 2 && direction1 == 2)) ? 1 : 2;
                    ZPP line = new ZPP(((ZPV)out1.LineCoordinate).p1, out1.LineCoordinate.p2);
                    // Rooms for the wall's floor are scanned. A room counts only when relLA of the
                    // wall line and its outline is not −1 and its AreaType is not one of the codes
                    // OtherRoomType lists.
                    foreach (DtAreaElements.ElementsInfo elements in out1.floor == 1 ? RoomAreaElements.Elements_1F : RoomAreaElements.Elements_2F)
                    {
                        if (relLA(line, elements.AreaCoordinate, 0) != -1 && !OtherRoomType(elements.AreaType))
                        {
                            // A probe point is taken from ppm on the wall's end points and moved
                            // 30 units down on Y for WallDirection 1, on X for WallDirection 2,
                            // and on both axes otherwise.
                            var point = ppm(((ZPV)out1.LineCoordinate).p1, out1.LineCoordinate.p2);
                            if (out1.WallDirection == 1)
                            {
                                point.y -= 30;
                            }
                            else if (out1.WallDirection == 2)
                            {
                                point.x -= 30;
                            }
                            else
                            {
                                point.x -= 30;
                                point.y -= 30;
                            }
                            int? ipseq = 0;
                            int? ilseq = 0;
                            // When relAPI returns 0 for the probe in the first qualifying room,
                            // the starting choice is inverted and the scan stops. Example: a
                            // starting direction2 of 1 becomes 2 and the face moves to the right
                            // side.
                            if (relAPI(new XAR2D(elements.AreaCoordinate), point, ref ipseq, ref ilseq) == 0)
                            {
                                direction2 = ((out1.WallDirection == 1 && direction1 == 1) || (out1.WallDirection == 2 && direction1 == 2)) ? 2 : 1;
                                break;
                            }
                        }
                    }
                    // direction2 1 puts the face on the left and 2 puts it on the right. In both
                    // cases the lock is cleared so CutSurplusWall may remove it later.
                    if (direction2 == 1)
                    {
                        out1.LeftWallSurfaceMaterialFlg = 1;
                        out1.LeftWallSurfaceMaterialLock = 0;
                        out1.LeftWallSurfaceMaterialMagnification = (out1.floor == 1 ? info.SurfaceMaterial_1F : info.SurfaceMaterial_2F).Magnification;
                        out1.LeftWallSurfaceMaterialName = (out1.floor == 1 ? info.SurfaceMaterial_1F : info.SurfaceMaterial_2F).Name;
                        out1.LeftWallInfo = wallInfo;
                    }
                    else
                    {
                        out1.RightWallSurfaceMaterialFlg = 1;
                        out1.RightWallSurfaceMaterialLock = 0;
                        out1.RightWallSurfaceMaterialMagnification = (out1.floor == 1 ? info.SurfaceMaterial_1F : info.SurfaceMaterial_2F).Magnification;
                        out1.RightWallSurfaceMaterialName = (out1.floor == 1 ? info.SurfaceMaterial_1F : info.SurfaceMaterial_2F).Name;
                        out1.RightWallInfo = wallInfo;
                    }
                    // Only WallType 1 records the magnification in the info object. Other types
                    // get neither a surface value nor an alpNZX pair in this step.
                    if (wallInfo.WallType == 1)
                    {
                        wallInfo.SurfaceMaterialMagnification = (out1.floor == 1 ? info.SurfaceMaterial_1F : info.SurfaceMaterial_2F).Magnification;
                    }
                }
            }
            // Both left and right check data are loaded, since this step writes to either side.
            WALLAMOUNT_CALCULATION_MODE type = WALLAMOUNT_CALCULATION_MODE.WAL;
            CallWallamount wallamount = new CallWallamount(BaseInput, type);
            wallamount.SetLeftWallCheckData(output);
            wallamount.SetRightWallCheckData(output);
            DtCalcWallamount result = wallamount.Calculation(type);
            if (result.WallamountCalculation.X_1F.Judgment && result.WallamountCalculation.Y_1F.Judgment)
            {
                if (BaseInput.Floor == 1
                    || (BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment && result.WallamountCalculation.Y_2F.Judgment))
                {
                    // delType 4 lets CutSurplusWall remove unlocked left and right faces on inner
                    // walls.
                    if (BaseInput.MinimumBearingWallFlg)
                    {
                        if (endMake1F == 0 && result.WallamountCalculation.X_1F.Judgment)
                        {
                            CutSurplusWall(output, 1, 4, 1);
                        }
                        if (endMake1F == 0 && result.WallamountCalculation.Y_1F.Judgment)
                        {
                            CutSurplusWall(output, 1, 4, 2);
                        }
                        if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment)
                        {
                            CutSurplusWall(output, 2, 4, 1);
                        }
                        if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.Y_2F.Judgment)
                        {
                            CutSurplusWall(output, 2, 4, 2);
                        }
                    }
                    return true;
                }
            }
            if (BaseInput.MinimumBearingWallFlg)
            {
                if (endMake1F == 0 && result.WallamountCalculation.X_1F.Judgment)
                {
                    CutSurplusWall(output, 1, 4, 1);
                }
                if (endMake1F == 0 && result.WallamountCalculation.Y_1F.Judgment)
                {
                    CutSurplusWall(output, 1, 4, 2);
                }
                if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment)
                {
                    CutSurplusWall(output, 2, 4, 1);
                }
                if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.Y_2F.Judgment)
                {
                    CutSurplusWall(output, 2, 4, 2);
                }
            }
            if (result.WallamountCalculation.X_1F.Judgment && result.WallamountCalculation.Y_1F.Judgment)
            {
                endMake1F = 1;
            }
            if (BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment && result.WallamountCalculation.Y_2F.Judgment)
            {
                endMake2F = 1;
            }
            // Both face kinds are passed on after trimming, before the inner brace step reads
            // LeftWallSurfaceMaterialFlg.
            CallWallamount.AddBearingWallFromLeftWallCheckData(BaseInput, output, 0, 0);
            CallWallamount.AddBearingWallFromRightWallCheckData(BaseInput, output, 0, 0);

            return false;
        }
        #endregion

        #region 内部側面(軸組)の壁倍率の算出
        /// <summary>
        /// 内部側面(軸組)の壁倍率の算出
        /// </summary>
        /// <param name="output"></param>
        /// <param name="endMake1F"></param>
        /// <param name="endMake2F"></param>
        /// <returns></returns>
        internal bool MakeInnerAlpNZXWall(List<MakeBearingWallOutput> output, ref int endMake1F, ref int endMake2F)
        {
            // Same skip rule, carrying counters from all earlier make steps.
            int endFloor = 0;
            if (endMake1F != 0)
            {
                endFloor = 1;
            }
            else if (endMake2F != 0)
            {
                endFloor = 2;
            }
            DtBaseInput.InnerBearingWallInfo info = BaseInput.InnerBearingWall;
            // Every inner record gets a brace from the floor's AlpNZX setting whenever its
            // magnification is non-zero. A face placed by the previous step stays as it was.
            foreach (MakeBearingWallOutput out1 in output.FindAll(delegate (MakeBearingWallOutput wall)
            {
                return (endFloor == 0 || endFloor != wall.floor) && wall.WallPosition == 4;
            }))
            {
                if ((out1.floor == 1 ? info.AlpNZX_1F : info.AlpNZX_2F).Magnification != 0)
                {
                    DtBearingWall.BearingWallInfo wallInfo = new DtBearingWall.BearingWallInfo(BaseInput.WallamountBaseInput);
                    wallInfo.FloorNumber = out1.floor;
                    wallInfo.LineCoordinate = new ValueTuple<V2D, V2D>(((ZPV)out1.LineCoordinate).p1, out1.LineCoordinate.p2);
                    wallInfo.WallType = (out1.floor == 1 ? info.AlpNZX_1F : info.AlpNZX_2F).WallType;
                    out1.alpNZXFlg = 1;
                    // The brace direction is opposite the side holding a left face: 2 when the
                    // left face is enabled, otherwise 1. This step therefore depends on
                    // MakeInnerSurfaceMaterialWall having run first.
                    out1.alpNZXDirection = out1.LeftWallSurfaceMaterialFlg == 1 ? 2 : 1;
                    // WallType 2 maps to alpNZXType 1 and every other type to 3. A WallType of 1
                    // therefore still becomes a brace here, but receives no pair below.
                    out1.alpNZXType = wallInfo.WallType == 2 ? 1 : 3;
                    out1.alpNZXMagnification = (out1.floor == 1 ? info.AlpNZX_1F : info.AlpNZX_2F).Magnification;
                    out1.alpNZXName = (out1.floor == 1 ? info.AlpNZX_1F : info.AlpNZX_2F).Name;
                    out1.alpNZXWallInfo = wallInfo;

                    if (wallInfo.WallType == 2)
                    {
                        double magnification = (out1.floor == 1 ? info.AlpNZX_1F : info.AlpNZX_2F).Magnification;
                        if (Math.Abs(magnification) - 1 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(1, 0);
                        }
                        else if (Math.Abs(magnification) - 1.5 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(2, 0);
                        }
                        else if (Math.Abs(magnification) - 2 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(3, 0);
                        }
                        else if (Math.Abs(magnification) - 3 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(4, 0);
                        }
                    }
                    if (wallInfo.WallType == 3)
                    {
                        double magnification = (out1.floor == 1 ? info.AlpNZX_1F : info.AlpNZX_2F).Magnification;
                        if (Math.Abs(magnification) - 2 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(1, 1);
                        }
                        else if (Math.Abs(magnification) - 3 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(2, 2);
                        }
                        else if (Math.Abs(magnification) - 4 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(3, 3);
                        }
                        else if (Math.Abs(magnification) - 6 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(4, 4);
                        }
                    }
                }
            }
            WALLAMOUNT_CALCULATION_MODE type = WALLAMOUNT_CALCULATION_MODE.WAL;
            CallWallamount wallamount = new CallWallamount(BaseInput, type);
            // Only brace check data is loaded for this judgment.
            wallamount.SetAlpNZXCheckData(output);
            DtCalcWallamount result = wallamount.Calculation(type);
            if (result.WallamountCalculation.X_1F.Judgment && result.WallamountCalculation.Y_1F.Judgment)
            {
                if (BaseInput.Floor == 1
                    || (BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment && result.WallamountCalculation.Y_2F.Judgment))
                {
                    // delType 5 lets CutSurplusWall remove unlocked braces on inner walls.
                    if (BaseInput.MinimumBearingWallFlg)
                    {
                        if (endMake1F == 0 && result.WallamountCalculation.X_1F.Judgment)
                        {
                            CutSurplusWall(output, 1, 5, 1);
                        }
                        if (endMake1F == 0 && result.WallamountCalculation.Y_1F.Judgment)
                        {
                            CutSurplusWall(output, 1, 5, 2);
                        }
                        if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment)
                        {
                            CutSurplusWall(output, 2, 5, 1);
                        }
                        if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.Y_2F.Judgment)
                        {
                            CutSurplusWall(output, 2, 5, 2);
                        }
                    }
                    return true;
                }
            }
            if (BaseInput.MinimumBearingWallFlg)
            {
                if (endMake1F == 0 && result.WallamountCalculation.X_1F.Judgment)
                {
                    CutSurplusWall(output, 1, 5, 1);
                }
                if (endMake1F == 0 && result.WallamountCalculation.Y_1F.Judgment)
                {
                    CutSurplusWall(output, 1, 5, 2);
                }
                if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment)
                {
                    CutSurplusWall(output, 2, 5, 1);
                }
                if (endMake2F == 0 && BaseInput.Floor == 2 && result.WallamountCalculation.Y_2F.Judgment)
                {
                    CutSurplusWall(output, 2, 5, 2);
                }
            }
            if (result.WallamountCalculation.X_1F.Judgment && result.WallamountCalculation.Y_1F.Judgment)
            {
                endMake1F = 1;
            }
            if (BaseInput.Floor == 2 && result.WallamountCalculation.X_2F.Judgment && result.WallamountCalculation.Y_2F.Judgment)
            {
                endMake2F = 1;
            }
            // The last make step passes on its braces. The upgrade passes in MakeWall follow if
            // not every floor passes.
            CallWallamount.AddBearingWallFromAlpNZXCheckData(BaseInput, output, 0, 0);

            return false;
        }
        #endregion

        /// <summary>
        /// すじかい、構造用面材の端部釘打ちを優先して耐力が規定内になる壁要素を検索し
        /// 釘打が指定された壁要素を対象から久益する。
        /// </summary>
        /// <param name="output"></param>
        /// <param name="floor"></param>
        /// <param name="delType"></param>
        /// <param name="delDirection"></param>
        /// <returns></returns>
        internal bool CutSurplusWall(List<MakeBearingWallOutput> output, int floor, int delType, int delDirection)
        {
            // The method removes one side per recursive call while the given floor and direction
            // still pass, and undoes a removal that makes the direction fail. WallCnt and the
            // three markers below are filled by the first loop and steer the rest.
            int WallCnt = 0;
            int delLeftSurface = 0;
            int delRightSurface = 0;
            int delTopSurface = 0;
            // Searches the walls on this floor and direction for an enabled, unlocked side of a
            // kind delType allows. The break on the first hit means WallCnt ends at 0 or 1 and
            // only records whether anything removable is left.
            foreach (var wall in output.FindAll(delegate (MakeBearingWallOutput wall)
            {
                return wall.floor == floor && wall.WallDirection == delDirection;
            }))
            {
                int check1 = 0;
                int check2 = 0;
                // delType gives the kind of side each step may remove. 1 means corner right faces,
                // 2 means outer right faces and braces, 3 means left faces and braces at positions 1–3, 4
                // means inner left and right faces, and 5 means inner braces. Walls at other
                // positions are skipped.
                switch (delType)
                {
                    case 1:
                        if (wall.WallPosition != 1)
                        {
                            continue;
                        }
                        check1 = 2;
                        delRightSurface = 2;
                        break;
                    case 2:
                        if (wall.WallPosition != 2 && wall.WallPosition != 3)
                        {
                            continue;
                        }
                        check1 = 2;
                        check2 = 3;
                        delRightSurface = 2;
                        delTopSurface = 3;
                        break;
                    case 3:
                        if (wall.WallPosition != 1 && wall.WallPosition != 2 && wall.WallPosition != 3)
                        {
                            continue;
                        }
                        check1 = 1;
                        check2 = 3;
                        delLeftSurface = 1;
                        delTopSurface = 3;
                        break;
                    case 4:
                        if (wall.WallPosition != 4)
                        {
                            continue;
                        }
                        check1 = 1;
                        check2 = 2;
                        delLeftSurface = 1;
                        delRightSurface = 2;
                        break;
                    case 5:
                        if (wall.WallPosition != 4)
                        {
                            continue;
                        }
                        check1 = 3;
                        delTopSurface = 3;
                        break;
                }
                // Sides are tried in the order left, right, brace, but any single hit ends the
                // loop, so the order does not change WallCnt.
                if (check1 == 1 || check2 == 1)
                {
                    if (wall.LeftWallSurfaceMaterialFlg == 1 && wall.LeftWallSurfaceMaterialLock == 0)
                    {
                        WallCnt++;
                        break;
                    }
                }
                if (check1 == 2 || check2 == 2)
                {
                    if (wall.RightWallSurfaceMaterialFlg == 1 && wall.RightWallSurfaceMaterialLock == 0)
                    {
                        WallCnt++;
                        break;
                    }
                }
                if (check1 == 3 || check2 == 3)
                {
                    if (wall.alpNZXFlg == 1 && wall.alpNZXLock == 0)
                    {
                        WallCnt++;
                        break;
                    }
                }
            }

            // The CAL calculation is loaded only with the kinds delType may remove. The markers
            // are set only when a wall at a matching position was seen; otherwise no check data is
            // set.
            WALLAMOUNT_CALCULATION_MODE type = WALLAMOUNT_CALCULATION_MODE.CAL;
            var wallamountBaseInput = new CallWallamount(BaseInput, type);
            if (delLeftSurface == 1)
            {
                wallamountBaseInput.SetLeftWallCheckData(output);
            }
            if (delRightSurface == 2)
            {
                wallamountBaseInput.SetRightWallCheckData(output);
            }
            if (delTopSurface == 3)
            {
                wallamountBaseInput.SetAlpNZXCheckData(output);
            }
            var result = wallamountBaseInput.Calculation(type);
            // delDirection 1 reads the X judgment and 2 reads the Y judgment of the given floor,
            // and any other value never fails here. A false result is how a recursive call rejects
            // the removal its caller has just made.
            if ((delDirection == 1 && !(floor == 1 ? result.WallamountCalculation.X_1F : result.WallamountCalculation.X_2F).Judgment)
                || (delDirection == 2 && !(floor == 1 ? result.WallamountCalculation.Y_1F : result.WallamountCalculation.Y_2F).Judgment))
            {
                return false;
            }
            // The direction passes and nothing removable is left, so the current sides are kept as
            // they are.
            if (WallCnt == 0)
            {
                return true;
            }

            // 建物の重心位置を求める
            int dirX1 = 0, dirY1 = 0;
            // The signs of the ppv result on the floor's CenterGravity and CenterRigidity set
            // dirX1 and dirY1. A component of exactly 0 counts as positive.
            var gravity = ppv((floor == 1 ? result.Eccentricity.Circle_1F : result.Eccentricity.Circle_2F).CenterGravity,
                (floor == 1 ? result.Eccentricity.Circle_1F : result.Eccentricity.Circle_2F).CenterRigidity);
            if (gravity.X < 0)
            {
                dirX1 = -1;
            }
            else
            {
                dirX1 = 1;
            }
            if (gravity.Y < 0)
            {
                dirY1 = -1;
            }
            else
            {
                dirY1 = 1;
            }

            // The four branches reduce to simple rules. deleteXY equals delDirection when that is
            // 1 or 2, and is 3 otherwise. wallPosition1 is 2 when dirX1 is positive and 1 when it
            // is negative, and wallPosition2 follows dirY1 the same way. Example: a vector of (−5,
            // 8) gives dirX1 −1 and dirY1 1, so wallPosition1 is 1 and wallPosition2 is 2.
            int deleteXY = 0;
            int wallPosition1 = 0;
            int wallPosition2 = 0;
            if (dirX1 > 0 && dirY1 < 0)
            {
                if (delDirection == 1)
                {
                    deleteXY = 1;
                    wallPosition1 = 2;
                    wallPosition2 = 1;
                }
                else if (delDirection == 2)
                {
                    deleteXY = 2;
                    wallPosition1 = 2;
                    wallPosition2 = 1;
                }
                else
                {
                    deleteXY = 3;
                    wallPosition1 = 2;
                    wallPosition2 = 1;
                }
            }
            else if (dirX1 > 0 && dirY1 > 0)
            {
                if (delDirection == 1)
                {
                    deleteXY = 1;
                    wallPosition1 = 2;
                    wallPosition2 = 2;
                }
                else if (delDirection == 2)
                {
                    deleteXY = 2;
                    wallPosition1 = 2;
                    wallPosition2 = 2;
                }
                else
                {
                    deleteXY = 3;
                    wallPosition1 = 2;
                    wallPosition2 = 2;
                }
            }
            else if (dirX1 < 0 && dirY1 < 0)
            {
                if (delDirection == 1)
                {
                    deleteXY = 1;
                    wallPosition1 = 1;
                    wallPosition2 = 1;
                }
                else if (delDirection == 2)
                {
                    deleteXY = 2;
                    wallPosition1 = 1;
                    wallPosition2 = 1;
                }
                else
                {
                    deleteXY = 3;
                    wallPosition1 = 1;
                    wallPosition2 = 1;
                }
            }
            else
            {
                if (delDirection == 1)
                {
                    deleteXY = 1;
                    wallPosition1 = 1;
                    wallPosition2 = 2;
                }
                else if (delDirection == 2)
                {
                    deleteXY = 2;
                    wallPosition1 = 1;
                    wallPosition2 = 2;
                }
                else
                {
                    deleteXY = 3;
                    wallPosition1 = 1;
                    wallPosition2 = 2;
                }
            }

            MakeBearingWallOutput delWall = null;
            V2D delPoint = new V2D();
            // The first test already requires WallDirection to equal delDirection, so the inner
            // tests keep every such wall when delDirection is 1, 2 or 3 and none for other values.
            // OrderByDescending visits the highest WallPosition first, so inner walls (4) are
            // tried before outer and corner ones.
            foreach (var wall in output.FindAll(delegate (MakeBearingWallOutput wall)
            {
                if (wall.floor == floor && wall.WallDirection == delDirection)
                {
                    if ((deleteXY == 1 && wall.WallDirection == 1) || (deleteXY == 3 && wall.WallDirection == 1))
                    {
                        return true;
                    }

                    if ((deleteXY == 2 && wall.WallDirection == 2) || (deleteXY == 3 && wall.WallDirection == 2))
                    {
                        return true;
                    }

                    if (wall.WallDirection == 3)
                    {
                        return true;
                    }
                }
                return false;
            }).OrderByDescending(wall => wall.WallPosition))
            {
                // A wall stays a candidate only if it has at least one side that is enabled,
                // unlocked and of a kind this call may remove.
                bool skip = true;
                if (delLeftSurface == 1 && wall.LeftWallSurfaceMaterialLock == 0 && wall.LeftWallSurfaceMaterialFlg == 1)
                {
                    skip = false;
                }
                if (delRightSurface == 2 && wall.RightWallSurfaceMaterialLock == 0 && wall.RightWallSurfaceMaterialFlg == 1)
                {
                    skip = false;
                }
                if (delTopSurface == 3 && wall.alpNZXLock == 0 && wall.alpNZXFlg == 1)
                {
                    skip = false;
                }
                if (skip)
                {
                    continue;
                }

                // The first candidate seeds delWall. Once a candidate with a different
                // WallPosition appears the search stops, so only the highest position group that
                // has a removable side competes.
                if (delWall == null)
                {
                    delWall = wall;
                    delPoint = ppm(((ZPV)wall.LineCoordinate).p1, wall.LineCoordinate.p2);
                }
                else if (delWall.WallPosition != wall.WallPosition)
                {
                    break;
                }
                else
                {
                    // ptVec1 is ppv on the current choice's point and this wall's point. On X, a
                    // component within 0.1 of zero is neutral (null), and otherwise wallPosition1
                    // 1 favours a negative X and 2 a positive X.
                    var point = ppm(((ZPV)wall.LineCoordinate).p1, wall.LineCoordinate.p2);
                    var ptVec1 = ppv(delPoint, point);
                    bool? checkX = false;
                    if (Math.Abs(ptVec1.X) < 0.1)
                    {
                        checkX = null;
                    }
                    else if (wallPosition1 == 1 && ptVec1.X < 0)
                    {
                        checkX = true;
                    }
                    else if (wallPosition1 == 2 && ptVec1.X > 0)
                    {
                        checkX = true;
                    }
                    // Y follows the same rule with wallPosition2, except that the sign tests run
                    // even after the near-zero case. A tiny Y of the favoured sign turns null into
                    // true, which passes the same way null does.
                    bool? checkY = false;
                    if (Math.Abs(ptVec1.Y) < 0.1)
                    {
                        checkY = null;
                    }
                    if (wallPosition2 == 1 && ptVec1.Y < 0)
                    {
                        checkY = true;
                    }
                    else if (wallPosition2 == 2 && ptVec1.Y > 0)
                    {
                        checkY = true;
                    }
                    // null counts as a pass, so a tie on one axis is settled by the other axis
                    // alone. Example: with wallPosition1 2 and wallPosition2 2, a ptVec1 of (100,
                    // 0.05) replaces delWall, while (100, −50) does not.
                    if ((checkX ?? true) && (checkY ?? true))
                    {
                        delWall = wall;
                        delPoint = point;
                    }
                }
            }
            if (delWall != null)
            {
                // When the chosen wall has several removable sides, one is taken in the priority
                // brace, then left face, then right face.
                int delFlg = 0;
                if (delTopSurface == 3 && delWall.alpNZXLock == 0 && delWall.alpNZXFlg == 1)
                {
                    delFlg = 3;
                }
                else if (delLeftSurface == 1 && delWall.LeftWallSurfaceMaterialLock == 0 && delWall.LeftWallSurfaceMaterialFlg == 1)
                {
                    delFlg = 1;
                }
                else if (delRightSurface == 2 && delWall.RightWallSurfaceMaterialLock == 0 && delWall.RightWallSurfaceMaterialFlg == 1)
                {
                    delFlg = 2;
                }

                // Only the flag is cleared first, leaving the magnification in place so the side
                // can be restored if the recursive check fails.
                if (delFlg == 1)
                {
                    delWall.LeftWallSurfaceMaterialFlg = 0;
                }
                else if (delFlg == 2)
                {
                    delWall.RightWallSurfaceMaterialFlg = 0;
                }
                else if (delFlg == 3)
                {
                    delWall.alpNZXFlg = 0;
                }
                else
                {
                    return false;
                }

                // The recursive call first judges the state with this side gone. It returns false
                // only if that judgment fails, and otherwise removes further sides the same way. A
                // rejected removal is restored and no other candidate is tried at this level.
                // Depth is bounded by the number of removable sides, since each level clears one
                // flag.
                if (!CutSurplusWall(output, floor, delType, delDirection))
                {
                    if (delFlg == 1)
                    {
                        delWall.LeftWallSurfaceMaterialFlg = 1;
                    }
                    else if (delFlg == 2)
                    {
                        delWall.RightWallSurfaceMaterialFlg = 1;
                    }
                    else if (delFlg == 3)
                    {
                        delWall.alpNZXFlg = 1;
                    }
                    // After the restore, these calls run only for kinds still cleared on delWall,
                    // which excludes the kind just restored. They pass the specific floor and
                    // direction, where the make steps pass 0 and 0.
                    if (delLeftSurface == 1 && delWall.LeftWallSurfaceMaterialFlg == 0)
                    {
                        CallWallamount.AddBearingWallFromLeftWallCheckData(BaseInput, output, floor, delDirection);
                    }
                    if (delRightSurface == 2 && delWall.RightWallSurfaceMaterialFlg == 0)
                    {
                        CallWallamount.AddBearingWallFromRightWallCheckData(BaseInput, output, floor, delDirection);
                    }
                    if (delTopSurface == 3 && delWall.alpNZXFlg == 0)
                    {
                        CallWallamount.AddBearingWallFromAlpNZXCheckData(BaseInput, output, floor, delDirection);
                    }
                }
                else
                {
                    // A removal that survived the deeper checks is made final by also zeroing its
                    // magnification.
                    if (delFlg == 1)
                    {
                        delWall.LeftWallSurfaceMaterialMagnification = 0;
                    }
                    else if (delFlg == 2)
                    {
                        delWall.RightWallSurfaceMaterialMagnification = 0;
                    }
                    else if (delFlg == 3)
                    {
                        delWall.alpNZXMagnification = 0;
                    }
                }
            }

            // true is also returned when no candidate was found, which the caller treats the same
            // as a removal that held.
            return true;
        }

        #region すじかい(新規)
        /// <summary>
        /// すじかい(新規)
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        internal bool ChangeAlpNZX(List<MakeBearingWallOutput> output)
        {
            // A zero Shotage brace magnification disables this pass. Returning false lets
            // ChangeSurfaceMaterial run.
            if (BaseInput.Shotage.AlpNZX.Magnification == 0)
            {
                return false;
            }
            int count = 0;
            for (int floor = 1; floor <= BaseInput.Floor; floor++)
            {
                DtBaseInput.ShotageInfo info = BaseInput.Shotage;
                // Only locked, enabled braces on positions 1 to 4 of this floor are upgraded,
                // lowest position first.
                foreach (MakeBearingWallOutput wall in output.FindAll(delegate (MakeBearingWallOutput wall)
                {
                    return wall.floor == floor && wall.alpNZXFlg == 1 && wall.alpNZXLock == 1
                        && (wall.WallPosition == 1 || wall.WallPosition == 2 || wall.WallPosition == 3 || wall.WallPosition == 4);
                }).OrderBy(op => op.WallPosition))
                {
                    // Braces already at or above the Shotage magnification are left as they are.
                    if (wall.alpNZXMagnification >= info.AlpNZX.Magnification)
                    {
                        continue;
                    }
                    WALLAMOUNT_CALCULATION_MODE type = WALLAMOUNT_CALCULATION_MODE.WAL;
                    // Each candidate gets a fresh WAL calculation with no check data loaded, so it
                    // reflects every upgrade applied so far.
                    DtCalcWallamount result = new CallWallamount(BaseInput, type).Calculation(type);
                    // A floor that passes both directions ends its loop and counts once. The check
                    // comes before each upgrade, so a floor that first passes after its last
                    // candidate is upgraded does not add to count.
                    if (floor == 1 && result.WallamountCalculation.X_1F.Judgment && result.WallamountCalculation.Y_1F.Judgment
                        || (floor == 2 && result.WallamountCalculation.X_2F.Judgment && result.WallamountCalculation.Y_2F.Judgment))
                    {
                        count++;
                        break;
                    }
                    // A wall whose own direction already passes is skipped. Walls with
                    // WallDirection 3 match none of these tests and are upgraded unless the whole
                    // floor passes.
                    if ((floor == 1 && result.WallamountCalculation.X_1F.Judgment && wall.WallDirection == 1)
                            || (floor == 1 && result.WallamountCalculation.Y_1F.Judgment && wall.WallDirection == 2)
                            || (floor == 2 && result.WallamountCalculation.X_2F.Judgment && wall.WallDirection == 1)
                            || (floor == 2 && result.WallamountCalculation.Y_2F.Judgment && wall.WallDirection == 2))
                    {
                        continue;
                    }

                    // The upgrade rewrites the record's existing alpNZXWallInfo in place,
                    // including its wall type and the pair, using the same magnification mapping
                    // as the make steps.
                    wall.alpNZXMagnification = info.AlpNZX.Magnification;
                    wall.alpNZXName = info.AlpNZX.Name;
                    DtBearingWall.BearingWallInfo wallInfo = wall.alpNZXWallInfo;
                    wallInfo.WallType = info.AlpNZX.WallType;
                    if (wallInfo.WallType == 2)
                    {
                        double magnification = wall.alpNZXMagnification;
                        if (Math.Abs(magnification) - 1 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(1, 0);
                        }
                        else if (Math.Abs(magnification) - 1.5 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(2, 0);
                        }
                        else if (Math.Abs(magnification) - 2 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(3, 0);
                        }
                        else if (Math.Abs(magnification) - 3 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(4, 0);
                        }
                    }
                    if (wallInfo.WallType == 3)
                    {
                        double magnification = wall.alpNZXMagnification;
                        if (Math.Abs(magnification) - 2 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(1, 1);
                        }
                        else if (Math.Abs(magnification) - 3 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(2, 2);
                        }
                        else if (Math.Abs(magnification) - 4 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(3, 3);
                        }
                        else if (Math.Abs(magnification) - 6 < 0.1)
                        {
                            wallInfo.alpNZX = new ValueTuple<int, int>(4, 4);
                        }
                    }
                    // The lock is cleared only for ReMakeBearingWall and restored afterwards, so
                    // the brace ends locked and out of CutSurplusWall's reach.
                    wall.alpNZXLock = 0;
                    CallWallamount.ReMakeBearingWall(BaseInput, output);
                    wall.alpNZXLock = 1;
                }
            }
            // true only when each floor, from 1 up to BaseInput.Floor, reached a passing check
            // inside its loop. A floor with no candidates never counts.
            if (count == BaseInput.Floor)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region 変更用面材(新規)
        /// <summary>
        /// 変更用面材(新規)
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        internal bool ChangeSurfaceMaterial(List<MakeBearingWallOutput> output)
        {
            // A zero Shotage surface magnification disables this pass.
            if (BaseInput.Shotage.SuraceMaterial.Magnification == 0)
            {
                return false;
            }
            int count = 0;
            for (int floor = 1; floor <= BaseInput.Floor; floor++)
            {
                DtBaseInput.ShotageInfo info = BaseInput.Shotage;
                // Candidates have at least one locked, enabled face and sit at positions 1 to 4,
                // visited lowest position first.
                foreach (MakeBearingWallOutput wall in output.FindAll(delegate (MakeBearingWallOutput wall)
                {
                    if (wall.floor == floor && ((wall.LeftWallSurfaceMaterialFlg == 1 && wall.LeftWallSurfaceMaterialLock == 1) || (wall.RightWallSurfaceMaterialFlg == 1 && wall.RightWallSurfaceMaterialLock == 1)))
                    {
                        return wall.WallPosition == 1 || wall.WallPosition == 2 || wall.WallPosition == 3 || wall.WallPosition == 4;
                    }
                    return false;
                }).OrderBy(wall => wall.WallPosition))
                {
                    // Walls with both faces already enabled have no free side and are skipped.
                    if (wall.LeftWallSurfaceMaterialFlg == 1 && wall.RightWallSurfaceMaterialFlg == 1)
                    {
                        continue;
                    }
                    WALLAMOUNT_CALCULATION_MODE type = WALLAMOUNT_CALCULATION_MODE.WAL;
                    DtCalcWallamount result = new CallWallamount(BaseInput, type).Calculation(type);
                    if (floor == 1 && result.WallamountCalculation.X_1F.Judgment && result.WallamountCalculation.Y_1F.Judgment
                        || (floor == 2 && result.WallamountCalculation.X_2F.Judgment && result.WallamountCalculation.Y_2F.Judgment))
                    {
                        count++;
                        break;
                    }
                    if ((floor == 1 && result.WallamountCalculation.X_1F.Judgment && wall.WallDirection == 1)
                            || (floor == 1 && result.WallamountCalculation.Y_1F.Judgment && wall.WallDirection == 2)
                            || (floor == 2 && result.WallamountCalculation.X_2F.Judgment && wall.WallDirection == 1)
                            || (floor == 2 && result.WallamountCalculation.Y_2F.Judgment && wall.WallDirection == 2))
                    {
                        continue;
                    }

                    // A new BearingWallInfo carries the Shotage surface setting for the face about
                    // to be added.
                    DtBearingWall.BearingWallInfo wallInfo = new DtBearingWall.BearingWallInfo(BaseInput.WallamountBaseInput);
                    wallInfo.FloorNumber = wall.floor;
                    wallInfo.LineCoordinate = new ValueTuple<V2D, V2D>(((ZPV)wall.LineCoordinate).p1, wall.LineCoordinate.p2);
                    wallInfo.WallType = info.SuraceMaterial.WallType;
                    wallInfo.SurfaceMaterialMagnification = info.SuraceMaterial.Magnification;
                    int direction = 0;
                    // The face goes on the free side: right when the left face is enabled,
                    // otherwise left. The side's earlier magnification and name are overwritten.
                    if (wall.LeftWallSurfaceMaterialFlg == 1)
                    {
                        direction = 2;
                        wall.RightWallSurfaceMaterialFlg = 1;
                        wall.RightWallSurfaceMaterialMagnification = info.SuraceMaterial.Magnification;
                        wall.RightWallSurfaceMaterialName = info.SuraceMaterial.Name;
                        wall.RightWallInfo = wallInfo;
                    }
                    else
                    {
                        direction = 1;
                        wall.LeftWallSurfaceMaterialFlg = 1;
                        wall.LeftWallSurfaceMaterialMagnification = info.SuraceMaterial.Magnification;
                        wall.LeftWallSurfaceMaterialName = info.SuraceMaterial.Name;
                        wall.LeftWallInfo = wallInfo;
                    }
                    // Only the new face is unlocked around ReMakeBearingWall, then it is locked.
                    // The existing face keeps its lock throughout.
                    if (direction == 1)
                    {
                        wall.LeftWallSurfaceMaterialLock = 0;
                    }
                    else
                    {
                        wall.RightWallSurfaceMaterialLock = 0;
                    }
                    CallWallamount.ReMakeBearingWall(BaseInput, output);
                    if (direction == 1)
                    {
                        wall.LeftWallSurfaceMaterialLock = 1;
                    }
                    else
                    {
                        wall.RightWallSurfaceMaterialLock = 1;
                    }
                }
            }
            // Same counting rule as ChangeAlpNZX: true only when each floor saw a passing check
            // inside its loop.
            if (count == BaseInput.Floor)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region すじかい向き変更
        /// <summary>
        /// Sets alpNZXType on enabled braces to 1 or 2 and swaps the two items of the brace's
        /// alpNZX pair on each change. Outer chains start from positions 1 and 2 and spread to
        /// position 3, and inner chains start from position-4 braces that relAPI places on the
        /// outer area and spread among position 4. Each brace is visited at most once, tracked by
        /// alpNZXPlaceLock.
        /// </summary>
        internal void ChangeDirectionAlpNZX(List<MakeBearingWallOutput> output)
        {
            // Queue entries are (end point, brace type, floor) for the end from which neighbouring
            // braces are reached.
            List<ValueTuple<V2D, int, int>> list1 = new List<ValueTuple<V2D, int, int>>();
            foreach (MakeBearingWallOutput wall in output.FindAll(delegate (MakeBearingWallOutput wall)
            {
                return (wall.WallPosition == 1 || wall.WallPosition == 2) && wall.alpNZXFlg == 1;
            }))
            {
                XAR2D area = new XAR2D(wall.floor == 1 ? BaseInput.OuterArea_1F : BaseInput.OuterArea_2F);
                int? ien = 0;
                int? seq = 0;
                // seqAP is run on the floor's outer area with the wall's first end point, and the
                // orientation is chosen by whether ien comes back as −1.
                seqAP(area, ((ZPV)wall.LineCoordinate).p1, ref ien, ref seq);
                if (ien != -1)
                {
                    // Floor 1 and floor 2 get opposite types for the same ien result. Type 3
                    // braces are never changed, since only 1 and 2 are tested.
                    if (wall.floor == 1 && wall.alpNZXType == 1)
                    {
                        wall.alpNZXType = 2;
                        wall.alpNZXWallInfo.alpNZX = new ValueTuple<int, int>(wall.alpNZXWallInfo.alpNZX.Item2, wall.alpNZXWallInfo.alpNZX.Item1);
                    }
                    else if (wall.floor == 2 && wall.alpNZXType == 2)
                    {
                        wall.alpNZXType = 1;
                        wall.alpNZXWallInfo.alpNZX = new ValueTuple<int, int>(wall.alpNZXWallInfo.alpNZX.Item2, wall.alpNZXWallInfo.alpNZX.Item1);
                    }
                    // The end queued is the one not tested by seqAP: p2 when ien is not −1, and p1
                    // otherwise.
                    list1.Add(new ValueTuple<V2D, int, int>(wall.LineCoordinate.p2, wall.alpNZXType, wall.floor));
                }
                else
                {
                    if (wall.floor == 1 && wall.alpNZXType == 2)
                    {
                        wall.alpNZXType = 1;
                        wall.alpNZXWallInfo.alpNZX = new ValueTuple<int, int>(wall.alpNZXWallInfo.alpNZX.Item2, wall.alpNZXWallInfo.alpNZX.Item1);
                    }
                    else if (wall.floor == 2 && wall.alpNZXType == 1)
                    {
                        wall.alpNZXType = 2;
                        wall.alpNZXWallInfo.alpNZX = new ValueTuple<int, int>(wall.alpNZXWallInfo.alpNZX.Item2, wall.alpNZXWallInfo.alpNZX.Item1);
                    }
                    list1.Add(new ValueTuple<V2D, int, int>(((ZPV)wall.LineCoordinate).p1, wall.alpNZXType, wall.floor));
                }
                // Every seed is marked as placed, including type 3 braces, so the chain search
                // below never re-orients them.
                wall.alpNZXPlaceLock = 1;
            }
            // Breadth-first rounds: each round collects the next ends into a new list. The search
            // ends when no unplaced brace touches any queued end, which must happen because every
            // visit marks one brace.
            while (list1.Count > 0)
            {
                var list2 = list1;
                list1 = new List<ValueTuple<V2D, int, int>>();
                foreach (var temp in list2)
                {
                    V2D position = temp.Item1;
                    int alpNZXType = temp.Item2;
                    int floor = temp.Item3;
                    foreach (MakeBearingWallOutput wall in output.FindAll(delegate (MakeBearingWallOutput wall)
                    {
                        if (wall.floor == floor && wall.WallPosition == 3 && wall.alpNZXFlg == 1 && wall.alpNZXPlaceLock == 0)
                        {
                            // End points are matched with ==, so a brace joins a chain only when
                            // its end coincides exactly with the queued point.
                            if (position == ((ZPV)wall.LineCoordinate).p1 || position == wall.LineCoordinate.p2)
                            {
                                return true;
                            }
                        }
                        return false;
                    }))
                    {
                        // A neighbour with the same type as the brace it was reached from is
                        // flipped, so connected braces alternate between 1 and 2. Example: a seed
                        // of type 2 turns a touching type 2 brace into type 1, and the next
                        // neighbour then becomes 2.
                        if (alpNZXType == wall.alpNZXType)
                        {
                            if (alpNZXType == 1)
                            {
                                wall.alpNZXType = 2;
                                wall.alpNZXWallInfo.alpNZX = new ValueTuple<int, int>(wall.alpNZXWallInfo.alpNZX.Item2, wall.alpNZXWallInfo.alpNZX.Item1);
                            }
                            else if (alpNZXType == 2)
                            {
                                wall.alpNZXType = 1;
                                wall.alpNZXWallInfo.alpNZX = new ValueTuple<int, int>(wall.alpNZXWallInfo.alpNZX.Item2, wall.alpNZXWallInfo.alpNZX.Item1);
                            }
                        }
                        // The neighbour's far end, the one not matched, is queued with its type
                        // after any flip.
                        if (position == ((ZPV)wall.LineCoordinate).p1)
                        {
                            list1.Add(new ValueTuple<V2D, int, int>(wall.LineCoordinate.p2, wall.alpNZXType, wall.floor));
                        }
                        else
                        {
                            list1.Add(new ValueTuple<V2D, int, int>(((ZPV)wall.LineCoordinate).p1, wall.alpNZXType, wall.floor));
                        }
                        wall.alpNZXPlaceLock = 1;
                    }
                }
            }

            // Inner braces are seeded only when relAPI returns 1 for at least one end against the
            // floor's outer area. Inner braces not reached from such a seed keep their types.
            List<ValueTuple<V2D, int, int>> list3 = new List<ValueTuple<V2D, int, int>>();
            foreach (MakeBearingWallOutput wall in output.FindAll(delegate (MakeBearingWallOutput wall)
            {
                return wall.WallPosition == 4 && wall.alpNZXFlg == 1;
            }))
            {
                XAR2D area = new XAR2D(wall.floor == 1 ? BaseInput.OuterArea_1F : BaseInput.OuterArea_2F);
                int? ien = 0;
                int? seq = 0;
                // The ref values ien and seq are reused across the relAPI calls. The p1 result
                // alone decides the orientation and which end is queued.
                if (relAPI(area, ((ZPV)wall.LineCoordinate).p1, ref ien, ref seq) == 1 || relAPI(area, wall.LineCoordinate.p2, ref ien, ref seq) == 1)
                {
                    if (relAPI(area, ((ZPV)wall.LineCoordinate).p1, ref ien, ref seq) == 1)
                    {
                        if (wall.floor == 1 && wall.alpNZXType == 1)
                        {
                            wall.alpNZXType = 2;
                            wall.alpNZXWallInfo.alpNZX = new ValueTuple<int, int>(wall.alpNZXWallInfo.alpNZX.Item2, wall.alpNZXWallInfo.alpNZX.Item1);
                        }
                        else if (wall.floor == 2 && wall.alpNZXType == 2)
                        {
                            wall.alpNZXType = 1;
                            wall.alpNZXWallInfo.alpNZX = new ValueTuple<int, int>(wall.alpNZXWallInfo.alpNZX.Item2, wall.alpNZXWallInfo.alpNZX.Item1);
                        }
                        list3.Add(new ValueTuple<V2D, int, int>(wall.LineCoordinate.p2, wall.alpNZXType, wall.floor));
                    }
                    else
                    {
                        if (wall.floor == 1 && wall.alpNZXType == 2)
                        {
                            wall.alpNZXType = 1;
                            wall.alpNZXWallInfo.alpNZX = new ValueTuple<int, int>(wall.alpNZXWallInfo.alpNZX.Item2, wall.alpNZXWallInfo.alpNZX.Item1);
                        }
                        else if (wall.floor == 2 && wall.alpNZXType == 1)
                        {
                            wall.alpNZXType = 2;
                            wall.alpNZXWallInfo.alpNZX = new ValueTuple<int, int>(wall.alpNZXWallInfo.alpNZX.Item2, wall.alpNZXWallInfo.alpNZX.Item1);
                        }
                        list3.Add(new ValueTuple<V2D, int, int>(((ZPV)wall.LineCoordinate).p1, wall.alpNZXType, wall.floor));
                    }
                    wall.alpNZXPlaceLock = 1;
                }
            }
            // Same breadth-first spread as the outer chains, limited to unplaced position-4 braces
            // on the same floor.
            while (list3.Count > 0)
            {
                var list4 = list3;
                list3 = new List<ValueTuple<V2D, int, int>>();
                foreach (var temp in list4)
                {
                    V2D position = temp.Item1;
                    int alpNZXType = temp.Item2;
                    int floor = temp.Item3;
                    foreach (MakeBearingWallOutput wall in output.FindAll(delegate (MakeBearingWallOutput wall)
                    {
                        if (wall.floor == floor && wall.WallPosition == 4 && wall.alpNZXFlg == 1 && wall.alpNZXPlaceLock == 0)
                        {
                            if (position == ((ZPV)wall.LineCoordinate).p1 || position == wall.LineCoordinate.p2)
                            {
                                return true;
                            }
                        }
                        return false;
                    }))
                    {
                        if (alpNZXType == wall.alpNZXType)
                        {
                            if (alpNZXType == 1)
                            {
                                wall.alpNZXType = 2;
                                wall.alpNZXWallInfo.alpNZX = new ValueTuple<int, int>(wall.alpNZXWallInfo.alpNZX.Item2, wall.alpNZXWallInfo.alpNZX.Item1);
                            }
                            else if (alpNZXType == 2)
                            {
                                wall.alpNZXType = 1;
                                wall.alpNZXWallInfo.alpNZX = new ValueTuple<int, int>(wall.alpNZXWallInfo.alpNZX.Item2, wall.alpNZXWallInfo.alpNZX.Item1);
                            }
                        }
                        if (position == ((ZPV)wall.LineCoordinate).p1)
                        {
                            list3.Add(new ValueTuple<V2D, int, int>(wall.LineCoordinate.p2, wall.alpNZXType, wall.floor));
                        }
                        else
                        {
                            list3.Add(new ValueTuple<V2D, int, int>(((ZPV)wall.LineCoordinate).p1, wall.alpNZXType, wall.floor));
                        }
                        wall.alpNZXPlaceLock = 1;
                    }
                }
            }
        }
        #endregion

        #region 関数 ###########################################################

        /// <summary>
        /// Returns true only for the six listed AreaType codes. MakeInnerSurfaceMaterialWall
        /// ignores rooms with these codes when choosing the face side.
        /// </summary>
        private bool OtherRoomType(int roomType)
        {
            switch (roomType)
            {
                case 7:
                case 9:
                case 15:
                case 17:
                case 18:
                case 27:
                    return true;
                default:
                    return false;
            }
        }
        #endregion
    }
}
