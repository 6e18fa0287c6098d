/*
 * Builds one summary per pillar position for a floor and derives an N-value mark from the largest
 * N value. SetPillarSummaryInfo walks the pillars sorted by position. Each pillar that differs
 * from the one before opens a new summary with its X and Y lists, and a repeated pillar only
 * updates the through flag and, on floor 1, the upper-floor lists. On floor 2 it first builds the
 * floor 1 summaries so it can reuse their pillar numbers. NValueMark compares the pillar's own
 * maximum with the upper maximum through GetNValueMark and prints the upper mark with "#" when it
 * is higher and different.
 */
using CG;
using jalronix;
using System;
using System.Collections.Generic;
using System.Linq;


namespace WallamountCalc.Printing
{
    /// <summary>
    /// 柱サマリー情報
    /// </summary>
    public class PillarSummaryInfo
    {
        /// <summary>
        /// Ｎ値計算用配列（Ｘ方向、Ｙ方向）
        /// </summary>
        private List<(string NValueCalcName, double? NValue)?> NValueList => NValueListX.Concat(NValueListY).ToList();
        /// <summary>
        /// SetPillarSummaryInfo fills this list with the pillar's X entry first and then any
        /// optional entries. It is joined with NValueListY for NValue, whose Max skips null N
        /// values and yields null on an empty or all-null list, so NValue falls back to 0.
        /// </summary>
        public List<(string NValueCalcName, double? NValue)?> NValueListX { get; internal set; } = new List<(string NValueCalcName, double? NValue)?>();
        public List<(string NValueCalcName, double? NValue)?> NValueListY { get; internal set; } = new List<(string NValueCalcName, double? NValue)?>();

        /// <summary>
        /// 上階Ｎ値計算用配列（Ｘ方向、Ｙ方向）
        /// </summary>
        private List<(string NValueCalcName, double? NValue)?>? UpperNValueListX { get; set; } = null;
        /// <summary>
        /// Both upper lists stay null unless a floor 2 pillar merges into a floor 1 summary, and
        /// they are always assigned together. UpperNValueList below depends on this, because it
        /// only null-checks the X list before concatenating the Y list.
        /// </summary>
        private List<(string NValueCalcName, double? NValue)?>? UpperNValueListY { get; set; } = null;
        private List<(string NValueCalcName, double? NValue)?>? UpperNValueList => UpperNValueListX?.Concat(UpperNValueListY).ToList();

        /// <summary>
        /// Ｎ値（最大値）
        /// </summary>
        public double NValue => NValueList?.Max(nv => nv!.Value.NValue) ?? 0;

        /// <summary>
        /// Ｎ値記号
        /// </summary>
        public string NValueMark
        {
            get
            {
                bool isNValueMarkSum = NValueMarkSum;                           // 上下階Ｎ値記号の合計使用
                // With no upper lists, or only null N values, Max gives null and the
                // double.MinValue sentinel is passed on, which GetNValueMark turns into い.
                double nValue = isNValueMarkSum
                    ? UpperNValueList?.Max(nv => nv!.Value.NValue) ?? double.MinValue
                    : NValueList?.Max(nv => nv!.Value.NValue) ?? double.MinValue;
                return GetNValueMark(nValue) + (isNValueMarkSum ? "#" : "");    // 上下階Ｎ値記号の合計使用の場合は、頭に"#"付加
            }
        }

        /// <summary>
        /// 上下階Ｎ値記号の合計使用
        /// </summary>
        private bool NValueMarkSum
        {
            get
            {
                double nValue = NValueList?.Max(nv => nv!.Value.NValue) ?? double.MinValue;
                double upperNValue = UpperNValueList?.Max(nv => nv!.Value.NValue) ?? double.MinValue;
                // Example: an own maximum of 0.5 (ろ) and an upper maximum of 1.2 (に) give true, so
                // NValueMark returns "に#". Own 0.7 with upper 0.9 both give は, so the result is
                // false. Without upper lists upperNValue is double.MinValue, and the first test
                // fails.
                return nValue < upperNValue && GetNValueMark(nValue) != GetNValueMark(upperNValue);
            }
        }

        /// <summary>
        /// 柱位置
        /// </summary>
        public V2D Position { get; internal set; }

        /// <summary>
        /// 柱№
        /// </summary>
        public int PillarNumber { get; internal set; }

        /// <summary>
        /// 貫通フラグ
        /// </summary>
        public bool ThroughFlg { get; internal set; }

