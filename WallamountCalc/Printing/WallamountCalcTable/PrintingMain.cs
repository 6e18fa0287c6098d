/*
 * Turns one wall-amount calculation into printable per-floor, per-direction check-table rows, each
 * split into three zones: two quarter bands and a centre band. MakePrintingData first gets
 * floor-area figures from the WallamountFloorArea.PrintingMain with the same interface. It then
 * builds one PrintingData per direction and floor, and MakeZone fills each row's zone labels,
 * grid-line labels, wall rows and seismic figures. SetWindPressureInfo adds the projected-area
 * figures to each row. SemiBaringWallScatter runs last, over the whole list, so every zone lists
 * the same half-wall types. Wall lists come from PrintingInterface.Wallamount, while grid
 * coordinates and calculated results come from the DtCalcWallamount argument.
 */
using CG;
using jalronix;
using System;
using System.Collections.Generic;
using System.Linq;
using WallamountCalc.Printing.WallamountFloorArea;

namespace WallamountCalc.Printing.WallamountCalcTable
{
    /// <summary>
    /// 帳票クラスのメインクラス。
    /// </summary>
    /// <typeparam name="T">MainViewModelの型</typeparam>
    public class PrintingMain<T>
    {
        /// <summary>
        /// Shared source of wall lists, base input flags and grid-label conversion; it is also
        /// passed on unchanged to the floor-area PrintingMain.
        /// </summary>
        private PrintingInterface<T> PrintingInterface { get; }

        public PrintingMain(PrintingInterface<T> printingInterface)
        {
            PrintingInterface = printingInterface;
        }

        /// <summary>
        /// Public entry point that only delegates to MakePrintingData, so the returned list follows
        /// the ordering rules set there.
        /// </summary>
        public List<PrintingData> PrintingCalculation(DtCalcWallamount wallamount)
        {
            return MakePrintingData(wallamount);
        }

        /// <summary>
        /// Any floor number other than 1 reads the 2F data sets throughout this class, so only
        /// floors 1 and 2 get distinct content.
        /// </summary>
        protected List<PrintingData> MakePrintingData(DtCalcWallamount wallamount)
        {
            var list = new List<PrintingData>();
            // Floor-area results are computed once here and the same object is passed to every
            // MakeZone call, which selects the matching floor and direction inside it.
            var floorMain = new WallamountFloorArea.PrintingMain<T>(PrintingInterface);
            var floorData = floorMain.PrintingCalculation(wallamount);

            // Direction 0 is filled first and floors run from FloorTotal down to 1. With
            // FloorTotal 2 the order is F2/d0, F1/d0, F2/d1, F1/d1, and with FloorTotal 0 or less
            // the list is empty. The half-wall scatter runs only after both loops, because it
            // compares zones across all rows.
            for (var j = 0; j < 2; j++)
            {
                // The `is > 0` pattern stops the loop at floor 1, so no row is made for floor 0.
                for (var i = PrintingInterface.Wallamount.FloorTotal; i is > 0; i--)
                {
                    var data = new PrintingData
                    {
                        FloorNumber = i,
                        Direction = j
                    };
                    //帳票ビューモデルのデータ生成
                    MakeZone(data, wallamount, floorData);
                    // Wind data depends only on floor and direction, so it is set on the row after
                    // its zones are built.
                    SetWindPressureInfo(data, wallamount);
                    list.Add(data);
                }
            }

            // 階、方向のデータを元に半壁を散らす
            SemiBaringWallScatter(list);

            return list;
        }

