/*
 * Holds the figures that a wall-amount floor-area printout shows. There is one flat list of area
 * entries, each a mark, a formula string and a value. There are also four groups of quarter
 * entries, each paired with a summary holding two doubles. The groups are told apart only by the
 * suffixes X1F, Y1F, X2F and Y2F. The classes only carry values and compute nothing.
 */
using System.Collections.Generic;

namespace WallamountCalc.Printing.WallamountFloorArea
{
    public class PrintingData
    {
        public class AreaCalcInfo
        {
            /// <summary>
            /// Sets all three properties at once; they stay settable afterwards.
            /// </summary>
            public AreaCalcInfo(string areaMark, string calcFormula, double calcValue)
            {
                AreaMark = areaMark;
                CalcFormula = calcFormula;
                CalcValue = calcValue;
            }

            public string AreaMark { get; set; }
            public string CalcFormula { get; set; }
            public double CalcValue { get; set; }
        }

        /// <summary>
        /// Starts as an empty list so callers can add entries without a null check, unless it is
        /// reassigned.
        /// </summary>
        public List<AreaCalcInfo> AreaCalcInfoList { get; set; } = new List<AreaCalcInfo>();

        /// <summary>
        /// Has no constructor, so unset numeric properties stay 0 and unset strings stay null.
        /// </summary>
        public class QuarterCalcInfo
        {
            public int FloorNumber { get; set; }
            public int Direction { get; set; }
            public int Zone { get; set; }
            public string PositionStr { get; set; }
            public string CalcFormula { get; set; }
            public double CalcValue { get; set; }
        }

        public class QuaterCalcSummary
        {
            public double CalcValue { get; set; }
            public double TrunValue { get; set; }
        }

        /// <summary>
        /// Each suffix pairs one entry list with one summary; nothing here derives the summary from
        /// its list, so the two must be filled consistently by whoever populates them.
        /// </summary>
        public List<QuarterCalcInfo> QuarterCalcInfo_X1F { get; set; } = new List<QuarterCalcInfo>();
        public QuaterCalcSummary QuaterCalcSummary_X1F { get; set; } = new QuaterCalcSummary();
        public List<QuarterCalcInfo> QuarterCalcInfo_Y1F { get; set; } = new List<QuarterCalcInfo>();
        public QuaterCalcSummary QuaterCalcSummary_Y1F { get; set; } = new QuaterCalcSummary();
        public List<QuarterCalcInfo> QuarterCalcInfo_X2F { get; set; } = new List<QuarterCalcInfo>();
        public QuaterCalcSummary QuaterCalcSummary_X2F { get; set; } = new QuaterCalcSummary();
        public List<QuarterCalcInfo> QuarterCalcInfo_Y2F { get; set; } = new List<QuarterCalcInfo>();
        public QuaterCalcSummary QuaterCalcSummary_Y2F { get; set; } = new QuaterCalcSummary();
    }
}
