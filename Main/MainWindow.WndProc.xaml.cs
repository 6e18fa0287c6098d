/*
 * Handles the custom window message myWndMsg, whose wParam carries a command code, and answers
 * each code by updating the loaded model, the drawing and the notifications, then returning a
 * reply value to the sender. A file path arrives with code 2 and is kept in the static strJDTFile,
 * which codes 11 (load) and 12 (save) read later, so code 2 must come before them. Code 1003
 * stores the sending window's handle in hwndMain, makes it this window's owner and starts the
 * heartbeat. Key presses go back out as shortcut messages through ToMainPostMsg. The file also
 * accepts dropped .jww background files, raises property-change notifications and places a figure
 * popup next to a given control.
 */
using CadOperate;
using GARROLIN;
using GARROLIN.YousoUI;
using Main;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Shapes;
using UI;
using Xceed.Wpf.Toolkit;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Button;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using static UI.WpfScreen;
using Brushes = System.Windows.Media.Brushes;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using Color = System.Windows.Media.Color;
using Common = GARROLIN.YousoUI.Common;
using ContextMenu = System.Windows.Controls.ContextMenu;
using DataGrid = System.Windows.Controls.DataGrid;
using DataGridCell = System.Windows.Controls.DataGridCell;
using Grid = System.Windows.Controls.Grid;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Label = System.Windows.Controls.Label;
using Line = System.Windows.Shapes.Line;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;
using Window = System.Windows.Window;
using Point = System.Windows.Point;
using Control = System.Windows.Controls.Control;