        /// <summary>
        /// Runs two passes over zone indexes 0 to 2: the first sets labels and grid-line names, the
        /// second builds each zone's wall rows. Seismic values are set at the end. It assumes
        /// data.Zone already holds at least three entries.
        /// </summary>
        private void MakeZone(PrintingData data, DtCalcWallamount wallamount, WallamountFloorArea.PrintingData floorAreaPrintingData)
        {
            // Zone 0 and zone 2 are the quarter bands and zone 1 is the centre. Direction 0 labels
            // them north/centre/south and direction 1 labels them west/centre/east, with ZoneType
            // set to 1, 2 and 3.
            for (var i = 0; i < 3; i++)
            {
                // fromTo 0 gives the start grid line of the zone and fromTo 1 the end, both
                // resolved by GetStreetName from the quarter-floor coordinates.
                if (data.Direction == 0)
                {
                    switch (i)
                    {
                        case 0:
                            data.Zone[i].ZoneType = 1;
                            data.Zone[i].ZoneName = "北側\n1/4";
                            break;
                        case 1:
                            data.Zone[i].ZoneType = 2;
                            data.Zone[i].ZoneName = "中央";
                            break;
                        case 2:
                            data.Zone[i].ZoneType = 3;
                            data.Zone[i].ZoneName = "南側\n1/4";
                            break;
                    }
                }
                else
                {
                    switch (i)
                    {
                        case 0:
                            data.Zone[i].ZoneType = 1;
                            data.Zone[i].ZoneName = "西側\n1/4";
                            break;
                        case 1:
                            data.Zone[i].ZoneType = 2;
                            data.Zone[i].ZoneName = "中央";
                            break;
                        case 2:
                            data.Zone[i].ZoneType = 3;
                            data.Zone[i].ZoneName = "東側\n1/4";
                            break;
                    }
                }

                // 通り芯（開始）ラベル
                data.Zone[i].StreetFrom = GetStreetName(wallamount, data.FloorNumber, data.Direction, i, 0);

                // 通り芯（終了）ラベル
                data.Zone[i].StreetTo = GetStreetName(wallamount, data.FloorNumber, data.Direction, i, 1);
            }

            // Picks the wall source for each zone. Quarter zones take a tuple member matching
            // their band (Item4/Item2 for direction 0, Item1/Item3 for direction 1). The centre
            // takes distinct walls of the direction that are not quarter walls.
            for (var i = 0; i < 3; i++)
            {
                List<DtBearingWall.BearingWallInfo>? wallList = null;
                if (data.Direction == 0)
                {
                    switch (i)
                    {
                        // On floor 1 the quarter list is joined with the single-story quarter list
                        // of the same band, so both kinds of wall appear in one zone; ToList makes
                        // a new list for indexing.
                        case 0 when data.FloorNumber == 1:
                            wallList = PrintingInterface.Wallamount.Bearingwall.QuarterBearingWall_1F.Item4.Concat(PrintingInterface.Wallamount.Bearingwall.QuarterBearingWall_1F_SingleStory.Item4).ToList();
                            break;
                        case 0:
                            wallList = PrintingInterface.Wallamount.Bearingwall.QuarterBearingWall_2F.Item4;
                            break;
                        case 1:
                            // The centre zone filters by WallDirection equal to the row's
                            // direction and drops quarter walls, so walls already shown in a
                            // quarter band are not listed again here.
                            wallList = (data.FloorNumber == 1
                                    ? PrintingInterface.Wallamount.Bearingwall.BearingWallList_1F
                                    : PrintingInterface.Wallamount.Bearingwall.BearingWallList_2F)
                                .DistinctList
                                .FindAll(wall => wall.WallDirection == 0 && !wall.IsQuarterBearingWall);
                            break;
                        case 2 when data.FloorNumber == 1:
                            wallList = PrintingInterface.Wallamount.Bearingwall.QuarterBearingWall_1F.Item2.Concat(PrintingInterface.Wallamount.Bearingwall.QuarterBearingWall_1F_SingleStory.Item2).ToList();
                            break;
                        case 2:
                            wallList = PrintingInterface.Wallamount.Bearingwall.QuarterBearingWall_2F.Item2;
                            break;
                    }
                }
                else
                {
                    switch (i)
                    {
                        case 0 when data.FloorNumber == 1:
                            wallList = PrintingInterface.Wallamount.Bearingwall.QuarterBearingWall_1F.Item1.Concat(PrintingInterface.Wallamount.Bearingwall.QuarterBearingWall_1F_SingleStory.Item1).ToList();
                            break;
                        case 0:
                            wallList = PrintingInterface.Wallamount.Bearingwall.QuarterBearingWall_2F.Item1;
                            break;
                        case 1:
                            wallList = (data.FloorNumber == 1
                                    ? PrintingInterface.Wallamount.Bearingwall.BearingWallList_1F
                                    : PrintingInterface.Wallamount.Bearingwall.BearingWallList_2F)
                                .DistinctList
                                .FindAll(wall => wall.WallDirection == 1 && !wall.IsQuarterBearingWall);
                            break;
                        case 2 when data.FloorNumber == 1:
                            wallList = PrintingInterface.Wallamount.Bearingwall.QuarterBearingWall_1F.Item3.Concat(PrintingInterface.Wallamount.Bearingwall.QuarterBearingWall_1F_SingleStory.Item3).ToList();
                            break;
                        case 2:
                            wallList = PrintingInterface.Wallamount.Bearingwall.QuarterBearingWall_2F.Item3;
                            break;
                    }
                }

                // A null source leaves the zone's row array untouched; an empty list still
                // produces three blank rows.
                if (wallList != null)
                {
                    //各ゾーンの既存耐従計算表データ生成
                    data.Zone[i].ExistingWallamountCaluc = new PrintingData.ZoneInfo.ExistingWallamountCalucInfo[wallList.Count < 3 ? 3 : wallList.Count];
                    
                    // The array has at least three slots. For example, one wall gives a length of
                    // 3, with slots 1 and 2 as blank default rows, and five walls give five slots.
                    for (var j = 0; j < data.Zone[i].ExistingWallamountCaluc.Length; j++)
                    {
                        var calcData = new PrintingData.ZoneInfo.ExistingWallamountCalucInfo();
                        // Slots past the wall count keep the empty default object, so printed
                        // tables keep a fixed minimum height.
                        if (j < wallList.Count)
                        {
                            var w = wallList[j];
                            // Collects the base-list entries on exactly the same line as the wall;
                            // their WallType values later add bracing text to the row.
                            var list = (data.FloorNumber == 1 ? PrintingInterface.Wallamount.Bearingwall.BearingWallList_1F : PrintingInterface.Wallamount.Bearingwall.BearingWallList_2F).BaseList.FindAll(baseList => baseList.LineCoordinate == w.LineCoordinate);
                            //半壁フラグ
                            calcData.SemiBaringWallFlg = w.WallType == 10 ? 1 : 0;
                            
                            // Start and end coordinates feed the grid-label name below; they are
                            // replaced when the wall has a BaseWall.
                            var sPos = w.LineCoordinate.Item1.X;
                            var sPos2 = w.LineCoordinate.Item1.Y;
                            var ePos = w.LineCoordinate.Item2.X;
                            var ePos2 = w.LineCoordinate.Item2.Y;

                            // With a BaseWall, both the coordinates and the matching base-list
                            // search switch to that base wall's line, so labels and bracing
                            // lookups follow it instead of the wall itself.
                            if (w.BaseWall != null)
                            { 
                                //方向データが下地壁を持っていたら切り替える 
                                sPos = w.BaseWall.LineCoordinate.Item1.X;
                                sPos2 = w.BaseWall.LineCoordinate.Item1.Y;
                                ePos = w.BaseWall.LineCoordinate.Item2.X;
                                ePos2 = w.BaseWall.LineCoordinate.Item2.Y;
                                //検索結果を下地壁に切り替える
                                list = (data.FloorNumber == 1 ? PrintingInterface.Wallamount.Bearingwall.BearingWallList_1F : PrintingInterface.Wallamount.Bearingwall.BearingWallList_2F).BaseList.FindAll(baseList => baseList.LineCoordinate == w.BaseWall.LineCoordinate);
                            }

                            // Builds the label as start-X label, start-Y label, a colon, end-X
                            // label and end-Y label. X is converted with direction 1 and Y with
                            // direction 0, matching how GetStreetName maps axes.
                            var wallName = Pos2StreetName(sPos, 1);
                            wallName += Pos2StreetName(sPos2, 0);
                            wallName += ":";
                            wallName += Pos2StreetName(ePos, 1);
                            wallName += Pos2StreetName(ePos2, 0);

                            //壁種名称
                            //仕様種別が「有」の場合、品番名を用いる
                            if (PrintingInterface.Wallamount.WallamountBaseInput.MaterialNameUsing)
                            {
                                // SemiBaringWallFlg is 1 exactly when WallType is 10, so this test
                                // holds only for WallType 1 or 10. Those walls show their
                                // MaterialName, and any other type gets an empty name before
                                // bracing text is added.
                                if (calcData.SemiBaringWallFlg == 0 && w.WallType == 1 ||
                                    calcData.SemiBaringWallFlg == 1 && w.WallType == 10)
                                {
                                    wallName = w.MaterialName;
                                }
                                else
                                {
                                    //筋違等の場合は名称はなし
                                    wallName = "";
                                }
                            }
                            calcData.BaringWallType = wallName;


                            //区切り文字
                            var wallName2 = "";


                            // Same WallType 1 or 10 test. Without material names the face-material
                            // word is appended after the grid label, and the full-width space
                            // separator is set only in this case.
                            if (calcData.SemiBaringWallFlg == 0 && w.WallType == 1 ||
                                calcData.SemiBaringWallFlg == 1 && w.WallType == 10)
                            {
                                calcData.BaringWallType += PrintingInterface.Wallamount.WallamountBaseInput
                                    .MaterialNameUsing
                                    ? ""
                                    : "面材";
                                // Other wall types keep an empty separator, so bracing text
                                // follows the current name directly; with material names on, that
                                // name is empty.
                                wallName2 = "　";
                            }

                            //半壁用の処理はスルーする
                            if (calcData.SemiBaringWallFlg == 0)
                            {
                                // Type-2 entries on the same line take priority. With material
                                // names the first type-2 MaterialName is appended, otherwise the
                                // single-bracing text. For example, with material names off and
                                // WallType 1 the result is label + 面材 + full-width space +
                                // 筋違(ｼﾝｸﾞﾙ).
                                if (list.Any(wall => wall.WallType == 2))
                                {
                                    if (PrintingInterface.Wallamount.WallamountBaseInput.MaterialNameUsing)
                                    {
                                        calcData.BaringWallType += wallName2 + list.Find(wall =>
                                                wall.WallType == 2)
                                            ?.MaterialName;
                                    }
                                    else
                                    {
                                        calcData.BaringWallType += wallName2 + "筋違(ｼﾝｸﾞﾙ)";
                                    }
                                }
                            }

                            // Type-3 text is added only when no type-2 entry exists, so a row
                            // never carries both bracing texts.
                            if (calcData.SemiBaringWallFlg == 0 && !list.Any(wall => wall.WallType == 2))
                            {
                                if (list.Any(wall => wall.WallType == 3))
                                {
                                    if (PrintingInterface.Wallamount.WallamountBaseInput.MaterialNameUsing)
                                    {
                                        calcData.BaringWallType += wallName2 + list.Find(wall =>
                                            wall.WallType == 3)?.MaterialName;
                                    }
                                    else
                                    {
                                        calcData.BaringWallType += wallName2 + "筋違(ﾀﾞﾌﾞﾙ)";
                                    }
                                }
                            }

                            //壁倍率
                            calcData.WallMagnification = w.Magnification;
                            //壁倍率の低減
                            calcData.WallMultiplierReductionFlg =
                                data.FloorNumber == 1
                                    ? w.AlpNZXWallMultiplierReductionFlg_1F
                                    : w.AlpNZXWallMultiplierReductionFlg_2F;
                            //壁倍率の減少有無
                            calcData.WallMagnificationDecrement = w.ReduceMagnification;
                            //壁の長さ
                            calcData.RealLength = (w.WallLength * 0.1);
                            //壁の方向
                            calcData.WallDirection = w.BaseWall == null ? w.WallDirection : w.BaseWall.WallDirection;

                            //下地情報のありなしで変わる
                            if (w.BaseWall != null)
                            {
                                //方向成分の二乗で壁の長さを求める
                                var pos = new V2D();
                                // These hold the G2.ppvd outputs used in the length formula below.
                                var result = 0.0;
                                // Replaces the 0.1-scaled WallLength set above. The new RealLength
                                // is the square of the pos component on the row's axis (X for
                                // direction 0, Y for direction 1), times result, times 0.1. For
                                // example, a component of 0.6 and result 5000 give 0.36 × 5000 ×
                                // 0.1 = 180.
                                G2.ppvd(w.BaseWall.LineCoordinate.Item1, w.BaseWall.LineCoordinate.Item2,
                                    out pos, out result);
                                calcData.RealLength = (Math.Pow(data.Direction == 0 ? pos.X : pos.Y, 2) * result * 0.1);

                                //稜線角度求める
                                var deg =
                                    G2.rad2deg(G2.radFromX(w.BaseWall.LineCoordinate.Item1,
                                        w.BaseWall.LineCoordinate.Item2));
                                // Angles above 180 are folded to 360 minus the angle, so 270
                                // becomes 90 and 200 becomes 160. Rounding goes away from zero, so
                                // 44.5 becomes 45.
                                calcData.Deg = (int)Math.Round(deg > 180 ? 360 - deg : deg, MidpointRounding.AwayFromZero);
                            }
                        }

                        // Every slot is filled, real or blank, so later loops can read each
                        // element without null checks.
                        data.Zone[i].ExistingWallamountCaluc[j] = calcData;
                    }
                    
                    //耐力壁に材料を使う場合は材料をなるべく省くように同じ物は抜ける
                    //値の範囲があるから一致のみ
                    if (PrintingInterface.Wallamount.WallamountBaseInput.MaterialNameUsing)
                    {
                        // Rows whose type text matches, whose magnifications differ by less than
                        // 0.1 (a null magnification counts as 0) and whose decrement flag matches
                        // are merged into the first such row. The first row's RealLength grows by
                        // the later row's length. Blank padding rows have equal defaults, so they
                        // merge into one.
                        var materialExists = new List<PrintingData.ZoneInfo.ExistingWallamountCalucInfo>();

                        // Order of first appearance is kept, so the merged list follows the
                        // original wall order.
                        foreach (var m in data.Zone[i].ExistingWallamountCaluc)
                        {
                            var find = false;
                            foreach (var m2 in materialExists)
                            {
                                // The magnification test uses a 0.1 tolerance. For example, 2.5
                                // and 2.55 merge, while 2.5 and 2.6 do not, because the difference
                                // of 0.1 is not below 0.1.
                                if (m2.BaringWallType == m.BaringWallType &&
                                    Math.Abs((m2.WallMagnification ?? 0) - (m.WallMagnification ?? 0)) < 0.1 &&
                                    m2.WallMagnificationDecrement == m.WallMagnificationDecrement)
                                {
                                    // This changes the kept row object in place, which is also the
                                    // object still held in the old array.
                                    m2.RealLength += m.RealLength;
                                    find = true;
                                    break;
                                }
                            }

                            // A row with no match starts a new group and becomes the target for
                            // later matches.
                            if (!find)
                            {
                                materialExists.Add(m);
                            }
                        }

                        //新しく欠番チェック用のを付け替える
                        data.Zone[i].ExistingWallamountCaluc = new PrintingData.ZoneInfo.ExistingWallamountCalucInfo[materialExists.Count < 3 ? 3 : materialExists.Count];
                        // The merged list is copied into a new array with at least three slots,
                        // and missing slots are filled with new blank rows, as in the first build.
                        for (var j = 0; j < data.Zone[i].ExistingWallamountCaluc.Length; j++)
                        {
                            if (j < materialExists.Count)
                            {
                                data.Zone[i].ExistingWallamountCaluc[j] = materialExists[j];
                            }
                            else
                            {
                                data.Zone[i].ExistingWallamountCaluc[j] = new PrintingData.ZoneInfo.ExistingWallamountCalucInfo();
                            }
                        }
                    }
                }
            }
            

            //地震力
            SetZoneSeismicForceInfo(data, wallamount, floorAreaPrintingData);
        }

