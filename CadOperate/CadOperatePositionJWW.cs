/*
 * Runs a two-click move of the background figure. The first left-button release fixes a source
 * point and the second a destination, and their difference goes to BackFigureParallelMove inside
 * one transaction. Pos marks the phase (null while waiting for the source), bCtrlKeyPress
 * remembers whether the source click used Ctrl, and Cross caches the candidate crossing nearest
 * the source. Mouse moves draw a rubber band to the cursor or its grid point, and Escape,
 * Backspace before the first click, or a right click with no source ends the operation by clearing
 * IsActive.
 */
using CG;
using jalronix;
using static GARROLIN.JDT.JDTFile.ItemBase;
using GARROLIN.YousoUI;
using System.Collections.Generic;
using System.Linq;

namespace CadOperate
{
    class CadOperatePositionJWW : CadOperateInterruptBase
    {
        public override int OperationLevel => 3;

        /// <summary>移動元位置</summary>
        (float, float)? Pos;

        /// <summary>
        /// True when the source was picked with Ctrl held; on the destination click it decides
        /// whether the offset is measured from Cross rather than Pos, and it is kept apart from the
        /// live Ctrl state because Ctrl may be released before the next mouse-up.
        /// </summary>
        bool bCtrlKeyPress;

        /// <summary>
        /// Default (0,0) doubles as "not yet computed", so mouse moves rerun the crossing search
        /// whenever Cross still equals default.
        /// </summary>
        V2D Cross;

        public CadOperatePositionJWW(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr) : base(cadEnv, cadYousoDB, eventSvr)
        {
            // Sets cadEnv.isDispJWW before any event arrives; nothing in this class clears it
            // again.
            cadEnv.isDispJWW = true;
        }

        public override void OnViewParamChanged(object sender, CadDrawControl.ViewParamChangedEventArgs e)
        {
            // View coordinates of the band go stale when the view parameters change, so the band
            // is removed until the next mouse move redraws it.
            eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.NONE;
        }

        public override void OnKeyEvent(object sender, KeyEvent keyEvent, System.Windows.Input.KeyEventArgs e)
        {
            // Backspace only cancels while no source is picked; with a source set it is left
            // unhandled here, as are all other keys, because this override does not call the base
            // one that swallows keys.
            if (keyEvent == KeyEvent.ESC || (keyEvent == KeyEvent.BACK && Pos is null))
            {
                eventSvr.cadDrawControl1.IsVisibleTooltip = false;
                eventSvr.cadDrawControl1.TooltipText = "";
                Pos = null;
                eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.NONE;
                IsActive = false;
                // エラー用の表示がされるのを抑止
                e.Handled = true;
            }
        }

        public void UpdateTooltip()
        {
            eventSvr.cadDrawControl1.IsVisibleTooltip = cadEnv.IsVisibleMouseTooltip;
            eventSvr.cadDrawControl1.TooltipText = Pos is null ? "JWW移動元点(+Ctrlキー : 線交点指示)" : "JWW移動先点(+Ctrlキー : グリット点指示)";
        }

        public override void OnCadMouseMove(object sender, CadDrawControl.CadMouseEventArgs e)
        {
            if (Pos is null)
            {
                // 最初のボタンプレス前の移動
                eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.NONE;

                // 線交点の候補点計算ととても重いので、マウスドラッグ時にはゴム紐の再指定だけに抑える
                Cross = default;
            }
            else
            {
                Position pos = cadYousoDB.GridIndex(e.WorldPosition);
                if (bCtrlKeyPress) // 移動コピーと違ってマウスアップでCtrkが離されるケースを想定した
                {
                    (float pos1x, float pos1y) = Pos.Value;
                    eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.LINE;
                    // The search runs only while Cross is still default, so it costs one pass per
                    // source point instead of one per mouse move.
                    if (Cross == default)
                    {
                        List<V2D> crosses = new();
                        var pp1 = cadYousoDB.GetBackFigureJww().ToList();
                        List<ZPP> pp2 = new();
                        foreach (var item in pp1)
                        {
                            V2D v1 = new((double)item.Item1, (double)item.Item2);
                            V2D v2 = new((double)item.Item3, (double)item.Item4);
                            pp2.Add(new(v1, v2));
                        }
                        // Every ordered pair of distinct segments is tested, so each unordered
                        // pair is tried twice; results other than -1 are kept only when both s1
                        // and s2 come back non-negative.
                        for (int i = 0; i < pp2.Count; i++)
                        {
                            for(int j = 0; j < pp2.Count; j++)
                            {
                                if (i == j)
                                    continue;
                                V2D? c1 = default(V2D);
                                int? s1 = -1;
                                int? s2 = -1;
                                if (G2.relLLx(pp2[i], pp2[j], ref c1, ref s1, ref s2) != -1)
                                {
                                    if (s1 >= 0 && s2 >= 0)
                                        crosses.Add(c1.Value);
                                }
                            }
                        }

                        Cross = default;
                        double min_dis = double.MaxValue;
                        int cnt = 0;
                        // Keeps the candidate closest to the source: with Pos (0,0) and candidates
                        // (3,4) and (1,1), distances 5 and about 1.41 leave Cross at (1,1). With
                        // no candidates Cross stays default.
                        foreach (var item in crosses.Distinct())
                        {
                            if (min_dis > V2D.Distance(item, new V2D(Pos.Value.Item1, Pos.Value.Item2)))
                            {
                                min_dis = V2D.Distance(item, new V2D(Pos.Value.Item1, Pos.Value.Item2));
                                Cross = new(item.X, item.Y);
                                cnt++;
                            }
                        }
                    }
                    // The band starts at Cross rather than Pos, showing the point the offset will
                    // be measured from.
                    eventSvr.cadDrawControl1.RubberBandPos1 = eventSvr.cadDrawControl1.WorldToView((float)Cross.X, (float)Cross.Y);
                    // Ctrl held during the move snaps the band end to the grid point, matching the
                    // grid-snapped destination used on a Ctrl release.
                    if (Common.IsCtrlKeyPress())
                        eventSvr.cadDrawControl1.RubberBandPos2 = eventSvr.cadDrawControl1.WorldToView(pos.x.posWorld, pos.y.posWorld);
                    else
                        eventSvr.cadDrawControl1.RubberBandPos2 = eventSvr.cadDrawControl1.WorldToView(e.WorldPosition.Item1, e.WorldPosition.Item2);
                }
                else
                {
                    (float pos1x, float pos1y) = Pos.Value;
                    (float pos2x, float pos2y) = e.WorldPosition;
                    eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.LINE;
                    eventSvr.cadDrawControl1.RubberBandPos1 = eventSvr.cadDrawControl1.WorldToView(pos1x, pos1y);
                    if (Common.IsCtrlKeyPress())
                        eventSvr.cadDrawControl1.RubberBandPos2 = eventSvr.cadDrawControl1.WorldToView(pos.x.posWorld, pos.y.posWorld);
                    else
                        eventSvr.cadDrawControl1.RubberBandPos2 = eventSvr.cadDrawControl1.WorldToView(pos2x, pos2y);
                }
            }
            UpdateTooltip();
            e.Handled = true;
        }

