/*
 * Holds the main window's shared state and wires it together at start-up. Most bindable properties
 * raise PropertyChanged only when the stored value actually changes, and they feed status text,
 * error banners, grid readouts and docked panels to the XAML. The constructor runs in a fixed
 * order: it migrates saved settings, chooses the graphics mode, loads the local setting files,
 * builds the UI, then creates CadEnv around the 2D and 3D controls and attaches the event server
 * and handlers. Choosing a floor tab moves CadEnv to that floor and redraws or removes the
 * wall-amount overlays. Two DispatcherTimers set up here clear error messages and send heartbeats
 * on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using System.Windows.Controls;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Media3D;

using Xceed.Wpf.AvalonDock.Layout;

using GARROLIN;
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using UI.Extended;

using CommandLine;
using UI;

using CadOperate;
using CadDrawControl;
using Main.Setting;
using CommandBase = UI.CommandBase;

namespace Main
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged, ICadOperation
    {
        #region 定義
        /// <summary>
        /// Loaded in the constructor from the file named by strFileSettingLocalPC, which must be
        /// assigned before Load is called.
        /// </summary>
        public Setting.SettingLocalPC settingLocalPC;

        /// <summary>
        /// Loaded the same way as settingLocalPC, from strFileSettingCurrentJdt.
        /// </summary>
        private Setting.SettingCurrentJdt settingCurrentJdt;
        #endregion

        #region Win32 API

        /// <summary>
        /// Raw user32 entry points for translating keys and exchanging window messages with other
        /// top-level windows.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "MapVirtualKey")]
        private static extern int MapVirtualKey(int uCode, uint uMapType);

        /// <summary>
        /// Every process that registers the same string gets the same message id, so both sides of
        /// a conversation can agree on a custom message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", SetLastError = true)]
        public static extern int RegisterWindowMessage(string lpString);

        /// <summary>
        /// Returns IntPtr.Zero when no window matches the class and title.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// For a window on another thread, this returns at once without waiting for the message to
        /// be handled.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendNotifyMessage")]
        public static extern bool SendNotifyMessage(IntPtr hWnd, int Msg, uint wParam, int lParam);

        /// <summary>
        /// Blocks until the target window procedure has processed the message, and returns its
        /// result.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, uint wParam, int lParam);

        /// <summary>
        /// Queues the message and returns at once; the result only says whether queuing succeeded.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        public static extern int PostMessage(IntPtr hWnd, int Msg, uint wParam, int lParam);

        #endregion

        #region デジタイザ関連

        /// <summary>
        /// デジタイザのデータ
        /// </summary>
        public static JDTFile jdtData;

        #endregion

        #region 共有物管理

        /// <summary>
        /// CAD環境
        /// </summary>
        public CadEnv cadEnv { get; set; }

        /// <summary>
        /// 築設計ファイル
        /// </summary>
        public CadYousoDB cadYousoDB;

        /// <summary>
        /// 本体ウィンドウ
        /// </summary>
        public static MainWindow mainWindow;

        #endregion

        #region サーバー・操作クラス

        /// <summary>
        /// CADイベント受信クラス
        /// </summary>
        public CadEventServer eventServer;

        /// <summary>
        /// 操作クラス
        /// </summary>
        CadOperateBaseView operateView;

        /// <summary>
        /// 位置指定操作クラス
        /// </summary>
        public CadOperateSelect operateSelect;

        #endregion

        #region 全体定義

        /// <summary>
        /// タイマー
        /// </summary>
        System.Windows.Threading.DispatcherTimer _timer
            = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// メッセージを引数にしたCad操作ができているか
        /// </summary>
        bool NotYetJDT = true;

        /// <summary>
        /// Default brushes, pink and black, kept as fields.
        /// </summary>
        Brush crossBrush_ = Brushes.Pink;
        Brush myBackground_ = Brushes.Black;

        #endregion

        #region エラーメッセージ

        /// <summary>
        /// エラーメッセージ消去用タイマー
        /// </summary>
        System.Windows.Threading.DispatcherTimer _timerErrorInfo
            = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// ハートビート送信用タイマー
        /// </summary>
        System.Windows.Threading.DispatcherTimer _timerHeartbeat
            = new System.Windows.Threading.DispatcherTimer();

        #endregion

        #region ポップアップメニュー

        /// <summary>
        /// ポップアップメニュー
        /// </summary>
        IEnumerable<Control> lstPopupMenuItems_
            = new List<Control>();
        /// <summary>
        /// Compares references, so assigning a new collection notifies bindings, but adding to or
        /// removing from the current list does not.
        /// </summary>
        public IEnumerable<Control> lstPopupMenuItems {
            get { return lstPopupMenuItems_; }
            set {
                if (lstPopupMenuItems_ != value) {
                    lstPopupMenuItems_ = value;
                    OnPropertyChanged("lstPopupMenuItems");
                }
            }
        }

        #endregion

        #region バージョン情報

        /// <summary>
        /// バージョン情報
        /// </summary>
        string VersionInfo_ = "";
        /// <summary>
        /// Also used by OperateInfo as its fallback text.
        /// </summary>
        public string VersionInfo {
            get { return VersionInfo_; }
            set {
                if (VersionInfo_ != value) {
                    VersionInfo_ = value;
                    OnPropertyChanged("VersionInfo");
                }
            }
        }

        /// <summary>
        /// 操作ガイドメッセージ
        /// </summary>
        string OperateInfo_ = "";
        /// <summary>
        /// Reads as VersionInfo whenever no guide message is set, so assigning "" or null brings
        /// the version string back into the status area.
        /// </summary>
        public string OperateInfo {
            get {
                if (!string.IsNullOrEmpty(OperateInfo_))
                    return OperateInfo_;
                return VersionInfo;
            }
            set {
                if (OperateInfo_ != value) {
                    OperateInfo_ = value;
                    OnPropertyChanged("OperateInfo");
                }
            }
        }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        string ErrorInfo_ = "";
        /// <summary>
        /// A non-empty message shows the error banner and starts _timerErrorInfo. That timer's Tick
        /// later assigns "", which runs the empty branch and hides the banner.
        /// </summary>
        public string ErrorInfo {
            get { return ErrorInfo_; }
            set {
                if (ErrorInfo_ != value) {
                    ErrorInfo_ = value;
                    OnPropertyChanged("ErrorInfo");
                    // Null and "" both count as clearing: the timer stops and the banner is hidden
                    // at once.
                    if (string.IsNullOrEmpty(value)) {
                        _timerErrorInfo.Stop();
                        IsVisibleErrorInfo = false;
                        return;
                    }
                    IsVisibleErrorInfo = true;
                    _timerErrorInfo.Start();
                }
            }
        }
        bool IsVisibleErrorInfo_ = false;
        /// <summary>
        /// Toggled by ErrorInfo and by the timer Tick. It is kept separate so the XAML can bind
        /// visibility without testing the text.
        /// </summary>
        public bool IsVisibleErrorInfo {
            get { return IsVisibleErrorInfo_; }
            set {
                if (IsVisibleErrorInfo_ != value) {
                    IsVisibleErrorInfo_ = value;
                    OnPropertyChanged("IsVisibleErrorInfo");
                }
            }
        }

        /// <summary>
        /// メインからの通知メッセージ
        /// </summary>
        string NotifyFromMain_ = "";
        /// <summary>
        /// Unlike ErrorInfo, this has no timer, so a notice stays visible until it is assigned an
        /// empty or null value.
        /// </summary>
        public string NotifyFromMain {
            get { return NotifyFromMain_; }
            set {
                if (NotifyFromMain_ != value) {
                    NotifyFromMain_ = value;
                    OnPropertyChanged("NotifyFromMain");
                    if (string.IsNullOrEmpty(value)) {
                        IsVisibleNotifyFromMain = false;
                        return;
                    }
                    IsVisibleNotifyFromMain = true;
                }
            }
        }
        bool IsVisibleNotifyFromMain__ = false;
        public bool IsVisibleNotifyFromMain {
            get { return IsVisibleNotifyFromMain__; }
            set {
                if (IsVisibleNotifyFromMain__ != value) {
                    IsVisibleNotifyFromMain__ = value;
                    OnPropertyChanged("IsVisibleNotifyFromMain");
                }
            }
        }

        #endregion

        #region メニューレイアウト

        /// <summary>
        /// AvalonDock初期配置文字列
        /// </summary>
        string strAvalondcokInitialLayout;

        /// <summary>
        /// ウィンドウを強制的に閉じる
        /// </summary>
        bool fForceCloseing = false;

        /// <summary>
        /// データベースが有効か
        /// </summary>
        bool IsValidDataBase_ = false;
        /// <summary>
        /// False while no database object exists; otherwise the database's own IsValid decides.
        /// </summary>
        public bool IsValidDataBase {
            get { return cadYousoDB != null && cadYousoDB.IsValid; }
        }

        /// <summary>
        /// データベースが変更を含むか
        /// </summary>
        public bool IsModified {
            // Checks for null first, so it stays false before any database is created.
            get { return cadYousoDB != null && cadYousoDB.IsModified; }
        }

        /// <summary>
        /// 初期スクロール値
        /// </summary>
        (float X, float Y)? initCenter = null;

        /// <summary>
        /// 初期拡大率
        /// </summary>
        float? initScale = null;
        int? initDimMode  = null;

        public bool Avalonload;

        /// <summary>
        /// 最後に行った操作を記憶
        /// </summary>
        public CadEnv.EOpeMode lastOperate = CadEnv.EOpeMode._None;

        /// <summary>
        /// マウス位置
        /// </summary>
        string textGridPos_ = "";
        public string textGridPos {
            get { return textGridPos_; }
            set {
                if (textGridPos_ != value) {
                    textGridPos_ = value;
                    OnPropertyChanged("textGridPos");
                }
            }
        }

        string textGridPitch_ = "";
        public string textGridPitch {
            get { return textGridPitch_; }
            set {
                if (textGridPitch_ != value) {
                    textGridPitch_ = value;
                    OnPropertyChanged("textGridPitch");
                }
            }
        }

        bool isVisibleGridPitch_ = false;
        public bool isVisibleGridPitch {
            get { return isVisibleGridPitch_; }
            set {
                if (isVisibleGridPitch_ != value) {
                    isVisibleGridPitch_ = value;
                    OnPropertyChanged("isVisibleGridPitch");
                }
            }
        }

        #endregion

        #region 設定項目

        /// <summary>
        /// True only when the saved GraphicMode equals 2. The constructor forces that value after a
        /// flagged graphics start or when Left Shift is held.
        /// </summary>
        public bool IsModeCompatibleGraphic {
            get { return Properties.Settings.Default.GraphicMode == 2; }
        }

        /// <summary>
        /// Writes to the settings only on a real change, but always raises PropertyChanged and
        /// pushes the value to both grid dimension controls. Reassigning the same value still
        /// refreshes them.
        /// </summary>
        public double GridNameDispSize {
            get { return Properties.Settings.Default.GridNameDispSize; }
            set {
                if (Properties.Settings.Default.GridNameDispSize != value) {
                    Properties.Settings.Default.GridNameDispSize = value;
                }
                OnPropertyChanged("GridNameDispSize");
                ucGridDIM_X.GridNameDispSize = value;
                ucGridDIM_Y.GridNameDispSize = value;
            }
        }

        /// <summary>
        /// Follows the same rule as GridNameDispSize: the setting is written on change, and both
        /// grid controls are always updated.
        /// </summary>
        public double GridNameSize {
            get { return Properties.Settings.Default.GridNameSize; }
            set {
                if (Properties.Settings.Default.GridNameSize != value) {
                    Properties.Settings.Default.GridNameSize = value;
                }
                OnPropertyChanged("GridNameSize");
                ucGridDIM_X.GridNameSize = value;
                ucGridDIM_Y.GridNameSize = value;
            }
        }

        /// <summary>
        /// Stored straight in the application settings; nothing else is updated here.
        /// </summary>
        public double MouseScrollInterVal {
            get { return Properties.Settings.Default.MouseScrollInterVal; }
            set {
                if (Properties.Settings.Default.MouseScrollInterVal != value) {
                    Properties.Settings.Default.MouseScrollInterVal = value;
                }
                OnPropertyChanged("MouseScrollInterVal");
            }
        }

        #endregion

        #region 入出力パネルの管理

        /// <summary>
        /// 階選択
        /// </summary>
        LayoutAnchorable wnd階選択__;
        /// <summary>
        /// This and the other panel properties below raise PropertyChanged on every assignment,
        /// even when the same instance is assigned again.
        /// </summary>
        public LayoutAnchorable wnd階選択_ {
            get { return wnd階選択__; }
            set {
                wnd階選択__ = value;
                OnPropertyChanged("wnd階選択_");
            }

        }

        /// <summary>
        /// 要素選択
        /// </summary>
        LayoutAnchorable wnd要素選択__;
        public LayoutAnchorable wnd要素選択_ {
            get { return wnd要素選択__; }
            set {
                wnd要素選択__ = value;
                OnPropertyChanged("wnd要素選択_");
            }
        }

        /// <summary>
        /// 部材属性選択
        /// </summary>
        LayoutAnchorable wnd属性選択__;
        public LayoutAnchorable wnd属性選択_ {
            get { return wnd属性選択__; }
            set {
                wnd属性選択__ = value;
                OnPropertyChanged("wnd属性選択_");
            }
        }

        /// <summary>
        /// 部材属性表示
        /// </summary>
        LayoutAnchorable wnd属性表示__;
        public LayoutAnchorable wnd属性表示_ {
            get { return wnd属性表示__; }
            set {
                wnd属性表示__ = value;
                OnPropertyChanged("wnd属性表示_");
            }
        }

        /// <summary>
        /// 2D図
        /// </summary>
        LayoutAnchorable wnd2D__;
        public LayoutAnchorable wnd2D_ {
            get { return wnd2D__; }
            set {
                wnd2D__ = value;
                OnPropertyChanged("wnd2D_");
            }
        }

        /// <summary>
        /// 3D図
        /// </summary>
        LayoutAnchorable wnd3D__;
        public LayoutAnchorable wnd3D_ {
            get { return wnd3D__; }
            set {
                wnd3D__ = value;
                OnPropertyChanged("wnd3D_");
            }
        }

        /// <summary>
        /// 水平構面壁量
        /// </summary>
        LayoutAnchorableFix wnd壁量表示__;
        public LayoutAnchorableFix wnd壁量表示_ {
            get { return wnd壁量表示__; }
            set {
                wnd壁量表示__ = value;
                OnPropertyChanged("wnd壁量表示_");
            }
        }

        /// <summary>
        /// Reference comparison again: a new sequence notifies bindings, but changes inside the
        /// current one do not.
        /// </summary>
        private IEnumerable<FloorTab> lstFloorTabs_;
        public IEnumerable<FloorTab> lstFloorTabs {
            get { return lstFloorTabs_; }
            set {
                if (lstFloorTabs_ != value) {
                    lstFloorTabs_ = value;
                    OnPropertyChanged("lstFloorTabs");
                }
            }
        }

        private FloorTab selFloorTab_ = null;
        /// <summary>
        /// On a real change, the current floor follows the selected tab and the eccentricity and
        /// rigidity-centre overlays are always deleted. They are drawn again only when the
        /// wall-amount panel is visible and its data has CalcStats set. Each branch wraps the
        /// database edits in SuspendDraw/ResumeDraw so the view redraws once, not after every step.
        /// </summary>
        public FloorTab selFloorTab {
            get { return selFloorTab_; }
            set {
                if (selFloorTab_ != value) {
                    selFloorTab_ = value;
                    OnPropertyChanged("selFloorTab");
                    // A null selection leaves CadEnv.CurFloor where it was, but the overlay
                    // clean-up below still runs.
                    if (selFloorTab_ != null) {
                        cadEnv.CurFloor = selFloorTab_.floorDef;
                    }
                    // The null-conditional chain treats a missing window or panel as not visible,
                    // which sends it to the plain clean-up branch.
                    if (mainWindow?.wnd壁量表示_?.IsVisible == true) {
                        var dat = mainWindow.ucWallamountCheck.viewData;
                        // The old overlays are deleted before CreateWallCalcDraw so the new
                        // floor's drawing doesn't pile up on the previous one.
                        if (dat.CalcStats) {
                            cadEnv.SuspendDraw();
                            cadYousoDB.DelEccentricity();
                            cadYousoDB.DelCenterRigidity();
                            cadYousoDB.CreateWallCalcDraw(dat);
                            cadEnv.ResumeDraw();
                        }
                        else {
                            // With no calculated data there is nothing to show, so the panel is
                            // hidden and its toolbar toggle unchecked to keep the two in step.
                            cadEnv.SuspendDraw();
                            cadYousoDB.DelEccentricity();
                            cadYousoDB.DelCenterRigidity();
                            cadEnv.ResumeDraw();
                            mainWindow.wnd壁量表示_.IsVisible = false;
                            mainWindow.MainToolbar.View壁量表示.IsChecked = false;
                        }
                    }
                    else {
                        // Panel hidden: only remove any overlays left from an earlier floor.
                        cadEnv.SuspendDraw();
                        cadYousoDB.DelEccentricity();
                        cadYousoDB.DelCenterRigidity();
                        cadEnv.ResumeDraw();
                    }
                }
            }
        }

        /// <summary>
        /// 図面の描画情報
        /// </summary>
        bool fInitDone2D = false;

        /// <summary>
        /// 図面の描画情報
        /// </summary>
        bool fInitDone3D = false;

        #endregion

        #region 直接コマンド

        /// <summary>
        /// 元に戻す
        /// </summary>
        CommandUndo CmdUndo_ = null;

        /// <summary>
        /// 図面を開く
        /// </summary>
        CommandView CmdView_ = null;

        /// <summary>
        /// 削除
        /// </summary>
        CommandBase CmdDelete_ = null;

        /// <summary>
        /// 選択モード
        /// </summary>
        CommandBase CmdDoSelect_ = null;

        /// <summary>
        /// 入力モード
        /// </summary>
        CommandDoInput CmdDoInput_ = null;

        /// <summary>
        /// 仮矩形で囲んだ範囲部材を削除
        /// </summary>
        CommandBase CmdDeleteAllByTempRect_ = null;

        /// <summary>
        /// 貼り付け
        /// </summary>
        CommandBase CmdPaste_ = null;

        /// <summary>
        /// 設定
        /// </summary>
        CommandBase CmdSetup_ = null;

        /// <summary>
        /// ツールウィンドウを切り替え
        /// </summary>
        CommandBase CmdToolWindows_ = null;

        /// <summary>
        /// ファイルメニュー
        /// </summary>
        CommandBase CmdFile_ = null;

        /// <summary>
        /// デフォルトレイアウト
        /// </summary>
        CommandBase CmdSaveDefaultLayout_ = null;

        #endregion

        #region ログウィンドウ

        WndLog wndLog = null;

        #endregion

        #region 2D図

        DlgPopup図 popup図 = null;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Settings must be migrated and adjusted first, because everything after this reads them.
        /// DataContext is set before InitializeComponent so the XAML bindings resolve against this
        /// window, and CadEnv is built only afterwards because it needs the controls that
        /// InitializeComponent creates.
        /// </summary>
        public MainWindow()
        {
            // ApplicationSettingsBase.Upgrade copies the user's values from an earlier settings
            // store into the current one. The flag, saved afterwards, keeps this to a single run.
            if (!Properties.Settings.Default._IsUpgraded) // 初回実行時にアップグレードの有無を確認
            {
                Properties.Settings.Default.Upgrade(); // アップグレードされていない場合は、アップグレードを実施する。
                Properties.Settings.Default._IsUpgraded = true; // アップグレードフラグをおこす
                // _ConfigAdjustVer records which adjustments have been applied. Below 2, the five
                // foundation colours are reset to their declared defaults and the level is raised
                // to 2, so the reset is not repeated.
                if (Properties.Settings.Default._ConfigAdjustVer < 2) {
                    Func<string,System.Drawing.Color> GetDefaultColor = (fldName) => {
                        var spec = Properties.Settings.Default.Properties[fldName];
                        // Turns the setting's default value string into a System.Drawing.Color
                        // with that property type's TypeConverter, the same way the settings
                        // system parses it.
                        return (System.Drawing.Color)TypeDescriptor.GetConverter(spec.PropertyType).ConvertFrom(spec.DefaultValue);
                    };
                    Main.Properties.Settings.Default.YousoColorBUZAIX布基礎 = GetDefaultColor("YousoColorBUZAIX布基礎");
                    Main.Properties.Settings.Default.YousoColorBUZAIXべた基礎スラブ = GetDefaultColor("YousoColorBUZAIXべた基礎スラブ");
                    Main.Properties.Settings.Default.YousoColorBUZAIXべた基礎梁 = GetDefaultColor("YousoColorBUZAIXべた基礎梁");
                    Main.Properties.Settings.Default.YousoColorBUZAIX地中梁短期 = GetDefaultColor("YousoColorBUZAIX地中梁短期");
                    Main.Properties.Settings.Default.YousoColorBUZAIX地中梁長期 = GetDefaultColor("YousoColorBUZAIX地中梁長期");
                    Main.Properties.Settings.Default._ConfigAdjustVer = 2;
                }
                Properties.Settings.Default.Save();
            }

            // _IsGraphicInitErrorFinish is set true and saved below, before graphics start. A
            // start that finds it already true switches to mode 2 and saves that.
            if (Properties.Settings.Default._IsGraphicInitErrorFinish) {
                Properties.Settings.Default.GraphicMode = 2;
                Properties.Settings.Default.Save();
            }
            {
                // Holding Left Shift while the program starts also forces mode 2, and the choice
                // is saved for later runs.
                bool fLShift = (System.Windows.Input.Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) > 0;
                if (fLShift) {
                    Properties.Settings.Default.GraphicMode = 2;
                    Properties.Settings.Default.Save();
                }
            }

            // The chosen device level and graphics mode are given to both drawing controls before
            // InitializeComponent runs.
            DrawControl0.DeviceLevel = Properties.Settings.Default.View2DDeviceType;
            DrawControl0.DirectXMode = Properties.Settings.Default.GraphicMode;
            CadDrawControl3D0.DirectXMode = Properties.Settings.Default.GraphicMode;

            // Saved at once so the flag is already on disk while graphics initialise.
            Properties.Settings.Default._IsGraphicInitErrorFinish = true;
            Properties.Settings.Default.Save();

            // FileVersion can be null when the assembly has no version resource; "" is stored
            // instead, and OperateInfo then has an empty fallback.
            VersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion ?? "";
            // Publishes this instance through the static mainWindow field, which the selFloorTab
            // setter uses.
            mainWindow = this;

            // Makes the legacy code-page encodings available to Encoding.GetEncoding. Without
            // this, asking for a non-built-in code page throws.
            Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

            // ローカル設定ファイル（ユーザークリエイトしないもの）
            Setting.SettingLocalPC.strFileName = strFileSettingLocalPC;
            settingLocalPC = Setting.SettingLocalPC.Load();

            // デジタイザ設定ファイル
            Setting.SettingCurrentJdt.strFileName = strFileSettingCurrentJdt;
            settingCurrentJdt = Setting.SettingCurrentJdt.Load();

            this.DataContext = this;
            InitializeComponent();
            MainToolbar.DataContext = this;
            RibbonMain.DataContext = this;

            // contrl and cadDrawControl3D0 exist only after InitializeComponent, so CadEnv cannot
            // be created earlier.
            cadEnv = new CadEnv(contrl);
            cadEnv.drawControl3D = cadDrawControl3D0;
            OnPropertyChanged(nameof(cadEnv));  // MainWindow.xaml binds the 2D view's masks and colours through cadEnv

            // Configuration and section master data are loaded after CadEnv gets its 3D control.
            cadEnv.LoadConfig();
            cadEnv.LoadDanmenMaster();

            // Gives both grid controls the saved sizes directly, because the property setters that
            // normally push them are not run here.
            ucGridDIM_X.GridNameDispSize = GridNameDispSize;
            ucGridDIM_Y.GridNameDispSize = GridNameDispSize;
            ucGridDIM_X.GridNameSize = GridNameSize;
            ucGridDIM_Y.GridNameSize = GridNameSize;

            // Both axes share one handler, so the pitch readout shows whichever axis reported
            // last.
            ucGridDIM_X.GridPitch += UcGridDIM_GridPitch;
            ucGridDIM_Y.GridPitch += UcGridDIM_GridPitch;

            // The event server is built on the same CadEnv and attached to both the 2D and 3D
            // controls, so their input reaches that environment.
            eventServer = new CadEventServer(cadEnv);
            eventServer.AttachCadControl(contrl, cadDrawControl3D0);

            // The property panel's PropertyChanged, wired below, goes to this same handler, so
            // changes from CadEnv and from the panel are handled in one place.
            cadEnv.PropertyChanged +=
                new PropertyChangedEventHandler(CadEnv_PropertyChanged);
            cadEnv.SelectOperate +=
                new CadEnv.EventSelectOperate(CadEnv_SelectOperate);
            cadEnv.OpenPopupMenu +=
                new CadEnv.EventOpenPopupMenu(CadEnv_OpenPopupMenu);
            cadEnv.DoReqSelectWnd仕様選択 +=
                new CadEnv.EventDoReqSelectWnd仕様選択(
                    (a, fTrue) => {
                        Main_DoSelect仕様選択(fTrue);
                    }
                );

            ucPropertyPanel.UpdateYouso += new EventUpdateYouso(
                    UcPropertyPanel_UpdateYouso
                );
            ucPropertyPanel.PropertyChanged +=
                new PropertyChangedEventHandler(CadEnv_PropertyChanged);

            // The setting is in seconds and is converted to whole milliseconds; for example 2.5
            // gives 2500 ms. The cast truncates any fraction of a millisecond.
            _timerErrorInfo.Interval
                = new TimeSpan(0, 0, 0, 0, (int)(Properties.Settings.Default.TimeErrorMessage * 1000));
            // Stops the timer first so it fires once per message, then clears the text, which also
            // hides the banner through the ErrorInfo setter.
            _timerErrorInfo.Tick +=
                new EventHandler((a, b) => {
                    _timerErrorInfo.Stop();
                    IsVisibleErrorInfo = false;
                    ErrorInfo = "";
                });

            // The interval comes from the command-line argument in seconds, so 30 gives 30000 ms.
            // The timer is configured here but not started in the constructor.
            _timerHeartbeat.Stop();
            _timerHeartbeat.Interval = new TimeSpan(0, 0, 0, 0,
                ((App)Application.Current).commandLineArg.intervalHeartbeat * 1000);
            // Each tick posts a heartbeat command to the main program through ToMainPostMsg.
            _timerHeartbeat.Tick += (a,b) => {
                ToMainPostMsg("Heartbeat", WParam((uint)eWParam.uCmdHeartbeat));
            };
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// Shows a pitch readout only while the event asks for it. When hidden, the last text is
        /// kept but not displayed.
        /// </summary>
        private void UcGridDIM_GridPitch(object sender, GridPitchEventArgs e)
        {
            if (e.fVisible) {
                // The pitch is scaled by 1000 for display; a Pitch of 0.5 shows "グリッド間隔: 500".
                textGridPitch = $"グリッド間隔: {e.Pitch*1000}";
            }
            isVisibleGridPitch = e.fVisible;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// Each of these checkbox properties is true when CadEnv.DrawFloor3D holds a floor with
        /// that number. The setter does not read the assigned value; it toggles, adding
        /// FloorDef.ByNo(n) when absent and removing the first match when present. A binding must
        /// therefore assign only when the check state really changes, and no PropertyChanged is
        /// raised here.
        /// </summary>
        public bool IsCheck3D表示_0F {
            get {
                return cadEnv.DrawFloor3D.Any(a => a.No == 0);
            }
            set {
                if (!cadEnv.DrawFloor3D.Any(a => a.No == 0)) {
                    cadEnv.DrawFloor3D.Add(FloorDef.ByNo(0));
                } else {
                    cadEnv.DrawFloor3D.Remove(cadEnv.DrawFloor3D.FirstOrDefault(a => a.No == 0));
                }
            }
        }
        public bool IsCheck3D表示_1F {
            get {
                return cadEnv.DrawFloor3D.Any(a => a.No == 1);
            }
            set {
                if (!cadEnv.DrawFloor3D.Any(a => a.No == 1)) {
                    cadEnv.DrawFloor3D.Add(FloorDef.ByNo(1));
                } else {
                    cadEnv.DrawFloor3D.Remove(cadEnv.DrawFloor3D.FirstOrDefault(a => a.No == 1));
                }
            }
        }
        public bool IsCheck3D表示_2F {
            get {
                return cadEnv.DrawFloor3D.Any(a => a.No == 2);
            }
            set {
                if (!cadEnv.DrawFloor3D.Any(a => a.No == 2)) {
                    cadEnv.DrawFloor3D.Add(FloorDef.ByNo(2));
                } else {
                    cadEnv.DrawFloor3D.Remove(cadEnv.DrawFloor3D.FirstOrDefault(a => a.No == 2));
                }
            }
        }
        public bool IsCheck3D表示_3F {
            get {
                return cadEnv.DrawFloor3D.Any(a => a.No == 3);
            }
            set {
                if (!cadEnv.DrawFloor3D.Any(a => a.No == 3)) {
                    cadEnv.DrawFloor3D.Add(FloorDef.ByNo(3));
                } else {
                    cadEnv.DrawFloor3D.Remove(cadEnv.DrawFloor3D.FirstOrDefault(a => a.No == 3));
                }
            }
        }

        /// <summary>
        /// Floor numbers 11 to 13 follow the same toggle rule as 0 to 3.
        /// </summary>
        public bool IsCheck3D表示_11F {
            get {
                return cadEnv.DrawFloor3D.Any(a => a.No == 11);
            }
            set {
                if (!cadEnv.DrawFloor3D.Any(a => a.No == 11)) {
                    cadEnv.DrawFloor3D.Add(FloorDef.ByNo(11));
                } else {
                    cadEnv.DrawFloor3D.Remove(cadEnv.DrawFloor3D.FirstOrDefault(a => a.No == 11));
                }
            }
        }
        public bool IsCheck3D表示_12F {
            get {
                return cadEnv.DrawFloor3D.Any(a => a.No == 12);
            }
            set {
                if (!cadEnv.DrawFloor3D.Any(a => a.No == 12)) {
                    cadEnv.DrawFloor3D.Add(FloorDef.ByNo(12));
                } else {
                    cadEnv.DrawFloor3D.Remove(cadEnv.DrawFloor3D.FirstOrDefault(a => a.No == 12));
                }
            }
        }
        public bool IsCheck3D表示_13F {
            get {
                return cadEnv.DrawFloor3D.Any(a => a.No == 13);
            }
            set {
                if (!cadEnv.DrawFloor3D.Any(a => a.No == 13)) {
                    cadEnv.DrawFloor3D.Add(FloorDef.ByNo(13));
                } else {
                    cadEnv.DrawFloor3D.Remove(cadEnv.DrawFloor3D.FirstOrDefault(a => a.No == 13));
                }
            }
        }
        #endregion
    }
}
