/*
 * Holds the shared state of the CAD screens and publishes it through INotifyPropertyChanged: the
 * current floor and input mode, the selection and hover lists, the display, text and selection
 * masks, per-element display, selectable and panel flags, colours and view settings. Selection
 * changes pass through SetSelection and SelectingItemsSet, which compare the old and new lists and
 * switch the highlight only on items that changed, in the 2D segment and, for selection, also in
 * the 3D node. The 2D control comes in through the constructor and gets one temporary segment for
 * figures being input. Apply3D pushes the masks and colours into the 3D control whenever the
 * control or one of those values changes. LoadConfig and SaveConfig move colours, text size and
 * mouse settings between the user settings, these properties and the static colours in Common.
 */
using CadDrawControl;
using GARROLIN;
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Media;

namespace CadOperate
{
    /// <summary>
    /// CAD の操作環境：現在の階・入力モード・描画コントロール・選択・表示／選択マスク・表示フラグ・色・設定
    /// </summary>
    public class CadEnv : INotifyPropertyChanged
    {
        #region 型定義

        /// <summary>
        /// 入力モード
        /// </summary>
        public enum EOpeMode
        {
            /// <summary>
            /// No input mode: OpeModeName gives an empty name for it, and SetSel falls back to it
            /// when the flag of the current mode is turned off.
            /// </summary>
            _None,
            Select,
            梁,
            柱,
            束,
            耐力壁,
            壁,
            線荷重,
            床面外周,
            壁量床外周,
            寸法線,
            床根太,
            屋根根太,
            /// <summary>
            /// Modes from here on carry the BUZAIX prefix, which OpeModeName strips for display, so
            /// BUZAIX偏芯布基礎 is shown as 偏芯布基礎.
            /// </summary>
            BUZAIX布基礎,
            BUZAIX偏芯布基礎,
            BUZAIXべた基礎,
            BUZAIXべた基礎梁,
            BUZAIX地中梁短期,
            BUZAIX地中梁長期,
        }

        /// <summary>
        /// 範囲選択の方法（新規・追加・除外・なし）
        /// </summary>
        public enum ESelMode { New, Add, Remove, None }

        /// <summary>
        /// 選択指示中（マウスオーバー）の設定方法
        /// </summary>
        public enum ESelect { Init }

        /// <summary>
        /// Raised by the CurOpeMode setter with the mode before and after the change, once the new
        /// mode is already stored.
        /// </summary>
        public delegate void EventSelectOperate(object sender, EOpeMode oldOperate, EOpeMode newOperate);
        /// <summary>
        /// Raised by OnOpenPopupMenu with the menu controls to show.
        /// </summary>
        public delegate void EventOpenPopupMenu(object sender, IEnumerable<Control> items);
        public delegate void EventDoReqSelectWnd仕様選択(object sender, bool fTrue);

        public event EventSelectOperate SelectOperate;
        public event EventOpenPopupMenu OpenPopupMenu;
        public event EventDoReqSelectWnd仕様選択 DoReqSelectWnd仕様選択;

