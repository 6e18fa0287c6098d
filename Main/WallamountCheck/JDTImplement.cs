/*
 * Builds the inputs of a wall-quantity calculation from a JDT file. SetData first makes the base
 * input and then the floor areas, bearing walls, walls and pillars. Each object is built from the
 * one before it: DtFloorArea from the base input, DtBearingWall from the floor areas, DtWall from
 * the bearing walls. That order of steps must stay. Only floors 1 and 2 are read. Grid positions
 * go through ToMM, and heights and areas from the file are scaled from m and ㎡ to mm and mm².
 */
using System.Collections.Generic;
using System.Linq;
using GARROLIN.JDT;
using jalronix;
using WallamountCalc;

namespace WallamountCheck
{
    /// <summary>
    /// JDTファイルから壁量計算の入力を作るクラス
    /// 座標はグリッドの実座標(m)を mm にしたもの、高さ・面積は JDT の m, ㎡ を mm, mm² にしたもの
    /// </summary>
    public class JDTImplement : Wallamount<JDTFile>
    {
        public JDTImplement(JDTFile dat, WALLAMOUNT_CALCULATION_MODE mode) : base(dat, mode) { }

        /// <summary>
        /// 壁量計算データのセット
        /// </summary>
        protected override void SetData(JDTFile dat)
        {
            // This must come first, because DtFloorArea and every BearingWallInfo below take
            // WallamountBaseInput in their constructors.
            WallamountBaseInput = MakeBaseInput(dat);

            // 床面積（壁量床外周） 種別 0:床 1:吹抜け 2:ロフト
            Floorarea = new DtFloorArea(WallamountBaseInput);
            // Atria from the loop are collected here and assigned in one go after both floors are
            // read.
            var atriumList = new List<DtFloorArea.FloorAreaInfo>();
            for (int floor = 1; floor <= 2; floor++)
            {
                foreach (var item in dat.TGAISYUUs(floor))
                {
                    var coordinate = new XV2D();
                    // Outline vertices are added in the order EnumPositions yields them, each
                    // converted to mm.
                    foreach (var pos in item.EnumPositions()) coordinate.Add(ToMM(pos));
                    switch (item.種別)
                    {
                        case 0:
                            // Only the first floor outline of each storey is kept. The 1F slot
                            // counts as free while its coordinate list is empty, the 2F slot while
                            // it is null. A second type-0 outline on the same floor is skipped.
                            if (floor == 1 && Floorarea.FloorAreaInfo_1F.FloorCoordinate.Count == 0)
                                Floorarea.FloorAreaInfo_1F = new DtFloorArea.FloorAreaInfo(1, 1, 0, coordinate);
                            else if (floor == 2 && Floorarea.FloorAreaInfo_2F == null)
                                Floorarea.FloorAreaInfo_2F = new DtFloorArea.FloorAreaInfo(2, 1, 0, coordinate);
                            break;
                        // An atrium outline read on floor 2 is dropped. On floor 1, its ロフト高 is
                        // passed scaled by 1000, so 1.2 becomes 1200.
                        case 1:
                            // 吹抜け is offered only on 1階(2階床) (UCPropertyTabProperty, Floor_Def.General1F) and opens the 2F floor
                            if (floor == 1)
                                atriumList.Add(new DtFloorArea.FloorAreaInfo(2, 0, item.ロフト高 * 1000, coordinate));
                            break;
                        // A loft goes to the list of the floor it was read on. For example, ロフト高
                        // 2.1 on floor 2 is added to LoftInfoList_2F with 2100.
                        case 2:
                            (floor == 1 ? Floorarea.LoftInfoList_1F : Floorarea.LoftInfoList_2F).Add(new DtFloorArea.FloorAreaInfo(floor, 1, item.ロフト高 * 1000, coordinate));
                            break;
                    }
                }
            }
            // Replaces whatever atrium list DtFloorArea held with the one collected above, even
            // when that list is empty.
            Floorarea.AtriumInfoList_2F = atriumList;

            // 耐力壁（面材と筋かいは別の壁として入れ、同じ位置のものは DtBearingWall で倍率を合算する）
            Bearingwall = new DtBearingWall(Floorarea);
            for (int floor = 1; floor <= 2; floor++)
            {
                var list = floor == 1 ? Bearingwall.BearingWallList_1F : Bearingwall.BearingWallList_2F;
                foreach (var item in dat.TAIRYOKU_KABEs(floor))
                {
                    // Start and end of the wall in mm. Both entries below share this line.
                    var line = (ToMM(item.Pos[0]), ToMM(item.Pos[1]));
                    // A wall with both a panel multiplier and a brace size yields two entries on
                    // the same line, with WallType 1 and then 2 or 3. A wall with neither yields
                    // no entry.
                    if (item.面材壁倍率 > 0)
                    {
                        list.Add(new DtBearingWall.BearingWallInfo(WallamountBaseInput)
                        {
                            FloorNumber = floor,
                            LineCoordinate = line,
                            WallType = 1,
                            MaterialName = "",
                            HorizontalMemberHeight = item.横架材天端間高さ * 1000,
                            SurfaceMaterialMagnification = item.面材壁倍率,
                        });
                    }
                    // The brace entry gets WallType 3 when 筋違タイプ is 2, and 2 for any other value.
                    // The masks split alpNZX into two bytes; for example, 0x0305 gives (3, 5).
                    // Bits above the lower 16 are dropped.
                    if (item.筋違寸法 > 0)
                    {
                        // alpNZX: 上位バイトが左(Z)、下位バイトが右(N)の筋かい寸法
                        list.Add(new DtBearingWall.BearingWallInfo(WallamountBaseInput)
                        {
                            FloorNumber = floor,
                            LineCoordinate = line,
                            WallType = item.筋違タイプ == 2 ? 3 : 2,
                            MaterialName = "",
                            HorizontalMemberHeight = item.横架材天端間高さ * 1000,
                            alpNZX = ((item.alpNZX & 0xff00) >> 8, item.alpNZX & 0x00ff),
                        });
                    }
                }
            }

            // 壁
            Wall = new DtWall(Bearingwall)
            {
                Wall_1F = dat.KABEs(1).Select(item => new DtWall.WallInfo() { FloorNumber = 1, LineCoordinate = (ToMM(item.Pos[0]), ToMM(item.Pos[1])) }).ToList(),
                Wall_2F = dat.KABEs(2).Select(item => new DtWall.WallInfo() { FloorNumber = 2, LineCoordinate = (ToMM(item.Pos[0]), ToMM(item.Pos[1])) }).ToList(),
            };

            // 柱
            Pillar = new DtPillar()
            {
                Pillar_1F = dat.HASHIRAs(1).Select(item => new DtPillar.PillarInfo(1, ToMM(item.Pos[0]), item.通し柱)).ToList(),
                Pillar_2F = dat.HASHIRAs(2).Select(item => new DtPillar.PillarInfo(2, ToMM(item.Pos[0]), item.通し柱)).ToList(),
            };
        }

