/*
 * Handles interactive input of a two-point 地中梁長期 member on top of the shared two-point input
 * logic. While the second point is pending, it shows the live length in the tooltip. New points
 * pass the base check and then an element-specific check. Each created item gets its スパン from its
 * real length. The lazily created static newItemBase is both the preview item and the template
 * that CreateCopy clones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CadDrawControl;
using GARROLIN;
using GARROLIN.CadYouso.ValidCheck;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using static GARROLIN.JDT.SecKISO_BUZAIX;
using GARROLIN.YousoUI;
using BUZAIX地中梁長期 = GARROLIN.JDT.SecKISO_BUZAIX.BUZAIX地中梁長期;


namespace CadOperate
{
    class CadOperateInputBUZAIX地中梁長期 : CadOperateInputBUZAIX2P
    {
        public override string ElementName => "地中梁長期";
        public override ulong YousoMask => 1UL << 19;

        public CadOperateInputBUZAIX地中梁長期(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr) : base(cadEnv, cadYousoDB, eventSvr)
        {
        }

        public override DrawItemBase CreateCopy()
        {
            // Clones the shared template onto the current floor, so values set on it while
            // defining carry into each new copy.
            return CadYousoBUZAIX地中梁長期.newItemBase.CreateCopy(cadEnv.CurFloor, false);
        }

        //New作成中に画面に表示する要素
        //YousoForInputを使うと定義ファイルを読む度に新しく設定した値が消えてしまうので、定義中は特別に処理する
        public override DrawItemBase YousoForInputMode => CadYousoBUZAIX地中梁長期.newItemBase ?? (CadYousoBUZAIX地中梁長期.newItemBase = new CadYousoBUZAIX地中梁長期(cadYousoDB, (FloorDef)null));

        public override void OnCadMouseMove(object sender, CadDrawControl.CadMouseEventArgs e)
        {
            base.OnCadMouseMove(sender, e);

            if (Pos.Count == 1)
            {
                //ポインタ位置を考慮して、座標値を取得する
                var p1 = Pos[0];
                // The cursor is snapped to a grid index first, so the length shown is between grid
                // positions and not raw mouse coordinates.
                var np = cadYousoDB.GridIndex(e.WorldPosition);
                var (rx1, ry1) = GRID.GetReal((p1.x, p1.y), cadYousoDB.cadEnv.IsDimMode固定);
                var (rx2, ry2) = GRID.GetReal((np.x, np.y), cadYousoDB.cadEnv.IsDimMode固定);
                var length = Math.Sqrt(Util.SqureDistance((rx1, ry1), (rx2, ry2)));

                // MouseTooltipInfo is interpolated into the format string, and the doubled braces
                // leave {1:F2} behind, so a length of 3.456 shows as 3.46m.
                eventSvr.cadDrawControl1.TooltipText = string.Format($"{MouseTooltipInfo} {{1:F2}}m", Pos.Count + 1, length);
            }
        }
        public override IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            //BUZAIX2Pクラスの基底メソッド呼び出し
            var newYousos = base.CreateNewYouso(checkResult).ToList();

            //入力したスパン情報をモデルに反映する
            foreach (var kizBuzaixYouso in newYousos.Select(a => a.jdtItem as BUZAIX地中梁長期).ToList() as List<BUZAIX地中梁長期>)
            {
                // Scales the real length by 1/1000, so a LengthReal of 6000 gives スパン 6.
                kizBuzaixYouso.スパン = ((ItemBase)kizBuzaixYouso).LengthReal/1000d;
            }

            return newYousos;
        }

        public override ValidCheckResult CheckAdd(IList<ItemBase.Position> Pos)
        {
            //基本チェック
            var r = base.CheckAdd(Pos);

            if (r.IsValid)
            {
                //追加判定
                r = GARROLIN.CadYouso.ValidCheck.BUZAIX地中梁長期.IsValidPoint(cadYousoDB, Floor, Pos, false);
                if (!r.IsValid)
                    Common.ErrorInfo(cadEnv, null);
            }

            return r;
        }
    }
}
