/*
 * Routes mouse, key, view-change and 3D pick events from an attached 2D drawing control and 3D
 * control to a list of CAD operations ordered by OperationLevel. Raw button down, up and move
 * events drive a small state machine made of eButtonLast, fButtonPressed and fDragging. That state
 * machine emits click Down/Up/Cancel and drag Begin/Dragging/Finish/Cancel notifications for the
 * L, R, M or LR combination. Each Raise method walks the active operations from the highest level
 * down and stops once one sets Handled, and any operation can set ReqDragCancel to end a running
 * drag. AttachCadControl must run before events arrive, and DetachCadControl or Dispose
 * unsubscribes the handlers.
 */
using CadDrawControl;
using CadDrawControl3D;
using GARROLIN;
using GARROLIN.YousoUI;
using Main;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CadOperate
{
    public class CadEventServer : INotifyPropertyChanged, IDisposable
    {
        private CadDrawControl.DrawControl1 contrl;
        private CadDrawControl.CadDrawControl3D1 contrl3D;
        private CadEnv cadEnv;
        private bool nowCapture;
        private bool LRButtonDown;
        private bool MButtonDown;
        /// <summary>
        /// False between a mouse-leave and the next mouse-enter; the wheel, button, double-click
        /// and move handlers return early while it is false.
        /// </summary>
        public bool fMouseValid = true;
        /// <summary>
        /// Kept sorted by OperationLevel, highest first, with at most one operation per level
        /// because AddOperate first removes any operation with the same level.
        /// </summary>
        List<ICadOperation> lstOperate = new List<ICadOperation>();
        /// <summary>
        /// View position at the last button-down; every drag handler receives it as the drag start.
        /// </summary>
        private (float X, float Y) mousePosFirst;
        /// <summary>
        /// Set to the down position, then moved only when a mouse move passes the DeltaPos
        /// threshold, so it is the last accepted drag point.
        /// </summary>
        private (float X, float Y) mousePosLast;
        private (float X, float Y) lastWorldPos;
        enum EButton { NONE, L, R, M, LR }
        /// <summary>
        /// Button combination seen at button-down or on the last threshold-passing move; reset to
        /// NONE on button-up and after a leave that finishes a drag.
        /// </summary>
        private EButton eButtonLast;
        /// <summary>
        /// Set when a pressed button moves past the threshold, and cleared by button-up,
        /// button-down, mouse-leave or CancelDrag.
        /// </summary>
        public bool fDragging;
        /// <summary>
        /// True from button-down to button-up; drag detection in OnCadMouseMove only runs while it
        /// is set.
        /// </summary>
        private bool fButtonPressed;

        public CadEventServer(CadEnv cadEnv)
        {
            this.cadEnv = cadEnv;
        }

        public virtual void Dispose()
        {
            DetachCadControl();
        }

        public CadDrawControl.DrawControl1 cadDrawControl1 { get { return contrl; } }
        public CadDrawControl.CadDrawControl3D1 cadDrawControl3D { get { return contrl3D; } }

        public bool IsActive { get { return true; } }

        /// <summary>
        /// Subscribes the new 2D control; a 3D control stored earlier is still in contrl3D, so
        /// Active(true) subscribes it again as well.
        /// </summary>
        public void AttachCadControl(CadDrawControl.DrawControl1 cadControl)
        {
            contrl = cadControl;
            Active(true);
        }
        public void AttachCadControl(CadDrawControl.DrawControl1 cadControl, CadDrawControl.CadDrawControl3D1 cadControl3D)
        {
            // Handlers are removed from the controls held so far before the fields are replaced,
            // so the old controls stop calling into this server.
            Active(false);
            contrl = cadControl;
            contrl3D = cadControl3D;
            Active(true);
        }
        public void DetachCadControl()
        {
            // Must run before the fields are nulled, because Active only unsubscribes from
            // controls it can still reach.
            Active(false);
            contrl = null;
            contrl3D = null;
        }
        public void CancelOperation()
        {
            // Reaches only CadStubOperation instances, and does so whether or not they are active.
            foreach (ICadOperation o in this.lstOperate.Where(a => a is CadStubOperation))
                o.CancelOperation();
            return;
        }
        public void DoModeInput(bool fTrue)
        {
            // Every CadOperateInputBase operation is told, active or not. The CadEnv selection
            // request follows only when the mode is being turned on.
            foreach (CadOperateInputBase o in this.lstOperate.OfType<CadOperateInputBase>())
                o.DoModeInput(fTrue);
            if (fTrue) cadEnv.OnDoReqSelectWnd仕様選択(true);
        }
        /// <summary>
        /// Calls must alternate. Subscribing with += twice adds each handler twice, so a second
        /// Active(true) without an Active(false) between them would deliver every event twice.
        /// </summary>
        public virtual void Active(bool fTrue)
        {
            if (contrl != null)
            {
                if (fTrue)
                {
                    contrl.ViewParamChanged += OnViewParamChanged;
                    contrl.CadMouseButtonDown += OnCadMouseButtonDown;
                    contrl.CadMouseButtonUp += OnCadMouseButtonUp;
                    contrl.CadMouseEnter += OnCadMouseEnter;
                    contrl.CadMouseLeave += OnCadMouseLeave;
                    contrl.CadMouseMove += OnCadMouseMove;
                    contrl.CadMouseWheel += OnCadMouseWheel;
                    contrl.CadMouseDoubleClick += OnMouseDoubleClick;
                }
                else
                {
                    contrl.ViewParamChanged -= OnViewParamChanged;
                    contrl.CadMouseButtonDown -= OnCadMouseButtonDown;
                    contrl.CadMouseButtonUp -= OnCadMouseButtonUp;
                    contrl.CadMouseEnter -= OnCadMouseEnter;
                    contrl.CadMouseLeave -= OnCadMouseLeave;
                    contrl.CadMouseMove -= OnCadMouseMove;
                    contrl.CadMouseWheel -= OnCadMouseWheel;
                    contrl.CadMouseDoubleClick -= OnMouseDoubleClick;
                }
            }
            if (contrl3D != null)
            {
                if (fTrue)
                {
                    contrl3D.Pick += Contrl3D_Pick;
                }
                else
                {
                    contrl3D.Pick -= Contrl3D_Pick;
                }
            }
        }
        /// <summary>
        /// For example, with operations at levels 10 and 0, adding one at level 5 yields the order
        /// 10, 5, 0. Adding another at level 5 first deactivates and drops the existing one.
        /// </summary>
        public void AddOperate(ICadOperation operate)
        {
            // RemoveLevelSameOperate always builds a new list, so the Add below never changes a
            // list that a Raise loop may be enumerating during this call.
            RemoveLevelSameOperate(operate);
            lstOperate.Add(operate);
            this.lstOperate = this.lstOperate.OrderByDescending(a => a.OperationLevel).ToList();
        }
        public void RemoveLevelSameOperate(ICadOperation operate)
        {
            // Removed operations are set inactive first, so anything still holding them sees them
            // as inactive. The list is then rebuilt without them.
            this.lstOperate.Where(a => a.OperationLevel == operate.OperationLevel).ToList()
                .ForEach(a => { a.IsActive = false; });
            this.lstOperate = this.lstOperate.Where(a => a.OperationLevel != operate.OperationLevel).ToList();
        }

        public virtual int OperationLevel { get { return 0; } }

        public virtual void OnReqFit(object sender, RoutedEventArgs e)
        {
            // Where is evaluated lazily, so IsActive is read for each operation when the loop
            // reaches it. An operation deactivated by an earlier handler in the same dispatch is
            // skipped.
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnReqFit(sender, e);
            }
        }

        public void OnViewParamChanged(object sender, ViewParamChangedEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnViewParamChanged(sender, e);
            }
        }

        /// <summary>
        /// Returns true when some active operation marked the key handled; the loop stops at the
        /// first one that does.
        /// </summary>
        public bool RaiseKeyEvent(KeyEvent key, System.Windows.Input.KeyEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnKeyEvent(this, key, e);
            }
            return e.Handled;
        }
        public void RaiseReqFit()
        {
            // A fresh RoutedEventArgs is used, so dispatch starts unhandled no matter what the
            // caller did.
            RoutedEventArgs eventargs = new RoutedEventArgs();
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (eventargs.Handled) break;
                o.OnReqFit(this, eventargs);
            }
        }
        /// <summary>
        /// After dispatch, a ReqDragCancel set by any operation sends DragCancel to the drag
        /// handlers using these same arguments.
        /// </summary>
        public bool RaiseMouseLButton(ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnMouseLButton(this, buttonEvent, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseMouseRButton(ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            // Modifier keys are read before dispatch. The context menu opens only on an unhandled
            // right-button Up with no Ctrl, Shift or Alt held.
            bool fShiftCtrlCtrlPress = Common.IsCtrlKeyPress() || Common.IsShiftKeyPress();
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnMouseRButton(this, buttonEvent, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            if (!fShiftCtrlCtrlPress && !e.Handled && buttonEvent == ButtonEvent.Up && !Common.IsAltKeyPress())
            {
                var cxms = new List<Control>();
                // Menu items are gathered from every active operation, not just until one handles
                // the event. For example, if A returns two items and B one, the menu is A1, A2,
                // separator, B1.
                foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
                {
                    var ms = o.CadContextMenuOpening();
                    if (ms != null && ms.Any()) {
                        if( cxms.Any() )
                            cxms.Add(new Separator());
                        cxms.AddRange(ms);
                    }
                }
                if (cxms.Any())
                    this.cadEnv.OnOpenPopupMenu(cxms);
            }
            return e.Handled;
        }
        public bool RaiseMouseMButton(ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnMouseMButton(this, buttonEvent, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseMouseLRButton(ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnMouseLRButton(this, buttonEvent, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseMouseLButtonDrag(DragStat dragStat, CadMouseEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                // Drag handlers get the down position and the last accepted position along with
                // the current event arguments.
                o.OnMouseLButtonDrag(this, dragStat, this.mousePosFirst, this.mousePosLast, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseMouseRButtonDrag(DragStat dragStat, CadMouseEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnMouseRButtonDrag(this, dragStat, this.mousePosFirst, this.mousePosLast, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseMouseMButtonDrag(DragStat dragStat, CadMouseEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnMouseMButtonDrag(this, dragStat, this.mousePosFirst, this.mousePosLast, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseMouseLRButtonDrag(DragStat dragStat, CadMouseEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnMouseLRButtonDrag(this, dragStat, this.mousePosFirst, this.mousePosLast, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseMouseLeftDoubleClick(CadMouseButtonEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnCadMouseLeftDoubleClick(this, e);
            }
            return e.Handled;
        }
        public bool RaiseCadMouseLeave(CadMouseEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnCadMouseLeave(this, e);
            }
            // A drag still in progress at leave is finished for the remembered combination.
            // Handled carries over from the leave dispatch, so if a leave handler set it, the
            // finish loop stops before calling any operation.
            if (this.fDragging)
            {
                if (this.eButtonLast == EButton.L)
                    RaiseMouseLButtonDrag(DragStat.DragFinish, e);
                if (this.eButtonLast == EButton.R)
                    RaiseMouseRButtonDrag(DragStat.DragFinish, e);
                if (this.eButtonLast == EButton.M)
                    RaiseMouseMButtonDrag(DragStat.DragFinish, e);
                if (this.eButtonLast == EButton.LR)
                    RaiseMouseLRButtonDrag(DragStat.DragFinish, e);
                // Cleared here so the next button-down does not send a Cancel click for the
                // finished drag.
                this.eButtonLast = EButton.NONE;
                this.fDragging = false;
            }

            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseCadMouseEnter(CadMouseEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnCadMouseEnter(this, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseMouseButtonDown(CadMouseButtonEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnMouseButtonDown(this, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseMouseButtonUp(CadMouseButtonEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnMouseButtonUp(this, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseCadMouseMove(CadMouseEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnCadMouseMove(this, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseCadMouseWheel(CadMouseWheelEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnCadMouseWheel(this, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseCadMouseLeftButtonDown(CadMouseButtonEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnCadMouseLeftButtonDown(this, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseCadMouseLeftButtonUp(CadMouseButtonEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnCadMouseLeftButtonUp(this, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseCadMouseRightButtonDown(CadMouseButtonEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnCadMouseRightButtonDown(this, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseCadMouseRightButtonUp(CadMouseButtonEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnCadMouseRightButtonUp(this, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseCadMouseMiddleButtonDown(CadMouseButtonEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnCadMouseMiddleButtonDown(this, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        public bool RaiseCadMouseMiddleButtonUp(CadMouseButtonEventArgs e)
        {
            foreach (ICadOperation o in this.lstOperate.Where(a => a.IsActive))
            {
                if (e.Handled) break;
                o.OnCadMouseMiddleButtonUp(this, e);
            }
            if (e.ReqDragCancel)
                CancelDrag(e);
            return e.Handled;
        }
        /// <summary>
        /// Each new handler is inserted at the front of the list, so it runs before older ones and
        /// can set Handled to stop them. Remove takes out only the first matching entry.
        /// </summary>
        public event CadMousePointAdjustEventHndler ReqMousePointAdjust
        {
            add
            {
                this._evReqMousePointAdjust.Insert(0, value);
            }
            remove
            {
                this._evReqMousePointAdjust.Remove(value);
            }
        }

        private List<CadMousePointAdjustEventHndler> _evReqMousePointAdjust = new List<CadMousePointAdjustEventHndler>();
        private CadMousePointAdjustArgs RaiseReqMousePointAdjust((float X, float Y) p)
        {
            CadMousePointAdjustArgs e = new CadMousePointAdjustArgs(this, p);
            foreach (CadMousePointAdjustEventHndler hndler in this._evReqMousePointAdjust)
            {
                if (e.Handled) break;
                hndler(this, e);
            }
            return e;
        }

        /// <summary>
        /// Maps an exact pressed combination to a state and returns NONE when all three buttons are
        /// released. Any other mix, such as L with M or all three, returns defaultStat; callers
        /// pass the previous state so it carries over.
        /// </summary>
        private static EButton CurrentButtonStat(CadMouseEventArgs e, EButton defaultStat)
        {
            EButton rtv = defaultStat;
            if (e.OrgArg.LeftButton == MouseButtonState.Released && e.OrgArg.RightButton == MouseButtonState.Released && e.OrgArg.MiddleButton == MouseButtonState.Released)
                return EButton.NONE;
            if (e.OrgArg.LeftButton == MouseButtonState.Pressed && e.OrgArg.RightButton == MouseButtonState.Pressed && e.OrgArg.MiddleButton == MouseButtonState.Released)
                return EButton.LR;
            if (e.OrgArg.LeftButton == MouseButtonState.Pressed && e.OrgArg.RightButton == MouseButtonState.Released && e.OrgArg.MiddleButton == MouseButtonState.Released)
                return EButton.L;
            if (e.OrgArg.LeftButton == MouseButtonState.Released && e.OrgArg.RightButton == MouseButtonState.Pressed && e.OrgArg.MiddleButton == MouseButtonState.Released)
                return EButton.R;
            if (e.OrgArg.LeftButton == MouseButtonState.Released && e.OrgArg.RightButton == MouseButtonState.Released && e.OrgArg.MiddleButton == MouseButtonState.Pressed)
                return EButton.M;
            return rtv;
        }
        /// <summary>
        /// In the tunnel phase only Back is dispatched. In the bubbling phase Escape and Delete map
        /// to their own KeyEvent values and every other key maps to OTHER.
        /// </summary>
        public bool OnKeyEvent(System.Windows.Input.KeyEventArgs e, bool isTunnelEvent)
        {
            if (isTunnelEvent)
            {
                switch (e.Key)
                {
                    case Key.Back:
                        return this.RaiseKeyEvent(CadOperate.KeyEvent.BACK, e);
                }
            }
            else
            {
                switch (e.Key)
                {
                    case Key.Escape:
                        return this.RaiseKeyEvent(CadOperate.KeyEvent.ESC, e);
                    case Key.Delete:
                        return this.RaiseKeyEvent(CadOperate.KeyEvent.DEL, e);
                    default:
                        return this.RaiseKeyEvent(CadOperate.KeyEvent.OTHER, e);
                }
            }
            return true;
        }
        public void OnCadMouseLeave(object sender, CadMouseEventArgs e)
        {
            // Cleared before dispatch so no wheel, button or move input is processed until the
            // pointer re-enters. The tooltip is hidden only after the operations have run.
            fMouseValid = false;

            RaiseCadMouseLeave(e);

            this.cadDrawControl1.IsVisibleTooltip = false;
        }
        public void OnCadMouseEnter(object sender, CadMouseEventArgs e)
        {
            fMouseValid = true;

            RaiseCadMouseEnter(e);
        }
        public void OnCadMouseWheel(object sender, CadMouseWheelEventArgs e)
        {
            if (!fMouseValid)
                return;

            RaiseCadMouseWheel(e);
        }
        /// <summary>
        /// The order is: release capture, cancel any running drag, send Cancel for the previous
        /// combination's click, then send Down for the new one. For example, with L held and R then
        /// pressed, L gets Cancel and LR gets Down.
        /// </summary>
        private void OnCadMouseButtonDown(object sender, CadMouseButtonEventArgs e)
        {
            // Capture is released even when the mouse is outside and the rest of the handler is
            // skipped.
            this.contrl.MouseCapture(false);
            if (!fMouseValid)
                return;
            if (this.fDragging)
            {
                if (this.eButtonLast == EButton.L)
                    RaiseMouseLButtonDrag(DragStat.DragCancel, e);
                if (this.eButtonLast == EButton.R)
                    RaiseMouseRButtonDrag(DragStat.DragCancel, e);
                if (this.eButtonLast == EButton.M)
                    RaiseMouseMButtonDrag(DragStat.DragCancel, e);
                if (this.eButtonLast == EButton.LR)
                    RaiseMouseLRButtonDrag(DragStat.DragCancel, e);
                this.fDragging = false;
            }

            if (this.eButtonLast == EButton.L)
                RaiseMouseLButton(ButtonEvent.Cancel, e);
            if (this.eButtonLast == EButton.R)
                RaiseMouseRButton(ButtonEvent.Cancel, e);
            if (this.eButtonLast == EButton.M)
                RaiseMouseMButton(ButtonEvent.Cancel, e);
            if (this.eButtonLast == EButton.LR)
                RaiseMouseLRButton(ButtonEvent.Cancel, e);

            // An ambiguous combination keeps the previous state, so a Down is sent only for one of
            // the four known combinations.
            EButton b = CurrentButtonStat(e, this.eButtonLast);
            if (b == EButton.L)
                RaiseMouseLButton(ButtonEvent.Down, e);
            if (b == EButton.R)
                RaiseMouseRButton(ButtonEvent.Down, e);
            if (b == EButton.M)
                RaiseMouseMButton(ButtonEvent.Down, e);
            if (b == EButton.LR)
                RaiseMouseLRButton(ButtonEvent.Down, e);
            this.eButtonLast = b;

            // When a TextBox has focus, a TextChangedEventArgs on the LostFocus routed event with
            // UndoAction.Merge is raised on it. Any exception is swallowed so the button-down path
            // always continues.
            if (FocusManager.GetFocusedElement(Main.MainWindow.mainWindow) is System.Windows.Controls.TextBox)
            {
                Main.MainWindow.mainWindow.LogMessage("Complement the last change with TextBox.\n");
                var textBox = FocusManager.GetFocusedElement(Main.MainWindow.mainWindow) as System.Windows.Controls.TextBox;
                try
                {
                    textBox.RaiseEvent(new System.Windows.Controls.TextChangedEventArgs(TextBox.LostFocusEvent, UndoAction.Merge));
                }
                catch (Exception)
                {
                }
            }
            // Both positions reset to the down point, so drag detection measures movement from
            // here.
            mousePosFirst = e.ViewPosition;
            mousePosLast = e.ViewPosition;
            this.fButtonPressed = true;
        }
        private void OnCadMouseButtonUp(object sender, CadMouseButtonEventArgs e)
        {
            this.contrl.MouseCapture(false);
            if (!fMouseValid)
                return;
            // Either the drag finishes or an Up click is sent, never both, for the combination
            // recorded at down or by the last move.
            if (this.fDragging)
            {
                if (this.eButtonLast == EButton.L)
                    RaiseMouseLButtonDrag(DragStat.DragFinish, e);
                if (this.eButtonLast == EButton.R)
                    RaiseMouseRButtonDrag(DragStat.DragFinish, e);
                if (this.eButtonLast == EButton.M)
                    RaiseMouseMButtonDrag(DragStat.DragFinish, e);
                if (this.eButtonLast == EButton.LR)
                    RaiseMouseLRButtonDrag(DragStat.DragFinish, e);
                this.fDragging = false;
            }
            else
            {
                if (this.eButtonLast == EButton.L)
                    RaiseMouseLButton(ButtonEvent.Up, e);
                if (this.eButtonLast == EButton.R)
                    RaiseMouseRButton(ButtonEvent.Up, e);
                if (this.eButtonLast == EButton.M)
                    RaiseMouseMButton(ButtonEvent.Up, e);
                if (this.eButtonLast == EButton.LR)
                    RaiseMouseLRButton(ButtonEvent.Up, e);
            }
            // A drag already finished above has cleared fDragging, so CancelDrag here only clears
            // the request flag.
            if (e.ReqDragCancel)
                CancelDrag(e);

            this.eButtonLast = EButton.NONE;
            this.fButtonPressed = false;
        }

        private void OnMouseDoubleClick(object sender, CadMouseButtonEventArgs e)
        {
            if (!fMouseValid)
                return;
            // Only a double-click with exactly the left button pressed reaches the operations.
            if (CurrentButtonStat(e, EButton.NONE) == EButton.L)
                RaiseMouseLeftDoubleClick(e);
        }
        /// <summary>
        /// The request flag is cleared and fDragging is reset before the DragCancel dispatch. If a
        /// handler requests cancel again, the nested CancelDrag finds no drag and returns, so it
        /// cannot recurse. Handled is saved and cleared so every operation sees the cancel, then
        /// restored for the caller.
        /// </summary>
        private void CancelDrag(CadMouseEventArgs e)
        {
            e.ReqDragCancel = false;
            if (this.fDragging)
            {
                bool flag = e.Handled;
	            e.Handled = false;
                this.fDragging = false;
                if (this.eButtonLast == EButton.L)
                    RaiseMouseLButtonDrag(DragStat.DragCancel, e);
                if (this.eButtonLast == EButton.R)
                    RaiseMouseRButtonDrag(DragStat.DragCancel, e);
                if (this.eButtonLast == EButton.M)
                    RaiseMouseMButtonDrag(DragStat.DragCancel, e);
                if (this.eButtonLast == EButton.LR)
                    RaiseMouseLRButtonDrag(DragStat.DragCancel, e);
	            e.Handled = flag;
            }
        }

        private void OnCadMouseMove(object sender, CadMouseEventArgs e)
        {
            if (!fMouseValid)
                return;

            // Cross cursor and tooltip follow the pointer in control coordinates on every valid
            // move, whether or not a button is down.
            contrl.CrossCursorPosX = e.OrgArg.GetPosition(contrl).X;
            contrl.CrossCursorPosY = e.OrgArg.GetPosition(contrl).Y;

            contrl.TooltipPos = (e.OrgArg.GetPosition(contrl).X, e.OrgArg.GetPosition(contrl).Y);

            // Drag logic runs only while a button is pressed and MouseUtil.DeltaPos from the last
            // accepted position exceeds 8. Because mousePosLast moves only then, Dragging events
            // are sent in steps rather than on every move.
            if (this.fButtonPressed && (MouseUtil.DeltaPos(e.ViewPosition, this.mousePosLast) > 8))
            {
                // The first threshold crossing turns the pending click into a Cancel for the
                // combination recorded at down.
                if (!this.fDragging)
                {
                    if (this.eButtonLast == EButton.L)
                        RaiseMouseLButton(ButtonEvent.Cancel, e);
                    if (this.eButtonLast == EButton.R)
                        RaiseMouseRButton(ButtonEvent.Cancel, e);
                    if (this.eButtonLast == EButton.M)
                        RaiseMouseMButton(ButtonEvent.Cancel, e);
                    if (this.eButtonLast == EButton.LR)
                        RaiseMouseLRButton(ButtonEvent.Cancel, e);
                }
                EButton eCurrent = CurrentButtonStat(e, this.eButtonLast);
                if (!this.fDragging)
                {
                    // If every button is already released, no drag starts and eButtonLast becomes
                    // NONE. Otherwise DragBegin is followed by a Dragging event in the same move,
                    // since fDragging is now true.
                    if (eCurrent != EButton.NONE)
                    {
                        if (eCurrent == EButton.L)
                            RaiseMouseLButtonDrag(DragStat.DragBegin, e);
                        if (eCurrent == EButton.R)
                            RaiseMouseRButtonDrag(DragStat.DragBegin, e);
                        if (eCurrent == EButton.M)
                            RaiseMouseMButtonDrag(DragStat.DragBegin, e);
                        if (eCurrent == EButton.LR)
                            RaiseMouseLRButtonDrag(DragStat.DragBegin, e);
                        this.fDragging = true;
                        this.contrl.MouseCapture(true);
                    }
                    this.eButtonLast = eCurrent;
                }
                if (this.fDragging && eCurrent != EButton.NONE)
                {
                    if (eCurrent == EButton.L)
                        RaiseMouseLButtonDrag(DragStat.Dragging, e);
                    if (eCurrent == EButton.R)
                        RaiseMouseRButtonDrag(DragStat.Dragging, e);
                    if (eCurrent == EButton.M)
                        RaiseMouseMButtonDrag(DragStat.Dragging, e);
                    if (eCurrent == EButton.LR)
                        RaiseMouseLRButtonDrag(DragStat.Dragging, e);
                    this.fDragging = true;
                }
                // The combination can change mid-drag; for example, pressing R during an L drag
                // sends later Dragging events to the LR handlers without an L finish.
                this.eButtonLast = eCurrent;
                this.mousePosLast = e.ViewPosition;
            }
            // Plain move events reach operations only when no drag is running; the move that
            // starts a drag is not also sent as a plain move.
            if (!this.fDragging)
                RaiseCadMouseMove(e);

        }

        private void Contrl_CadMouseLeftButtonDown(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
            if (!fMouseValid)
                return;

            var nnn = this.contrl.SelectedByPoint(0xffffffff, 0xffffffff, 5, e.WorldPosition);

            this.contrl.Suspend();

            this.cadEnv.ResetSelectedDrawSegment();

            foreach (var n in nnn)
                if (n.Item1 is IDrawItemSegment)
                    (n.Item1 as IDrawItemSegment).IsSelected = true;

            this.contrl.Resume();
        }

        /// <summary>
        /// Uses the first node in the pick hierarchy whose UserObject is a DrawItemBase. If no node
        /// holds one, nothing changes. A null hierarchy clears operations, selection and hover.
        /// </summary>
        private void Contrl3D_Pick(object sender, PickEventArgs e)
        {
            if (e.NodesHierarchy != null)
            {
                IDrawNode n1 = e.NodesHierarchy.FirstOrDefault(a => a.UserObject is DrawItemBase);
                if (n1 != null)
                {
                    // Running operations, the current selection and the mouse-over item are
                    // cleared before the picked item is handled.
                    this.CancelOperation();
                    this.cadEnv.SelectingItemsClear();
                    this.cadEnv.SelectingItemsSet(null, 0);
                    this.cadEnv.SetMouseOverItem(null);
                    DrawItemBase item = n1.UserObject as DrawItemBase;
                    bool fProc = false;
                    // A double-click on a CadYousoTAIRYOKU_KABE with a nonzero 筋違寸法 edits a clone
                    // and replaces the element in its database inside one transaction, with
                    // drawing suspended. 筋違タイプ steps 0, 1, 2 and then wraps back to 0.
                    if (e.IsDblClick && item is CadYousoTAIRYOKU_KABE)
                    {
                        CadYousoTAIRYOKU_KABE cadYoso = item as CadYousoTAIRYOKU_KABE;
                        if (cadYoso != null && cadYoso.item.筋違寸法 != 0)
                        {
                            this.cadEnv.SuspendDraw();
                            cadYoso.cadYousoDB.BeginTransaction("筋違タイプ変更", false);
                            CadYousoTAIRYOKU_KABE newObj = cadYoso.Clone() as CadYousoTAIRYOKU_KABE;
                            newObj.item.筋違タイプ++;
                            if (newObj.item.筋違タイプ > 2)
                                newObj.item.筋違タイプ = 0;
                            newObj.CreateFigure(this.cadEnv.drawControl2D);
                            cadYoso.cadYousoDB.ModifyYouso(newObj);
                            cadYoso.cadYousoDB.EndTransaction(false);
                            this.cadEnv.SelectingItemsSet(null, 0);
                            cadEnv.ResumeDraw();
                            fProc = true;
                        }
                    }
                    // Any other pick moves to the item's floor, sets the CadEnv flag for its
                    // element type and selects it.
                    if (!fProc)
                    {
                        this.cadEnv.CurFloor = item.floorDef;
                        if (item is CadYousoKABE)
                            this.cadEnv.isSel壁 = true;
                        if (item is CadYousoHARI)
                            this.cadEnv.isSel梁 = true;
                        if (item is CadYousoHASHIRA)
                            this.cadEnv.isSel柱 = true;
                        if (item is CadYousoTAIRYOKU_KABE)
                            this.cadEnv.isSel耐力壁 = true;
                        // Property panel updates are enabled before SelectItem so the panel can
                        // reflect the new selection.
                        MainWindow.mainWindow.ucPropertyPanel.IsValidUpdateSource = true;
                        this.cadEnv.SelectItem(item, 0);
                    }
                }
            }
            else
            {
                this.CancelOperation();
                this.cadEnv.SelectingItemsClear();
                this.cadEnv.SelectingItemsSet(null, 0);
                this.cadEnv.SetMouseOverItem(null);
                this.cadEnv.SelectItemClear();
            }
        }

#region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called from a property setter, CallerMemberName fills propertyName with that
        /// property's name.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
#endregion
    }
}