        /// <summary>
        /// 柱Ｎ値情報
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="PrintingInterface"></param>
        /// <param name="floorNumber"></param>
        /// <returns></returns>
        internal static List<PillarSummaryInfo> SetPillarSummaryInfo<T>(PrintingInterface<T> PrintingInterface,
                                                                        int floorNumber)
        {
            // A floorNumber other than 1 recurses once with 1 to get the floor 1 summaries for
            // numbering. The floor 1 call passes null there, so the recursion stops.
            List<PillarSummaryInfo> pillarSummaryInfoList = new List<PillarSummaryInfo>();

            // 2階の場合は1階の柱情報読込み
            var pillarSummaryInfoList1F = (floorNumber == 1) ? null : SetPillarSummaryInfo(PrintingInterface, 1);

            // pillarNumber and the two current* variables carry state across loop iterations. On
            // floor 1 the number counts up by one per new pillar.
            var pillarNumber = 0;
            DtPillar.PillarInfo? currentPillarInfo = null;
            PillarSummaryInfo? currentPillarSummaryInfo = null;
            // Floor 1 reads both floors so that floor 2 pillars equal to a floor 1 pillar can
            // merge into its summary as upper data. Floor 2 reads only its own pillars.
            var findPillarList = (floorNumber == 1)
                                    ? PrintingInterface.Wallamount.Pillar.Pillar_1F.Concat(PrintingInterface.Wallamount.Pillar.Pillar_2F)
                                    : PrintingInterface.Wallamount.Pillar.Pillar_2F;
            // OrderBy is stable, so the second sort decides the order and X only breaks ties.
            // Summaries and floor 1 numbers therefore run by Y first, then by X.
            foreach (var pillar in findPillarList.OrderBy(pillar => pillar.Position.X)
                                                 .OrderBy(pillar => pillar.Position.Y))
            {
                // Only the pillar directly before is compared. currentPillarSummaryInfo is
                // assigned together with currentPillarInfo, which is what the ! relies on.
                if (pillar.Equals(currentPillarInfo))
                {
                    // 同じ柱情報だった場合
                    currentPillarSummaryInfo!.ThroughFlg |= (pillar.ThroughLv != 0);
                    if ((floorNumber == 1) && (pillar.FloorNumber == 2))
                    {
                        // ２階の情報あり
                        currentPillarSummaryInfo.UpperNValueListX = new List<(string NValueCalcName, double? NValue)?>();
                        // A later floor 2 match replaces the upper lists rather than appending to
                        // them. Only the base X and Y data are copied, not the U, D or axis
                        // entries.
                        currentPillarSummaryInfo.UpperNValueListX.Add((pillar.NValueInfo.NValueData_X.NValueCalc, pillar.NValueInfo.NValueData_X.NValue));
                        currentPillarSummaryInfo.UpperNValueListY = new List<(string NValueCalcName, double? NValue)?>();
                        currentPillarSummaryInfo.UpperNValueListY.Add((pillar.NValueInfo.NValueData_Y.NValueCalc, pillar.NValueInfo.NValueData_Y.NValue));
                    }
                    // A merged pillar adds no new summary to the result.
                    continue;
                }
                else
                {
                    currentPillarInfo = pillar;                                 // 次回比較用の重複確認
                    if (floorNumber == 1)
                    {
                        // １階の場合
                        pillarNumber++;                                         // 柱№
                    }
                    else 
                    {
                        // ２階の場合
                        // 同じ位置の１階の柱情報を抽出（柱№取得用）
                        var pillar1F = pillarSummaryInfoList1F?.Find(pillar1F => pillar1F.Position == pillar.Position);
                        // When no floor 1 summary shares this position, pillarNumber keeps its
                        // value from the previous iteration, which is 0 before any match.
                        if (!(pillar1F is null))
                        {
                            // 同じ位置の柱番号取得
                            pillarNumber = pillar1F.PillarNumber;
                        }
                    }
                    currentPillarSummaryInfo = new PillarSummaryInfo();
                    currentPillarSummaryInfo.Position = pillar.Position;        // 柱位置
                    currentPillarSummaryInfo.PillarNumber = pillarNumber;       // 柱№
                    currentPillarSummaryInfo.ThroughFlg |= (pillar.ThroughLv!=0);     // 貫通

                    // Ｘ方向Ｎ値情報
                    currentPillarSummaryInfo.NValueListX = new List<(string NValueCalcName, double? NValue)?>();
                    currentPillarSummaryInfo.NValueListX.Add((pillar.NValueInfo.NValueData_X.NValueCalc, pillar.NValueInfo.NValueData_X.NValue));

                    // （ｕＸ）小梁
                    if (pillar.NValueInfo.NValueData_U.Difference != null)
                    {
                        // 柱芯位置の同じ軸組情報でＮ値が既存のものは登録しない
                        bool duplicate = false;
                        // Only the X entry is in the list at this point, so this compares the U
                        // calculation name with the X calculation name.
                        foreach (var nv in currentPillarSummaryInfo.NValueListX)
                        {
                            if (nv!.Value.NValueCalcName == pillar.NValueInfo.NValueData_U.NValueCalc)
                            {
                                // 重複あり
                                duplicate = true;
                                break;
                            }
                        }
                        if (!duplicate)
                        {
                            // 重複なし
                            currentPillarSummaryInfo.NValueListX.Add((pillar.NValueInfo.NValueData_U.NValueCalc, pillar.NValueInfo.NValueData_U.NValue));
                        }
                    }

                    if (pillar.NValueInfo.NValueData_X_Axis.Difference != null)
                    {
                        // （往復補正） 
                        var streetNameX = Common.Position2StreetName(PrintingInterface, pillar.NValueInfo.ConnectPoint_Axis!.Value.X,0);
                        var streetNameY = Common.Position2StreetName(PrintingInterface, pillar.NValueInfo.ConnectPoint_Axis!.Value.Y,1);
                        // Axis entries are added without a name check. Their name is prefixed with
                        // the street names of the connect point; if the two calls return A and 3,
                        // the name becomes "[A3]" followed by the calculation name.
                        currentPillarSummaryInfo.NValueListX.Add(("[" + streetNameX + streetNameY + "]" + pillar.NValueInfo.NValueData_X_Axis.NValueCalc, pillar.NValueInfo.NValueData_X_Axis.NValue));
                    }

                    // Ｙ方向
                    currentPillarSummaryInfo.NValueListY = new List<(string NValueCalcName, double? NValue)?>();
                    currentPillarSummaryInfo.NValueListY.Add((pillar.NValueInfo.NValueData_Y.NValueCalc, pillar.NValueInfo.NValueData_Y.NValue));

                    // （ｄＹ）胴差

                    if (pillar.NValueInfo.NValueData_D.Difference != null)
                    {
                        // 柱芯位置の同じ軸組情報でＮ値が既存のものは登録しない
                        bool duplicate = false;
                        foreach (var nv in currentPillarSummaryInfo.NValueListY)
                        {
                            // As with U above, the D entry is compared only with the Y entry added
                            // just before.
                            if (nv!.Value.NValueCalcName == pillar.NValueInfo.NValueData_D.NValueCalc)
                            {
                                // 重複あり
                                duplicate = true;
                                break;
                            }
                        }
                        if (!duplicate)
                        {
                            // 重複なし
                            currentPillarSummaryInfo.NValueListY.Add((pillar.NValueInfo.NValueData_D.NValueCalc, pillar.NValueInfo.NValueData_D.NValue));
                        }
                    }

                    if (pillar.NValueInfo.NValueData_Y_Axis.Difference != null)
                    {
                        // （往復補正） 
                        var streetNameX = Common.Position2StreetName(PrintingInterface, pillar.NValueInfo.ConnectPoint_Axis!.Value.X,0);
                        var streetNameY = Common.Position2StreetName(PrintingInterface, pillar.NValueInfo.ConnectPoint_Axis!.Value.Y,1);
                        currentPillarSummaryInfo.NValueListY.Add(("[" + streetNameX + streetNameY + "]" + pillar.NValueInfo.NValueData_Y_Axis.NValueCalc, pillar.NValueInfo.NValueData_Y_Axis.NValue));
                    }
                    // 柱サマリー情報追加
                    pillarSummaryInfoList.Add(currentPillarSummaryInfo);
                }
            }

            // The summaries come back in sort order, one for each run of equal consecutive
            // pillars.
            return pillarSummaryInfoList;
        }

