/*
 * Computes floor areas and area-weighted centers for a one- or two-storey plan from polygon
 * outlines held in FloorAreaInfo objects: the 1F and 2F outlines, lofts, balconies, atriums, and
 * the parts of each floor that the other floor does not cover. Every property recomputes from the
 * current outline lists and from flags on the DtWallamountBaseInput given to the constructor, so
 * nothing is cached and a changed outline or flag shows up on the next read. Outlines are clipped
 * with the G2 routines and measured through GetFloorArea or GetSingleStoryArea, and loft pieces
 * are scaled by CalcLoftAddArea. The quarter properties split each floor at four points from
 * GetQuarterArea and sum areas per quarter, while GetCenterGravity combines weighted areas into
 * one center for floor 1 or floor 2.
 */
using CG;
using jalronix;
using System;
using System.Collections.Generic;
using System.Linq;


namespace WallamountCalc
{
    /// <summary>
    /// 床面積データクラス
    /// </summary>
    public partial class DtFloorArea
    {
        /// <summary>
        /// Settings that property getters read on every access: CalcOverHang, CalcBalcony,
        /// CalcAtrium, CalcEccAtr and FloorNumber. GetCenterGravity also writes CalcMode and
        /// CalcAtrium for a short span and then restores them.
        /// </summary>
        public readonly DtWallamountBaseInput dtWallamountBaseInput;
        public DtFloorArea(DtWallamountBaseInput dtWallamountBaseInput)
        {
            // Only the reference is kept, so when the caller later changes a flag on the input
            // object, every property read after that uses the new value.
            this.dtWallamountBaseInput = dtWallamountBaseInput;
        }
        /** 床面積と重心の計算 **/
        #region


        #region 1F床面積

        /// <summary>
        /// 1F 床面積情報　(プロパティ)
        /// </summary>
        public FloorAreaInfo FloorAreaInfo_1F { get; set; } = new FloorAreaInfo(1, 0, 0, new XV2D());

        /// <summary>
        /// 1F　RoomArea
        /// </summary>
        public List<XV2D> RoomAreaList_1F { get; set; } = new List<XV2D>();

        /// <summary>
        /// ロフト情報　(プロパティ)
        /// </summary>
        public List<FloorAreaInfo> LoftInfoList_1F { get; set; } = new List<FloorAreaInfo>();

        /// <summary>
        /// バルコニー情報　(プロパティ)
        /// </summary>
        public List<FloorAreaInfo> BalconyInfoList_2F_ = new List<FloorAreaInfo>();

        /// <summary>
        /// ロフト情報(吹き抜け計算の場合は吹き抜け)　(プロパティ)
        /// </summary>
        public List<FloorAreaInfo> LoftInfoList_2F { get; set; } = new List<FloorAreaInfo>();

        /// <summary>
        /// 吹き抜け情報　(プロパティ)
        /// </summary>
        List<FloorAreaInfo> AtriumInfoList_2F_ = new List<FloorAreaInfo>();

        /// <summary>
        /// 床面積情報(1階部分のみ)
        /// </summary>
        internal List<XV2D> FloorAreaInfo_1F_CutSingleStory { get => GetCutSingleStory(FloorAreaInfo_1F, FloorAreaInfo_2F); }

        /// <summary>
        /// 複数の床面積情報(1階部分のみ)
        /// </summary>
        internal List<XV2D> FloorAreaInfo_1F_SingleStory
        {
            // Builds the outlines that GetOverHang yields when the 1F outline is cut by the 2F
            // outline, and drops the height tag that comes with each one. The list is empty when
            // either outline is null or empty. When GetOverHang meets a piece with a negative
            // count, the list holds only the whole 1F outline.
            get
            {
                List<XV2D> pieces = new List<XV2D>();
                foreach (var overhang in GetOverHang(FloorAreaInfo_1F, FloorAreaInfo_2F, 0))
                {
                    pieces.Add(overhang.floorCoordinate);

                }
                return pieces;
            }

        }

        /// <summary>
        /// 1F　床面積(プロパティ)
        /// </summary>
        public double FloorArea_1F { get => GetFloorArea(this.FloorAreaInfo_1F).floorArea; }

        /// <summary>
        /// 1F　床面積（片下げをカットした状態)
        /// </summary>
        internal (double floorArea, V2D? floorCoordinate) FloorArea_1F_CutSingleStory
        {
            // Finds the area-weighted centroid of the 1F pieces that GetCutSingleStory leaves.
            // Each piece adds its area to the total and adds area times centroid to the moments,
            // and the moments are then divided by the total. Example: pieces of 10 at (0,0) and 30
            // at (4,2) give a total of 40 and moments of 120 and 60, so the center is (3, 1.5).
            get
            {
                double areaSum = 0;
                double momentX = 0;
                double momentY = 0;
                foreach (var piece in GetSingleStoryArea(FloorAreaInfo_1F_CutSingleStory))
                {
                    areaSum += piece.floorArea;
                    momentX += piece.floorArea * piece.floorCoordinate.Value.X;
                    momentY += piece.floorArea * piece.floorCoordinate.Value.Y;
                }
                (double floorArea, V2D? floorCoordinate) area = (areaSum, new V2D(WCMath.NaN2Zero(momentX / areaSum), WCMath.NaN2Zero(momentY / areaSum)));
                // A total below 0.1 falls back to the area and centroid of the whole 1F outline
                // from GetFloorArea. This includes the all-empty case, where 0/0 went through
                // WCMath.NaN2Zero.
                if (area.floorArea < 0.1)
                {
                    area = GetFloorArea(FloorAreaInfo_1F);
                }
                return area;
            }
        }

        /// <summary>
        /// 複数の床面積の座標及び面積(1階部分のみ)
        /// </summary>
        internal IEnumerable<(double floorArea, V2D? floorCoordinate)> FloorArea_1F_SingleStory { get => GetSingleStoryArea(FloorAreaInfo_1F_SingleStory); }

        /// <summary>
        /// 1F ロフトの床面積情報と高さ(プロパティ)
        /// </summary>
        internal IEnumerable<(double floorArea, double loftHeight, V2D floorCoordinate)> LoftAreaList_1F
        {
            // A lazy iterator, so each enumeration measures every loft outline again. LoftArea_1F,
            // LoftHeightAverage_1F, LoftAddArea_1F and GetCenterGravity each enumerate it on their
            // own. Each tuple pairs the loft's own LoftHeight with its area and centroid.
            get
            {
                // The count check in LoftHeightAverage_1F matters because Enumerable.Average
                // throws on an empty sequence; with no lofts that property returns 0 instead.
                foreach (var item in LoftInfoList_1F)
                {
                    var area = GetFloorArea(item);
                    yield return (area.floorArea, item.LoftHeight, area.floorCoordinate);
                }
            }
        }

        /// <summary>
        /// 1F　ロフト床面積(プロパティ)
        /// </summary>
        public double LoftArea_1F { get => LoftAreaList_1F.Sum(loftArea => loftArea.floorArea); }

        /// <summary>
        /// 1F　平均ロフト高さ(プロパティ)
        /// </summary>
        internal double LoftHeightAverage_1F { get => LoftAreaList_1F.Count() == 0 ? 0 : LoftAreaList_1F.Average(loftArea => loftArea.loftHeight); }

        /// <summary>
        /// 1F　ロフト割増床面積（正負別）
        /// </summary>
        internal double LoftAddArea_1F { get => LoftAreaList_1F.Sum(loftArea => CalcLoftAddArea(FloorArea_1F, LoftArea_1F, LoftHeightAverage_1F, loftArea.floorArea, loftArea.loftHeight)); }


        /// <summary>
        /// 1F　床面積加重係数
        /// </summary>
        internal double WeightingFactor_1F { get => GetWeightingFactor(1, false); }

        /// <summary>
        /// 1F(片下げ部分は1Fのみの部分を算出)　床面積加重係数
        /// </summary>
        internal double WeightingFactor_1F_SingleStory { get => GetWeightingFactor(1, true); }


