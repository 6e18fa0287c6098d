/*
 * Holds one floor's drawing data built by PrintingMain.MakePrintingData. This is eight guide
 * lines, the labeled floor and loft pieces, and a 3 by 3 grouping of those pieces by band, plus
 * the pillar list and grid positions.
 */
using System.Collections.Generic;
using jalronix;

namespace WallamountCalc.Printing.WallamountBasisDiagram
{
    public class PrintingData
    {
        public int FloorNumber { get; internal set; } = 0;
        public XV2D FloorCoordinate { get; internal set; } = null;
        public (XV2D, XV2D, XV2D, XV2D, XV2D, XV2D, XV2D, XV2D) QuarterLineCoordinate { get; internal set; } = (null, null, null, null, null, null, null, null);
        public List<DtPillar.PillarInfo> PillarList { get; internal set; } = null;
        /// <summary>
        /// Every cell of both arrays starts null. MakePrintingData gives each cell an empty list
        /// before filling it, indexed as [2 minus horizontal index, vertical index].
        /// </summary>
        public List<(string area, XV2D coordinate)>[,] AreaCalcWork { get; internal set; } = new List<(string area, XV2D coordinate)>[3, 3];
        public List<(string area, XV2D coordinate)>[,] LoftAreaCalcWork { get; internal set; } = new List<(string area, XV2D coordinate)>[3, 3];
        public List<(string area, XV2D coordinate)> FloorSplitList { get; internal set; } = new List<(string area, XV2D coordinate)>();
        public List<(string area, double height, XV2D coordinate)> LoftSplitList { get; internal set; } = new List<(string area, double height, XV2D coordinate)>();
        public List<(float pos, string Name)> GridPosX { get; internal set; }
        public List<(float pos, string Name)> GridPosY { get; internal set; }
    }    
}
