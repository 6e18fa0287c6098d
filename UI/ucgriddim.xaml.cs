/*
 * Draws grid name labels, and optionally grid pitch labels, along one axis of a 2D CAD view, and
 * lets the user add, rename, re-pitch and delete grids with the mouse, a context menu and inline
 * text boxes. GridMode picks the axis: "X" means X, and any other value is treated as Y. Attatch
 * subscribes to the environment, the DB and the draw control; their events either set fNeedDraw
 * and call DrawGridInfo at once or start a short one-shot timer that clears the label caches and
 * redraws. Mouse handlers call GetMousedGrid to fill the shared
 * gridTarget/gridFront/gridBack/mousePos fields, which the command predicates and actions then
 * read. Every DB edit follows the same order: suspend drawing, clear the selection, begin a
 * transaction, mutate, record an undo youso, end the transaction, restore the selection and mode,
 * and resume drawing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CadOperate;
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using CadYousoGrid = GARROLIN.YousoUI.CadYousoGrid;
using Main;

namespace UI
{
    /// <summary>
    /// UCGridDIM.xaml の相互作用ロジック
    /// </summary>
    public partial class UCGridDIM : UserControl,INotifyPropertyChanged
    {
        /// <summary>受け取ったマウスイベントを再送信する場合のイベントサーバ</summary>
        public CadEventServer eventServer = null;

        #region 外部参照するプロパティ

        /// <summary>サーバのPropertyChanged受信</summary>
        public CadEnv cadEnv = new CadEnv();

        /// <summary>DB</summary>
        public CadYousoDB cadYousoDB = new CadYousoDB(null);
        #endregion

        /// <summary>
        /// Cached grid name labels, one slot per grid at index grid.idx - 1. Null means the cache
        /// must be rebuilt: DrawGridInfo then clears the canvas and allocates new slots filled with
        /// null.
        /// </summary>
        List<ContentControl> lstContent = null;

        /// <summary>
        /// Cached pitch labels, indexed like lstContent and always reallocated together with it.
        /// Once created, a pitch label is never moved, so pan and zoom only show correct positions
        /// after the cache is reset (see _timer_Tick).
        /// </summary>
        List<ContentControl> lstContentPitch = null;

        /// <summary>
        /// Redraw gate. DrawGridInfo returns at once while this is false and clears it once the
        /// view is valid, so a handler must set it to true before calling DrawGridInfo for that
        /// call to have any effect.
        /// </summary>
        bool fNeedDraw = true;

        /// <summary>
        /// Fires every 500 ms from construction onward and only re-raises CanExecuteChanged for
        /// CmdDelGrids.
        /// </summary>
        private DispatcherTimer _timerUpdateCmdDelGrids = new DispatcherTimer();

        /// <summary>
        /// One-shot redraw timer. Tick stops it before redrawing, so a burst of view, size or DB
        /// events that all call Start produces a redraw on the next tick, with the label caches
        /// rebuilt.
        /// </summary>
        DispatcherTimer _timer = new DispatcherTimer();

        /// <summary>
        /// Handlers of the GridPitch event. Add inserts at the front, so the most recently added
        /// handler is called first.
        /// </summary>
        List<GridPitchEventHndler> _evGridPitch = new List<GridPitchEventHndler>();

        /// <summary>関連するグリッド</summary>
        private IEnumerable<GRID> rerateGrid = new List<GRID>();

        /// <summary>選択中の要素が使っているグリッド</summary>
        private List<GRID> selectedItemGrid = new List<GRID>();

        /// <summary>
        /// DataContext is set to the control itself so the XAML bindings (stringValue, pitchValue,
        /// the commands, the enable flags) resolve against this class.
        /// </summary>
        public UCGridDIM()
        {
            this.DataContext = this;
            InitializeComponent();
            // Debounce interval for _timer: 10 ms.
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 10);
            _timer.Tick += _timer_Tick;
            // Polling interval for the CanExecute refresh of CmdDelGrids: 500 ms.
            _timerUpdateCmdDelGrids.Interval = new TimeSpan(0, 0, 0, 0, 500);
            _timerUpdateCmdDelGrids.Tick += _timerUpdateCmdDelGrids_Tick;
            _timerUpdateCmdDelGrids.Start();
        }

        /// <summary>マウス位置のGridPitchイベント</summary>
        public event GridPitchEventHndler GridPitch
        {
            // Prepending makes the newest subscriber run first. Because Fire_GridPitch stops at
            // the first handler that marks the args Handled, a later subscriber can keep earlier
            // ones from being called.
            add { this._evGridPitch.Insert(0, value); }
            remove { this._evGridPitch.Remove(value); }
        }
        /// <summary>
        /// Invokes the stored handlers directly in list order rather than raising the event through
        /// the element tree. isX tells which axis the pitch belongs to; when fVisible is false,
        /// Pitch is 0.
        /// </summary>
        private void Fire_GridPitch(bool isX, bool fVisible, float Pitch)
        {
            var ev = new GridPitchEventArgs(GridPitchEvent, this, isX, fVisible, Pitch);

            foreach (GridPitchEventHndler handler in _evGridPitch)
            {
                // Handled is checked before each call, so a handler that sets it stops every
                // handler after it.
                if (ev.Handled) return;
                handler(this, ev);
            }
        }

        /// <summary>グリッド情報ラベルのサイズ</summary>
        public double GridNameDispSize
        {
            // Backed by GridNameDispSizeProperty, which defaults to 50.0. DrawGridInfo uses it as
            // the top offset of X labels and as the width of pitch labels.
            get { return (double)GetValue(GridNameDispSizeProperty); }
            set { SetValue(GridNameDispSizeProperty, value); }
        }

        /// <summary>グリッド名ラベルのサイズ</summary>
        private double GridNameSize_ = 12.0;

        /// <summary>グリッド名ラベルのサイズ</summary>
        public double GridNameSize
        {
            get { return GridNameSize_; }
            set
            {
                // A new size discards the label cache, so the next draw recreates every label at
                // the new font size. The setter does not redraw on its own; it only sets
                // fNeedDraw.
                if (GridNameSize_ != value)
                {
                    GridNameSize_ = value;
                    lstContent = null;
                    fNeedDraw = true;
                    OnPropertyChanged("GridNameSize");
                }
            }
        }

        /// <summary>グリッドモード</summary>
        private string GridMode_ = "";

        /// <summary>グリッドモード</summary>
        public string GridMode
        {
            get { return GridMode_; }
            set
            {
                // Shows only the text boxes of the chosen axis and points tbString/tbReal at that
                // pair; the inline edit commands rely on this. Because the field starts as "",
                // setting "" first leaves both fields null.
                if (GridMode_ != value)
                {
                    GridMode_ = value;
                    OnPropertyChanged("GridMode");

                    // For example, "X" hides tbStringForY and tbRealForY. Any other string, such
                    // as "Y", hides the X pair.
                    if (GridMode_ == "X")
                    {
                        tbStringForY.Visibility = tbRealForY.Visibility = Visibility.Hidden;
                        tbString = tbStringForX;
                        tbReal = tbRealForX;
                    }
                    else
                    {
                        tbStringForX.Visibility = tbRealForX.Visibility = Visibility.Hidden;
                        tbString = tbStringForY;
                        tbReal = tbRealForY;
                    }

                    // Redraws right away, but the label cache is kept. Slots filled for the
                    // previous axis stay until the next DB or timer reset.
                    fNeedDraw = true;
                    DrawGridInfo();

                }
            }
        }

        /// <summary>現在のグリッドリスト</summary>
        private List<GRID> CurGrids_;

        /// <summary>現在のグリッドリスト</summary>
        public List<GRID> CurGrids
        {
            get { return CurGrids_; }
            set
            {
                // Reference comparison: assigning the same list instance raises no notification,
                // even if its contents changed.
                if (CurGrids_ != value)
                {
                    CurGrids_ = value;
                    OnPropertyChanged("CurGrids");
                    OnPropertyChanged("CurGrids"); // ObservationCollectionに依らず都度更新させたい
                }
            }
        }

        /// <summary>
        /// 外部環境情報の保持と変更通知登録
        /// </summary>
        /// <param name="cadEnv"></param>
        /// <param name="cadYousoDB"></param>
        /// <param name="eventServer"></param>
        public void Attatch(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventServer)
        {
            // The PropertyChanged handlers are removed from the previous CadEnv and DB before the
            // references are replaced, so calling this again does not leave the old objects
            // notifying this control.
            if (this.cadYousoDB != null)
                this.cadYousoDB.PropertyChanged -= CadYousoDB_PropertyChanged;
            if (this.cadEnv != null)
                this.cadEnv.PropertyChanged -= CadEnv_PropertyChanged;

            this.cadEnv = cadEnv;
            this.cadYousoDB = cadYousoDB;

            if (this.cadEnv != null)
                this.cadEnv.PropertyChanged += CadEnv_PropertyChanged;
            if (this.cadYousoDB != null)
                this.cadYousoDB.PropertyChanged += CadYousoDB_PropertyChanged;
            this.eventServer = eventServer;

            // Requires a non-null cadEnv whose drawControl2D is set. These three subscriptions are
            // made on each call, with no removal before them.
            cadEnv.drawControl2D.ViewParamChanged += OnViewParamChanged;
            cadEnv.drawControl2D.Drawn += DrawControl_Drawn;
            cadEnv.drawControl2D.CadMouseMove += OnCadMouseMove;
            fNeedDraw = true;
        }

        /// <summary>
        /// Called after each draw of the CAD view. It costs almost nothing while fNeedDraw is
        /// false.
        /// </summary>
        private void DrawControl_Drawn(object sender, RoutedEventArgs e)
        {
            DrawGridInfo();
        }


        /// <summary>
        /// DBのプロパティ変更通知の受信
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CadYousoDB_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The whole DB changed: pick the grid list for the current axis, snapshot the related
            // grids, drop both label caches and schedule a redraw through the timer instead of
            // drawing now.
            if (e.PropertyName == "CadYousoDB")
            {
                lstContent = null;
                if (GridMode_ == "X")
                {
                    CurGrids = cadYousoDB.GridX;
                    rerateGrid = cadYousoDB.RelateGridX().ToList();
                }
                else
                {
                    CurGrids = cadYousoDB.GridY;
                    rerateGrid = cadYousoDB.RelateGridY().ToList();
                }
                lstContent = null;
                lstContentPitch = null;
                _timer.Start();
            }
            // Grid edits (such as the "GridModifid" notifications raised by this control's
            // setters) only schedule a redraw, so several notifications in a row collapse into
            // one.
            if (e.PropertyName == "ReratedGrid" || e.PropertyName == "GridModifid")
            { // イベント通知爆弾
                _timer.Start();
            }
            // Used-index changes can change whether deleting unused grids is possible.
            if (e.PropertyName == "UsedGridIndex")
            {
                this.CmdDelGrids.OnCanExecuteChanged();
            }
        }

        private void CadEnv_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Collects the grids of the current axis used by every selected item. DrawGridInfo
            // colours those labels Lime. The list may hold duplicates; Contains does not mind.
            if (e.PropertyName == "SelectingItems")
            {
                selectedItemGrid.Clear();
                foreach (var item in cadEnv.SelectingItems)
                {
                    selectedItemGrid.AddRange(GridMode_ == "X" ? item.GridX() : item.GridY());
                }
                fNeedDraw = true;
                DrawGridInfo();
            }
            // A change of dimension mode or of pitch visibility changes which positions and labels
            // apply. Both caches are dropped and the enable state of the pitch toggle is
            // re-announced.
            if (e.PropertyName == "dimMode" || e.PropertyName == "IsVisibleGrid間隔")
            { // イベント通知爆弾 変更通知は必要な時だけ発行して下さい
                OnPropertyChanged("isEnableCmdOnOffVisiblePitch");
                lstContent = null;
                lstContentPitch = null;
                fNeedDraw = true;
                DrawGridInfo();
            }
        }

        /// <summary>
        /// One-shot: stopping first means the timer only fires again after another Start. It resets
        /// both caches, so every label, including the pitch labels, is recreated at the current
        /// view position.
        /// </summary>
        private async void _timer_Tick(object sender, EventArgs e)
        {
            _timer.Stop();
            lstContent = null;
            lstContentPitch = null;
            fNeedDraw = true;
            DrawGridInfo();
        }

        private void _timerUpdateCmdDelGrids_Tick(object sender, EventArgs e)
        {
            this.CmdDelGrids.OnCanExecuteChanged();
        }

        /// <summary>
        /// Subscribed in Attatch; it has no body.
        /// </summary>
        public void OnCadMouseMove(object sender, CadDrawControl.CadMouseEventArgs e)
        {
        }

        /// <summary>
        /// Shows the pitch of the grid before the pointer. When the pointer is within 8 px of a
        /// grid line, GetMousedGrid returns no gridFront, so the pitch is hidden; the same happens
        /// before the first grid.
        /// </summary>
        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            var grids = GetMousedGrid(e.GetPosition(this));
            if (grids.gridFront == null)
            {
                Fire_GridPitch(this.GridMode == "X", false, 0.0f);
                return;
            }
            Fire_GridPitch(this.GridMode == "X", true, (float)grids.gridFront.Pitch);
        }

        /// <summary>
        /// Leaving the control always hides the pitch display.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Fire_GridPitch(this.GridMode == "X", false, 0.0f);
        }

        /// <summary>
        /// ビューパラメータの変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnViewParamChanged(object sender, CadDrawControl.ViewParamChangedEventArgs e)
        {
            // Pan and zoom only schedule a redraw; the timer tick rebuilds the labels at their new
            // positions.
            _timer.Start();
        }

        /// <summary>
        /// UserControlのサイズ変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A resize changes the visible range (ActualWidth/ActualHeight) that decides which
            // labels are hidden.
            _timer.Start();
        }
        /// <summary>
        /// グリッド名とグリッド間隔の表示
        /// </summary>
        public void DrawGridInfo()
        {
            // Does nothing unless a caller set fNeedDraw.
            if (!fNeedDraw)
                return;

            // Returns before clearing fNeedDraw, so a later Drawn event retries once the view
            // parameters become valid.
            if (cadEnv.drawControl2D == null || !cadEnv.drawControl2D.IsValidViewParam) return;

            // Cleared before the empty-index check below, so an axis with no used-index entries is
            // not retried until something sets the flag again.
            fNeedDraw = false;

            double gridNameDispSize = GridNameDispSize;
            double gridNameSize = GridNameSize;

            // One bool per grid index, true when the grid is used. It is indexed by grid.idx
            // directly, while the label slots use grid.idx - 1, so it must be longer than the
            // largest idx drawn.
            var indexList = (GridMode == "X") ? cadYousoDB.UsedGridIndexX : cadYousoDB.UsedGridIndexY;

            // With an empty index list, labels already on the canvas stay as they were.
            if (!indexList.Any())
                return;

            // The cache is rebuilt when it is missing or has fewer slots than there are current
            // grids. Clearing the canvas removes every old label, so a rebuild always starts from
            // an empty canvas. CurGrids must be non-null here.
            if (lstContent == null || lstContent.Count < CurGrids.Count)
            {
                canvas.Children.Clear();
                lstContent = new List<ContentControl>(Enumerable.Repeat((ContentControl)null, CurGrids.Count));
                lstContentPitch = new List<ContentControl>(Enumerable.Repeat((ContentControl)null, CurGrids.Count));
            }


            // Pitch labels appear only in the fixed dimension mode with pitch visibility on;
            // otherwise the else branch hides every existing one.
            if (cadEnv.dimMode == EDimMode.固定 && cadEnv.IsVisibleGrid間隔)
            { // Grid間隔
                // The name display size becomes the pitch label width, and the pitch font is three
                // quarters of the name font: 12 gives 9.
                var sizeFont = GridNameDispSize; // 利用するフォントサイズ
                var sizePitch = GridNameSize * 0.75;
                var isX = GridMode == "X";

                // The last grid is skipped because no interval follows it.
                foreach (var grid in CurGrids.Take(CurGrids.Count - 1))
                {
                    // idx 0 has no slot. Slot idx - 1 holds the pitch label of grid idx.
                    if (grid.idx >= 1)
                    {
                        ContentControl ctrl = lstContentPitch[grid.idx - 1];
                        // The label sits half a base grid spacing past the grid's display
                        // position. With posDisp 2.0 and a base spacing of 1.0, the world value
                        // 2.5 is converted to a view coordinate on the current axis.
                        float pos = isX ? cadEnv.drawControl2D.WorldToViewX((float)(grid.posDisp + cadYousoDB.基本グリッド間隔 * 0.5)) : cadEnv.drawControl2D.WorldToViewY((float)(grid.posDisp + cadYousoDB.基本グリッド間隔 * 0.5));
                        // Outside 0..ActualWidth (X) or 0..ActualHeight (Y) an existing label is
                        // hidden. Inside the range, only missing labels are created; existing ones
                        // are neither moved nor shown again until the cache is reset.
                        if (pos < 0.0 || pos > (isX ? ActualWidth : ActualHeight))
                        {
                            if (ctrl != null) ctrl.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            if (ctrl == null)
                            {
                                // 実グリッドの間隔テキストを生成
                                ctrl = new ContentControl();
                                lstContentPitch[grid.idx - 1] = ctrl;
                                var pitch = new TextBlock();
                                // Pitch is shown multiplied by 1000, with no decimals when the
                                // first decimal digit is 0 and one decimal otherwise. Pitch 0.91
                                // gives 910 and the text "910"; 0.9105 gives 910.5, (int)9105 % 10
                                // is 5, so the text is "910.5".
                                var pitchValue = grid.Pitch * 1000d;
                                if ((int)(pitchValue * 10) % 10 == 0) pitch.Text = $"{pitchValue:f0}";
                                else pitch.Text = $"{pitchValue:f1}";
                                pitch.FontSize = sizePitch;
                                pitch.VerticalAlignment = VerticalAlignment.Center;
                                pitch.TextAlignment = TextAlignment.Center;
                                pitch.HorizontalAlignment = HorizontalAlignment.Right;
                                ctrl.Content = pitch;
                                ctrl.Width = sizeFont;
                                ctrl.Height = sizePitch + 2f;
                                canvas.Children.Add(ctrl);

                                ((TextBlock)ctrl.Content).Foreground = Brushes.Lime;
                                // On X the label is rotated -90° about its left-middle point so it
                                // reads vertically at pos. On Y it is set 2 px left of the canvas
                                // and centred on pos.
                                if (isX)
                                {
                                    ctrl.RenderTransform = new RotateTransform(-90, 0, (sizePitch / 2));
                                    Canvas.SetLeft(ctrl, (pos + 0f));
                                    Canvas.SetTop(ctrl, sizeFont - (sizePitch / 2 - 2));
                                }
                                else
                                {
                                    Canvas.SetLeft(ctrl, -2);
                                    Canvas.SetTop(ctrl, pos - (sizePitch / 2));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
// グリッド間隔の表示を消去したい
                if (lstContentPitch != null)
                {
                    // Hides, rather than removes, the pitch labels, so turning the display back on
                    // needs a cache reset to rebuild them.
                    foreach (var elemP in lstContentPitch.Where(p => p != null))
                        elemP.Visibility = Visibility.Hidden;
                }
            }

            #region 生成

            // Name labels: each visible grid gets a label created once per slot. On later draws
            // only its colour, position and visibility are updated.
            if (GridMode == "X")
            {
                foreach (var grid in cadYousoDB.GridX)
                {
                    // 実グリッド番号が1から始まるので、先頭から1をマイナスしている
                    if (grid.idx >= 1 && lstContent.Count >= grid.idx)
                    {
                        ContentControl ctrl = lstContent[grid.idx - 1];
                        // A dimMode whose integer value is 0 uses the grid's world position; every
                        // other mode uses its display position. GetMousedGrid follows the same
                        // rule, so hit testing matches what is drawn.
                        float pos = cadEnv.drawControl2D.WorldToViewX((int)cadEnv.dimMode == 0 ? grid.posWorld : grid.posDisp);
                        // A label outside the horizontal view range is hidden, not removed, so it
                        // is reused when it scrolls back.
                        if (pos < 0.0 || pos > this.ActualWidth)
                        {
                            if (ctrl != null) ctrl.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            if (ctrl == null)
                            { // 生成
                                ctrl = new ContentControl();
                                lstContent[grid.idx - 1] = ctrl;
                                // The vertical placement is fixed at creation. After the -90°
                                // rotation, the 140 px width becomes the label's vertical extent
                                // and the text reads upward from the bottom.
                                Canvas.SetTop(ctrl, gridNameDispSize - (gridNameSize / 2) - 2);
                                ctrl.RenderTransform = new RotateTransform(-90, -2, (gridNameSize / 2) + 1);
                                ctrl.Width = 140;
                                ctrl.Height = gridNameSize + 2f;
                                // 実グリッドラベルを生成
                                var label = new TextBlock();
                                // A grid without a display label shows " ・" so it still has a
                                // visible, clickable marker.
                                label.Text = (string.IsNullOrEmpty(grid.DisplayLabel)) ? " ・" : grid.DisplayLabel;
                                label.FontSize = gridNameSize;
                                label.HorizontalAlignment = HorizontalAlignment.Left;
                                label.VerticalAlignment = VerticalAlignment.Center;
                                label.TextAlignment = TextAlignment.Center;
                                ctrl.Content = label;
                                canvas.Children.Add(ctrl);
                            }
                            ((TextBlock)ctrl.Content).Foreground = indexList[grid.idx] ? Brushes.White : Brushes.DeepPink;
                            if (selectedItemGrid.Contains(grid))
                                ((TextBlock)ctrl.Content).Foreground = Brushes.Lime;
                            // Horizontal position is refreshed on every draw, 2 px right of the
                            // grid line, so pan and zoom move the label without recreating it.
                            Canvas.SetLeft(ctrl, (pos + 2f));
                            ctrl.Visibility = Visibility.Visible;
                        }
                    }
                }
            }
            else
            {
                // Y axis: the same flow as X, without rotation, with labels at the left edge and
                // positions taken from WorldToViewY.
                foreach (var grid in cadYousoDB.GridY)
                {
                    // 実グリッド番号が1以上から始まるはず。
                    if (grid.idx >= 1 && lstContent.Count >= grid.idx)
                    {
                        ContentControl ctrl = lstContent[grid.idx - 1];
                        float pos = cadEnv.drawControl2D.WorldToViewY((int)cadEnv.dimMode == 0 ? grid.posWorld : grid.posDisp);
                        // Compared against the control height on this axis.
                        if (pos < 0.0 || pos > this.ActualHeight)
                        {
                            if (ctrl != null) ctrl.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            if (ctrl == null)
                            { // 生成
                                ctrl = new ContentControl();
                                lstContent[grid.idx - 1] = ctrl;
                                // The horizontal placement of Y labels is fixed at creation; only
                                // the vertical position changes.
                                Canvas.SetLeft(ctrl, 1);
                                ctrl.Width = 140;
                                ctrl.Height = gridNameSize + 6f;
                                // 実グリッドラベルを生成
                                var label = new TextBlock();
                                label.Text = (string.IsNullOrEmpty(grid.DisplayLabel)) ? " ・" : grid.DisplayLabel;
                                label.FontSize = gridNameSize;
                                label.HorizontalAlignment = HorizontalAlignment.Left;
                                label.VerticalAlignment = VerticalAlignment.Top;
                                ctrl.Content = label;
                                canvas.Children.Add(ctrl);
                            }
                            ((TextBlock)ctrl.Content).Foreground = indexList[grid.idx] ? Brushes.White : Brushes.DeepPink;
                            if (selectedItemGrid.Contains(grid))
                                ((TextBlock)ctrl.Content).Foreground = Brushes.Lime;
                            // Vertically centred on the grid line, shifted up 2 px.
                            Canvas.SetTop(ctrl, pos - (gridNameSize / 2) - 2);
                            ctrl.Visibility = Visibility.Visible;
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>編集中のグリッド</summary>
        private GRID gridSelecting_;

        /// <summary>編集中のグリッド</summary>
        public GRID gridSelecting
        {
            get { return gridSelecting_; }
            set
            {
                // Reference comparison. Setting the same grid again raises nothing, which is why
                // the edit commands raise stringValue and pitchValue themselves.
                if (gridSelecting_ != value)
                {
                    gridSelecting_ = value;
                    OnPropertyChanged("gridSelecting");
                }
            }
        }

        /// <summary>編集中のグリッド名のマスター</summary>
        public string stringValue
        {
            // Bound to the name text box. Reads "" when no grid is being edited, and writes go
            // straight into the DB as an undoable rename.
            get { return (gridSelecting == null) ? "" : gridSelecting.Name; }
            set
            {
                // Compared before trimming; the trimmed text is what gets stored.
                if (gridSelecting != null && gridSelecting.Name != value)
                {
                    cadEnv.SuspendDraw();
                    cadEnv.SelectingItemsClear();
                    cadEnv.SelectItemClear();

                    // The Rename youso captures the old and new names inside the transaction,
                    // which makes the rename undoable. The later "GridModifid" notification makes
                    // this control schedule a redraw.
                    cadYousoDB.BeginTransaction("グリッド名変更");
                    var oldName = gridSelecting.Name;
                    cadYousoDB.IsModified = true;
                    gridSelecting.Name = value.Trim();
                    OnPropertyChanged("stringValue");
                    var ysRename = new CadYousoGrid.Rename(cadYousoDB, gridSelecting, oldName, gridSelecting.Name);
                    cadYousoDB.AddYouso(ysRename);
                    cadYousoDB.EndTransaction();
                    // 必要な値だけを通知
                    cadYousoDB.OnPropertyChanged("GridModifid");

                    // After the edit the selection and mouse-over are cleared, input mode is
                    // re-entered, and drawing resumes last, so the view redraws once with the new
                    // state.
                    cadEnv.SelectingItemsSet(null, 0);
                    cadEnv.SetMouseOverItem(null);
                    MainWindow.mainWindow.eventServer.DoModeInput(true);
                    cadEnv.ResumeDraw();
                }
            }
        }

        /// <summary>グリッド名の入力テキストボックス有効無効</summary>
        private bool isEnableStringTextBox_ = false;

        /// <summary>グリッド名の入力テキストボックス有効無効</summary>
        public bool isEnableStringTextBox
        {
            get { return isEnableStringTextBox_; }
            set
            {
                if (isEnableStringTextBox_ != value)
                {
                    isEnableStringTextBox_ = value;
                    OnPropertyChanged("isEnableStringTextBox");
                }
                // Capture is released on every write of false, including writes that do not change
                // the value.
                if (!isEnableStringTextBox_) this.ReleaseMouseCapture(); // ここで入力が有効になる前に解除すると解除できない
            }
        }

        /// <summary>編集中のグリッド間隔</summary>
        public double pitchValue
        {
            // The UI works in Pitch × 1000: a stored 0.9 reads as 900.
            get { return (gridSelecting == null) ? 0 : (double)(gridSelecting.Pitch * 1000); }
            set
            {
                if (gridSelecting != null && gridSelecting.Pitch != value)
                {
                    // Values are capped at 5000 in UI units; there is no lower bound.
                    if (value > 5000) value = 5000;
                    cadEnv.SuspendDraw();
                    cadEnv.SelectingItemsClear();
                    cadEnv.SelectItemClear();

                    // Rounds to two decimals after adding 0.0001, so halves round up rather than
                    // to even: 912.345 becomes 91234.51 and then 91235, giving 912.35.
                    value = Math.Round((value + 0.0001) * 100) / 100;
                    cadYousoDB.BeginTransaction("グリッド間隔変更");
                    var oldVaue = gridSelecting.Pitch;
                    cadYousoDB.IsModified = true;
                    // Stored divided by 1000 again: 912.35 becomes 0.91235. The Interval youso
                    // records the old and new stored pitch for undo.
                    gridSelecting.Pitch = value / 1000;
                    OnPropertyChanged("pitchValue");
                    var ysInterval = new CadYousoGrid.Interval(cadYousoDB, gridSelecting, oldVaue, gridSelecting.Pitch);
                    cadYousoDB.AddYouso(ysInterval);
                    cadYousoDB.EndTransaction();
                    // Called after the transaction has ended and before the "GridModifid"
                    // notification, so the redraw that notification schedules runs after the
                    // reset.
                    cadYousoDB.jdtData.GridPositionReset();
                    // 必要な値だけを通知
                    cadYousoDB.OnPropertyChanged("GridModifid");

                    cadEnv.SelectingItemsSet(null, 0);
                    cadEnv.SetMouseOverItem(null);
                    MainWindow.mainWindow.eventServer.DoModeInput(true);
                    cadEnv.ResumeDraw();
                }
            }
        }

        /// <summary>編集中のグリッドの実数のテキストボックス可否</summary>
        private bool isEnableRealTextBox_ = false;

        /// <summary>編集中のグリッドの実数のテキストボックス可否</summary>
        public bool isEnableRealTextBox
        {
            get { return isEnableRealTextBox_; }
            set
            {
                if (isEnableRealTextBox_ != value)
                {
                    isEnableRealTextBox_ = value;
                    OnPropertyChanged("isEnableRealTextBox");
                }
                if (!isEnableStringTextBox_) this.ReleaseMouseCapture(); // ここで入力が有効になる前に解除すると解除できない
            }
        }


        /// <summary>
        /// テキストボックス表示位置設定
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="tb"></param>
        private void SetTextBoxPos(double pos, TextBox tb)
        {
            // halfText holds the full width and is halved below. Before the first layout
            // ActualWidth is 0, so MinWidth is used instead.
            double halfText = tb.ActualWidth;
            if (halfText == 0.0) halfText = tb.MinWidth;
            if (GridMode == "X")
            {
                // X: the box is centred horizontally on pos and clamped at 0. With pos 100 and
                // width 60 the left margin is 70; with pos 20 it is 0.
                pos -= halfText / 2.0;
                if (pos < 0) pos = 0;
                tb.Margin = new Thickness(pos, 0, 0, 0);
            }
            else
            {
                // Y: the box is centred vertically using its Height property, with the same clamp
                // at 0.
                pos -= tb.Height / 2.0;
                if (pos < 0) pos = 0;
                tb.Margin = new Thickness(0, pos, 0, 0);
            }
        }

#region コマンド
        /// <summary>グリッド追加コマンド</summary>
        private CommandBase CmdAddGrid_;
        /// <summary>グリッド追加コマンド</summary>
        public CommandBase CmdAddGrid
        {
            get
            {
                if (CmdAddGrid_ != null)
                    return CmdAddGrid_;
                // Created on first access and cached. It can run when the last hit test found a
                // grid on at least one side of the pointer.
                CmdAddGrid_ = new CommandBase(
                    parameter =>
                    {
                        return (gridFront != null || gridBack != null);
                    },
                    parameter =>
                    {
                        // The dialog limit is the axis maximum grid count minus the highest index
                        // among the related grids (0 when there are none), and the default
                        // interval is the base spacing × 1000. The dialog validates and commits
                        // through cbAddGrid; its result is not used here.
                        var funcMaxIdx = new Func<IEnumerable<GRID>, int>(grid => (!grid.Any()) ? 0 : grid.Select(a => a.idx).Max(x => x));
                        int MaxIdx = cadYousoDB.jdtData.グリッド数最大;
                        int UsingIdx = GridMode == "X" ? funcMaxIdx(cadYousoDB.RelateGridX()) : funcMaxIdx(cadYousoDB.RelateGridY());
                        bool ret = new DlgAddGrid(GridMode == "X", gridFront, gridBack, CurGrids, MaxIdx - UsingIdx, (float)(cadYousoDB.基本グリッド間隔 * 1000), 0f, 0f, cbAddGrid) { Owner = Application.Current.MainWindow }.ShowDialog().Value;
                    }
                    );
                return CmdAddGrid_;
            }
        }

        /// <summary>グリッド削除コマンド</summary>
        private CommandBase CmdDelGrid_;
        /// <summary>
        /// ユーザー操作でのグリッド削除
        /// </summary>
        public CommandBase CmdDelGrid
        {
            get
            {
                if (CmdDelGrid_ != null)
                    return CmdDelGrid_;
                // Deletes the grid under the pointer, so it needs gridTarget from the last hit
                // test.
                CmdDelGrid_ = new CommandBase(
                    parameter =>
                    {
                        return (gridTarget != null);
                    },
                    parameter =>
                    {
                        string aName = gridTarget.Name;
                        // Records whether the target had zero pitch before any change in this
                        // command.
                        bool fDummyGridDelete = (gridTarget.Pitch == 0.0);
                        // A grid without a name is shown in the confirmation through its ProxyName
                        // for the current axis.
                        if (string.IsNullOrEmpty(aName))
                            aName = gridTarget.ProxyName(GridMode == "X");

                        string message = string.Format("{0} を削除します", aName);
                        if (MessageBoxResult.OK == MessageBox.Show(message, "グリッドの削除", MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel))
                        {
                            cadEnv.SuspendDraw();
                            cadEnv.SelectingItemsClear();
                            cadEnv.SelectItemClear();
                            cadYousoDB.BeginTransaction("グリッド削除");
                            // ＤＢのプロパティ変更通知が大量に飛び交うので一度大本だけ切ってしまう
                            cadYousoDB.SuspendPropertyChanged();
                            // Keeps the grid count constant: a new grid with the base spacing is
                            // appended after the last grid, then the target is deleted. Both steps
                            // are recorded as undo entries in one transaction.
                            var gridLast = GridMode == "X" ? cadYousoDB.GridX.Last() : cadYousoDB.GridY.Last();
                            var result = cadYousoDB.AddGrid(false, GridMode == "X", gridLast, null, "", cadYousoDB.基本グリッド間隔 * 1000d);
                            var ysAdd = new CadYousoGrid.AddGrid(cadYousoDB, GridMode == "X", result.Item2, gridLast, null, result.Item3, result.Item4, result.Item5);
                            cadYousoDB.AddYouso(ysAdd);
                            if (fDummyGridDelete)
                            {
                                gridTarget.Pitch = 0;
                            }
                            var result2 = cadYousoDB.DelGrid(GridMode == "X", gridTarget);
                            cadYousoDB.IsModified = true;


                            var ysDel = new CadYousoGrid.DelGrid(cadYousoDB, GridMode == "X", gridTarget, result2.Item2, result2.Item3, result2.Item4);
                            cadYousoDB.AddYouso(ysDel);

                            // 大本のＤＢのプロパティ通知を復帰させたので最後に一個だけ通知する
                            cadYousoDB.ResumePropertyChanged();    // ＤＢのプロパティ変更通知

                            cadYousoDB.EndTransaction();

                            cadEnv.SelectingItemsSet(null, 0);
                            cadEnv.SetMouseOverItem(null);
                            MainWindow.mainWindow.eventServer.DoModeInput(true);
                            cadEnv.ResumeDraw();
                        }
                    }
                    );
                return CmdDelGrid_;
            }
        }

        /// <summary>グリッド間隔変更コマンド</summary>
        private CommandBase CmdInterval_;
        /// <summary>マウスの位置にあるグリッドの間隔変更</summary>
        public CommandBase CmdInterval
        {
            get
            {
                if (CmdInterval_ != null)
                    return CmdInterval_;
                // Needs grids on both sides, which means the pointer was between two lines and not
                // on one. The pitch being edited is gridFront's.
                CmdInterval_ = new CommandBase(
                    parameter =>
                    {
                        return (gridFront != null && gridBack != null);
                    },
                    parameter =>
                    {
                        // Opens the inline pitch editor at the midpoint between the two lines
                        // (mousePos). Raising pitchValue refreshes the bound text. The mouse is
                        // captured so the next click anywhere reaches UserControl_MouseDown, which
                        // commits the edit.
                        gridSelecting = gridFront;
                        SetTextBoxPos(mousePos, tbReal);
                        OnPropertyChanged("pitchValue");
                        isEnableRealTextBox = true;
                        fEditting = true;
                        tbReal.Focus();
                        this.CaptureMouse();
                    }
                    );
                return CmdInterval_;
            }
        }

        /// <summary>グリッド名称変更コマンド</summary>
        private CommandBase CmdChangeName_;

        /// <summary>グリッド名称変更コマンド</summary>
        public CommandBase CmdChangeName
        {
            get
            {
                if (CmdChangeName_ != null)
                    return CmdChangeName_;
                // Renames the grid under the pointer using the inline name box, with the same
                // capture and commit flow as CmdInterval.
                CmdChangeName_ = new CommandBase(
                    parameter =>
                    {
                        return (gridTarget != null);
                    },
                    parameter =>
                    {
                        gridSelecting = gridTarget;
                        // Input is limited to 30 characters.
                        tbString.MaxLength = 30;
                        SetTextBoxPos(mousePos, tbString);
                        OnPropertyChanged("CurGrids");
                        OnPropertyChanged("stringValue");
                        isEnableStringTextBox = true;
                        fEditting = true;
                        tbString.Focus();
                        this.CaptureMouse();
                    }
                    );
                return CmdChangeName_;
            }
        }

        /// <summary>未使用グリッド削除コマンド</summary>
        private CommandBase CmdDelGrids_;

        /// <summary>未使用グリッド削除コマンド</summary>
        public CommandBase CmdDelGrids
        {
            get
            {
                if (CmdDelGrids_ != null)
                    return CmdDelGrids_;
                // Enabled only when each axis has at least one used index and at least one axis
                // has an unused grid between index 1 and its last used index.
                CmdDelGrids_ = new CommandBase(
                    parameter =>
                    {
                        if (!cadYousoDB.UsedGridIndexX.Any(a => a)) return false;
                        if (!cadYousoDB.UsedGridIndexY.Any(a => a)) return false;

                        // Each axis becomes a list of (used flag, index) pairs, so the last used
                        // position can be found by index.
                        var lstG = new List<List<(bool f, int idx)>>() { cadYousoDB.UsedGridIndexX.Select((f, idx) => (f, idx)).ToList(), cadYousoDB.UsedGridIndexY.Select((f, idx) => (f, idx)).ToList() };

                        // １件でも対象となる(グリッドの先端（右端か上端）が使われているのに途中のグリッドが使われていない)グリッドがあったら削除できる
                        if (lstG.Any(p => p.Take(p.Last(a => a.f).idx + 1).Skip(1).Any(s => !s.f))) return true;

                        return false;
                    },
                    parameter =>
                    {
                        string message = string.Format("未使用のグリッドを全て削除します");
                        if (MessageBoxResult.OK == MessageBox.Show(message, "グリッドの削除", MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.Cancel))
                        {
                            // Snapshot of the highest related index per axis, taken before
                            // anything is deleted; only grids up to it are considered below.
                            int idxGridMaxX = cadYousoDB.RelateGridX().Max(a => a.idx);
                            int idxGridMaxY = cadYousoDB.RelateGridY().Max(a => a.idx);
                            cadEnv.SuspendDraw();
                            cadEnv.SelectingItemsClear();
                            cadEnv.SelectItemClear();
                            cadYousoDB.BeginTransaction("未使用グリッド削除");
                            // ＤＢのプロパティ変更通知が大量に飛び交うので一度大本だけ切ってしまう
                            cadYousoDB.SuspendPropertyChanged();
                            cadYousoDB.IsModified = true;
                            // グリッドを削除するとDIMが壊れるので先に対象となる壁枠などを先に削除する
                            var lstYouso = new List<(GARROLIN.YousoUI.CadYousoFloor, GARROLIN.DrawItemBase)>();
                            // A direction item is collected when the grid of its first position is
                            // unused on X or on Y.
                            foreach (var CYF in cadYousoDB.EnumYousoAll(typeof(GARROLIN.YousoUI.CadYousoNEDA_DIRECTION)))
                            {
                                if (!cadYousoDB.UsedGridIndexX[CYF.Item2.Positions[0].x.idx]) lstYouso.Add(CYF);
                                if (!cadYousoDB.UsedGridIndexY[CYF.Item2.Positions[0].y.idx]) lstYouso.Add(CYF);
                            }
                            foreach (var del in lstYouso)
                            {
                                cadYousoDB.DeleteYouso(del.Item2, del.Item1.floorID);
                            }
                            int deletedCount = 0;
                            foreach (bool isX in new bool[] {true, false})
                            {
                                var lstGrids = isX ? cadYousoDB.GridX : cadYousoDB.GridY;
                                // TakeWhile stops at the first grid whose idx passes the snapshot
                                // maximum, so grids after it in list order are ignored. ToList
                                // materialises the unused grids first, so deleting them does not
                                // disturb the enumeration.
                                foreach (var grid in isX ? cadYousoDB.GridX.TakeWhile(a => a.idx <= idxGridMaxX).Where(a => !cadYousoDB.UsedGridIndexX[a.idx]).ToList() :
                                                        cadYousoDB.GridY.TakeWhile(a => a.idx <= idxGridMaxY).Where(a => !cadYousoDB.UsedGridIndexY[a.idx]).ToList())
                                {
                                    var result = cadYousoDB.DelGrid(isX, grid);
                                    ++deletedCount;
                                    var ysDel = new CadYousoGrid.DelGrid(cadYousoDB, isX, grid, result.Item2, result.Item3, result.Item4);
                                    cadYousoDB.AddYouso(ysDel);
                                }
                                // 規定数になるまでグリッドを追加する
                                int icount = cadYousoDB.jdtData.グリッド数最大 - lstGrids.Count;
                                var last = lstGrids.Last();
                                var interval = cadYousoDB.基本グリッド間隔 * 1000d;
                                // The spacing is truncated to three decimals in UI units:
                                // 910.12345 becomes floor(910123.45) = 910123, then 910.123.
                                interval = Math.Floor(interval * 1000);
                                interval /= 1000;
                                for (int i = 0; i < icount; i++)
                                {
                                    var result = cadYousoDB.AddGrid(false, isX, last, null, "", interval);
                                    var ysAdd = new CadYousoGrid.AddGrid(cadYousoDB, isX, result.Item2, last, null, result.Item3, result.Item4, result.Item5);
                                    cadYousoDB.AddYouso(ysAdd);
                                    last = result.Item2;
                                }
                            }
                            // The count covers both axes. It is shown before notifications resume
                            // and before the transaction ends.
                            MessageBox.Show($"削除されたグリッドの数 = {deletedCount}", "グリッド削除完了");
                            // 大本のＤＢのプロパティ通知を復帰させたので最後に一個だけ通知する
                            cadYousoDB.ResumePropertyChanged();    // ＤＢのプロパティ変更通知

                            cadYousoDB.EndTransaction();
                            cadEnv.SelectingItemsSet(null, 0);
                            cadEnv.SetMouseOverItem(null);
                            MainWindow.mainWindow.eventServer.DoModeInput(true);
                            cadEnv.ResumeDraw();
                        }
                    }
                    );
                return CmdDelGrids_;
            }
        }

        /// <summary>
        /// マウス位置からグリッドを取得する
        /// </summary>
        /// <param name="posMouse"></param>
        /// <returns></returns>
        private (GRID gridTarget, GRID gridFront, GRID gridBack, double mousePos) GetMousedGrid(Point posMouse)
        {
            // With no grid list it returns three new GRID objects rather than nulls, so callers
            // checking for null see grids on every side.
            if (CurGrids == null) return (new GRID(), new GRID(), new GRID(), 0.0);
            double mousePos = 0.0;
            GRID gridTarget = null;
            GRID gridFront = null;
            GRID gridBack = null;
            if (GridMode == "X")
            {
                var pos = (float)posMouse.X;
                gridTarget = CurGrids.FirstOrDefault((a) => Math.Abs((pos) - cadEnv.drawControl2D.WorldToViewX((int)cadEnv.dimMode == 0 ? a.posWorld : a.posDisp)) < 8);
                // front and back stay null when a target is found, so CmdAddGrid cannot run while
                // the pointer is on a line.
                if (gridTarget == null)
                {
                    gridBack = CurGrids.FirstOrDefault((a) => pos < cadEnv.drawControl2D.WorldToViewX((int)cadEnv.dimMode == 0 ? a.posWorld : a.posDisp));
                    gridFront = CurGrids.LastOrDefault((a) => pos > cadEnv.drawControl2D.WorldToViewX((int)cadEnv.dimMode == 0 ? a.posWorld : a.posDisp));
                }
                if (gridTarget != null)
                {
                    mousePos = cadEnv.drawControl2D.WorldToViewX((int)cadEnv.dimMode == 0 ? gridTarget.posWorld : gridTarget.posDisp);
                }
                else if (gridBack != null && gridFront != null)
                {
                    mousePos = (cadEnv.drawControl2D.WorldToViewX((int)cadEnv.dimMode == 0 ? gridFront.posWorld : gridFront.posDisp) + cadEnv.drawControl2D.WorldToViewX((int)cadEnv.dimMode == 0 ? gridBack.posWorld : gridBack.posDisp)) * 0.5;
                }
            }
            else
            {
                var pos = (float)posMouse.Y;
                gridTarget = CurGrids.FirstOrDefault((a) => Math.Abs((pos) - cadEnv.drawControl2D.WorldToViewY((int)cadEnv.dimMode == 0 ? a.posWorld : a.posDisp)) < 8);
                if (gridTarget == null)
                {
                    gridBack = CurGrids.FirstOrDefault((a) => pos > cadEnv.drawControl2D.WorldToViewY((int)cadEnv.dimMode == 0 ? a.posWorld : a.posDisp));
                    gridFront = CurGrids.LastOrDefault((a) => pos < cadEnv.drawControl2D.WorldToViewY((int)cadEnv.dimMode == 0 ? a.posWorld : a.posDisp));
                }
                if (gridTarget != null)
                {
                    mousePos = cadEnv.drawControl2D.WorldToViewY((int)cadEnv.dimMode == 0 ? gridTarget.posWorld : gridTarget.posDisp);
                }
                else if (gridBack != null && gridFront != null)
                {
                    mousePos = (cadEnv.drawControl2D.WorldToViewY((int)cadEnv.dimMode == 0 ? gridFront.posWorld : gridFront.posDisp) + cadEnv.drawControl2D.WorldToViewY((int)cadEnv.dimMode == 0 ? gridBack.posWorld : gridBack.posDisp)) * 0.5;
                }
            }
            // mousePos is the target's line, the midpoint of the two neighbours, or 0 when the
            // pointer has a grid on only one side.
            return (gridTarget, gridFront, gridBack, mousePos);
        }
#endregion

#region マウス操作関連

        /// <summary>当たり判定直前のグリッド</summary>
        private GRID gridFront = null;
        /// <summary>当たり判定中のグリッド</summary>
        private GRID gridTarget = null;
        /// <summary>当たり判定直後のグリッド</summary>
        private GRID gridBack = null;
        /// <summary>マウス位置</summary>
        private double mousePos;

        /// <summary>グリッド間隔の入力テキストボックス</summary>
        private TextBox tbReal;
        /// <summary>グリッド名の入力テキストボックス</summary>
        private TextBox tbString;

        /// <summary>
        /// A left double-click, when not editing, adds a grid if the pointer lay beside or between
        /// grids and not on one. Only when adding cannot run does it try to delete the grid under
        /// the pointer. Both use the fields set by the mouse-down of the same click.
        /// </summary>
        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton != MouseButton.Left) return;
            if (fEditting) return;

            if (CmdAddGrid.CanExecute(null))
            {
                if ((gridFront != null || gridBack != null) && gridTarget == null)
                {
                    CmdAddGrid.Execute(null);
                    return;
                }
            }
            else if (CmdDelGrid.CanExecute(null))
            {
                CmdDelGrid.Execute(null);
            }
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // While editing, a click inside the visible edit box goes to the box. When more than
            // one box is visible, the later checks (the pitch boxes) win.
            if (fEditting)
            {
                TextBox tb = null;
                if (tbStringForX.Visibility == Visibility.Visible) tb = tbStringForX;
                if (tbStringForY.Visibility == Visibility.Visible) tb = tbStringForY;
                if (tbRealForX.Visibility == Visibility.Visible) tb = tbRealForX;
                if (tbRealForY.Visibility == Visibility.Visible) tb = tbRealForY;
                if (tb != null)
                {
                    var posTb = e.GetPosition(tb);
                    if ((posTb.X >= 0 && posTb.X <= tb.ActualWidth && posTb.Y >= 0 && posTb.Y <= tb.ActualHeight))
                        return; // ダブルクリック時にエディットのテキストボックスの中でなければ通す
                }
            }
            // With the mouse captured, clicks can arrive outside the control. Those reset the
            // hit-test fields so no command acts on a stale grid.
            var pos = e.GetPosition(this);
            if (pos.X < 0 || pos.X > this.ActualWidth || pos.Y < 0 || pos.Y > this.ActualHeight)
            {
                gridTarget = null;
                gridFront = null;
                gridBack = null;
                mousePos = 0.0;
            }
            else
            {
                (gridTarget, gridFront, gridBack, mousePos) = GetMousedGrid(e.GetPosition(this));
            }
            // Any other click commits without a validity check, so the edit box closes even when
            // the entered text has a validation error.
            if (fEditting) DoFixEdit(false, null); // 修正作業

            // Every command's CanExecute depends on the fields just updated, so all five are
            // re-evaluated.
            this.CmdAddGrid.OnCanExecuteChanged();
            this.CmdDelGrid.OnCanExecuteChanged();
            this.CmdInterval.OnCanExecuteChanged();
            this.CmdChangeName.OnCanExecuteChanged(); ;
            this.CmdDelGrids.OnCanExecuteChanged();
        }


        /// <summary>行っている操作が編集</summary>
        private bool fEditting = false;

        /// <summary>
        /// Ignored while editing. A right-button release that ends a drag only clears the drag flag
        /// and opens no menu.
        /// </summary>
        private void UserControl_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (fEditting) return;

            if (eventServer.fDragging)
            {
                eventServer.fDragging = false;
                return;
            }
            System.Windows.Point pos = e.GetPosition(this);
            if (pos.X < 0 || pos.X > this.ActualWidth || pos.Y < 0 || pos.Y > this.ActualHeight)
            {
                gridTarget = null;
                gridFront = null;
                gridBack = null;
                mousePos = 0.0;
            }
            else
            {
                (gridTarget, gridFront, gridBack, mousePos) = GetMousedGrid(e.GetPosition(this));
            }

            this.CmdAddGrid.OnCanExecuteChanged();
            this.CmdDelGrid.OnCanExecuteChanged();
            this.CmdInterval.OnCanExecuteChanged();
            this.CmdChangeName.OnCanExecuteChanged(); ;
            this.CmdDelGrids.OnCanExecuteChanged();
            // The context menu opens only when the hit test found some grid. Its DataContext is
            // set to this control so the menu items bind to the commands here.
            if (gridFront != null || gridBack != null || gridTarget != null)
            {
                this.contextMenu.DataContext = this;
                contextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// 入力テキストボックスでのキーボード操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits with a validity check: an invalid value leaves the box open. Escape
            // always closes and reverts the text.
            bool handled = false;
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                e.Handled = true;
                handled = DoFixEdit(true, sender as TextBox);
            }
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                DoCloseEdit(true, sender as TextBox);
                handled = true;
            }
            if (handled)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 入力処理の終了
        /// </summary>
        /// <param name="fCancel"></param>
        /// <param name="tb"></param>
        private void DoCloseEdit(bool fCancel, TextBox tb)
        {
            // Releases capture first. When no box is passed in, it picks a visible one, pitch
            // boxes before name boxes.
            this.ReleaseMouseCapture();
            if (tb == null && tbRealForX.Visibility == Visibility.Visible) tb = tbRealForX;
            if (tb == null && tbRealForY.Visibility == Visibility.Visible) tb = tbRealForY;
            if (tb == null && tbStringForX.Visibility == Visibility.Visible) tb = tbStringForX;
            if (tb == null && tbStringForY.Visibility == Visibility.Visible) tb = tbStringForY;
            // On cancel, the text is reloaded from the bound property, which throws away what was
            // typed.
            if (fCancel && tb != null)
            {
                // 10進数文字列が入力中断の中でおかしくなっているので無効な表示にする 
                var exp = tb.GetBindingExpression(TextBox.TextProperty);
                exp.UpdateTarget();
            }
            fEditting = false;
            isEnableStringTextBox = false;
            isEnableRealTextBox = false;
        }

        /// <summary>
        /// 入力結果を確定する
        /// </summary>
        /// <param name="fCheck"></param>
        /// <param name="tb"></param>
        /// <returns></returns>
        private bool DoFixEdit(bool fCheck, TextBox tb)
        {
            // Pushing the text to its source runs the stringValue or pitchValue setter, which
            // writes to the DB. Validation errors are read afterwards.
            bool fValid = false;
            bool fSucced = false;

            if (tb == null && tbRealForX.Visibility == Visibility.Visible) tb = tbRealForX;
            if (tb == null && tbRealForY.Visibility == Visibility.Visible) tb = tbRealForY;
            if (tb == null && tbStringForX.Visibility == Visibility.Visible) tb = tbStringForX;
            if (tb == null && tbStringForY.Visibility == Visibility.Visible) tb = tbStringForY;

            if (tb != null)
            {
                tb.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                fValid = !Validation.GetHasError(tb);
                // Non-short-circuit OR: the edit closes when no check is required or the value is
                // valid. The return value reports validity only, and is false when no box is
                // visible.
                if (!fCheck | fValid) fSucced = true;
            }

            if (fSucced)
            {
                DoCloseEdit(false, tb);
            }
            return fValid;
        }
#endregion

#region 専用小物

        /// <summary>リボンから中央を指定してグリッドを追加する用</summary>
        /// <param name="posWorld"></param>
        public void AddGridAtPosition(float posWorld)
        {
            // Rejects a position within 0.001 world units of an existing grid. Neighbours are
            // found by world position, not view position, and overwrite the shared
            // gridFront/gridBack fields.
            var foundGrid = CurGrids.FirstOrDefault((a) => Math.Abs(posWorld - a.posWorld) < 0.001); 
            if (foundGrid != null)
            {
                MessageBox.Show("その位置には追加できません", "グリッドの追加"); ;
                return;
            }
            gridBack = CurGrids.FirstOrDefault((a) => posWorld < a.posWorld);
            gridFront = CurGrids.LastOrDefault((a) => posWorld > a.posWorld);

            var funcMaxIdx = new Func<IEnumerable<GRID>, int>(grid => (!grid.Any()) ? 0 : grid.Select(a => a.idx).Max(x => x));
            int MaxIdx = cadYousoDB.jdtData.グリッド数最大;
            int UsingIdx = GridMode == "X" ? funcMaxIdx(cadYousoDB.RelateGridX()) : funcMaxIdx(cadYousoDB.RelateGridY());
            var intervalFront = 0.0;
            // Intervals are world distances × 1000, rounded half away from zero. With grids at 1.0
            // and 3.0 and posWorld 1.8, front is 800 and back is 1200. The default interval passed
            // to the dialog is 0.
            if (gridFront != null) intervalFront = Math.Round((posWorld - gridFront.posWorld) * 1000, MidpointRounding.AwayFromZero);
            var intervalBack = 0.0;
            if (gridBack != null) intervalBack = Math.Round((gridBack.posWorld - posWorld) * 1000, MidpointRounding.AwayFromZero);
            bool ret = new DlgAddGrid(GridMode == "X", gridFront, gridBack, CurGrids, MaxIdx - UsingIdx, 0f, intervalFront, intervalBack, cbAddGrid) { Owner = Application.Current.MainWindow }.ShowDialog().Value;
        }

        /// <summary>グリッド追加ダイアログのコールバック</summary>
        /// <param name="fCallIsValid"></param>
        /// <param name="isXGrid"></param>
        /// <param name="gridFront_"></param>
        /// <param name="gridBack_"></param>
        /// <param name="strNewName"></param>
        /// <param name="intervalFront"></param>
        /// <param name="intervalBack"></param>
        /// <param name="strMessage"></param>
        /// <returns></returns>
        private bool cbAddGrid(bool fCallIsValid, bool isXGrid, GRID gridFront_, GRID gridBack_, string strNewName, double intervalFront, double intervalBack, ref string strMessage)
        {
            // Two modes. With fCallIsValid false the add is committed; with true the dialog is
            // only asking whether the add is possible and whether the name is acceptable.
            if (!fCallIsValid)
            {
                cadEnv.SuspendDraw();
                cadEnv.SelectingItemsClear();
                cadEnv.SelectItemClear();
                cadYousoDB.BeginTransaction("グリッド追加");
                // ＤＢのプロパティ変更通知が大量に飛び交うので一度大本だけ切ってしまう
                cadYousoDB.SuspendPropertyChanged();
                // This call takes the shared gridFront/gridBack fields, while the pitch rounding
                // and the undo entry below use the dialog's gridFront_/gridBack_ parameters.
                var result = cadYousoDB.AddGrid(false, isXGrid, gridFront, gridBack, strNewName, intervalFront, intervalBack);
                cadYousoDB.IsModified = true;
                if (gridFront_ != null)
                {
                    // Rounds a neighbour's pitch to five decimals after a 0.000001 nudge:
                    // 0.912344999 becomes 91234.5999 after scaling, then 91235, giving 0.91235.
                    gridFront_.Pitch = (Math.Round(((gridFront_?.Pitch ?? 0.0) + 0.000001) * 100000) * 0.00001);
                }
                if (gridBack_ != null)
                {
                    gridBack_.Pitch = (Math.Round(((gridBack_?.Pitch ?? 0.0) + 0.000001) * 100000) * 0.00001);
                }
                var ysAdd = new CadYousoGrid.AddGrid(cadYousoDB, isXGrid, result.Item2, gridFront_, gridBack_, result.Item3, result.Item4, result.Item5);
                // 均等分割で割り切れない間隔は前側のグリッド間隔に合わせて丸める
                int posDot = ysAdd.intervalFront.ToString().IndexOf('.');
                // The branch runs only when both intervals are equal and the front interval's
                // string form has at least six digits after '.', as from an uneven split. The back
                // side then takes the front grid's pitch, and the front side takes the saved total
                // minus it, rounded to five decimals.
                if (ysAdd.intervalBack == ysAdd.intervalFront && posDot != -1 && ysAdd.intervalFront.ToString().Substring(posDot + 1).Length >= 6)
                {
                    ysAdd.intervalBack = gridFront_.Pitch;
                    ysAdd.intervalFront = Math.Round((ysAdd.intervalFrontSv - ysAdd.intervalBack) * 100000) / 100000;
                    ysAdd.gridAdded.Pitch = ysAdd.intervalBack;
                    ysAdd.gridFront.Pitch = ysAdd.intervalFront;
                }
                cadYousoDB.AddYouso(ysAdd);
                // If the last grid of the axis has reached the maximum count, it is deleted to
                // stay within the limit. The extra true argument is specific to this call, and the
                // delete is recorded as undo.
                var gridLast = isXGrid ? cadYousoDB.GridX.Last() : cadYousoDB.GridY.Last();
                if (gridLast.idx >= cadYousoDB.jdtData.グリッド数最大)
                {
                    var result2 = cadYousoDB.DelGrid(isXGrid, gridLast, true); // 拡張エリアだけ大手術修復。
                    var ysDel = new CadYousoGrid.DelGrid(cadYousoDB, isXGrid, gridLast, result2.Item2, result2.Item3, result2.Item4);
                    cadYousoDB.AddYouso(ysDel);
                }


                // 一番左のグリッドの左に新たにグリッドを追加すると壁枠を平行移動しなくてはならない
                if (gridFront_ == null && cadYousoDB.GetBackFigure() != null)
                {
                    // The back figure shifts by intervalBack × 0.001 along the added grid's axis
                    // only.
                    float newPosX = isXGrid ? ((float)intervalBack * 0.001f) : 0; // 1gridデザイン単位を1mmと想定する
                    float newPosY = isXGrid ? 0 : ((float)intervalBack * 0.001f);
                    cadYousoDB.BackFigureParallelMove(cadEnv.drawControl2D, newPosX, newPosY);
                }

                // 大本のＤＢのプロパティ変更通知を復帰
                // 最後に一回だけ送信
                cadYousoDB.ResumePropertyChanged();

                cadYousoDB.EndTransaction();

                cadEnv.SelectingItemsSet(null, 0);
                cadEnv.SetMouseOverItem(null);
                MainWindow.mainWindow.eventServer.DoModeInput(true);
                cadEnv.ResumeDraw();
                // Returns the success flag from the committed add.
                return result.Item1;
            }
            // Validation path: a trial AddGrid call. Only if it reports success is the new name
            // checked against both axes; an empty name skips the name check.
            var ret = cadYousoDB.AddGrid(fCallIsValid, isXGrid, gridFront_, gridBack_, strNewName, intervalFront, intervalBack);
            if (ret.Item1) // 成功の確認
            { // 名前のみチェック
                if (!string.IsNullOrEmpty(strNewName))
                {
                    if (cadYousoDB.GridX.Any(a => a.Name == strNewName) || cadYousoDB.GridY.Any(a => a.Name == strNewName))
                    {
                        // The message is returned to the dialog through the ref parameter.
                        strMessage = "同じ名称があります";
                        return false;
                    }

                }
            }
            return ret.Item1;
        }
#endregion

#region ユーザーインターフェース部

        #region カレントグリッド間隔ON/OFF

        /// <summary>カレントグリッド間隔ON/OFFコマンド</summary>
        private CommandBase CmdOnOffVisiblePitch_;

        /// <summary>
        /// カレントグリッド間隔ON/OFFコマンド
        /// </summary>
        public CommandBase CmdOnOffVisiblePitch
        {
            get
            {
                if (CmdOnOffVisiblePitch_ != null)
                    return CmdOnOffVisiblePitch_;
                CmdOnOffVisiblePitch_ = new CommandBase(
                    parameter =>
                    {
                        // Always available. isEnableCmdOnOffVisiblePitch is exposed separately for
                        // enabling it in the UI.
                        return (true);
                    },
                    parameter =>
                    {
                        // Only flips the flag. CadEnv_PropertyChanged reacts to a
                        // "IsVisibleGrid間隔" notification by rebuilding the labels.
                        cadEnv.IsVisibleGrid間隔 = !cadEnv.IsVisibleGrid間隔;
                    }
                    );
                return CmdOnOffVisiblePitch_;
            }
        }

        /// <summary>カレントグリッド間隔ONOFF可能判定</summary>
        public bool isEnableCmdOnOffVisiblePitch
        {
            // True only in fixed dimension mode. It is re-announced whenever dimMode or pitch
            // visibility changes.
            get { return cadEnv.dimMode == EDimMode.固定; }
        }
        #endregion

        /// <summary>プロパティ交換のための、ＩＮｏｔｉｆｙを継承する</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>プロパティの発行受取</summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>マウス位置のグリッド間隔イベント</summary>
        public static readonly RoutedEvent GridPitchEvent = EventManager.RegisterRoutedEvent(
            "GridPitch", RoutingStrategy.Bubble, typeof(GridPitchEventHndler), typeof(UCGridDIM));
        #endregion

        /// <summary>グリッド情報ラベルのサイズ</summary>
        public static readonly DependencyProperty GridNameDispSizeProperty = DependencyProperty.Register(
            "GridNameDispSize", typeof(double), typeof(UCGridDIM), new FrameworkPropertyMetadata(50.0));
    }
}