        /// <summary>
        /// 1F　重心座標
        /// </summary>
        internal V2D CenterGravity_1F { get => GetCenterGravity(1); }
        /// <summary>
        /// 1F　床面積の均等分割の座標
        /// </summary>
        internal (V2D v2D1, V2D v2D2, V2D v2D3, V2D v2D4) QuarterCoordinate_1F { get => GetQuarterArea(FloorAreaInfo_1F, dtWallamountBaseInput.CalcOverHang ? FloorAreaInfo_2F : null); }
        /// <summary>
        /// 1F　床面積の均等分割の座標の床面積部分
        /// </summary>
        internal (List<XV2D> floorAreaQuarter1, List<XV2D> floorAreaQuarter2, List<XV2D> floorAreaQuarter3, List<XV2D> floorAreaQuarter4) QuarterFloorCoordinate_1F { get => GetQuarterFloorArea(FloorAreaInfo_1F, QuarterCoordinate_1F); }
        /// <summary>
        /// 1F　均等分割の座標の床面積部分(1Fのみ)
        /// </summary>
        internal (List<XV2D> floorAreaQuarter1, List<XV2D> floorAreaQuarter2, List<XV2D> floorAreaQuarter3, List<XV2D> floorAreaQuarter4) QuarterFloorCoordinate_1F_SingleStory
        {
            // Takes each 1F quarter piece and keeps only what GetOverHang returns for it against
            // the 2F outline, which is the part of that quarter that counts as 1F-only. A quarter
            // piece that yields nothing, or a null or empty 2F outline, adds no entries, so a
            // quarter can come back as an empty list.
            get
            {
                List<XV2D> floorAreaQuarter1 = new List<XV2D>();
                List<XV2D> floorAreaQuarter2 = new List<XV2D>();
                List<XV2D> floorAreaQuarter3 = new List<XV2D>();
                List<XV2D> floorAreaQuarter4 = new List<XV2D>();

                // Every read of QuarterFloorCoordinate_1F runs the geometric split again, so the
                // split is read once here and reused for all four quarters.
                var quarters = QuarterFloorCoordinate_1F;

                var floorAreaQuarter1_temp = quarters.floorAreaQuarter1;
                var floorAreaQuarter2_temp = quarters.floorAreaQuarter2;
                var floorAreaQuarter3_temp = quarters.floorAreaQuarter3;
                var floorAreaQuarter4_temp = quarters.floorAreaQuarter4;
                foreach (var quarterPiece in floorAreaQuarter1_temp)
                {
                    // The piece is wrapped in a temporary FloorAreaInfo only because GetOverHang
                    // takes that type. GetOverHang reads only its FloorCoordinate, but the
                    // constructor still passes the piece to G2.Accw.
                    foreach (var overhang in GetOverHang(new FloorAreaInfo(1, 0, 0, quarterPiece), FloorAreaInfo_2F, 0))
                    {
                        floorAreaQuarter1.Add(overhang.floorCoordinate);

                    }
                }

                // Quarters 2, 3 and 4 get the same treatment. The quarter index has no effect on
                // GetOverHang, which differs from GetQuarterInLoft below, where the index picks
                // the corner used for the cut.
                foreach (var quarterPiece in floorAreaQuarter2_temp)
                {
                    foreach (var overhang in GetOverHang(new FloorAreaInfo(1, 0, 0, quarterPiece), FloorAreaInfo_2F, 0))
                    {
                        floorAreaQuarter2.Add(overhang.floorCoordinate);

                    }
                }

                foreach (var quarterPiece in floorAreaQuarter3_temp)
                {
                    foreach (var overhang in GetOverHang(new FloorAreaInfo(1, 0, 0, quarterPiece), FloorAreaInfo_2F, 0))
                    {
                        floorAreaQuarter3.Add(overhang.floorCoordinate);

                    }
                }

                foreach (var quarterPiece in floorAreaQuarter4_temp)
                {
                    foreach (var overhang in GetOverHang(new FloorAreaInfo(1, 0, 0, quarterPiece), FloorAreaInfo_2F, 0))
                    {
                        floorAreaQuarter4.Add(overhang.floorCoordinate);

                    }
                }

                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
            }
        }

        /// <summary>
        /// 1F　ロフト部分のみを均等分割の座標の床面積部分
        /// </summary>
        internal (List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter1,
            List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter2,
            List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter3,
            List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter4) QuarterFloorCoordinate_1F_Loft
        {
            // Clips every loft in LoftInfoList_1F and LoftInfoList_2F against every 1F quarter
            // piece, and tags each result with the height of its loft. The index passed to
            // GetQuarterInLoft (0 to 3 for quarters 1 to 4) picks which bounding corner of the
            // quarter piece, and which direction, GetQuarterInLoft uses. The four lists are always
            // created here, so they are never null.
            get
            {
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter1 = new List<(XV2D floorAreaQuarter, double loftHeight)>();
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter2 = new List<(XV2D floorAreaQuarter, double loftHeight)>();
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter3 = new List<(XV2D floorAreaQuarter, double loftHeight)>();
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter4 = new List<(XV2D floorAreaQuarter, double loftHeight)>();

                var quarters = QuarterFloorCoordinate_1F;

                var floorAreaQuarter1_temp = quarters.floorAreaQuarter1;
                var floorAreaQuarter2_temp = quarters.floorAreaQuarter2;
                var floorAreaQuarter3_temp = quarters.floorAreaQuarter3;
                var floorAreaQuarter4_temp = quarters.floorAreaQuarter4;

                // Because lofts from both floors are checked against the 1F quarter pieces, a 2F
                // loft that lies over 1F also produces 1F quarter pieces here.
                foreach (var item in LoftInfoList_1F.Concat(LoftInfoList_2F))
                {
                    foreach (var quarterPiece in floorAreaQuarter1_temp)
                    {
                        floorAreaQuarter1.AddRange(GetQuarterInLoft(item, new FloorAreaInfo(1, 0, 0, quarterPiece), 0));
                    }

                    foreach (var quarterPiece in floorAreaQuarter2_temp)
                    {
                        floorAreaQuarter2.AddRange(GetQuarterInLoft(item, new FloorAreaInfo(1, 0, 0, quarterPiece), 1));
                    }

                    foreach (var quarterPiece in floorAreaQuarter3_temp)
                    {
                        floorAreaQuarter3.AddRange(GetQuarterInLoft(item, new FloorAreaInfo(1, 0, 0, quarterPiece), 2));
                    }

                    foreach (var quarterPiece in floorAreaQuarter4_temp)
                    {
                        floorAreaQuarter4.AddRange(GetQuarterInLoft(item, new FloorAreaInfo(1, 0, 0, quarterPiece), 3));
                    }
                }

                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
            }
        }

        /// <summary>
        /// 1F　ロフト部分のみを均等分割の座標の床面積部分(1Fの均等分割を使用)
        /// </summary>
        internal (List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter1,
            List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter2,
            List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter3,
            List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter4) QuarterFloorCoordinate_1F_Loft_SingleStory
        {
            // Narrows each loft quarter piece from QuarterFloorCoordinate_1F_Loft to the part that
            // GetOverHang leaves against the 2F outline. It passes the piece's loft height as the
            // height tag, so the height carries into the result tuples.
            get
            {
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter1 = new List<(XV2D floorAreaQuarter, double loftHeight)>();
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter2 = new List<(XV2D floorAreaQuarter, double loftHeight)>();
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter3 = new List<(XV2D floorAreaQuarter, double loftHeight)>();
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter4 = new List<(XV2D floorAreaQuarter, double loftHeight)>();

                var quarters = QuarterFloorCoordinate_1F_Loft;

                var floorAreaQuarter1_temp = quarters.floorAreaQuarter1;
                var floorAreaQuarter2_temp = quarters.floorAreaQuarter2;
                var floorAreaQuarter3_temp = quarters.floorAreaQuarter3;
                var floorAreaQuarter4_temp = quarters.floorAreaQuarter4;

                foreach (var quarterPiece in floorAreaQuarter1_temp)
                {
                    // GetOverHang returns (outline, height) tuples, and AddRange stores them
                    // directly as (floorAreaQuarter, loftHeight) entries. When the 2F outline is
                    // null or empty the piece adds nothing.
                    floorAreaQuarter1.AddRange(GetOverHang(new FloorAreaInfo(1, 0, 0, quarterPiece.floorAreaQuarter), FloorAreaInfo_2F, quarterPiece.loftHeight));
                }

                foreach (var quarterPiece in floorAreaQuarter2_temp)
                {
                    floorAreaQuarter2.AddRange(GetOverHang(new FloorAreaInfo(1, 0, 0, quarterPiece.floorAreaQuarter), FloorAreaInfo_2F, quarterPiece.loftHeight));
                }

                foreach (var quarterPiece in floorAreaQuarter3_temp)
                {
                    floorAreaQuarter3.AddRange(GetOverHang(new FloorAreaInfo(1, 0, 0, quarterPiece.floorAreaQuarter), FloorAreaInfo_2F, quarterPiece.loftHeight));
                }

                foreach (var quarterPiece in floorAreaQuarter4_temp)
                {
                    floorAreaQuarter4.AddRange(GetOverHang(new FloorAreaInfo(1, 0, 0, quarterPiece.floorAreaQuarter), FloorAreaInfo_2F, quarterPiece.loftHeight));
                }

                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
            }
        }