        /// <summary>
        /// Maps a value to the first band whose inclusive upper bound it does not exceed. For
        /// example, 1.5 is above 1.4 but at most 1.6, so it gives ほ, and exactly 1.4 gives に. The
        /// method reads no instance state.
        /// </summary>
        private string GetNValueMark(double nValue)
        {
            // Ｎ値記号
            string nValueMark = "";

            if (nValue < 0)
            {
                // 検討不可
                nValueMark = "";
            }

            // Every value at or below 0, including the double.MinValue sentinel from NValueMark,
            // ends up as い.
            if (nValue <= 0)
            {
                nValueMark = "い";
            }
            else if (nValue <= 0.65)
            {
                nValueMark = "ろ";
            }
            else if (nValue <= 1)
            {
                nValueMark = "は";
            }
            else if (nValue <= 1.4)
            {
                nValueMark = "に";
            }
            else if (nValue <= 1.6)
            {
                nValueMark = "ほ";
            }
            else if (nValue <= 1.8)
            {
                nValueMark = "へ";
            }
            else if (nValue <= 2.8)
            {
                nValueMark = "と";
            }
            else if (nValue <= 3.7)
            {
                nValueMark = "ち";
            }
            else if (nValue <= 4.7)
            {
                nValueMark = "り";
            }
            else if (nValue <= 5.6)
            {
                nValueMark = "ぬ";
            }
            else
            {
                // Values above 5.6 fall outside every band.
                nValueMark = "－";
            }
            return nValueMark;
        }
    }
}
