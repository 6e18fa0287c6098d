/*
 * Runs the main CAD window's lifecycle. On load it restores the saved window placement, hooks
 * native messages, builds the element database and operation objects and attaches the user
 * controls. It then restores the docking layout and broadcasts a registered window message. Each
 * draw control's Ready event next runs a one-time initial load and fit, guarded by a flag per
 * control. Toolbar search and DoFlocus select elements by floor, type and grid pairs and center
 * the 2D view on them. Closing asks the main process whether to cancel; if not, it saves
 * placement, layout and view state, and Unloaded tears the objects down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using CadDrawControl;
using CadOperate;
using GARROLIN;
using GARROLIN.YousoUI;
using Main.Toolbar;

namespace Main
{
    public partial class MainWindow : System.Windows.Window, INotifyPropertyChanged, ICadOperation
    {
        /// <summary>
        /// MainWindowの初期化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Both draw controls raise Ready into the same handler, which tells them apart by
            // sender type and runs each branch once through fInitDone2D and fInitDone3D.
            contrl.Ready += new CadDrawControl.DrawControl1.ReadyEventHndler(Contrl_Ready);
            cadDrawControl3D0.Ready += new CadDrawControl.CadDrawControl3D1.ReadyEventHndler(Contrl_Ready);

            //
            // 起動時にウインドウのサイズ・位置の復元
            if (settingLocalPC.WindowState != -1)
            {
                // 保存位置がどれかの画面の作業領域に入っているときだけ位置・サイズを戻す
                if (System.Windows.Forms.Screen.AllScreens.Any(s => s.WorkingArea.Contains(new System.Drawing.Point((int)settingLocalPC.WindowLeft + 20, (int)settingLocalPC.WindowTop + 20))))
                {
                    // Placement is restored only when a point 20 pixels right of and below the
                    // saved top-left lies in some screen's working area. For example, a saved left
                    // of -500 on a monitor that is no longer attached gives x = -480, which lies
                    // outside every area, so the default placement stays. A saved state of -1
                    // skips all of this.
                    Top = settingLocalPC.WindowTop;
                    Left = settingLocalPC.WindowLeft;
                    Width = settingLocalPC.WindowWidth;
                    Height = settingLocalPC.WindowHeight;
                }
                // A saved Minimized state comes back as Normal; any other saved value is cast
                // straight back to WindowState.
                if (settingLocalPC.WindowState == (int)System.Windows.WindowState.Minimized)
                    WindowState = System.Windows.WindowState.Normal;
                else
                    WindowState = (System.Windows.WindowState)settingLocalPC.WindowState;
            }

            // The handle exists by Loaded, so WndProc can be hooked here to receive native
            // messages, including the one registered at the end of this method.
            var WH = new System.Windows.Interop.WindowInteropHelper(this);
            myHwnd = WH.Handle;
            HwndSource hwndSourceTag = HwndSource.FromHwnd(myHwnd);
            hwndSourceTag.AddHook(WndProc);

            //
            cadEnv.DoLoadedProc();

            //
            //
            ICadOperation thisAsICadOperate = this as ICadOperation;
            // The window registers itself as an operation; the ICadOperation members below report
            // it as always active at level 0, and Window_Unloaded removes it again.
            eventServer.AddOperate(thisAsICadOperate);

            // Drawing stays suspended while the database and operation objects are created and the
            // controls attached; Resume and DoDraw follow once everything is wired.
            contrl.Suspend();

            //
            cadYousoDB = new CadYousoDB(cadEnv);
            // Database events are subscribed right after construction; UpdateNotifyToMainEvent is
            // forwarded to the main process by CadYousoDB_UpdateNotifyToMainEvent.
            cadYousoDB.PropertyChanged += new PropertyChangedEventHandler(CadYousoDB_PropertyChanged);
            cadYousoDB.UpdateNotifyToMainEvent += new EventHandler(CadYousoDB_UpdateNotifyToMainEvent);

            // Both operation objects share the same cadEnv, database and event server; CmdDelete
            // below delegates to operateSelect.
            operateView = new CadOperateBaseView(cadEnv, cadYousoDB, eventServer);
            operateSelect = new CadOperateSelect(cadEnv, cadYousoDB, eventServer);
            // The 2D control takes its selected and selecting colors from the environment.
            contrl.ColorSelected = cadEnv.ColorSelected;
            contrl.ColorSelecting = cadEnv.ColorSelecting;
            uc階選択.Attatch(cadEnv, cadYousoDB, eventServer);
            uc部材選択.Attatch(cadEnv, cadYousoDB);

            // XAMLのデータバインドが動かないので，ここで手動で接続を行う．
            ucGridDIM_X.Attatch(cadEnv, cadYousoDB, eventServer);
            ucGridDIM_Y.Attatch(cadEnv, cadYousoDB, eventServer);
            ucPropertyPanel.cadYousoDB = cadYousoDB;

            // The ribbon and the toolbar receive the same two selector instances that were
            // attached just above.
            RibbonMain.AttatchUC(uc階選択, uc部材選択);
            MainToolbar.AttatchUC(cadYousoDB, uc階選択, uc部材選択);
            // Searches started from the toolbar arrive in MainToolbar_SearchEvent.
            MainToolbar.SearchEvent += new ucSearch.SearchEventHandler(MainToolbar_SearchEvent);

            contrl.Resume();
            contrl.DoDraw();

            // The docking panes are copied into the underscore fields; Main_DoSelect仕様選択 checks
            // those fields for null, so it does nothing before this point.
            wnd階選択_ = wnd階選択;
            wnd要素選択_ = wnd要素選択;
            wnd属性選択_ = wnd属性選択;
            wnd属性表示_ = wnd属性表示;
            wnd壁量表示_ = wnd壁量表示;
            wnd2D_ = wnd2D;
            wnd3D_ = wnd3D;

            // The layout is captured before the saved string is applied, so
            // strAvalondcokInitialLayout holds the layout defined in XAML. The 2D pane is selected
            // and wnd壁量表示_ is shown afterwards, whatever the saved layout says.
            strAvalondcokInitialLayout = AvalonDockLayoutToString();
            AvalonDockLayoutFromString(settingLocalPC.AvalondockStat);
            wnd2D_.IsSelected = true;
            wnd壁量表示_.IsVisible = true;
            //
            MainToolbar.View壁量表示.IsChecked = true;
            // wnd壁量表示_ can't be auto-hidden, closed or hidden, which matches its toolbar toggle
            // being forced on.
            wnd壁量表示_.CanAutoHide = false;
            wnd壁量表示_.CanClose = false;
            wnd壁量表示_.CanHide = false;

            // ウインドウメッセージ登録
            myWndMsg = RegisterWindowMessage(((App)App.Current).commandLineArg.regmsg);
            // RegisterWindowMessage returns the same ID for the same name in every process, and
            // the name comes from the command line. The broadcast happens only when RunByMain is
            // set; it carries WParam(1001u) and this window's handle as lParam.
            if (((App)App.Current).RunByMain)
            {
                SendNotifyMessage((System.IntPtr)HWND_BROADCAST, myWndMsg, WParam(1001u), (int)myHwnd);
            }
        }

        /// <summary>
        /// Both branches load the file at Data/Empty.jdt when NotYetJDT is set, so the load happens
        /// in whichever control becomes ready first.
        /// </summary>
        private void Contrl_Ready(object sender, RoutedEventArgs e)
        {

            if (sender is DrawControl1 && fInitDone2D == false)
            {
                //2Dウインドウの初期化

                Main.Properties.Settings.Default._IsGraphicInitErrorFinish = false;
                // _IsGraphicInitErrorFinish is reset to false and saved as soon as the 2D control
                // reports ready.
                Main.Properties.Settings.Default.Save();

                // Drawing is suspended during the load and view setup and resumed after the fit.
                cadEnv.SuspendDraw();

                if (NotYetJDT)
                {
                    DoLoadJDT("Data/Empty.jdt");
                }

                bool fFit = false;
                // Item1 of GetDrawnMinMax is true when something is drawn under the current
                // display mask. Only then are the last dimension mode, center and scale restored
                // from the init values.
                if (cadYousoDB.drawSegment != null && cadYousoDB.drawSegment.GetDrawnMinMax(cadEnv.DisplayMask).Item1)    //図面があれば
                {
                    if (initDimMode.HasValue)   //ラストの値が有効なら
                    {
                        // A saved 1 maps to 固定 and any other value to 可変, the reverse of the 1/0
                        // written in RibbonWindow_Closing.
                        cadEnv.dimMode = (initDimMode.Value == 1) ? EDimMode.固定 : EDimMode.可変;
                    }
                    //中心座標
                    if (initCenter.HasValue)    //ラストの値が有効なら
                      contrl.Center = initCenter.Value;
                    //拡大率
                    if (initScale.HasValue) //ラストの値が有効なら
                      contrl.ScaleDotPerMilli = initScale.Value;

                    // Fit runs only when neither center nor scale was saved; if only one was
                    // saved, the other keeps the control's current value. fFit becomes true
                    // whenever content exists, even when no Fit ran.
                    if (initCenter.HasValue==false && initScale.HasValue == false)
                    {
                        CmdView.Execute("Fit");
                    }
                    fFit = true;
                }
                // With no content, the fit rectangle is 10 high and 10 times the control's aspect
                // ratio wide. For example, an 800x400 control gives f = 2 and fits (0,0)-(20,10).
                if (fFit == false)   //図面がない場合
                {
                    //(0,0)-(10,10) でフィットさせる
                    var f = (float)((sender as DrawControl1).ActualWidth / (sender as DrawControl1).ActualHeight);

                    contrl.DoFit(0, 0, 10 * f, 10);

                }
                cadEnv.ResumeDraw();

                fInitDone2D = true;

                // The 3D DoPrepare call runs one second after 2D initialization, and only once,
                // because the timer stops itself on its first tick.
                DispatcherTimer _timer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromSeconds(1),
                };
                _timer.Tick += (s, args) =>
                {
                    _timer.Stop();
                    cadEnv.drawControl3D.DoPrepare();
                };
                _timer.Start();
            }
            // -------------------------------------
            if (sender is CadDrawControl.CadDrawControl3D1 && fInitDone3D == false)
            {
                //3Dウインドウの初期化
                cadDrawControl3D0.Suspend();

                if (NotYetJDT)
                {
                    DoLoadJDT("Data/Empty.jdt");
                }

                // 3D nodes are built from the database before the 3D view is initialized. Fit runs
                // only when at least one HARI or HASHIRA element exists across all floors.
                cadYousoDB.Create3DNode();
                cadYousoDB.View3DInit();

                if (cadYousoDB.EnumYousoAll(typeof(CadYousoHARI)).Any()
                    || cadYousoDB.EnumYousoAll(typeof(CadYousoHASHIRA)).Any())
                {
                    cadDrawControl3D0.DoFit();
                }
                cadDrawControl3D0.Resume(false);

                // The 3D branch is marked done after Resume(false), so later Ready events from the
                // 3D control are ignored.
                fInitDone3D = true;
            }
        }

        private void CadYousoDB_UpdateNotifyToMainEvent(object sender, EventArgs e)
        {

            // Every database update notification becomes a "Data Modified" message with
            // WParam(15u) and lParam 0.
            ToMainPostMsg("Data Modified", WParam(15u), 0, null);
        }

        /// <summary>
        /// ツールバーの検索から呼ばれる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainToolbar_SearchEvent(object sender, ucSearch.SearchEventArgs e)
        {
            // The search switches the current floor to the requested one before enumerating that
            // floor's elements of the requested type.
            cadEnv.CurFloor = e.Floor;
            IEnumerable<DrawItemBase> enuItem = cadYousoDB.EnumYouso(e.Floor, e.yousoType);
            // The result starts as every element of that type on the floor and is narrowed only
            // when grid points were given.
            List<DrawItemBase> res = enuItem.ToList();
            if (e.Points.Any())
            {
                // 根太方向は通芯ペア1組で探す
                if (res.Any() && res.First() is CadYousoNEDA_DIRECTION && e.Points.Count == 2)
                {
                    e.Points.RemoveAt(1);
                }
                // enuItem is enumerated again here, filtered by IsMatchGrid against the possibly
                // shortened point list.
                res = enuItem.Where(a => a.IsMatchGrid(e.Points)).ToList();
            }

            if (res.Any())
            {
                // Only the type of the first match sets a selectability flag; the flags are raised
                // before SelectItems, and types not listed leave every flag unchanged.
                var first = res.First();
                if (first is CadYousoHARI) cadEnv.isSel梁 = true;
                if (first is CadYousoHASHIRA) cadEnv.isSel柱 = true;
                if (first is CadYousoTSUKA) cadEnv.isSel束 = true;
                if (first is CadYousoTAIRYOKU_KABE) cadEnv.isSel耐力壁 = true;
                if (first is CadYousoKABE) cadEnv.isSel壁 = true;
                if (first is CadYousoNEDA_DIRECTION) cadEnv.isSel床根太 = true;
                if (first is CadYousoSHARI) cadEnv.isSelectable線荷重 = true;
                if (first is CadYousoGAISYUU) cadEnv.isSelectable床面外周 = true;
                if (first is CadYousoTGAISYUU) cadEnv.isSelectable壁量床外周 = true;
                if (first is CadYousoSUNPOSEN) cadEnv.isSelectable寸法線 = true;
                if (first is CadYousoBUZAIX布基礎) cadEnv.isSelectableBUZAIX布基礎 = true;
                if (first is CadYousoBUZAIX偏芯布基礎) cadEnv.isSelectableBUZAIX偏芯布基礎 = true;
                if (first is CadYousoBUZAIXべた基礎) cadEnv.isSelectableBUZAIXべた基礎 = true;
                if (first is CadYousoBUZAIXべた基礎梁) cadEnv.isSelectableBUZAIXべた基礎梁 = true;
                if (first is CadYousoBUZAIX地中梁短期) cadEnv.isSelectableBUZAIX地中梁短期 = true;
                if (first is CadYousoBUZAIX地中梁長期) cadEnv.isSelectableBUZAIX地中梁長期 = true;
            }
            // SelectItems is called even when res is empty.
            cadEnv.SelectItems(res, 0);

            if (res.Any())
            {
                // The view center moves to the middle of the bounding box of every position of
                // every match while the scale stays the same. For example, x positions of 0 and
                // 3640 give a center x of 1820.
                float minX = float.MaxValue;
                float maxX = float.MinValue;
                float minY = float.MaxValue;
                float maxY = float.MinValue;
                foreach (var item in res)
                {
                    foreach (var pos in item.Positions)
                    {
                        if (pos.x.posWorld < minX) minX = pos.x.posWorld;
                        if (pos.x.posWorld > maxX) maxX = pos.x.posWorld;
                        if (pos.y.posWorld < minY) minY = pos.y.posWorld;
                        if (pos.y.posWorld > maxY) maxY = pos.y.posWorld;
                    }
                }
                contrl.Center = ((minX + maxX) / 2, (minY + maxY) / 2);
                ucPropertyPanel.IsValidUpdateSource = true;
            }
            else
            {
                // When nothing matches, an error text is set and input mode is requested with
                // true.
                cadEnv.ErrorInfo = "該当部材はありません";
                eventServer.DoModeInput(true);
            }
            // The 属性選択 pane is selected whether or not anything matched.
            Main_DoSelect仕様選択(true);
        }

        void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            // Teardown stops the heartbeat timer and drawing first, then unregisters from the
            // event server, clears database and environment and cuts the database's cadEnv
            // reference. It detaches the control last and then posts "CadClosed" with
            // WParam(1099u).
            _timerHeartbeat.Stop();
            cadEnv.SuspendDraw();

            if (wndLog != null)
            {
                wndLog.Owner = null;
            }
            ICadOperation thisAsICadOperate = this as ICadOperation;
            eventServer.RemoveLevelSameOperate(thisAsICadOperate);
            cadYousoDB.Clear();
            cadEnv.Clear();
            cadYousoDB.cadEnv = null;
            eventServer.DetachCadControl();
            ToMainPostMsg("CadClosed", WParam(1099u), 0, null);

        }

        void RibbonWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unless fForceCloseing is set, the main process is asked with "CadClosing" and
            // WParam(1002u); any nonzero return cancels the close.
            if (fForceCloseing == false && ToMainSendMsg("CadClosing", WParam(1002u), 0, null) != 0)
            {
                e.Cancel = true;
            }

            if (e.Cancel == false && wndLog != null)
            {
                wndLog.Owner = null;
            }

            // The popup is closed and dropped, and default settings are saved, even when the close
            // was cancelled.
            if (popup図 != null)
            {
                popup図.Close();
            }
            popup図 = null;

            Main.Properties.Settings.Default.Save();
            if (e.Cancel == false)
            {

                // Placement and docking layout are saved only when the close goes ahead;
                // Window_Loaded reads them back on the next start.
                settingLocalPC.WindowState = (int)WindowState;
                settingLocalPC.WindowTop = Top;
                settingLocalPC.WindowLeft = Left;
                settingLocalPC.WindowHeight = Height;
                settingLocalPC.WindowWidth = Width;
                settingLocalPC.AvalondockStat = AvalonDockLayoutToString();
                settingLocalPC.Save();
            }

            if (e.Cancel == false)
            {
                // SaveJWW runs before the view state is stored: ViewMode 1 for 固定, otherwise 0,
                // plus the 2D center and scale.
                SaveJWW();
                settingCurrentJdt.ViewMode = (cadEnv.dimMode == EDimMode.固定) ? 1 : 0;
                settingCurrentJdt.ViewCenterX = contrl.Center.Item1;
                settingCurrentJdt.ViewCenterY = contrl.Center.Item2;
                settingCurrentJdt.ViewScale = contrl.ScaleDotPerMilli;
                settingCurrentJdt.Save();
            }
        }

        #region プロパティ

        /// <summary>
        /// クロスの色
        /// </summary>
        public System.Windows.Media.Brush crossBrush
        {
            get => crossBrush_;
            set => SetProperty(ref crossBrush_, value);
        }

        /// <summary>
        /// ウインドウ背景色
        /// </summary>
        public System.Windows.Media.Brush myBackground
        {
            get => myBackground_;
            set => SetProperty(ref myBackground_, value);
        }

        /// <summary>
        /// 寸法線モード文字列
        /// </summary>
        public string DimModeText
        {
            get {
                // The text is computed on each read, so callers that change the dimension mode
                // raise DimModeText themselves, as Button_Click_1 does.
                if (cadEnv == null)
                    return "";
                else return cadEnv.IsDimMode固定 == false ? "可変" : "固定";
            }
        }

        #endregion

        // -------------------------------------
        /// <summary>
        /// View情報が変化したとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contrl_ViewParamChanged(object sender, CadDrawControl.ViewParamChangedEventArgs e)
        {
            // Nothing happens until Window_Loaded has created cadYousoDB. Scale-dependent data is
            // refreshed only when the scale changed.
            if (cadYousoDB != null)
            {
                if (e.Scale.HasValue)
                    cadYousoDB.UpdateScale();

                // The temporary rectangle is stored in world coordinates, so its view coordinates
                // are recomputed after every view change.
                contrl.TempRectPos1 = contrl.WorldToView(cadEnv.TempRectPos1);
                contrl.TempRectPos2 = contrl.WorldToView(cadEnv.TempRectPos2);
            }
        }
        /// <summary>
        /// サイズが変化したとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contrl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (cadYousoDB != null)
            {
                // A resize moves world points on screen too, so the rectangle corners are
                // converted again, without a scale update.
                contrl.TempRectPos1 = contrl.WorldToView(cadEnv.TempRectPos1);
                contrl.TempRectPos2 = contrl.WorldToView(cadEnv.TempRectPos2);
            }
        }
        // -------------------------------------
        /// <summary>
        /// 描画が完了したとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contrl_Drawn(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The window always reports itself active, and assigning IsActive has no effect.
        /// </summary>
        bool ICadOperation.IsActive
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Level 0 is the level that Window_Unloaded passes to RemoveLevelSameOperate when it
        /// removes this operation.
        /// </summary>
        int ICadOperation.OperationLevel
        {
            get { return 0; }
        }

        void ICadOperation.OnReqFit(object sender, RoutedEventArgs e)
        {
            // Fit requests arriving through the event server reuse the "Fit" view command.
            CmdView.Execute("Fit");
        }

        // タスクモードからDataBindで呼ばれる関数
        private void DoFlocus(IList<(string item1, int item2, IEnumerable<(int, int)> item3, string ref_item4)> param)
        {

            // 第一引数targ（"HARI", "HASHIRA", ...etc...
            // 第二引数は対象のフロア番号
            // 第三引数は要素が特定できる情報。梁柱のときなら、X通芯の番号、Y通芯番号のペア
            if (param.Any() == false)
                return;

            // The floor comes from the first tuple only. With EnablePH, a floor number of 階数 + 1
            // becomes 999; for example, 2 stories make 3 into 999. CurFloor becomes null when no
            // floorsDef entry has that number.
            int iFloor = param[ 0 ].item2;
            if (cadYousoDB.EnablePH && iFloor == cadYousoDB.階数 + 1) iFloor = 999; // 階数プラス1はPH
            cadEnv.CurFloor = GARROLIN.YousoUI.Common.floorsDef.FirstOrDefault(a => a.No == iFloor);

            var res = new List<DrawItemBase>();
            foreach(var p in param)
            {
                IEnumerable<DrawItemBase> enuItem = null;
                // Only "HARI" and "HASHIRA" are handled; tuples with any other name add nothing.
                if (string.Compare(p.item1, "HARI") == 0) {
                    enuItem = cadYousoDB.EnumYouso(cadEnv.CurFloor, typeof(CadYousoHARI ));
                }
                if (string.Compare(p.item1, "HASHIRA") == 0) {
                    enuItem = cadYousoDB.EnumYouso(cadEnv.CurFloor, typeof(CadYousoHASHIRA));
                }

                if (enuItem != null)
                {
                    //
                    //対象の通芯を作る
                    var targGrid = new List<(GARROLIN.JDT.GRID, GARROLIN.JDT.GRID)>();
                    // Index pairs become grid pairs, and a pair is dropped when either index isn't
                    // found in GridX or GridY.
                    foreach(var p3 in p.item3)
                    {
                        GARROLIN.JDT.GRID gX = cadYousoDB.GridX.FirstOrDefault(a => a.idx == p3.Item1);
                        GARROLIN.JDT.GRID gY = cadYousoDB.GridY.FirstOrDefault(a => a.idx == p3.Item2);
                        if (gX != null && gY != null) targGrid.Add((gX, gY));
                    }

                    // At most one element, the first match, is added per tuple.
                    var drawItem = enuItem.FirstOrDefault( a => a.IsMatchGrid(targGrid) );
                    if (drawItem != null) res.Add(drawItem);
                }
            }
            cadEnv.SelectItems(res, 0);

            if (res.Any())
            {
                // The center comes from the requested grid positions, not element positions, and
                // covers tuples whose elements weren't found. For example, X grids at 0 and 910
                // with Y grids at 0 and 1820 give the center (455, 910).
                float minX = float.MaxValue;
                float maxX = float.MinValue;
                float minY = float.MaxValue;
                float maxY = float.MinValue;
                foreach (var p in param)
                {
                    foreach (var p3 in p.item3)
                    {
                        GARROLIN.JDT.GRID gX = cadYousoDB.GridX.FirstOrDefault(a => a.idx == p3.Item1);
                        GARROLIN.JDT.GRID gY = cadYousoDB.GridY.FirstOrDefault(a => a.idx == p3.Item2);
                        if (gX != null && gY != null)
                        {
                            if (gX.posWorld < minX) minX = gX.posWorld;
                            if (gX.posWorld > maxX) maxX = gX.posWorld;
                            if (gY.posWorld < minY) minY = gY.posWorld;
                            if (gY.posWorld > maxY) maxY = gY.posWorld;
                        }
                    }
                }
                contrl.Center = ((minX + maxX) / 2, (minY + maxY) / 2);

                // With exactly one result, the current floor is taken from the element itself, its
                // type flag is raised, and it is selected again after that.
                if (res.Count == 1)
                {
                    var item = res.First();
                    cadEnv.CurFloor = item.floorDef;
                    if (item is CadYousoHARI) cadEnv.isSel梁 = true;
                    if (item is CadYousoHASHIRA) cadEnv.isSel柱 = true;
                    mainWindow.ucPropertyPanel.IsValidUpdateSource = true;
                    cadEnv.SelectItems(res, 0);
                }
            }

            // NotifyFromMain takes the first tuple's fourth item only when something was selected
            // and that item is non-empty; otherwise it is cleared.
            if (res.Any() && string.IsNullOrEmpty(param.First().ref_item4) == false)
            {
                NotifyFromMain = param.First().ref_item4;
            }
            else
            {
                NotifyFromMain = "";
            }
        }

        private void Main_DoSelect仕様選択(bool fTrue)
        {

            // True selects the 属性選択 pane and false the 属性表示 pane; nothing happens until both
            // fields are set in Window_Loaded.
            if ( ( wnd属性選択_ != null ) && ( wnd属性表示_ != null ) )
            {
                if ( fTrue )
                {
                    wnd属性選択_.IsSelected = true ;
                }
                else
                {
                    wnd属性表示_.IsSelected = true ;
                }
            }
        }

        /// <summary>
        /// 全体表示ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Each click toggles the dimension mode between 可変 and 固定 and then fits to the drawn
            // extent if there is any; nothing happens without a drawSegment.
            if (cadYousoDB.drawSegment == null) return;
            contrl.Suspend();
            cadEnv.dimMode = cadEnv.IsDimMode可変 ? EDimMode.固定 : EDimMode.可変;
            var b = cadYousoDB.drawSegment.GetDrawnMinMax(cadEnv.DisplayMask);
            if (b.Item1)
            {
                contrl.DoFit(b.Item2, b.Item3, b.Item4, b.Item5);
            }
            contrl.Resume();
            OnPropertyChanged("DimModeText");
        }

        // コマンドの定義↓

        // コマンドインスタンス
        /// <summary>
        /// アンドゥ
        /// </summary>
        public CommandUndo CmdUndo
        {
            get
            {
                // The command is created on first access with pThis pointing at this window, and
                // the same instance is returned afterwards.
                if (CmdUndo_ == null)
                {
                    CmdUndo_ = new CommandUndo();
                    CmdUndo_.pThis = this;
                }
                return CmdUndo_;
            }
        }

        /// <summary>
        /// ビュー系
        /// </summary>
        public CommandView CmdView
        {
            get
            {

                // The instance is created lazily like CmdUndo; Contrl_Ready and OnReqFit both
                // execute "Fit" through it.
                if (CmdView_ == null)
                {
                    CmdView_ = new CommandView();
                    CmdView_.pThis = this;
                }
                return CmdView_;
            }
        }

        private void Window_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Every right-button release that reaches the window is marked handled.
            e.Handled = true;
        }

        /// <summary>
        /// 削除
        /// </summary>
        public UI.CommandBase CmdDelete
        {
            get
            {
                // Delete can't execute until operateSelect exists, and then defers both CanExecute
                // and Execute to operateSelect.CmdDelete.
                return CmdDelete_ ?? (CmdDelete_ = new UI.CommandBase(
                parameter => { return operateSelect != null && operateSelect.CmdDelete.CanExecute(parameter); },
                parameter =>
                {
                    operateSelect.CmdDelete.Execute(parameter);
                }));
            }
        }


        /// <summary>
        /// 要素選択
        /// </summary>
        public UI.CommandBase CmdDoSelect
        {
            get
            {
                // The command is always executable and only switches the environment to Select
                // mode.
                return CmdDoSelect_ ?? (CmdDoSelect_ = new UI.CommandBase(
              parameter => { return true; },
              parameter =>
              {
                  cadEnv.CurOpeMode = CadEnv.EOpeMode.Select;
              }));
            }
        }


        /// <summary>
        /// 入力
        /// </summary>
        public CommandDoInput CmdDoInput
        {
            get
            {
                // The instance is created lazily with pThis set, like CmdUndo and CmdView.
                if (CmdDoInput_ == null)
                {
                    CmdDoInput_ = new CommandDoInput();
                    CmdDoInput_.pThis = this;
                }
                return CmdDoInput_;
            }
        }
    }
}
