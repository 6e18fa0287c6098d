/*
 * Defines the main window's nested WPF command objects, which read a string parameter to choose an
 * action: undo and redo on cadYousoDB, 2D view fit, zoom and scroll on contrl, 3D fit, and
 * re-entering the last input mode. Each command reaches the window through its public pThis field,
 * and every member dereferences that field, so it must be assigned before the command is bound.
 * CommandUndo and CommandDoInput also implement INotifyPropertyChanged so that labels bound to
 * their titles refresh together with the enabled state. The file also holds static file paths,
 * Win32 message constants and a marshalling struct for WM_COPYDATA.
 */
using GARROLIN;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using UI;
using System.Linq;
using CommandLine;
using CommandLine.Text;
using xframe;

namespace Main
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged, CadOperate.ICadOperation
    {
        /// <summary>
        /// Relative paths like these resolve against the process's current directory, not the
        /// executable's folder.
        /// </summary>
        private static string strFileSettingLocalPC = @"..\kizLink\$SettingLocalPC.xml";
        private static string strFileSettingCurrentJdt = @"..\kizLink\$SettingCurrentJdt.xml";
        private static int iLayoutVersion = 3;


        public static int myWndMsg = 0;
        public static IntPtr myHwnd = IntPtr.Zero;
        public static IntPtr hwndMain = IntPtr.Zero;
        public static string strPipeFileName = @"g:\$pipe.txt";
        public static string strPipeContent = "";
        public static string strJDTFile = @"..\kizLink\kizLink.jdt";



        /// <summary>
        /// These constants hold the standard Win32 values for WM_USER, WM_APP, WM_COPYDATA and
        /// HWND_BROADCAST.
        /// </summary>
        readonly static int WM_USER = 0x400;
        readonly static int WM_APP = 0x8000;
        readonly static int WM_COPYDATA = 0x4a;
        readonly static int HWND_BROADCAST = 0xffff;

        #region Undo
        /// <summary>
        /// Undo and redo command: a parameter of "Undo" chooses undo, and any other string is
        /// checked against the redo log.
        /// </summary>
        public class CommandUndo : ICommand, INotifyPropertyChanged
        {
            public MainWindow pThis;

            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// Returns the comment of the newest undo entry, or "" when there is no database or the
            /// log is empty, so a bound label never sees null.
            /// </summary>
            public string UndoTitle
            {
                get
                {
                    if (pThis.cadYousoDB == null)
                        return "";

                    var undolog = pThis.cadYousoDB.GetUndoLog();
                    if (undolog == null || !undolog.Any())
                        return "";
					
                    return pThis.cadYousoDB.GetUndoComment(0);
                }
            }
			
            public string RedoTitle
            {
                get
                {
                    if (pThis.cadYousoDB == null)
                        return "";

                    var undolog = pThis.cadYousoDB.GetRedoLog();
                    if (undolog == null || !undolog.Any())
                        return "";

                    return pThis.cadYousoDB.GetRedoComment(0);
                }
            }

            /// <summary>
            /// Disables the command while no database is loaded; a parameter that is not a string
            /// throws on the cast.
            /// </summary>
            public bool CanExecute(object parameter)
            {
                if (pThis.cadYousoDB == null)
                    return false;

                var log = (string)parameter == "Undo" ? pThis.cadYousoDB.GetUndoLog() : pThis.cadYousoDB.GetRedoLog();
       
                return log != null && log.Any();
            }

            public void Execute(object parameter)
            {
                // Drawing is suspended for the whole sequence, so the model change and the
                // selection reset are redrawn once at ResumeDraw.
                pThis.cadEnv.SuspendDraw();

                if ((string) parameter == "Undo")
                {
					// Property notifications are muted during Undo and then replaced by a single
					// FireUpdateNotifyToMain, so listeners see one update rather than one per
					// changed item.
					pThis.cadYousoDB.SuspendPropertyChanged();
                    pThis.cadYousoDB.Undo();
					pThis.cadYousoDB.ResumePropertyChanged();

                    pThis.cadYousoDB.FireUpdateNotifyToMain();					
                }

                if ((string) parameter == "Redo")
                {
					pThis.cadYousoDB.SuspendPropertyChanged();
                    pThis.cadYousoDB.Redo();
					pThis.cadYousoDB.ResumePropertyChanged();

                    pThis.cadYousoDB.FireUpdateNotifyToMain();
                }

                // Any parameter reaches this point, so the selection, mouse-over item and input
                // mode are reset even if nothing was undone; items restored by undo could
                // otherwise remain referenced as selected.
                if (pThis.cadEnv.isSel選択)
                    pThis.cadEnv.SelectItemClear();

                pThis.cadEnv.SelectingItemsSet((DrawItemBase)null, 0);
                pThis.cadEnv.SetMouseOverItem(null);
                pThis.eventServer.DoModeInput(true);

                pThis.cadEnv.ResumeDraw();

                // Runs last, after the logs have changed, so CanExecute and both titles are
                // reevaluated against the new undo and redo state.
                RaiseCanExecuteChanged();
            }


            public void RaiseCanExecuteChanged()
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
                OnPropertyChanged("UndoTitle");
                OnPropertyChanged("RedoTitle");
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region View
        /// <summary>
        /// View navigation command that is always enabled; unknown parameters do nothing.
        /// </summary>
        public class CommandView : ICommand
        {
            public MainWindow pThis;

            public event EventHandler CanExecuteChanged;

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                if ((string)parameter == "Cursor")
                    pThis.cadEnv.IsVisibleCrossCursor = !pThis.cadEnv.IsVisibleCrossCursor;

                if ((string)parameter == "Fit")
                {
                    // With no drawing segment, Fit returns before touching the view.
                    if (pThis.cadYousoDB.drawSegment == null)
                        return;

                    // Starts from a fixed display mask, and clears the Dimension bits when
                    // dimension display is off so hidden dimension lines do not enlarge the fitted
                    // box.
                    UInt64 dispmask = 0x0700000FFFFFBFFFUL;

                    if (!pThis.cadEnv.isDisp寸法線)
                        dispmask &= ~CadYousoSegment.DispMask.Dimension;

                    var rc = ((CadDrawControl.IDrawObject)pThis.cadYousoDB.drawSegment).GetDrawnMinMax(dispmask);

                    // Item1 reports whether anything was drawn; Item2..Item5 are minX, minY, maxX,
                    // maxY.
                    if (rc.Item1)
                    {      
                        // Suspend and Resume bracket the fit and the recenter so both apply as one
                        // view change.
                        pThis.contrl.Suspend();

                        // After fitting, the world point at view (25, ActualHeight-25) is found,
                        // and the center is shifted by its distance from the box minimum, so the
                        // minimum corner lands on that view point. Example: box (0,0)-(100,50),
                        // with that point mapping to (-5,-3), gives offset (5,3) and center
                        // (55,28).
                        pThis.contrl.DoFit(rc.Item2, rc.Item3, rc.Item4, rc.Item5);
                        var offy = pThis.contrl.ViewToWorld(25f, (float)pThis.contrl.ActualHeight - 25f);

                        var offx0 = rc.Item2 - offy.Item1;
                        var offy0 = rc.Item3 - offy.Item2;
                        var xc = (rc.Item2 + rc.Item4) * 0.5;
                        var yc = (rc.Item3 + rc.Item5) * 0.5;

                        pThis.contrl.Center = ((float)(xc + offx0), (float)(yc + offy0));

                        pThis.contrl.Resume();
                    }
                    else
                    {
                        // With nothing drawn, a 10-unit-high area at the origin is fitted with the
                        // control's aspect ratio; for example, an 800x400 control gives 20x10.
                        var asp = pThis.contrl.ActualWidth / pThis.contrl.ActualHeight;
                        pThis.contrl.DoFit(0f, 0f, 10f * (float)asp, 10.0f);
                    }
                }
                if ((string)parameter == "ZoomIn")
                {
                    // Each step scales by 1.1, so one ZoomIn followed by one ZoomOut returns to
                    // the same scale apart from float rounding.
                    pThis.contrl.ScaleDotPerMilli *= 1.1f;
                }
                if ((string)parameter == "ZoomOut")
                {
                    pThis.contrl.ScaleDotPerMilli /= 1.1F;
                }
                if ((string)parameter == "Left" || (string)parameter == "Right"
                    || (string)parameter == "Up" || (string)parameter == "Down")
                {
                    var center = pThis.contrl.Center;
                    var x = center.Item1;
                    var y = center.Item2;

                    // The step is the window's own width or height, not the control's, times
                    // DirectionScrollInterVal, converted to world units. With a 1000-pixel-wide
                    // window and an interval of 0.1, Left moves the center by the world length of
                    // 100 pixels.
                    if ((string)parameter == "Left")
                        x -= (float)pThis.contrl.SizeViewToWorld(pThis.ActualWidth * pThis.cadEnv.DirectionScrollInterVal);

                    if ((string)parameter == "Right")
                        x += (float)pThis.contrl.SizeViewToWorld(pThis.ActualWidth * pThis.cadEnv.DirectionScrollInterVal);

                    // Up increases y, so world y grows upward on screen.
                    if ((string)parameter == "Up")
                        y += (float)pThis.contrl.SizeViewToWorld(pThis.ActualHeight * pThis.cadEnv.DirectionScrollInterVal);

                    if ((string)parameter == "Down")
                        y -= (float)pThis.contrl.SizeViewToWorld(pThis.ActualHeight * pThis.cadEnv.DirectionScrollInterVal);

                    pThis.contrl.Center = (x, y);
                }

                if ((string)parameter == "Fit3D")
                {
                    // The 3D control is fitted and then resumed with true.
                    pThis.cadDrawControl3D0.DoFit();
                    pThis.cadDrawControl3D0.Resume(true);
                }
            }

            public void RaiseCanExecuteChanged()
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion

        #region DoInput
        /// <summary>
        /// Re-enters the most recent input mode stored in lastOperate.
        /// </summary>
        public class CommandDoInput : ICommand, INotifyPropertyChanged
        {
            public MainWindow pThis;

            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// Maps lastOperate to a label for the ribbon; modes not listed, including _None,
            /// produce "" rather than null.
            /// </summary>
            public string Title
            {
                get
                {
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.壁)
                        return "入力：壁";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.屋根根太)
                        return "入力：屋根面";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.床根太)
                        return "入力：床面";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.床面外周)
                        return "入力：床面外周";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.壁量床外周)
                        return "入力：壁量床外周";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.寸法線)
                        return "入力：寸法線";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.束)
                        return "入力：束";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.柱)
                        return "入力：柱";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.梁)
                        return "入力：梁";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.線荷重)
                        return "入力：線荷重";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.耐力壁)
                        return "入力：耐力壁";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.BUZAIX布基礎)
                        return "入力：布基礎";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.BUZAIX偏芯布基礎)
                        return "入力：偏芯布基礎";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.BUZAIXべた基礎)
                        return "入力：べた基礎(スラブ)";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.BUZAIXべた基礎梁)
                        return "入力：べた基礎(梁)";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.BUZAIX地中梁長期)
                        return "入力：地中梁長期";
                    if (pThis.lastOperate == CadOperate.CadEnv.EOpeMode.BUZAIX地中梁短期)
                        return "入力：地中梁短期";

                    return "";
                }
            }

            public bool CanExecute(object parameter)
            {
                // Enabled only when a previous input mode exists and the editor is currently in
                // Select mode, so the command never switches directly from one input mode to
                // another.
                return pThis.lastOperate != CadOperate.CadEnv.EOpeMode._None
                    && pThis.cadEnv.CurOpeMode == CadOperate.CadEnv.EOpeMode.Select;
            }

            public void Execute(object parameter)
            {
                // Rechecks _None because Execute can be called without a prior CanExecute.
                if (pThis.lastOperate != CadOperate.CadEnv.EOpeMode._None)
                {
                    pThis.cadEnv.CurOpeMode = pThis.lastOperate;
                }
            }

            /// <summary>
            /// Raises both the enabled-state change and the Title change, so a caller updating
            /// lastOperate or CurOpeMode refreshes the button and its label together.
            /// </summary>
            public void OnCanExecuteChanged()
            {
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
                OnPropertyChanged("Title");
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion DoInput

        #region CD
        // 構造体 はマーシャリングが必要
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct COPYDATASTRUCT
        {
            /// <summary>
            /// For WM_COPYDATA, cbData is the byte count the receiver reads from lpData, and lpData
            /// is marshalled as a pointer to a UTF-16 string.
            /// </summary>
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpData;
        }
        #endregion
    }
}
