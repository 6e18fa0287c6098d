/*
 * Works out pillar N-value inputs from bearing-wall codes and floor geometry, reading and writing
 * the N-value data of pillars in `wallamount.Pillar`. `CorrectionValue` turns the code pairs of a
 * pillar's bearing walls into a single correction through fixed lookup tables.
 * `NotUnderPillarMode1` links 1F pillars to nearby unlinked 2F pillars and fills the 1F pillars'
 * `NValueData_X_Axis`/`_Y_Axis` from both pillars' data. `NotUnderPillarMode2` splits the positive
 * N value of each unlinked 2F pillar between two 1F pillars on the same axis line and recomputes
 * their `NValueData_X`/`_Y`. For that, `NValueData_X`/`_Y` must already hold `Difference`, the
 * coefficients and `VerticalWeight`. Bit `0x80` of `wallamount.Mode` decides in both modes whether
 * floor heights scale the terms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalronix;
using CG;

namespace WallamountCalc
{
    public abstract partial class Wallamount<T>
    {
        private partial class NValue : CalculateBase
        {
            /// <summary>
            /// Returns a correction for one pillar from the `alpNZX` code pairs of its bearing
            /// walls. Walls of type 2 or 3 supply the codes. Walls of type 1 can only raise an
            /// all-zero pair to (1,1). The two pairs are reduced to a 0/1 pattern, and that pattern
            /// picks one of the lookup tables below.
            /// </summary>
            private double CorrectionValue(DtPillar.PillarInfo pillarInfo, List<DtBearingWall.BearingWallInfo> bearingWallInfoList)
        {
            // The result stays 0.0 for every flag pattern not handled below. It also stays 0.0 for
            // codes outside 1 to 5, since no switch has a default branch.
            double correction = 0.0;
            // Type 1 walls never contribute codes of their own here. They only decide whether an
            // empty pair of a pillar wall becomes (1,1).
            List<DtBearingWall.BearingWallInfo> surfaceWalls = bearingWallInfoList.FindAll((DtBearingWall.BearingWallInfo wall) => wall.WallType == 1);
            List<DtBearingWall.BearingWallInfo> pillarWalls = bearingWallInfoList.FindAll((DtBearingWall.BearingWallInfo wall) => wall.WallType == 2 || wall.WallType == 3);
            // Without a type 2 or 3 wall there are no codes to read, so the correction is 0.0.
            if (pillarWalls.Count == 0)
            {
                return correction;
            }
            (int, int) first = pillarWalls[0].alpNZX;
            (int, int) second = ((pillarWalls.Count > 1) ? pillarWalls[1].alpNZX : (0, 0));
            // Only the first two type 2/3 walls are read, and a missing second wall counts as
            // (0,0). That (0,0) can still be upgraded by the loop below.
            if (surfaceWalls.Any())
            {
                // Each type 1 wall is compared with the first pillar wall by exact endpoint
                // equality in the same order. Any wall that does not match, including the same
                // line stored reversed, is applied to `second`, even when only one pillar wall
                // exists.
                foreach (DtBearingWall.BearingWallInfo surfaceWall in surfaceWalls)
                {
                    (CG.V2D, CG.V2D) lineCoordinate = pillarWalls[0].LineCoordinate;
                    (CG.V2D, CG.V2D) lineCoordinate2 = surfaceWall.LineCoordinate;
                    if (lineCoordinate.Item1 == lineCoordinate2.Item1 && lineCoordinate.Item2 == lineCoordinate2.Item2)
                    {
                        (int, int) code = first;
                        // Only an all-zero pair is upgraded, and only when
                        // `SurfaceMaterialMagnification` exceeds 0.1. A (1,1) sets both of its
                        // flags below, which leads to the (0,1,1,1) or (1,1,1,0) pattern, where
                        // its 1 passes the 1-to-5 range check.
                        if (code.Item1 == 0 && code.Item2 == 0 && surfaceWall.SurfaceMaterialMagnification > 0.1)
                        {
                            first = (1, 1);
                        }
                    }
                    else
                    {
                        (int, int) code = second;
                        if (code.Item1 == 0 && code.Item2 == 0 && surfaceWall.SurfaceMaterialMagnification > 0.1)
                        {
                            second = (1, 1);
                        }
                    }
                }
            }
            // If the first pillar wall's line starts exactly at the pillar's Position, the pairs
            // are swapped, so that wall's codes are read as `second`. Example: a single wall (3,0)
            // starting at the pillar gives first=(0,0), second=(3,0), flags (0,0,1,0) and
            // second.Item1=3, so 0.5.
            if (pillarWalls[0].LineCoordinate.Item1 == pillarInfo.Position)
            {
                (int, int) swap = second;
                second = first;
                first = swap;
            }
            (int, int) firstFlags = first;
            (int, int) secondFlags = second;
            // The flags record only which of the four codes are nonzero (negative codes count as
            // set). The original codes in `first` and `second` still drive the switches.
            if (firstFlags.Item1 != 0)
            {
                firstFlags.Item1 = 1;
            }
            if (firstFlags.Item2 != 0)
            {
                firstFlags.Item2 = 1;
            }
            if (secondFlags.Item1 != 0)
            {
                secondFlags.Item1 = 1;
            }
            if (secondFlags.Item2 != 0)
            {
                secondFlags.Item2 = 1;
            }
            // Pattern (0,1,0,0), only first.Item2 set: codes 1 or 5 give 0.0, 2 or 3 give 0.5, and
            // 4 gives 2.0.
            if (firstFlags.Item1 == 0 && firstFlags.Item2 == 1 && secondFlags.Item1 == 0 && secondFlags.Item2 == 0)
            {
                switch (first.Item2)
                {
                case 1:
                case 5:
                    correction = 0.0;
                    break;
                case 2:
                case 3:
                    correction = 0.5;
                    break;
                case 4:
                    correction = 2.0;
                    break;
                }
            }
            else if (firstFlags.Item1 == 0 && firstFlags.Item2 == 0 && secondFlags.Item1 == 1 && secondFlags.Item2 == 0)
            {
                // Pattern (0,0,1,0), only second.Item1 set: the same positive table, keyed by
                // second.Item1.
                switch (second.Item1)
                {
                case 1:
                case 5:
                    correction = 0.0;
                    break;
                case 2:
                case 3:
                    correction = 0.5;
                    break;
                case 4:
                    correction = 2.0;
                    break;
                }
            }
            else if (firstFlags.Item1 == 0 && firstFlags.Item2 == 1 && secondFlags.Item1 == 1 && secondFlags.Item2 == 1)
            {
                // Pattern (0,1,1,1): second.Item1 must lie in 1 to 5, as an upgraded (1,1) does,
                // or the result stays 0.0. The value then follows first.Item2 with the single-code
                // table.
                if (second.Item1 >= 1 && second.Item1 <= 5)
                {
                    switch (first.Item2)
                    {
                    case 1:
                    case 5:
                        correction = 0.0;
                        break;
                    case 2:
                    case 3:
                        correction = 0.5;
                        break;
                    case 4:
                        correction = 2.0;
                        break;
                    }
                }
            }
            else if (firstFlags.Item1 == 1 && firstFlags.Item2 == 1 && secondFlags.Item1 == 1 && secondFlags.Item2 == 0)
            {
                // Pattern (1,1,1,0), mirror of the previous case: first.Item1 must lie in 1 to 5,
                // and second.Item1 picks the value.
                if (first.Item1 >= 1 && first.Item1 <= 5)
                {
                    switch (second.Item1)
                    {
                    case 1:
                    case 5:
                        correction = 0.0;
                        break;
                    case 2:
                    case 3:
                        correction = 0.5;
                        break;
                    case 4:
                        correction = 2.0;
                        break;
                    }
                }
            }
            else if (firstFlags.Item1 == 1 && firstFlags.Item2 == 0 && secondFlags.Item1 == 0 && secondFlags.Item2 == 0)
            {
                // Pattern (1,0,0,0), only first.Item1 set: the single-code table with negative
                // signs, so 2 or 3 give -0.5 and 4 gives -2.0.
                switch (first.Item1)
                {
                case 1:
                case 5:
                    correction = 0.0;
                    break;
                case 2:
                case 3:
                    correction = -0.5;
                    break;
                case 4:
                    correction = -2.0;
                    break;
                }
            }
            else if (firstFlags.Item1 == 0 && firstFlags.Item2 == 0 && secondFlags.Item1 == 0 && secondFlags.Item2 == 1)
            {
                // Pattern (0,0,0,1), only second.Item2 set: likewise negative, keyed by
                // second.Item2.
                switch (second.Item2)
                {
                case 1:
                case 5:
                    correction = 0.0;
                    break;
                case 2:
                case 3:
                    correction = -0.5;
                    break;
                case 4:
                    correction = -2.0;
                    break;
                }
            }
            else if (firstFlags.Item1 == 0 && firstFlags.Item2 == 1 && secondFlags.Item1 == 1 && secondFlags.Item2 == 0)
            {
                // Pattern (0,1,1,0): each entry is the sum of the single-code values of
                // first.Item2 and second.Item1. For example, first.Item2=2 with second.Item1=4
                // gives 0.5+2.0=2.5, and 4 with 4 gives 4.0.
                switch (first.Item2)
                {
                case 1:
                case 5:
                    switch (second.Item1)
                    {
                    case 1:
                    case 5:
                        correction = 0.0;
                        break;
                    case 2:
                    case 3:
                        correction = 0.5;
                        break;
                    case 4:
                        correction = 2.0;
                        break;
                    }
                    break;
                case 2:
                case 3:
                    switch (second.Item1)
                    {
                    case 1:
                    case 5:
                        correction = 0.5;
                        break;
                    case 2:
                    case 3:
                        correction = 1.0;
                        break;
                    case 4:
                        correction = 2.5;
                        break;
                    }
                    break;
                case 4:
                    switch (second.Item1)
                    {
                    case 1:
                    case 5:
                        correction = 2.0;
                        break;
                    case 2:
                    case 3:
                        correction = 2.5;
                        break;
                    case 4:
                        correction = 4.0;
                        break;
                    }
                    break;
                }
            }
            else if (firstFlags.Item1 == 1 && firstFlags.Item2 == 0 && secondFlags.Item1 == 1 && secondFlags.Item2 == 0)
            {
                // Pattern (1,0,1,0), first.Item1 against second.Item1, is not a plain sum. Row 2
                // gives -0.5, 0.5 and 1.5 for second codes 1/5, 2/3 and 4. Row 3 differs from row
                // 2 only for second code 2 (0.0). Row 4 gives 2.0, 1.5 and 2.0.
                switch (first.Item1)
                {
                case 1:
                case 5:
                    switch (second.Item1)
                    {
                    case 1:
                    case 5:
                        correction = 0.0;
                        break;
                    case 2:
                    case 3:
                        correction = 0.5;
                        break;
                    case 4:
                        correction = 2.0;
                        break;
                    }
                    break;
                case 2:
                    switch (second.Item1)
                    {
                    case 1:
                    case 5:
                        correction = -0.5;
                        break;
                    case 2:
                    case 3:
                        correction = 0.5;
                        break;
                    case 4:
                        correction = 1.5;
                        break;
                    }
                    break;
                case 3:
                    switch (second.Item1)
                    {
                    case 1:
                    case 5:
                        correction = -0.5;
                        break;
                    case 2:
                        correction = 0.0;
                        break;
                    case 3:
                        correction = 0.5;
                        break;
                    case 4:
                        correction = 1.5;
                        break;
                    }
                    break;
                case 4:
                    switch (second.Item1)
                    {
                    case 1:
                    case 5:
                        correction = 2.0;
                        break;
                    case 2:
                    case 3:
                        correction = 1.5;
                        break;
                    case 4:
                        correction = 2.0;
                        break;
                    }
                    break;
                }
            }
            else if (firstFlags.Item1 == 0 && firstFlags.Item2 == 1 && secondFlags.Item1 == 0 && secondFlags.Item2 == 1)
            {
                // Pattern (0,1,0,1), first.Item2 against second.Item2. Row 1/5 gives -0.5 for 2 or
                // 3 and 2.0 for 4. Row 2 is 0.5 except 0.0 for 3 and 1.5 for 4. Row 3 is 0.5
                // except 1.5 for 4. Row 4 matches row 4 of the previous table.
                switch (first.Item2)
                {
                case 1:
                case 5:
                    switch (second.Item2)
                    {
                    case 1:
                    case 5:
                        correction = 0.0;
                        break;
                    case 2:
                    case 3:
                        correction = -0.5;
                        break;
                    case 4:
                        correction = 2.0;
                        break;
                    }
                    break;
                case 2:
                    switch (second.Item2)
                    {
                    case 1:
                    case 2:
                    case 5:
                        correction = 0.5;
                        break;
                    case 3:
                        correction = 0.0;
                        break;
                    case 4:
                        correction = 1.5;
                        break;
                    }
                    break;
                case 3:
                    switch (second.Item2)
                    {
                    case 1:
                    case 2:
                    case 3:
                    case 5:
                        correction = 0.5;
                        break;
                    case 4:
                        correction = 1.5;
                        break;
                    }
                    break;
                case 4:
                    switch (second.Item2)
                    {
                    case 1:
                    case 5:
                        correction = 2.0;
                        break;
                    case 2:
                    case 3:
                        correction = 1.5;
                        break;
                    case 4:
                        correction = 2.0;
                        break;
                    }
                    break;
                }
            }
            return correction;
        }
        /// <summary>
        /// Links each 1F pillar lacking `ConnectPiller_Axis` to a 2F pillar lacking
        /// `ConnectPiller`. Then, for every linked 1F pillar that lines up with its partner along X
        /// or Y, it fills that axis's `NValueData_X_Axis` or `_Y_Axis` from the pillar's own data
        /// and the partner's. `NValueData_X`/`_Y` are only read here.
        /// </summary>
        private void NotUnderPillarMode1()
            {
                // The first 2F pillar in list order whose `G2.ppd` with this pillar is below
                // 1000.0 is taken. Linking sets only the 1F side, so one 2F pillar can be chosen
                // by several 1F pillars.
                foreach (DtPillar.PillarInfo lowerPillar in wallamount.Pillar.Pillar_1F.FindAll((DtPillar.PillarInfo pillar) => pillar.NValueInfo.ConnectPiller_Axis == null))
                {
                    foreach (DtPillar.PillarInfo upperPillar in wallamount.Pillar.Pillar_2F.FindAll((DtPillar.PillarInfo pillar) => pillar.NValueInfo.ConnectPiller == null))
                    {
                        if (G2.ppd(lowerPillar.Position, upperPillar.Position) < 1000.0)
                        {
                            lowerPillar.NValueInfo.ConnectPiller_Axis = upperPillar;
                            lowerPillar.NValueInfo.ConnectPoint_Axis = upperPillar.Position;
                            break;
                        }
                    }
                }
                // This pass covers every pillar with `ConnectPoint_Axis`, whether the link was
                // made in the loop above or set before this method ran.
                foreach (DtPillar.PillarInfo lowerPillar in wallamount.Pillar.Pillar_1F.FindAll((DtPillar.PillarInfo pillar) => pillar.NValueInfo.ConnectPoint_Axis.HasValue))
                {
                    DtPillar.PillarInfo connectPiller_Axis = lowerPillar.NValueInfo.ConnectPiller_Axis;
                    // Skipped when `ConnectPoint` is also set and `G2.ppd` between the pillar's
                    // Position and `ConnectPoint_Axis` is under 0.1.
                    if (lowerPillar.NValueInfo.ConnectPoint.HasValue && G2.ppd(lowerPillar.Position, lowerPillar.NValueInfo.ConnectPoint_Axis.Value) < 0.1)
                    {
                        continue;
                    }
                    // i=0 uses vector (1,0) with the X data fields, and i=1 uses (0,1) with the Y
                    // fields.
                    for (int i = 0; i < 2; i++)
                    {
                        CG.V2D v = ((i == 0) ? new CG.V2D(1.0, 0.0) : new CG.V2D(0.0, 1.0));
                        // A direction is processed only when the absolute value of `G2.pvpd` for
                        // the two positions along v is under 0.1. Both directions can pass.
                        if (Math.Abs(G2.pvpd(lowerPillar.Position, v, connectPiller_Axis.Position)) >= 0.1)
                        {
                            continue;
                        }
                        DtPillar.PillarInfo._NValueData ownData = ((i == 0) ? lowerPillar.NValueInfo.NValueData_X : lowerPillar.NValueInfo.NValueData_Y);
                        DtPillar.PillarInfo._NValueData axisData = ((i == 0) ? lowerPillar.NValueInfo.NValueData_X_Axis : lowerPillar.NValueInfo.NValueData_Y_Axis);
                        DtPillar.PillarInfo._NValueData upperData = ((i == 0) ? connectPiller_Axis?.NValueInfo.NValueData_X : connectPiller_Axis?.NValueInfo.NValueData_Y);
                        // Without the pillar's own `Difference` there is nothing to combine, so
                        // this direction's axis data is left untouched.
                        if (!ownData.Difference.HasValue)
                        {
                            continue;
                        }
                        double difference = ownData.Difference.GetValueOrDefault();
                        double correctionValue = ownData.CorrectionValue;
                        // Both values depend only on the 1F pillar's `CornerPillar`: 0.8 and 0.4
                        // for corner pillars, 0.5 and 0.6 otherwise.
                        double materialCoefficient = (lowerPillar.NValueInfo.CornerPillar ? 0.8 : 0.5);
                        double verticalWeight = (lowerPillar.NValueInfo.CornerPillar ? 0.4 : 0.6);
                        // The height is rounded up before dividing by 1000, so 2730.4 becomes 2731
                        // and then 2.731. The formulas below divide this ratio by 2.7.
                        double floorHeight1F = Math.Ceiling(lowerPillar.NValueInfo.FloorHeigth_1F) / 1000.0;
                        axisData.Difference = difference;
                        axisData.CorrectionValue = correctionValue;
                        axisData.MaterialCoefficient = materialCoefficient;
                        axisData.VerticalWeight = verticalWeight;
                        double difference2 = 0.0;
                        double correctionValue2 = 0.0;
                        // `materialCoefficient2` follows the partner's `CornerPillar`, and a null
                        // partner counts as not a corner, giving 0.5. `verticalWeight2` follows
                        // the 1F pillar: 1.0 for a corner or 1.6 otherwise, dropped to 0.4/0.6
                        // when `Location` is 1.
                        double materialCoefficient2 = ((connectPiller_Axis?.NValueInfo.CornerPillar == true) ? 0.8 : 0.5);
                        double verticalWeight2 = (lowerPillar.NValueInfo.CornerPillar ? 1.0 : 1.6);
                        if (lowerPillar.NValueInfo.Location == 1)
                        {
                            verticalWeight2 = (lowerPillar.NValueInfo.CornerPillar ? 0.4 : 0.6);
                        }
                        double floorHeight2F = Math.Ceiling(lowerPillar.NValueInfo.FloorHeigth_2F) / 1000.0;
                        // With no partner data the 2F term is zero. With partner data, its
                        // `Difference` must be set, because `.Value` is read directly.
                        if (upperData != null)
                        {
                            difference2 = upperData.Difference.Value;
                            correctionValue2 = upperData.CorrectionValue;
                        }
                        axisData.Difference2 = difference2;
                        axisData.CorrectionValue2 = correctionValue2;
                        axisData.MaterialCoefficient2 = materialCoefficient2;
                        // After this assignment `VerticalWeight` holds `verticalWeight2`, the
                        // value subtracted in both formulas and later read back by
                        // `NotUnderPillarMode2`.
                        axisData.VerticalWeight = verticalWeight2;
                        // When bit `0x80` of Mode is set, the unscaled formula is used; otherwise
                        // each floor's term is multiplied by its height ratio over 2.7. Either
                        // result is multiplied by 100, passed to `WCMath.RoundUp` and divided
                        // back, keeping two decimals.
                        if (((ushort)wallamount.Mode & 0x80) > 0)
                        {
                            // Example: difference 1.2, correction 0.5, coefficient 0.5, no partner
                            // data, coefficient2 0.5 and weight 1.6 give 1.7×0.5+0−1.6 = −0.75
                            // before rounding.
                            axisData.NValue = WCMath.RoundUp(((difference + correctionValue) * materialCoefficient + (difference2 + correctionValue2) * materialCoefficient2 - verticalWeight2) * 100.0) / 100.0;
                            // `NValueCalc` records the same expression as text. A nonzero
                            // correction wraps its term in parentheses with an explicit sign, so
                            // the example above reads "(1.20+0.50)x0.50+0.00x0.50-1.60".
                            axisData.NValueCalc = string.Format("{0}{1:0.00}", (correctionValue == 0.0) ? "" : "(", difference) + ((correctionValue < 0.0) ? "-" : ((correctionValue == 0.0) ? "" : "+")) + ((correctionValue == 0.0) ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue))) + string.Format("x{0:0.00}", materialCoefficient) + string.Format("+{0}{1:0.00}", (correctionValue2 == 0.0) ? "" : "(", difference2) + ((correctionValue2 < 0.0) ? "-" : ((correctionValue2 == 0.0) ? "" : "+")) + ((correctionValue2 == 0.0) ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue2))) + string.Format("x{0:0.00}", materialCoefficient2) + string.Format("-{0:0.00}", verticalWeight2);
                        }
                        else
                        {
                            axisData.NValue = WCMath.RoundUp(((difference + correctionValue) * materialCoefficient * floorHeight1F / 2.7 + (difference2 + correctionValue2) * materialCoefficient2 * floorHeight2F / 2.7 - verticalWeight2) * 100.0) / 100.0;
                            // The scaled text adds an outer bracket and a height factor per floor.
                            // With both heights at 2.731, the example reads
                            // "((1.20+0.50)x0.50)x2.731/2.7+(0.00x0.50)x2.731/2.7-1.60"; the
                            // "0.0##" format drops trailing zeros of the height.
                            axisData.NValueCalc = string.Format("({0}{1:0.00}", (correctionValue == 0.0) ? "" : "(", difference) + ((correctionValue < 0.0) ? "-" : ((correctionValue == 0.0) ? "" : "+")) + ((correctionValue == 0.0) ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue))) + string.Format("x{0:0.00})", materialCoefficient) + string.Format("x{0:0.0##}/2.7", floorHeight1F) + string.Format("+({0}{1:0.00}", (correctionValue2 == 0.0) ? "" : "(", difference2) + ((correctionValue2 < 0.0) ? "-" : ((correctionValue2 == 0.0) ? "" : "+")) + ((correctionValue2 == 0.0) ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue2))) + string.Format("x{0:0.00})", materialCoefficient2) + string.Format("x{0:0.0##}/2.7", floorHeight2F) + string.Format("-{0:0.00}", verticalWeight2);
                        }
                    }
                }
            }
            /// <summary>
            /// For X and then Y, takes each 2F pillar lacking `ConnectPiller` whose N value on that
            /// axis is positive. It splits that value between two 1F pillars on the line through it
            /// along the axis, adds each share to the 1F pillar's `PullNValue`, and recomputes that
            /// pillar's `NValue` and `NValueCalc` from the fields already stored in its
            /// `NValueData_X`/`_Y`.
            /// </summary>
            private void NotUnderPillarMode2()
            {
                for (int i = 0; i < 2; i++)
                {
                    CG.V2D v = ((i == 0) ? G2.xy(1.0, 0.0) : G2.xy(0.0, 1.0));
                    foreach (DtPillar.PillarInfo upperPillar in wallamount.Pillar.Pillar_2F.FindAll((DtPillar.PillarInfo pillar) => pillar.NValueInfo.ConnectPiller == null))
                    {
                        // A missing `NValue` becomes -1.0 and is skipped, as are zero and negative
                        // values.
                        double nValue = ((i == 0) ? upperPillar.NValueInfo.NValueData_X.NValue : upperPillar.NValueInfo.NValueData_Y.NValue).GetValueOrDefault(-1.0);
                        if (nValue > 0.0)
                        {
                            XV2D roomArea = null;
                            // The first 1F room area for which `G2.relAP` returns 0 is used. `r`
                            // and `r2` are passed only because the call takes them by reference.
                            foreach (XV2D roomArea1F in wallamount.Floorarea.RoomAreaList_1F)
                            {
                                int? r = 0;
                                int? r2 = 0;
                                if (G2.relAP(roomArea1F, upperPillar.Position, ref r, ref r2) == 0)
                                {
                                    roomArea = roomArea1F;
                                    break;
                                }
                            }
                            // With a room area, the two end points come from the hits `G2.hidAL`
                            // reports along v. Without one, the else branch picks the nearest 1F
                            // pillar on each side instead.
                            if (roomArea != null)
                            {
                                List<ZTT> hits = new List<ZTT>();
                                G2.hidAL(roomArea, upperPillar.Position, v, hits, 0);
                                if (hits.Count == 0)
                                {
                                    continue;
                                }
                                ZTT hit = hits[0];
                                // A single hit is used as it is. Among several hits, the first
                                // with t1 below -0.1 and t2 above 0.1 is taken; if none qualifies,
                                // this pillar is skipped.
                                if (hits.Count > 1)
                                {
                                    hit = null;
                                    foreach (ZTT candidate in hits)
                                    {
                                        if (candidate.t1 < -0.1 && candidate.t2 > 0.1)
                                        {
                                            hit = candidate;
                                            break;
                                        }
                                    }
                                }
                                if (hit == null)
                                {
                                    continue;
                                }
                                CG.V2D startPoint = G2.pvt(upperPillar.Position, v, hit.t1);
                                CG.V2D endPoint = G2.pvt(upperPillar.Position, v, hit.t2);
                                // The shares sum to `nValue`, and the end with the smaller
                                // parameter magnitude gets more. For t1=-1000, t2=3000 and nValue
                                // 2.0, the t1 end gets 3000/4000×2=1.5 and the t2 end gets
                                // 1000/4000×2=0.5.
                                double[] shares = new double[2]
                                {
                                    hit.t2 / (hit.t2 - hit.t1) * nValue,
                                    -hit.t1 / (hit.t2 - hit.t1) * nValue
                                };
                                for (int j = 0; j < 2; j++)
                                {
                                    CG.V2D point = ((j == 0) ? startPoint : endPoint);
                                    // Only the first 1F pillar whose `G2.ppd` to the end point is
                                    // under 0.1 receives the share. An end with no such pillar
                                    // passes its share to no one.
                                    foreach (DtPillar.PillarInfo lowerPillar in wallamount.Pillar.Pillar_1F)
                                    {
                                        if (!(G2.ppd(point, lowerPillar.Position) < 0.1))
                                        {
                                            continue;
                                        }
                                        DtPillar.PillarInfo._NValueData data;
                                        double pullNValue;
                                        if (j == 0)
                                        {
                                            data = ((i == 0) ? lowerPillar.NValueInfo.NValueData_X : lowerPillar.NValueInfo.NValueData_Y);
                                            // A null `PullNValue` counts as 0, so shares from
                                            // several 2F pillars on the same axis accumulate on
                                            // one 1F pillar.
                                            pullNValue = data.PullNValue.GetValueOrDefault() + shares[0];
                                        }
                                        else
                                        {
                                            data = ((i == 0) ? lowerPillar.NValueInfo.NValueData_X : lowerPillar.NValueInfo.NValueData_Y);
                                            pullNValue = data.PullNValue.GetValueOrDefault() + shares[1];
                                        }
                                        // `Difference` must be set, because `.Value` is read. The
                                        // 2F-related fields fall back to 0 when null, and
                                        // `VerticalWeight` is whatever value is stored in this
                                        // data.
                                        double difference = data.Difference.Value;
                                        double correctionValue = data.CorrectionValue;
                                        double materialCoefficient = data.MaterialCoefficient;
                                        double difference2 = data.Difference2.GetValueOrDefault();
                                        double correctionValue2 = data.CorrectionValue2.GetValueOrDefault();
                                        double materialCoefficient2 = data.MaterialCoefficient2.GetValueOrDefault();
                                        double verticalWeight = data.VerticalWeight;
                                        double floorHeight1F = Math.Ceiling(lowerPillar.NValueInfo.FloorHeigth_1F) / 1000.0;
                                        double floorHeight2F = Math.Ceiling(lowerPillar.NValueInfo.FloorHeigth_2F) / 1000.0;
                                        // These are the same formulas as in `NotUnderPillarMode1`
                                        // with `pullNValue` added. Unscaled, it is a separate
                                        // term. Scaled, it joins the 2F term and is multiplied by
                                        // floorHeight2F/2.7. The text gains "+pull" after the
                                        // second coefficient.
                                        if (((ushort)wallamount.Mode & 0x80) > 0)
                                        {
                                            data.NValue = WCMath.RoundUp(((difference + correctionValue) * materialCoefficient + (difference2 + correctionValue2) * materialCoefficient2 + pullNValue - verticalWeight) * 100.0) / 100.0;
                                            data.NValueCalc = string.Format("{0}{1:0.00}", (correctionValue == 0.0) ? "" : "(", difference) + ((correctionValue < 0.0) ? "-" : ((correctionValue == 0.0) ? "" : "+")) + ((correctionValue == 0.0) ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue))) + string.Format("x{0:0.00}", materialCoefficient) + string.Format("+{0}{1:0.00}", (correctionValue2 == 0.0) ? "" : "(", difference2) + ((correctionValue2 < 0.0) ? "-" : ((correctionValue2 == 0.0) ? "" : "+")) + ((correctionValue2 == 0.0) ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue2))) + string.Format("x{0:0.00}+{1:0.00}", materialCoefficient2, pullNValue) + string.Format("-{0:0.00}", verticalWeight);
                                        }
                                        else
                                        {
                                            data.NValue = WCMath.RoundUp(((difference + correctionValue) * materialCoefficient * floorHeight1F / 2.7 + ((difference2 + correctionValue2) * materialCoefficient2 + pullNValue) * floorHeight2F / 2.7 - verticalWeight) * 100.0) / 100.0;
                                            data.NValueCalc = string.Format("({0}{1:0.00}", (correctionValue == 0.0) ? "" : "(", difference) + ((correctionValue < 0.0) ? "-" : ((correctionValue == 0.0) ? "" : "+")) + ((correctionValue == 0.0) ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue))) + string.Format("x{0:0.00})", materialCoefficient) + string.Format("x{0:0.0##}/2.7", floorHeight1F) + string.Format("+({0}{1:0.00}", (correctionValue2 == 0.0) ? "" : "(", difference2) + ((correctionValue2 < 0.0) ? "-" : ((correctionValue2 == 0.0) ? "" : "+")) + ((correctionValue2 == 0.0) ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue2))) + string.Format("x{0:0.00}+{1:0.00})", materialCoefficient2, pullNValue) + string.Format("x{0:0.0##}/2.7", floorHeight2F) + string.Format("-{0:0.00}", verticalWeight);
                                        }
                                        // The stored `PullNValue` is rounded to two decimals, so
                                        // later shares add onto the rounded value.
                                        data.PullNValue = WCMath.RoundUp(pullNValue * 100.0) / 100.0;
                                        // Stops at the first matching 1F pillar, so no second
                                        // pillar at the same point receives this share.
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                (DtPillar.PillarInfo Pillar, double Distance) forward = (null, double.MaxValue);
                                (DtPillar.PillarInfo Pillar, double Distance) backward = (null, double.MaxValue);
                                // k=0 searches along v and k=1 along the vector returned by
                                // `G2.inv`. v itself is reassigned and keeps that value after the
                                // loop.
                                for (int k = 0; k < 2; k++)
                                {
                                    if (k > 0)
                                    {
                                        v = G2.inv(v);
                                    }
                                    foreach (DtPillar.PillarInfo lowerPillar in wallamount.Pillar.Pillar_1F)
                                    {
                                        double s;
                                        double t;
                                        G2.pvp(upperPillar.Position, v, lowerPillar.Position, out s, out t);
                                        // A 1F pillar qualifies when `G2.pvp` gives an absolute t
                                        // of at most 0.1 and an s of at least 0.1. The smallest s
                                        // in each pass wins, and on a tie the earlier pillar in
                                        // list order stays.
                                        if (!(Math.Abs(t) > 0.1) && !(s < 0.1))
                                        {
                                            if (k == 0)
                                            {
                                                if (s < forward.Distance)
                                                {
                                                    forward.Distance = s;
                                                    forward.Pillar = lowerPillar;
                                                }
                                            }
                                            else if (s < backward.Distance)
                                            {
                                                backward.Distance = s;
                                                backward.Pillar = lowerPillar;
                                            }
                                        }
                                    }
                                }
                                // Both sides need a pillar; otherwise this 2F pillar's value is
                                // not distributed.
                                if (forward.Pillar == null || backward.Pillar == null)
                                {
                                    continue;
                                }
                                // Each share uses the opposite distance, so the nearer pillar gets
                                // more. Distances of 1000 forward and 3000 backward with nValue
                                // 2.0 give 1.5 forward and 0.5 backward, each rounded to two
                                // decimals via `WCMath.RoundUp`.
                                double forwardShare = WCMath.RoundUp(backward.Distance / (forward.Distance + backward.Distance) * nValue * 100.0) / 100.0;
                                double backwardShare = WCMath.RoundUp(forward.Distance / (forward.Distance + backward.Distance) * nValue * 100.0) / 100.0;
                                for (int l = 0; l < 2; l++)
                                {
                                    DtPillar.PillarInfo._NValueData data;
                                    if (l == 0)
                                    {
                                        data = ((i == 0) ? forward.Pillar.NValueInfo.NValueData_X : forward.Pillar.NValueInfo.NValueData_Y);
                                    }
                                    else
                                    {
                                        data = ((i == 0) ? backward.Pillar.NValueInfo.NValueData_X : backward.Pillar.NValueInfo.NValueData_Y);
                                    }
                                    double pullNValue = data.PullNValue.GetValueOrDefault() + ((l == 0) ? forwardShare : backwardShare);
                                    double difference = data.Difference.Value;
                                    double correctionValue = data.CorrectionValue;
                                    double materialCoefficient = data.MaterialCoefficient;
                                    double difference2 = data.Difference2.GetValueOrDefault();
                                    double correctionValue2 = data.CorrectionValue2.GetValueOrDefault();
                                    double materialCoefficient2 = data.MaterialCoefficient2.GetValueOrDefault();
                                    double verticalWeight = data.VerticalWeight;
                                    // Both receiving pillars are computed with the forward
                                    // pillar's floor heights.
                                    double floorHeight1F = Math.Ceiling(forward.Pillar.NValueInfo.FloorHeigth_1F) / 1000.0;
                                    double floorHeight2F = Math.Ceiling(forward.Pillar.NValueInfo.FloorHeigth_2F) / 1000.0;
                                    if (((ushort)wallamount.Mode & 0x80) > 0)
                                    {
                                        data.NValue = WCMath.RoundUp(((difference + correctionValue) * materialCoefficient + (difference2 + correctionValue2) * materialCoefficient2 + pullNValue - verticalWeight) * 100.0) / 100.0;
                                        data.NValueCalc = string.Format("{0}{1:0.00}", (correctionValue == 0.0) ? "" : "(", difference) + ((correctionValue < 0.0) ? "-" : ((correctionValue == 0.0) ? "" : "+")) + ((correctionValue == 0.0) ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue))) + string.Format("x{0:0.00}", materialCoefficient) + string.Format("+{0}{1:0.00}", (correctionValue2 == 0.0) ? "" : "(", difference2) + ((correctionValue2 < 0.0) ? "-" : ((correctionValue2 == 0.0) ? "" : "+")) + ((correctionValue2 == 0.0) ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue2))) + string.Format("x{0:0.00}+{1:0.00}", materialCoefficient2, pullNValue) + string.Format("-{0:0.00}", verticalWeight);
                                    }
                                    else
                                    {
                                        data.NValue = WCMath.RoundUp(((difference + correctionValue) * materialCoefficient * floorHeight1F / 2.7 + ((difference2 + correctionValue2) * materialCoefficient2 + pullNValue) * floorHeight2F / 2.7 - verticalWeight) * 100.0) / 100.0;
                                        data.NValueCalc = string.Format("({0}{1:0.00}", (correctionValue == 0.0) ? "" : "(", difference) + ((correctionValue < 0.0) ? "-" : ((correctionValue == 0.0) ? "" : "+")) + ((correctionValue == 0.0) ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue))) + string.Format("x{0:0.00})", materialCoefficient) + string.Format("x{0:0.0##}/2.7", floorHeight1F) + string.Format("+({0}{1:0.00}", (correctionValue2 == 0.0) ? "" : "(", difference2) + ((correctionValue2 < 0.0) ? "-" : ((correctionValue2 == 0.0) ? "" : "+")) + ((correctionValue2 == 0.0) ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue2))) + string.Format("x{0:0.00}+{1:0.00})", materialCoefficient2, pullNValue) + string.Format("x{0:0.0##}/2.7", floorHeight2F) + string.Format("-{0:0.00}", verticalWeight);
                                    }
                                    // Here `PullNValue` stores the sum as it is, without the extra
                                    // rounding the room-area branch applies; the two shares were
                                    // rounded when computed.
                                    data.PullNValue = pullNValue;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