        /// <summary>
        /// 入力モードの表示名
        /// </summary>
        public static string OpeModeName(EOpeMode mode)
        {
            // Three modes get a name that differs from their identifier; every other mode shows
            // its identifier, without the BUZAIX prefix when it has one. For example, 梁 gives 梁,
            // 床根太 gives 床面 and BUZAIXべた基礎梁 gives べた基礎梁.
            switch (mode)
            {
                case EOpeMode._None: return "";
                case EOpeMode.Select: return "選択";
                case EOpeMode.床根太: return "床面";
                case EOpeMode.屋根根太: return "屋根面";
                default:
                    var name = mode.ToString();
                    return name.StartsWith("BUZAIX") ? name.Substring("BUZAIX".Length) : name;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Turns every change of the two floor collections into a PropertyChanged for the
        /// collection property itself, so bindings that read the whole collection evaluate it
        /// again. This constructor leaves drawControl2D null and creates no temporary segment.
        /// </summary>
        public CadEnv()
        {
            BackDrawFloor1.CollectionChanged += (s, e) => OnPropertyChanged(nameof(BackDrawFloor1));
            DrawFloor3D.CollectionChanged += (s, e) => OnPropertyChanged(nameof(DrawFloor3D));
        }

        /// <summary>
        /// Chains to the parameterless constructor for the collection hooks, then stores the 2D
        /// control and creates and attaches the temporary segment. If the control's root segment is
        /// still null here, the segment is attached later by DoLoadedProc.
        /// </summary>
        public CadEnv(DrawControl1 drawControl2D) : this()
        {
            this.drawControl2D = drawControl2D;
            AttachTempSegment();
        }

        #endregion

        #region 描画コントロール

        /// <summary>
        /// Setting this after construction does not create or attach DrawTempSegment; that waits
        /// for the next AttachTempSegment call, made from DoLoadedProc.
        /// </summary>
        public DrawControl1 drawControl2D { get; set; }
        private CadDrawControl3D1 drawControl3D_;
        /// <summary>
        /// Every assignment pushes the current 3D masks and colours into the new control through
        /// Apply3D, so values set before the control existed still take effect; the scroll settings
        /// are copied only by LoadConfig.
        /// </summary>
        public CadDrawControl3D1 drawControl3D { get => drawControl3D_; set { drawControl3D_ = value; Apply3D(); } }

        /// <summary>
        /// The 3D view's masks and colours (CadDrawControl3D1 has no dependency properties to bind).
        /// </summary>
        private void Apply3D()
        {
            // While no 3D view is attached there is nothing to push; the values stay in the fields
            // and go out on the next assignment of drawControl3D.
            if (drawControl3D == null) return;
            drawControl3D.DisplayMask = DisplayMaskDraw3D;
            drawControl3D.DisplayTextMask = DisplayTextMaskDraw3D;
            drawControl3D.CadBackground = CadBackground3D;
            drawControl3D.ColorSelected = ColorSelected3D;
        }

        /// <summary>
        /// 入力中の仮図形用セグメント
        /// </summary>
        public IDrawItemSegment DrawTempSegment { get; private set; }

        /// <summary>
        /// Creates the segment once and reuses it afterwards, and adds it to the root only when it
        /// is not already a child, so repeated calls neither create a second segment nor add the
        /// same one twice.
        /// </summary>
        private void AttachTempSegment()
        {
            if (drawControl2D == null) return;
            if (DrawTempSegment == null)
                DrawTempSegment = drawControl2D.CreateSegment();
            // RootSegment may be null here; the segment is then created but left unattached until
            // a later call finds a root.
            var root = drawControl2D.RootSegment;
            if (root != null && !root.Children.Contains(DrawTempSegment))
                root.AddItem(DrawTempSegment);
        }

        /// <summary>
        /// 画面の読込み完了時の処理
        /// </summary>
        public void DoLoadedProc()
        {
            // Repeats the attachment done by the constructor; when the segment is already a child
            // of the root, nothing changes.
            AttachTempSegment();
        }

        /// <summary>
        /// SuspendDraw and ResumeDraw pass straight through to the 2D control's Suspend and Resume,
        /// and do nothing while no 2D control is set.
        /// </summary>
        public void SuspendDraw()
        {
            drawControl2D?.Suspend();
        }

        public void ResumeDraw()
        {
            drawControl2D?.Resume();
        }

        #endregion

        #region 階・入力モード

        /// <summary>
        /// Starts at the floor numbered 0 in floorsDefInit. First throws if that list has no such
        /// floor, so the list must be filled before any CadEnv is created.
        /// </summary>
        private FloorDef CurFloor_ = GARROLIN.YousoUI.Common.floorsDefInit.First(a => a.No == 0);
        public FloorDef CurFloor
        {
            get => CurFloor_;
            set
            {
                // FloorDef は No で等しいので、同じ階の別インスタンスは通知せずに置き換える
                bool fSame = CurFloor_ == value;
                // The new instance is stored even when fSame is true, so later reads see the
                // object just assigned; only the notifications are skipped.
                CurFloor_ = value;
                if (fSame) return;
                OnPropertyChanged();
                // CurFloorIs小屋 is derived from CurFloor and has no setter, so its change has to be
                // announced here.
                OnPropertyChanged(nameof(CurFloorIs小屋));
            }
        }

        /// <summary>
        /// 現在の階が小屋（小屋裏）階
        /// </summary>
        public bool CurFloorIs小屋 => CurFloor != null && CurFloor.isRoof;

        /// <summary>
        /// Starts at _None, so every isSel flag is false at start.
        /// </summary>
        private EOpeMode CurOpeMode_ = EOpeMode._None;
        public EOpeMode CurOpeMode
        {
            get => CurOpeMode_;
            set
            {
                // Assigning the current mode again raises neither SelectOperate nor any
                // PropertyChanged.
                if (CurOpeMode_ == value) return;
                // The old mode is kept before the field changes so that the event can report both
                // modes.
                var old = CurOpeMode_;
                CurOpeMode_ = value;
                // The field is set first, so handlers that read CurOpeMode see the new mode. Then
                // come SelectOperate, the change of CurOpeMode itself and every isSel flag, since
                // each flag is derived from this one mode.
                SelectOperate?.Invoke(this, old, value);
                OnPropertyChanged();
                foreach (var name in isSelNames)
                    OnPropertyChanged(name);
            }
        }

        /// <summary>
        /// Names of every isSel property, all raised on each mode change because one change can
        /// turn one flag off and another on. A new EOpeMode with an isSel property must be added
        /// here, or its binding will not refresh when the mode changes.
        /// </summary>
        private static readonly string[] isSelNames =
        {
            nameof(isSel選択), nameof(isSel梁), nameof(isSel柱), nameof(isSel束), nameof(isSel耐力壁), nameof(isSel壁),
            nameof(isSel線荷重), nameof(isSel床面外周), nameof(isSel壁量床外周), nameof(isSel寸法線), nameof(isSel床根太), nameof(isSel屋根根太),
            nameof(isSelBUZAIX布基礎), nameof(isSelBUZAIX偏芯布基礎), nameof(isSelBUZAIXべた基礎), nameof(isSelBUZAIXべた基礎梁),
            nameof(isSelBUZAIX地中梁短期), nameof(isSelBUZAIX地中梁長期),
        };

        private bool IsSel(EOpeMode mode) => CurOpeMode == mode;
        /// <summary>
        /// True selects the mode and so drops the previous one. False clears to _None only when
        /// this mode is current. For example, with 梁 current, setting isSel柱 to true switches to 柱,
        /// and a following isSel梁 = false finds 柱 current and changes nothing.
        /// </summary>
        private void SetSel(EOpeMode mode, bool value)
        {
            if (value) CurOpeMode = mode;
            else if (CurOpeMode == mode) CurOpeMode = EOpeMode._None;
        }

        /// <summary>
        /// One flag per input mode, for two-way binding from toggle buttons; each reads and writes
        /// CurOpeMode through IsSel and SetSel.
        /// </summary>
        public bool isSel選択 { get => IsSel(EOpeMode.Select); set => SetSel(EOpeMode.Select, value); }
        public bool isSel梁 { get => IsSel(EOpeMode.梁); set => SetSel(EOpeMode.梁, value); }
        public bool isSel柱 { get => IsSel(EOpeMode.柱); set => SetSel(EOpeMode.柱, value); }
        public bool isSel束 { get => IsSel(EOpeMode.束); set => SetSel(EOpeMode.束, value); }
        public bool isSel耐力壁 { get => IsSel(EOpeMode.耐力壁); set => SetSel(EOpeMode.耐力壁, value); }
        public bool isSel壁 { get => IsSel(EOpeMode.壁); set => SetSel(EOpeMode.壁, value); }
        public bool isSel線荷重 { get => IsSel(EOpeMode.線荷重); set => SetSel(EOpeMode.線荷重, value); }
        public bool isSel床面外周 { get => IsSel(EOpeMode.床面外周); set => SetSel(EOpeMode.床面外周, value); }
        public bool isSel壁量床外周 { get => IsSel(EOpeMode.壁量床外周); set => SetSel(EOpeMode.壁量床外周, value); }
        public bool isSel寸法線 { get => IsSel(EOpeMode.寸法線); set => SetSel(EOpeMode.寸法線, value); }
        public bool isSel床根太 { get => IsSel(EOpeMode.床根太); set => SetSel(EOpeMode.床根太, value); }
        public bool isSel屋根根太 { get => IsSel(EOpeMode.屋根根太); set => SetSel(EOpeMode.屋根根太, value); }
        public bool isSelBUZAIX布基礎 { get => IsSel(EOpeMode.BUZAIX布基礎); set => SetSel(EOpeMode.BUZAIX布基礎, value); }
        public bool isSelBUZAIX偏芯布基礎 { get => IsSel(EOpeMode.BUZAIX偏芯布基礎); set => SetSel(EOpeMode.BUZAIX偏芯布基礎, value); }
        public bool isSelBUZAIXべた基礎 { get => IsSel(EOpeMode.BUZAIXべた基礎); set => SetSel(EOpeMode.BUZAIXべた基礎, value); }
        public bool isSelBUZAIXべた基礎梁 { get => IsSel(EOpeMode.BUZAIXべた基礎梁); set => SetSel(EOpeMode.BUZAIXべた基礎梁, value); }
        public bool isSelBUZAIX地中梁短期 { get => IsSel(EOpeMode.BUZAIX地中梁短期); set => SetSel(EOpeMode.BUZAIX地中梁短期, value); }
        public bool isSelBUZAIX地中梁長期 { get => IsSel(EOpeMode.BUZAIX地中梁長期); set => SetSel(EOpeMode.BUZAIX地中梁長期, value); }

        #endregion

        #region 選択

        /// <summary>
        /// 選択中の要素
        /// </summary>
        public List<DrawItemBase> SelectedItems { get; } = new List<DrawItemBase>();

        /// <summary>
        /// 選択指示中（マウスオーバーで強調表示中）の要素
        /// </summary>
        public List<DrawItemBase> SelectingItems { get; } = new List<DrawItemBase>();

        /// <summary>
        /// The current hover item, changed only through SetMouseOverItem so that each change is
        /// announced.
        /// </summary>
        private DrawItemBase MouseOverItem_;
        public DrawItemBase MouseOverItem => MouseOverItem_;

        /// <summary>
        /// 1要素を選択する。iSelOption 0:新規（null で解除） 1:追加 2:反転
        /// </summary>
        public void SelectItem(DrawItemBase item, int iSelOption = 0)
        {
            // A null item becomes an empty list. With option 0 that clears the selection; with
            // option 1 or 2 the selection stays as it is.
            SelectItems(item == null ? Enumerable.Empty<DrawItemBase>() : new[] { item }, iSelOption);
        }

        /// <summary>
        /// 複数要素を選択する。iSelOption 0:新規 1:追加 2:反転
        /// </summary>
        public void SelectItems(IEnumerable<DrawItemBase> items, int iSelOption)
        {
            // Nulls and repeats are dropped first, so an item listed twice is toggled once under
            // option 2, not twice.
            var lst = items.Where(a => a != null).Distinct().ToList();
            switch (iSelOption)
            {
                case 1:
                    SelectItems2(lst, ESelMode.Add);
                    break;
                // Option 2 keeps the selected items that are not in lst and appends the items of
                // lst not yet selected; for example, selected [A, B] and lst [B, C] give [A, C].
                case 2:
                    var newSel = SelectedItems.Where(a => !lst.Contains(a))
                        .Concat(lst.Where(a => !SelectedItems.Contains(a))).ToList();
                    SetSelection(newSel);
                    break;
                // Any option other than 1 or 2, including 0 and negative values, replaces the
                // selection.
                default:
                    SelectItems2(lst, ESelMode.New);
                    break;
            }
        }

        /// <summary>
        /// 範囲選択の結果を選択に反映する
        /// </summary>
        public void SelectItems2(IEnumerable<DrawItemBase> items, ESelMode eSelMode)
        {
            // Filtered again because this method is public and takes any sequence, not only the
            // list SelectItems has already cleaned.
            var lst = items.Where(a => a != null).Distinct().ToList();
            switch (eSelMode)
            {
                case ESelMode.New:
                    SetSelection(lst);
                    break;
                case ESelMode.Add:
                    // Appends only items not yet selected, keeping the existing items first and in
                    // their order.
                    SetSelection(SelectedItems.Concat(lst.Where(a => !SelectedItems.Contains(a))).ToList());
                    break;
                case ESelMode.Remove:
                    // Drops the listed items; items of lst that were not selected are ignored.
                    SetSelection(SelectedItems.Where(a => !lst.Contains(a)).ToList());
                    break;
                // None leaves the selection and its highlight unchanged and raises nothing.
                case ESelMode.None:
                    break;
            }
        }

        /// <summary>
        /// Unmarks every selected item and notifies once, unless the selection is already empty.
        /// </summary>
        public void SelectItemClear()
        {
            SetSelection(new List<DrawItemBase>());
        }

        /// <summary>
        /// Applies a new selection list. The differences are computed against the old list before
        /// it is replaced, and only items that leave or enter get their mark changed, so items
        /// selected both before and after are not touched. For example, old [A, B] and new [B, C]
        /// unmark A and mark C.
        /// </summary>
        private void SetSelection(List<DrawItemBase> newSel)
        {
            var removed = SelectedItems.Where(a => !newSel.Contains(a)).ToList();
            var added = newSel.Where(a => !SelectedItems.Contains(a)).ToList();
            // With no change at all it returns without notifying. The same items in a different
            // order still replace the list and notify, though no mark is switched.
            if (!removed.Any() && !added.Any() && SelectedItems.SequenceEqual(newSel)) return;
            foreach (var a in removed) SetItemSelected(a, false);
            foreach (var a in added) SetItemSelected(a, true);
            // The list is cleared and refilled rather than replaced, so SelectedItems stays the
            // same instance for anyone holding it.
            SelectedItems.Clear();
            SelectedItems.AddRange(newSel);
            // One notification for the whole change, named SelectedItems; the list itself raises
            // no collection events.
            OnPropertyChanged(nameof(SelectedItems));
        }

        /// <summary>
        /// Switches the mark in both the 2D segment and the 3D node; an item with no 2D segment or
        /// no 3D node is skipped in that view.
        /// </summary>
        private static void SetItemSelected(DrawItemBase item, bool fTrue)
        {
            item.drawSegment?.SetSelected_(fTrue, true);
            if (item.draw3DNode != null) item.draw3DNode.IsSelected = fTrue;
        }

        /// <summary>
        /// 選択指示中の要素を設定する（null で解除）
        /// </summary>
        public void SelectingItemsSet(DrawItemBase item, ESelect eSelect = ESelect.Init)
        {
            // At most one item is held here. Null gives an empty list, which unmarks the current
            // one.
            var newSel = item == null ? new List<DrawItemBase>() : new List<DrawItemBase> { item };
            // Hovering the same item again returns early, with no redraw and no notification.
            if (SelectingItems.SequenceEqual(newSel)) return;
            // Unlike selection, the hover mark is set only on the 2D segment; 3D nodes are not
            // touched.
            foreach (var a in SelectingItems.Where(a => !newSel.Contains(a)))
                a.drawSegment?.SetSelecting_(false, true);
            foreach (var a in newSel.Where(a => !SelectingItems.Contains(a)))
                a.drawSegment?.SetSelecting_(true, true);
            // Cleared and refilled, so SelectingItems keeps the same list instance.
            SelectingItems.Clear();
            SelectingItems.AddRange(newSel);
            OnPropertyChanged(nameof(SelectingItems));
        }

        public void SelectingItemsClear()
        {
            SelectingItemsSet(null);
        }

        public void SetMouseOverItem(DrawItemBase item)
        {
            // Compared by reference, so only a different object counts as a change.
            if (ReferenceEquals(MouseOverItem_, item)) return;
            MouseOverItem_ = item;
            OnPropertyChanged(nameof(MouseOverItem));
        }

        /// <summary>
        /// 2D 図の全セグメントの選択表示を解除する
        /// </summary>
        public void ResetSelectedDrawSegment()
        {
            // Works on the 2D root segment only and leaves SelectedItems unchanged, so items still
            // in the list lose their 2D mark. A later SetSelection marks only items that enter the
            // list, so these stay unmarked unless they leave and enter again.
            drawControl2D?.RootSegment?.SetSelected_(false, true);
        }

        private DrawItemBase LastAddYouso_;
        /// <summary>
        /// 最後に追加した要素（マウスオーバーの強調から外す）
        /// </summary>
        public DrawItemBase LastAddYouso { get => LastAddYouso_; set => SetProperty(ref LastAddYouso_, value); }

        /// <summary>
        /// 選択・選択指示・マウスオーバー・仮図形を消去する
        /// </summary>
        public void Clear()
        {
            // Hover marks are cleared before the selection, then the hover item and the last-added
            // reference. The temporary segment is emptied but stays attached to the root, ready to
            // be reused.
            SelectingItemsClear();
            SelectItemClear();
            SetMouseOverItem(null);
            LastAddYouso = null;
            // Runs only when a temporary segment exists, and there is none while no 2D control was
            // given.
            DrawTempSegment?.RemoveAlllItem();
        }

        #endregion

        #region マスク・ピック

        /// <summary>
        /// DisplayMask and DisplayTextMask start with every bit set and reach the drawing only
        /// through bindings on PropertyChanged; unlike the 3D masks, nothing here pushes them.
        /// </summary>
        private ulong DisplayMask_ = ulong.MaxValue;
        public ulong DisplayMask { get => DisplayMask_; set => SetProperty(ref DisplayMask_, value); }

        private ulong DisplayTextMask_ = ulong.MaxValue;
        public ulong DisplayTextMask { get => DisplayTextMask_; set => SetProperty(ref DisplayTextMask_, value); }

        /// <summary>
        /// Starts at 0, unlike the other masks, which start with every bit set.
        /// </summary>
        private ulong DisplayMaskBackDraw1_ = 0;
        public ulong DisplayMaskBackDraw1 { get => DisplayMaskBackDraw1_; set => SetProperty(ref DisplayMaskBackDraw1_, value); }

        private ulong DisplayMaskDraw3D_ = ulong.MaxValue;
        /// <summary>
        /// Pushed to the 3D control only when the value really changes, because SetProperty returns
        /// false for an equal value.
        /// </summary>
        public ulong DisplayMaskDraw3D { get => DisplayMaskDraw3D_; set { if (SetProperty(ref DisplayMaskDraw3D_, value)) Apply3D(); } }

        private ulong DisplayTextMaskDraw3D_ = ulong.MaxValue;
        public ulong DisplayTextMaskDraw3D { get => DisplayTextMaskDraw3D_; set { if (SetProperty(ref DisplayTextMaskDraw3D_, value)) Apply3D(); } }

        /// <summary>
        /// Starts with every bit set, like the display masks.
        /// </summary>
        private ulong uiSelectMask_ = ulong.MaxValue;
        public ulong uiSelectMask { get => uiSelectMask_; set => SetProperty(ref uiSelectMask_, value); }

        /// <summary>
        /// ピック許容距離（ドット）
        /// </summary>
        public double dTolPick { get; set; } = 5;

        /// <summary>
        /// 背景表示する階
        /// </summary>
        public ObservableCollection<FloorDef> BackDrawFloor1 { get; } = new ObservableCollection<FloorDef>();

        /// <summary>
        /// 3D 表示する階
        /// </summary>
        public ObservableCollection<FloorDef> DrawFloor3D { get; } = new ObservableCollection<FloorDef>();

        #endregion

        #region 寸法モード

        /// <summary>
        /// Starts at 可変. Setting it raises dimMode and, only on a real change, the two derived
        /// flags.
        /// </summary>
        private EDimMode dimMode_ = EDimMode.可変;
        public EDimMode dimMode
        {
            get => dimMode_;
            set
            {
                if (SetProperty(ref dimMode_, value))
                {
                    OnPropertyChanged(nameof(IsDimMode固定));
                    OnPropertyChanged(nameof(IsDimMode可変));
                }
            }
        }

        public bool IsDimMode固定 => dimMode == EDimMode.固定;
        public bool IsDimMode可変 => dimMode == EDimMode.可変;

        #endregion

        #region 状態表示

        private string ErrorInfo_ = "";
        /// <summary>
        /// ErrorInfo and NotifyFromMain raise PropertyChanged on every assignment, even of the same
        /// text, unlike the properties built on SetProperty.
        /// </summary>
        public string ErrorInfo { get => ErrorInfo_; set { ErrorInfo_ = value; OnPropertyChanged(); } }

        private string NotifyFromMain_ = "";
        public string NotifyFromMain { get => NotifyFromMain_; set { NotifyFromMain_ = value; OnPropertyChanged(); } }

        private JDTFile.ItemBase.Position CurMousePosGrid_;
        public JDTFile.ItemBase.Position CurMousePosGrid
        {
            get => CurMousePosGrid_;
            set
            {
                // No notification for the same instance, or for two non-null positions that
                // Position's == finds equal. The null checks keep a null from reaching that ==, so
                // a change to or from null always notifies.
                if (ReferenceEquals(CurMousePosGrid_, value)) return;
                if (!(CurMousePosGrid_ is null) && !(value is null) && CurMousePosGrid_ == value) return;
                CurMousePosGrid_ = value;
                OnPropertyChanged();
            }
        }

        private bool IsVisibleTempRect_;
        public bool IsVisibleTempRect { get => IsVisibleTempRect_; set => SetProperty(ref IsVisibleTempRect_, value); }

        /// <summary>
        /// The two corners of the temporary rectangle. SetProperty compares the tuples element by
        /// element, so setting the same coordinates again raises nothing.
        /// </summary>
        private (float, float) TempRectPos1_;
        public (float, float) TempRectPos1 { get => TempRectPos1_; set => SetProperty(ref TempRectPos1_, value); }

        private (float, float) TempRectPos2_;
        public (float, float) TempRectPos2 { get => TempRectPos2_; set => SetProperty(ref TempRectPos2_, value); }

        private bool IsVisibleMouseTooltip_ = true;
        public bool IsVisibleMouseTooltip { get => IsVisibleMouseTooltip_; set => SetProperty(ref IsVisibleMouseTooltip_, value); }

        private bool IsVisibleCrossCursor_ = false;
        public bool IsVisibleCrossCursor { get => IsVisibleCrossCursor_; set => SetProperty(ref IsVisibleCrossCursor_, value); }

        private bool IsVisibleGrid間隔_ = true;
        public bool IsVisibleGrid間隔 { get => IsVisibleGrid間隔_; set => SetProperty(ref IsVisibleGrid間隔_, value); }

        private float TextSizeCad_ = 10f;
        public float TextSizeCad { get => TextSizeCad_; set => SetProperty(ref TextSizeCad_, value); }

        /// <summary>
        /// MouseScrollType and MouseScrollInterVal reach the 3D control only inside LoadConfig;
        /// setting them later changes only the bound value.
        /// </summary>
        private int MouseScrollType_ = 0;
        public int MouseScrollType { get => MouseScrollType_; set => SetProperty(ref MouseScrollType_, value); }

        private double MouseScrollInterVal_ = 1.1;
        public double MouseScrollInterVal { get => MouseScrollInterVal_; set => SetProperty(ref MouseScrollInterVal_, value); }

        private double DirectionScrollInterVal_ = 0.1;
        public double DirectionScrollInterVal { get => DirectionScrollInterVal_; set => SetProperty(ref DirectionScrollInterVal_, value); }

        #endregion

        #region 色

        /// <summary>
        /// Each instance gets its own default brushes, which LoadConfig replaces with brushes built
        /// from the user settings.
        /// </summary>
        private Brush CadBackground_ = new SolidColorBrush(Colors.Black);
        public Brush CadBackground { get => CadBackground_; set => SetProperty(ref CadBackground_, value); }

        private Brush CadBackground3D_ = new SolidColorBrush(Colors.White);
        /// <summary>
        /// Like the 3D masks, CadBackground3D and ColorSelected3D are pushed to the 3D control only
        /// on a real change.
        /// </summary>
        public Brush CadBackground3D { get => CadBackground3D_; set { if (SetProperty(ref CadBackground3D_, value)) Apply3D(); } }

        private Brush CadColorBackDraw1_ = new SolidColorBrush(Colors.Gray);
        public Brush CadColorBackDraw1 { get => CadColorBackDraw1_; set => SetProperty(ref CadColorBackDraw1_, value); }

        private Brush CadColorGrid_ = new SolidColorBrush(Color.FromArgb(0xFF, 0x40, 0x40, 0x40));
        public Brush CadColorGrid { get => CadColorGrid_; set => SetProperty(ref CadColorGrid_, value); }

        private Brush ColorSelected_ = new SolidColorBrush(Colors.Red);
        public Brush ColorSelected { get => ColorSelected_; set => SetProperty(ref ColorSelected_, value); }

        private Brush ColorSelected3D_ = new SolidColorBrush(Colors.Magenta);
        public Brush ColorSelected3D { get => ColorSelected3D_; set { if (SetProperty(ref ColorSelected3D_, value)) Apply3D(); } }

        private Brush ColorSelecting_ = new SolidColorBrush(Colors.Yellow);
        public Brush ColorSelecting { get => ColorSelecting_; set => SetProperty(ref ColorSelecting_, value); }

        #endregion

        #region 表示フラグ

        /// <summary>
        /// Display flags, one per element kind, all starting shown (true).
        /// </summary>
        private bool isDispJWW_ = true;
        public bool isDispJWW { get => isDispJWW_; set => SetProperty(ref isDispJWW_, value); }

        private bool isDisp柱_ = true;
        public bool isDisp柱 { get => isDisp柱_; set => SetProperty(ref isDisp柱_, value); }
        private bool isDisp束_ = true;
        public bool isDisp束 { get => isDisp束_; set => SetProperty(ref isDisp束_, value); }
        private bool isDisp耐力壁_ = true;
        public bool isDisp耐力壁 { get => isDisp耐力壁_; set => SetProperty(ref isDisp耐力壁_, value); }
        private bool isDisp壁_ = true;
        public bool isDisp壁 { get => isDisp壁_; set => SetProperty(ref isDisp壁_, value); }
        private bool isDisp梁_ = true;
        public bool isDisp梁 { get => isDisp梁_; set => SetProperty(ref isDisp梁_, value); }
        private bool isDisp床根太_ = true;
        public bool isDisp床根太 { get => isDisp床根太_; set => SetProperty(ref isDisp床根太_, value); }
        private bool isDisp屋根根太_ = true;
        public bool isDisp屋根根太 { get => isDisp屋根根太_; set => SetProperty(ref isDisp屋根根太_, value); }
        private bool isDisp線荷重_ = true;
        public bool isDisp線荷重 { get => isDisp線荷重_; set => SetProperty(ref isDisp線荷重_, value); }
        private bool isDisp床面外周_ = true;
        public bool isDisp床面外周 { get => isDisp床面外周_; set => SetProperty(ref isDisp床面外周_, value); }
        private bool isDisp壁量床外周_ = true;
        public bool isDisp壁量床外周 { get => isDisp壁量床外周_; set => SetProperty(ref isDisp壁量床外周_, value); }
        private bool isDisp寸法線_ = true;
        public bool isDisp寸法線 { get => isDisp寸法線_; set => SetProperty(ref isDisp寸法線_, value); }
        private bool isDisp火打ち_ = true;
        public bool isDisp火打ち { get => isDisp火打ち_; set => SetProperty(ref isDisp火打ち_, value); }
        private bool isDispBUZAIX布基礎_ = true;
        public bool isDispBUZAIX布基礎 { get => isDispBUZAIX布基礎_; set => SetProperty(ref isDispBUZAIX布基礎_, value); }
        private bool isDispBUZAIX偏芯布基礎_ = true;
        public bool isDispBUZAIX偏芯布基礎 { get => isDispBUZAIX偏芯布基礎_; set => SetProperty(ref isDispBUZAIX偏芯布基礎_, value); }
        private bool isDispBUZAIXべた基礎_ = true;
        public bool isDispBUZAIXべた基礎 { get => isDispBUZAIXべた基礎_; set => SetProperty(ref isDispBUZAIXべた基礎_, value); }
        private bool isDispBUZAIXべた基礎梁_ = true;
        public bool isDispBUZAIXべた基礎梁 { get => isDispBUZAIXべた基礎梁_; set => SetProperty(ref isDispBUZAIXべた基礎梁_, value); }
        private bool isDispBUZAIX地中梁短期_ = true;
        public bool isDispBUZAIX地中梁短期 { get => isDispBUZAIX地中梁短期_; set => SetProperty(ref isDispBUZAIX地中梁短期_, value); }
        private bool isDispBUZAIX地中梁長期_ = true;
        public bool isDispBUZAIX地中梁長期 { get => isDispBUZAIX地中梁長期_; set => SetProperty(ref isDispBUZAIX地中梁長期_, value); }

        /// <summary>
        /// Attribute text flags per element kind, all starting hidden (false).
        /// </summary>
        private bool isDisp柱材種_ = false;
        public bool isDisp柱材種 { get => isDisp柱材種_; set => SetProperty(ref isDisp柱材種_, value); }
        private bool isDisp柱寸法_ = false;
        public bool isDisp柱寸法 { get => isDisp柱寸法_; set => SetProperty(ref isDisp柱寸法_, value); }
        private bool isDisp柱追加加重_ = false;
        public bool isDisp柱追加加重 { get => isDisp柱追加加重_; set => SetProperty(ref isDisp柱追加加重_, value); }
        private bool isDisp柱金物_ = false;
        public bool isDisp柱金物 { get => isDisp柱金物_; set => SetProperty(ref isDisp柱金物_, value); }
        private bool isDisp柱梁継手_ = false;
        public bool isDisp柱梁継手 { get => isDisp柱梁継手_; set => SetProperty(ref isDisp柱梁継手_, value); }
        private bool isDisp柱N値_ = false;
        public bool isDisp柱N値 { get => isDisp柱N値_; set => SetProperty(ref isDisp柱N値_, value); }
        private bool isDisp束追加加重_ = false;
        public bool isDisp束追加加重 { get => isDisp束追加加重_; set => SetProperty(ref isDisp束追加加重_, value); }
        private bool isDisp耐力壁面材_ = false;
        public bool isDisp耐力壁面材 { get => isDisp耐力壁面材_; set => SetProperty(ref isDisp耐力壁面材_, value); }
        private bool isDisp耐力壁天端間高_ = false;
        public bool isDisp耐力壁天端間高 { get => isDisp耐力壁天端間高_; set => SetProperty(ref isDisp耐力壁天端間高_, value); }
        private bool isDisp梁材種_ = false;
        public bool isDisp梁材種 { get => isDisp梁材種_; set => SetProperty(ref isDisp梁材種_, value); }
        private bool isDisp梁幅_ = false;
        public bool isDisp梁幅 { get => isDisp梁幅_; set => SetProperty(ref isDisp梁幅_, value); }
        private bool isDisp梁成_ = false;
        public bool isDisp梁成 { get => isDisp梁成_; set => SetProperty(ref isDisp梁成_, value); }
        private bool isDisp梁金物_ = false;
        public bool isDisp梁金物 { get => isDisp梁金物_; set => SetProperty(ref isDisp梁金物_, value); }
        private bool isDisp床根太種類_ = false;
        public bool isDisp床根太種類 { get => isDisp床根太種類_; set => SetProperty(ref isDisp床根太種類_, value); }
        private bool isDisp床根太耐力_ = false;
        public bool isDisp床根太耐力 { get => isDisp床根太耐力_; set => SetProperty(ref isDisp床根太耐力_, value); }
        private bool isDisp屋根根太種類_ = false;
        public bool isDisp屋根根太種類 { get => isDisp屋根根太種類_; set => SetProperty(ref isDisp屋根根太種類_, value); }
        private bool isDisp屋根根太耐力_ = false;
        public bool isDisp屋根根太耐力 { get => isDisp屋根根太耐力_; set => SetProperty(ref isDisp屋根根太耐力_, value); }
        private bool isDisp線荷重荷重_ = false;
        public bool isDisp線荷重荷重 { get => isDisp線荷重荷重_; set => SetProperty(ref isDisp線荷重荷重_, value); }

        /// <summary>
        /// Attribute flags for the foundation kinds, one per attribute, all starting hidden
        /// (false).
        /// </summary>
        private bool isDispAttrBUZAIX布基礎_T_ = false;
        public bool isDispAttrBUZAIX布基礎_T { get => isDispAttrBUZAIX布基礎_T_; set => SetProperty(ref isDispAttrBUZAIX布基礎_T_, value); }
        private bool isDispAttrBUZAIX布基礎_基礎タイプ_ = false;
        public bool isDispAttrBUZAIX布基礎_基礎タイプ { get => isDispAttrBUZAIX布基礎_基礎タイプ_; set => SetProperty(ref isDispAttrBUZAIX布基礎_基礎タイプ_, value); }
        private bool isDispAttrBUZAIX布基礎_地中基礎幅_ = false;
        public bool isDispAttrBUZAIX布基礎_地中基礎幅 { get => isDispAttrBUZAIX布基礎_地中基礎幅_; set => SetProperty(ref isDispAttrBUZAIX布基礎_地中基礎幅_, value); }
        private bool isDispAttrBUZAIX布基礎_立上りh1_ = false;
        public bool isDispAttrBUZAIX布基礎_立上りh1 { get => isDispAttrBUZAIX布基礎_立上りh1_; set => SetProperty(ref isDispAttrBUZAIX布基礎_立上りh1_, value); }
        private bool isDispAttrBUZAIX布基礎_立上りh2_ = false;
        public bool isDispAttrBUZAIX布基礎_立上りh2 { get => isDispAttrBUZAIX布基礎_立上りh2_; set => SetProperty(ref isDispAttrBUZAIX布基礎_立上りh2_, value); }
        private bool isDispAttrBUZAIXべた基礎_T_ = false;
        public bool isDispAttrBUZAIXべた基礎_T { get => isDispAttrBUZAIXべた基礎_T_; set => SetProperty(ref isDispAttrBUZAIXべた基礎_T_, value); }
        private bool isDispAttrBUZAIXべた基礎_種別_ = false;
        public bool isDispAttrBUZAIXべた基礎_種別 { get => isDispAttrBUZAIXべた基礎_種別_; set => SetProperty(ref isDispAttrBUZAIXべた基礎_種別_, value); }
        private bool isDispAttrBUZAIXべた基礎_スラブタイプ_ = false;
        public bool isDispAttrBUZAIXべた基礎_スラブタイプ { get => isDispAttrBUZAIXべた基礎_スラブタイプ_; set => SetProperty(ref isDispAttrBUZAIXべた基礎_スラブタイプ_, value); }
        private bool isDispAttrBUZAIXべた基礎_スラブ厚_ = false;
        public bool isDispAttrBUZAIXべた基礎_スラブ厚 { get => isDispAttrBUZAIXべた基礎_スラブ厚_; set => SetProperty(ref isDispAttrBUZAIXべた基礎_スラブ厚_, value); }
        private bool isDispAttrBUZAIXべた基礎梁_基礎タイプ_ = false;
        public bool isDispAttrBUZAIXべた基礎梁_基礎タイプ { get => isDispAttrBUZAIXべた基礎梁_基礎タイプ_; set => SetProperty(ref isDispAttrBUZAIXべた基礎梁_基礎タイプ_, value); }
        private bool isDispAttrBUZAIXべた基礎梁_地中基礎幅_ = false;
        public bool isDispAttrBUZAIXべた基礎梁_地中基礎幅 { get => isDispAttrBUZAIXべた基礎梁_地中基礎幅_; set => SetProperty(ref isDispAttrBUZAIXべた基礎梁_地中基礎幅_, value); }
        private bool isDispAttrBUZAIXべた基礎梁_立上りh1_ = false;
        public bool isDispAttrBUZAIXべた基礎梁_立上りh1 { get => isDispAttrBUZAIXべた基礎梁_立上りh1_; set => SetProperty(ref isDispAttrBUZAIXべた基礎梁_立上りh1_, value); }
        private bool isDispAttrBUZAIXべた基礎梁_立上りh2_ = false;
        public bool isDispAttrBUZAIXべた基礎梁_立上りh2 { get => isDispAttrBUZAIXべた基礎梁_立上りh2_; set => SetProperty(ref isDispAttrBUZAIXべた基礎梁_立上りh2_, value); }
        private bool isDispAttrBUZAIX地中梁短期_T_ = false;
        public bool isDispAttrBUZAIX地中梁短期_T { get => isDispAttrBUZAIX地中梁短期_T_; set => SetProperty(ref isDispAttrBUZAIX地中梁短期_T_, value); }
        private bool isDispAttrBUZAIX地中梁短期_梁成_ = false;
        public bool isDispAttrBUZAIX地中梁短期_梁成 { get => isDispAttrBUZAIX地中梁短期_梁成_; set => SetProperty(ref isDispAttrBUZAIX地中梁短期_梁成_, value); }
        private bool isDispAttrBUZAIX地中梁短期_梁幅_ = false;
        public bool isDispAttrBUZAIX地中梁短期_梁幅 { get => isDispAttrBUZAIX地中梁短期_梁幅_; set => SetProperty(ref isDispAttrBUZAIX地中梁短期_梁幅_, value); }
        private bool isDispAttrBUZAIX地中梁短期_上部主筋_ = false;
        public bool isDispAttrBUZAIX地中梁短期_上部主筋 { get => isDispAttrBUZAIX地中梁短期_上部主筋_; set => SetProperty(ref isDispAttrBUZAIX地中梁短期_上部主筋_, value); }
        private bool isDispAttrBUZAIX地中梁短期_下部主筋_ = false;
        public bool isDispAttrBUZAIX地中梁短期_下部主筋 { get => isDispAttrBUZAIX地中梁短期_下部主筋_; set => SetProperty(ref isDispAttrBUZAIX地中梁短期_下部主筋_, value); }
        private bool isDispAttrBUZAIX地中梁長期_T_ = false;
        public bool isDispAttrBUZAIX地中梁長期_T { get => isDispAttrBUZAIX地中梁長期_T_; set => SetProperty(ref isDispAttrBUZAIX地中梁長期_T_, value); }
        private bool isDispAttrBUZAIX地中梁長期_梁成_ = false;
        public bool isDispAttrBUZAIX地中梁長期_梁成 { get => isDispAttrBUZAIX地中梁長期_梁成_; set => SetProperty(ref isDispAttrBUZAIX地中梁長期_梁成_, value); }
        private bool isDispAttrBUZAIX地中梁長期_梁幅_ = false;
        public bool isDispAttrBUZAIX地中梁長期_梁幅 { get => isDispAttrBUZAIX地中梁長期_梁幅_; set => SetProperty(ref isDispAttrBUZAIX地中梁長期_梁幅_, value); }
        private bool isDispAttrBUZAIX地中梁長期_上部主筋_ = false;
        public bool isDispAttrBUZAIX地中梁長期_上部主筋 { get => isDispAttrBUZAIX地中梁長期_上部主筋_; set => SetProperty(ref isDispAttrBUZAIX地中梁長期_上部主筋_, value); }
        private bool isDispAttrBUZAIX地中梁長期_下部主筋_ = false;
        public bool isDispAttrBUZAIX地中梁長期_下部主筋 { get => isDispAttrBUZAIX地中梁長期_下部主筋_; set => SetProperty(ref isDispAttrBUZAIX地中梁長期_下部主筋_, value); }

        /// <summary>
        /// Display flags for the X, Y and diagonal axes, all starting shown.
        /// </summary>
        private bool isDispAxisX_ = true;
        public bool isDispAxisX { get => isDispAxisX_; set => SetProperty(ref isDispAxisX_, value); }
        private bool isDispAxisY_ = true;
        public bool isDispAxisY { get => isDispAxisY_; set => SetProperty(ref isDispAxisY_, value); }
        private bool isDispAxisDiagonal_ = true;
        public bool isDispAxisDiagonal { get => isDispAxisDiagonal_; set => SetProperty(ref isDispAxisDiagonal_, value); }

        #endregion

        #region 選択可能フラグ

        /// <summary>
        /// Selectable flags, one per element kind and axis, all starting true; they are plain bound
        /// values and are not combined with uiSelectMask here.
        /// </summary>
        private bool isSelectable柱_ = true;
        public bool isSelectable柱 { get => isSelectable柱_; set => SetProperty(ref isSelectable柱_, value); }
        private bool isSelectable束_ = true;
        public bool isSelectable束 { get => isSelectable束_; set => SetProperty(ref isSelectable束_, value); }
        private bool isSelectable耐力壁_ = true;
        public bool isSelectable耐力壁 { get => isSelectable耐力壁_; set => SetProperty(ref isSelectable耐力壁_, value); }
        private bool isSelectable壁_ = true;
        public bool isSelectable壁 { get => isSelectable壁_; set => SetProperty(ref isSelectable壁_, value); }
        private bool isSelectable梁_ = true;
        public bool isSelectable梁 { get => isSelectable梁_; set => SetProperty(ref isSelectable梁_, value); }
        private bool isSelectable床根太_ = true;
        public bool isSelectable床根太 { get => isSelectable床根太_; set => SetProperty(ref isSelectable床根太_, value); }
        private bool isSelectable屋根根太_ = true;
        public bool isSelectable屋根根太 { get => isSelectable屋根根太_; set => SetProperty(ref isSelectable屋根根太_, value); }
        private bool isSelectable線荷重_ = true;
        public bool isSelectable線荷重 { get => isSelectable線荷重_; set => SetProperty(ref isSelectable線荷重_, value); }
        private bool isSelectable床面外周_ = true;
        public bool isSelectable床面外周 { get => isSelectable床面外周_; set => SetProperty(ref isSelectable床面外周_, value); }
        private bool isSelectable壁量床外周_ = true;
        public bool isSelectable壁量床外周 { get => isSelectable壁量床外周_; set => SetProperty(ref isSelectable壁量床外周_, value); }
        private bool isSelectable寸法線_ = true;
        public bool isSelectable寸法線 { get => isSelectable寸法線_; set => SetProperty(ref isSelectable寸法線_, value); }
        private bool isSelectableBUZAIX布基礎_ = true;
        public bool isSelectableBUZAIX布基礎 { get => isSelectableBUZAIX布基礎_; set => SetProperty(ref isSelectableBUZAIX布基礎_, value); }
        private bool isSelectableBUZAIX偏芯布基礎_ = true;
        public bool isSelectableBUZAIX偏芯布基礎 { get => isSelectableBUZAIX偏芯布基礎_; set => SetProperty(ref isSelectableBUZAIX偏芯布基礎_, value); }
        private bool isSelectableBUZAIXべた基礎_ = true;
        public bool isSelectableBUZAIXべた基礎 { get => isSelectableBUZAIXべた基礎_; set => SetProperty(ref isSelectableBUZAIXべた基礎_, value); }
        private bool isSelectableBUZAIXべた基礎梁_ = true;
        public bool isSelectableBUZAIXべた基礎梁 { get => isSelectableBUZAIXべた基礎梁_; set => SetProperty(ref isSelectableBUZAIXべた基礎梁_, value); }
        private bool isSelectableBUZAIX地中梁短期_ = true;
        public bool isSelectableBUZAIX地中梁短期 { get => isSelectableBUZAIX地中梁短期_; set => SetProperty(ref isSelectableBUZAIX地中梁短期_, value); }
        private bool isSelectableBUZAIX地中梁長期_ = true;
        public bool isSelectableBUZAIX地中梁長期 { get => isSelectableBUZAIX地中梁長期_; set => SetProperty(ref isSelectableBUZAIX地中梁長期_, value); }
        private bool isSelectableAxisX_ = true;
        public bool isSelectableAxisX { get => isSelectableAxisX_; set => SetProperty(ref isSelectableAxisX_, value); }
        private bool isSelectableAxisY_ = true;
        public bool isSelectableAxisY { get => isSelectableAxisY_; set => SetProperty(ref isSelectableAxisY_, value); }
        private bool isSelectableAxisDiagonal_ = true;
        public bool isSelectableAxisDiagonal { get => isSelectableAxisDiagonal_; set => SetProperty(ref isSelectableAxisDiagonal_, value); }

        #endregion

        #region 入力パネルの可視・有効フラグ

        /// <summary>
        /// Input panel flags; all start true except isEnable柱N値, which starts false.
        /// </summary>
        private bool isVisible柱_ = true;
        public bool isVisible柱 { get => isVisible柱_; set => SetProperty(ref isVisible柱_, value); }
        private bool isVisible束_ = true;
        public bool isVisible束 { get => isVisible束_; set => SetProperty(ref isVisible束_, value); }
        private bool isVisible寸法線_ = true;
        public bool isVisible寸法線 { get => isVisible寸法線_; set => SetProperty(ref isVisible寸法線_, value); }
        private bool isEnable寸法線_ = true;
        public bool isEnable寸法線 { get => isEnable寸法線_; set => SetProperty(ref isEnable寸法線_, value); }
        private bool isEnable柱N値_ = false;
        public bool isEnable柱N値 { get => isEnable柱N値_; set => SetProperty(ref isEnable柱N値_, value); }

        #endregion

        #region 基礎断面マスター

        /// <summary>
        /// Starts as a master built by its parameterless constructor. LoadDanmenMaster replaces the
        /// instance, so a holder of the old one keeps the old data until it reads danmenMaster
        /// again.
        /// </summary>
        public CadYousoBUZAIX_KisoDanmen_Master danmenMaster { get; private set; } = new CadYousoBUZAIX_KisoDanmen_Master();

        /// <summary>
        /// 基礎断面の設定ファイル（DlgKisoDanmenConfig が保存する danmen.ddb）を読み直す
        /// </summary>
        public void LoadDanmenMaster()
        {
            // The configured path is joined to the file name with no separator added, so a
            // configured path must end with a directory separator.
            string path = Main.Properties.Settings.Default.KisoDanmen_ConfigPath;
            if (string.IsNullOrEmpty(path))
            {
                // With an empty or missing setting, the default folder sits beside the application
                // folder. Trailing backslashes are trimmed so that GetParent returns the folder
                // above the base directory, not the base directory itself; for example, a base
                // directory bin\ inside App gives App\テンプレート\基礎断面\.
                var baseDir = AppDomain.CurrentDomain.BaseDirectory.Trim('\\');
                var parent = System.IO.Directory.GetParent(baseDir);
                // When GetParent returns null, the trimmed base directory itself is used.
                path = (parent != null ? parent.FullName : baseDir) + System.IO.Path.DirectorySeparatorChar + @"テンプレート\基礎断面\";
            }
            // Replaces the master with whatever LoadConfig returns, and notifies even when the
            // file holds the same content as before.
            danmenMaster = CadYousoBUZAIX_KisoDanmen_Master.LoadConfig(path + "danmen.ddb");
            OnPropertyChanged(nameof(danmenMaster));
        }

        #endregion

        #region 設定の読込み・保存

        /// <summary>
        /// ユーザー設定から色・文字サイズ・マウス設定を読み込む
        /// </summary>
        public void LoadConfig()
        {
            // Brush properties are set through their setters, so bindings refresh and the 3D ones
            // reach the 3D control. The static colours in Common are assigned directly and raise
            // no notification here.
            var s = Main.Properties.Settings.Default;
            CadBackground = ToBrush(s.BaseCadBackground);
            CadColorGrid = ToBrush(s.BaseCadColorGrid);
            ColorSelected = ToBrush(s.BaseCadColorSelected);
            ColorSelecting = ToBrush(s.BaseCadColorSelecting);
            CadColorBackDraw1 = ToBrush(s.BaseCadColorBackDraw1);
            // The 3D background and selection settings are read twice: here into the brushes, and
            // below into ColorPersBackGround and ColorPersSelect of Common.
            CadBackground3D = ToBrush(s.PersColorBackGround);
            ColorSelected3D = ToBrush(s.PersColorSelect);

            // Element colours are kept in Common as packed ARGB uint values, made by ToUint.
            GARROLIN.YousoUI.Common.ColorBackFigure = ToUint(s.BaseCadColorJWW);
            GARROLIN.YousoUI.Common.ColorCadText = ToUint(s.BaseCadTextColor);
            GARROLIN.YousoUI.Common.ColorHASHIRA = ToUint(s.YousoColorHASHIRA);
            GARROLIN.YousoUI.Common.ColorTSUKA = ToUint(s.YousoColorTSUKA);
            GARROLIN.YousoUI.Common.ColorTAIRYOKUKABE = ToUint(s.YousoColorTAIRYOKUKABE);
            GARROLIN.YousoUI.Common.ColorKABE = ToUint(s.YousoColorKABE);
            GARROLIN.YousoUI.Common.ColorHARI = ToUint(s.YousoColorHARI);
            GARROLIN.YousoUI.Common.ColorHARI_DODAI = ToUint(s.YousoColorHARI_DODAI);
            GARROLIN.YousoUI.Common.ColorNEDA_DIRECTION = ToUint(s.YousoColorNEDA_DIRECTION);
            GARROLIN.YousoUI.Common.ColorPNEDA = ToUint(s.YousoColorPNEDA);
            GARROLIN.YousoUI.Common.ColorSHARI = ToUint(s.YousoColorSHARI);
            GARROLIN.YousoUI.Common.ColorGAISYUU = ToUint(s.YousoColorGAISYUU);
            GARROLIN.YousoUI.Common.ColorTGAISYUU = ToUint(s.YousoColorTGAISYUU);
            GARROLIN.YousoUI.Common.ColorSUNPOSEN = ToUint(s.YousoColorSUNPOSEN);
            GARROLIN.YousoUI.Common.Color火打ち = ToUint(s.YousoColor火打ち);
            GARROLIN.YousoUI.Common.ColorCenterRigidity = ToUint(s.YousoColorCenterRigidity);
            GARROLIN.YousoUI.Common.ColorEccentricity = ToUint(s.YousoColorEccentricity);
            GARROLIN.YousoUI.Common.ColorPersHashira = ToUint(s.PersColorHashira);
            GARROLIN.YousoUI.Common.ColorPersToshibashira = ToUint(s.PersColorToshibashira);
            GARROLIN.YousoUI.Common.ColorPersMenzai = ToUint(s.PersColorMenzai);
            GARROLIN.YousoUI.Common.ColorPersSuzitigai = ToUint(s.PersColorSuzitigai);
            GARROLIN.YousoUI.Common.ColorPersKabe = ToUint(s.PersColorKabe);
            GARROLIN.YousoUI.Common.ColorPersHari = ToUint(s.PersColorHari);
            GARROLIN.YousoUI.Common.ColorPersDodai = ToUint(s.PersColorDodai);
            GARROLIN.YousoUI.Common.ColorPersText = ToUint(s.PersColorText);
            GARROLIN.YousoUI.Common.ColorPersSelect = ToUint(s.PersColorSelect);
            GARROLIN.YousoUI.Common.ColorPersBackGround = ToUint(s.PersColorBackGround);
            GARROLIN.YousoUI.Common.ColorBUZAIX布基礎 = ToUint(s.YousoColorBUZAIX布基礎);
            GARROLIN.YousoUI.Common.ColorBUZAIX偏芯布基礎 = ToUint(s.YousoColorBUZAIX偏芯布基礎);
            GARROLIN.YousoUI.Common.ColorBUZAIXべた基礎スラブ = ToUint(s.YousoColorBUZAIXべた基礎スラブ);
            GARROLIN.YousoUI.Common.ColorBUZAIXべた基礎梁 = ToUint(s.YousoColorBUZAIXべた基礎梁);
            GARROLIN.YousoUI.Common.ColorBUZAIX地中梁短期 = ToUint(s.YousoColorBUZAIX地中梁短期);
            GARROLIN.YousoUI.Common.ColorBUZAIX地中梁長期 = ToUint(s.YousoColorBUZAIX地中梁長期);

            // Assigned through the setters, so each raises PropertyChanged only when the stored
            // value differs.
            TextSizeCad = s.TextSizeCad;
            IsVisibleMouseTooltip = s.IsVisibleMouseTooltip;
            MouseScrollType = s.MouseScrollType;
            MouseScrollInterVal = s.MouseScrollInterVal;
            DirectionScrollInterVal = s.DirectionScrollInterVal;
            // The scroll settings go to the 3D control only if one is attached now. Apply3D does
            // not copy them, so a control attached later keeps its own.
            if (drawControl3D != null)
            {
                drawControl3D.MouseScrollType = MouseScrollType;
                drawControl3D.MouseScrollInterVal = MouseScrollInterVal;
            }
        }

        /// <summary>
        /// 色・文字サイズ・マウス設定をユーザー設定へ書き込んで保存する
        /// </summary>
        public void SaveConfig()
        {
            // Mirrors LoadConfig, then persists the settings with Save.
            var s = Main.Properties.Settings.Default;
            s.BaseCadBackground = ToDrawingColor(CadBackground);
            s.BaseCadColorGrid = ToDrawingColor(CadColorGrid);
            s.BaseCadColorSelected = ToDrawingColor(ColorSelected);
            s.BaseCadColorSelecting = ToDrawingColor(ColorSelecting);
            s.BaseCadColorBackDraw1 = ToDrawingColor(CadColorBackDraw1);
            // These two settings are written from the 3D brushes. The matching Common values are
            // not written back, so a change made only to Common.ColorPersBackGround or
            // ColorPersSelect is not saved.
            s.PersColorBackGround = ToDrawingColor(CadBackground3D);
            s.PersColorSelect = ToDrawingColor(ColorSelected3D);

            // Common's packed colours are unpacked by ToDrawingColor(uint).
            s.BaseCadColorJWW = ToDrawingColor(GARROLIN.YousoUI.Common.ColorBackFigure);
            s.BaseCadTextColor = ToDrawingColor(GARROLIN.YousoUI.Common.ColorCadText);
            s.YousoColorHASHIRA = ToDrawingColor(GARROLIN.YousoUI.Common.ColorHASHIRA);
            s.YousoColorTSUKA = ToDrawingColor(GARROLIN.YousoUI.Common.ColorTSUKA);
            s.YousoColorTAIRYOKUKABE = ToDrawingColor(GARROLIN.YousoUI.Common.ColorTAIRYOKUKABE);
            s.YousoColorKABE = ToDrawingColor(GARROLIN.YousoUI.Common.ColorKABE);
            s.YousoColorHARI = ToDrawingColor(GARROLIN.YousoUI.Common.ColorHARI);
            s.YousoColorHARI_DODAI = ToDrawingColor(GARROLIN.YousoUI.Common.ColorHARI_DODAI);
            s.YousoColorNEDA_DIRECTION = ToDrawingColor(GARROLIN.YousoUI.Common.ColorNEDA_DIRECTION);
            s.YousoColorPNEDA = ToDrawingColor(GARROLIN.YousoUI.Common.ColorPNEDA);
            s.YousoColorSHARI = ToDrawingColor(GARROLIN.YousoUI.Common.ColorSHARI);
            s.YousoColorGAISYUU = ToDrawingColor(GARROLIN.YousoUI.Common.ColorGAISYUU);
            s.YousoColorTGAISYUU = ToDrawingColor(GARROLIN.YousoUI.Common.ColorTGAISYUU);
            s.YousoColorSUNPOSEN = ToDrawingColor(GARROLIN.YousoUI.Common.ColorSUNPOSEN);
            s.YousoColor火打ち = ToDrawingColor(GARROLIN.YousoUI.Common.Color火打ち);
            s.YousoColorCenterRigidity = ToDrawingColor(GARROLIN.YousoUI.Common.ColorCenterRigidity);
            s.YousoColorEccentricity = ToDrawingColor(GARROLIN.YousoUI.Common.ColorEccentricity);
            s.PersColorHashira = ToDrawingColor(GARROLIN.YousoUI.Common.ColorPersHashira);
            s.PersColorToshibashira = ToDrawingColor(GARROLIN.YousoUI.Common.ColorPersToshibashira);
            s.PersColorMenzai = ToDrawingColor(GARROLIN.YousoUI.Common.ColorPersMenzai);
            s.PersColorSuzitigai = ToDrawingColor(GARROLIN.YousoUI.Common.ColorPersSuzitigai);
            s.PersColorKabe = ToDrawingColor(GARROLIN.YousoUI.Common.ColorPersKabe);
            s.PersColorHari = ToDrawingColor(GARROLIN.YousoUI.Common.ColorPersHari);
            s.PersColorDodai = ToDrawingColor(GARROLIN.YousoUI.Common.ColorPersDodai);
            s.PersColorText = ToDrawingColor(GARROLIN.YousoUI.Common.ColorPersText);
            s.YousoColorBUZAIX布基礎 = ToDrawingColor(GARROLIN.YousoUI.Common.ColorBUZAIX布基礎);
            s.YousoColorBUZAIX偏芯布基礎 = ToDrawingColor(GARROLIN.YousoUI.Common.ColorBUZAIX偏芯布基礎);
            s.YousoColorBUZAIXべた基礎スラブ = ToDrawingColor(GARROLIN.YousoUI.Common.ColorBUZAIXべた基礎スラブ);
            s.YousoColorBUZAIXべた基礎梁 = ToDrawingColor(GARROLIN.YousoUI.Common.ColorBUZAIXべた基礎梁);
            s.YousoColorBUZAIX地中梁短期 = ToDrawingColor(GARROLIN.YousoUI.Common.ColorBUZAIX地中梁短期);
            s.YousoColorBUZAIX地中梁長期 = ToDrawingColor(GARROLIN.YousoUI.Common.ColorBUZAIX地中梁長期);

            s.TextSizeCad = TextSizeCad;
            s.IsVisibleMouseTooltip = IsVisibleMouseTooltip;
            s.MouseScrollType = MouseScrollType;
            s.MouseScrollInterVal = MouseScrollInterVal;
            s.DirectionScrollInterVal = DirectionScrollInterVal;
            // Until Save runs, the values live only in Settings.Default in memory.
            s.Save();
        }

        /// <summary>
        /// Keeps alpha as well as red, green and blue.
        /// </summary>
        private static Brush ToBrush(System.Drawing.Color c) => new SolidColorBrush(Color.FromArgb(c.A, c.R, c.G, c.B));
        /// <summary>
        /// ToArgb packs alpha into the top byte and the cast keeps the bits; for example, opaque
        /// red is 0xFFFF0000, a negative int that becomes 4294901760 as uint.
        /// </summary>
        private static uint ToUint(System.Drawing.Color c) => (uint)c.ToArgb();
        /// <summary>
        /// The reverse cast, so ToDrawingColor(ToUint(c)) gives back the same ARGB.
        /// </summary>
        private static System.Drawing.Color ToDrawingColor(uint argb) => System.Drawing.Color.FromArgb((int)argb);
        private static System.Drawing.Color ToDrawingColor(Brush brush)
        {
            // A brush that is not a SolidColorBrush, or a null brush, is saved as opaque black.
            var c = (brush as SolidColorBrush)?.Color ?? Colors.Black;
            return System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        #endregion

        #region イベント発行

        /// <summary>
        /// Raised with this environment as sender; with no subscriber, nothing happens.
        /// </summary>
        public void OnOpenPopupMenu(IEnumerable<Control> items)
        {
            OpenPopupMenu?.Invoke(this, items);
        }

        /// <summary>
        /// Passes the flag unchanged to the DoReqSelectWnd仕様選択 handlers.
        /// </summary>
        public void OnDoReqSelectWnd仕様選択(bool fTrue)
        {
            DoReqSelectWnd仕様選択?.Invoke(this, fTrue);
        }

        #endregion

        #region プロパティ変更通知
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the name when a property calls this with no argument. Derived
        /// values such as CurFloorIs小屋 or the isSel flags pass their names explicitly.
        /// </summary>
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Compares with T's default equality and returns whether the value changed, so setters
            // can chain extra work, such as Apply3D or derived notifications, only on a real
            // change.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }
        #endregion
    }
}
