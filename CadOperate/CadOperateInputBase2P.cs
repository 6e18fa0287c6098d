/*
 * Implements two-point input of CAD elements. Left-button releases snap to grid indices and
 * collect them in Pos. When two points are held, it adjusts them with AdjustPoint, validates them
 * with CheckAdd and builds elements with CreateNewYouso. It then adds the elements to the database
 * in one transaction that PostProcAdd can roll back. Pos is cleared after every second click.
 * Mouse moves draw a rubber band from the first point to the cursor. Escape, right-click,
 * double-click and cancel drop held points, and drags pan the view only while no point is held.
 */
using CadDrawControl;
using GARROLIN;
using GARROLIN.CadYouso.ValidCheck;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile.ItemBase;
using static GARROLIN.JDT.SecKISO_BUZAIX;
using GARROLIN.YousoUI;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace CadOperate
{
    /// <summary>
    /// CADの入力モード処理
    /// </summary>
    class CadOperateInputBase2P : CadOperateInputBase
    {
        /// <summary>
        /// 入力用の初期値
        /// </summary>
        private bool IsOrthogonal_ = true;
        /// <summary>
        /// When true, the second point must share the first point's x or y grid index.
        /// </summary>
        public virtual bool IsOrthogonal { get => IsOrthogonal_; set => IsOrthogonal_ = value; }

        private bool IsEnableQuadrant_;
        /// <summary>
        /// When true, the diagonal overlap check in IsValidPoint is skipped.
        /// </summary>
        public virtual bool IsEnableQuadrant { get => IsEnableQuadrant_; set => IsEnableQuadrant_ = value; }

        /// <summary>
        /// The band shape drawn while a point is held. OnCadMouseMove applies it.
        /// </summary>
        protected CadDrawControl.ERubberBandType rubberType = CadDrawControl.ERubberBandType.LINE;

        public CadOperateInputBase2P(CadEnv cadEnv, GARROLIN.YousoUI.CadYousoDB cadYousoDB, CadEventServer eventSvr) : base(cadEnv, cadYousoDB, eventSvr)
        {
            // The tooltip starts hidden.
            eventSvr.cadDrawControl1.IsVisibleTooltip = false;
        }

        public override void CancelOperation()
        {
            base.CancelOperation();
            // Drops only the most recent point and clears the band.
            if (Pos.Any())
            {
                Pos.Remove(Pos.Last());
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
            }
        }

        public override void OnKeyEvent(object sender, KeyEvent keyEvent, KeyEventArgs e)
        {
            base.OnKeyEvent(sender, keyEvent, e);
            // Acts only when the base has not handled the key and a point is held, and it discards
            // all held points.
            if (!e.Handled && keyEvent == KeyEvent.ESC && Pos.Any())
            {
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
                Pos.Clear();
                e.Handled = true;
            }
        }

        public override void OnMouseLButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            base.OnMouseLButton(sender, buttonEvent, e);
            if (!e.Handled && buttonEvent == ButtonEvent.Up)
            {
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
                // With no point held and a selection present, control passes to DoModeInput(true)
                // and no point is started.
                if (!Pos.Any() && cadEnv.SelectedItems.Any())
                {
                    DoModeInput(true);
                    return;
                }
                Position newPos = cadYousoDB.GridIndex(e.WorldPosition);
                // A rejected point is not added, so a single held point stays single and nothing
                // is created.
                if (IsValidPoint(Pos, newPos))
                {
                    Pos.Add(newPos);
                }
                if (2 == Pos.Count)
                {
                    // If Item1 is false, creation is skipped but Pos is still cleared below.
                    var tup = AdjustPoint(Pos);
                    if (tup.Item1)
                    {
                        Pos = tup.Item3.ToList();
                        ValidCheckResult checkResult = CheckAdd(Pos);
                        if (checkResult.IsValid)
                        {
                            var ary = CreateNewYouso(checkResult);
                            if (ary.Any())
                            {
                                List<DrawItemBase> resultYousos = new List<DrawItemBase>();
                                // Drawing and property notifications are suspended around the
                                // transaction. They are resumed in reverse order after either
                                // commit or cancel.
                                cadYousoDB.cadEnv.SuspendDraw();
                                cadYousoDB.BeginTransaction(ElementName + "入力");
                                cadYousoDB.SuspendPropertyChanged();
                                cadYousoDB.IsModified = true;
                                foreach (var a in ary)
                                {
                                    // Unless DonePointSetup is set, each item takes its two
                                    // positions from the check result.
                                    if (!DonePointSetup)
                                    {
                                        a.jdtItem.Pos[0] = checkResult.Pos[0];
                                        a.jdtItem.Pos[1] = checkResult.Pos[1];
                                    }
                                    if (a.jdtItem is BUZAIX)
                                    {
                                        (a.jdtItem as BUZAIX).入力順 = tup.Item2 ? -1 : 1;
                                    }
                                    resultYousos.Add(cadYousoDB.AddYouso(a));
                                }
                                // A false result from PostProcAdd cancels the whole transaction,
                                // so none of the items in ary are kept.
                                if (!PostProcAdd(resultYousos))
                                {
                                    cadYousoDB.CancelTransaction();
                                }
                                else
                                {
                                    cadYousoDB.EndTransaction();
                                    // Draws the new segments at once and remembers the last added
                                    // element.
                                    cadEnv.drawControl2D.DoDrawImidite(resultYousos.Select(a => a.drawSegment));
                                    cadEnv.LastAddYouso = resultYousos.LastOrDefault();
                                }
                                cadYousoDB.ResumePropertyChanged();
                                cadYousoDB.cadEnv.ResumeDraw();
                            }
                            else
                            {
                                // CheckAdd passed but no element was built, so an error is
                                // reported.
                                Common.ErrorInfo(cadEnv);
                            }
                        }
                    }
                    // Clears the points after the second click whether creation succeeded or not.
                    Pos.Clear();
                }
            }
        }

        public override void OnCadMouseLeftDoubleClick(object sender, CadMouseButtonEventArgs e)
        {
            base.OnCadMouseLeftDoubleClick(sender, e);
            if (Pos.Any())
            {
                // Removes only the most recently held point.
                Pos.Remove(Pos.Last());
            }
        }

        public override void OnMouseRButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            // While points are held, releasing the right button drops the last point and consumes
            // the event. Otherwise the base handles it.
            if (buttonEvent == ButtonEvent.Up && Pos.Any())
            {
                Pos.Remove(Pos.Last());
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
                e.Handled = true;
            }
            if (!e.Handled)
            {
                base.OnMouseRButton(sender, buttonEvent, e);
            }
        }

        public override void OnCadMouseMove(object sender, CadMouseEventArgs e)
        {
            base.OnCadMouseMove(sender, e);
            // The tooltip's {0} is the number of the point to be placed next.
            eventSvr.cadDrawControl1.TooltipText = string.Format(MouseTooltipInfo, Pos.Count + 1);

            // The band is reset on every move and redrawn only while a point is held.
            eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;

            Position pos = cadYousoDB.GridIndex(e.WorldPosition);

            cadEnv.CurMousePosGrid = pos;

            if (Pos.Any())
            {
                (float, float) start = GRID.GetReal((Pos[0].x, Pos[0].y), cadYousoDB.cadEnv.IsDimMode固定);
                (float, float) end = GRID.GetReal((pos.x, pos.y), cadYousoDB.cadEnv.IsDimMode固定);
                eventSvr.cadDrawControl1.RubberBandType = rubberType;
                eventSvr.cadDrawControl1.RubberBandPos1 = eventSvr.cadDrawControl1.WorldToView(start.Item1, start.Item2);
                eventSvr.cadDrawControl1.RubberBandPos2 = eventSvr.cadDrawControl1.WorldToView(end.Item1, end.Item2);
            }

            // Every move is marked handled here.
            e.Handled = true;
        }

        /// <summary>
        /// マウスの左ボタンドラッグ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnMouseLButtonDrag(object sender, DragStat dragStat, (float, float) mousePosFirst, (float, float) mousePosLast, CadMouseEventArgs e)
        {
            // ドラッグ入力時はマウスドラッグでは画面移動しない
            if (!Pos.Any())
            {
                base.OnMouseLButtonDrag(sender, dragStat, mousePosFirst, mousePosLast, e);
            }
        }

        /// <summary>
        /// マウスの右ボタンドラッグ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnMouseRButtonDrag(object sender, DragStat dragStat, (float, float) mousePosFirst, (float, float) mousePosLast, CadMouseEventArgs e)
        {
            // ドラッグ入力時はマウスドラッグでは画面移動しない
            if (!Pos.Any())
            {
                base.OnMouseRButtonDrag(sender, dragStat, mousePosFirst, mousePosLast, e);
            }
        }

        public override bool IsValidPoint(IList<Position> Pos, Position newPos)
        {
            // The first point is always accepted.
            if (!Pos.Any()) return true;

            // A point equal to one already held is rejected.
            if (Pos.Any(a => a == newPos)) return false;

            if (IsOrthogonal)
            {
                // For example, (1,2)->(1,5) passes, while (1,2)->(3,5) is rejected because neither
                // index matches.
                if (Pos[0].x.idx != newPos.x.idx && Pos[0].y.idx != newPos.y.idx) return false;
            }
            else if (!IsOrthogonal && !IsEnableQuadrant && Position.Is斜め(Pos[0], newPos))
            {
                // Swaps endpoints so that any shared endpoint becomes p11 and p21. It then returns
                // true only if both segments leave that point in the same quadrant, meaning they
                // overlap along the same direction. Segments with no shared endpoint give false.
                System.Func<Position, Position, Position, Position, bool> isTouch = (Position p11, Position p12, Position p21, Position p22) =>
                {
                    // 反転が必要な場合
                    if (p11 == p22)
                    {
                        var tmp = p22; p22 = p21; p21 = tmp;
                    }
                    if (p12 == p21)
                    {
                        var tmp = p12; p12 = p11; p11 = tmp;
                    }
                    if (p12 == p22)
                    {
                        var tmp = p12; p12 = p11; p11 = tmp;
                        tmp = p22; p22 = p21; p21 = tmp;
                    }
                    if (p11 != p21) return false;
                    int q1 = Position.Quadrant(p11, p12);
                    int q2 = Position.Quadrant(p21, p22);
                    return (q1 == q2);
                };
                // Rejects a diagonal segment that overlaps an existing diagonal wall, bearing wall
                // or beam on this floor from a shared endpoint.
                if (cadYousoDB.EnumYouso(Floor, typeof(CadYousoTAIRYOKU_KABE), typeof(CadYousoKABE), typeof(CadYousoHARI)).Where(a => Position.Is斜め(a.jdtItem.Pos[0], a.jdtItem.Pos[1])).Where(a => isTouch(a.jdtItem.Pos[0], a.jdtItem.Pos[1], Pos[0], newPos)).Any()) return false;
            }

            return true;
        }

        /// <summary>
        /// 入力図形の余剰分を削除する
        /// </summary>
        /// <param name="Pos"></param>
        /// <returns></returns>
        public override (bool returns, bool isChanged, IList<Position> aPos) AdjustPoint(IList<Position> aPos)
        {
            bool IsChange = false;
            // Works on a copy, so the caller's list is never modified.
            List<Position> Pos = new List<Position>(aPos);
            // 軸に対しXYそれぞれの位置が同じ場合は配置座標を整える（DimMode固定の場合は端点スナップあるので端点座標で整える。DimModeランダムの場合は寸法線座標で整える。ランダムの場合は寸法線座標がないため、壁の基準線座標で整える）
            if (Position.IsXAxis(Pos[0], Pos[1]) || Position.IsYAxis(Pos[0], Pos[1]))
            {
                Position P1 = new Position(Pos[0]);
                Position P2 = new Position(Pos[1]);
                Position.AdjustP1P2(ref P1, ref P2);
                // Only the first point is compared. When it differs, the list is replaced by the
                // adjusted P1 and P2.
                IsChange = Pos[0] != P1;
                if (IsChange)
                {
                    Pos.Clear();
                    Pos.Add(P1);
                    Pos.Add(P2);
                }
            }
            // The first element is always true here, so subclasses must override to reject input.
            return (true, IsChange, Pos);
        }
    }
}
