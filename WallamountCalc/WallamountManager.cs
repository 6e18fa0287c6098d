/*
 * Moves the N value of each upper-floor pillar that has no pillar at the same position on the
 * lower floor onto the nearest lower-floor pillars, then recomputes their N values and formula
 * text. For each such pillar it takes one direction per WallDirection2 value from the type 1–3
 * walls that end at it. Along each direction it finds the closest lower pillar on each side. The
 * corrected N value goes entirely to a lone neighbour, or is split between two neighbours by
 * distance ratios. Each receiving pillar's PullNValue is read, increased and written back, so
 * transfers from several upper pillars add up in the shared Pillar data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CG;
using jalronix;

namespace WallamountCalc
{
    public abstract partial class Wallamount<T>
    {
        private partial class NValue : CalculateBase
        {
            #region NValue使用標準軸組伏圖計算，但伏圖上管柱數量可能與施工圖不相同，需另行計算有共線管柱的N值方能提供正確的柱頭柱腳金物量

            /// <summary>
            /// 非偏芯模式沒有帶入原管柱N值
            /// </summary>
            private void NotUnderPillarMode3()
            {
                #region 樓下管柱處理
                // Pass a = 0 handles only directions keyed "0" and "2", and pass a = 1 only "1"
                // and "3". All X/U transfers for every pillar therefore finish before any Y/D
                // transfer starts.
                for (int a = 0; a < 2; a++)
                {
                    // Only upper pillars whose NValueInfo.ConnectPiller is null are processed. A
                    // pillar with a lower pillar at exactly the same Position is skipped by the
                    // check below, so only unsupported pillars give away their N value.
                    foreach (DtPillar.PillarInfo pillar_2F in wallamount.Pillar.Pillar_2F.FindAll(pillar => pillar.NValueInfo.ConnectPiller == null))
                    {
                        //查無共線一樓管柱
                        if (wallamount.Pillar.Pillar_1F.Find(pillar => pillar.Position == pillar_2F.Position) == null)
                        {
                            // Positions are compared with exact equality, so a wall is counted
                            // only when one of its LineCoordinate end points is the same value as
                            // the pillar's Position.
                            List<DtBearingWall.BearingWallInfo> list = wallamount.Bearingwall.BearingWallList_2F.BaseList.FindAll(wall => (wall.WallType == 1 || wall.WallType == 2 || wall.WallType == 3) && (wall.LineCoordinate.Item1 == pillar_2F.Position || wall.LineCoordinate.Item2 == pillar_2F.Position));
                            if (list != null)
                            {
                                // Maps each WallDirection2 value, as a string "0" to "3", to one
                                // direction value. Only the first wall seen in each direction is
                                // kept, so duplicates are ignored. Walls with any other
                                // WallDirection2 add nothing, and with no matching walls the later
                                // loop does nothing.
                                Hashtable bearingWallDirection = new Hashtable();
                                foreach (DtBearingWall.BearingWallInfo wall in list)
                                {
                                    if (wall.WallDirection2 == 0 && bearingWallDirection.ContainsKey("0") == false)
                                    {
                                        bearingWallDirection.Add("0", new V2D(1, 0));
                                    }
                                    else if (wall.WallDirection2 == 1 && bearingWallDirection.ContainsKey("1") == false)
                                    {
                                        bearingWallDirection.Add("1", new V2D(0, 1));
                                    }
                                    else if (wall.WallDirection2 == 2 && bearingWallDirection.ContainsKey("2") == false)
                                    {
                                        // For the two slanted cases the direction is not fixed
                                        // like V2D(1, 0) or V2D(0, 1). It comes from G2.ppv over
                                        // the first such wall's two end points, so that wall's
                                        // orientation decides the search line.
                                        bearingWallDirection.Add("2", G2.ppv(wall.LineCoordinate.Item1, wall.LineCoordinate.Item2));
                                    }
                                    else if (wall.WallDirection2 == 3 && bearingWallDirection.ContainsKey("3") == false)
                                    {
                                        bearingWallDirection.Add("3", G2.ppv(wall.LineCoordinate.Item1, wall.LineCoordinate.Item2));
                                    }
                                }
                                foreach (string key in bearingWallDirection.Keys)
                                {
                                    if (a == 0 && (key == "0" || key == "2") || a == 1 && (key == "1" || key == "3"))
                                    {
                                        V2D vec = (V2D)bearingWallDirection[key];
                                        (DtPillar.PillarInfo Pillar, double Distance) ptPositive = (null, Double.MaxValue);
                                        (DtPillar.PillarInfo Pillar, double Distance) ptNegative = (null, Double.MaxValue);
                                        // Lower pillars are kept only when the absolute value of
                                        // G2.pvpd for them is under 0.1. The sign of G2.pvpt then
                                        // decides which side each kept pillar falls on.
                                        foreach (DtPillar.PillarInfo pillar_1F in wallamount.Pillar.Pillar_1F.FindAll(pillar => Math.Abs(G2.pvpd(pillar_2F.Position, vec, pillar.Position)) < 0.1))
                                        {
                                            double distance = G2.pvpt(pillar_2F.Position, vec, pillar_1F.Position);
                                            // A result of exactly 0 falls into the negative
                                            // branch. On each side the smallest absolute value
                                            // wins, and on a tie the pillar found first stays
                                            // because the comparison is strict.
                                            if (distance > 0)
                                            {
                                                if (ptPositive.Distance > distance)
                                                {
                                                    ptPositive = (pillar_1F, distance);
                                                }
                                            }
                                            else
                                            {
                                                if (ptNegative.Distance > Math.Abs(distance))
                                                {
                                                    ptNegative = (pillar_1F, Math.Abs(distance));
                                                }
                                            }
                                        }
                                        // If neither side found a pillar, this direction changes
                                        // nothing.
                                        if (ptPositive.Pillar != null || ptNegative.Pillar != null)
                                        {
                                            double nvalue = 0;
                                            DtPillar.PillarInfo._NValueData nvalueData;
                                            // The key picks the matching per-direction data, so X,
                                            // Y, U and D values are kept apart for both the upper
                                            // pillar and the receiving lower pillars.
                                            if (key == "0")
                                            {
                                                nvalueData = pillar_2F.NValueInfo.NValueData_X;
                                            }
                                            else if (key == "1")
                                            {
                                                nvalueData = pillar_2F.NValueInfo.NValueData_Y;
                                            }
                                            else if (key == "2")
                                            {
                                                nvalueData = pillar_2F.NValueInfo.NValueData_U;
                                            }
                                            else
                                            {
                                                nvalueData = pillar_2F.NValueInfo.NValueData_D;
                                            }
                                            // The upper pillar's corrected value is (Difference,
                                            // or 0 when null, + CorrectionValue) ×
                                            // MaterialCoefficient. Example: Difference 1.5,
                                            // CorrectionValue 0.2 and coefficient 0.8 give nvalue
                                            // 1.36.
                                            double difference = (nvalueData.Difference != null ? nvalueData.Difference.Value : 0) + nvalueData.CorrectionValue;
                                            double materialCoefficient = nvalueData.MaterialCoefficient;
                                            nvalue = difference * materialCoefficient;
                                            // One-sided case: the single lower pillar found
                                            // receives the whole nvalue.
                                            if (ptPositive.Pillar == null || ptNegative.Pillar == null)
                                            {
                                                DtPillar.PillarInfo pillar = ptPositive.Pillar != null ? ptPositive.Pillar : ptNegative.Pillar;
                                                DtPillar.PillarInfo._NValueData nvalueData_1F = null;
                                                if (key == "0")
                                                {
                                                    nvalueData_1F = pillar.NValueInfo.NValueData_X;
                                                }
                                                else if (key == "1")
                                                {
                                                    nvalueData_1F = pillar.NValueInfo.NValueData_Y;
                                                }
                                                else if (key == "2")
                                                {
                                                    nvalueData_1F = pillar.NValueInfo.NValueData_U;
                                                }
                                                else
                                                {
                                                    nvalueData_1F = pillar.NValueInfo.NValueData_D;
                                                }
                                                // nvalue is reused to hold the new running total:
                                                // the pillar's existing PullNValue (0 when null)
                                                // plus nvalue rounded to 3 decimals away from zero.
                                                // Example: existing 0.4 plus 1.36 gives 1.76.
                                                nvalue = (nvalueData_1F.PullNValue != null ? nvalueData_1F.PullNValue.Value : 0) + Math.Round(nvalue, 3, MidpointRounding.AwayFromZero);
                                                // Nullable second-term inputs default to 0, so a
                                                // Location 1 pillar, which ignores them, and a
                                                // pillar with no second term both work.
                                                double difference_1F = nvalueData_1F.Difference != null ? nvalueData_1F.Difference.Value : 0;
                                                double correctionValue_1F = nvalueData_1F.CorrectionValue;
                                                double materialCoefficient_1F = nvalueData_1F.MaterialCoefficient;
                                                double difference2_1F = nvalueData_1F.Difference2 != null ? nvalueData_1F.Difference2.Value : 0;
                                                double correctionValue2_1F = nvalueData_1F.CorrectionValue2 != null ? nvalueData_1F.CorrectionValue2.Value : 0;
                                                double materialCoefficient2_1F = nvalueData_1F.MaterialCoefficient2 != null ? nvalueData_1F.MaterialCoefficient2.Value : 0;
                                                double verticalWeight_1F = nvalueData_1F.VerticalWeight;
                                                // Floor heights are rounded up to a whole number and
                                                // divided by 1000 before use. Example: 2730.4 gives
                                                // 2.731, so the factor 2.731 / 2.7 is about 1.0115.
                                                double floorHeigth_1F = Math.Ceiling(pillar.NValueInfo.FloorHeigth_1F) / 1000;
                                                double floorHeigth_2F = Math.Ceiling(pillar.NValueInfo.FloorHeigth_2F) / 1000;
                                                // Location 1 uses one
                                                // Difference/CorrectionValue/MaterialCoefficient
                                                // term. Location 2 below adds the second term built
                                                // from the Difference2 fields. Any other Location
                                                // leaves NValue and NValueCalc unchanged, but
                                                // PullNValue is still updated.
                                                if (pillar.NValueInfo.Location == 1)
                                                {
                                                    // When the 間柱N值四捨五入 flag is set, no floor-height
                                                    // factor is applied. Otherwise each term is scaled
                                                    // by its floor height / 2.7 before VerticalWeight is
                                                    // subtracted.
                                                    if ((wallamount.Mode & WallamountMode.NValueCalc.間柱N值四捨五入) != 0)
                                                    {
                                                        // The result is multiplied by 100, passed to
                                                        // WCMath.RoundUp and divided by 100. Example: (1.0 +
                                                        // 0) × 1.0 + 1.76 − 0.5 = 2.26, so RoundUp receives
                                                        // 226.
                                                        nvalueData_1F.NValue = WCMath.RoundUp((((difference_1F + correctionValue_1F) * materialCoefficient_1F + nvalue) - verticalWeight_1F) * (100)) / (100);
                                                        // NValueCalc mirrors the formula as text. Brackets
                                                        // and a signed correction appear only when
                                                        // CorrectionValue is nonzero. Example: 1.20, −0.10,
                                                        // 0.80, 0.50 and 0.30 give
                                                        // "(1.20-0.10)x0.80+0.50-0.30". With a zero
                                                        // correction the text is "1.20x0.80+0.50-0.30".
                                                        nvalueData_1F.NValueCalc = string.Format("{0}{1:0.00}", correctionValue_1F == 0 ? "" : "(", difference_1F) + (correctionValue_1F < 0 ? "-" : correctionValue_1F == 0 ? "" : "+") + (correctionValue_1F == 0 ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue_1F))) + string.Format("x{0:0.00}+{1:0.00}", materialCoefficient_1F, nvalue) + string.Format("-{0:0.00}", verticalWeight_1F);
                                                    }
                                                    else
                                                    {
                                                        // Here the first term and the pulled value are added
                                                        // first, and the sum is scaled by floorHeigth_1F /
                                                        // 2.7. The text gains an outer bracket and
                                                        // "x2.731/2.7" to match.
                                                        nvalueData_1F.NValue = WCMath.RoundUp(((((difference_1F + correctionValue_1F) * materialCoefficient_1F + nvalue) * floorHeigth_1F / 2.7) - verticalWeight_1F) * (100)) / (100);
                                                        nvalueData_1F.NValueCalc = string.Format("({0}{1:0.00}", correctionValue_1F == 0 ? "" : "(", difference_1F) + (correctionValue_1F < 0 ? "-" : correctionValue_1F == 0 ? "" : "+") + (correctionValue_1F == 0 ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue_1F))) + string.Format("x{0:0.00}+{1:0.00})", materialCoefficient_1F, nvalue) + string.Format("x{0:0.0##}/2.7", floorHeigth_1F) + string.Format("-{0:0.00}", verticalWeight_1F);
                                                    }
                                                }
                                                if (pillar.NValueInfo.Location == 2)
                                                {
                                                    if ((wallamount.Mode & WallamountMode.NValueCalc.間柱N值四捨五入) != 0)
                                                    {
                                                        // Location 2 with the flag set adds both terms and
                                                        // the pulled value unscaled. The text shows the
                                                        // second term after "+", with its own bracket when
                                                        // CorrectionValue2 is nonzero.
                                                        nvalueData_1F.NValue = WCMath.RoundUp(((((difference_1F + correctionValue_1F) * materialCoefficient_1F) + ((difference2_1F + correctionValue2_1F) * materialCoefficient2_1F) + nvalue) - verticalWeight_1F) * (100)) / (100);
                                                        nvalueData_1F.NValueCalc = string.Format("{0}{1:0.00}", correctionValue_1F == 0 ? "" : "(", difference_1F) + (correctionValue_1F < 0 ? "-" : correctionValue_1F == 0 ? "" : "+") + (correctionValue_1F == 0 ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue_1F))) + string.Format("x{0:0.00}", materialCoefficient_1F)
                                                        + string.Format("+{0}{1:0.00}", correctionValue2_1F == 0 ? "" : "(", difference2_1F) + (correctionValue2_1F < 0 ? "-" : correctionValue2_1F == 0 ? "" : "+") + (correctionValue2_1F == 0 ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue2_1F))) + string.Format("x{0:0.00}+{1:0.00}", materialCoefficient2_1F, nvalue) + string.Format("-{0:0.00}", verticalWeight_1F);
                                                    }
                                                    else
                                                    {
                                                        // Without the flag, the first term is scaled by the
                                                        // 1F floor height, while the second term plus the
                                                        // pulled value is scaled by the 2F floor height. The
                                                        // transferred value is therefore weighted by the
                                                        // upper floor's height here.
                                                        nvalueData_1F.NValue = WCMath.RoundUp((((((difference_1F + correctionValue_1F) * materialCoefficient_1F) * floorHeigth_1F / 2.7) + ((((difference2_1F + correctionValue2_1F) * materialCoefficient2_1F) + nvalue) * floorHeigth_2F / 2.7) - verticalWeight_1F) * (100))) / (100);
                                                        nvalueData_1F.NValueCalc = string.Format("({0}{1:0.00}", correctionValue_1F == 0 ? "" : "(", difference_1F) + (correctionValue_1F < 0 ? "-" : correctionValue_1F == 0 ? "" : "+") + (correctionValue_1F == 0 ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue_1F))) + string.Format("x{0:0.00})", materialCoefficient_1F) + string.Format("x{0:0.0##}/2.7", floorHeigth_1F)
                                                        + string.Format("+({0}{1:0.00}", correctionValue2_1F == 0 ? "" : "(", difference2_1F) + (correctionValue2_1F < 0 ? "-" : correctionValue2_1F == 0 ? "" : "+") + (correctionValue2_1F == 0 ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue2_1F))) + string.Format("x{0:0.00}+{1:0.00})", materialCoefficient2_1F, nvalue) + string.Format("x{0:0.0##}/2.7", floorHeigth_2F) + string.Format("-{0:0.00}", verticalWeight_1F);
                                                    }
                                                }
                                                // Storing the new total lets a later upper pillar
                                                // that reaches this same lower pillar add on top of
                                                // it instead of overwriting it.
                                                nvalueData_1F.PullNValue = nvalue;
                                            }
                                            else
                                            {
                                                // Two-sided case: both nearest pillars share nvalue.
                                                // The G2.pvpt results for the positive and negative
                                                // pillars are recomputed and kept in this order.
                                                double[] cornerPositive = new double[] { G2.pvpt(pillar_2F.Position, vec, ptPositive.Pillar.Position), G2.pvpt(pillar_2F.Position, vec, ptNegative.Pillar.Position) };
                                                double sd = G2.ppd(ptPositive.Pillar.Position, ptNegative.Pillar.Position);
                                                // The positive pillar's share uses the negative
                                                // side's distance, so the nearer pillar takes the
                                                // larger part. Example: values 1000 and −3000 with
                                                // sd 4000 give c = 0.75 here and c_Negative = 0.25
                                                // below.
                                                double c = Math.Abs(cornerPositive[1]) / sd;
                                                DtPillar.PillarInfo._NValueData nvalueData_1F;
                                                if (key == "0")
                                                {
                                                    nvalueData_1F = ptPositive.Pillar.NValueInfo.NValueData_X;
                                                }
                                                else if (key == "1")
                                                {
                                                    nvalueData_1F = ptPositive.Pillar.NValueInfo.NValueData_Y;
                                                }
                                                else if (key == "2")
                                                {
                                                    nvalueData_1F = ptPositive.Pillar.NValueInfo.NValueData_U;
                                                }
                                                else
                                                {
                                                    nvalueData_1F = ptPositive.Pillar.NValueInfo.NValueData_D;
                                                }
                                                // Unlike the one-sided case, nvalue itself is not
                                                // overwritten. The unscaled value is still available
                                                // for the negative pillar's share below.
                                                double nvalue_1F = (nvalueData_1F.PullNValue != null ? nvalueData_1F.PullNValue.Value : 0) + Math.Round(nvalue * c, 3, MidpointRounding.AwayFromZero);
                                                double difference_1F = nvalueData_1F.Difference != null ? nvalueData_1F.Difference.Value : 0;
                                                double correctionValue_1F = nvalueData_1F.CorrectionValue;
                                                double materialCoefficient_1F = nvalueData_1F.MaterialCoefficient;
                                                double difference2_1F = nvalueData_1F.Difference2 != null ? nvalueData_1F.Difference2.Value : 0;
                                                double correctionValue2_1F = nvalueData_1F.CorrectionValue2 != null ? nvalueData_1F.CorrectionValue2.Value : 0;
                                                double materialCoefficient2_1F = nvalueData_1F.MaterialCoefficient2 != null ? nvalueData_1F.MaterialCoefficient2.Value : 0;
                                                double verticalWeight_1F = nvalueData_1F.VerticalWeight;
                                                // Heights and Location come from the positive pillar
                                                // itself, so each receiving pillar uses its own
                                                // storey data in its formula.
                                                double floorHeigth_1F = Math.Ceiling(ptPositive.Pillar.NValueInfo.FloorHeigth_1F) / 1000;
                                                double floorHeigth_2F = Math.Ceiling(ptPositive.Pillar.NValueInfo.FloorHeigth_2F) / 1000;
                                                if (ptPositive.Pillar.NValueInfo.Location == 1)
                                                {
                                                    if ((wallamount.Mode & WallamountMode.NValueCalc.間柱N值四捨五入) != 0)
                                                    {
                                                        nvalueData_1F.NValue = WCMath.RoundUp((((difference_1F + correctionValue_1F) * materialCoefficient_1F + nvalue_1F) - verticalWeight_1F) * (100)) / (100);
                                                        nvalueData_1F.NValueCalc = string.Format("{0}{1:0.00}", correctionValue_1F == 0 ? "" : "(", difference_1F) + (correctionValue_1F < 0 ? "-" : correctionValue_1F == 0 ? "" : "+") + (correctionValue_1F == 0 ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue_1F))) + string.Format("x{0:0.00}+{1:0.00}", materialCoefficient_1F, nvalue_1F) + string.Format("-{0:0.00}", verticalWeight_1F);

                                                    }
                                                    else
                                                    {
                                                        nvalueData_1F.NValue = WCMath.RoundUp(((((difference_1F + correctionValue_1F) * materialCoefficient_1F + nvalue_1F) * floorHeigth_1F / 2.7) - verticalWeight_1F) * (100)) / (100);
                                                        nvalueData_1F.NValueCalc = string.Format("({0}{1:0.00}", correctionValue_1F == 0 ? "" : "(", difference_1F) + (correctionValue_1F < 0 ? "-" : correctionValue_1F == 0 ? "" : "+") + (correctionValue_1F == 0 ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue_1F))) + string.Format("x{0:0.00}+{1:0.00})", materialCoefficient_1F, nvalue_1F) + string.Format("x{0:0.0##}/2.7", floorHeigth_1F) + string.Format("-{0:0.00}", verticalWeight_1F);
                                                    }
                                                }
                                                if (ptPositive.Pillar.NValueInfo.Location == 2)
                                                {
                                                    if ((wallamount.Mode & WallamountMode.NValueCalc.間柱N值四捨五入) != 0)
                                                    {
                                                        // Same Location 2 formula as the one-sided case,
                                                        // with nvalue_1F as the pulled amount.
                                                        nvalueData_1F.NValue = WCMath.RoundUp((((difference_1F + correctionValue_1F) * materialCoefficient_1F + (difference2_1F + correctionValue2_1F) * materialCoefficient2_1F + nvalue_1F) - verticalWeight_1F) * (100)) / (100);
                                                        nvalueData_1F.NValueCalc = string.Format("{0}{1:0.00}", correctionValue_1F == 0 ? "" : "(", difference_1F) + (correctionValue_1F < 0 ? "-" : correctionValue_1F == 0 ? "" : "+") + (correctionValue_1F == 0 ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue_1F))) + string.Format("x{0:0.00}", materialCoefficient_1F)
                                                        + string.Format("+{0}{1:0.00}", correctionValue2_1F == 0 ? "" : "(", difference2_1F) + (correctionValue2_1F < 0 ? "-" : correctionValue2_1F == 0 ? "" : "+") + (correctionValue2_1F == 0 ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue2_1F))) + string.Format("x{0:0.00}+{1:0.00}", materialCoefficient2_1F, nvalue_1F) + string.Format("-{0:0.00}", verticalWeight_1F);
                                                    }
                                                    else
                                                    {
                                                        // Without the flag, the 2F floor height scales the
                                                        // second term together with the pulled amount,
                                                        // matching the one-sided Location 2 formula.
                                                        nvalueData_1F.NValue = WCMath.RoundUp((((difference_1F + correctionValue_1F) * materialCoefficient_1F * floorHeigth_1F / 2.7) + ((difference2_1F + correctionValue2_1F) * materialCoefficient2_1F + nvalue_1F) * floorHeigth_2F / 2.7 - verticalWeight_1F) * (100)) / (100);
                                                        nvalueData_1F.NValueCalc = string.Format("({0}{1:0.00}", correctionValue_1F == 0 ? "" : "(", difference_1F) + (correctionValue_1F < 0 ? "-" : correctionValue_1F == 0 ? "" : "+") + (correctionValue_1F == 0 ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue_1F))) + string.Format("x{0:0.00})", materialCoefficient_1F) + string.Format("x{0:0.0##}/2.7", floorHeigth_1F)
                                                        + string.Format("+({0}{1:0.00}", correctionValue2_1F == 0 ? "" : "(", difference2_1F) + (correctionValue2_1F < 0 ? "-" : correctionValue2_1F == 0 ? "" : "+") + (correctionValue2_1F == 0 ? "" : string.Format("{0:0.00})", Math.Abs(correctionValue2_1F))) + string.Format("x{0:0.00}+{1:0.00})", materialCoefficient2_1F, nvalue_1F) + string.Format("x{0:0.0##}/2.7", floorHeigth_2F) + string.Format("-{0:0.00}", verticalWeight_1F);
                                                    }
                                                }
                                                // The positive pillar's running total now includes
                                                // its share, which is kept at 3-decimal rounding.
                                                nvalueData_1F.PullNValue = nvalue_1F;

                                                // The negative pillar's factor uses the positive
                                                // side's absolute distance. When sd equals the sum
                                                // of the two distances, c and c_Negative add up to
                                                // 1.
                                                double c_Negative = Math.Abs(cornerPositive[0]) / sd;
                                                DtPillar.PillarInfo._NValueData nValueData_1F_Negative;
                                                if (key == "0")
                                                {
                                                    nValueData_1F_Negative = ptNegative.Pillar.NValueInfo.NValueData_X;
                                                }
                                                else if (key == "1")
                                                {
                                                    nValueData_1F_Negative = ptNegative.Pillar.NValueInfo.NValueData_Y;
                                                }
                                                else if (key == "2")
                                                {
                                                    nValueData_1F_Negative = ptNegative.Pillar.NValueInfo.NValueData_U;
                                                }
                                                else
                                                {
                                                    nValueData_1F_Negative = ptNegative.Pillar.NValueInfo.NValueData_D;
                                                }
                                                // Unlike the positive side, the total of the
                                                // existing PullNValue and the share is multiplied by
                                                // 100, passed through WCMath.RoundUp and multiplied
                                                // by 0.01 before use. The stored value is therefore
                                                // in steps of 0.01 rather than 0.001. Example: 0.4 +
                                                // 0.34 gives RoundUp(74) × 0.01.
                                                double pnValue = WCMath.RoundUp(((nValueData_1F_Negative.PullNValue != null ? nValueData_1F_Negative.PullNValue.Value : 0) + Math.Round(nvalue * c_Negative, 3, MidpointRounding.AwayFromZero)) * 100) * 0.01;
                                                double NValue_Difference = nValueData_1F_Negative.Difference != null ? nValueData_1F_Negative.Difference.Value : 0;
                                                double NValue_CorrectionValue = nValueData_1F_Negative.CorrectionValue;
                                                double NValue_MaterialCoefficient = nValueData_1F_Negative.MaterialCoefficient;
                                                double NValue_Difference2 = nValueData_1F_Negative.Difference2 != null ? nValueData_1F_Negative.Difference2.Value : 0;
                                                double NValue_CorrectionValue2 = nValueData_1F_Negative.CorrectionValue2 != null ? nValueData_1F_Negative.CorrectionValue2.Value : 0;
                                                double NValue_MaterialCoefficient2 = nValueData_1F_Negative.MaterialCoefficient2 != null ? nValueData_1F_Negative.MaterialCoefficient2.Value : 0;
                                                double NValue_VerticalWeight = nValueData_1F_Negative.VerticalWeight;
                                                // fH1 and fH2 follow the same rule as above: round
                                                // up, then divide by 1000, taken from the negative
                                                // pillar.
                                                double fH1 = Math.Ceiling(ptNegative.Pillar.NValueInfo.FloorHeigth_1F) / 1000;
                                                double fH2 = Math.Ceiling(ptNegative.Pillar.NValueInfo.FloorHeigth_2F) / 1000;
                                                // The negative pillar goes through the same four
                                                // formula variants, chosen by its own Location and
                                                // the mode flag, with pnValue as the pulled amount.
                                                if (ptNegative.Pillar.NValueInfo.Location == 1)
                                                {
                                                    if ((wallamount.Mode & WallamountMode.NValueCalc.間柱N值四捨五入) != 0)
                                                    {
                                                        nValueData_1F_Negative.NValue = WCMath.RoundUp((((NValue_Difference + NValue_CorrectionValue) * NValue_MaterialCoefficient + pnValue) - NValue_VerticalWeight) * (100)) / (100);
                                                        nValueData_1F_Negative.NValueCalc = string.Format("{0}{1:0.00}", NValue_CorrectionValue == 0 ? "" : "(", NValue_Difference) + (NValue_CorrectionValue < 0 ? "-" : NValue_CorrectionValue == 0 ? "" : "+") + (NValue_CorrectionValue == 0 ? "" : string.Format("{0:0.00})", Math.Abs(NValue_CorrectionValue))) + string.Format("x{0:0.00}+{1:0.00}", NValue_MaterialCoefficient, pnValue) + string.Format("-{0:0.00}", NValue_VerticalWeight);
                                                    }
                                                    else
                                                    {
                                                        nValueData_1F_Negative.NValue = WCMath.RoundUp((((NValue_Difference + NValue_CorrectionValue) * NValue_MaterialCoefficient + pnValue) * fH1 / 2.7 - NValue_VerticalWeight) * (100)) / (100);
                                                        nValueData_1F_Negative.NValueCalc = string.Format("({0}{1:0.00}", NValue_CorrectionValue == 0 ? "" : "(", NValue_Difference) + (NValue_CorrectionValue < 0 ? "-" : NValue_CorrectionValue == 0 ? "" : "+") + (NValue_CorrectionValue == 0 ? "" : string.Format("{0:0.00})", Math.Abs(NValue_CorrectionValue))) + string.Format("x{0:0.00}+{1:0.00})", NValue_MaterialCoefficient, pnValue) + string.Format("x{0:0.0##}/2.7", fH1) + string.Format("-{0:0.00}", NValue_VerticalWeight);
                                                    }
                                                }
                                                if (ptNegative.Pillar.NValueInfo.Location == 2)
                                                {
                                                    if ((wallamount.Mode & WallamountMode.NValueCalc.間柱N值四捨五入) != 0)
                                                    {
                                                        nValueData_1F_Negative.NValue = WCMath.RoundUp((((NValue_Difference + NValue_CorrectionValue) * NValue_MaterialCoefficient + (NValue_Difference2 + NValue_CorrectionValue2) * NValue_MaterialCoefficient2 + pnValue) - NValue_VerticalWeight) * (100)) / (100);
                                                        nValueData_1F_Negative.NValueCalc = string.Format("{0}{1:0.00}", NValue_CorrectionValue == 0 ? "" : "(", NValue_Difference) + (NValue_CorrectionValue < 0 ? "-" : NValue_CorrectionValue == 0 ? "" : "+") + (NValue_CorrectionValue == 0 ? "" : string.Format("{0:0.00})", Math.Abs(NValue_CorrectionValue))) + string.Format("x{0:0.00}", NValue_MaterialCoefficient)
                                                        + string.Format("+{0}{1:0.00}", NValue_CorrectionValue2 == 0 ? "" : "(", NValue_Difference2) + (NValue_CorrectionValue2 < 0 ? "-" : NValue_CorrectionValue2 == 0 ? "" : "+") + (NValue_CorrectionValue2 == 0 ? "" : string.Format("{0:0.00})", Math.Abs(NValue_CorrectionValue2))) + string.Format("x{0:0.00}+{1:0.00}", NValue_MaterialCoefficient2, pnValue) + string.Format("-{0:0.00}", NValue_VerticalWeight);
                                                    }
                                                    else
                                                    {
                                                        // As at the positive side, the 1F height scales the
                                                        // first term, and the 2F height scales the second
                                                        // term plus pnValue.
                                                        nValueData_1F_Negative.NValue = WCMath.RoundUp((((NValue_Difference + NValue_CorrectionValue) * NValue_MaterialCoefficient * fH1 / 2.7) + ((NValue_Difference2 + NValue_CorrectionValue2) * NValue_MaterialCoefficient2 + pnValue) * fH2 / 2.7 - NValue_VerticalWeight) * (100)) / (100);
                                                        nValueData_1F_Negative.NValueCalc = string.Format("({0}{1:0.00}", NValue_CorrectionValue == 0 ? "" : "(", NValue_Difference) + (NValue_CorrectionValue < 0 ? "-" : NValue_CorrectionValue == 0 ? "" : "+") + (NValue_CorrectionValue == 0 ? "" : string.Format("{0:0.00})", Math.Abs(NValue_CorrectionValue))) + string.Format("x{0:0.00})", NValue_MaterialCoefficient) + string.Format("x{0:0.0##}/2.7", fH1)
                                                        + string.Format("+({0}{1:0.00}", NValue_CorrectionValue2 == 0 ? "" : "(", NValue_Difference2) + (NValue_CorrectionValue2 < 0 ? "-" : NValue_CorrectionValue2 == 0 ? "" : "+") + (NValue_CorrectionValue2 == 0 ? "" : string.Format("{0:0.00})", Math.Abs(NValue_CorrectionValue2))) + string.Format("x{0:0.00}+{1:0.00})", NValue_MaterialCoefficient2, pnValue) + string.Format("x{0:0.0##}/2.7", fH2) + string.Format("-{0:0.00}", NValue_VerticalWeight);
                                                    }
                                                }
                                                // Written after NValue so that the NValue just
                                                // computed and the stored total both include this
                                                // transfer. The next upper pillar reaching this
                                                // lower pillar starts from this value.
                                                nValueData_1F_Negative.PullNValue = pnValue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }

            
            #endregion
        }
    }
}
