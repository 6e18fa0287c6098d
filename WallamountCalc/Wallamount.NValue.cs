/*
 * Computes N values for each first- and second-storey pillar and appends them to
 * calcWallamount.NValueCalc. The stages run in a fixed order over the pillar objects held in
 * wallamount. First, corner pillars are marked from the floor outlines. Next, the long-side walls
 * meeting each pillar are summed into a Difference and a CorrectionValue for the four directions
 * X, Y, U and D. Each pillar then gets a Location and floor heights, and every direction's N-value
 * formula is evaluated. After the NotUnderPillarMode routine, a larger U result may replace X and
 * a larger D result may replace Y before output. Each stage reads fields that earlier stages wrote
 * on the same pillars, so reordering the stages changes the results.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Metadata.W3cXsd2001;

namespace WallamountCalc
{
    public abstract partial class Wallamount<T>
    {
        /// <summary>
        /// 計算クラス
        /// </summary>
        partial class NValue : CalculateBase
        {
            /// <summary>
            /// 構造計算書の計算を行います
            /// </summary>
            /// <param name="calcWallamount">構造計算書のデータ</param>
            /// <returns>判定エラーメッセージ</returns>
            public override string Calculation(ref DtCalcWallamount calcWallamount)
            {
                //座標オブジェクト化(1F)
                jalronix.XAR2D p1 = new jalronix.XAR2D(wallamount.Floorarea.FloorAreaInfo_1F.FloorCoordinate);

                //頂点数分の位置を格納(1F)
                List<int> nPillarVertext1F = new List<int>();       //1F
                // Avertex fills nPillarVertext1F from the 1F outline p1. The corner loop below
                // indexes that list with the cnt that seqAPI reports against the same p1, so both
                // calls must be given the same outline object.
                jalronix.G2.Avertex(p1, nPillarVertext1F);

                //■=========================================================
                //角柱判定（1F）
                //■=========================================================
                foreach (var pillarInfo in wallamount.Pillar.Pillar_1F)
                {
                    // cnt and idx restart at 0 for every pillar and are passed to seqAPI by
                    // reference. Only cnt is read after the call.
                    int? cnt = 0;
                    int? idx = 0;
                    jalronix.G2.seqAPI(p1, pillarInfo.Position, ref cnt, ref idx);
                    // When seqAPI leaves cnt at -1, the pillar is not marked. This method only
                    // ever sets CornerPillar to true, so an unmatched pillar keeps whatever flag
                    // it already had.
                    if (cnt != -1)
                    {
                        // Any positive entry at index cnt makes the pillar a corner pillar. The
                        // flag later chooses the material coefficient (0.8 for a corner, 0.5
                        // otherwise) and the vertical weights (0.4/0.6, or 1.0/1.6 for the
                        // combined term). Changing the test therefore moves every N value of the
                        // pillar.
                        if (nPillarVertext1F[(int)cnt] > 0)
                        {
                            pillarInfo.NValueInfo.CornerPillar = true;
                        }
                    }
                }

                //座標オブジェクト化(2F)
                jalronix.XAR2D p2;
                // nPillarVertext2F and p2 are assigned and read only inside the storey check
                // below.
                List<int> nPillarVertext2F;       //2F
                // The 2F outline and its corner marking are built only when FloorTotal is greater
                // than 1. With a single storey, the 2F pillars keep their prior CornerPillar flag.
                if (wallamount.FloorTotal > 1)
                {
                    p2 = new jalronix.XAR2D(wallamount.Floorarea.FloorAreaInfo_2F.FloorCoordinate);
                    nPillarVertext2F = new List<int>();       //2F
                    // This uses the same scheme as on 1F: the list built from p2 is indexed by the
                    // cnt that seqAPI reports against p2.
                    jalronix.G2.Avertex(p2, nPillarVertext2F);
                    //■=========================================================
                    //柱が１、はり等が２の場合（コーナーと判断）
                    //■=========================================================
                    foreach (var pillarInfo in wallamount.Pillar.Pillar_2F)
                    {
                        int? cnt = 0;
                        int? idx = 0;
                        jalronix.G2.seqAPI(p2, pillarInfo.Position, ref cnt, ref idx);
                        // As on 1F, a cnt of -1 leaves the 2F pillar unmarked.
                        if (cnt != -1)
                        {
                            if (nPillarVertext2F[(int)cnt] > 0)
                            {
                                pillarInfo.NValueInfo.CornerPillar = true;
                            }
                        }
                    }
                }
                //■=========================================================
                //上階補正値取得
                //■=========================================================
                foreach (var pillarInfo in wallamount.Pillar.Pillar_1F)
                {
                    #region X方向補正値
                    //梁長辺（X）
                    var xBearing = wallamount.Bearingwall.BearingWallList_1F.BaseList.FindAll(wall => wall.WallDirection2 == (int)EnumDirection.X && (wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3) && (wall.LineCoordinate.Item1 == pillarInfo.Position || wall.LineCoordinate.Item2 == pillarInfo.Position));
                    // xBearing holds the 1F BaseList walls that run in X, have WallType Longside1,
                    // Longside2 or Longside3, and start or end exactly at this pillar's Position.
                    // When there is no such wall, the X Difference and CorrectionValue are not
                    // written here, and the N-value loop later reads a null Difference as 0.
                    if (xBearing.Count > 0)
                    {
                        //倍率
                        double OutgoingOrgMag = xBearing[0].Magnification;
                        // The first wall in xBearing fixes a reference segment. Every other wall
                        // with the same two endpoints, in either order, adds to OutgoingOrgMag;
                        // walls on any other segment add to ReturningOrgMag.
                        double ReturningOrgMag = 0d;
                        for (int i = 1; i < xBearing.Count; i++)
                        {
                            // For example, for pillar B the walls (A,B) 2.5, (B,A) 1.0 and (B,C)
                            // 2.0 give an outgoing sum of 3.5 and a returning sum of 2.0.
                            if (xBearing[0].LineCoordinate.Item1 == xBearing[i].LineCoordinate.Item1 && xBearing[0].LineCoordinate.Item2 == xBearing[i].LineCoordinate.Item2 || xBearing[0].LineCoordinate.Item1 == xBearing[i].LineCoordinate.Item2 && xBearing[0].LineCoordinate.Item2 == xBearing[i].LineCoordinate.Item1)
                            {
                                OutgoingOrgMag += xBearing[i].Magnification;
                            }
                            else
                            {
                                ReturningOrgMag += xBearing[i].Magnification;
                            }
                        }
                        // The stored Difference is the absolute gap between the two sums, so it is
                        // never negative. The example above gives |3.5 − 2.0| = 1.5, and a single
                        // wall gives its own magnification.
                        OutgoingOrgMag = Math.Abs(OutgoingOrgMag - ReturningOrgMag);

                        pillarInfo.NValueInfo.NValueData_X.Difference = OutgoingOrgMag;
                        // CorrectionValue receives the pillar and the long-side walls of this
                        // direction. Its result is stored as the X correction and is added to
                        // Difference in every X formula below.
                        pillarInfo.NValueInfo.NValueData_X.CorrectionValue = CorrectionValue(pillarInfo, xBearing.FindAll(wall => wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3));
                    }
                    #endregion

                    #region Y方向補正値
                    //梁長辺（Y）
                    var yBearing = wallamount.Bearingwall.BearingWallList_1F.BaseList.FindAll(wall => wall.WallDirection2 == (int)EnumDirection.Y && (wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3) && (wall.LineCoordinate.Item1 == pillarInfo.Position || wall.LineCoordinate.Item2 == pillarInfo.Position));
                    // Y uses the same grouping on 1F walls whose WallDirection2 is Y. Its
                    // Difference and correction feed the Y formulas and may later be replaced by
                    // the D result.
                    if (yBearing.Count > 0)
                    {
                        //倍率
                        double OutgoingOrgMag = yBearing[0].Magnification;
                        double ReturningOrgMag = 0d;
                        for (int i = 1; i < yBearing.Count; i++)
                        {
                            if (yBearing[0].LineCoordinate.Item1 == yBearing[i].LineCoordinate.Item1 && yBearing[0].LineCoordinate.Item2 == yBearing[i].LineCoordinate.Item2 || yBearing[0].LineCoordinate.Item1 == yBearing[i].LineCoordinate.Item2 && yBearing[0].LineCoordinate.Item2 == yBearing[i].LineCoordinate.Item1)
                            {
                                OutgoingOrgMag += yBearing[i].Magnification;
                            }
                            else
                            {
                                ReturningOrgMag += yBearing[i].Magnification;
                            }
                        }
                        // As for X, the Y Difference is the non-negative gap between the sums for
                        // the reference segment and for the other segments.
                        OutgoingOrgMag = Math.Abs(OutgoingOrgMag - ReturningOrgMag);

                        pillarInfo.NValueInfo.NValueData_Y.Difference = OutgoingOrgMag;
                        // The Y correction is stored next to the Y Difference and is read back in
                        // the 1F N-value loop.
                        pillarInfo.NValueInfo.NValueData_Y.CorrectionValue = CorrectionValue(pillarInfo, yBearing.FindAll(wall => wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3));
                    }
                    #endregion

                    #region 上方向補正値
                    //梁長辺（上）
                    var uBearing = wallamount.Bearingwall.BearingWallList_1F.BaseList.FindAll(wall => wall.WallDirection2 == (int)EnumDirection.U && (wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3) && (wall.LineCoordinate.Item1 == pillarInfo.Position || wall.LineCoordinate.Item2 == pillarInfo.Position));
                    // U walls are grouped the same way. A pillar with no U wall keeps a null U
                    // Difference, which later stops both the U formula and the U-to-X replacement,
                    // unless the paired 2F pillar has a U Difference.
                    if (uBearing.Count > 0)
                    {
                        //倍率
                        double OutgoingOrgMag = uBearing[0].Magnification;
                        double ReturningOrgMag = 0d;
                        for (int i = 1; i < uBearing.Count; i++)
                        {
                            if (uBearing[0].LineCoordinate.Item1 == uBearing[i].LineCoordinate.Item1 && uBearing[0].LineCoordinate.Item2 == uBearing[i].LineCoordinate.Item2 || uBearing[0].LineCoordinate.Item1 == uBearing[i].LineCoordinate.Item2 && uBearing[0].LineCoordinate.Item2 == uBearing[i].LineCoordinate.Item1)
                            {
                                OutgoingOrgMag += uBearing[i].Magnification;
                            }
                            else
                            {
                                ReturningOrgMag += uBearing[i].Magnification;
                            }
                        }
                        // The U Difference follows the same absolute-gap rule as X.
                        OutgoingOrgMag = Math.Abs(OutgoingOrgMag - ReturningOrgMag);

                        pillarInfo.NValueInfo.NValueData_U.Difference = OutgoingOrgMag;
                        // The U correction is computed from the U long-side walls only.
                        pillarInfo.NValueInfo.NValueData_U.CorrectionValue = CorrectionValue(pillarInfo, uBearing.FindAll(wall => wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3));
                    }
                    #endregion

                    #region 下方向補正値
                    //梁長辺（下）
                    var dBearing = wallamount.Bearingwall.BearingWallList_1F.BaseList.FindAll(wall => wall.WallDirection2 == (int)EnumDirection.D && (wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3) && (wall.LineCoordinate.Item1 == pillarInfo.Position || wall.LineCoordinate.Item2 == pillarInfo.Position));
                    // D walls are grouped the same way. Their results feed the formulas whose text
                    // starts with [β], and they may later replace the Y result.
                    if (dBearing.Count > 0)
                    {
                        //倍率
                        double OutgoingOrgMag = dBearing[0].Magnification;
                        double ReturningOrgMag = 0d;
                        for (int i = 1; i < dBearing.Count; i++)
                        {
                            if (dBearing[0].LineCoordinate.Item1 == dBearing[i].LineCoordinate.Item1 && dBearing[0].LineCoordinate.Item2 == dBearing[i].LineCoordinate.Item2 || dBearing[0].LineCoordinate.Item1 == dBearing[i].LineCoordinate.Item2 && dBearing[0].LineCoordinate.Item2 == dBearing[i].LineCoordinate.Item1)
                            {
                                OutgoingOrgMag += dBearing[i].Magnification;
                            }
                            else
                            {
                                ReturningOrgMag += dBearing[i].Magnification;
                            }
                        }
                        // The D Difference follows the same absolute-gap rule.
                        OutgoingOrgMag = Math.Abs(OutgoingOrgMag - ReturningOrgMag);

                        pillarInfo.NValueInfo.NValueData_D.Difference = OutgoingOrgMag;
                        // The D correction is computed from the D long-side walls only.
                        pillarInfo.NValueInfo.NValueData_D.CorrectionValue = CorrectionValue(pillarInfo, dBearing.FindAll(wall => wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3));
                    }
                    #endregion
                }

                // 2F pillars repeat the four groupings against BearingWallList_2F. These 2F values
                // are read twice: by the 2F N-value loop, and by the 1F loop for Location 2
                // pillars through the 2F pillar at the same Position.
                foreach (var pillarInfo in wallamount.Pillar.Pillar_2F)
                {
                    #region X方向判定
                    //梁長辺（X）
                    var xBearing = wallamount.Bearingwall.BearingWallList_2F.BaseList.FindAll(wall => wall.WallDirection2 == (int)EnumDirection.X && (wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3) && (wall.LineCoordinate.Item1 == pillarInfo.Position || wall.LineCoordinate.Item2 == pillarInfo.Position));
                    // As on 1F, a 2F pillar with no X long-side wall keeps a null X Difference. In
                    // that case the 1F pillar below it uses 0 for its upper-storey X term.
                    if (xBearing.Count > 0)
                    {
                        //倍率
                        double OutgoingOrgMag = xBearing[0].Magnification;
                        double ReturningOrgMag = 0d;
                        for (int i = 1; i < xBearing.Count; i++)
                        {
                            if (xBearing[0].LineCoordinate.Item1 == xBearing[i].LineCoordinate.Item1 && xBearing[0].LineCoordinate.Item2 == xBearing[i].LineCoordinate.Item2 || xBearing[0].LineCoordinate.Item1 == xBearing[i].LineCoordinate.Item2 && xBearing[0].LineCoordinate.Item2 == xBearing[i].LineCoordinate.Item1)
                            {
                                OutgoingOrgMag += xBearing[i].Magnification;
                            }
                            else
                            {
                                ReturningOrgMag += xBearing[i].Magnification;
                            }
                        }
                        // The absolute gap makes the 2F Difference non-negative as well.
                        OutgoingOrgMag = Math.Abs(OutgoingOrgMag - ReturningOrgMag);

                        pillarInfo.NValueInfo.NValueData_X.Difference = OutgoingOrgMag;
                        pillarInfo.NValueInfo.NValueData_X.CorrectionValue = CorrectionValue(pillarInfo, xBearing.FindAll(wall => wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3));
                    }
                    #endregion

                    #region Y方向判定
                    //梁長辺（Y）
                    var yBearing = wallamount.Bearingwall.BearingWallList_2F.BaseList.FindAll(wall => wall.WallDirection2 == (int)EnumDirection.Y && (wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3) && (wall.LineCoordinate.Item1 == pillarInfo.Position || wall.LineCoordinate.Item2 == pillarInfo.Position));
                    // The 2F Y walls are grouped exactly as the 1F Y walls.
                    if (yBearing.Count > 0)
                    {
                        //倍率
                        double OutgoingOrgMag = yBearing[0].Magnification;
                        double ReturningOrgMag = 0d;
                        for (int i = 1; i < yBearing.Count; i++)
                        {
                            if (yBearing[0].LineCoordinate.Item1 == yBearing[i].LineCoordinate.Item1 && yBearing[0].LineCoordinate.Item2 == yBearing[i].LineCoordinate.Item2 || yBearing[0].LineCoordinate.Item1 == yBearing[i].LineCoordinate.Item2 && yBearing[0].LineCoordinate.Item2 == yBearing[i].LineCoordinate.Item1)
                            {
                                OutgoingOrgMag += yBearing[i].Magnification;
                            }
                            else
                            {
                                ReturningOrgMag += yBearing[i].Magnification;
                            }
                        }
                        OutgoingOrgMag = Math.Abs(OutgoingOrgMag - ReturningOrgMag);

                        pillarInfo.NValueInfo.NValueData_Y.Difference = OutgoingOrgMag;
                        pillarInfo.NValueInfo.NValueData_Y.CorrectionValue = CorrectionValue(pillarInfo, yBearing.FindAll(wall => wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3));
                    }
                    #endregion

                    #region 上方向補正値
                    //梁長辺（上）
                    var uBearing = wallamount.Bearingwall.BearingWallList_2F.BaseList.FindAll(wall => wall.WallDirection2 == (int)EnumDirection.U && (wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3) && (wall.LineCoordinate.Item1 == pillarInfo.Position || wall.LineCoordinate.Item2 == pillarInfo.Position));
                    // When the 2F U grouping finds walls, the 1F pillar at the same Position also
                    // evaluates its U formula, even if it has no U wall of its own.
                    if (uBearing.Count > 0)
                    {
                        //倍率
                        double OutgoingOrgMag = uBearing[0].Magnification;
                        double ReturningOrgMag = 0d;
                        for (int i = 1; i < uBearing.Count; i++)
                        {
                            if (uBearing[0].LineCoordinate.Item1 == uBearing[i].LineCoordinate.Item1 && uBearing[0].LineCoordinate.Item2 == uBearing[i].LineCoordinate.Item2 || uBearing[0].LineCoordinate.Item1 == uBearing[i].LineCoordinate.Item2 && uBearing[0].LineCoordinate.Item2 == uBearing[i].LineCoordinate.Item1)
                            {
                                OutgoingOrgMag += uBearing[i].Magnification;
                            }
                            else
                            {
                                ReturningOrgMag += uBearing[i].Magnification;
                            }
                        }
                        OutgoingOrgMag = Math.Abs(OutgoingOrgMag - ReturningOrgMag);

                        pillarInfo.NValueInfo.NValueData_U.Difference = OutgoingOrgMag;
                        pillarInfo.NValueInfo.NValueData_U.CorrectionValue = CorrectionValue(pillarInfo, uBearing.FindAll(wall => wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3));
                    }
                    #endregion

                    #region 下方向補正値
                    //梁長辺（下）
                    var dBearing = wallamount.Bearingwall.BearingWallList_2F.BaseList.FindAll(wall => wall.WallDirection2 == (int)EnumDirection.D && (wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3) && (wall.LineCoordinate.Item1 == pillarInfo.Position || wall.LineCoordinate.Item2 == pillarInfo.Position));
                    // The 2F D grouping has the same effect on the 1F D formula as U has on U.
                    if (dBearing.Count > 0)
                    {
                        //倍率
                        double OutgoingOrgMag = dBearing[0].Magnification;
                        double ReturningOrgMag = 0d;
                        for (int i = 1; i < dBearing.Count; i++)
                        {
                            if (dBearing[0].LineCoordinate.Item1 == dBearing[i].LineCoordinate.Item1 && dBearing[0].LineCoordinate.Item2 == dBearing[i].LineCoordinate.Item2 || dBearing[0].LineCoordinate.Item1 == dBearing[i].LineCoordinate.Item2 && dBearing[0].LineCoordinate.Item2 == dBearing[i].LineCoordinate.Item1)
                            {
                                OutgoingOrgMag += dBearing[i].Magnification;
                            }
                            else
                            {
                                ReturningOrgMag += dBearing[i].Magnification;
                            }
                        }
                        OutgoingOrgMag = Math.Abs(OutgoingOrgMag - ReturningOrgMag);

                        pillarInfo.NValueInfo.NValueData_D.Difference = OutgoingOrgMag;
                        pillarInfo.NValueInfo.NValueData_D.CorrectionValue = CorrectionValue(pillarInfo, dBearing.FindAll(wall => wall.WallType == (int)EnumWallType.Longside1 || wall.WallType == (int)EnumWallType.Longside2 || wall.WallType == (int)EnumWallType.Longside3));
                    }
                    #endregion
                }
                //■=========================================================
                //位置判定　大引き末端柱位置判定
                //■=========================================================
                foreach (var pillarInfo in wallamount.Pillar.Pillar_1F)
                {
                    // cnt and idx are reset for each pillar before relAP runs inside the Exists
                    // predicate. The && skips Exists entirely for single-storey models, and Exists
                    // stops at the first piece that satisfies the predicate, so later pieces are
                    // not passed to relAP.
                    int? cnt = 0;
                    int? idx = 0;
                    // Location 2 needs all three conditions: two storeys, a non-empty piece of the
                    // 1F cut single-storey area, and relAP not returning 2 for this pillar on that
                    // piece. Any other
                    // case gives Location 1. Location 2 is the only value that adds the
                    // upper-storey term below.
                    if (
                        wallamount.FloorTotal > 1 &&
                        wallamount.Floorarea.FloorAreaInfo_1F_CutSingleStory.Exists(piece => piece.Count > 0 &&
                        jalronix.G2.relAP(piece, pillarInfo.Position, ref cnt, ref idx) != 2)
                    )
                    {
                        pillarInfo.NValueInfo.Location = 2;
                    }
                    else
                    {
                        pillarInfo.NValueInfo.Location = 1;
                    }
                }
                //■=========================================================
                //位置判定（2F）
                //■=========================================================
                foreach (var pillarInfo in wallamount.Pillar.Pillar_2F)
                {
                    //2Fは全て1扱いとする
                    pillarInfo.NValueInfo.Location = 1;
                }
                //■=========================================================
                //階高を設定
                //■=========================================================
                foreach (var pillarInfo in wallamount.Pillar.Pillar_1F)
                {
                    //1Fは境界なので丸める
                    if (wallamount.WallamountBaseInput.FloorHeigth_1F <= 3200)
                    {
                        // Any 1F height up to and including 3200 is replaced by 2700. That gives h
                        // = 2.7 and a height factor h / 2.7 of exactly 1, so 3000 and 3200 behave
                        // like 2700. A height of 3300 is kept and gives 3.3 / 2.7 ≈ 1.22.
                        pillarInfo.NValueInfo.FloorHeigth_1F = 2700;
                    }
                    else
                    {
                        pillarInfo.NValueInfo.FloorHeigth_1F = wallamount.WallamountBaseInput.FloorHeigth_1F;
                    }

                    // 1F pillars also store the 2F height, because their Location 2 formulas use
                    // FloorHeigth_2F for the upper-storey term. The same 3200 → 2700 rule applies.
                    if (wallamount.WallamountBaseInput.FloorHeigth_2F <= 3200)
                    {
                        pillarInfo.NValueInfo.FloorHeigth_2F = 2700;
                    }
                    else
                    {
                        pillarInfo.NValueInfo.FloorHeigth_2F = wallamount.WallamountBaseInput.FloorHeigth_2F;
                    }
                }
                // 2F pillars need only the 2F height, with the same rule: up to 3200 becomes 2700,
                // and anything higher is kept.
                foreach (var pillarInfo in wallamount.Pillar.Pillar_2F)
                {
                    if (wallamount.WallamountBaseInput.FloorHeigth_2F <= 3200)
                    {
                        pillarInfo.NValueInfo.FloorHeigth_2F = 2700;
                    }
                    else
                    {
                        pillarInfo.NValueInfo.FloorHeigth_2F = wallamount.WallamountBaseInput.FloorHeigth_2F;
                    }
                }

                //■=========================================================
                //Ｎ値計算処理
                //■=========================================================
                foreach (var pillarInfo in wallamount.Pillar.Pillar_1F)
                {
                    //上階柱
                    var pillar2F = wallamount.Pillar.Pillar_2F.Find(pillar => pillar.Position == pillarInfo.Position);
                    // List.Find returns the first 2F pillar at exactly the same Position, or null.
                    // When one is found, the two pillars point at each other through ConnectPiller
                    // and ConnectPoint. When none is found, every upper-storey term below uses 0
                    // for both Difference and correction.
                    if (pillar2F != null)
                    {
                        //接続情報セット
                        pillarInfo.NValueInfo.ConnectPiller = pillar2F;
                        pillarInfo.NValueInfo.ConnectPoint = pillar2F.Position;
                        pillar2F.NValueInfo.ConnectPiller = pillarInfo;
                        pillar2F.NValueInfo.ConnectPoint = pillarInfo.Position;
                    }

                    #region X方向Ｎ値計算
                    //１階部分
                    double x1 = pillarInfo.NValueInfo.NValueData_X.Difference ?? 0;
                    // x1 is the X Difference, or 0 when no X wall met the pillar; x1c is used as
                    // stored.
                    double x1c = pillarInfo.NValueInfo.NValueData_X.CorrectionValue;
                    // A corner pillar uses material coefficient 0.8 and vertical weight 0.4; any
                    // other pillar uses 0.5 and 0.6.
                    double x1m = pillarInfo.NValueInfo.CornerPillar ? 0.8 : 0.5;
                    double x1v = pillarInfo.NValueInfo.CornerPillar ? 0.4 : 0.6;
                    // The height in metres is the stored millimetre height rounded up to a whole
                    // number and divided by 1000. For example, 3250.4 → 3251 → 3.251, which the
                    // 0.0## format prints as 3.251, while 2.7 prints as 2.7.
                    double x1h = Math.Ceiling(pillarInfo.NValueInfo.FloorHeigth_1F) / 1000;

                    // Writing x1 back turns a null X Difference into 0, so from here on the X data
                    // of this 1F pillar has a non-null Difference and will be copied to the
                    // output.
                    pillarInfo.NValueInfo.NValueData_X.Difference = x1;
                    pillarInfo.NValueInfo.NValueData_X.CorrectionValue = x1c;
                    pillarInfo.NValueInfo.NValueData_X.MaterialCoefficient = x1m;
                    pillarInfo.NValueInfo.NValueData_X.VerticalWeight = x1v;

                    // Location 1 uses only this pillar's own term. With bit 0x0080 of Mode set, N
                    // is ((x1 + x1c) × x1m − x1v), scaled by 100, passed through WCMath.RoundUp
                    // and scaled back to hundredths. For example, x1 1.5, x1c 0.5 on a non-corner
                    // pillar gives 2.0 × 0.5 − 0.6 = 0.4, stored as 0.40.
                    if (pillarInfo.NValueInfo.Location == 1)
                    {
                        //建屋隅部以外
                        if (((ushort)wallamount.Mode & 0x0080) > 0)
                        {
                            //簡易モードの場合は補正を有効にしない
                            pillarInfo.NValueInfo.NValueData_X.NValue = WCMath.RoundUp(((x1 + x1c) * x1m - x1v) * 100) / 100;
                            // NValueCalc writes the same formula as text. The correction and its
                            // parentheses appear only when x1c is non-zero, with '+' or '-' for
                            // its sign and Math.Abs for its size. The example above reads
                            // "(1.50+0.50)x0.50-0.60"; x1c of 0 gives "1.50x0.50-0.60", and x1c of
                            // −0.25 gives "(1.50-0.25)x0.50-0.60".
                            pillarInfo.NValueInfo.NValueData_X.NValueCalc = $"{(x1c == 0 ? "" : "(")}{x1:0.00}{(x1c < 0 ? "-" : x1c == 0 ? "" : "+")}{(x1c == 0 ? "" : $"{Math.Abs(x1c):0.00})")}x{x1m:0.00}-{x1v:0.00}";
                        }
                        else
                        {
                            //有効率を加味する
                            pillarInfo.NValueInfo.NValueData_X.NValue = WCMath.RoundUp(((x1 + x1c) * x1m * x1h / 2.7 - x1v) * 100) / 100;
                            // Without that Mode bit, the term is scaled by x1h / 2.7. At 3300 mm,
                            // 2.0 × 0.5 × 3.3 / 2.7 ≈ 1.222, minus 0.6 gives ≈ 0.622 before
                            // rounding. The text wraps the term in an extra pair of parentheses
                            // and appends the height, e.g. "((1.50+0.50)x0.50)x3.3/2.7-0.60".
                            pillarInfo.NValueInfo.NValueData_X.NValueCalc = $"({(x1c == 0 ? "" : "(")}{x1:0.00}{(x1c < 0 ? "-" : x1c == 0 ? "" : "+")}{(x1c == 0 ? "" : $"{Math.Abs(x1c):0.00})")}x{x1m:0.00})x{x1h:0.0##}/2.7-{x1v:0.00}";
                        }
                    }
                    else
                    {
                        //２階情報
                        double x2 = 0d;
                        // For the upper-storey term, x2 and x2c stay 0 unless the paired 2F pillar
                        // exists and has an X Difference.
                        double x2c = 0d;
                        // The upper-storey material coefficient follows the 2F pillar's corner
                        // flag (0.8 or 0.5). The vertical weight x2v follows the 1F pillar (1.0
                        // for a corner, 1.6 otherwise) and takes the place of x1v in the formula.
                        double x2m = (pillar2F?.NValueInfo.CornerPillar == true) ? 0.8 : 0.5;
                        double x2v = pillarInfo.NValueInfo.CornerPillar ? 1.0 : 1.6;                                //１階の軸組による
                        double x2h = Math.Ceiling(pillarInfo.NValueInfo.FloorHeigth_2F) / 1000;

                        if (pillar2F != null)
                        {
                            // A 2F pillar whose X Difference is null leaves both x2 and x2c at 0,
                            // even when its stored CorrectionValue is non-zero.
                            if (pillar2F.NValueInfo.NValueData_X.Difference != null)
                            {
                                x2 = (double)pillar2F.NValueInfo.NValueData_X.Difference;
                                x2c = pillar2F.NValueInfo.NValueData_X.CorrectionValue;
                            }
                        }

                        // The upper-storey inputs are kept on the 1F pillar in the second set of
                        // fields, so the output can show both storey terms.
                        pillarInfo.NValueInfo.NValueData_X.Difference2 = x2;
                        pillarInfo.NValueInfo.NValueData_X.CorrectionValue2 = x2c;
                        pillarInfo.NValueInfo.NValueData_X.MaterialCoefficient2 = x2m;
                        // VerticalWeight is overwritten with x2v. For Location 2 the stored weight
                        // is therefore the one the combined formula uses, not the 0.4/0.6 written
                        // above.
                        pillarInfo.NValueInfo.NValueData_X.VerticalWeight = x2v;

                        if (((ushort)wallamount.Mode & 0x0080) > 0)
                        {
                            // Example with bit 0x0080 set, both corrections 0, and neither pillar
                            // a corner: x1 1.5 and x2 1.0 give 1.5 × 0.5 + 1.0 × 0.5 − 1.6 =
                            // −0.35, so a result can be negative.
                            pillarInfo.NValueInfo.NValueData_X.NValue = WCMath.RoundUp(((x1 + x1c) * x1m + (x2 + x2c) * x2m - x2v) * 100) / 100;
                            pillarInfo.NValueInfo.NValueData_X.NValueCalc = $"{(x1c == 0 ? "" : "(")}{x1:0.00}{(x1c < 0 ? "-" : x1c == 0 ? "" : "+")}{(x1c == 0 ? "" : $"{Math.Abs(x1c):0.00})")}x{x1m:0.00}+{(x2c == 0 ? "" : "(")}{x2:0.00}{(x2c < 0 ? "-" : x2c == 0 ? "" : "+")}{(x2c == 0 ? "" : $"{Math.Abs(x2c):0.00})")}x{x2m:0.00}-{x2v:0.00}";
                        }
                        else
                        {
                            //有効率を加味する
                            pillarInfo.NValueInfo.NValueData_X.NValue = WCMath.RoundUp(((x1 + x1c) * x1m * x1h / 2.7 + (x2 + x2c) * x2m * x2h / 2.7 - x2v) * 100) / 100;
                            // Each storey term gets its own height factor: x1h for the 1F term and
                            // x2h for the 2F term, both read from this 1F pillar's stored heights.
                            // When both heights are 2700, both factors are 1 and the result equals
                            // the value with the Mode bit set.
                            pillarInfo.NValueInfo.NValueData_X.NValueCalc = $"({(x1c == 0 ? "" : "(")}{x1:0.00}{(x1c < 0 ? "-" : x1c == 0 ? "" : "+")}{(x1c == 0 ? "" : $"{Math.Abs(x1c):0.00})")}x{x1m:0.00})x{x1h:0.0##}/2.7+({(x2c == 0 ? "" : "(")}{x2:0.00}{(x2c < 0 ? "-" : x2c == 0 ? "" : "+")}{(x2c == 0 ? "" : $"{Math.Abs(x2c):0.00})")}x{x2m:0.00})x{x2h:0.0##}/2.7-{x2v:0.00}";
                        }
                    }
                    #endregion

                    #region Y方向Ｎ値計算
                    //１階部分
                    double y1 = pillarInfo.NValueInfo.NValueData_Y.Difference ?? 0;
                    // Y repeats the X steps on NValueData_Y. The corner flag, heights, Location
                    // and paired 2F pillar are the same ones X used.
                    double y1c = pillarInfo.NValueInfo.NValueData_Y.CorrectionValue;
                    double y1m = pillarInfo.NValueInfo.CornerPillar ? 0.8 : 0.5;
                    double y1v = pillarInfo.NValueInfo.CornerPillar ? 0.4 : 0.6;
                    // The Y height in metres is derived the same way as x1h.
                    double y1h = Math.Ceiling(pillarInfo.NValueInfo.FloorHeigth_1F) / 1000;

                    // As with X, writing y1 back makes the Y Difference non-null, so the Y output
                    // entry is produced.
                    pillarInfo.NValueInfo.NValueData_Y.Difference = y1;
                    pillarInfo.NValueInfo.NValueData_Y.CorrectionValue = y1c;
                    pillarInfo.NValueInfo.NValueData_Y.MaterialCoefficient = y1m;
                    pillarInfo.NValueInfo.NValueData_Y.VerticalWeight = y1v;

                    // For Location 1, Y uses only this pillar's term, with the same rounding to
                    // hundredths.
                    if (pillarInfo.NValueInfo.Location == 1)
                    {
                        //建屋隅部以外
                        if (((ushort)wallamount.Mode & 0x0080) > 0)
                        {
                            //簡易モードの場合は補正を有効にしない
                            pillarInfo.NValueInfo.NValueData_Y.NValue = WCMath.RoundUp(((y1 + y1c) * y1m - y1v) * 100) / 100;
                            pillarInfo.NValueInfo.NValueData_Y.NValueCalc = $"{(y1c == 0 ? "" : "(")}{y1:0.00}{(y1c < 0 ? "-" : y1c == 0 ? "" : "+")}{(y1c == 0 ? "" : $"{Math.Abs(y1c):0.00})")}x{y1m:0.00}-{y1v:0.00}";
                        }
                        else
                        {
                            // At 2700 mm this gives the same number as the formula without the
                            // height factor.
                            pillarInfo.NValueInfo.NValueData_Y.NValue = WCMath.RoundUp(((y1 + y1c) * y1m * y1h / 2.7 - y1v) * 100) / 100;
                            pillarInfo.NValueInfo.NValueData_Y.NValueCalc = $"({(y1c == 0 ? "" : "(")}{y1:0.00}{(y1c < 0 ? "-" : y1c == 0 ? "" : "+")}{(y1c == 0 ? "" : $"{Math.Abs(y1c):0.00})")}x{y1m:0.00})x{y1h:0.0##}/2.7-{y1v:0.00}";
                        }

                    }
                    else
                    {
                        //２階情報
                        double y2 = 0;
                        double y2c = 0;
                        // The Y upper-storey coefficient and weight are chosen by the same corner
                        // rules as X.
                        double y2m = (pillar2F?.NValueInfo.CornerPillar == true) ? 0.8 : 0.5;
                        double y2v = pillarInfo.NValueInfo.CornerPillar ? 1.0 : 1.6;                                //１階の軸組による
                        double y2h = Math.Ceiling(pillarInfo.NValueInfo.FloorHeigth_2F) / 1000;

                        if (pillar2F != null)
                        {
                            // y2 and y2c remain 0 when the 2F pillar is missing or has no Y
                            // Difference.
                            if (pillar2F.NValueInfo.NValueData_Y.Difference != null)
                            {
                                y2 = (double)pillar2F.NValueInfo.NValueData_Y.Difference;
                                y2c = (double)pillar2F.NValueInfo.NValueData_Y.CorrectionValue;
                            }
                        }

                        pillarInfo.NValueInfo.NValueData_Y.Difference2 = y2;
                        pillarInfo.NValueInfo.NValueData_Y.CorrectionValue2 = y2c;
                        pillarInfo.NValueInfo.NValueData_Y.MaterialCoefficient2 = y2m;
                        // As for X, the combined Y formula stores its own vertical weight in place
                        // of y1v.
                        pillarInfo.NValueInfo.NValueData_Y.VerticalWeight = y2v;

                        if (((ushort)wallamount.Mode & 0x0080) > 0)
                        {
                            //簡易モードの場合は有効率を加味しない
                            pillarInfo.NValueInfo.NValueData_Y.NValue = WCMath.RoundUp(((y1 + y1c) * y1m + (y2 + y2c) * y2m - y2v) * 100) / 100;
                            pillarInfo.NValueInfo.NValueData_Y.NValueCalc = $"{(y1c == 0 ? "" : "(")}{y1:0.00}{(y1c < 0 ? "-" : y1c == 0 ? "" : "+")}{(y1c == 0 ? "" : $"{Math.Abs(y1c):0.00})")}x{y1m:0.00}+{(y2c == 0 ? "" : "(")}{y2:0.00}{(y2c < 0 ? "-" : y2c == 0 ? "" : "+")}{(y2c == 0 ? "" : $"{Math.Abs(y2c):0.00})")}x{y2m:0.00}-{y2v:0.00}";
                        }
                        else
                        {
                            //有効率を加味する
                            pillarInfo.NValueInfo.NValueData_Y.NValue = WCMath.RoundUp(((y1 + y1c) * y1m * y1h / 2.7 + (y2 + y2c) * y2m * y2h / 2.7 - y2v) * 100) / 100;
                            // The text form shows both storey terms, each with its own height
                            // factor.
                            pillarInfo.NValueInfo.NValueData_Y.NValueCalc = $"({(y1c == 0 ? "" : "(")}{y1:0.00}{(y1c < 0 ? "-" : y1c == 0 ? "" : "+")}{(y1c == 0 ? "" : $"{Math.Abs(y1c):0.00})")}x{y1m:0.00})x{y1h:0.0##}/2.7+({(y2c == 0 ? "" : "(")}{y2:0.00}{(y2c < 0 ? "-" : y2c == 0 ? "" : "+")}{(y2c == 0 ? "" : $"{Math.Abs(y2c):0.00})")}x{y2m:0.00})x{y2h:0.0##}/2.7-{y2v:0.00}";
                        }
                    }
                    #endregion

                    #region 上方向Ｎ値計算
                    // U is evaluated only when this pillar or its paired 2F pillar has a U
                    // Difference. Otherwise the U data keeps a null Difference and is skipped by
                    // the replacement step below. If only the 2F pillar has one and Location is 1,
                    // u1 is 0 and only u1c is left in the term.
                    if (pillarInfo.NValueInfo.NValueData_U.Difference != null || pillar2F?.NValueInfo.NValueData_U.Difference != null)
                    {
                        //１階部分
                        double u1 = pillarInfo.NValueInfo.NValueData_U.Difference ?? 0;
                        double u1c = pillarInfo.NValueInfo.NValueData_U.CorrectionValue;
                        double u1m = pillarInfo.NValueInfo.CornerPillar ? 0.8 : 0.5;
                        double u1v = pillarInfo.NValueInfo.CornerPillar ? 0.4 : 0.6;
                        // The U height factor comes from the same stored 1F height as X and Y.
                        double u1h = Math.Ceiling(pillarInfo.NValueInfo.FloorHeigth_1F) / 1000;

                        // Writing u1 back makes the U Difference non-null. That is the test the
                        // replacement step uses to let U compete with X.
                        pillarInfo.NValueInfo.NValueData_U.Difference = u1;
                        pillarInfo.NValueInfo.NValueData_U.CorrectionValue = u1c;
                        pillarInfo.NValueInfo.NValueData_U.MaterialCoefficient = u1m;
                        pillarInfo.NValueInfo.NValueData_U.VerticalWeight = u1v;

                        // Location decides between the single-storey and two-storey U formulas,
                        // just as for X.
                        if (pillarInfo.NValueInfo.Location == 1)
                        {
                            //建屋隅部以外
                            if (((ushort)wallamount.Mode & 0x0080) > 0)
                            {
                                //簡易モードの場合は補正を有効にしない
                                pillarInfo.NValueInfo.NValueData_U.NValue = WCMath.RoundUp(((u1 + u1c) * u1m - u1v) * 100) / 100;
                                // The [α] prefix marks U results in the text. After U replaces X,
                                // the output text still shows that the U formula produced the
                                // value.
                                pillarInfo.NValueInfo.NValueData_U.NValueCalc = $"[α]{(u1c == 0 ? "" : "(")}{u1:0.00}{(u1c < 0 ? "-" : u1c == 0 ? "" : "+")}{(u1c == 0 ? "" : $"{Math.Abs(u1c):0.00})")}x{u1m:0.00}-{u1v:0.00}";
                            }
                            else
                            {
                                pillarInfo.NValueInfo.NValueData_U.NValue = WCMath.RoundUp(((u1 + u1c) * u1m * u1h / 2.7 - u1v) * 100) / 100;
                                // This is the single-storey U formula with the height factor,
                                // rounded to hundredths.
                                pillarInfo.NValueInfo.NValueData_U.NValueCalc = $"[α]({(u1c == 0 ? "" : "(")}{u1:0.00}{(u1c < 0 ? "-" : u1c == 0 ? "" : "+")}{(u1c == 0 ? "" : $"{Math.Abs(u1c):0.00})")}x{u1m:0.00})x{u1h:0.0##}/2.7-{u1v:0.00}";
                            }
                        }
                        else
                        {
                            //２階情報
                            double u2 = 0d;
                            double u2c = 0d;
                            // The U upper-storey coefficient comes from the paired 2F pillar's
                            // corner flag, and the weight from this pillar's flag.
                            double u2m = (pillar2F?.NValueInfo.CornerPillar == true) ? 0.8 : 0.5;
                            double u2v = pillarInfo.NValueInfo.CornerPillar ? 1.0 : 1.6;                                //１階の軸組による
                            double u2h = Math.Ceiling(pillarInfo.NValueInfo.FloorHeigth_2F) / 1000;

                            if (pillar2F != null)
                            {
                                // The 2F U values are used only when the 2F pillar's U Difference
                                // is non-null.
                                if (pillar2F.NValueInfo.NValueData_U.Difference != null)
                                {
                                    u2 = (double)pillar2F.NValueInfo.NValueData_U.Difference;
                                    u2c = pillar2F.NValueInfo.NValueData_U.CorrectionValue;
                                }
                            }

                            pillarInfo.NValueInfo.NValueData_U.Difference2 = u2;
                            pillarInfo.NValueInfo.NValueData_U.CorrectionValue2 = u2c;
                            pillarInfo.NValueInfo.NValueData_U.MaterialCoefficient2 = u2m;
                            // The combined U vertical weight replaces u1v in the stored data.
                            pillarInfo.NValueInfo.NValueData_U.VerticalWeight = u2v;

                            if (((ushort)wallamount.Mode & 0x0080) > 0)
                            {
                                // Example with bit 0x0080 set, both corrections 0, and no corners:
                                // u1 0 and u2 2.0 give 0 + 2.0 × 0.5 − 1.6 = −0.6.
                                pillarInfo.NValueInfo.NValueData_U.NValue = WCMath.RoundUp(((u1 + u1c) * u1m + (u2 + u2c) * u2m - u2v) * 100) / 100;
                                pillarInfo.NValueInfo.NValueData_U.NValueCalc = $"[α]{(u1c == 0 ? "" : "(")}{u1:0.00}{(u1c < 0 ? "-" : u1c == 0 ? "" : "+")}{(u1c == 0 ? "" : $"{Math.Abs(u1c):0.00})")}x{u1m:0.00}+{(u2c == 0 ? "" : "(")}{u2:0.00}{(u2c < 0 ? "-" : u2c == 0 ? "" : "+")}{(u2c == 0 ? "" : $"{Math.Abs(u2c):0.00})")}x{u2m:0.00}-{u2v:0.00}";
                            }
                            else
                            {
                                //有効を見る
                                pillarInfo.NValueInfo.NValueData_U.NValue = WCMath.RoundUp(((u1 + u1c) * u1m * u1h / 2.7 + (u2 + u2c) * u2m * u2h / 2.7 - u2v) * 100) / 100;
                                // This is the two-storey U formula with separate height factors,
                                // and its text starts with [α].
                                pillarInfo.NValueInfo.NValueData_U.NValueCalc = $"[α]({(u1c == 0 ? "" : "(")}{u1:0.00}{(u1c < 0 ? "-" : u1c == 0 ? "" : "+")}{(u1c == 0 ? "" : $"{Math.Abs(u1c):0.00})")}x{u1m:0.00})x{u1h:0.0##}/2.7+({(u2c == 0 ? "" : "(")}{u2:0.00}{(u2c < 0 ? "-" : u2c == 0 ? "" : "+")}{(u2c == 0 ? "" : $"{Math.Abs(u2c):0.00})")}x{u2m:0.00})x{u2h:0.0##}/2.7-{u2v:0.00}";
                            }
                        }
                    }
                    #endregion

                    #region 下方向Ｎ値計算
                    // D follows the same rule as U: it is evaluated when either this pillar or its
                    // paired 2F pillar has a D Difference.
                    if (pillarInfo.NValueInfo.NValueData_D.Difference != null || pillar2F?.NValueInfo.NValueData_D.Difference != null)
                    {
                        //１階部分
                        double d1 = pillarInfo.NValueInfo.NValueData_D.Difference ?? 0;
                        double d1c = pillarInfo.NValueInfo.NValueData_D.CorrectionValue;
                        double d1m = pillarInfo.NValueInfo.CornerPillar ? 0.8 : 0.5;
                        double d1v = pillarInfo.NValueInfo.CornerPillar ? 0.4 : 0.6;
                        // The D height factor comes from the 1F height.
                        double d1h = Math.Ceiling(pillarInfo.NValueInfo.FloorHeigth_1F) / 1000;

                        // Writing d1 back makes the D Difference non-null, which lets D compete
                        // with Y below.
                        pillarInfo.NValueInfo.NValueData_D.Difference = d1;
                        pillarInfo.NValueInfo.NValueData_D.CorrectionValue = d1c;
                        pillarInfo.NValueInfo.NValueData_D.MaterialCoefficient = d1m;
                        pillarInfo.NValueInfo.NValueData_D.VerticalWeight = d1v;

                        // Location again chooses between the one-storey and two-storey D formulas.
                        if (pillarInfo.NValueInfo.Location == 1)
                        {
                            //建屋隅部以外
                            if (((ushort)wallamount.Mode & 0x0080) > 0)
                            {
                                pillarInfo.NValueInfo.NValueData_D.NValue = WCMath.RoundUp(((d1 + d1c) * d1m - d1v) * 100) / 100;
                                // The [β] prefix marks D results in the text, matching the [α]
                                // used for U.
                                pillarInfo.NValueInfo.NValueData_D.NValueCalc = $"[β]{(d1c == 0 ? "" : "(")}{d1:0.00}{(d1c < 0 ? "-" : d1c == 0 ? "" : "+")}{(d1c == 0 ? "" : $"{Math.Abs(d1c):0.00})")}x{d1m:0.00}-{d1v:0.00}";
                            }
                            else
                            {
                                // This is the single-storey D formula with the height factor.
                                pillarInfo.NValueInfo.NValueData_D.NValue = WCMath.RoundUp(((d1 + d1c) * d1m * d1h / 2.7 - d1v) * 100) / 100;
                                pillarInfo.NValueInfo.NValueData_D.NValueCalc = $"[β]({(d1c == 0 ? "" : "(")}{d1:0.00}{(d1c < 0 ? "-" : d1c == 0 ? "" : "+")}{(d1c == 0 ? "" : $"{Math.Abs(d1c):0.00})")}x{d1m:0.00})x{d1h:0.0##}/2.7-{d1v:0.00}";
                            }
                        }
                        else
                        {
                            //２階情報
                            double d2 = 0d;
                            double d2c = 0d;
                            // The D upper-storey coefficient and weight follow the same corner
                            // rules as for X.
                            double d2m = (pillar2F?.NValueInfo.CornerPillar == true) ? 0.8 : 0.5;
                            double d2v = pillarInfo.NValueInfo.CornerPillar ? 1.0 : 1.6;                                //１階の軸組による
                            double d2h = Math.Ceiling(pillarInfo.NValueInfo.FloorHeigth_2F) / 1000;

                            if (pillar2F != null)
                            {
                                // The 2F D values are read only when the 2F D Difference is
                                // non-null.
                                if (pillar2F.NValueInfo.NValueData_D.Difference != null)
                                {
                                    d2 = (double)pillar2F.NValueInfo.NValueData_D.Difference;
                                    d2c = pillar2F.NValueInfo.NValueData_D.CorrectionValue;
                                }
                            }

                            pillarInfo.NValueInfo.NValueData_D.Difference2 = d2;
                            pillarInfo.NValueInfo.NValueData_D.CorrectionValue2 = d2c;
                            pillarInfo.NValueInfo.NValueData_D.MaterialCoefficient2 = d2m;
                            // The combined D vertical weight replaces d1v.
                            pillarInfo.NValueInfo.NValueData_D.VerticalWeight = d2v;

                            if (((ushort)wallamount.Mode & 0x0080) > 0)
                            {
                                // This is the two-storey D sum without height factors.
                                pillarInfo.NValueInfo.NValueData_D.NValue = WCMath.RoundUp(((d1 + d1c) * d1m + (d2 + d2c) * d2m - d2v) * 100) / 100;
                                pillarInfo.NValueInfo.NValueData_D.NValueCalc = $"[β]{(d1c == 0 ? "" : "(")}{d1:0.00}{(d1c < 0 ? "-" : d1c == 0 ? "" : "+")}{(d1c == 0 ? "" : $"{Math.Abs(d1c):0.00})")}x{d1m:0.00}+{(d2c == 0 ? "" : "(")}{d2:0.00}{(d2c < 0 ? "-" : d2c == 0 ? "" : "+")}{(d2c == 0 ? "" : $"{Math.Abs(d2c):0.00})")}x{d2m:0.00}-{d2v:0.00}";
                            }
                            else
                            {
                                //有効率を見る
                                pillarInfo.NValueInfo.NValueData_D.NValue = WCMath.RoundUp(((d1 + d1c) * d1m * d1h / 2.7 + (d2 + d2c) * d2m * d2h / 2.7 - d2v) * 100) / 100;
                                // This is the two-storey D formula with separate height factors,
                                // and its text starts with [β].
                                pillarInfo.NValueInfo.NValueData_D.NValueCalc = $"[β]({(d1c == 0 ? "" : "(")}{d1:0.00}{(d1c < 0 ? "-" : d1c == 0 ? "" : "+")}{(d1c == 0 ? "" : $"{Math.Abs(d1c):0.00})")}x{d1m:0.00})x{d1h:0.0##}/2.7+({(d2c == 0 ? "" : "(")}{d2:0.00}{(d2c < 0 ? "-" : d2c == 0 ? "" : "+")}{(d2c == 0 ? "" : $"{Math.Abs(d2c):0.00})")}x{d2m:0.00})x{d2h:0.0##}/2.7-{d2v:0.00}";
                            }
                        }
                    }
                    #endregion
                }

                //■=========================================================
                //２階のＮ値計算
                //■=========================================================
                foreach (var pillarInfo in wallamount.Pillar.Pillar_2F)
                {
                    #region X方向Ｎ値計算
                    //２階部分
                    double x2 = pillarInfo.NValueInfo.NValueData_X.Difference ?? 0;
                    // 2F pillars use only their own term, with weights 0.4/0.6, and test no
                    // Location. A null X Difference is read as 0.
                    double x2c = pillarInfo.NValueInfo.NValueData_X.CorrectionValue;
                    double x2m = pillarInfo.NValueInfo.CornerPillar ? 0.8 : 0.5;
                    double x2v = pillarInfo.NValueInfo.CornerPillar ? 0.4 : 0.6;
                    // The 2F height factor uses the 2F height, clipped at 3200 → 2700.
                    double x2h = Math.Ceiling(pillarInfo.NValueInfo.FloorHeigth_2F) / 1000;

                    // Writing x2 back gives the 2F X data a non-null Difference, so it will be
                    // copied to the output.
                    pillarInfo.NValueInfo.NValueData_X.Difference = x2;
                    pillarInfo.NValueInfo.NValueData_X.CorrectionValue = x2c;
                    pillarInfo.NValueInfo.NValueData_X.MaterialCoefficient = x2m;
                    pillarInfo.NValueInfo.NValueData_X.VerticalWeight = x2v;

                    if (((ushort)wallamount.Mode & 0x0080) > 0)
                    {
                        // For example, with bit 0x0080 set, x2 1.0, x2c 0 on a corner pillar gives
                        // 1.0 × 0.8 − 0.4 = 0.40.
                        pillarInfo.NValueInfo.NValueData_X.NValue = WCMath.RoundUp(((x2 + x2c) * x2m - x2v) * 100) / 100;
                        pillarInfo.NValueInfo.NValueData_X.NValueCalc = $"{(x2c == 0 ? "" : "(")}{x2:0.00}{(x2c < 0 ? "-" : x2c == 0 ? "" : "+")}{(x2c == 0 ? "" : $"{Math.Abs(x2c):0.00})")}x{x2m:0.00}-{x2v:0.00}";
                    }
                    else
                    {
                        // Without the Mode bit, the term is scaled by x2h / 2.7 before the weight
                        // is subtracted.
                        pillarInfo.NValueInfo.NValueData_X.NValue = WCMath.RoundUp(((x2 + x2c) * x2m * x2h / 2.7 - x2v) * 100) / 100;
                        pillarInfo.NValueInfo.NValueData_X.NValueCalc = $"({(x2c == 0 ? "" : "(")}{x2:0.00}{(x2c < 0 ? "-" : x2c == 0 ? "" : "+")}{(x2c == 0 ? "" : $"{Math.Abs(x2c):0.00})")}x{x2m:0.00})x{x2h:0.0##}/2.7-{x2v:0.00}";
                    }
                    #endregion

                    #region Y方向Ｎ値計算
                    //２階部分
                    double y2 = pillarInfo.NValueInfo.NValueData_Y.Difference ?? 0;
                    // 2F Y uses the same single-term formula as 2F X.
                    double y2c = pillarInfo.NValueInfo.NValueData_Y.CorrectionValue;
                    double y2m = pillarInfo.NValueInfo.CornerPillar ? 0.8 : 0.5;
                    double y2v = pillarInfo.NValueInfo.CornerPillar ? 0.4 : 0.6;
                    double y2h = Math.Ceiling(pillarInfo.NValueInfo.FloorHeigth_2F) / 1000;

                    // Writing y2 back makes the 2F Y Difference non-null.
                    pillarInfo.NValueInfo.NValueData_Y.Difference = y2;
                    pillarInfo.NValueInfo.NValueData_Y.CorrectionValue = y2c;
                    pillarInfo.NValueInfo.NValueData_Y.MaterialCoefficient = y2m;
                    pillarInfo.NValueInfo.NValueData_Y.VerticalWeight = y2v;

                    if (((ushort)wallamount.Mode & 0x0080) > 0)
                    {
                        //簡易モードの場合は有効率を加味しない
                        pillarInfo.NValueInfo.NValueData_Y.NValue = WCMath.RoundUp(((y2 + y2c) * y2m - y2v) * 100) / 100;
                        pillarInfo.NValueInfo.NValueData_Y.NValueCalc = $"{(y2c == 0 ? "" : "(")}{y2:0.00}{(y2c < 0 ? "-" : y2c == 0 ? "" : "+")}{(y2c == 0 ? "" : $"{Math.Abs(y2c):0.00})")}x{y2m:0.00}-{y2v:0.00}";
                    }
                    else
                    {
                        //有効率を加味する
                        pillarInfo.NValueInfo.NValueData_Y.NValue = WCMath.RoundUp(((y2 + y2c) * y2m * y2h / 2.7 - y2v) * 100) / 100;
                        pillarInfo.NValueInfo.NValueData_Y.NValueCalc = $"({(y2c == 0 ? "" : "(")}{y2:0.00}{(y2c < 0 ? "-" : y2c == 0 ? "" : "+")}{(y2c == 0 ? "" : $"{Math.Abs(y2c):0.00})")}x{y2m:0.00})x{y2h:0.0##}/2.7-{y2v:0.00}";
                    }
                    #endregion

                    #region 上方向Ｎ値計算
                    // 2F U depends only on this pillar's own U Difference, so the cast below is
                    // only reached with a non-null value. A 2F pillar with no U wall keeps a null
                    // U Difference and cannot replace X.
                    if (pillarInfo.NValueInfo.NValueData_U.Difference != null)
                    {
                        //２階部分
                        double u2 = (double)pillarInfo.NValueInfo.NValueData_U.Difference;
                        double u2c = pillarInfo.NValueInfo.NValueData_U.CorrectionValue;
                        double u2m = pillarInfo.NValueInfo.CornerPillar ? 0.8 : 0.5;
                        double u2v = pillarInfo.NValueInfo.CornerPillar ? 0.4 : 0.6;
                        double u2h = Math.Ceiling(pillarInfo.NValueInfo.FloorHeigth_2F) / 1000;

                        // The cast value is written back unchanged, together with the correction,
                        // coefficient and weight shown in the output.
                        pillarInfo.NValueInfo.NValueData_U.Difference = u2;
                        pillarInfo.NValueInfo.NValueData_U.CorrectionValue = u2c;
                        pillarInfo.NValueInfo.NValueData_U.MaterialCoefficient = u2m;
                        pillarInfo.NValueInfo.NValueData_U.VerticalWeight = u2v;

                        if (((ushort)wallamount.Mode & 0x0080) > 0)
                        {
                            // This is the 2F U formula without the height factor, and its text
                            // starts with [α].
                            pillarInfo.NValueInfo.NValueData_U.NValue = WCMath.RoundUp(((u2 + u2c) * u2m - u2v) * 100) / 100;
                            pillarInfo.NValueInfo.NValueData_U.NValueCalc = $"[α]{(u2c == 0 ? "" : "(")}{u2:0.00}{(u2c < 0 ? "-" : u2c == 0 ? "" : "+")}{(u2c == 0 ? "" : $"{Math.Abs(u2c):0.00})")}x{u2m:0.00}-{u2v:0.00}";
                        }
                        else
                        {
                            // This is the 2F U formula with the 2F height factor.
                            pillarInfo.NValueInfo.NValueData_U.NValue = WCMath.RoundUp(((u2 + u2c) * u2m * u2h / 2.7 - u2v) * 100) / 100;
                            pillarInfo.NValueInfo.NValueData_U.NValueCalc = $"[α]({(u2c == 0 ? "" : "(")}{u2:0.00}{(u2c < 0 ? "-" : u2c == 0 ? "" : "+")}{(u2c == 0 ? "" : $"{Math.Abs(u2c):0.00})")}x{u2m:0.00})x{u2h:0.0##}/2.7-{u2v:0.00}";
                        }
                    }
                    #endregion

                    #region 下方向Ｎ値計算
                    // 2F D likewise depends only on this pillar's own D Difference.
                    if (pillarInfo.NValueInfo.NValueData_D.Difference != null)
                    {
                        //２階部分
                        double d2 = (double)pillarInfo.NValueInfo.NValueData_D.Difference;
                        double d2c = pillarInfo.NValueInfo.NValueData_D.CorrectionValue;
                        double d2m = pillarInfo.NValueInfo.CornerPillar ? 0.8 : 0.5;
                        double d2v = pillarInfo.NValueInfo.CornerPillar ? 0.4 : 0.6;
                        double d2h = Math.Ceiling(pillarInfo.NValueInfo.FloorHeigth_2F) / 1000;

                        pillarInfo.NValueInfo.NValueData_D.Difference = d2;
                        pillarInfo.NValueInfo.NValueData_D.CorrectionValue = d2c;
                        pillarInfo.NValueInfo.NValueData_D.MaterialCoefficient = d2m;
                        pillarInfo.NValueInfo.NValueData_D.VerticalWeight = d2v;

                        if (((ushort)wallamount.Mode & 0x0080) > 0)
                        {
                            // This is the 2F D formula without the height factor, and its text
                            // starts with [β].
                            pillarInfo.NValueInfo.NValueData_D.NValue = WCMath.RoundUp(((d2 + d2c) * d2m - d2v) * 100) / 100;
                            pillarInfo.NValueInfo.NValueData_D.NValueCalc = $"[β]{(d2c == 0 ? "" : "(")}{d2:0.00}{(d2c < 0 ? "-" : d2c == 0 ? "" : "+")}{(d2c == 0 ? "" : $"{Math.Abs(d2c):0.00})")}x{d2m:0.00}-{d2v:0.00}";
                        }
                        else
                        {
                            // This is the 2F D formula with the 2F height factor.
                            pillarInfo.NValueInfo.NValueData_D.NValue = WCMath.RoundUp(((d2 + d2c) * d2m * d2h / 2.7 - d2v) * 100) / 100;
                            pillarInfo.NValueInfo.NValueData_D.NValueCalc = $"[β]({(d2c == 0 ? "" : "(")}{d2:0.00}{(d2c < 0 ? "-" : d2c == 0 ? "" : "+")}{(d2c == 0 ? "" : $"{Math.Abs(d2c):0.00})")}x{d2m:0.00})x{d2h:0.0##}/2.7-{d2v:0.00}";
                        }
                    }
                    #endregion
                }

                //■=========================================================
                //１階床下にない場合の計算方法を適用する
                //■=========================================================
                if (wallamount.WallamountBaseInput.NotUnderPillarMode == 1) { NotUnderPillarMode1(); }
                else if (wallamount.WallamountBaseInput.NotUnderPillarMode == 2) { NotUnderPillarMode2(); }
                else if (wallamount.WallamountBaseInput.NotUnderPillarMode == 3) { NotUnderPillarMode3(); }


                //■=========================================================
                //Ｎ値最大化
                //■=========================================================
                foreach (var pillarInfo in wallamount.Pillar.Pillar_1F)
                {
                    // The replacement step runs after the NotUnderPillarMode routine, so it
                    // compares the values as that routine left them. A 1F pillar's X data is
                    // replaced by its U data when U has a Difference and U's NValue is larger. A
                    // null X NValue counts as double.MinValue, while a null U NValue never wins
                    // because the lifted comparison is false.
                    if (pillarInfo.NValueInfo.NValueData_U.Difference != null)
                    {
                        if ((pillarInfo.NValueInfo.NValueData_X?.NValue ?? double.MinValue) < pillarInfo.NValueInfo.NValueData_U.NValue)
                        {
                            // From here on NValueData_X holds the U data, including its [α] text
                            // and its upper-storey fields, and that is what gets copied to the
                            // output.
                            pillarInfo.NValueInfo.NValueData_X = pillarInfo.NValueInfo.NValueData_U;
                        }
                    }
                    // D competes with Y in the same way, and equal values keep Y.
                    if (pillarInfo.NValueInfo.NValueData_D.Difference != null)
                    {
                        if ((pillarInfo.NValueInfo.NValueData_Y?.NValue ?? double.MinValue) < pillarInfo.NValueInfo.NValueData_D.NValue)
                        {
                            pillarInfo.NValueInfo.NValueData_Y = pillarInfo.NValueInfo.NValueData_D;
                        }
                    }

                    // Each 1F pillar adds one output entry. A direction whose Difference is null
                    // is written as null. Otherwise its fields, including Difference2,
                    // CorrectionValue2, MaterialCoefficient2 and PullNValue as they stand, are
                    // copied into a new NValueData.
                    calcWallamount.NValueCalc.NValueInfo_1F.Add(new DtCalcWallamount.NValueCalc_.NValueInfo()
                    {
                        Position = pillarInfo.Position,
                        CornerPillar = pillarInfo.NValueInfo.CornerPillar,
                        NValueData_X = pillarInfo.NValueInfo.NValueData_X.Difference == null ? null : new DtCalcWallamount.NValueCalc_.NValueData()
                        {
                            Difference = (double)pillarInfo.NValueInfo.NValueData_X.Difference,
                            CorrectionValue = pillarInfo.NValueInfo.NValueData_X.CorrectionValue,
                            MaterialCoefficient = pillarInfo.NValueInfo.NValueData_X.MaterialCoefficient,
                            Difference2 = pillarInfo.NValueInfo.NValueData_X.Difference2,
                            CorrectionValue2 = pillarInfo.NValueInfo.NValueData_X.CorrectionValue2,
                            MaterialCoefficient2 = pillarInfo.NValueInfo.NValueData_X.MaterialCoefficient2,
                            VerticalWeight = pillarInfo.NValueInfo.NValueData_X.VerticalWeight,
                            NValue = pillarInfo.NValueInfo.NValueData_X.NValue,
                            PullNValue = pillarInfo.NValueInfo.NValueData_X.PullNValue
                        },
                        NValueData_Y = pillarInfo.NValueInfo.NValueData_Y.Difference == null ? null : new DtCalcWallamount.NValueCalc_.NValueData()
                        {
                            Difference = (double)pillarInfo.NValueInfo.NValueData_Y.Difference,
                            CorrectionValue = pillarInfo.NValueInfo.NValueData_Y.CorrectionValue,
                            MaterialCoefficient = pillarInfo.NValueInfo.NValueData_Y.MaterialCoefficient,
                            Difference2 = pillarInfo.NValueInfo.NValueData_Y.Difference2,
                            CorrectionValue2 = pillarInfo.NValueInfo.NValueData_Y.CorrectionValue2,
                            MaterialCoefficient2 = pillarInfo.NValueInfo.NValueData_Y.MaterialCoefficient2,
                            VerticalWeight = pillarInfo.NValueInfo.NValueData_Y.VerticalWeight,
                            NValue = pillarInfo.NValueInfo.NValueData_Y.NValue,
                            PullNValue = pillarInfo.NValueInfo.NValueData_Y.PullNValue
                        }
                    });

                }
                // 2F replacement differs from 1F when X has no Difference: U then takes X's place
                // whenever U has a Difference, with no NValue comparison.
                foreach (var pillarInfo in wallamount.Pillar.Pillar_2F)
                {
                    if (pillarInfo.NValueInfo.NValueData_X.Difference == null)
                    {
                        if (pillarInfo.NValueInfo.NValueData_U.Difference != null)
                        {
                            pillarInfo.NValueInfo.NValueData_X = pillarInfo.NValueInfo.NValueData_U;
                        }
                    }
                    else
                    {
                        if (pillarInfo.NValueInfo.NValueData_U.Difference != null)
                        {
                            // When both have a Difference, U replaces X only if both NValues are
                            // non-null and U's is strictly larger; equal values keep X.
                            if ((pillarInfo.NValueInfo.NValueData_X.NValue < pillarInfo.NValueInfo.NValueData_U.NValue) && pillarInfo.NValueInfo.NValueData_X.NValue != null && pillarInfo.NValueInfo.NValueData_U.NValue != null)
                            {
                                pillarInfo.NValueInfo.NValueData_X = pillarInfo.NValueInfo.NValueData_U;
                            }
                        }
                    }

                    // Y and D follow the same two cases as X and U.
                    if (pillarInfo.NValueInfo.NValueData_Y.Difference == null)
                    {
                        if (pillarInfo.NValueInfo.NValueData_D.Difference != null)
                        {
                            pillarInfo.NValueInfo.NValueData_Y = pillarInfo.NValueInfo.NValueData_D;
                        }
                    }
                    else
                    {
                        if (pillarInfo.NValueInfo.NValueData_D.Difference != null)
                        {
                            // D replaces Y only when both NValues are non-null and D's is strictly
                            // larger.
                            if ((pillarInfo.NValueInfo.NValueData_Y.NValue < pillarInfo.NValueInfo.NValueData_D.NValue) && pillarInfo.NValueInfo.NValueData_Y.NValue != null && pillarInfo.NValueInfo.NValueData_D.NValue != null)
                            {
                                pillarInfo.NValueInfo.NValueData_Y = pillarInfo.NValueInfo.NValueData_D;
                            }
                        }
                    }


                    // 2F entries copy the same fields as 1F entries except Difference2,
                    // CorrectionValue2 and MaterialCoefficient2, which are not copied for 2F.
                    calcWallamount.NValueCalc.NValueInfo_2F.Add(new DtCalcWallamount.NValueCalc_.NValueInfo()
                    {
                        Position = pillarInfo.Position,
                        CornerPillar = pillarInfo.NValueInfo.CornerPillar,
                        NValueData_X = pillarInfo.NValueInfo.NValueData_X.Difference == null ? null : new DtCalcWallamount.NValueCalc_.NValueData()
                        {
                            Difference = (double)pillarInfo.NValueInfo.NValueData_X.Difference,
                            CorrectionValue = pillarInfo.NValueInfo.NValueData_X.CorrectionValue,
                            MaterialCoefficient = pillarInfo.NValueInfo.NValueData_X.MaterialCoefficient,
                            VerticalWeight = pillarInfo.NValueInfo.NValueData_X.VerticalWeight,
                            NValue = pillarInfo.NValueInfo.NValueData_X.NValue,
                            PullNValue = pillarInfo.NValueInfo.NValueData_X.PullNValue
                        },
                        NValueData_Y = pillarInfo.NValueInfo.NValueData_Y.Difference == null ? null : new DtCalcWallamount.NValueCalc_.NValueData()
                        {
                            Difference = (double)pillarInfo.NValueInfo.NValueData_Y.Difference,
                            CorrectionValue = pillarInfo.NValueInfo.NValueData_Y.CorrectionValue,
                            MaterialCoefficient = pillarInfo.NValueInfo.NValueData_Y.MaterialCoefficient,
                            VerticalWeight = pillarInfo.NValueInfo.NValueData_Y.VerticalWeight,
                            NValue = pillarInfo.NValueInfo.NValueData_Y.NValue,
                            PullNValue = pillarInfo.NValueInfo.NValueData_Y.PullNValue
                        }
                    });
                }

                // IsCalculated is set only after both output lists are filled. The method returns
                // an empty message when it reaches this point.
                calcWallamount.NValueCalc.IsCalculated = true;
                return "";
            }
            

        }

    }
}
