/*
 * Implements the CAD selection mode: it turns clicks, rubber-band drags, mouse moves and keys into
 * pick queries on the draw control and selection changes in the CAD environment, and exposes
 * commands for deleting, copy-pasting specs and converting walls. A 100 ms timer is restarted on
 * each mouse move while nothing is selected and stopped by every other input, so a delayed hover
 * pick runs at the last stored position only after the pointer rests. Point picks keep only hits
 * within 0.001 of the first hit's distance and then take the last matching item. Deletes and wall
 * conversions run inside named database transactions with drawing suspended.
 */
using CadDrawControl;
using GARROLIN;
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace CadOperate
{
    /// <summary>
    /// The copy buffer is static, and paste writes static newItemBase slots on the element types,
    /// so paste state is not tied to a single instance.
    /// </summary>
    public class CadOperateSelect : CadStubOperation
    {
        /// <summary>
        /// Used one-shot: Timer_Tick stops it first, so each restart yields at most one tick, and
        /// every input handler stops it so a pending hover pick is dropped when new input arrives.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// World point of the last mouse move made while the selection was empty; Timer_Tick
        /// computes the grid cell and picks from it.
        /// </summary>
        private (float, float) lastMousePointWorld;
        /// <summary>
        /// Recorded together with the world point on the same moves.
        /// </summary>
        private (float, float) lastMousePointView;
        public CadOperateSelect(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
            : base(cadEnv, cadYousoDB, eventSvr)
        {
            // The interval is 100 ms, and Stop keeps the timer idle until the first qualifying
            // mouse move. The handler is subscribed only here, so restarts never add duplicate
            // tick handlers.
            this.timer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            this.timer.Stop();
            this.timer.Tick += Timer_Tick;
        }
        public override int OperationLevel
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// Items are yielded lazily, and an empty selection yields nothing. Both conversion entries
        /// appear whenever any plain wall or bearing wall is selected. Whether each one is enabled
        /// is left to CmdChangeKabe's CanExecute, which receives the CommandParameter 1 or 2.
        /// </summary>
        public override IEnumerable<Control> CadContextMenuOpening()
        {
            if (cadEnv.SelectedItems.Count > 0)
            {
                yield return new MenuItem { Header = "選択部材の削除", Command = CmdDelete };
                yield return new MenuItem { Header = "仕様コピー入力", Command = CmdPaste };

                if (cadEnv.SelectedItems.OfType<CadYousoKABE>().ToList().Count > 0 || cadEnv.SelectedItems.OfType<CadYousoTAIRYOKU_KABE>().ToList().Count > 0)
                {

                    yield return new Separator();
                    yield return new MenuItem { Header = "壁を耐力壁に変換", CommandParameter = 1, Command = CmdChangeKabe };
                    yield return new MenuItem { Header = "耐力壁を壁に変換", CommandParameter = 2, Command = CmdChangeKabe };
                }
            }
        }

        private CommandDelete CmdDelete_;
        /// <summary>
        /// Created on first access and then cached, so the context menu entry and the DEL key use
        /// the same instance.
        /// </summary>
        public CommandDelete CmdDelete
        {
            get
            {
                if (CmdDelete_ == null)
                {
                    CmdDelete_ = new CommandDelete { pThis = this };
                }
                return CmdDelete_;
            }
        }
        /// <summary>
        /// CanExecute reads the live selection each time. CanExecuteChanged fires only through
        /// RaiseCanExecuteChanged.
        /// </summary>
        public class CommandDelete : ICommand
        {
            public CadOperateSelect pThis;
            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return pThis.cadEnv.SelectedItems.Any();
            }

            /// <summary>
            /// Copies the selection to a list before clearing it, so the loop still deletes what
            /// was selected after the selection is emptied. Drawing, the optional 3D view and
            /// property-change notifications stay suspended across all deletions and are resumed in
            /// reverse order, all inside one transaction.
            /// </summary>
            public void Execute(object parameter)
            {
                pThis.cadEnv.SuspendDraw();
                pThis.cadEnv.drawControl3D?.Suspend();


                List<DrawItemBase> items = pThis.cadEnv.SelectedItems.ToList();

                pThis.cadEnv.SelectingItemsClear();
                pThis.cadEnv.SelectItemClear();


                pThis.cadYousoDB.BeginTransaction("部材削除");
                pThis.cadYousoDB.SuspendPropertyChanged();
                foreach (var item in items)
                {
                    // Clears each segment's pre-selection highlight flag before its element is
                    // removed.
                    item.drawSegment.IsSelecting = false;

                    pThis.cadYousoDB.DeleteYouso(item);
                }
                // Marks the document modified once for the whole batch, even when the list was
                // empty.
                pThis.cadYousoDB.IsModified = true;

                pThis.cadEnv.SelectItemClear();
                pThis.cadYousoDB.ResumePropertyChanged();
                pThis.cadYousoDB.EndTransaction();

                // Forces an immediate 2D redraw before the highlight and hover are reset and
                // drawing resumes.
                pThis.cadEnv.drawControl2D.DoDrawImidite();

                pThis.cadEnv.SelectingItemsSet((DrawItemBase)null);
                pThis.cadEnv.SetMouseOverItem(null);

                pThis.eventSvr.DoModeInput(true);
                pThis.cadEnv.drawControl3D?.Resume();


                pThis.cadEnv.ResumeDraw();


                if (pThis.cadEnv.IsVisibleTempRect)
                {
                    pThis.cadEnv.IsVisibleTempRect = false;
                }

            }
            public void RaiseCanExecuteChanged()
            {
                if (CanExecuteChanged != null)
                {
                    CanExecuteChanged(this, EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Any key stops the hover timer. ESC with a selection hides the rubber band and deselects
        /// through SelectItem(null). DEL uses the same command as the context menu and is marked
        /// handled only when something was selected.
        /// </summary>
        public override void OnKeyEvent(object sender, KeyEvent keyEvent, KeyEventArgs e)
        {
            this.timer.Stop();

            if (keyEvent == KeyEvent.ESC && cadEnv.SelectedItems.Any())
            {
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
                cadEnv.SelectItem(null);
                e.Handled = true;
            }
            if (keyEvent == KeyEvent.DEL)
            {
                if (CmdDelete.CanExecute(null))
                {
                    CmdDelete.Execute(null);
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// Leaving the canvas requests a drag cancel, drops any pending hover pick and clears both
        /// the pre-selection highlight and the hover item.
        /// </summary>
        public override void OnCadMouseLeave(object sender, CadMouseEventArgs e)
        {
            timer.Stop();
            base.OnCadMouseLeave(sender, e);
            e.ReqDragCancel = true;

            cadEnv.SelectingItemsClear();
            cadEnv.SetMouseOverItem(null);
        }
        /// <summary>
        /// Requests a drag cancel after the base handler runs; the wheel handler below does the
        /// same.
        /// </summary>
        public override void OnMouseButtonDown(object sender, CadMouseButtonEventArgs e)
        {
            base.OnMouseButtonDown(sender, e);
            e.ReqDragCancel = true;
        }
        public override void OnCadMouseWheel(object sender, CadMouseWheelEventArgs e)
        {
            base.OnCadMouseWheel(sender, e);
            e.ReqDragCancel = true;
        }

        /// <summary>
        /// Acts only on button release. When Ctrl or Shift is held it passes mode 2 to SelectItem,
        /// while box selection passes 1 in that case; without modifiers both pass 0.
        /// </summary>
        public override void OnMouseLButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            timer.Stop();
            if (buttonEvent == ButtonEvent.Up)
            {
                // Each hit is a tuple of a draw item and its distance, picked within dTolPick of
                // the world point.
                var sels = eventSvr.cadDrawControl1.SelectedByPoint(cadEnv.uiSelectMask, cadEnv.DisplayMask, cadEnv.dTolPick, e.WorldPosition);
                int mselInputed = 0;
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    mselInputed = 2;
                }

                // Suspend and the Resume below bracket clearing the pre-selection highlight and
                // setting the new selection.
                eventSvr.cadDrawControl1.Suspend();
                cadEnv.SelectingItemsClear();
                // Keeps only hits whose distance is within 0.001 of the first hit's. For distances
                // 0.5, 0.5004 and 0.8, the first two are kept, and LastOrDefault below takes the
                // 0.5004 one if it is a segment. If no kept hit is a segment with a DrawItemBase
                // user object, SelectItem receives null.
                if (sels.Any())
                {
                    var mostDistance = sels.First().Item2;
                    sels = sels.Where(a => Math.Abs(a.Item2 - mostDistance) < 0.001);

                }

                this.cadEnv.SelectItem(sels.Where(a => a.Item1 is IDrawItemSegment).Select(a => a.Item1.UserObject).OfType<DrawItemBase>().LastOrDefault(), mselInputed);
                e.Handled = true;


                eventSvr.cadDrawControl1.Resume();

            }
        }

        public override void OnMouseRButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            timer.Stop();
            e.ReqDragCancel = true;
        }

        /// <summary>
        /// While dragging, the band's corners follow mousePosFirst and mousePosLast, the same
        /// coordinates that ViewToWorld converts on finish. On finish, the box runs from the
        /// converted start to the event's world position. Cancelling only hides the band.
        /// </summary>
        public override void OnMouseLButtonDrag(object sender, DragStat dragStat, (float, float) mousePosFirst, (float, float) mousePosLast, CadMouseEventArgs e)
        {
            timer.Stop();
            if (dragStat == DragStat.Dragging)
            {
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.RECTANGLE;
                eventSvr.cadDrawControl1.RubberBandPos1 = mousePosFirst;
                eventSvr.cadDrawControl1.RubberBandPos2 = mousePosLast;
                e.Handled = true;
            }
            else if (dragStat == DragStat.DragFinish)
            {
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;

                var modelPos = eventSvr.cadDrawControl1.ViewToWorld(mousePosFirst.Item1, mousePosFirst.Item2);
                var sels = eventSvr.cadDrawControl1.SelectByBox(cadEnv.uiSelectMask, cadEnv.DisplayMask, modelPos, e.WorldPosition);
  
                int mselInputed = 0;
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    mselInputed = 1;
                }
                // Only segment items with a DrawItemBase user object are passed; every other hit
                // is dropped.
                cadEnv.SelectItems(sels.Where(a => a is IDrawItemSegment).Select(a => a.UserObject).OfType<DrawItemBase>(), mselInputed);
            }
            else if (dragStat == DragStat.DragCancel)
            {
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
            }
        }

        /// <summary>
        /// Each move stops the timer and clears the hover item and tooltip, so hover only reappears
        /// after the pointer rests. The timer restarts only while the selection is empty, so no
        /// hover pick follows while something is selected. The immediate pick below sets the
        /// pre-selection highlight instead.
        /// </summary>
        public override void OnCadMouseMove(object sender, CadMouseEventArgs e)
        {
            timer.Stop();
            cadEnv.CurMousePosGrid = cadYousoDB.GridIndex(e.WorldPosition);
            cadEnv.SetMouseOverItem(null);
            eventSvr.cadDrawControl1.IsVisibleTooltip = false;

            base.OnCadMouseMove(sender, e);


            if (!cadEnv.SelectedItems.Any())
            {
                this.lastMousePointWorld = e.WorldPosition;
                this.lastMousePointView = e.ViewPosition;

                this.timer.Start();
            }
            var ss = this.eventSvr.cadDrawControl1.SelectedByPoint(cadEnv.uiSelectMask, cadEnv.DisplayMask, cadEnv.dTolPick, e.WorldPosition);
            // Filters to DrawItemBase user objects before the distance test and applies no segment
            // check. The first hit always passes its own distance test, so Last() below always has
            // an element.
            ss = ss.Where(a => a.Item1.UserObject is DrawItemBase);
            if (ss.Any())
            {
                var mostDistance = ss.First().Item2;
                ss = ss.Where(a => Math.Abs(a.Item2 - mostDistance) < 0.001);
                var selected = ss.Last().Item1.UserObject as DrawItemBase;
                cadEnv.SelectingItemsSet(selected);
            }
            else
            {
                cadEnv.SelectingItemsClear();
            }

        }

        /// <summary>
        /// Stopping first makes each start produce a single tick. It recomputes the grid cell from
        /// the stored point, picks with the same 0.001 rule as a click, and sets the last
        /// segment-backed item, or null, as the hover item.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            this.timer.Stop();
            cadEnv.CurMousePosGrid = cadYousoDB.GridIndex(lastMousePointWorld);

            var ss = this.eventSvr.cadDrawControl1.SelectedByPoint(cadEnv.uiSelectMask, cadEnv.DisplayMask, cadEnv.dTolPick, lastMousePointWorld);
            if (ss.Any())
            {
                var mostDistance = ss.First().Item2;
                ss = ss.Where(a => Math.Abs(a.Item2 - mostDistance) < 0.001);
            }

            var toolTip = ss.Where(a => a.Item1 is IDrawItemSegment).Select(a => a.Item1.UserObject).OfType<DrawItemBase>().LastOrDefault();

            cadEnv.SetMouseOverItem(toolTip);

        }

        /// <summary>
        /// Static, so every CadOperateSelect instance reads and writes one shared copy buffer
        /// through the property below.
        /// </summary>
        private static List<DrawItemBase> CopyElements_;
        public List<DrawItemBase> CopyElements
        {
            get { return CadOperateSelect.CopyElements_; }
            set
            {
                if (CadOperateSelect.CopyElements_ != value) CadOperateSelect.CopyElements_ = value;
            }
        }

        private CommandBase CmdCopy_;
        /// <summary>
        /// CanExecute is true only when exactly one item is selected, since Count == 1 already
        /// implies Any. Execute copies each item with CreateCopy on the item's own floor and false
        /// as the second argument. It then stores the list in the shared buffer and notifies
        /// CmdPaste, whose enablement follows this command's.
        /// </summary>
        public CommandBase CmdCopy
        {
            get
            {
                return CmdCopy_ ?? (CmdCopy_ = new CommandBase(
                    (object parameter) =>
                    {
                        return cadEnv.SelectedItems.Any() && cadEnv.SelectedItems.Count() == 1;
                    },
                    (object parameter) =>
                    {
                        CopyElements = cadEnv.SelectedItems.Select(a => a.CreateCopy(a.floorDef, false)).ToList();
                        CmdPaste.OnCanExecuteChanged();
                    }
                    ));
            }
        }

        private CommandBase CmdPaste_;
        /// <summary>
        /// Enabled under the same rule as copy, exactly one selected item. Execute copies the first
        /// selected item onto the current floor with true and then resets every position's x and y
        /// to new GRID values. It copies from the current selection, not from CopyElements.
        /// </summary>
        public CommandBase CmdPaste
        {
            get
            {
                return CmdPaste_ ?? (CmdPaste_ = new CommandBase(
                    (object parameter) =>
                    {
                        return CmdCopy.CanExecute(parameter);
                    },
                    (object parameter) =>
                    {
                        if (!cadEnv.SelectedItems.Any()) return;

                        var newItem = cadEnv.SelectedItems.First().CreateCopy(cadEnv.CurFloor, true);

                        foreach (var pos in newItem.jdtItem.Pos)
                        {
                            pos.x = new GRID();
                            pos.y = new GRID();
                        }
                        // Each test compares GetType for equality, so subclasses match none of
                        // these types and at most one branch applies. The matching type's static
                        // newItemBase receives the copy and the matching isSel flag is set.
                        // DoModeInput(true) runs in every case, including when no type matched.
                        if (newItem.GetType() == typeof(CadYousoHASHIRA))
                        {
                            CadYousoHASHIRA.newItemBase = newItem as CadYousoHASHIRA;
                            cadEnv.isSel柱 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoTSUKA))
                        {
                            CadYousoTSUKA.newItemBase = newItem as CadYousoTSUKA;
                            cadEnv.isSel束 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoKABE))
                        {
                            CadYousoKABE.newItemBase = newItem as CadYousoKABE;
                            cadEnv.isSel壁 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoTAIRYOKU_KABE))
                        {
                            CadYousoTAIRYOKU_KABE.newItemBase = newItem as CadYousoTAIRYOKU_KABE;
                            cadEnv.isSel耐力壁 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoHARI))
                        {
                            CadYousoHARI.newItemBase = newItem as CadYousoHARI;
                            cadEnv.isSel梁 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoNEDA_DIRECTION))
                        {
                            CadYousoNEDA_DIRECTION.newItemBase = newItem as CadYousoNEDA_DIRECTION;
                            cadEnv.isSel床根太 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoPNEDA))
                        {
                            CadYousoPNEDA.newItemBase = newItem as CadYousoPNEDA;
                            cadEnv.isSel屋根根太 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoGAISYUU))
                        {
                            CadYousoGAISYUU.newItemBase = newItem as CadYousoGAISYUU;
                            cadEnv.isSel床面外周 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoTGAISYUU))
                        {
                            CadYousoTGAISYUU.newItemBase = newItem as CadYousoTGAISYUU;
                            cadEnv.isSel壁量床外周 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoSUNPOSEN))
                        {
                            CadYousoSUNPOSEN.newItemBase = newItem as CadYousoSUNPOSEN;
                            cadEnv.isSel寸法線 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoSHARI))
                        {
                            CadYousoSHARI.newItemBase = newItem as CadYousoSHARI;
                            cadEnv.isSel線荷重 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoBUZAIX布基礎))
                        {
                            CadYousoBUZAIX布基礎.newItemBase = newItem as CadYousoBUZAIX布基礎;
                            cadEnv.isSelBUZAIX布基礎 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoBUZAIX偏芯布基礎))
                        {
                            CadYousoBUZAIX偏芯布基礎.newItemBase = newItem as CadYousoBUZAIX偏芯布基礎;
                            cadEnv.isSelBUZAIX偏芯布基礎 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoBUZAIXべた基礎))
                        {
                            CadYousoBUZAIXべた基礎.newItemBase = newItem as CadYousoBUZAIXべた基礎;
                            cadEnv.isSelBUZAIXべた基礎 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoBUZAIXべた基礎梁))
                        {
                            CadYousoBUZAIXべた基礎梁.newItemBase = newItem as CadYousoBUZAIXべた基礎梁;
                            cadEnv.isSelBUZAIXべた基礎梁 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoBUZAIX地中梁短期))
                        {
                            CadYousoBUZAIX地中梁短期.newItemBase = newItem as CadYousoBUZAIX地中梁短期;
                            cadEnv.isSelBUZAIX地中梁短期 = true;
                        }
                        if (newItem.GetType() == typeof(CadYousoBUZAIX地中梁長期))
                        {
                            CadYousoBUZAIX地中梁長期.newItemBase = newItem as CadYousoBUZAIX地中梁長期;
                            cadEnv.isSelBUZAIX地中梁長期 = true;
                        }
                        eventSvr.DoModeInput(true);

                        return;
                    }
                    ));
            }
        }


        private CommandBase CmdChangeKabe_;
        /// <summary>
        /// The parameter is unboxed with (int), so a null or non-int parameter throws. An int other
        /// than 1 or 2 makes CanExecute false, and Execute then only suspends and resumes drawing.
        /// Mode 1 takes walls whose 壁種別 is not 1; mode 2 takes every selected bearing wall.
        /// </summary>
        public CommandBase CmdChangeKabe
        {
            get
            {
                return CmdChangeKabe_ ?? (CmdChangeKabe_ = new CommandBase(
                    (object parameter) =>
                    {
                        //  壁を耐力壁に変換
                        if ((int)parameter == 1)
                        {
                            return cadEnv.SelectedItems.OfType<CadYousoKABE>().Where(a => !(a.item.壁種別 == 1)).Any();
                        }
                        // 耐力壁を壁に変換
                        if ((int)parameter == 2)
                        {
                            return cadEnv.SelectedItems.OfType<CadYousoTAIRYOKU_KABE>().Any();
                        }
                        return false;
                    },
                    (object parameter) =>
                    {
                        cadEnv.SuspendDraw();
                        //  壁を耐力壁に変換
                        if ((int)parameter == 1)
                        {
                            cadYousoDB.BeginTransaction("壁を耐力壁に変換");
                            // The selection is cleared first, and every wall is deleted before any
                            // converted item is added. Each converted item goes onto its
                            // original's floor, all within one transaction. For two selected walls
                            // with 壁種別 0 and 1, only the first is converted and the second stays,
                            // deselected.
                            var kabe = cadEnv.SelectedItems.OfType<CadYousoKABE>().Where(a => !(a.item.壁種別 == 1)).ToList();
                            cadEnv.SelectItemClear();
                            foreach (var _k in kabe)
                            {
                                cadYousoDB.DeleteYouso(_k);
                            }
                            foreach (var _k in kabe)
                            {
                                var converted = CadYousoTAIRYOKU_KABE.ConvertFrom(_k);
                                cadYousoDB.AddYouso(converted, _k.floorDef);
                            }
                            cadYousoDB.EndTransaction();

                        }
                        // 耐力壁を壁に変換
                        if ((int)parameter == 2)
                        {
                            cadYousoDB.BeginTransaction("耐力壁を壁に変換");
                            // Uses the same clear, delete-all and then add-all order for the
                            // reverse conversion, with no filter on the wall's type field.
                            var tairyoku = cadEnv.SelectedItems.OfType<CadYousoTAIRYOKU_KABE>().ToList();
                            cadEnv.SelectItemClear();
                            foreach (var _t in tairyoku)
                            {
                                cadYousoDB.DeleteYouso(_t);
                            }
                            foreach (var _t in tairyoku)
                            {
                                var converted = CadYousoKABE.ConvertFrom(_t);
                                cadYousoDB.AddYouso(converted, _t.floorDef);
                            }
                            cadYousoDB.EndTransaction();
                        }


                        // Reached for both modes and for unmatched parameters, so every suspend is
                        // paired with this resume.
                        cadEnv.ResumeDraw();

                    }
                    ));
            }
        }
    }
}