        /// <summary>
        /// 基本入力（壁量床外周の係数、一般事項）
        /// </summary>
        private DtWallamountBaseInput MakeBaseInput(JDTFile dat)
        {
            // tg holds the 壁量床外周 coefficients, and General1, General3 and General5 supply the 一般事項
            // values that the code falls back to or reads directly.
            var tg = dat.arTGAISYUU;
            // 階数 decides which weighting factor 1F uses and how many roof rows are summed below.
            int floorNumber = dat.階数;
            // Any negative wind or ground value in tg, not just -1, falls back to General1. The
            // wind value is scaled by 0.01, so 50 becomes 0.5. Heights are scaled by 1000, so 2.9
            // becomes 2900.
            var input = new DtWallamountBaseInput(Mode)
            {
                FloorNumber = floorNumber,
                NotUnderPillarMode = tg._2階耐力壁に取りつく柱の下に柱がない場合,
                // 風圧力に対する必要壁量(cm/㎡)：壁量床外周の値、未設定(-1)なら一般事項の値
                Wallamount_WindPressure = (tg.風圧力に対する所要壁量 >= 0 ? tg.風圧力に対する所要壁量 : dat.General1.風圧力による必要壁量) * 0.01,
                GroundType = tg.地盤種別 >= 0 ? tg.地盤種別 : dat.General1.地盤種別,
                MaxHeigth = dat.General3.最高高さ * 1000,
                FloorHeigth_1F = dat.General3._１階階高 * 1000,
                FloorHeigth_2F = dat.General3._２階階高 * 1000,
                SeismicForceRequiredWallamount_SingleStory = tg.平屋地震力使用壁量係数,
                SeismicForceRequiredWallamount_1F = tg._1階地震力使用壁量係数,
                SeismicForceRequiredWallamount_2F = tg._2階地震力使用壁量係数,
                WeightingFactor_1F = floorNumber <= 1 ? tg.平屋重心算定用重み付け係数 : tg._1階重心算定用重み付け係数,
                WeightingFactor_2F = tg._2階重心算定用重み付け係数,
                PillerBeneathRateLimit = tg.柱直下率閾値,
                WallBeneathRateLimit = tg.壁直下率閾値,
                BearingWallBeneathRateLimit = tg.耐力壁直下率閾値,
            };

            // 見付面積（令46条用、㎡ → mm²）
            var g5 = dat.General5;
            // Multiplying by 1e6 turns ㎡ into mm². For example, 12.5 becomes 12,500,000.
            input.ProjectedArea_X_1F_UP = g5._46条用見付け面積１階上部Ｘ方向 * 1e6;
            input.ProjectedArea_Y_1F_UP = g5._46条用見付け面積１階上部Ｙ方向 * 1e6;
            input.ProjectedArea_X_2F_BM = g5._46条用見付け面積２階下部Ｘ方向 * 1e6;
            input.ProjectedArea_Y_2F_BM = g5._46条用見付け面積２階下部Ｙ方向 * 1e6;
            input.ProjectedArea_X_2F_UP = g5._46条用見付け面積２階上部Ｘ方向 * 1e6;
            input.ProjectedArea_Y_2F_UP = g5._46条用見付け面積２階上部Ｙ方向 * 1e6;
            // 最上階より上の部分（平屋では2階の欄、2階建てでは3階の欄）を屋根部分とする
            var roof = new List<(double x, double y)>()
            {
                (g5._46条用見付け面積２階下部Ｘ方向 + g5._46条用見付け面積２階上部Ｘ方向, g5._46条用見付け面積２階下部Ｙ方向 + g5._46条用見付け面積２階上部Ｙ方向),
                (g5._46条用見付け面積３階下部Ｘ方向 + g5._46条用見付け面積３階上部Ｘ方向, g5._46条用見付け面積３階下部Ｙ方向 + g5._46条用見付け面積３階上部Ｙ方向),
                (g5._46条用見付け面積４階下部Ｘ方向, g5._46条用見付け面積４階下部Ｙ方向),
            };
            // Skip(floorNumber - 1) drops the rows below the top floor. With 1 storey all three
            // rows are summed; with 2 storeys, the 3階 and 4階 rows are summed. For 0 or fewer
            // storeys, Skip removes nothing and all rows count. Example: a single storey with row
            // X sums 10, 0 and 0 gives 10 ㎡, which becomes 1e7.
            input.ProjectedArea_X_ROOF = roof.Skip(floorNumber - 1).Sum(a => a.x) * 1e6;
            input.ProjectedArea_Y_ROOF = roof.Skip(floorNumber - 1).Sum(a => a.y) * 1e6;

            return input;
        }

        /// <summary>
        /// グリッド位置を mm の座標にする（柱のN値の書き戻しと同じ式）
        /// </summary>
        private static CG.V2D ToMM(JDTFile.ItemBase.Position pos) => new CG.V2D(pos.x.posWorld * 1000, pos.y.posWorld * 1000);
    }
}
