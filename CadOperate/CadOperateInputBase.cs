/*
 * Implements the shared mouse, keyboard and context-menu behaviour of element-input operations on
 * the CAD canvas. Hovering highlights the nearest element, clicks and box drags change the
 * selection, Alt+right-click deletes one element, and Shift+right-click on a horizontal or
 * vertical background line offers to add a grid line there. DoModeInput is the reset path: it
 * rebuilds the display mask, drops the selection and loads the input-mode element into the
 * property panel, and several handlers fall back to it whenever the selection ends up empty.
 * Subclasses plug in through the virtual properties and hooks, and redraws are batched by pairing
 * Suspend/Resume or SuspendDraw/ResumeDraw around each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CadDrawControl;
using GARROLIN;
using GARROLIN.YousoUI;
using static GARROLIN.JDT.JDTFile;
using GARROLIN.CadYouso.ValidCheck;
using JDT = GARROLIN.JDT;
using YousoUI = GARROLIN.YousoUI;
using System.Windows.Threading;

namespace CadOperate
{
    /// <summary>
    /// Base for input operations; derived classes override the virtual properties and hooks below,
    /// while this class handles selection, hover and popup menus.
    /// </summary>
    internal class CadOperateInputBase : CadStubOperation
    {
        /// <summary>
        /// Backing store for DonePointSetup, so overrides of that property can still reach the
        /// default storage.
        /// </summary>
        private bool DonePointSetup_ = false;
        /// <summary>
        /// Fixed level 2 for every operation derived from this class, unless a subclass overrides
        /// it again.
        /// </summary>
        public override int OperationLevel { get => 2; }

        /// <summary>
        /// Composite format string with one {0} placeholder; the default is placeholder text that
        /// subclasses replace.
        /// </summary>
        virtual public string MouseTooltipInfo { get => " ダミー {0} 点目"; }
        virtual public string ElementName { get => "<部材名"; }
        /// <summary>
        /// Null by default, in which case DoModeInput leaves the property panel untouched.
        /// </summary>
        virtual public DrawItemBase YousoForInputMode { get => null; }
        /// <summary>
        /// Extra mask bits ORed into both the display mask and the selection mask, so a subclass
        /// widens what is shown and pickable; zero adds nothing.
        /// </summary>
        virtual public ulong YousoMask { get => 0; }
        virtual public bool DonePointSetup { get => DonePointSetup_; set => DonePointSetup_ = value; }
        protected (float, float) WorldPosition;
        public List<JDT.JDTFile.ItemBase.Position> Pos = new List<JDT.JDTFile.ItemBase.Position>();

        /// <summary>
        /// DoModeInput runs here from the base constructor, so any subclass override of YousoMask
        /// or YousoForInputMode is already dispatched and must not rely on state set in the
        /// subclass constructor body.
        /// </summary>
        public CadOperateInputBase(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr) : base(cadEnv, cadYousoDB, eventSvr)
        {
            eventSvr.cadDrawControl1.IsVisibleTooltip = false;
            DoModeInput(true);
        }

        public override bool IsActive
        {
            get { return base.IsActive; }
            set
            {
                // Acts only on a real change, so setting the same value twice does nothing extra.
                if (base.IsActive != value)
                {
                    base.IsActive = value;
                    // On deactivation the highlight on elemSelecting is removed, so no element
                    // stays marked after another operation takes over.
                    if (!value)
                    {
                        if (elemSelecting != null)
                        {
                            eventSvr.cadDrawControl1.Suspend();
                            if (elemSelecting.drawSegment != null)
                                elemSelecting.drawSegment.IsSelecting = false;
                            elemSelecting = null;
                            eventSvr.cadDrawControl1.Resume();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Default ignores the modifier and drag flags and always returns ElementName; subclasses
        /// can vary the tooltip text by key state.
        /// </summary>
        virtual public string GetTooltipElementName(bool fCtrl, bool fShift, bool fAlt, bool fDragging)
        {
            return ElementName;
        }

        /// <summary>
        /// Hook applied to box-selection hits in BoxSelection2 before they reach the selection; the
        /// default passes every hit through unchanged.
        /// </summary>
        virtual public IEnumerable<IDrawObject> FilteringDragSelectedElement(bool fCtrl, IEnumerable<IDrawObject> s)
        {
            return s;
        }

        //作成中に於ける部材追加用
        protected DrawItemBase elemSelecting = null;

        /// <summary>
        /// Reads the current floor from cadEnv on each access rather than caching it.
        /// </summary>
        public YousoUI.FloorDef Floor { get => cadEnv.CurFloor; }

        /// <summary>
        /// With false nothing happens; with true it resets the operation to a clean input state
        /// with no selection.
        /// </summary>
        public void DoModeInput(bool fTrue)
        {
            if (fTrue)
            {
                eventSvr.cadDrawControl1.Suspend();
                // Clears the bits covered by the constant, then ORs in the current floor's bit and
                // YousoMask, leaving all other display bits as they were.
                cadEnv.DisplayMask = (cadEnv.DisplayMask & ~0xFFF000000ul) | (ulong)YousoUI.Common.GetBitFloor(cadEnv.CurFloor) | YousoMask;
                //ボーダーを選択中の部材から外す
                if (elemSelecting != null)
                    elemSelecting.drawSegment.IsSelecting = false;
                elemSelecting = null;

                // Dropping the selection here is what every "selection became empty" path in this
                // class relies on.
                cadEnv.SelectItemClear();
                if (YousoForInputMode != null)
                { 
                    Main.MainWindow.mainWindow.ucPropertyPanel.SetItem(YousoForInputMode);
                    // False while the panel shows the input-mode element; PickSelection and
                    // BoxSelection2 set it back to true just before selecting real elements.
                    Main.MainWindow.mainWindow.ucPropertyPanel.IsValidUpdateSource = false;
                }
                // Resume comes before the spec-panel request, so the panel request happens after
                // the batched canvas updates are released.
                eventSvr.cadDrawControl1.Resume();
                if (fTrue)
                    cadEnv.OnDoReqSelectWnd仕様選択(true); //常に仕様パネルを表示する
            }
        }
        //ユーザー起因でToolが変更された場合の処理
        public override void CancelOperation()
        {
            base.CancelOperation();
        }

        public override void OnKeyEvent(object sender, KeyEvent keyEvent, KeyEventArgs e)
        {
            // The base handler runs first; this class only adds ESC handling on top.
            base.OnKeyEvent(sender, keyEvent, e);
            //ESC（即時）
            if (cadEnv.SelectedItems.Any() && keyEvent == KeyEvent.ESC)
            {
                // ESC with a selection cancels and resets the input state, and marks the key
                // handled so it goes no further.
                CancelOperation();
                DoModeInput(true);
                e.Handled = true;
            }
            // ESC hides the temporary selection rectangle even when nothing was selected.
            if (keyEvent == KeyEvent.ESC)
                cadEnv.IsVisibleTempRect = false;
        }

        /// <summary>
        /// Builds the menu lazily, yielding items only for the current state: bulk delete needs a
        /// visible temp rectangle, delete needs a selection, and deselect needs either.
        /// </summary>
        public override IEnumerable<Control> CadContextMenuOpening()
        {
            if (cadEnv.IsVisibleTempRect)
            {
                yield return new MenuItem { Header = "選択範囲の全部材を削除...", Command = Main.MainWindow.mainWindow.CmdDeleteAllByTempRect };
            }
            if (cadEnv.SelectedItems.Any())
            {
                // The header embeds the name of the current operation mode from
                // CadEnv.OpeModeName.
                yield return new MenuItem {
                    Header = $"削除（{CadEnv.OpeModeName(cadEnv.CurOpeMode)}）Alt+右クリック", InputGestureText = "Delete",
                    Command = Main.MainWindow.mainWindow.operateSelect.CmdDelete
                };
            }
            if (cadEnv.IsVisibleTempRect || cadEnv.SelectedItems.Any())
            {
                yield return new Separator();
                yield return new MenuItem
                {
                    Header = "選択解除",
                    InputGestureText = "ESC",
                    Command = new CommandBase(parameter => cadEnv.IsVisibleTempRect || cadEnv.SelectedItems.Any(),
                        parameter =>
                        {
                            DoModeInput(true);
                            if (cadEnv.IsVisibleTempRect)
                            {
                                cadEnv.IsVisibleTempRect = false;
                            }
                        })
                };
            }
            // The copy-input item appears only when something is selected and none of the selected
            // items is a CadYousoSUNPOSEN.
            if (cadEnv.SelectedItems.OfType<YousoUI.CadYousoSUNPOSEN>().ToList().Count == 0 && cadEnv.SelectedItems.Any())
            {
                yield return new Separator();
                yield return new MenuItem
                {
                    Header = "仕様コピー入力",
                    Command = Main.MainWindow.mainWindow.operateSelect.CmdPaste
                };
            }
        }

        /// <summary>
        /// Returns (selection changed, element under the cursor); with fDoSelection false it only
        /// reports the pick and always returns false for the first value. iSelOption of -1 means
        /// the mode comes from the modifier keys.
        /// </summary>
        protected virtual (bool, DrawItemBase) PickSelection(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e,
            bool fDoSelection, int iSelOption)
        {
            bool fChanged = false;
            // Clears the bits under the constant, then ORs in the current floor bit and YousoMask,
            // so only those elements can be hit.
            cadEnv.uiSelectMask = (cadEnv.uiSelectMask & ~0xFFFFFFFFFul) | (ulong)YousoUI.Common.GetBitFloor(cadEnv.CurFloor) | YousoMask;
            var selElement = eventSvr.cadDrawControl1.SelectedByPoint(cadEnv.uiSelectMask, cadEnv.DisplayMask, cadEnv.dTolPick, e.WorldPosition);
            // Only candidates at the same distance as the first (nearest) hit are kept, within
            // 0.001. The last of those is then taken as the pick, so overlapping elements at one
            // distance resolve to the last one reported.
            if (selElement.Any())
            {
                var nearestDist = selElement.First().Item2;
                selElement = selElement.Where(a => Math.Abs(a.Item2 - nearestDist) < 0.001);
            }
            // Hits that are not segments or whose UserObject is not a DrawItemBase are dropped
            // before the last remaining one is taken; null if none qualify.
            var pickdObject = selElement.Select(a => a.Item1).OfType<CadDrawControl.IDrawItemSegment>().Select(a => a.UserObject).OfType<DrawItemBase>().LastOrDefault();
            if (fDoSelection)
            {
                bool fShift = Common.IsShiftKeyPress();
                bool fCtrl = Common.IsCtrlKeyPress();
                bool fNonKey = !Common.IsCtrlKeyPress() && !Common.IsShiftKeyPress() && !Common.IsAltKeyPress();
                // A plain click on empty space keeps the existing selection and returns (false,
                // null) instead of clearing it.
                if (fNonKey && pickdObject == null && cadEnv.SelectedItems.Any())
                {
                    return (false, null);
                }
                else if (fNonKey && pickdObject != null && cadEnv.SelectedItems.Any(a => a == pickdObject))
                {
                    //ドラッグ移動をするかもしれないので、何もしないで返る。
                    return (false, null);
                }
                // A snapshot taken before selecting, so the change check below can compare old and
                // new.
                var oldSelection = cadEnv.SelectedItems.ToList();
                // With nothing selected and nothing picked there is nothing to change, so the
                // selection calls are skipped entirely.
                if (cadEnv.SelectedItems.Any() || pickdObject != null)
                {
                    eventSvr.cadDrawControl1.Suspend();
                    // Hover and selecting highlights are cleared first so they do not mix with the
                    // new selection.
                    cadEnv.SelectingItemsClear();
                    cadEnv.SelectingItemsSet(null, 0);
                    cadEnv.SetMouseOverItem(null);
                    // Option 0 with no modifier, 1 with Shift, 2 with Ctrl; Ctrl wins when both
                    // are held because it is checked last, and an explicit iSelOption overrides
                    // both.
                    int iKeySelOption = 0;
                    if (fShift)
                        iKeySelOption = 1;
                    if (fCtrl)
                        iKeySelOption = 2;
                    if (iSelOption != -1)
                        iKeySelOption = iSelOption;
                    Main.MainWindow.mainWindow.ucPropertyPanel.IsValidUpdateSource = true;
                    cadEnv.SelectItem(pickdObject ,iKeySelOption);
                    // If the click emptied the selection, the operation falls back to its input
                    // state.
                    if (!cadEnv.SelectedItems.Any())
                        DoModeInput(true);
                    eventSvr.cadDrawControl1.Resume();
                }
                var newSelection = cadEnv.SelectedItems.ToList();
                // Changed means a different count or any new item not in the old list; for example
                // old {A, B} and new {B, A} give false, while old {A} and new {B} give true.
                fChanged = newSelection.Count != oldSelection.Count ||
                            (newSelection.Any(a => !oldSelection.Contains(a)));
            }
            return (fChanged, pickdObject);
        }

        /// <summary>
        /// Picks from background figure items using a fixed mask and SelectedAllByPoint, not the
        /// floor-based selection mask, and returns the first hit; (false, null) when nothing is
        /// under the cursor.
        /// </summary>
        protected virtual (bool, IDrawObject) PickBackFigureItem(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            ulong uMaskEnableSelect = 0xFFF004000ul;
            var selElement = eventSvr.cadDrawControl1.SelectedAllByPoint(uMaskEnableSelect, cadEnv.DisplayMask, cadEnv.dTolPick, e.WorldPosition);
            if (!selElement.Any())
            {
                return (false, null);
            }
            return (true, selElement.First().Item1);
        }

        private (bool, (float, float), (float, float)) BoxSelection(bool isLeft, object sender, DragStat dragStat, (float, float) mousePosFirst, (float, float) mousePosLast, CadMouseEventArgs e)
        {
            bool fChanged = false;
            (float, float) world1 = (0, 0);
            (float, float) world2 = (0, 0);
            if (dragStat == DragStat.Dragging)
            {
                eventSvr.cadDrawControl1.IsVisibleTooltip = false;
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.RECTANGLE;
                eventSvr.cadDrawControl1.RubberBandPos1 = ((double)mousePosFirst.Item1, (double)mousePosFirst.Item2);
                eventSvr.cadDrawControl1.RubberBandPos2 = ((double)mousePosLast.Item1, (double)mousePosLast.Item2);
                e.Handled = true;
            }
            else if (dragStat == DragStat.DragFinish)
            {
                cadEnv.uiSelectMask = (cadEnv.uiSelectMask & ~0xFFFFFFFFFul) | (ulong)YousoUI.Common.GetBitFloor(cadEnv.CurFloor) | YousoMask;
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
                var pos1 = eventSvr.cadDrawControl1.ViewToWorld(mousePosFirst.Item1, mousePosFirst.Item2);
                world1 = pos1;
                world2 = e.WorldPosition;

                fChanged = true;
                List<IDrawObject> selected = null;
                if (isLeft)
                    selected = eventSvr.cadDrawControl1.SelectByBox(cadEnv.uiSelectMask, cadEnv.DisplayMask, pos1, e.WorldPosition); //外包
                else
                    selected = eventSvr.cadDrawControl1.SelectTouchByBox(cadEnv.uiSelectMask, cadEnv.DisplayMask, pos1, e.WorldPosition); //干渉
                bool fCtrl = Common.IsCtrlKeyPress();
                bool fAlt = Common.IsAltKeyPress();
                bool fShift = Common.IsShiftKeyPress();
                bool fNonKey = fCtrl && !fShift && !fAlt;
                bool fAltKey = false;
                int iKeySelOption = 0;
                if (fNonKey)
                    iKeySelOption = 1;
                if (fAltKey)
                    iKeySelOption = 2;

                Main.MainWindow.mainWindow.ucPropertyPanel.IsValidUpdateSource = true;
                cadEnv.SelectingItemsSet(null, 0);
                cadEnv.SetMouseOverItem(null);
                cadEnv.SelectItems(selected.Where(a => a is CadDrawControl.IDrawItemSegment).
                    Select(a => a.UserObject).OfType<DrawItemBase>(), iKeySelOption);
                if (!cadEnv.SelectedItems.Any())
                    DoModeInput(true);
            }
            else if (dragStat == DragStat.DragCancel)
            {
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
                if (!cadEnv.SelectedItems.Any())
                    DoModeInput(true);
            }
            return (fChanged, world1, world2);
        }

        public enum EBoxSelType { 内包, 干渉 }
        /// <summary>
        /// Handles one step of a rubber-band drag; the returned flag is true only on DragFinish
        /// with a mode other than None, and the two points are then the box corners in world
        /// coordinates, otherwise (0, 0).
        /// </summary>
        private (bool, (float, float), (float, float)) BoxSelection2(EBoxSelType eSelType, CadEnv.ESelMode eSelMode, DragStat dragStat, (float, float) mousePosFirst, (float, float) mousePosLast, CadMouseEventArgs e)
        {
            bool fChanged = false;
            (float, float) world1 = (0, 0);
            (float, float) world2 = (0, 0);
            if (dragStat == DragStat.Dragging)
            {
                // While dragging, the tooltip shows the element name from GetTooltipElementName
                // followed by the range-selection label.
                eventSvr.cadDrawControl1.IsVisibleTooltip = true;
                eventSvr.cadDrawControl1.TooltipText = $"{GetTooltipElementName(Common.IsCtrlKeyPress(), Common.IsShiftKeyPress(), Common.IsAltKeyPress(), dragStat == DragStat.Dragging)} 範囲選択";
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.RECTANGLE;
                // The rubber band is drawn from the raw mouse positions, while the selection box
                // on finish is built from world coordinates.
                eventSvr.cadDrawControl1.RubberBandPos1 = ((double)mousePosFirst.Item1, (double)mousePosFirst.Item2);
                eventSvr.cadDrawControl1.RubberBandPos2 = ((double)mousePosLast.Item1, (double)mousePosLast.Item2);
                e.Handled = true;
            }
            else if (dragStat == DragStat.DragFinish)
            {
                if (eSelMode != CadEnv.ESelMode.None)
                {
                    cadEnv.uiSelectMask = (cadEnv.uiSelectMask & ~0xFFFFFFFFFul) | (ulong)YousoUI.Common.GetBitFloor(cadEnv.CurFloor) | YousoMask;
                    eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
                    // Only the drag start is converted with ViewToWorld; the end corner comes from
                    // e.WorldPosition, the world position of the current event.
                    var pos1 = eventSvr.cadDrawControl1.ViewToWorld(mousePosFirst.Item1, mousePosFirst.Item2);
                    world1 = pos1;
                    world2 = e.WorldPosition;

                    fChanged = true;
                    List<IDrawObject> selected = null;
                    // 内包 takes elements fully inside the box, 干渉 also takes elements that only
                    // touch it.
                    if (eSelType == EBoxSelType.内包)
                        selected = eventSvr.cadDrawControl1.SelectByBox(cadEnv.uiSelectMask, cadEnv.DisplayMask, pos1, e.WorldPosition); //内包
                    else
                        selected = eventSvr.cadDrawControl1.SelectTouchByBox(cadEnv.uiSelectMask, cadEnv.DisplayMask, pos1, e.WorldPosition); //干渉

                    // The subclass filter sees the Ctrl state at release time, and ToList fixes
                    // the filtered result before selection runs.
                    selected = FilteringDragSelectedElement(Common.IsCtrlKeyPress(), selected).ToList();
                    Main.MainWindow.mainWindow.ucPropertyPanel.IsValidUpdateSource = true;
                    cadEnv.SelectingItemsSet(null, 0);
                    cadEnv.SetMouseOverItem(null);
                    // Only segment hits whose UserObject is a DrawItemBase reach SelectItems2,
                    // which applies them with the given New/Add/Remove mode.
                    cadEnv.SelectItems2(selected.Where(a => a is CadDrawControl.IDrawItemSegment).
                        Select(a => a.UserObject).OfType<DrawItemBase>(), eSelMode);
                    // A Remove that empties the selection, or a box that catches nothing, sends
                    // the operation back to its input state.
                    if (!cadEnv.SelectedItems.Any())
                        DoModeInput(true);
                }
            }
            else if (dragStat == DragStat.DragCancel)
            {
                eventSvr.cadDrawControl1.RubberBandType = ERubberBandType.NONE;
                // A cancelled drag removes the rubber band and does not touch the selection unless
                // it was already empty.
                if (!cadEnv.SelectedItems.Any())
                    DoModeInput(true);
            }
            return (fChanged, world1, world2);
        }

        /// <summary>
        /// Hover highlighting: marks the nearest element under the cursor as selecting and
        /// mouse-over without changing the real selection.
        /// </summary>
        private void DoTempSelecting(CadMouseEventArgs e)
        {
            cadEnv.uiSelectMask = (cadEnv.uiSelectMask & ~0xFFFFFFFFFul) | (ulong)YousoUI.Common.GetBitFloor(cadEnv.CurFloor) | YousoMask;

            var selElement = eventSvr.cadDrawControl1.SelectedByPoint(cadEnv.uiSelectMask, cadEnv.DisplayMask, cadEnv.dTolPick, e.WorldPosition);
            // The element added most recently is skipped, so hovering does not at once highlight
            // what was just placed.
            selElement = selElement.Where(a => (a.Item1 is CadDrawControl.IDrawItemSegment) && !(a.Item1.UserObject == cadEnv.LastAddYouso));
            if (selElement.Any())
            {
                var nearestDist = selElement.First().Item2;
                selElement = selElement.Where(a => Math.Abs(a.Item2 - nearestDist) < 0.001);

                var newSelecetedItem = selElement.Select(a => a.Item1).OfType<CadDrawControl.IDrawItemSegment>().Select(a => a.UserObject).OfType<DrawItemBase>().LastOrDefault();
                // Only called when some candidate is left; with no hits the previous selecting and
                // mouse-over items are left as they were.
                cadEnv.SelectingItemsSet(newSelecetedItem, 0);
                cadEnv.SetMouseOverItem(newSelecetedItem);
                // Once the cursor rests on another element, the exclusion of the last-added
                // element ends.
                if (newSelecetedItem != null)
                    cadEnv.LastAddYouso = null;
            }
        }

        /// <summary>
        /// A left drag selects by inclusion; the mode is New, Shift gives Add, and Alt gives
        /// Remove, taking priority over Shift because it is checked later.
        /// </summary>
        public override void OnMouseLButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadMouseEventArgs e)
        {
            EBoxSelType iType = EBoxSelType.内包;
            CadEnv.ESelMode iMode = CadEnv.ESelMode.New;
            if (Common.IsShiftKeyPress())
            {
                iMode = CadEnv.ESelMode.Add;
            }
            if (Common.IsAltKeyPress())
            {
                iMode = CadEnv.ESelMode.Remove;
            }
            // During Dragging the result flag is false, so the temp rectangle is hidden while
            // dragging and shown with the final box only after a finished drag.
            var rstDrag = BoxSelection2(iType, iMode, dragStat, mousePosFirst, mousePosLast, e);
            if (rstDrag.Item1)
            {
                cadEnv.TempRectPos1 = rstDrag.Item2;
                cadEnv.TempRectPos2 = rstDrag.Item3;
            }
            cadEnv.IsVisibleTempRect = rstDrag.Item1;

            // Dragging also keeps the grid index under the cursor current; DragBegin clears hover
            // and selecting highlights so they do not linger under the rubber band.
            if (dragStat == DragStat.Dragging)
            {
                cadEnv.CurMousePosGrid = cadYousoDB.GridIndex(e.WorldPosition);
            }
            else if (dragStat == DragStat.DragBegin)
            {
                cadEnv.SelectingItemsSet(null, 0);
                cadEnv.SetMouseOverItem(null);
            }
        }

        /// <summary>
        /// Same as the left drag except the box uses the touching (干渉) test, so partly covered
        /// elements are selected too.
        /// </summary>
        public override void OnMouseRButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadMouseEventArgs e)
        {
            EBoxSelType iType = EBoxSelType.干渉;
            CadEnv.ESelMode iMode = CadEnv.ESelMode.New;
            if (Common.IsShiftKeyPress())
            {
                iMode = CadEnv.ESelMode.Add;
            }
            if (Common.IsAltKeyPress())
            {
                iMode = CadEnv.ESelMode.Remove;
            }
            // The same Dragging/DragFinish rules as the left drag decide when the temp rectangle
            // is shown.
            var rstDrag = BoxSelection2(iType, iMode, dragStat, mousePosFirst, mousePosLast, e);
            if (rstDrag.Item1)
            {
                cadEnv.TempRectPos1 = rstDrag.Item2;
                cadEnv.TempRectPos2 = rstDrag.Item3;
            }
            cadEnv.IsVisibleTempRect = rstDrag.Item1;

            if (dragStat == DragStat.Dragging)
            {
                cadEnv.CurMousePosGrid = cadYousoDB.GridIndex(e.WorldPosition);
            }
            else if (dragStat == DragStat.DragBegin)
            {
                cadEnv.SelectingItemsSet(null, 0);
                cadEnv.SetMouseOverItem(null);
            }
        }

        /// <summary>
        /// A left click never selects; on button release it only deselects or hides the temp
        /// rectangle, so selection comes from drags and right-clicks.
        /// </summary>
        public override void OnMouseLButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            cadEnv.SuspendDraw();
            // Error and notice text are kept when the click is cancelled and cleared for every
            // other button event.
            if (buttonEvent != ButtonEvent.Cancel)
            {
                cadEnv.ErrorInfo = "";
                cadEnv.NotifyFromMain = "";
            }
            cadEnv.SelectingItemsClear();
            if (buttonEvent == ButtonEvent.Up)
            {
                cadEnv.OnDoReqSelectWnd仕様選択(true);
                // With any modifier held the release is swallowed without changing the selection.
                if (Common.IsShiftKeyPress() || Common.IsCtrlKeyPress() || Common.IsAltKeyPress())
                {
                    e.Handled = true;
                }
                else if (cadEnv.SelectedItems.Any())
                {
                    //選択解除
                    DoModeInput(true);
                    e.Handled = true;
                    cadEnv.IsVisibleTempRect = false;
                }
                else
                {
                    cadEnv.IsVisibleTempRect = false;
                }
            }
            cadEnv.ResumeDraw();
        }

        //右クリック
        public override void OnMouseRButton(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            // The whole right-click is batched between SuspendDraw and the ResumeDraw at the end
            // of the method.
            cadEnv.SuspendDraw();
            cadEnv.ErrorInfo = "";
            cadEnv.NotifyFromMain = "";
            cadEnv.SelectingItemsClear();
            if (buttonEvent == ButtonEvent.Up)
            {
                bool fCtrl = Common.IsCtrlKeyPress();
                bool fAlt = Common.IsAltKeyPress();
                bool fShift = Common.IsShiftKeyPress();
                (bool, DrawItemBase) pickInfo = default;
                // A pick runs only with no modifier, Ctrl alone, or Alt alone; with Alt it only
                // locates the element (fDoSelection is false) so the selection stays unchanged.
                if ((!fCtrl && !fAlt && !fShift) || (fCtrl && !fAlt && !fShift) || (!fCtrl && fAlt && !fShift))
                {
                    pickInfo = PickSelection(sender, buttonEvent, e, !fAlt, -1);   //クリック時
                }
                // Alt alone on an element deletes just that element; it is skipped if an earlier
                // handler already set e.Handled.
                if (!e.Handled && fAlt && !fShift && !fCtrl && pickInfo.Item2 != null)  //Altキーで個別削除
                {
                    // An inner SuspendDraw/ResumeDraw pair nested inside the outer one for the
                    // deletion.
                    cadEnv.SuspendDraw();
                    // The delete is wrapped in a named transaction, which ends before the
                    // highlights are cleared and the input state is reset.
                    cadYousoDB.BeginTransaction("部材削除");
                    // The selecting flag is cleared before deletion so the removed element does
                    // not keep its highlight state.
                    pickInfo.Item2.drawSegment.IsSelecting = false;
                    cadYousoDB.DeleteYouso(pickInfo.Item2, null);
                    cadYousoDB.IsModified = true;
                    cadYousoDB.EndTransaction();
                    cadEnv.SelectingItemsSet(null, 0);
                    cadEnv.SetMouseOverItem(null);
                    eventSvr.DoModeInput(true);
                    cadEnv.ResumeDraw();
                    e.Handled = true;
                }
                else if (!e.Handled && !fAlt && !fCtrl && fShift)
                {
                    // Shift alone opens the grid-line popup for a background line instead of the
                    // usual context menu.
                    DoJwwFuncPopup(sender, buttonEvent, e);
                    e.Handled = true;
                }
                else if (!fAlt && !fCtrl && !fShift)
                {
                    //選択していたら、コンテキストメニューを開かない。
                    e.Handled = pickInfo.Item1;
                }
            }
            // Any element marked by elemSelecting loses its highlight after each right-click,
            // whatever branch ran.
            if (elemSelecting != null)
            {
                eventSvr.cadDrawControl1.Suspend();
                if (elemSelecting.drawSegment != null)
                    elemSelecting.drawSegment.IsSelecting = false;
                elemSelecting = null;
                eventSvr.cadDrawControl1.Resume();
            }
            cadEnv.ResumeDraw();
        }
        public override void OnCadMouseMove(object sender, CadMouseEventArgs e)
        {
            // The mouse tooltip is shown only when enabled in cadEnv and nothing is selected.
            eventSvr.cadDrawControl1.IsVisibleTooltip = cadEnv.IsVisibleMouseTooltip && !cadEnv.SelectedItems.Any();
            // Clears the elemSelecting highlight before hover runs, so only the hover highlight
            // from DoTempSelecting remains.
            if (elemSelecting != null)
            {
                eventSvr.cadDrawControl1.Suspend();
                if (elemSelecting.drawSegment != null)
                    elemSelecting.drawSegment.IsSelecting = false;
                elemSelecting = null;
                eventSvr.cadDrawControl1.Resume();
            }
            DoTempSelecting(e);
            cadEnv.CurMousePosGrid = cadYousoDB.GridIndex(e.WorldPosition);
        }

        /// <summary>
        /// Point hooks for subclasses; the defaults accept every point, leave positions unadjusted,
        /// allow the add, create no elements and report success.
        /// </summary>
        virtual public bool IsValidPoint(IList<JDT.JDTFile.ItemBase.Position> Pos, JDT.JDTFile.ItemBase.Position newPos)
        {
            return true;
        }
        /// <summary>
        /// The default returns success, no change and the same list instance it was given.
        /// </summary>
        virtual public (bool returns, bool isChanged, IList<JDT.JDTFile.ItemBase.Position> aPos) AdjustPoint(IList<JDT.JDTFile.ItemBase.Position> aPos)
        {
            return (true, false, aPos);
        }
        virtual public ValidCheckResult CheckAdd(IList<JDT.JDTFile.ItemBase.Position> Pos)
        {
            return new ValidCheckResult(true, Pos, false); //Pos,false :位置は（調整しても）同じ、補正無しでOK。
        }
        virtual public IEnumerable<DrawItemBase> CreateNewYouso(ValidCheckResult checkResult)
        {
            // Yields nothing by default, so an add produces no elements unless a subclass
            // overrides this.
            yield break;
        }
        virtual public bool PostProcAdd(IEnumerable<DrawItemBase> newElem)
        {
            return true;
        }

        //-------------ここから壁右クリックポップアップ-------------

        public void DoJwwFuncPopup(object sender, ButtonEvent buttonEvent, CadMouseEventArgs e)
        {
            var selectedDrawObject = PickBackFigureItem(sender, buttonEvent, e);   // 直線を個別に取得する
            // PickBackFigureItem returns true exactly when it has an item, so this passes only
            // when something was found.
            if (selectedDrawObject.Item1 || selectedDrawObject.Item2 != null)
            {
                if (selectedDrawObject.Item2 is IDrawItemLine)
                {
                    // The original colour is saved so both the error path and the menu-close path
                    // can restore it after the red highlight.
                    var svColor = selectedDrawObject.Item2.ARGB;
                    var angle = AngleCheck((selectedDrawObject.Item2 as IDrawItemLine).P1, (selectedDrawObject.Item2 as IDrawItemLine).P2);
                    // Both flags false means neither dx nor dy is within tolerance, so the line is
                    // diagonal and no grid can be added.
                    if (!angle.Item1 && !angle.Item2)
                    {
                        selectedDrawObject.Item2.ARGB = 0xffff0000;
                        cadEnv.ErrorInfo = "斜め線分からはグリッド追加出来ません";
                        DispatcherTimer T = new DispatcherTimer();
                        // The red highlight and error text last for TimeErrorMessage seconds from
                        // settings; the timer stops itself on its first tick and restores the
                        // colour.
                        T.Interval = new TimeSpan(0, 0, 0, 0, (int)(Main.Properties.Settings.Default.TimeErrorMessage * 1000));
                        T.Tick += (a, b) => { (a as DispatcherTimer).Stop(); selectedDrawObject.Item2.ARGB = svColor; };
                        T.Start();
                        return;
                    }
                    RoutedEventHandler ahOpend = null;
                    RoutedEventHandler ahClosed = null;
                    // The line turns red while the main window's context menu is open and reverts
                    // on close, which also unsubscribes both handlers so they do not pile up
                    // across popups.
                    ahOpend = (sender_, e_) =>
                    {
                        selectedDrawObject.Item2.ARGB = 0xffff0000;
                    };
                    ahClosed = (sender_, e_) =>
                    {
                        selectedDrawObject.Item2.ARGB = svColor;
                        Main.MainWindow.mainWindow.ContextMenu.Opened -= ahOpend;
                        Main.MainWindow.mainWindow.ContextMenu.Closed -= ahClosed;
                    };
                    Main.MainWindow.mainWindow.ContextMenu.Opened += ahOpend;
                    Main.MainWindow.mainWindow.ContextMenu.Closed += ahClosed;
                    var mnuList = new List<Control>();
                    mnuList.Add(new MenuItem
                    {
                        Header = "この位置にＸグリッドを追加",
                        Command = new CommandBase(
                            parameter => angle.Item1,
                            parameter =>
                            {
                                // AngleCheck returned the position scaled by 1000 and rounded, so
                                // multiplying by 0.001 restores the original units, for example
                                // 2500 gives 2.5.
                                Main.MainWindow.mainWindow.ucGridDIM_X.AddGridAtPosition((float)(angle.Item3 * 0.001));
                            })
                    });
                    mnuList.Add(new MenuItem
                    {
                        Header = "この位置にＹグリッドを追加",
                        Command = new CommandBase(
                            parameter => angle.Item2,
                            parameter =>
                            {
                                Main.MainWindow.mainWindow.ucGridDIM_Y.AddGridAtPosition((float)(angle.Item3 * 0.001));
                            })
                    });
                    // The list goes to cadEnv.OnOpenPopupMenu, which is given the two grid items
                    // to show.
                    cadEnv.OnOpenPopupMenu(mnuList);
                }
            }
        }

        /// <summary>
        /// Returns (vertical, horizontal, rounded midpoint times 1000); for example P1 (2.5, 0) and
        /// P2 (2.5004, 3) give dx 0.4, which is within 1, so the result is (true, false, 2500).
        /// </summary>
        static (bool, bool, double) AngleCheck((float, float) P1, (float, float) P2)
        {
            // Differences are scaled by 1000 so the tolerance of 1 allows a difference of up to
            // 0.001 in the original units.
            var dx = Math.Abs(P1.Item1 - P2.Item1) * 1000;
            var dy = Math.Abs(P1.Item2 - P2.Item2);
            dy *= 1000;
            // X is checked first, so a zero-length line counts as vertical; a diagonal line
            // returns 0 as its position, which the caller never uses.
            if (dx <= 1)
                return (true, false, Math.Round((P1.Item1 + P2.Item1) * 0.5 * 1000));
            else if (dy <= 1)
                return (false, true, Math.Round((P1.Item2 + P2.Item2) * 0.5 * 1000));
            else
                return (false, false, 0);
        }
    }
}
