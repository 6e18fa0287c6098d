/*
 * Turns the pillar summaries of one floor into rows of the N-value calculation table.
 * MakePrintingData takes the summaries from PillarSummaryInfo.SetPillarSummaryInfo and finds the
 * floor 1 and floor 2 pillars at each summary's position. It drops summaries with no pillar on the
 * floor being printed and fills in street-name positions, corner marks, floor heights and the
 * summary itself.
 */
using System.Collections.Generic;

namespace WallamountCalc.Printing.WallamountNValTable
{
    public class PrintingMain<T>
    {
        /// <summary>
        /// Supplies both the pillar lists searched below and the street-name lookup.
        /// </summary>
        private PrintingInterface<T> PrintingInterface { get; }

        public PrintingMain(PrintingInterface<T> printingInterface)
        {
            this.PrintingInterface = printingInterface;
        }

        /// <summary>
        /// 柱耐力算定Ｎ値計算表印刷計算
        /// </summary>
        /// <param name="wallamount">平面データ</param>
        /// <param name="floorNumber">階数</param>
        /// <returns>柱耐力算定Ｎ値計算表印刷情報</returns>
        public List<PrintingData> PrintingCalculation(DtCalcWallamount wallamount, int floorNumber)
        {
            // 印刷情報取得
            return MakePrintingData(wallamount, floorNumber);
        }

        /// <summary>
        /// 柱耐力算定Ｎ値計算表印刷情報の作成
        /// </summary>
        /// <param name="wallamount">平面データ</param>
        /// <param name="floorNumber">階数</param>
        /// <returns>柱耐力算定Ｎ値計算表印刷情報のリスト</returns>
        protected List<PrintingData> MakePrintingData(DtCalcWallamount wallamount, int floorNumber)
        {
            List<PrintingData> PrintingDataList = new List<PrintingData>();

            // 柱Ｎ値情報取得
            var pillarSummaryInfoList = PillarSummaryInfo.SetPillarSummaryInfo(PrintingInterface, floorNumber);
            foreach (var pillarSummaryInfo in pillarSummaryInfoList)
            {
                // On floor 2 the floor 1 lookup is skipped. The floor 2 lookup gives null when
                // Pillar_2F itself is null.
                var pillar1F = (floorNumber == 2) ? null : PrintingInterface.Wallamount.Pillar.Pillar_1F.Find(pillar => pillar.Position == pillarSummaryInfo.Position);
                var pillar2F = PrintingInterface.Wallamount.Pillar.Pillar_2F?.Find(pillar => pillar.Position == pillarSummaryInfo.Position);
                // Floor 1 summaries also come from floor 2 pillars, so a position that has only a
                // floor 2 pillar is skipped here. This also guarantees that pillar1F is not null
                // for the floor 1 code below.
                if (floorNumber == 1 && pillar1F == null)
                {
                    // 一階検討だが、一階の柱情報がない場合
                    continue;
                }
                if (floorNumber == 2 && pillar2F == null)
                {
                    // ニ階検討だが、二階の柱情報がない場合
                    continue;
                }
                PrintingData? printingData = new PrintingData();
                printingData.FloorNumber = floorNumber;
                printingData.PillarNumber = pillarSummaryInfo.PillarNumber;
                printingData.PillarPositionX = Common.Position2StreetName(PrintingInterface, pillarSummaryInfo.Position.X,0);
                printingData.PillarPositionY = Common.Position2StreetName(PrintingInterface, pillarSummaryInfo.Position.Y,1);
                // CornerPillar1 is 〇 when a pillar at Location 1 has CornerPillar set, with floor
                // 1 checked first, × when such a pillar lacks it, and － otherwise. CornerPillar2
                // is judged only for a floor 1 pillar at Location 2.
                if (pillar1F?.NValueInfo.Location == 1 || pillar2F?.NValueInfo.Location == 1)
                {
                    // 隅柱位置
                    if (pillar1F?.NValueInfo.Location == 1 && pillar1F.NValueInfo.CornerPillar)
                    {
                        printingData.CornerPillar1 = "\u3007";  //"〇";
                    }
                    else if (pillar2F?.NValueInfo.Location == 1 && pillar2F.NValueInfo.CornerPillar)
                    {
                        printingData.CornerPillar1 = "\u3007";  //"〇";
                    }
                    else
                    {
                        printingData.CornerPillar1 = "×";
                    }
                }
                else
                {
                    // 該当なし
                    printingData.CornerPillar1 = "－";
                }

                // 出隅を検討
                if (floorNumber == 1 && pillar1F!.NValueInfo.Location == 2)
                {
                    // 出隅位置
                    printingData.CornerPillar2 = (pillar1F.NValueInfo.CornerPillar) ? "\u3007" /*"〇"*/ : "×";
                }
                else
                {
                    // 該当なし
                    printingData.CornerPillar2 = "－";
                }

                    // 階高
                    if (floorNumber == 1)
                {
                    // 一階の時のみ計算
                    printingData.FloorHeigth_1F = string.Format("{0:0.000}", pillar1F!.NValueInfo.FloorHeigth_1F / 1000.0);
                }
                else
                {
                    // On floor 1 the height is FloorHeigth_1F divided by 1000 with three decimals,
                    // so 2900 prints as 2.900.
                    printingData.FloorHeigth_1F = "－";
                }
                // The floor 2 height is printed on either floor whenever a floor 2 pillar shares
                // the position.
                if (pillar2F != null)
                {
                    // 二階がある場合のみ計算
                    printingData.FloorHeigth_2F = string.Format("{0:0.000}", pillar2F.NValueInfo.FloorHeigth_2F / 1000.0);
                }
                else
                {
                    printingData.FloorHeigth_2F = "－";
                }

                // The summary carries the N-value lists and the mark for the row.
                printingData.PillarSummaryInfo = pillarSummaryInfo;

                PrintingDataList.Add(printingData);
            }
            // Rows follow the order of the summaries, minus the skipped positions.
            return PrintingDataList;
        }
    }
}