        public override void OnMouseLButton(object sender, ButtonEvent buttonEvent, CadDrawControl.CadMouseEventArgs e)
        {
            // Only releases act; a Ctrl release takes a grid-snapped destination, a plain release
            // the raw cursor position.
            if(buttonEvent == ButtonEvent.Up && Common.IsCtrlKeyPress())
            {
                eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.NONE;
                if (Pos is null)
                {
                    Pos = e.WorldPosition;
                    bCtrlKeyPress = true;
                }
                else
                {
                    float offsetX = 0;
                    float offsetY = 0;
                    Position pos = cadYousoDB.GridIndex(e.WorldPosition);
                    cadEnv.SuspendDraw();
                    // Example: grid point (10,5) with Cross (4,1) gives offset (6,4), which
                    // carries the crossing onto the grid point.
                    if (bCtrlKeyPress && Cross != default)
                    {
                        offsetX = pos.posWorld.Item1 - (float)Cross.X;
                        offsetY = pos.posWorld.Item2 - (float)Cross.Y;
                    }
                    else
                    {
                        offsetX = pos.posWorld.Item1 - Pos.Value.Item1;
                        offsetY = pos.posWorld.Item2 - Pos.Value.Item2;
                    }

                    // The move is wrapped in a transaction between SuspendDraw and ResumeDraw; the
                    // resets after it return the operation to idle and end it.
                    cadYousoDB.BeginTransaction("JWW位置調整", false);
                    cadYousoDB.BackFigureParallelMove(cadEnv.drawControl2D, offsetX, offsetY);
                    cadYousoDB.EndTransaction(false);
                    cadEnv.ResumeDraw();
                    Cross = default;
                    Pos = null;
                    IsActive = false;
                    eventSvr.cadDrawControl1.IsVisibleTooltip = false;
                    //Ctrlキーが押されて終了したのであれば初期化
                    bCtrlKeyPress = false;
                }
            }
            else if (buttonEvent == ButtonEvent.Up)
            {
                eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.NONE;
                if (Pos is null)
                {
                    Pos = e.WorldPosition;
                    //Ctrlキーを押さずに初回のマウスアップがあったので
                    bCtrlKeyPress = false;
                }
                else{
                    float offsetX = 0;
                    float offsetY = 0;
                    cadEnv.SuspendDraw();
                    if (bCtrlKeyPress && Cross != default)
                    {
                        offsetX = e.WorldPosition.Item1 - (float)Cross.X;
                        offsetY = e.WorldPosition.Item2 - (float)Cross.Y;
                    }
                    else
                    {
                        // Without a Ctrl source the offset is cursor minus Pos, e.g. Pos (10,20)
                        // released at (15,18) moves the figure by (5,-2).
                        offsetX = e.WorldPosition.Item1 - Pos.Value.Item1;
                        offsetY = e.WorldPosition.Item2 - Pos.Value.Item2;
                    }

                    cadYousoDB.BeginTransaction("JWW位置調整", false);
                    cadYousoDB.BackFigureParallelMove(cadEnv.drawControl2D, offsetX, offsetY);
                    cadYousoDB.EndTransaction(false);
                    cadEnv.ResumeDraw();
                    // Unlike the Ctrl branch, Cross and bCtrlKeyPress are left as they are; the
                    // next move with Pos null clears Cross, and the next source click resets
                    // bCtrlKeyPress.
                    Pos = null;
                    IsActive = false;
                    eventSvr.cadDrawControl1.IsVisibleTooltip = false;
                }
            }
            e.Handled = true;
        }

        public override void OnMouseRButton(object sender, ButtonEvent buttonEvent, CadDrawControl.CadMouseEventArgs e)
        {
            if (buttonEvent == ButtonEvent.Up)
            {
                // A right click first steps back from destination to source picking; a second one
                // with no source ends the operation.
                if (Pos is not null)
                {
                    // 線分終点をクリア
                    eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.NONE;
                    Pos = null;
                }
                else
                {
                    // アクション終了
                    eventSvr.cadDrawControl1.RubberBandType = CadDrawControl.ERubberBandType.NONE;
                    Pos = null;
                    IsActive = false;
                    eventSvr.cadDrawControl1.IsVisibleTooltip = false;
                }
            }
            e.Handled = true;
        }
    }
}
