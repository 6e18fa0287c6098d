/*
 * Implements an interactive polygon input mode in which left clicks snap to grid positions and
 * collect them in the shared Pos list, mouse moves draw a rubber-band preview, and a closed
 * polygon is validated, oriented and added as new elements in one database transaction.
 * OnMouseLButton filters each click through IsValidPoint, which uses IsCross and GEO.IsConvex, and
 * decides when the shape is closed. It then calls AdjustPoint, CheckAdd, CreateNewYouso and
 * PostProcAdd in that order. Right click, ESC and CancelOperation remove pending points, and drag
 * handling goes to the base class only while no points are pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CadDrawControl;
using GARROLIN;
using GARROLIN.CadYouso.ValidCheck;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile.ItemBase;
using GARROLIN.YousoUI;
#nullable enable

namespace CadOperate
{

    /// <summary>
    /// 図形を入力する操作
    /// </summary>
    internal class CadOperateInputBasePolygon : CadOperateInputBase
    {
        // Common here is GARROLIN.CadYouso.ValidCheck.Common; namespace CadOperate's own Common class
        // would hide (and conflict with, CS0576) a using alias of that name.
        private class Common : GARROLIN.CadYouso.ValidCheck.Common { }

        /// <summary>入力する頂点の最大数</summary>
        public virtual int PointMax { get { return 4; } }
        
        /// <summary>直行限定</summary>
        public virtual bool IsOrthogonal { get { return IsOrthogonal_; } set { IsOrthogonal_ = value; } }
        /// <summary>
        /// 直行限定
        /// </summary>
        bool IsOrthogonal_ = false;

        /// <summary>凸形限定</summary>
        public virtual bool IsOnlyConvex { get { return true; } }
        //==========================================================================================
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cadEnv"></param>
        /// <param name="cadYousoDB"></param>
        /// <param name="eventSvr"></param>
        public CadOperateInputBasePolygon(
            CadEnv cadEnv
            , CadYousoDB cadYousoDB
            , CadEventServer eventSvr) : base(cadEnv, cadYousoDB, eventSvr)
        {
            // Tooltip visibility is set once here and set again on every mouse move, so a changed
            // setting takes effect on the next move.
            eventSvr.cadDrawControl1.IsVisibleTooltip = cadEnv.IsVisibleMouseTooltip;
        }
        //============================================================================================
        /// <summary>
        /// 操作のキャンセル
        /// </summary>
        public override void CancelOperation()
        {
            // Only acts while points are pending, so cancelling with nothing in progress leaves
            // the rubber band as it is.
            if (Pos.Any())
            {
                Pos.Clear();
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
            }
        }
        //============================================================================================
        /// <summary>
        /// キーイベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="keyEvent"></param>
        /// <param name="e"></param>
        public override void OnKeyEvent(object sender, KeyEvent keyEvent, System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyEvent(sender, keyEvent, e);
            // The base handler gets the key first; ESC is handled here only if the base left it
            // unhandled.
            if (!e.Handled)
            {
                // ESC is consumed only while points are pending; with none pending it stays
                // unhandled for outer handling.
                if (keyEvent == KeyEvent.ESC && Pos.Any())
                {
                    eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
                    Pos.Clear();
                    e.Handled = true;
                }
            }
        }
        //============================================================================================
        /// <summary>
        /// マウス移動時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnCadMouseMove(object sender, CadMouseEventArgs e)
        {
            base.OnCadMouseMove(sender, e);
            //--------------------------
            eventSvr.cadDrawControl1.IsVisibleTooltip = cadEnv.IsVisibleMouseTooltip;
            // Shows the 1-based number of the next vertex: with two points placed the format
            // receives 3.
            eventSvr.cadDrawControl1.TooltipText = String.Format(MouseTooltipInfo, Pos.Count + 1);
            //--------------------------
            eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
            // Snaps the cursor to a grid index; the same snapping is used when clicking, so the
            // preview matches what a click would add.
            var currPos = cadYousoDB.GridIndex(e.WorldPosition);
            cadEnv.CurMousePosGrid = currPos;
            if (Pos.Any())
            {
                if (Pos.Count == 1)
                {
                    // With one point placed and Ctrl held, a straight line is previewed instead of
                    // a polygon; the left-button handler reads this LINE state to turn off the
                    // two-point rectangle shortcut.
                    if (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) || Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl))
                    {
                        eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.LINE;
                        // GRID.GetReal turns a grid index into world coordinates, and WorldToView
                        // then maps them to view coordinates for the rubber band.
                        var ptBeforeDim = GRID.GetReal((Pos[0].x, Pos[0].y)
                            , cadYousoDB.cadEnv.IsDimMode固定
                        );
                        var ptCurrentDim = GRID.GetReal((currPos.x, currPos.y), cadYousoDB.cadEnv.IsDimMode固定
                        );

                        eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.LINE;
                        eventSvr.cadDrawControl1.RubberBandPos1 = eventSvr.cadDrawControl1.WorldToView(ptBeforeDim.Item1, ptBeforeDim.Item2);
                        eventSvr.cadDrawControl1.RubberBandPos2 = eventSvr.cadDrawControl1.WorldToView(ptCurrentDim.Item1, ptCurrentDim.Item2);
                    }
                    else
                    {
                        // Without Ctrl the preview is a polygon made of the single placed point
                        // plus the cursor.
                        eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.POLYGON;
                        eventSvr.cadDrawControl1.RubberBandPolygon =
                            Pos.Concat([currPos]).Select((Func<Position, (float, float)>)(a => GRID.GetReal((a.x, a.y), cadYousoDB.cadEnv.IsDimMode固定)))
                            .Select<(float, float), (double, double)>((a => eventSvr.cadDrawControl1.WorldToView(a.Item1, a.Item2)));
                    }
                }
                else
                {
                    // With two or more points placed, the preview is every placed point plus the
                    // cursor as a tentative vertex: three placed points give a four-vertex
                    // preview.
                    eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.POLYGON;
                    eventSvr.cadDrawControl1.RubberBandPolygon =
                        Pos.Concat([currPos]).Select((Func<Position, (float, float)>)(a => GRID.GetReal((a.x, a.y), cadYousoDB.cadEnv.IsDimMode固定)))
                        .Select<(float, float), (double, double)>((a => { var tmp = eventSvr.cadDrawControl1.WorldToView(a.Item1, a.Item2); return (tmp.Item1, tmp.Item2); }));
                }
            }

            // --------------------
            e.Handled = true;
        }
        //============================================================================================
        /// <summary>
        /// マウス左ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="buttonEvent"></param>
        /// <param name="e"></param>
        public override void OnMouseLButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            base.OnMouseLButton(sender, buttonEvent, e);
            // Acts on button release, or on ButtonEvent.None while Ctrl or Shift is held; anything
            // the base already handled is ignored.
            if ((!e.Handled && buttonEvent == ButtonEvent.Up)
                || (!e.Handled && buttonEvent == ButtonEvent.None && (Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) || Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl) || Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) || Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift))))
            {

                // The rubber band state left by the last mouse move shows whether the Ctrl line
                // preview was on; it is read before the reset below clears it.
                var bLButtonUpMode = true;
                if (eventSvr.cadDrawControl1.RubberBandType == ERubberBandType.LINE)
                {
                    bLButtonUpMode = false;
                }
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
                // With no points pending and a selection present, the click switches to
                // DoModeInput and returns without marking the event handled.
                if (!Pos.Any() && cadEnv.SelectedItems.Any())
                {
                    DoModeInput(true);
                    return;
                }

                var currPos = cadYousoDB.GridIndex(e.WorldPosition);
                // Whether the click hits the first or last placed point is taken before adding,
                // because these hits are the closing signals; IsValidPoint rejects duplicates, so
                // such a click adds nothing.
                var IsAreaAnd2PointCheck = Pos.Any() && (Pos.First() == currPos);
                var IsAreaAnd2PointCheckAfter = Pos.Any() && (Pos.Last() == currPos);
                var bPointAdded = IsValidPoint(Pos, currPos);
                if (bPointAdded)
                    Pos.Add(currPos);

                // Rectangle shortcut: the second point was just added by a plain click, not in
                // Ctrl line mode.
                var bClosePolyFlag = bPointAdded && Pos.Count == 2;
                if (!bLButtonUpMode)
                    bClosePolyFlag = false;


                // Closing on the first point is refused if the closing edge crosses the outline;
                // touching the start point is allowed.
                if (IsAreaAnd2PointCheck && IsCross(Pos, currPos, true, false))
                    IsAreaAnd2PointCheck = false;
                // Clicking the last point again closes via the edge from last to first, which is
                // checked for crossings the same way.
                if (IsAreaAnd2PointCheckAfter && IsCross(Pos, currPos, false, true))
                    IsAreaAnd2PointCheckAfter = false;
                if (bClosePolyFlag)
                {
                    // Two points sharing an x or y give a zero-area rectangle, so they stay as an
                    // ordinary two-point chain.
                    if ((Pos[0].x == Pos[1].x) || (Pos[0].y == Pos[1].y))
                        bClosePolyFlag = false;
                    else
                    {
                        // Expands the diagonal into four corners: clicks at (1,1) and (3,2) become
                        // (1,1), (3,1), (3,2), (1,2).
                        var gridX1 = Pos[0].x;
                        var gridX2 = Pos[1].x;
                        var gridY1 = Pos[0].y;
                        var gridY2 = Pos[1].y;
                        Pos = new List<Position>();
                        Pos.Add(new Position(gridX1, gridY1));
                        Pos.Add(new Position(gridX2, gridY1));
                        Pos.Add(new Position(gridX2, gridY2));
                        Pos.Add(new Position(gridX1, gridY2));
                    }
                }

                // In orthogonal mode a closing edge must be axis-parallel; if the last and first
                // points differ in both x and y, closing is refused and the points stay pending.
                var bOrthogonalCloseOK = true;
                if (IsOrthogonal)
                {
                    if ((Pos.Count == this.PointMax) || ((Pos.Count >= 3) && (IsAreaAnd2PointCheck | IsAreaAnd2PointCheckAfter)))
                    {
                        if (Pos.Last().x.idx != Pos.First().x.idx && Pos.Last().y.idx != Pos.First().y.idx)
                        {
                            bOrthogonalCloseOK = false;
                            IsAreaAnd2PointCheck = false;
                            IsAreaAnd2PointCheckAfter = false;
                        }
                    }
                }

                // Commits when the rectangle shortcut produced four points, or when orthogonal
                // closure is allowed and either PointMax is reached or three or more points have
                // been closed by a click.
                if ((Pos.Count == 4 && bClosePolyFlag) || (bOrthogonalCloseOK && ((Pos.Count == this.PointMax) || ((Pos.Count >= 3) && (IsAreaAnd2PointCheck | IsAreaAnd2PointCheckAfter)))))
                {
                    // The first flag decides whether to continue, and the third value becomes the
                    // new Pos; the second is not used here.
                    var (Item1, _, Item3) = AdjustPoint(Pos);
                    if (Item1)
                    {
                        Pos = Item3.ToList();
                        // If CheckAdd rejects the points they stay pending, possibly reversed by
                        // AdjustPoint, and input continues.
                        var result = CheckAdd(Pos);
                        if (result.IsValid)
                        {
                            var newYousos = CreateNewYouso(result);
                            if (newYousos.Any())
                            {
                                var newYousoList = new List<DrawItemBase>();
                                // Drawing and property notifications are suspended and a
                                // transaction is opened, so the deletions and additions below form
                                // one unit; both are resumed at the end whether the transaction is
                                // committed or cancelled.
                                cadYousoDB.cadEnv.SuspendDraw();
                                cadYousoDB.BeginTransaction($"{ElementName}入力", false);
                                cadYousoDB.SuspendPropertyChanged();
                                cadYousoDB.IsModified = true;

                                // 種別0の要素を追加する場合は、既存の種別0の要素を削除する。
                                if (newYousos.OfType<CadYousoTGAISYUU>().Any(a => a.item.種別 == 0))
                                {
                                    // ToList collects the existing kind-0 TGAISYUU elements on the
                                    // current floor before any are deleted, so the query is not
                                    // enumerated while deleting.
                                    var yousos = cadYousoDB.EnumYouso(cadYousoDB.cadEnv.CurFloor, typeof(CadYousoTGAISYUU)).Where(a => ((CadYousoTGAISYUU)a).item.種別 == 0).ToList();
                                    foreach (CadYousoTGAISYUU youso in yousos)
                                    {
                                        if (youso.item.種別 == 0)
                                            cadYousoDB.DeleteYouso(youso, null, false);
                                    }
                                }

                                foreach (var newYouso in newYousos)
                                {
                                    // Unless DonePointSetup is set, each pending position is
                                    // copied into jdtItem.Pos by index; a shortcut rectangle fills
                                    // indexes 0 to 3.
                                    if (!DonePointSetup)
                                    {
                                        foreach (var (Value, Index) in Pos.Select((value, index) => (value, index)))
                                        {
                                            newYouso.jdtItem.Pos[Index] = Value;
                                        }
                                    }
                                    // The item returned by AddYouso, not the input object, is what
                                    // post-processing and drawing use.
                                    newYousoList.Add(cadYousoDB.AddYouso(newYouso, null, false));
                                }

                                // A false result from PostProcAdd cancels the whole transaction,
                                // including the kind-0 deletions above.
                                if (!PostProcAdd(newYousoList))
                                {
                                    cadYousoDB.CancelTransaction(false);
                                }
                                else
                                {
                                    cadYousoDB.EndTransaction(false);
                                    // On commit, only the new items are drawn right away, and the
                                    // last one is remembered as LastAddYouso.
                                    cadEnv.drawControl2D.DoDrawImidite(newYousoList.Select((Func<DrawItemBase, IDrawItemSegment>)(a => a.drawSegment)));
                                    cadEnv.LastAddYouso = newYousoList.LastOrDefault();
                                }
                                cadYousoDB.ResumePropertyChanged();
                                cadYousoDB.cadEnv.ResumeDraw();
                            }
                            // Pending points are cleared once CheckAdd accepts them, even when
                            // CreateNewYouso returned nothing.
                            Pos.Clear();
                            eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
                        }
                    }
                }
                // Every qualifying click is marked handled, including clicks whose point was
                // rejected.
                e.Handled = true;
            }
        }
        //============================================================================================
        /// <summary>
        /// マウス右ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="buttonEvent"></param>
        /// <param name="e"></param>
        public override void OnMouseRButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            // Right release undoes the last pending point; the base right-click behaviour runs
            // only when nothing is pending.
            if (buttonEvent == ButtonEvent.Up)
            {
                if (Pos.Any())
                {
                    // Remove drops the first equal entry; since duplicates are never added, that
                    // is the last point.
                    Pos.Remove(Pos.Last());
                    // The band type is set back to POLYGON here, and the next mouse move redraws
                    // the shape from the shortened list.
                    eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.POLYGON;
                    e.Handled = true;
                    return;
                }
                base.OnMouseRButton(sender, buttonEvent, e);
            }
        }

        /// <summary>
        /// 左ドラッグ時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="dragStat"></param>
        /// <param name="mousePosFirst"></param>
        /// <param name="mousePosLast"></param>
        /// <param name="e"></param>
        public override void OnMouseLButtonDrag(object sender, DragStat dragStat, (float, float) mousePosFirst, (float, float) mousePosLast, CadMouseEventArgs e)
        {
            // While a polygon is in progress, drags are swallowed so base drag actions cannot act
            // mid-input.
            if (!Pos.Any())
                base.OnMouseLButtonDrag(sender, dragStat, mousePosFirst, mousePosLast, e);
        }

        /// <summary>
        /// 右ドラッグ時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="dragStat"></param>
        /// <param name="mousePosFirst"></param>
        /// <param name="mousePosLast"></param>
        /// <param name="e"></param>
        public override void OnMouseRButtonDrag(object sender, DragStat dragStat, (float, float) mousePosFirst, (float, float) mousePosLast, CadMouseEventArgs e)
        {
            if (!Pos.Any())
                base.OnMouseRButtonDrag(sender, dragStat, mousePosFirst, mousePosLast, e);
        }


        /// <summary>
        /// 配置確定座標に追加可能かどうか
        /// 凸型か、直行かチェックする
        /// </summary>
        /// <param name="Pos"></param>
        /// <param name="newPos"></param>
        /// <returns></returns>
        public override bool IsValidPoint(IList<Position> Pos, Position newPos)
        {
            // Checks run in order: base rule, duplicate, orthogonal step, convexity, crossing; the
            // first failure rejects the point.
            if (!base.IsValidPoint(Pos, newPos))
                return false;

            // Rejecting any repeated position is what lets clicks on the first or last point act
            // as closing signals.
            if (Pos.Any(a => a == newPos))
                return false;
            //頂点の連続直交チェック
            if (IsOrthogonal && Pos.Count() >= 2 && Pos.Last().x.idx != newPos.x.idx && Pos.Last().y.idx != newPos.y.idx)
                return false;

            // With fewer than three points placed the candidate makes at most a triangle, so the
            // convexity and crossing checks are skipped.
            if (Pos.Count() < 3)
                return true;

            //凸型チェック
            if (IsOnlyConvex)
            {
                // Convexity is tested on world coordinates of all placed points plus the
                // candidate.
                if (!GEO.IsConvex(Pos.Concat([newPos]).Select(a => (a.posWorld.Item1, a.posWorld.Item2)).ToList()))
                    return false;
            }

            //交差チェック
            return (IsCross(Pos, newPos, false, false) == false);
        }

        /// <summary>
        /// 交差チェック
        /// </summary>
        /// <param name="Pos"></param>
        /// <param name="newPos"></param>
        /// <param name="startPointOK">始点での接触を許容するかどうか</param>
        /// <param name="endPointChk">新しい点の代わりに始点でチェックするかどうか</param>
        /// <returns></returns>
        public bool IsCross(IList<Position> Pos, Position newPos, bool startPointOK, bool endPointChk)
        {
            // With fewer than three points there are not enough edges for a crossing, so the
            // result is false.
            if (Pos.Count() < 3)
                return false;

            //終点チェック時は始点で判定する
            if (endPointChk)
                newPos = Pos[0];

            // Each existing edge Pos[i-1]→Pos[i] is tested against the candidate edge
            // Pos.Last()→newPos; the first hit returns true.
            for (int i = 1; i < Pos.Count; i++)
            {
                Position[] segment = [Pos[i - 1], Pos[i]];
                var interferenceType = Common.GetInterference(cadYousoDB, newPos, segment[0], segment[1]);
                // A simple crossing or overlap with the candidate edge always counts as a hit. In
                // the strict mode any interference of the candidate point with the edge counts; in
                // the start-point or closing modes the SP type is allowed.
                if (Common.IsGeomSimpleCrossing(segment[0], segment[1], Pos.Last(), newPos)
                    || Common.IsGeomSimpleOverlap(segment[0], segment[1], Pos.Last(), newPos)
                    || ((startPointOK | endPointChk) && (interferenceType != Common.EInterferenceType.SP && (interferenceType != Common.EInterferenceType.NONE)))
                    || (((startPointOK == false) && (endPointChk == false)) && (interferenceType != Common.EInterferenceType.NONE))
                    )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 最終補正して配置
        /// </summary>
        /// <param name="aPos"></param>
        /// <returns></returns>
        public override (bool, bool, IList<Position>) AdjustPoint(IList<Position> aPos)
        {
            // Works on a copy of Pos so the pending list is not reversed in place.
            var adjustPos = new List<Position>(Pos);

            //左回りに調整
            if (!GEO.IsCCW(Pos.Select(a => (a.posWorld.Item1, a.posWorld.Item2)).ToList()))
                adjustPos.Reverse();

            // Both flags are always true, so the caller always moves on to CheckAdd.
            return (true, true, adjustPos);
        }
    }
}
