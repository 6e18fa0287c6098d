/*
 * Code-behind for the top toolbar. It forwards search subscriptions to its embedded search box,
 * and once AttatchUC has given two tabs their data contexts, its click handlers take commands from
 * the floor-selection one. Split toggle buttons bind their checked state to their own context
 * menus at load, and their click handlers use the mouse position to choose between running the
 * main command and showing the menu. Other handlers check that wall-amount results exist before
 * N-value display, and rework placed foundation members after the section master is edited.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using WallamountCalc;
using CadOperate;

namespace Main.Toolbar
{
    /// <summary>
    /// ucTop.xaml の相互作用ロジック
    /// </summary>
    public partial class ucTop : UserControl
    {
        /// <summary>
        /// 検索実行
        /// </summary>
        public event ucSearch.SearchEventHandler SearchEvent
        {
            // Subscriptions go straight to the inner search box's event, so that control raises
            // the event and holds the handler references.
            add    { this.ucSearchBox.SearchEvent += value; }
			remove { this.ucSearchBox.SearchEvent -= value; }
        }


        //**********************************************************************
        // public
        //**********************************************************************

        /// <summary>
        /// UI リンク
        /// </summary>
        public void AttatchUC( GARROLIN.YousoUI.CadYousoDB cadYousoDB, UI.UC階選択 uc階選択, UI.UC部材選択 uc部材選択 )
        {
            // Gives the search box the element database to search. The tab機能 data context set next
            // is what JWWButton_Click and WallCalcButton_Click cast to UI.UC階選択, so this must run
            // before those buttons are clicked.
            ucSearchBox.Init( cadYousoDB );

            // バインドしておかないとエラーになる
            this.tab機能.DataContext  = uc階選択;
            this.tab要素選択.DataContext = uc部材選択;
        }

        //**********************************************************************
        // public
        //**********************************************************************

		/// <summary>
		/// Initializes a new instance of the ucTop class.
		/// Default constructor.
		/// </summary>
		public ucTop()
		{
            // Creates the named elements, including the test panels, so it has to run before their
            // Visibility is set.
            InitializeComponent();
            // 開発時のみ
            if (((App)Application.Current).textExe)
            {
                this.testPanel0.Visibility = Visibility.Visible;
            }
            // 単体実行時
            if (!((App)Application.Current).RunByMain)
            {
                this.testPanel1.Visibility = Visibility.Visible;
            }
            // 開発時のみ
            if (((App)Application.Current).textExe)
            {
                this.testPanel2.Visibility = Visibility.Visible;
            }
		}
        #region クリックイベント

        /// <summary>
        /// JWW入力切替え ボタンロードイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JWWButton_Loaded(object sender, RoutedEventArgs e)
        {
            // Assumes the button carries a ContextMenu. ToggleButton.IsChecked binds two-way by
            // default, so binding it to the menu's IsOpen means toggling the button opens or
            // closes the menu, and closing the menu unchecks the button.
            var btn = (ccToggleButtonWithCheckbox)sender; ;
            btn.SetBinding
            (
                ToggleButton.IsCheckedProperty,
                new Binding("IsOpen") { Source = btn.ContextMenu }
            );
            btn.ContextMenu.PlacementTarget = btn;
            btn.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            btn.ContextMenu.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 壁量表示 ボタンロードイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckButton_Loaded(object sender, RoutedEventArgs e)
        {
            // Same wiring as JWWButton_Loaded, for a ccToggleButtonWithImage sender.
            var btn = (ccToggleButtonWithImage)sender; ;
            btn.SetBinding
            (
                ToggleButton.IsCheckedProperty,
                new Binding("IsOpen") { Source = btn.ContextMenu }
            );
            btn.ContextMenu.PlacementTarget = btn;
            btn.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            btn.ContextMenu.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// JWW入力切替え ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JWWButton_Click(object sender, RoutedEventArgs e)
        {
            // By the time Click is raised, the toggle has already flipped IsChecked, and with it
            // IsOpen through the load-time binding. The branches below only decide whether that
            // menu is seen and whether the command runs.
            var btn = (ccToggleButtonWithCheckbox)sender;
            // Y is measured from the button's top edge, and the lowest 20 units form a strip. With
            // Height 60, a click at Y 30 runs the JWW command, while a click at Y 50 goes on to
            // the X test. Height must be set explicitly, because comparisons with its default NaN
            // are false.
            var pos = Mouse.GetPosition(btn);
            // ボタンを閉じる
            if (pos.Y < btn.Height - 20)
            {
                btn.ContextMenu.Visibility = Visibility.Collapsed;

                var uc = (UI.UC階選択)this.tab機能.DataContext;
                uc.CmdJWW.Execute(null);
                return;
            }

            // ボタンを開く
            if (pos.X > 10 )
            {
                // Inside the strip, a click right of X 10 shows the menu, and a click within the
                // leftmost 10 units hides it.
                btn.ContextMenu.Visibility = Visibility.Visible;
                return;
            }

            // そのまま閉じる
            btn.ContextMenu.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 詳細計算 ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WallCalcButton_Click(object sender, RoutedEventArgs e)
        {
            // Same split by position as JWWButton_Click, except that any click in the bottom strip
            // shows the menu whatever its X.
            var btn = (ccToggleButtonWithImage)sender;
            var pos = Mouse.GetPosition(btn);

            // ボタンを閉じる
            if (pos.Y < btn.Height - 20)
            {
                btn.ContextMenu.Visibility = Visibility.Collapsed;

                var uc = (UI.UC階選択)this.tab機能.DataContext;
                uc.Cmdwnd壁量表示.Execute(null);
                return;
            }

            // メニューを開く
            btn.ContextMenu.Visibility = Visibility.Visible;
        }

        #endregion

        #region IsCheckedがTrueのとき実行

        /// <summary>
        /// 壁量表示時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckButton_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Ｎ値表示時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NValue_Checked(object sender, RoutedEventArgs e)
        {
            // Acts only when the button has just become checked; unchecking, or a sender of
            // another type, does nothing.
            if ( sender is ccToggleButtonWithImage )
            {
                if ( ((ccToggleButtonWithImage)sender).IsChecked.GetValueOrDefault() )
                {
                    // The conditions below short-circuit, so NValueCalc is read only when CalcData
                    // is not null. Each of the three failures shows the same message.
                    DtCalcWallamount data = MainWindow.mainWindow.ucWallamountCheck.CalcData;

                    // 壁量計算されてないとき
                    if ( ( data == null ) ||
                         ( data.NValueCalc == null ) ||
                         ( data.NValueCalc.IsCalculated == false ) )
                    {
                        CadOperate.Common.ErrorInfo( MainWindow.mainWindow.cadEnv, "壁量計算されてないためＮ値表示できません。" );
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 基礎断面形状ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmdKisoDanmenSetup_Click(object sender, RoutedEventArgs e)
        {
            // Snapshot taken before the dialog opens, so it can be compared with the master
            // reloaded after an OK.
            var data = MainWindow.mainWindow.cadEnv.danmenMaster.Copy();

            var dlg = new UI.DlgKisoDanmenConfig(
                MainWindow.mainWindow.cadEnv, 
                MainWindow.mainWindow.cadYousoDB );

            if ( dlg.ShowDialog().Value )
            {
                MainWindow.mainWindow.cadEnv.LoadDanmenMaster();
                
                // 断面マスターが変更されている時
                if ( !MainWindow.mainWindow.cadEnv.danmenMaster.ExactEquals(data))
                {
                    // Placed members are reworked only if at least one 布基礎, べた基礎 or べた基礎梁 element
                    // exists. Yes on the question calls ReattachDanmenParam, and No calls
                    // ReattachDanmenName.
                    if ( 
                        MainWindow.mainWindow.cadYousoDB.EnumYousoAll(typeof(GARROLIN.YousoUI.CadYousoBUZAIX布基礎)).Any() ||
                        MainWindow.mainWindow.cadYousoDB.EnumYousoAll(typeof(GARROLIN.YousoUI.CadYousoBUZAIXべた基礎)).Any() ||
                        MainWindow.mainWindow.cadYousoDB.EnumYousoAll(typeof(GARROLIN.YousoUI.CadYousoBUZAIXべた基礎梁)).Any() 
                        )
                    {
                        // 変更するかどうか聞く
                        if ( MessageBox.Show( "配置済部材の断面寸法を同じパターン名設定ファイルに合わせますか？", "", MessageBoxButton.YesNo ) == MessageBoxResult.Yes )
                        {
                            GARROLIN.YousoUI.CadYousoBUZAIX.ReattachDanmenParam(MainWindow.mainWindow.cadYousoDB);
                        }
                        else
                        {
                            GARROLIN.YousoUI.CadYousoBUZAIX.ReattachDanmenName(MainWindow.mainWindow.cadYousoDB);
                        }

                        // 再描画する
                        CadEnv.EOpeMode mode = MainWindow.mainWindow.cadEnv.CurOpeMode;
                        // Switching to _None and back runs the CurOpeMode setter twice with a
                        // changed value, and leaves the user in the mode they were in.
                        MainWindow.mainWindow.cadEnv.CurOpeMode = CadEnv.EOpeMode._None;
                        MainWindow.mainWindow.cadEnv.CurOpeMode = mode;
                    }
                }
            }
        }
    }
    
}