        /// <summary>
        /// 1F　ロフトの床面積の均等分割の加重平均床面積
        /// </summary>
        internal (double floorAreaQuarter1, double floorAreaQuarter2, double floorAreaQuarter3, double floorAreaQuarter4) QuarterLoftArea_1F
        {
            // Turns each 1F loft quarter piece into added area with CalcLoftAddArea, gated by the
            // 1F totals FloorArea_1F, LoftArea_1F and LoftHeightAverage_1F. The lists from
            // QuarterFloorCoordinate_1F_Loft are never null, so a quarter with no pieces sums to
            // 0.
            get
            {
                var quarters = QuarterFloorCoordinate_1F_Loft;

                // FloorArea_1F, LoftArea_1F and LoftHeightAverage_1F are properties, so each one
                // is evaluated again inside the lambda for every piece. Each evaluation measures
                // the outlines again.
                double floorAreaQuarter1 = quarters.floorAreaQuarter1 == null ? 0 : quarters.floorAreaQuarter1.Sum(val => CalcLoftAddArea(FloorArea_1F, LoftArea_1F, LoftHeightAverage_1F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter2 = quarters.floorAreaQuarter2 == null ? 0 : quarters.floorAreaQuarter2.Sum(val => CalcLoftAddArea(FloorArea_1F, LoftArea_1F, LoftHeightAverage_1F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter3 = quarters.floorAreaQuarter3 == null ? 0 : quarters.floorAreaQuarter3.Sum(val => CalcLoftAddArea(FloorArea_1F, LoftArea_1F, LoftHeightAverage_1F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter4 = quarters.floorAreaQuarter4 == null ? 0 : quarters.floorAreaQuarter4.Sum(val => CalcLoftAddArea(FloorArea_1F, LoftArea_1F, LoftHeightAverage_1F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
            }
        }

        /// <summary>
        /// 1F　ロフトの床面積の均等分割の加重平均床面積(2F吹き抜け分とあわせる計算として計算を行う)
        /// </summary>
        internal (double floorAreaQuarter1, double floorAreaQuarter2, double floorAreaQuarter3, double floorAreaQuarter4) QuarterLoftArea_1FAdd2F
        {
            // Uses the same pieces and formula as QuarterLoftArea_1F, except that the gate's loft
            // total is LoftArea_2F instead of LoftArea_1F. Floor area and average height still
            // come from 1F. QuarterFloorArea_1F adds both results to each quarter.
            get
            {
                var quarters = QuarterFloorCoordinate_1F_Loft;

                double floorAreaQuarter1 = quarters.floorAreaQuarter1 == null ? 0 : quarters.floorAreaQuarter1.Sum(val => CalcLoftAddArea(FloorArea_1F, LoftArea_2F, LoftHeightAverage_1F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter2 = quarters.floorAreaQuarter2 == null ? 0 : quarters.floorAreaQuarter2.Sum(val => CalcLoftAddArea(FloorArea_1F, LoftArea_2F, LoftHeightAverage_1F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter3 = quarters.floorAreaQuarter3 == null ? 0 : quarters.floorAreaQuarter3.Sum(val => CalcLoftAddArea(FloorArea_1F, LoftArea_2F, LoftHeightAverage_1F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter4 = quarters.floorAreaQuarter4 == null ? 0 : quarters.floorAreaQuarter4.Sum(val => CalcLoftAddArea(FloorArea_1F, LoftArea_2F, LoftHeightAverage_1F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
            }
        }

        /// <summary>
        /// 1F　床面積の均等分割ごとの加重平均床面積
        /// </summary>
        internal (double floorAreaQuarter1, double floorAreaQuarter2, double floorAreaQuarter3, double floorAreaQuarter4) QuarterFloorArea_1F
        {
            // Works out each quarter in this order: the area of the 1F quarter pieces, minus their
            // 1F-only part, plus the 2F overhang in that quarter, plus the loft additions gated by
            // the 1F loft total and by the 2F loft total, minus the loft additions on 1F-only
            // parts. Example: pieces of 20 with 5 of it 1F-only, 3 of overhang, additions of 1.0
            // and 0.5, and a 1F-only loft addition of 0.2 give 20 - 5 + 3 + 1.0 + 0.5 - 0.2 =
            // 19.3.
            get
            {
                // Each source runs its own geometry when read, so all six are read into locals
                // once before the four sums use them.
                var quarters = QuarterFloorCoordinate_1F;
                var singleStoryArea = QuarterFloorArea_1F_SingleStory;
                var loftArea = QuarterLoftArea_1F;
                var singleStoryLoftArea = QuarterLoftArea_1F_SingleStory;
                var loftAreaAdd2F = QuarterLoftArea_1FAdd2F;
                var overhangArea2F = QuarterOverHangArea_2F;
                double floorAreaQuarter1 = (quarters.floorAreaQuarter1 == null ? 0 : quarters.floorAreaQuarter1.Sum(val => GetFloorArea(new FloorAreaInfo(1, 0, 0, val)).floorArea)) - singleStoryArea.floorAreaQuarter1 + overhangArea2F.floorAreaQuarter1 + loftArea.floorAreaQuarter1 + loftAreaAdd2F.floorAreaQuarter1 - singleStoryLoftArea.floorAreaQuarter1;
                double floorAreaQuarter2 = (quarters.floorAreaQuarter2 == null ? 0 : quarters.floorAreaQuarter2.Sum(val => GetFloorArea(new FloorAreaInfo(1, 0, 0, val)).floorArea)) - singleStoryArea.floorAreaQuarter2 + overhangArea2F.floorAreaQuarter2 + loftArea.floorAreaQuarter2 + loftAreaAdd2F.floorAreaQuarter2 - singleStoryLoftArea.floorAreaQuarter2;
                double floorAreaQuarter3 = (quarters.floorAreaQuarter3 == null ? 0 : quarters.floorAreaQuarter3.Sum(val => GetFloorArea(new FloorAreaInfo(1, 0, 0, val)).floorArea)) - singleStoryArea.floorAreaQuarter3 + overhangArea2F.floorAreaQuarter3 + loftArea.floorAreaQuarter3 + loftAreaAdd2F.floorAreaQuarter3 - singleStoryLoftArea.floorAreaQuarter3;
                double floorAreaQuarter4 = (quarters.floorAreaQuarter4 == null ? 0 : quarters.floorAreaQuarter4.Sum(val => GetFloorArea(new FloorAreaInfo(1, 0, 0, val)).floorArea)) - singleStoryArea.floorAreaQuarter4 + overhangArea2F.floorAreaQuarter4 + loftArea.floorAreaQuarter4 + loftAreaAdd2F.floorAreaQuarter4 - singleStoryLoftArea.floorAreaQuarter4;
                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
            }
        }
        /// <summary>
        /// 1F(片下げ部分は1Fのみの部分を算出)床面積の均等分割の加重平均床面積
        /// </summary>
        internal (double floorAreaQuarter1, double floorAreaQuarter2, double floorAreaQuarter3, double floorAreaQuarter4) QuarterFloorArea_1F_SingleStory
        {
            // Sums the measured areas of the 1F-only quarter pieces. QuarterFloorArea_1F subtracts
            // these sums, which takes the 1F-only part out of each 1F quarter.
            get
            {
                var quarters = QuarterFloorCoordinate_1F_SingleStory;
                double floorAreaQuarter1 = quarters.floorAreaQuarter1 == null ? 0 : quarters.floorAreaQuarter1.Sum(val => GetFloorArea(new FloorAreaInfo(1, 0, 0, val)).floorArea);
                double floorAreaQuarter2 = quarters.floorAreaQuarter2 == null ? 0 : quarters.floorAreaQuarter2.Sum(val => GetFloorArea(new FloorAreaInfo(1, 0, 0, val)).floorArea);
                double floorAreaQuarter3 = quarters.floorAreaQuarter3 == null ? 0 : quarters.floorAreaQuarter3.Sum(val => GetFloorArea(new FloorAreaInfo(1, 0, 0, val)).floorArea);
                double floorAreaQuarter4 = quarters.floorAreaQuarter4 == null ? 0 : quarters.floorAreaQuarter4.Sum(val => GetFloorArea(new FloorAreaInfo(1, 0, 0, val)).floorArea);
                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);


            }
        }

        /// <summary>
        /// 1F(片下げ部分は1Fのみの部分を算出)床面積の均等分割の1F部分ごとのロフト分を加重平均床面積
        /// </summary>
        internal (double floorAreaQuarter1, double floorAreaQuarter2, double floorAreaQuarter3, double floorAreaQuarter4) QuarterLoftArea_1F_SingleStory
        {
            // Gives the loft additions for the loft pieces that lie on 1F-only parts, using the
            // same 1F gate values as QuarterLoftArea_1F. QuarterFloorArea_1F subtracts this sum
            // from each quarter.
            get
            {
                var quarters = QuarterFloorCoordinate_1F_Loft_SingleStory;
                double floorAreaQuarter1 = quarters.floorAreaQuarter1 == null ? 0 : quarters.floorAreaQuarter1.Sum(val => CalcLoftAddArea(FloorArea_1F, LoftArea_1F, LoftHeightAverage_1F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter2 = quarters.floorAreaQuarter2 == null ? 0 : quarters.floorAreaQuarter2.Sum(val => CalcLoftAddArea(FloorArea_1F, LoftArea_1F, LoftHeightAverage_1F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter3 = quarters.floorAreaQuarter3 == null ? 0 : quarters.floorAreaQuarter3.Sum(val => CalcLoftAddArea(FloorArea_1F, LoftArea_1F, LoftHeightAverage_1F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter4 = quarters.floorAreaQuarter4 == null ? 0 : quarters.floorAreaQuarter4.Sum(val => CalcLoftAddArea(FloorArea_1F, LoftArea_1F, LoftHeightAverage_1F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
            }
        }

        #endregion


        #region 2F床面積(20m2以下の場合は1F床面積)情報

        /// <summary>
        /// 2F 床面積情報　(プロパティ)ない場合の対応あり(2Fが20m2以下の場合は0のため)
        /// </summary>
        public FloorAreaInfo FloorAreaInfo_2F { get; set; }

        /// <summary>
        /// 2F床面積(プロパティ)
        /// </summary>
        public double FloorArea_2F { get => GetFloorArea(this.FloorAreaInfo_2F).floorArea; }
        /// <summary>
        /// Takes the quarter points from the extent of the 2F outline alone, with no second outline
        /// added. When FloorAreaInfo_2F is null or has no vertices, the four points are default V2D
        /// values.
        /// </summary>
        internal (V2D floorAreaQuarter1, V2D floorAreaQuarter2, V2D floorAreaQuarter3, V2D floorAreaQuarter4) QuarterCoordinate_2F { get => GetQuarterArea(FloorAreaInfo_2F); }
        /// <summary>
        /// When FloorAreaInfo_2F is null, GetQuarterFloorArea returns four nulls. The 2F loft and
        /// atrium splits check for this before they iterate.
        /// </summary>
        internal (List<XV2D> floorAreaQuarter1, List<XV2D> floorAreaQuarter2, List<XV2D> floorAreaQuarter3, List<XV2D> floorAreaQuarter4) QuarterFloorCoordinate_2F { get => GetQuarterFloorArea(FloorAreaInfo_2F, QuarterCoordinate_2F); }

        /// <summary>
        /// Works out each quarter as the area of the 2F quarter pieces, plus the 2F loft additions,
        /// minus the full atrium area in that quarter. With no 2F outline, the null quarters give
        /// 0. The loft and atrium parts are also 0, because their splits then return empty lists.
        /// </summary>
        internal (double floorAreaQuarter1, double floorAreaQuarter2, double floorAreaQuarter3, double floorAreaQuarter4) QuarterFloorArea_2F
        {
            get
            {
                var quarters = QuarterFloorCoordinate_2F;
                var loftArea = QuarterLoftArea_2F;
                var atriumArea = QuarterAtriumArea_2F;
                // GetFloorArea does not read the floor number 2 given to the temporary
                // FloorAreaInfo; it uses only the coordinates.
                double floorAreaQuarter1 = (quarters.floorAreaQuarter1 == null ? 0 : quarters.floorAreaQuarter1.Sum(val => GetFloorArea(new FloorAreaInfo(2, 0, 0, val)).floorArea)) + loftArea.floorAreaQuarter1 - atriumArea.floorAreaQuarter1;
                double floorAreaQuarter2 = (quarters.floorAreaQuarter2 == null ? 0 : quarters.floorAreaQuarter2.Sum(val => GetFloorArea(new FloorAreaInfo(2, 0, 0, val)).floorArea)) + loftArea.floorAreaQuarter2 - atriumArea.floorAreaQuarter2;
                double floorAreaQuarter3 = (quarters.floorAreaQuarter3 == null ? 0 : quarters.floorAreaQuarter3.Sum(val => GetFloorArea(new FloorAreaInfo(2, 0, 0, val)).floorArea)) + loftArea.floorAreaQuarter3 - atriumArea.floorAreaQuarter3;
                double floorAreaQuarter4 = (quarters.floorAreaQuarter4 == null ? 0 : quarters.floorAreaQuarter4.Sum(val => GetFloorArea(new FloorAreaInfo(2, 0, 0, val)).floorArea)) + loftArea.floorAreaQuarter4 - atriumArea.floorAreaQuarter4;
                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
            }
        }

        /// <summary>
        /// 2F　バルコニー情報　(プロパティ)
        /// </summary>
        public List<FloorAreaInfo> BalconyInfoList_2F { get => dtWallamountBaseInput.CalcBalcony ? BalconyInfoList_2F_ : new List<FloorAreaInfo>(); set => BalconyInfoList_2F_ = value; }

        /// <summary>
        /// 2F　バルコニーの床面積(プロパティ)
        /// </summary>
        public IEnumerable<(double floorArea, V2D floorCoordinate)> BalconyAreaList_2F
        {
            get
            {
                // Yields the area and centroid of each balcony. It yields nothing while
                // CalcBalcony is off, because BalconyInfoList_2F then returns a new empty list.
                // Items added to that list are lost, while a list assigned through the setter is
                // kept for when the flag is on.
                foreach (var item in BalconyInfoList_2F)
                {
                    yield return GetFloorArea(item);
                }
            }
        }

        /// <summary>
        /// Splits balconies at the 1F quarter points, not the 2F ones, so balcony pieces share the
        /// grid that QuarterFloorCoordinate_1F uses. That grid is widened by the 2F outline only
        /// when CalcOverHang is set.
        /// </summary>
        internal List<(List<XV2D> floorAreaQuarter1, List<XV2D> floorAreaQuarter2, List<XV2D> floorAreaQuarter3, List<XV2D> floorAreaQuarter4)> QuarterBalconyList_2F { get => GetQuarterBalconyList(BalconyInfoList_2F, QuarterCoordinate_1F); }

        /// <summary>
        /// Sums the areas of the pieces that fall in each quarter across every balcony. When
        /// CalcBalcony is off, the list is empty and all four sums are 0.
        /// </summary>
        internal (double floorAreaQuarter1, double floorAreaQuarter2, double floorAreaQuarter3, double floorAreaQuarter4) QuarterBalconyArea_2F
        {
            get
            {
                var quarters = QuarterBalconyList_2F;
                return (quarters.Sum(lst => lst.floorAreaQuarter1 == null ? 0 : lst.floorAreaQuarter1.Sum(val => GetFloorArea(new FloorAreaInfo(2, 0, 0, val)).floorArea)),
                    quarters.Sum(lst => lst.floorAreaQuarter2 == null ? 0 : lst.floorAreaQuarter2.Sum(val => GetFloorArea(new FloorAreaInfo(2, 0, 0, val)).floorArea)),
                    quarters.Sum(lst => lst.floorAreaQuarter3 == null ? 0 : lst.floorAreaQuarter3.Sum(val => GetFloorArea(new FloorAreaInfo(2, 0, 0, val)).floorArea)),
                    quarters.Sum(lst => lst.floorAreaQuarter4 == null ? 0 : lst.floorAreaQuarter4.Sum(val => GetFloorArea(new FloorAreaInfo(2, 0, 0, val)).floorArea)));
            }
        }


        /// <summary>
        /// 2F ロフトの床面積情報と高さ(プロパティ)
        /// </summary>
        internal IEnumerable<(double floorArea, double loftHeight, V2D floorCoordinate)> LoftAreaList_2F
        {
            // Same as LoftAreaList_1F but for LoftInfoList_2F. It measures every 2F loft outline
            // again on each enumeration and pairs the area and centroid with that loft's
            // LoftHeight.
            get
            {
                foreach (var item in LoftInfoList_2F)
                {
                    var area = GetFloorArea(item);
                    yield return (area.floorArea, item.LoftHeight, area.floorCoordinate);
                }
            }
        }

        /// <summary>
        /// 2F　ロフト床面積(プロパティ)
        /// </summary>
        public double LoftArea_2F { get => LoftAreaList_2F.Sum(loftArea => loftArea.floorArea); }

        /// <summary>
        /// 2F　平均ロフト高さ(プロパティ)
        /// </summary>
        internal double LoftHeightAverage_2F { get => LoftAreaList_2F.Count() == 0 ? 0 : LoftAreaList_2F.Average(loftArea => loftArea.loftHeight); }

        /// <summary>
        /// 2F　ロフト割増床面積
        /// </summary>
        internal double LoftAddArea_2F { get => LoftAreaList_2F.Sum(loftArea => CalcLoftAddArea(FloorArea_2F, LoftArea_2F, LoftHeightAverage_2F, loftArea.floorArea, loftArea.loftHeight)); }


        /// <summary>
        /// 2F　ロフト部分の均等分割の座標の床面積部分
        /// </summary>
        internal (List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter1,
            List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter2,
            List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter3,
            List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter4) QuarterFloorCoordinate_2F_Loft
        {
            // Clips each 2F loft against each 2F quarter piece with GetQuarterInLoft, using the
            // same index-to-corner mapping as the 1F loft split.
            get
            {
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter1 = new List<(XV2D floorAreaQuarter, double loftHeight)>();
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter2 = new List<(XV2D floorAreaQuarter, double loftHeight)>();
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter3 = new List<(XV2D floorAreaQuarter, double loftHeight)>();
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter4 = new List<(XV2D floorAreaQuarter, double loftHeight)>();

                var quarters = QuarterFloorCoordinate_2F;

                var floorAreaQuarter1_temp = quarters.floorAreaQuarter1;
                var floorAreaQuarter2_temp = quarters.floorAreaQuarter2;
                var floorAreaQuarter3_temp = quarters.floorAreaQuarter3;
                var floorAreaQuarter4_temp = quarters.floorAreaQuarter4;

                // GetQuarterFloorArea returns all four quarters as null together, and only when
                // FloorAreaInfo_2F is null. So checking the first one is enough, and four empty
                // lists are returned in that case.
                if (floorAreaQuarter1_temp == null)
                {
                    return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
                }
                foreach (var item in LoftInfoList_2F)
                {
                    foreach (var quarterPiece in floorAreaQuarter1_temp)
                    {
                        floorAreaQuarter1.AddRange(GetQuarterInLoft(item, new FloorAreaInfo(2, 0, 0, quarterPiece), 0));
                    }

                    foreach (var quarterPiece in floorAreaQuarter2_temp)
                    {
                        floorAreaQuarter2.AddRange(GetQuarterInLoft(item, new FloorAreaInfo(2, 0, 0, quarterPiece), 1));
                    }

                    foreach (var quarterPiece in floorAreaQuarter3_temp)
                    {
                        floorAreaQuarter3.AddRange(GetQuarterInLoft(item, new FloorAreaInfo(2, 0, 0, quarterPiece), 2));
                    }

                    foreach (var quarterPiece in floorAreaQuarter4_temp)
                    {
                        floorAreaQuarter4.AddRange(GetQuarterInLoft(item, new FloorAreaInfo(2, 0, 0, quarterPiece), 3));
                    }
                }

                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
            }
        }

        /// <summary>
        /// 2F(20m2以下の場合は1F)　ロフトの床面積の均等分割の加重平均床面積
        /// </summary>
        internal (double floorAreaQuarter1, double floorAreaQuarter2, double floorAreaQuarter3, double floorAreaQuarter4) QuarterLoftArea_2F
        {
            // Gives the loft additions for 2F loft quarter pieces, gated by FloorArea_2F,
            // LoftArea_2F and LoftHeightAverage_2F. QuarterFloorArea_2F adds this to each quarter.
            get
            {
                var quarters = QuarterFloorCoordinate_2F_Loft;

                double floorAreaQuarter1 = quarters.floorAreaQuarter1 == null ? 0 : quarters.floorAreaQuarter1.Sum(val => CalcLoftAddArea(FloorArea_2F, LoftArea_2F, LoftHeightAverage_2F, GetFloorArea(new FloorAreaInfo(2, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter2 = quarters.floorAreaQuarter2 == null ? 0 : quarters.floorAreaQuarter2.Sum(val => CalcLoftAddArea(FloorArea_2F, LoftArea_2F, LoftHeightAverage_2F, GetFloorArea(new FloorAreaInfo(2, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter3 = quarters.floorAreaQuarter3 == null ? 0 : quarters.floorAreaQuarter3.Sum(val => CalcLoftAddArea(FloorArea_2F, LoftArea_2F, LoftHeightAverage_2F, GetFloorArea(new FloorAreaInfo(2, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter4 = quarters.floorAreaQuarter4 == null ? 0 : quarters.floorAreaQuarter4.Sum(val => CalcLoftAddArea(FloorArea_2F, LoftArea_2F, LoftHeightAverage_2F, GetFloorArea(new FloorAreaInfo(2, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
            }
        }


        /// <summary>
        /// 2F　ロフトの床面積の均等分割の加重平均床面積(1F分とあわせる計算として計算を行う)
        /// </summary>
        internal (double floorAreaQuarter1, double floorAreaQuarter2, double floorAreaQuarter3, double floorAreaQuarter4) QuarterLoftArea_2FAdd1F
        {
            // Uses the same 2F loft pieces, but the gate's loft total is LoftArea_1F while floor
            // area and average height stay as 2F values. The pieces are measured through
            // FloorAreaInfo objects numbered 1, which has no effect on GetFloorArea.
            get
            {
                var quarters = QuarterFloorCoordinate_2F_Loft;

                double floorAreaQuarter1 = quarters.floorAreaQuarter1 == null ? 0 : quarters.floorAreaQuarter1.Sum(val => CalcLoftAddArea(FloorArea_2F, LoftArea_1F, LoftHeightAverage_2F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter2 = quarters.floorAreaQuarter2 == null ? 0 : quarters.floorAreaQuarter2.Sum(val => CalcLoftAddArea(FloorArea_2F, LoftArea_1F, LoftHeightAverage_2F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter3 = quarters.floorAreaQuarter3 == null ? 0 : quarters.floorAreaQuarter3.Sum(val => CalcLoftAddArea(FloorArea_2F, LoftArea_1F, LoftHeightAverage_2F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                double floorAreaQuarter4 = quarters.floorAreaQuarter4 == null ? 0 : quarters.floorAreaQuarter4.Sum(val => CalcLoftAddArea(FloorArea_2F, LoftArea_1F, LoftHeightAverage_2F, GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea, val.loftHeight));
                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
            }
        }

        /// <summary>
        /// 2F　吹き抜け情報　(プロパティ)
        /// </summary>
        public List<FloorAreaInfo> AtriumInfoList_2F { get => dtWallamountBaseInput.CalcAtrium ? AtriumInfoList_2F_ : new List<FloorAreaInfo>(); set => AtriumInfoList_2F_ = value; }

        /// <summary>
        /// 2F　吹き抜けの床面積(プロパティ)
        /// </summary>
        internal IEnumerable<(double floorArea, double loftHeight, V2D floorCoordinate)> AtriumAreaList_2F
        {
            // Yields the area, centroid and LoftHeight of each atrium. It is empty unless
            // CalcAtrium is set. GetCenterGravity turns CalcAtrium on for a short span when
            // CalcEccAtr is set.
            get
            {
                foreach (var item in AtriumInfoList_2F)
                {
                    var area = GetFloorArea(item);
                    yield return (area.floorArea, item.LoftHeight, area.floorCoordinate);
                }
            }
        }

        /// <summary>
        /// 2F 吹抜けの床面積(プロパティ)
        /// </summary>
        public double AtriumArea_2F { get => AtriumAreaList_2F.Sum(atriumArea => atriumArea.floorArea); }

        /// <summary>
        /// 2F　吹き抜け部分の均等分割の座標の床面積部分
        /// </summary>
        internal (List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter1,
            List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter2,
            List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter3,
            List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter4) QuarterFloorCoordinate_2F_Atrium
        {
            // Clips each atrium against the 2F quarter pieces with the same corner-and-direction
            // cuts used for 2F lofts. It returns empty lists when there is no 2F outline or when
            // CalcAtrium is off.
            get
            {
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter1 = new List<(XV2D floorAreaQuarter, double loftHeight)>();
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter2 = new List<(XV2D floorAreaQuarter, double loftHeight)>();
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter3 = new List<(XV2D floorAreaQuarter, double loftHeight)>();
                List<(XV2D floorAreaQuarter, double loftHeight)> floorAreaQuarter4 = new List<(XV2D floorAreaQuarter, double loftHeight)>();

                var quarters = QuarterFloorCoordinate_2F;

                var floorAreaQuarter1_temp = quarters.floorAreaQuarter1;
                var floorAreaQuarter2_temp = quarters.floorAreaQuarter2;
                var floorAreaQuarter3_temp = quarters.floorAreaQuarter3;
                var floorAreaQuarter4_temp = quarters.floorAreaQuarter4;

                // A null first quarter means FloorAreaInfo_2F is null, so four empty lists are
                // returned and QuarterAtriumArea_2F sums to 0.
                if (floorAreaQuarter1_temp == null)
                {
                    return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
                }
                foreach (var item in AtriumInfoList_2F)
                {
                    foreach (var quarterPiece in floorAreaQuarter1_temp)
                    {
                        floorAreaQuarter1.AddRange(GetQuarterInLoft(item, new FloorAreaInfo(2, 0, 0, quarterPiece), 0));
                    }

                    foreach (var quarterPiece in floorAreaQuarter2_temp)
                    {
                        floorAreaQuarter2.AddRange(GetQuarterInLoft(item, new FloorAreaInfo(2, 0, 0, quarterPiece), 1));
                    }

                    foreach (var quarterPiece in floorAreaQuarter3_temp)
                    {
                        floorAreaQuarter3.AddRange(GetQuarterInLoft(item, new FloorAreaInfo(2, 0, 0, quarterPiece), 2));
                    }

                    foreach (var quarterPiece in floorAreaQuarter4_temp)
                    {
                        floorAreaQuarter4.AddRange(GetQuarterInLoft(item, new FloorAreaInfo(2, 0, 0, quarterPiece), 3));
                    }
                }

                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
            }
        }

        /// <summary>
        /// 2F 吹抜け　床面積の均等分割ごとの加重平均床面積
        /// </summary>
        internal (double floorAreaQuarter1, double floorAreaQuarter2, double floorAreaQuarter3, double floorAreaQuarter4) QuarterAtriumArea_2F
        {
            // Measures atrium quarter pieces at their full area, without CalcLoftAddArea scaling.
            // QuarterFloorArea_2F subtracts the result, so an atrium piece of 4 in quarter 2
            // lowers that quarter by 4.
            get
            {
                var quarters = QuarterFloorCoordinate_2F_Atrium;
                double floorAreaQuarter1 = quarters.floorAreaQuarter1 == null ? 0 : quarters.floorAreaQuarter1.Sum(val => GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea);
                double floorAreaQuarter2 = quarters.floorAreaQuarter2 == null ? 0 : quarters.floorAreaQuarter2.Sum(val => GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea);
                double floorAreaQuarter3 = quarters.floorAreaQuarter3 == null ? 0 : quarters.floorAreaQuarter3.Sum(val => GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea);
                double floorAreaQuarter4 = quarters.floorAreaQuarter4 == null ? 0 : quarters.floorAreaQuarter4.Sum(val => GetFloorArea(new FloorAreaInfo(1, 0, 0, val.floorAreaQuarter)).floorArea);
                return (floorAreaQuarter1, floorAreaQuarter2, floorAreaQuarter3, floorAreaQuarter4);
            }
        }

        /// <summary>
        /// 2Fのオーバーハング部分の座標
        /// </summary>
        internal List<XV2D> OverHangList_2F
        {
            // Gives the parts of the 2F outline that GetOverHang returns against the 1F outline,
            // but only when CalcOverHang is set. Otherwise it returns an empty list, which also
            // empties OverHangAreaList_2F, OverHangArea_2F and the quarter overhang sums.
            get
            {
                if (!dtWallamountBaseInput.CalcOverHang)
                {
                    return new List<XV2D>();
                }

                List<XV2D> pieces = new List<XV2D>();
                // The cut runs the other way from FloorArea_1F_SingleStory: here 2F is the target
                // and 1F is the cutting outline.
                foreach (var overhang in GetOverHang(FloorAreaInfo_2F, FloorAreaInfo_1F, 0))
                {
                    pieces.Add(overhang.floorCoordinate);
                }
                return pieces;
            }
        }
        /// <summary>
        /// 2F　オーバーハング部分(プロパティ)
        /// </summary>
        internal IEnumerable<(double floorArea, V2D floorCoordinate)> OverHangAreaList_2F
        {
            get
            {
                // The pieces are bare outlines, so the XV2D overload of GetFloorArea measures them
                // directly, without a FloorAreaInfo wrapper.
                foreach (var item in OverHangList_2F)
                {
                    yield return GetFloorArea(item);
                }
            }
        }
        /// <summary>
        /// 2F オーバーハングの床面積(プロパティ)
        /// </summary>
        internal double OverHangArea_2F { get => OverHangAreaList_2F.Sum(overHangArea => overHangArea.floorArea); }


        /// <summary>
        /// 2F　オーバーハング床面積の均等分割の座標の床面積部分
        /// </summary>
        internal List<(List<XV2D> floorAreaQuarter1, List<XV2D> floorAreaQuarter2, List<XV2D> floorAreaQuarter3, List<XV2D> floorAreaQuarter4)> QuarterOverHangList_2F { get => GetQuarterOverHangList(OverHangList_2F, QuarterCoordinate_1F); }
        /// <summary>
        /// Splits the overhang pieces at the 1F quarter points, because QuarterOverHangList_2F
        /// passes QuarterCoordinate_1F, and sums them per quarter across all pieces.
        /// QuarterFloorArea_1F adds this to the 1F quarters.
        /// </summary>
        internal (double floorAreaQuarter1, double floorAreaQuarter2, double floorAreaQuarter3, double floorAreaQuarter4) QuarterOverHangArea_2F
        {
            get
            {
                var quarters = QuarterOverHangList_2F;
                return (quarters.Sum(lst => lst.floorAreaQuarter1 == null ? 0 : lst.floorAreaQuarter1.Sum(val => GetFloorArea(new FloorAreaInfo(2, 0, 0, val)).floorArea)),
                    quarters.Sum(lst => lst.floorAreaQuarter2 == null ? 0 : lst.floorAreaQuarter2.Sum(val => GetFloorArea(new FloorAreaInfo(2, 0, 0, val)).floorArea)),
                    quarters.Sum(lst => lst.floorAreaQuarter3 == null ? 0 : lst.floorAreaQuarter3.Sum(val => GetFloorArea(new FloorAreaInfo(2, 0, 0, val)).floorArea)),
                    quarters.Sum(lst => lst.floorAreaQuarter4 == null ? 0 : lst.floorAreaQuarter4.Sum(val => GetFloorArea(new FloorAreaInfo(2, 0, 0, val)).floorArea)));
            }
        }

        /// <summary>
        /// 2F　床面積重心座標
        /// </summary>
        internal V2D CenterCoordinate_2F { get => GetFloorArea(this.FloorAreaInfo_2F).floorCoordinate; }

        /// <summary>
        /// 2F　床面積加重係数
        /// </summary>
        internal double WeightingFactor_2F { get => GetWeightingFactor(2, false); }


        /// <summary>
        /// 2F　重心座標
        /// </summary>
        internal V2D CenterGravity_2F { get => GetCenterGravity(2); }
        #endregion

        /// <summary>
        /// 各床面積の合計(プロパティ)
        /// </summary>
        public double TotalFloorArea { get => FloorArea_1F + FloorArea_2F; }
        #endregion


        /** 共通関数 **/
        #region

        /// <summary>
        /// 床の面積を計算する
        /// </summary>
        /// <param name="floorregion">床の座標リスト</param>
        private (double floorArea, V2D floorCoordinate) GetFloorArea(FloorAreaInfo floorregion) { return GetFloorArea(floorregion?.FloorCoordinate); }

        /// <summary>
        /// 床の面積を計算する
        /// </summary>
        /// <param name="floorCoordinate">床の座標リスト</param>
        private (double floorArea, V2D floorCoordinate) GetFloorArea(XV2D floorCoordinate)
        {
            // A null or empty outline skips G2.Aarea and returns area 0 with center (0,0).
            // Otherwise the area and center written through the ref arguments are returned. The
            // FloorAreaInfo overload above passes a null FloorAreaInfo on as a null outline, so a
            // missing FloorAreaInfo_2F measures as 0 at (0,0).
            double? area = 0;
            V2D? center = null;
            if (floorCoordinate?.Count() > 0)
            {
                center = new V2D();
                int? cnt = 0;
                G2.Aarea(floorCoordinate.ToArray(), ref area, ref center, ref cnt);
            }
            // A center left null by G2.Aarea is returned as (0,0), so callers always receive a
            // plain V2D.
            return (area.Value, new V2D(center?.X ?? 0, center?.Y ?? 0));

        }


        /// <summary>
        /// 他の家で突出している場合を相殺した部分を求める
        /// </summary>
        /// <param name="targetArea"></param>
        /// <param name="cutArea"></param>
        /// <returns></returns>
        private List<(XV2D floorCoordinate, double height)> GetOverHang(FloorAreaInfo targetArea, FloorAreaInfo cutArea, double height = 0)
        {
            // Cuts the target outline by the cut outline with G2.cutAA and returns each resulting
            // outline tagged with the given height. If either outline is null or empty, it returns
            // an empty list, so a plan with no 2F outline has no overhang in either direction.
            List<(XV2D floorCoordinate, double height)> retlist = new List<(XV2D floorCoordinate, double height)>();

            if ((targetArea?.FloorCoordinate?.Count() ?? 0) == 0)
            {
                return retlist;
            }
            if ((cutArea?.FloorCoordinate?.Count() ?? 0) == 0)
            {
                return retlist;
            }

            var targetAreaFloorCoordinate = new XAR2D(targetArea.FloorCoordinate);
            var cutAreaFloorCoordinate = new XAL2D(cutArea.FloorCoordinate);
            var ret = new XAL2D();
            G2.cutAA(targetAreaFloorCoordinate, cutAreaFloorCoordinate, ret);

            for (int i = 0; i < ret.Num; i++)
            {
                // Each result outline is copied vertex by vertex into a new XV2D, the outline type
                // the rest of the class measures and splits.
                XV2D retxv2d = new XV2D();
                for (int j = 0; j < ret[i].Num; j++)
                {
                    retxv2d.Add(ret[i][j]);
                }
                double? area = null;
                V2D? center = null;
                int? cnt = 0;
                G2.Aarea(retxv2d.ToArray(), ref area, ref center, ref cnt);

                // A negative count from G2.Aarea on any piece discards the pieces gathered so far.
                // The whole target outline is then returned as the only entry, with the given
                // height.
                if (cnt < 0)
                {
                    return new List<(XV2D floorCoordinate, double height)>() { (targetArea.FloorCoordinate, height) };
                }
                retlist.Add((retxv2d, height));
            }
            return retlist;
        }


        /// <summary>
        /// 均等分割の対象部分を切った形で取得する
        /// </summary>
        private List<(XV2D floorCoordinate, double height)> GetQuarterInLoft(FloorAreaInfo targetArea, FloorAreaInfo cutArea, int cutDirection)
        {
            // Clips targetArea, a loft or an atrium, against one quarter piece given as cutArea,
            // and tags each result with targetArea.LoftHeight. The quarter piece itself is not
            // handed to G2.cutAA. Instead, one bounding corner of it and a direction go to
            // G2.cutAL, and G2.cutAL's output becomes the cutting region for G2.cutAA.
            List<(XV2D floorCoordinate, double height)> retlist = new List<(XV2D floorCoordinate, double height)>();

            if ((targetArea?.FloorCoordinate?.Count() ?? 0) == 0)
            {
                return retlist;
            }
            if ((cutArea?.FloorCoordinate?.Count() ?? 0) == 0)
            {
                return retlist;
            }

            var targetAreaFloorCoordinate = new XAR2D(targetArea.FloorCoordinate);
            // Starts from the first vertex and moves it to one corner of the piece's bounding box:
            // index 0 takes max X and min Y, 1 takes max X and max Y, 2 takes min X and max Y, and
            // 3 takes min X and min Y. Example: for vertices (0,0), (4,0), (4,3), (0,3), index 0
            // gives (4,0) and index 2 gives (0,3).
            var cutAreaFloorCoordinate = cutArea.FloorCoordinate[0];
            // Each index maps to a fixed direction: 0 to (0,1), 1 to (-1,0), 2 to (0,-1), 3 to
            // (1,0). An index outside 0 to 3 leaves the first vertex as it is and keeps the (0,0)
            // direction set here.
            V2D v2Ds = new V2D(0, 0);
            foreach (var item in cutArea.FloorCoordinate)
            {
                switch (cutDirection)
                {
                    case 0:
                        if (cutAreaFloorCoordinate.X < item.X)
                        {
                            cutAreaFloorCoordinate.X = item.X;
                        }

                        if (cutAreaFloorCoordinate.Y > item.Y)
                        {
                            cutAreaFloorCoordinate.Y = item.Y;
                        }
                        v2Ds = new V2D(0, 1);
                        break;
                    case 1:
                        if (cutAreaFloorCoordinate.X < item.X)
                        {
                            cutAreaFloorCoordinate.X = item.X;
                        }

                        if (cutAreaFloorCoordinate.Y < item.Y)
                        {
                            cutAreaFloorCoordinate.Y = item.Y;
                        }
                        v2Ds = new V2D(-1, 0);
                        break;
                    case 2:
                        if (cutAreaFloorCoordinate.X > item.X)
                        {
                            cutAreaFloorCoordinate.X = item.X;
                        }

                        if (cutAreaFloorCoordinate.Y < item.Y)
                        {
                            cutAreaFloorCoordinate.Y = item.Y;
                        }
                        v2Ds = new V2D(0, -1);
                        break;
                    case 3:
                        if (cutAreaFloorCoordinate.X > item.X)
                        {
                            cutAreaFloorCoordinate.X = item.X;
                        }

                        if (cutAreaFloorCoordinate.Y > item.Y)
                        {
                            cutAreaFloorCoordinate.Y = item.Y;
                        }
                        v2Ds = new V2D(1, 0);
                        break;
                }
            }

            // The output of G2.cutAL goes back into G2.cutAA with the loft outline, and each
            // resulting outline becomes one loft piece for this quarter.
            var cutLines = G2.cutAL(targetAreaFloorCoordinate, cutAreaFloorCoordinate, v2Ds);
            var ret = new XAL2D();
            G2.cutAA(targetAreaFloorCoordinate, cutLines, ret);

            for (int i = 0; i < ret.Num; i++)
            {
                XV2D retxv2d = new XV2D();
                for (int j = 0; j < ret[i].Num; j++)
                {
                    retxv2d.Add(ret[i][j]);
                }

                retlist.Add((retxv2d, targetArea.LoftHeight));
            }
            return retlist;
        }


        /// <summary>
        /// 片側下げ部分をカットした結果を境界座標のリストで返す
        /// </summary>
        /// <param name="floorRegion_1F"></param>
        /// <param name="floorRegion_2F"></param>
        private List<XV2D> GetCutSingleStory(FloorAreaInfo floorRegion_1F, FloorAreaInfo floorRegion_2F)
        {
            // Cuts the 1F outline by all the pieces GetOverHang returns for 1F against 2F, and
            // returns the outlines that remain. GetOverHang returns nothing when either outline is
            // empty, so a plan without a 2F outline keeps the whole 1F outline here.
            List<XV2D> retList = new List<XV2D>();
            var overHang = GetOverHang(floorRegion_1F, floorRegion_2F);
            if (overHang.Count == 0)
            {
                // With no overhang, the list holds the original 1F coordinate list itself, not a
                // copy.
                retList.Add(floorRegion_1F.FloorCoordinate);
                return retList;
            }
            XAR2D subjectArea = new XAR2D(floorRegion_1F.FloorCoordinate);
            XAL2D cutArea = new XAL2D();
            // All overhang pieces go into one XAL2D, so a single G2.cutAA call cuts the 1F outline
            // by all of them at once.
            foreach (var item in overHang)
            {
                cutArea.Add(item.floorCoordinate);
            }
            XAL2D retXAL2Ds = new XAL2D();
            G2.cutAA(subjectArea, cutArea, retXAL2Ds);

            for (int i = 0; i < retXAL2Ds.Num; i++)
            {
                XV2D retXV2Ds = new XV2D();
                for (int j = 0; j < retXAL2Ds[i].Num; j++)
                {
                    retXV2Ds.Add(retXAL2Ds[i][j]);
                }
                retList.Add(retXV2Ds);
            }

            return retList;
        }

        /// <summary>
        /// 複数の床面積の座標及び面積
        /// </summary>
        /// <param name="singleStoryAreaList"></param>
        private IEnumerable<(double floorArea, V2D? floorCoordinate)> GetSingleStoryArea(List<XV2D> singleStoryAreaList)
        {
            // Lazily measures each outline with G2.Aarea and yields its area and the center
            // written back through matsu. Unlike GetFloorArea, it has no empty check. The center
            // stays nullable, and callers read it with .Value.
            foreach (var item in singleStoryAreaList)
            {
                V2D? matsu = null;
                matsu = new V2D();

                int? cnt = 0;
                double? area = 0;
                G2.Aarea(item.ToArray(),
                    ref area, ref matsu, ref cnt);

                yield return ((double)area, matsu);
            }
        }


        /// <summary>
        /// フロアの均等分割の座標4点を取得する
        /// </summary>
        /// <param name="floorregion"></param>
        private (CG.V2D floorAreaQuarter1, CG.V2D floorAreaQuarter2, CG.V2D floorAreaQuarter3, CG.V2D floorAreaQuarter4) GetQuarterArea(FloorAreaInfo floorregion, FloorAreaInfo addfloorregion = null)
        {
            // Places four points inside the bounding box of the outline, which an optional second
            // outline can widen, at one quarter and three quarters of the width and height.
            // Example: min (0,0) and max (8,4) give (2,3), (2,1), (6,1) and (6,3) for quarters 1
            // to 4. With no outline, the array keeps four default V2D values.
            CG.V2D[] retV2d = new CG.V2D[4];
            if (floorregion?.FloorCoordinate?.Count() > 0)
            {
                XV2D areaPoint = new XV2D(floorregion.FloorCoordinate.ToArray(), floorregion.FloorCoordinate.Count());

                // The second outline's vertices only widen the bounding box; they are not treated
                // as a polygon. QuarterCoordinate_1F passes the 2F outline here only when
                // CalcOverHang is set, so an overhanging 2F stretches the 1F quarter grid.
                if (addfloorregion != null)
                {
                    areaPoint.AddRange(addfloorregion.FloorCoordinate);
                }

                CG.V2D min = new V2D();
                CG.V2D max = new V2D();

                G2.Aminmax(areaPoint, out min, out max);

                // The step is a quarter of the box in each axis. With width 8 the X values are 0 +
                // 2 * 1 = 2 and 0 + 2 * 3 = 6.
                retV2d = new CG.V2D[]
                {
                    new CG.V2D(min.x + ((max.x - min.x) / 4) * 1,  min.y + ((max.y - min.y) / 4) * 3),
                    new CG.V2D(min.x + ((max.x - min.x) / 4) * 1,  min.y + ((max.y - min.y) / 4) * 1),
                    new CG.V2D(min.x + ((max.x - min.x) / 4) * 3,  min.y + ((max.y - min.y) / 4) * 1),
                    new CG.V2D(min.x + ((max.x - min.x) / 4) * 3,  min.y + ((max.y - min.y) / 4) * 3),
                };
            }

            return (retV2d[0], retV2d[1], retV2d[2], retV2d[3]);
        }

        /// <summary>
        /// 均等分割部分を使用して座標を室面積ごとに分割する
        /// </summary>
        /// <param name="floorregion"></param>
        /// <param name="floorArea"></param>
        private (List<XV2D> floorAreaQuarter1, List<XV2D> floorAreaQuarter2, List<XV2D> floorAreaQuarter3, List<XV2D> floorAreaQuarter4) GetQuarterFloorArea(FloorAreaInfo floorregion, (V2D floorAreaQuarter1, V2D floorAreaQuarter2, V2D floorAreaQuarter3, V2D floorAreaQuarter4) floorArea)
        {
            // A null FloorAreaInfo returns four nulls, which the callers treat as having no
            // pieces. A null coordinate list becomes an empty array before the outline is built.
            if (floorregion == null)
            {
                return (null, null, null, null);
            }

            CG.V2D[] areaPoint = floorregion?.FloorCoordinate?.ToArray();

            if (areaPoint == null)
            {
                areaPoint = new CG.V2D[0];
            }

            XV2D outline = new XV2D(areaPoint, floorregion == null ? 0 : floorregion.FloorCoordinate.Count());
            return GetQuarterFloorArea(outline, floorArea);
        }

        /// <summary>
        /// 均等分割部分を使用して座標を室面積ごとに分割する
        /// </summary>
        /// <param name="area2Ds"></param>
        /// <param name="floorArea"></param>
        private (List<XV2D> floorAreaQuarter1, List<XV2D> floorAreaQuarter2, List<XV2D> floorAreaQuarter3, List<XV2D> floorAreaQuarter4) GetQuarterFloorArea(XV2D area2Ds, (V2D floorAreaQuarter1, V2D floorAreaQuarter2, V2D floorAreaQuarter3, V2D floorAreaQuarter4) floorArea)
        {
            // Cuts the outline four times, each with one quarter point and a fixed direction:
            // quarter 1 with (0,-1), 2 with (1,0), 3 with (0,1), and 4 with (-1,0). Each cut
            // starts from a new XAR2D of the same outline, so no cut works on another cut's
            // output. The Ap outline of each cut result becomes one piece of that quarter.
            if (area2Ds == null)
            {
                return (null, null, null, null);
            }

            var cut1 = G2.cutAL(new XAR2D(area2Ds), floorArea.floorAreaQuarter1, new V2D(0, -1));
            List<XV2D> quarter1 = new List<XV2D>();
            for (int i = 0; i < cut1.Num; i++)
            {
                quarter1.Add(cut1[i].Ap);
            }

            var cut2 = G2.cutAL(new XAR2D(area2Ds), floorArea.floorAreaQuarter2, new V2D(1, 0));
            List<XV2D> quarter2 = new List<XV2D>();
            for (int i = 0; i < cut2.Num; i++)
            {
                quarter2.Add(cut2[i].Ap);
            }

            var cut3 = G2.cutAL(new XAR2D(area2Ds), floorArea.floorAreaQuarter3, new V2D(0, 1));
            List<XV2D> quarter3 = new List<XV2D>();
            for (int i = 0; i < cut3.Num; i++)
            {
                quarter3.Add(cut3[i].Ap);
            }

            var cut4 = G2.cutAL(new XAR2D(area2Ds), floorArea.floorAreaQuarter4, new V2D(-1, 0));
            List<XV2D> quarter4 = new List<XV2D>();
            for (int i = 0; i < cut4.Num; i++)
            {
                quarter4.Add(cut4[i].Ap);
            }

            return (quarter1, quarter2, quarter3, quarter4);

        }

        /// <summary>
        /// 均等分割部分を使用して座標をオーバーハング部分ごとに分割する
        /// </summary>
        /// <param name="floorRegionList"></param>
        /// <param name="floorArea"></param>
        private List<(List<XV2D> floorAreaQuarter1, List<XV2D> floorAreaQuarter2, List<XV2D> floorAreaQuarter3, List<XV2D> floorAreaQuarter4)> GetQuarterOverHangList(List<XV2D> floorRegionList, (V2D floorAreaQuarter1, V2D floorAreaQuarter2, V2D floorAreaQuarter3, V2D floorAreaQuarter4) floorArea)
        {
            // Splits each overhang outline on its own with the XV2D overload, giving one quarter
            // tuple per piece in input order. A null list returns null.
            if (floorRegionList == null)
            {
                return null;
            }

            List<(List<XV2D> floorAreaQuarter1, List<XV2D> floorAreaQuarter2, List<XV2D> floorAreaQuarter3, List<XV2D> floorAreaQuarter4)> retlist
                = new List<(List<XV2D> floorAreaQuarter1, List<XV2D> floorAreaQuarter2, List<XV2D> floorAreaQuarter3, List<XV2D> floorAreaQuarter4)>();

            foreach (var item in floorRegionList)
            {
                retlist.Add(GetQuarterFloorArea(item, floorArea));
            }

            return retlist;
        }

        /// <summary>
        /// 均等分割部分を使用して座標をバルコニー部分ごとに分割する
        /// </summary>
        /// <param name="floorRegionList"></param>
        /// <param name="floorArea"></param>
        private List<(List<XV2D> floorAreaQuarter1, List<XV2D> floorAreaQuarter2, List<XV2D> floorAreaQuarter3, List<XV2D> floorAreaQuarter4)> GetQuarterBalconyList(List<FloorAreaInfo> floorRegionList, (V2D floorAreaQuarter1, V2D floorAreaQuarter2, V2D floorAreaQuarter3, V2D floorAreaQuarter4) floorArea)
        {
            // Splits each balcony with the FloorAreaInfo overload, giving one quarter tuple per
            // balcony. A null entry in the list yields four nulls, which QuarterBalconyArea_2F
            // counts as 0.
            if (floorRegionList == null)
            {
                return null;
            }

            List<(List<XV2D> floorAreaQuarter1, List<XV2D> floorAreaQuarter2, List<XV2D> floorAreaQuarter3, List<XV2D> floorAreaQuarter4)> retlist
                = new List<(List<XV2D> floorAreaQuarter1, List<XV2D> floorAreaQuarter2, List<XV2D> floorAreaQuarter3, List<XV2D> floorAreaQuarter4)>();

            foreach (var item in floorRegionList)
            {
                retlist.Add(GetQuarterFloorArea(item, floorArea));
            }

            return retlist;
        }

        /// <summary>
        ///  床面積の割増面積を求める
        /// </summary>
        /// <param name="floorArea">各床面積</param>
        /// <param name="loftAreaAll">ロフトの床面積</param>
        /// <param name="loftHeightAverage">平均ロフト高</param>
        /// <param name="loftArea">ロフトの床面積</param>
        /// <param name="loftHeight">ロフトの高さ</param>
        private double CalcLoftAddArea(double floorArea, double loftAreaAll, double loftHeightAverage, double loftArea, double loftHeight)
        {
            // Adds area only when the loft total is above 0.1, the average loft height is below
            // 1400.1, and half the floor area is above the loft total. In that case, a loft with
            // height of at least 0.1 adds loftArea * 0.001 * (loftHeight / 2.1), and a lower one
            // adds 0. Example: floor 60, loft total 10, average 1200, and a loft of 10 at height
            // 1260 give 10 * 0.001 * 600 = 6. With floor 18 the gate fails, because 9 is not above
            // 10.
            if (loftAreaAll > 0.1 && loftHeightAverage < 1400.1 && floorArea / 2 > loftAreaAll)
            {
                if (loftHeight >= 0.1)
                {
                    return loftArea * 0.001 * (loftHeight / 2.1);
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }





        /// <summary>
        /// 重心座標
        /// </summary>
        /// <param name="floor">1:1F 2:1F(吹抜け計算の場合は2F) 3:1、2合計</param>
        /// <returns></returns>
        private V2D GetCenterGravity(int floor)
        {
            // Adds up the weighted area and the weighted moments, then divides the moments by the
            // total weight. A zero total gives 0/0, which goes through WCMath.NaN2Zero. Floor 1
            // counts the 1F terms and, when FloorNumber is above 1, falls through to case 2 and
            // adds the 2F terms into the same totals. Floor 2 counts only the 2F terms. Example:
            // weights of 30 at (2,0) and 10 at (6,4) give X = (60 + 60) / 40 = 3 and Y = 40 / 40 =
            // 1.
            double WeightingAreaAll = 0;
            (double X, double Y) centerGravity = (0, 0);
            switch (floor)
            {
                case 1:
                    {
                        // The 1F part left after cutting off the single-story pieces is weighted
                        // with WeightingFactor_1F. Its value is assigned rather than added, so it
                        // sets the starting moments.
                        double WeightingArea = FloorArea_1F_CutSingleStory.floorArea * this.WeightingFactor_1F;
                        WeightingAreaAll += WeightingArea;
                        centerGravity.X = WeightingArea * FloorArea_1F_CutSingleStory.floorCoordinate.Value.X;
                        centerGravity.Y = WeightingArea * FloorArea_1F_CutSingleStory.floorCoordinate.Value.Y;
                        // The 1F-only pieces are weighted separately, with
                        // WeightingFactor_1F_SingleStory.
                        foreach (var item in FloorArea_1F_SingleStory)
                        {
                            WeightingArea = item.floorArea * WeightingFactor_1F_SingleStory;
                            WeightingAreaAll += WeightingArea;
                            centerGravity.X += (WeightingArea) * item.floorCoordinate.Value.X;
                            centerGravity.Y += (WeightingArea) * item.floorCoordinate.Value.Y;
                        }

                        // The 2F overhang pieces count toward 1F here, weighted with
                        // WeightingFactor_1F. The list is empty unless CalcOverHang is set.
                        foreach (var item in OverHangAreaList_2F)
                        {
                            WeightingArea = item.floorArea * WeightingFactor_1F;
                            WeightingAreaAll += WeightingArea;
                            centerGravity.X += (WeightingArea) * item.floorCoordinate.X;
                            centerGravity.Y += (WeightingArea) * item.floorCoordinate.Y;
                        }

                        // Balcony area enters at 0.4 of its measured area, times
                        // WeightingFactor_1F. It is empty unless CalcBalcony is set.
                        foreach (var item in BalconyAreaList_2F)
                        {
                            WeightingArea = item.floorArea * 0.4 * WeightingFactor_1F;
                            WeightingAreaAll += WeightingArea;
                            centerGravity.X += (WeightingArea) * item.floorCoordinate.X;
                            centerGravity.Y += (WeightingArea) * item.floorCoordinate.Y;
                        }

                        // The loft additions from both floors are weighted with
                        // WeightingFactor_2F. When case 1 falls through, case 2 adds these same
                        // loft terms again into the totals.
                        foreach (var item in LoftAreaList_1F)
                        {
                            WeightingArea = CalcLoftAddArea(FloorArea_1F, LoftArea_1F, LoftHeightAverage_1F, item.floorArea, item.loftHeight) * WeightingFactor_2F;
                            WeightingAreaAll += WeightingArea;
                            centerGravity.X += (WeightingArea) * item.floorCoordinate.X;
                            centerGravity.Y += (WeightingArea) * item.floorCoordinate.Y;
                        }

                        foreach (var item in LoftAreaList_2F)
                        {
                            WeightingArea = CalcLoftAddArea(FloorArea_2F, LoftArea_2F, LoftHeightAverage_2F, item.floorArea, item.loftHeight) * WeightingFactor_2F;
                            WeightingAreaAll += WeightingArea;
                            centerGravity.X += (WeightingArea) * item.floorCoordinate.X;
                            centerGravity.Y += (WeightingArea) * item.floorCoordinate.Y;
                        }

                        // With a FloorNumber of 1 or less, the 2F terms are skipped. Otherwise
                        // goto case 2 continues with them.
                        if (dtWallamountBaseInput.FloorNumber <= 1)
                        {
                            break;
                        }
                    }
                    goto case 2;
                case 2:
                    {
                        // The whole 2F outline is placed at its centroid from CenterCoordinate_2F
                        // and weighted with WeightingFactor_2F. A missing 2F outline gives weight
                        // 0 here.
                        double WeightingArea = FloorArea_2F * WeightingFactor_2F;

                        WeightingAreaAll += WeightingArea;
                        centerGravity.X += (WeightingArea) * CenterCoordinate_2F.X;
                        centerGravity.Y += (WeightingArea) * CenterCoordinate_2F.Y;
                        foreach (var item in LoftAreaList_1F)
                        {
                            WeightingArea = CalcLoftAddArea(FloorArea_1F, LoftArea_1F, LoftHeightAverage_1F, item.floorArea, item.loftHeight) * WeightingFactor_2F;
                            WeightingAreaAll += WeightingArea;
                            centerGravity.X += (WeightingArea) * item.floorCoordinate.X;
                            centerGravity.Y += (WeightingArea) * item.floorCoordinate.Y;
                        }

                        foreach (var item in LoftAreaList_2F)
                        {
                            WeightingArea = CalcLoftAddArea(FloorArea_2F, LoftArea_2F, LoftHeightAverage_2F, item.floorArea, item.loftHeight) * WeightingFactor_2F;
                            WeightingAreaAll += WeightingArea; centerGravity.X += (WeightingArea) * item.floorCoordinate.X;
                            centerGravity.Y += (WeightingArea) * item.floorCoordinate.Y;
                        }


                        // CalcMode and CalcAtrium are saved first. Then, when CalcEccAtr is set,
                        // CalcMode can be set to -1 and CalcAtrium forced on while the atrium list
                        // is read, and both are restored afterwards. Forcing CalcAtrium makes
                        // AtriumInfoList_2F return the stored atriums even when the input has
                        // atriums switched off.
                        int backup3_20231102CalcMode = dtWallamountBaseInput.CalcMode;
                        bool backup3_20231102CalcAtrium = dtWallamountBaseInput.CalcAtrium;
                        if (dtWallamountBaseInput.CalcEccAtr)
                        {
                            dtWallamountBaseInput.CalcMode = -1;
                            dtWallamountBaseInput.CalcAtrium = true;
                        }

                        // Atriums are subtracted: their weighted area comes off the total weight,
                        // and their moments come off both sums.
                        foreach (var item in AtriumAreaList_2F)
                        {
                            WeightingArea = item.floorArea * WeightingFactor_2F;
                            WeightingAreaAll -= WeightingArea;
                            centerGravity.X -= (WeightingArea) * item.floorCoordinate.X;
                            centerGravity.Y -= (WeightingArea) * item.floorCoordinate.Y;
                        }

                        // Restores the saved values, so property reads after this call see the
                        // caller's settings again.
                        if (dtWallamountBaseInput.CalcEccAtr)
                        {
                            dtWallamountBaseInput.CalcAtrium = backup3_20231102CalcAtrium;
                            dtWallamountBaseInput.CalcMode = backup3_20231102CalcMode;
                        }
                    }
                    break;
            }

            // Returns the moments divided by the total weight in each axis. When the totals cancel
            // to zero, NaN2Zero receives 0/0 and the caller gets its result instead of a NaN
            // coordinate.
            return new V2D(WCMath.NaN2Zero(centerGravity.X / WeightingAreaAll), WCMath.NaN2Zero(centerGravity.Y / WeightingAreaAll));
        }
        #endregion


        /// <summary>
        /// 床面積情報
        /// </summary>
        public class FloorAreaInfo
        {
            /// <summary>
            /// 床面積情報
            /// </summary>
            /// <param name="FloorNumber">床面積が何階にあるか</param>
            /// <param name="Type">0:吹き抜け,1:通常床面積（吹抜けあり,吹抜けなし）,2:ベランダ</param>
            /// <param name="LoftHeight">ロフトの高さ</param>
            /// <param name="FloorCoordinate">座標</param> 
            public FloorAreaInfo(int FloorNumber, int Type, double LoftHeight, XV2D FloorCoordinate)
            {
                // Stores the arguments as given. The calculations in DtFloorArea never read Type
                // or FloorNumber; they use only FloorCoordinate and LoftHeight.
                this.FloorNumber = FloorNumber;
                this.Type = Type;
                this.LoftHeight = LoftHeight;
                this.FloorCoordinate = FloorCoordinate;
                // Every FloorAreaInfo, including the temporary ones wrapping quarter pieces,
                // passes the same list object it stores to G2.Accw while it is being constructed.
                G2.Accw(this.FloorCoordinate);
            }

            /// <summary>
            /// 床面積が何階にあるか(1F,２F)
            /// </summary>
            public int FloorNumber { get; set; }

            /// <summary>
            /// 床面積種別 0:吹き抜け,1:通常床面積（吹抜けあり,吹抜けなし）,2:ベランダ
            /// </summary>
            public int Type { get; set; }

            /// <summary>
            /// ロフトの場合は平均天井高, ロフトの場合は2.1m以下
            /// </summary>
            public double LoftHeight { get; set; }

            /// <summary>
            /// 座標
            /// </summary>
            public XV2D FloorCoordinate { get; set; }
        }


    }
}