        /// <summary>
        /// Runs only when material names are on and at least one row in any zone is a half-wall. It
        /// gathers each distinct half-wall pair of type text and magnification across all rows. It
        /// then appends a zero-length half-wall row to every zone that has no row with that type
        /// text and magnification. Appended rows make the array longer than the three-slot minimum.
        /// </summary>
        private void SemiBaringWallScatter(List<PrintingData> datas)
        {
            //半壁があるか調べる
            if (datas.Any(dat => dat.Zone.Any(wall => wall.ExistingWallamountCaluc
                    .Any(calc => calc.SemiBaringWallFlg == 1)) &&
                PrintingInterface.Wallamount.WallamountBaseInput.MaterialNameUsing))
            {
                //重複させないように一旦リストに突っ込んでおく
                var list = new List<(string, double)>();
                // Pairs are kept unique with the same 0.1 tolerance used in MakeZone's merge. A
                // null magnification is stored as 0, and the first-seen value stands for the
                // group.
                foreach (var datum in datas)
                {
                    foreach (var zone in datum.Zone)
                    {
                        foreach (var m in zone.ExistingWallamountCaluc.Where(wall => wall.SemiBaringWallFlg == 1)
                            .Select(wall => new
                            {
                                name = wall.BaringWallType,
                                magnification = wall.WallMagnification
                            }).ToList())
                        {
                            // A null difference (either magnification null) is treated as 0 and so
                            // counts as a match.
                            var find = false;
                            foreach (var (item1, item2) in list)
                            {
                                if (item1 == m.name && Math.Abs((item2 - m.magnification) ?? 0) < 0.1)
                                {
                                    find = true;
                                    break;
                                }
                            }

                            if (!find)
                            {
                                list.Add((m.name, m.magnification ?? 0));
                            }
                        }
                    }
                }

                // The presence test below compares the stored magnification by plain equality, not
                // by tolerance.
                foreach (var semi in list)
                {
                    foreach (var datum in datas)
                    {
                        foreach (var zone in datum.Zone)
                        {
                            // Appended rows use fixed defaults: flag 1, no reduction or decrement,
                            // length 0 and direction 0. Only the type text and magnification come
                            // from the gathered pair.
                            if (!zone.ExistingWallamountCaluc.Any(wall =>
                                wall.BaringWallType == semi.Item1 && wall.WallMagnification == semi.Item2))
                            {
                                //半壁が無かったら足す必要がある
                                zone.ExistingWallamountCaluc = zone.ExistingWallamountCaluc.Append(
                                    new PrintingData.ZoneInfo.ExistingWallamountCalucInfo()
                                    {
                                        SemiBaringWallFlg = 1,
                                        BaringWallType = semi.Item1,
                                        WallMagnification = semi.Item2,
                                        WallMultiplierReductionFlg = false,
                                        WallMagnificationDecrement = false,
                                        RealLength = 0,
                                        WallDirection = 0
                                    }).ToArray();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the grid label at one end of a zone. For direction 0 the zone runs from the
        /// larger Y value to the smaller, using Y extremes over all points of the chosen coordinate
        /// lists. For direction 1 it runs from the smaller X value to the larger. Any zone index
        /// other than 0 or 1 takes the default branch, that is, the zone-2 band.
        /// </summary>
        private string GetStreetName(DtCalcWallamount wallamount, int floor, int direction, int zone, int fromTo)
        {
            // The `??` binds to the 2F value only, so a null 2F set is replaced by four empty
            // lists while floor 1 is used as it is.
            var floorData = floor == 1
                ? wallamount.QuarterBalance.QuarterFloorCoordinate_1F
                : wallamount.QuarterBalance.QuarterFloorCoordinate_2F ?? (new List<XV2D>(), new List<XV2D>(), new List<XV2D>(), new List<XV2D>());
            // The centre zone spans from the inner edge of one quarter band to the inner edge of
            // the other. For direction 0 that is the lowest Y of Item4 to the highest Y of Item2,
            // and for direction 1 the highest X of Item1 to the lowest X of Item3.
            if (direction == 0)
            {
                switch (zone)
                {
                    case 0:
                        if (fromTo == 0)
                        {
                            return Pos2StreetName(floorData.Item4.Max(poss => poss.Max(pos => pos.Y)), direction);
                        }
                        else
                        {
                            return Pos2StreetName(floorData.Item4.Min(poss => poss.Min(pos => pos.Y)), direction);
                        }

                    case 1:
                        if (fromTo == 0)
                        {
                            return Pos2StreetName(floorData.Item4.Min(poss => poss.Min(pos => pos.Y)), direction);
                        }
                        else
                        {
                            return Pos2StreetName(floorData.Item2.Max(poss => poss.Max(pos => pos.Y)), direction);
                        }

                    default:
                        if (fromTo == 0)
                        {
                            return Pos2StreetName(floorData.Item2.Max(poss => poss.Max(pos => pos.Y)), direction);
                        }
                        else
                        {
                            return Pos2StreetName(floorData.Item2.Min(poss => poss.Min(pos => pos.Y)), direction);
                        }
                }
            }
            else
            {
                switch (zone)
                {
                    case 0:
                        if (fromTo == 0)
                        {
                            return Pos2StreetName(floorData.Item1.Min(poss => poss.Min(pos => pos.X)), direction);
                        }
                        else
                        {
                            return Pos2StreetName(floorData.Item1.Max(poss => poss.Max(pos => pos.X)), direction);
                        }

                    case 1:
                        if (fromTo == 0)
                        {
                            return Pos2StreetName(floorData.Item1.Max(poss => poss.Max(pos => pos.X)), direction);
                        }
                        else
                        {
                            return Pos2StreetName(floorData.Item3.Min(poss => poss.Min(pos => pos.X)), direction);
                        }

                    default:
                        if (fromTo == 0)
                        {
                            return Pos2StreetName(floorData.Item3.Min(poss => poss.Min(pos => pos.X)), direction);
                        }
                        else
                        {
                            return Pos2StreetName(floorData.Item3.Max(poss => poss.Max(pos => pos.X)), direction);
                        }
                }
            }
        }

        /// <summary>
        /// 位置を通り芯名に変換
        /// </summary>
        /// <param name="pos">位置</param>
        /// <param name="direction">方向</param>
        /// <returns>変換後の文字列</returns>
        internal string Pos2StreetName(double pos, int direction)
        {
            // The trailing true is passed to the shared converter unchanged, so every label in
            // this class is made with the same setting.
            return Common.Position2StreetName(PrintingInterface, pos, direction, true);
        }

        //ゾーンの地震力情報をを求める
        private void SetZoneSeismicForceInfo(PrintingData data, DtCalcWallamount calcWallamount, WallamountFloorArea.PrintingData floorAreaPrintingData)
        {
            // Selects the floor-area, quarter-balance and calculation sets for the row's floor and
            // direction. Zone floor areas come from quarterCalcInfo entries 0 to 2. Quarter zones
            // 0 and 2 use balance indexes 0 and 1, while the centre takes the floor's required
            // seismic value. quarterCalcInfo needs at least three entries, and both balance arrays
            // need at least two.
            List<WallamountFloorArea.PrintingData.QuarterCalcInfo> quarterCalcInfo;
            DtCalcWallamount.QuarterBalanceInfo quarterBalance;
            DtCalcWallamount.WallamountCalculationInfo wallamountCalculation;

            if (data.FloorNumber == 1)
            {
                if (data.Direction == 0)
                {
                    quarterCalcInfo = floorAreaPrintingData.QuarterCalcInfo_X1F;
                    quarterBalance = calcWallamount.QuarterBalance.X_1F;
                    wallamountCalculation = calcWallamount.WallamountCalculation.X_1F;
                }
                else
                {
                    quarterCalcInfo = floorAreaPrintingData.QuarterCalcInfo_Y1F;
                    quarterBalance = calcWallamount.QuarterBalance.Y_1F;
                    wallamountCalculation = calcWallamount.WallamountCalculation.Y_1F;
                }
            }
            else
            {
                if (data.Direction == 0)
                {
                    quarterCalcInfo = floorAreaPrintingData.QuarterCalcInfo_X2F;
                    quarterBalance = calcWallamount.QuarterBalance.X_2F;
                    wallamountCalculation = calcWallamount.WallamountCalculation.X_2F;
                }
                else
                {
                    quarterCalcInfo = floorAreaPrintingData.QuarterCalcInfo_Y2F;
                    quarterBalance = calcWallamount.QuarterBalance.Y_2F;
                    wallamountCalculation = calcWallamount.WallamountCalculation.Y_2F;
                }
            }

            data.Zone[0].FloorArea = quarterCalcInfo[0].CalcValue;
            data.Zone[1].FloorArea = quarterCalcInfo[1].CalcValue;
            data.Zone[2].FloorArea = quarterCalcInfo[2].CalcValue;

            // Quarter-zone value is the required amount times the soft-ground premium; for
            // example, 10 and 1.5 give 15.
            data.Zone[0].WeightingFactorFloorArea = quarterBalance.RequiredWallamount_SeismicForce[0] * quarterBalance.SoftGroundPremium[0];
            data.Zone[1].WeightingFactorFloorArea = wallamountCalculation.Required_SeismicForce;
            data.Zone[2].WeightingFactorFloorArea = quarterBalance.RequiredWallamount_SeismicForce[1] * quarterBalance.SoftGroundPremium[1];
        }

        /// <summary>
        /// Copies the wind-pressure figures for the row's floor and direction. As elsewhere, any
        /// floor other than 1 uses the 2F data.
        /// </summary>
        private void SetWindPressureInfo(PrintingData data, DtCalcWallamount calcWallamount)
        {
            DtCalcWallamount.WallamountCalculationInfo wallamountCalculation;

            if (data.FloorNumber == 1)
            {
                if (data.Direction == 0)
                {
                    wallamountCalculation = calcWallamount.WallamountCalculation.X_1F;
                }
                else
                {
                    wallamountCalculation = calcWallamount.WallamountCalculation.Y_1F;
                }
            }
            else
            {
                if (data.Direction == 0)
                {
                    wallamountCalculation = calcWallamount.WallamountCalculation.X_2F;
                }
                else
                {
                    wallamountCalculation = calcWallamount.WallamountCalculation.Y_2F;
                }
            }

            // Scales by 1e-6, then rounds up to two decimals. For example, 12,345,678 gives
            // 12.345678, then 1234.5678, ceiling 1235, and finally 12.35.
            data.ProjectedArea = Math.Ceiling(wallamountCalculation.ProjectedArea * 1e-6 * 100) * 0.01;
            // The factor is stored multiplied by 100, so a factor of 0.5 prints as 50.
            data.WeightingFactorProjectedArea = wallamountCalculation.MultiplicationFactor_WindPressure * 100;
        }
    }
}
