using System.Collections.Generic;
using CG;
using jalronix;
using static WallamountCalc.DtCalcWallamount.Eccentricity_;

namespace WallamountCalc.Printing.WallamountFloorPlan
{
    /// <summary>
    /// 壁耐力算定平面図印刷情報
    /// </summary>
    public class PrintingData
    {
        /// <summary>
        /// 階
        /// </summary>
        public int FloorNumber { get; internal set; }

        /// <summary>
        /// 外壁枠情報
        /// </summary>
        public DtFloorArea.FloorAreaInfo FloorAreaInfo { get; internal set; }
        
        /// <summary>
        /// 壁情報
        /// </summary>
        public List<DtWall.WallInfo> WallList { get; internal set;}

        /// <summary>
        /// 耐力壁情報リスト
        /// </summary>
        public List<DtBearingWall.BearingWallInfo> BearingWallList { get; internal set; }

        /// <summary>
        /// 柱情報
        /// </summary>
        public List<DtPillar.PillarInfo> PillarList { get; internal set; }

        /// <summary>
        /// 柱サマリー情報
        /// </summary>
        public List<PillarSummaryInfo> PillarSummaryInfoList { get; internal set; }

        /// <summary>
        /// 偏心率情報
        /// </summary>
        public CircleDrawingInfo Eccentricity { get; internal set; }

        /// <summary>
        /// 通芯線情報
        /// </summary>
        public (XV2D point1,
                XV2D point2,
                XV2D point3,
                XV2D point4,
                XV2D point5,
                XV2D point6,
                XV2D point7,
                XV2D pointX
                ) QuarterLineCoordinate { get; internal set; }

        // 横方向通芯のグリッド位置一覧
        public List<(float, string)>? GridPosX { get; internal set; }

        // 縦方向通芯のグリッド位置一覧
        public List<(float, string)>? GridPosY { get; internal set; }
    }
}