namespace Main
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged, ICadOperation
    {
        #region AppMsg Hook

        /// <summary>
        /// Static hook, so every branch reaches the window through the static mainWindow. The
        /// returned IntPtr is the reply the sender gets from SendMessage. Setting handled to true
        /// stops WPF from processing the message further; code 14 and unknown codes leave handled
        /// unchanged.
        /// </summary>
        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            //メッセージを捕捉したら、handledをtrueにする
            if (msg == myWndMsg)
            {
                // Code 1 is only logged and answered with zero; the title bar is not changed.
                if (wParam.ToInt32() == 1)      // titlebar 切り替え
                {
                    handled = true;
                    mainWindow!.LogReceveMsg("TitleBar  現在は無視", wParam, lParam, mainWindow.Title);
                    return IntPtr.Zero;
                }
                else if (wParam.ToInt32() == 2) // Name of JDT File
                {
                    // Text piped by the sender replaces the stored path. If it starts with a
                    // quote, the first and last characters are dropped, e.g. "\"a.jdt\"" (7 chars)
                    // becomes a.jdt via Substring(1, 5). A bare pair of quotes (length 2) is kept
                    // as is.
                    MainWindow.strJDTFile = GetPipeContent(true);
                    if (strJDTFile.Length > 2 && strJDTFile.First() == '"')
                    {
                        strJDTFile = strJDTFile.Substring(1, strJDTFile.Length - 2);
                    }
                    handled = true;
                    mainWindow!.LogReceveMsg("JDTFileName", wParam, lParam, strJDTFile);
                    return IntPtr.Zero;
                }
                else if (wParam.ToInt32() == 11) // Load
                {
                    // Loads whatever path code 2 last stored; the null-conditional call skips the
                    // load if mainWindow is unset.
                    MainWindow.mainWindow?.DoLoadJDT2(strJDTFile);

                    handled = true;
                    mainWindow!.LogReceveMsg("LoadJDT", wParam, lParam, strJDTFile);
                    return IntPtr.Zero;
                }
                else if (wParam.ToInt32() == 12) // Save
                {
                    // The path is copied once so the save, the replace or move, and the log entry
                    // all use the same value.
                    string strWork = MainWindow.strJDTFile;
                    try
                    {
                        // File.Move throws when the destination exists, so an existing file is
                        // replaced by the temp file only after the save has finished. The temp name keeps
                        // the path and swaps the extension, e.g. a.jdt becomes a.$$$.
                        string strTemp = System.IO.Path.ChangeExtension(strWork, "$$$");
                        mainWindow!.DoSaveJDT(strTemp);
                        if (File.Exists(strWork))
                        {
                            // With a null backup name, File.Replace overwrites the existing file
                            // with the temp file and keeps no backup copy.
                            File.Replace(strTemp, strWork, null);
                        }
                        else
                        {
                            File.Move(strTemp, strWork);
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure while saving, replacing or moving ends here; the log entry
                        // and the SaveJWW attempt below still run.
                        System.Windows.MessageBox.Show("ファイルにアクセスできません");
                    }

                    mainWindow!.LogReceveMsg("SaveJDT", wParam, lParam, strWork);

                    try
                    {
                        // Exceptions from SaveJWW are swallowed, so the message is still marked
                        // handled and answered with zero.
                        mainWindow?.SaveJWW();
                    }
                    catch (Exception)
                    {
                    }
   
                    handled = true;
                    return IntPtr.Zero;
                }
                else if (wParam.ToInt32() == 13) // 保存の要否 トランザクション未保存ならTrue、保存済ならFalse
                {
                    handled = true;
                    mainWindow!.LogReceveMsg("QueryModify", wParam, lParam, null);

                    // Reply 1 means the model has unsaved changes and 0 means it is saved; the
                    // sender reads it as the SendMessage result.
                    int retVal = mainWindow.cadYousoDB.IsModified == false ? 0 : 1;
                    mainWindow!.LogReturnMsg(retVal);
                    return (IntPtr)retVal;
                }
                else if (wParam.ToInt32() == 14) // 未保存状態をリセット
                {
                    mainWindow!.LogReceveMsg("ResetModify", wParam, lParam, null);
                    // After the flag is reset, the IsModified change is raised by name so bindings
                    // on it re-read the value.
                    mainWindow.cadYousoDB.ResetModified();

                    mainWindow!.OnPropertyChanged("IsModified");
                    return IntPtr.Zero;
                }

                else if (wParam.ToInt32() == 22)    // グリッド修正
                {
                    // Grid definitions are piped as text and applied to jdtData before the grid
                    // lists below are rebuilt, so the lists reflect the new grids.
                    var strGrids = GetPipeContent(false);

                    jdtData!.UpdateByMainグリッド(strGrids);
                    // Drawing stays suspended until ResumeDraw further down, so the grid swap and
                    // the full redraw are not shown half done.
                    mainWindow!.cadEnv.SuspendDraw();

                    // Each grid becomes a (position, name) pair. In 可変 dimension mode the position
                    // comes from posWorld, otherwise from posDisp, cast to float in both cases.
                    var listGridX = mainWindow!.cadYousoDB.GridX.Select(a =>
                        ((float)(mainWindow!.cadEnv.dimMode == CadOperate.EDimMode.可変 ? a.posWorld : a.posDisp), a.Name)
                            ).ToList<(float, string)>();
                    var listGridY = mainWindow!.cadYousoDB.GridY.Select(a =>
                        ((float)(mainWindow!.cadEnv.dimMode == CadOperate.EDimMode.可変 ? a.posWorld : a.posDisp), a.Name)
                            ).ToList<(float, string)>();

                    mainWindow!.contrl.SetAreadGrid(mainWindow, 0xFF404040u, listGridX, listGridY);
                    // Every drawn element is rebuilt because element positions can depend on the
                    // grids that were just replaced.
                    mainWindow!.cadYousoDB.RemakeAllDraw();

                    mainWindow!.cadEnv.ResumeDraw();
                    mainWindow!.cadYousoDB.OnPropertyChanged("GridModifid");
                    handled = true;
                    mainWindow!.LogReceveMsg("グリッド変更", wParam, lParam, strJDTFile);
                    return IntPtr.Zero;
                }
                else if (wParam.ToInt32() == 31)    // エラー 選択・フォーカス
                {
                    // Each entry holds an element type, a floor, grid id pairs and an error id,
                    // and is passed to DoFlocus.
                    var listFlocus = new List<(string type, int iFloor, IEnumerable<(int G1Id, int G2Id)> pairGrids, string errid)>();

                    // CR characters are removed and lines are split on LF. A line is skipped only
                    // when ';' is its first character; an empty line is kept, because IndexOf
                    // returns -1 there, and is then dropped by the check below.
                    var strText = MainWindow.GetPipeContent(false).Replace("\r", "");
                    var aryLines = strText.Split(new char[] { '\n' }).Where(a => a.IndexOf(";") != 0);
                    foreach (var strLine in aryLines)
                    {
                        var ary = strLine.Split(new char[] { '\t' });

                        string strType = ary.Count() > 0 ? ary[0] : "";
                        // A missing or unparsable floor column becomes floor 0.
                        int iFloor = int.TryParse(ary.Count() > 1 ? ary[1] : "0", out iFloor) ? iFloor : 0;
                        var pairGrids = DecodeGridPair(ary.Count() > 2 ? ary[2] : "");
                        var errid = ary.Count() > 3 ? ary[3] : "";

                        // Example: "HASHIRA\t2\t3/5\tE01" yields ("HASHIRA", 2, [(3,5)], "E01"). A
                        // line with no type, or without a nonzero grid pair, is left out.
                        if (!string.IsNullOrEmpty(strType) && pairGrids.Any())
                        {
                            listFlocus.Add((strType, iFloor, pairGrids, errid));
                        }
                    }
                    MainWindow.mainWindow?.DoFlocus(listFlocus);
                    handled = true;
                    mainWindow!.LogReceveMsg("エラー部材選択", wParam, lParam, strJDTFile);
                    return IntPtr.Zero;
                }
                else if (wParam.ToInt32() == 41)    // 継ぎ手 金物 更新
                {
                    var strGrids = GetPipeContent(false);

                    // The piped text goes straight to jdtData; the drawing and the modified flag
                    // are not touched here.
                    jdtData!.UpdateByMain継ぎ手金物(strGrids);
                    handled = true;
                    mainWindow!.LogReceveMsg("継ぎ手 金物 更新", wParam, lParam, strJDTFile);
                    return IntPtr.Zero;
                }

                else if (wParam.ToInt32() == 42)    // 柱 金物 選択
                {
                    var strGrids = GetPipeContent(false);

                    jdtData!.UpdateByMain柱金物(strGrids);
                    handled = true;
                    mainWindow!.LogReceveMsg("柱 金物 更新", wParam, lParam, strJDTFile);
                    return IntPtr.Zero;
                }
                else if (wParam.ToInt32() == 44)    // 許容応力度 材種 更新
                {
                    var strGrids = GetPipeContent(false);

                    // Applies the piped allowable-stress material data, then raises a change under
                    // that name so dependent views refresh.
                    jdtData!.UpdateByMain許容応力度材種(strGrids);

                    mainWindow!.OnPropertyChanged("許容応力度材種");

                    handled = true;
                    mainWindow!.LogReceveMsg("許容応力度 材種 更新", wParam, lParam, strJDTFile);
                    return IntPtr.Zero;
                }

                else if (wParam.ToInt32() == 51)    // 柱 チェック／非チェック
                {
                    // Each entry collects a toggled column and a message shown in place of an
                    // error id by DoFlocus.
                    var listFlocus = new List<(string type, int iFloor, IEnumerable<(int G1Id, int G2Id)> pairGrids, string errid)>();
        
                    var strText = MainWindow.GetPipeContent(false).Replace("\r", "");
                    var aryLines = strText.Split(new char[] { '\n' }).Where(a => a.IndexOf(";") != 0);
                    foreach (var strLine in aryLines)
                    {
                        var ary = strLine.Split(new char[] { '\t' });
                        // If the floor column is missing, "-1" is parsed and the line is skipped.
                        // If the column is present but not numeric, TryParse sets the value to 0,
                        // so floor 0 is then looked up.
                        int iFloor = -1;
                        int.TryParse(ary.Count() > 0 ? ary[0] : "-1", out iFloor);
                        var pairGrids = DecodeGridPair(ary.Count() > 1 ? ary[1] : "");

                        bool fBan = true;
                        int iBan = 1;
                        // A missing flag column counts as 1 (register). A value of 0, or text that
                        // does not parse (TryParse gives 0), unregisters.
                        int.TryParse(ary.Count() > 2 ? ary[2] : "1", out iBan);
                        fBan = iBan != 0;

                        if (iFloor != -1 && pairGrids.Any())
                        {
                            // With penthouse enabled, the floor just above the top floor maps to
                            // the floor number 999. Example: 階数 = 2 and input floor 3 give 999.
                            if (mainWindow!.cadYousoDB.EnablePH && iFloor == mainWindow.cadYousoDB.階数 + 1)
                            {
                                iFloor = 999;           // penthouse
                            }
                            var floorDef = Common.floorsDef.FirstOrDefault(a => a.No == iFloor);
                            if (floorDef != null)
                            {
                                // Only the first column on that floor whose grids match the pairs
                                // is changed. Lines with no matching floor definition or column
                                // are ignored without a message.
                                var item = mainWindow.cadYousoDB.EnumYouso(floorDef, typeof(CadYousoHASHIRA))
                                    .FirstOrDefault(a => a.IsMatchGrid(pairGrids)) as CadYousoHASHIRA;
                                if (item != null)
                                {
                                    item.item.計算結果を出力 = fBan;
                                    mainWindow.cadYousoDB.IsModified = true;
                                    listFlocus.Add(("HASHIRA", iFloor, pairGrids, fBan ? "算定を行う柱に登録しました" : "算定を行う柱から外しました"));
                                }
                            }
                        }
                    }

                    // Selection and mouse-over are cleared before DoFlocus, so afterwards only the
                    // toggled columns are in focus.
                    mainWindow!.cadEnv.SelectingItemsSet(null, 0);
                    mainWindow.cadEnv.SetMouseOverItem(null);
                    mainWindow.DoFlocus(listFlocus);

                    mainWindow!.OnPropertyChanged("計算後の柱");

                    handled = true;
                    mainWindow!.LogReceveMsg("計算後の柱 登録/解除", wParam, lParam, strJDTFile);
                    return IntPtr.Zero;
                }
                else if (wParam.ToInt32() == 52) // 梁 摸様替え
                {
                    var strText = MainWindow.GetPipeContent(false);
                    // The section text is applied to jdtData, and the model is then marked
                    // modified by hand so a later QueryModify (code 13) answers 1.
                    jdtData!.UpdateSectionByMainCHARI(strText);
                    mainWindow!.cadYousoDB.IsModified = true;

                    mainWindow!.OnPropertyChanged("計算後の梁");
                    handled = true;
                    mainWindow!.LogReceveMsg("計算後の梁", wParam, lParam, strJDTFile);
                    return IntPtr.Zero;
                }
                else if (wParam.ToInt32() == 53)    // 計算結果
                {
                    // Drawing is suspended and the selection cleared first, so no selected item
                    // refers to an element that the update below replaces.
                    mainWindow!.cadEnv.SuspendDraw();
                    mainWindow!.cadEnv.SelectItemClear();

                    var strText = MainWindow.GetPipeContent(false);
                    // The returned flag tells whether the results added beams; it only chooses the
                    // notification text at the end.
                    var hasAdd = mainWindow.cadYousoDB.UpdateByMain計算結果(strText);

                    mainWindow.cadYousoDB.RemakeAllDraw();

                    // Undo and redo history is dropped so undo cannot step back across the
                    // imported results. The undo command is then told to re-query CanExecute so
                    // its button state follows.
                    mainWindow.cadYousoDB.ClearUndoRedoLog();
                    mainWindow.CmdUndo.RaiseCanExecuteChanged();

                    mainWindow!.cadYousoDB.IsModified = true;
                    mainWindow.cadEnv.SelectingItemsSet(null, 0);
                    mainWindow.cadEnv.SetMouseOverItem(null);

                    mainWindow!.OnPropertyChanged("梁/柱 計算結果");

                    handled = true; mainWindow!.LogReceveMsg("梁/柱 計算結果", wParam, lParam, strJDTFile);
                    mainWindow.cadEnv.SelectingItemsSet(null, 0);
                    mainWindow.cadEnv.SetMouseOverItem(null);
                    // Drawing resumes only after input mode is reset, so a single redraw shows the
                    // final state.
                    mainWindow.eventServer!.DoModeInput(true);

                    mainWindow!.cadEnv.ResumeDraw();
                    // The text assigned to NotifyFromMain depends on the flag; with beams added
                    // the message gains a second clause.
                    if (hasAdd==false)
                    {
                        mainWindow!.NotifyFromMain = "算定結果が設定されました";
                    }
                    else
                    {
                        mainWindow!.NotifyFromMain = "算定結果が設定されました  梁が追加されました";
                    }
                    return IntPtr.Zero;
                }
                else if (wParam.ToInt32() == 1098)  // Terminate  Systemで発生（ SendMessage( CADSTER_FORMOSA, 1098, 0, 0 ) ;
                {
                    mainWindow!.LogReceveMsg("DoClose", wParam, lParam, null);
                    // The flag is set before Close() so it is already true while any closing
                    // handlers run.
                    mainWindow!.fForceCloseing = true;
                    mainWindow.Close();
                    handled = true;
                    return IntPtr.Zero;
                }
                else if (wParam.ToInt32() == 1003)  // RELEASE_KIZUKURI + BASE + IPC_KIZUKURI2CADSTER
                {
                    mainWindow!.LogReceveMsg("MainHWND", wParam, lParam, null);

                    // lParam carries the sender's window handle. It is kept in hwndMain and made
                    // this window's Win32 owner, so this window stays above it and is hidden when
                    // it is minimized.
                    hwndMain = lParam;

                    var ownerWindow = new System.Windows.Interop.WindowInteropHelper(mainWindow!);
                    ownerWindow.Owner = hwndMain;
                    handled = true;

                    // The heartbeat message is posted once here and the heartbeat timer is started
                    // only after the owner handle is known.
                    mainWindow!.ToMainPostMsg("Heartbeat", WParam(1004u), 0, null);      // HeartBeat ON

                    mainWindow!._timerHeartbeat!.Start();

                    return IntPtr.Zero;
                }
                else
                {
                    // Unknown codes are only logged; control falls through to the checks below
                    // and, if none match, returns zero.
                    mainWindow!.LogReceveMsg("その他", wParam, lParam, null);
                }
            }

            // WM_APP + 1 is answered with a fixed value and nothing else is done.
            if (msg == (WM_APP + 1))
            {
                handled = true;
                return new IntPtr(1620);
            }

            if (msg == WM_COPYDATA)
            {
                handled = true;
                COPYDATASTRUCT? cds = (COPYDATASTRUCT?)System.Runtime.InteropServices.Marshal.PtrToStructure(lParam, typeof(COPYDATASTRUCT));
                // cbData counts bytes and each UTF-16 character takes two, so cbData 20 gives a
                // 10-character string.
                var st = cds.Value.lpData.Substring(0, cds.Value.cbData/2);
                return new IntPtr(2439);
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Parses comma-separated "id1/id2" pairs. Missing or unparsable ids become 0, and any pair
        /// containing a 0 is dropped. Example: "3/5,7/,x/2,4/6" gives [(3,5),(4,6)]. An empty
        /// string splits into one empty item, so the result is an empty list.
        /// </summary>
        static private IEnumerable<(int G1Id, int G2Id)> DecodeGridPair(string strText)
        {
            var ret = new List<(int G1Id, int G2Id)>();

            foreach (var strGrids in strText.Split(new char[] { ',' }))
            {
                var ary = strGrids.Split(new char[] { '/' });
                int G1Id = 0, G2Id = 0;
                int.TryParse(ary.Count() > 0 ? ary[0] : "0", out G1Id);
                int.TryParse(ary.Count() > 1 ? ary[1] : "0", out G2Id);
                if (G1Id != 0 && G2Id != 0)
                {
                    ret.Add((G1Id, G2Id));
                }
            }
            return ret;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The event server sees every key press, repeats included, before the repeat check
            // below.
            eventServer!.OnKeyEvent(e, true);

            // リピート動作が発生した場合は無視
            if (e.IsRepeat)
            {
                return;
            }

            int lParam = 0;

            // When Alt is held, WPF reports Key.System and puts the real key in SystemKey, so that
            // key is used instead.
            var vkey = KeyInterop.VirtualKeyFromKey(e.Key != Key.System ? e.Key : e.SystemKey);

            // Function keys are encoded as 0x100 plus their index from 1, e.g. F5 gives 0x105 and
            // F24 gives 0x118.
            if (vkey >= (int)VirtualKeys.VK_F1 && vkey <= (int)VirtualKeys.VK_F24)
            {
                //ファンクションキー
                lParam = (1 << 8) | (0xff & (vkey - (int)VirtualKeys.VK_F1 + 1));
            }

            else
            {
                //文字キー A-Z,0-9 等
                char ch = (char)MapVirtualKey(vkey, (uint)2 /*MAPVK_VK_TO_CHAR */ );
                // Backspace, Tab, Enter, Escape and '@' are sent as the character code returned by
                // MapVirtualKey.
                if (ch == (char)VirtualKeys.VK_BACK || ch == (char)VirtualKeys.VK_TAB || ch == (char)VirtualKeys.VK_RETURN || ch == (char)VirtualKeys.VK_ESCAPE ||
                    ch == '@')
                {
                    lParam = ch;
                }
                // Letters and digits use the virtual key code itself, which overrides any value
                // set by the check above.
                if ((vkey>=(int)VirtualKeys.VK_A && vkey<=(int)VirtualKeys.VK_Z) ||
                    (vkey >= '0' && vkey <= '9'))
                {
                    lParam = vkey;
                }
            }

            // Keys that produced no code post nothing, so modifiers alone never send a message.
            if (lParam!=0)
            {
                //コントロールキー等が押されているか
                Func<Key, Key, bool> checkKey = (Key a, Key b) => Keyboard.GetKeyStates(a).HasFlag(KeyStates.Down) || Keyboard.GetKeyStates(b).HasFlag(KeyStates.Down);
                // Modifier bits sit above the key code: Shift 0x200, Ctrl 0x400, Alt 0x800.
                // Example: Ctrl+F5 gives 0x105 | 0x400 = 0x505.
                lParam |= checkKey(Key.LeftShift, Key.RightShift) ? 0x200 : 0;
                lParam |= checkKey(Key.LeftCtrl, Key.RightCtrl) ? 0x400 : 0;
                lParam |= checkKey(Key.LeftAlt, Key.RightAlt) ? 0x800 : 0;

                ToMainPostMsg("Shortcut", 16u, lParam, null);

            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // WPF raises PreviewKeyDown before this handler, so one press can post both message
            // code 16 from there and code 90 from here.
            eventServer!.OnKeyEvent(e, false);

            // リピート動作が発生した場合は無視
            if (e.IsRepeat)
            {
                return;
            }

            int lParam = 0;
            int kinouKey = 0;
            uint massge = 90u;

            //コントロールキー等が押されているか
            if (Keyboard.GetKeyStates(Key.LeftShift).HasFlag(KeyStates.Down) ||
                Keyboard.GetKeyStates(Key.RightShift).HasFlag(KeyStates.Down))
            {
                // Modifiers are bits 16 to 18 here (Shift, Ctrl, Alt), unlike the 0x200 to 0x800
                // bits used in PreviewKeyDown.
                lParam |= (1 << 16);
            }
            if (Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down) ||
                Keyboard.GetKeyStates(Key.RightCtrl).HasFlag(KeyStates.Down))
            {
                lParam |= (1 << 17);
            }
            if (Keyboard.GetKeyStates(Key.LeftAlt).HasFlag(KeyStates.Down) ||
                Keyboard.GetKeyStates(Key.RightAlt).HasFlag(KeyStates.Down))
            {
                lParam |= (1 << 18);
            }

            // Only Ctrl with no other modifier enables N, O, S and P. Key states are polled, so if
            // several keys are down the first one in this order wins.
            if ( lParam== (1 << 17))
            {
                if (Keyboard.GetKeyStates(Key.N).HasFlag(KeyStates.Down))
                {
                    kinouKey = (int)VirtualKeys.VK_N;
                }
                else if (Keyboard.GetKeyStates(Key.O).HasFlag(KeyStates.Down))
                {
                    kinouKey = (int)VirtualKeys.VK_O;
                }
                else if (Keyboard.GetKeyStates(Key.S).HasFlag(KeyStates.Down))
                {
                    kinouKey = (int)VirtualKeys.VK_S;
                }
                else if (Keyboard.GetKeyStates(Key.P).HasFlag(KeyStates.Down))
                {
                    kinouKey = (int)VirtualKeys.VK_P;
                }
            }
            // F4, F5, F11 and F12 count only with no modifier. Any other combination leaves
            // kinouKey at 0 and nothing is posted.
            if (lParam == 0)
            {
                if (Keyboard.GetKeyStates(Key.F4).HasFlag(KeyStates.Down))
                {
                    kinouKey = (int)VirtualKeys.VK_F4;
                }
                else if (Keyboard.GetKeyStates(Key.F5).HasFlag(KeyStates.Down))
                {
                    kinouKey = (int)VirtualKeys.VK_F5;
                }
                else if (Keyboard.GetKeyStates(Key.F11).HasFlag(KeyStates.Down))
                {
                    kinouKey = (int)VirtualKeys.VK_F11;
                }
                else if (Keyboard.GetKeyStates(Key.F12).HasFlag(KeyStates.Down))
                {
                    kinouKey = (int)VirtualKeys.VK_F12;
                }
            }
            if (kinouKey != 0)
            {
                // Example: Ctrl+S gives (1 << 17) | 0x53 = 0x20053.
                lParam |= kinouKey;
                ToMainPostMsg("Shortcut", WParam(massge), lParam, null);
            }
        }


        /// <summary>
        /// These ICadOperation callbacks are empty, so CAD view fit, view-change and mouse events
        /// cause no action in this window.
        /// </summary>
        public void OnReqFit(object sender, RoutedEventArgs e)
        {
        }

        public void OnViewParamChanged(object sender, CadDrawControl.ViewParamChangedEventArgs e)
        {
        }

        public void OnMouseLButton(object sender, ButtonEvent buttonEvent, CadDrawControl.CadMouseEventArgs e)
        {
        }

        public void OnMouseRButton(object sender, ButtonEvent buttonEvent, CadDrawControl.CadMouseEventArgs e)
        {
        }

        public void OnMouseMButton(object sender, ButtonEvent buttonEvent, CadDrawControl.CadMouseEventArgs e)
        {
        }

        public void OnMouseLRButton(object sender, ButtonEvent buttonEvent, CadDrawControl.CadMouseEventArgs e)
        {
        }

        public void OnMouseLButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadDrawControl.CadMouseEventArgs e)
        {
        }

        public void OnMouseRButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadDrawControl.CadMouseEventArgs e)
        {
        }

        public void OnMouseMButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadDrawControl.CadMouseEventArgs e)
        {
        }

        public void OnMouseLRButtonDrag(object sender, DragStat dragStat, (float x, float y) mousePosFirst, (float x, float y) mousePosLast, CadDrawControl.CadMouseEventArgs e)
        {
        }

        public void OnCadMouseLeave(object sender, CadDrawControl.CadMouseEventArgs e)
        {

        }

        public void OnCadMouseEnter(object sender, CadDrawControl.CadMouseEventArgs e)
        {
            
        }

        public void OnMouseButtonDown(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
        }

        public void OnMouseButtonUp(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
        }

        public void OnCadMouseMove(object sender, CadDrawControl.CadMouseEventArgs e)
        {
        }

        public void OnCadMouseWheel(object sender, CadDrawControl.CadMouseWheelEventArgs e)
        {
        }

        public void OnCadMouseLeftButtonDown(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
        }

        public void OnCadMouseLeftButtonUp(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
        }

        public void OnCadMouseRightButtonDown(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
        }

        public void OnCadMouseRightButtonUp(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
        }

        public void OnCadMouseMiddleButtonDown(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
        }

        public void OnCadMouseMiddleButtonUp(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
        }

        public void OnCadMouseLeftDoubleClick(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
        }

        public void OnCadMouseRightDoubleClick(object sender, CadDrawControl.CadMouseButtonEventArgs e)
        {
        }
        #endregion

        #region 背景図 ドロップ
        private void FileBackFigure_DragOver(object sender, DragEventArgs e)
        {
            // The effect stays None unless at least one dropped path has the exact extension
            // ".jww". The ordinal, case-sensitive comparison rejects ".JWW".
            e.Effects = DragDropEffects.None;
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                var files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                if (files.Where(a => string.Compare(System.IO.Path.GetExtension(a), ".jww") == 0).Any())
                {
                    e.Effects = DragDropEffects.All;
                }
            }
            // Marking the event handled keeps the effect chosen here from being overridden by
            // other handlers.
            e.Handled = true;
        }

        private void FileBackFigure_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                // Only the first .jww path that exists on disk is attached; any other dropped
                // files are ignored.
                var strFile = files.Where(a => string.Compare(System.IO.Path.GetExtension(a), ".jww") == 0)
                    .Where(a => File.Exists(a))
                    .FirstOrDefault();
                if (strFile != null)
                {
                    cadYousoDB.AttachiBackFigureFile(strFile);
                }
            }
        }
        #endregion

        #region 変更通知
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling member's name when no name is passed; WndProc
        /// passes explicit names instead.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        protected virtual bool SetProperty<T>(ref T field, T value,
            [CallerMemberName] string? propertyName = null)
        {
            // Equal values leave the field unchanged, raise no event and return false. The result
            // tells the caller whether a change happened.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion



        #region ICadOperation
        public IEnumerable<Control>? CadContextMenuOpening()
        {
            // Returns null on every call; no controls are offered for the CAD context menu.
            return null;
        }
        #endregion

        /// <summary>
        /// Works as a toggle. With no popup open and a non-empty image name and a control given, a
        /// popup opens; any other call closes an open popup and clears the field.
        /// </summary>
        public void Open図(string strPng, FrameworkElement w)
        {
            if (popup図==null && !string.IsNullOrEmpty(strPng) && w!=null)
            {
                popup図 = new UI.DlgPopup図();
                // Clearing the field when the popup closes by any means lets the next call open a
                // new one.
                popup図.Closed += (object? sender, EventArgs e) =>
                {
                    popup図 = null;
                };
                popup図.Popup図Png = strPng;
                popup図.Owner = this;
                var ctrl = w;

                // ウィンドウのスケーリング係数を得る
                var pos = UI.WpfScreen.ScaledPoint(this, ctrl.PointToScreen(new Point()));
                var propertyGridLeftTop = pos;
                var wid = ctrl.ActualWidth;
                var height = ctrl.ActualHeight;
                var picX = propertyGridLeftTop.X + wid;
                var picY = propertyGridLeftTop.Y;

                // Left is set in Loaded because the popup's ActualWidth is known only after it
                // loads.
                popup図.Loaded += (object sender, RoutedEventArgs e) =>
                {
                    var scale = UI.WpfScreen.Scale(this);
                    var screen = UI.WpfScreen.GetScreenFrom(this);
                    var right = screen.WorkingArea.Right / scale.sclX;

                    //スクリーンの右端であふれて表示される時に備えた補正
                    if (pos.X > right * 0.5)
                    {
                        picX = propertyGridLeftTop.X - ((UI.DlgPopup図)sender).ActualWidth;
                    }
                    popup図.Left = (double)picX;
                };


                popup図.Top = (double)picY;
                popup図.Show();
            }
            else
            {
                if (popup図 != null)
                {
                    popup図.Close();
                }
                popup図 = null;
            }
        }

        public void Close図()
        {
            // An empty image name forces the close branch of Open図, whether or not a popup is
            // open.
            Open図("", null);
        }
    }
}
