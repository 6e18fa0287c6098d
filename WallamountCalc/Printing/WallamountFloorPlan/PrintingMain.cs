/*
 * Builds the plan-print data for one floor. It copies that floor's area, wall, bearing-wall,
 * pillar, pillar-summary and eccentricity data, all but the eccentricity taken from the
 * wall-amount model held by the printing interface. It then turns the floor's four quarter
 * coordinate groups into eight guide lines for the print.
 */
using System.Collections.Generic;
using System.Linq;
using CG;
using jalronix;

namespace WallamountCalc.Printing.WallamountFloorPlan
{
    public class PrintingMain<T>
    {
        private PrintingInterface<T> PrintingInterface { get; }

        public PrintingMain(PrintingInterface<T> printingInterface)
        {
            this.PrintingInterface = printingInterface;
        }

        public PrintingData PrintingCalculation(DtCalcWallamount wallamount, int floorNumber)
        {
            return MakePrintingData(wallamount, floorNumber);
        }

        /// <summary>
        /// A floorNumber of 1 selects the _1F sources; any other value selects the _2F sources.
        /// </summary>
        protected PrintingData MakePrintingData(DtCalcWallamount wallamount, int floorNumber)
        {
            var printingData = new PrintingData()
            {
                FloorNumber = floorNumber,
            };

            printingData.FloorAreaInfo = floorNumber == 1 ? PrintingInterface.Wallamount.Floorarea.FloorAreaInfo_1F : PrintingInterface.Wallamount.Floorarea.FloorAreaInfo_2F;
            printingData.WallList = floorNumber == 1 ? PrintingInterface.Wallamount.Wall.Wall_1F : PrintingInterface.Wallamount.Wall.Wall_2F;
            // Only the DistinctList of the chosen bearing-wall list is stored, not the list object
            // itself.
            printingData.BearingWallList = (floorNumber == 1 ? PrintingInterface.Wallamount.Bearingwall.BearingWallList_1F : PrintingInterface.Wallamount.Bearingwall.BearingWallList_2F).DistinctList;
            printingData.PillarList = floorNumber == 1 ? PrintingInterface.Wallamount.Pillar.Pillar_1F : PrintingInterface.Wallamount.Pillar.Pillar_2F;
            printingData.PillarSummaryInfoList = PillarSummaryInfo.SetPillarSummaryInfo(PrintingInterface, floorNumber);
            // Becomes null when the eccentricity data is null, because of the null-conditional
            // access.
            printingData.Eccentricity = floorNumber == 1 ? wallamount.Eccentricity?.Circle_1F : wallamount.Eccentricity?.Circle_2F;

            // Because ?? binds tighter than ?:, the tuple of default lists applies only to the 2F
            // branch.
            var posCoodinate = floorNumber == 1 ? wallamount.QuarterBalance.QuarterFloorCoordinate_1F : wallamount.QuarterBalance.QuarterFloorCoordinate_2F
                ?? (default(List<XV2D>), default(List<XV2D>), default(List<XV2D>), default(List<XV2D>));

            // Each group is a list of XV2D point lists; the inner Max scans one list's points and
            // the outer Max takes the largest of those, giving the highest Y of any point in the
            // group.
            double northMax = posCoodinate.Item4.Max(x => x.Max(pos => pos.Y));
            double northMin = posCoodinate.Item4.Min(x => x.Min(pos => pos.Y));

            double southMin = posCoodinate.Item2.Min(x => x.Min(pos => pos.Y));
            double southMax = posCoodinate.Item2.Max(x => x.Max(pos => pos.Y));

            double westMin = posCoodinate.Item1.Min(x => x.Min(pos => pos.X));
            double westMax = posCoodinate.Item1.Max(x => x.Max(pos => pos.X));

            double eastMax = posCoodinate.Item3.Max(x => x.Max(pos => pos.X));
            double eastMin = posCoodinate.Item3.Min(x => x.Min(pos => pos.X));

            var line1 = new XV2D();
            line1.Add(new V2D(westMin - 1000, northMax));
            line1.Add(new V2D(eastMax + 1000, northMax));

            var line2 = new XV2D();
            line2.Add(new V2D(westMin - 1000, northMin));
            line2.Add(new V2D(eastMax + 1000, northMin));

            var line3 = new XV2D();
            line3.Add(new V2D(westMin - 1000, southMin));
            line3.Add(new V2D(eastMax + 1000, southMin));

            var line4 = new XV2D();
            line4.Add(new V2D(westMin - 1000, southMax));
            line4.Add(new V2D(eastMax + 1000, southMax));

            var line5 = new XV2D();
            line5.Add(new V2D(westMin, northMax + 1000));
            line5.Add(new V2D(westMin, southMin - 1000));

            var line6 = new XV2D();
            line6.Add(new V2D(westMax, northMax + 1000));
            line6.Add(new V2D(westMax, southMin - 1000));

            var line7 = new XV2D();
            line7.Add(new V2D(eastMax, northMax + 1000));
            line7.Add(new V2D(eastMax, southMin - 1000));

            var line8 = new XV2D();
            line8.Add(new V2D(eastMin, northMax + 1000));
            line8.Add(new V2D(eastMin, southMin - 1000));

            // The tuple keeps the order line1 to line8, so consumers depend on this position
            // order.
            printingData.QuarterLineCoordinate = (line1, line2, line3, line4, line5, line6, line7, line8);
            // The grid positions are copied unchanged from the printing interface and do not
            // depend on floorNumber.
            printingData.GridPosX = PrintingInterface.GridPosX;
            printingData.GridPosY = PrintingInterface.GridPosY;

            return printingData;
        }
    }
}
