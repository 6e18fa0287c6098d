using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using CadOperate;
using GARROLIN;
using GARROLIN.YousoUI;
using Xceed.Wpf.AvalonDock.Layout;
using Xceed.Wpf.AvalonDock.Layout.Serialization;

namespace Main
{
    /// <summary>
    /// MainWindow: 本体との通信、ログ、背景図の保持、ドッキング配置、コマンド
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged, ICadOperation
    {
        #region 本体との通信

        public enum eWParam : uint
        {
            // The heartbeat's code is not in the first commit; 1005 (after 1004, heartbeat on) is a guess.
            uCmdHeartbeat = 1005,
        }

        // How the host wants the wParam made from a code is not known; the code is sent as it is.
        public static uint WParam(uint uCmd)
        {
            return uCmd;
        }

        public void ToMainPostMsg(string strTitle, uint wParam)
        {
            ToMainPostMsg(strTitle, wParam, 0, null);
        }

        /// <summary>
        /// Posts the registered message to the host window (hwndMain, given with code 1003).
        /// </summary>
        public void ToMainPostMsg(string strTitle, uint wParam, int lParam, string strText)
        {
            LogSendMsg("Post", strTitle, wParam, lParam, strText);
            PostMessage(hwndMain, myWndMsg, wParam, lParam);
        }

        /// <summary>
        /// Sends the registered message to the host window and returns its answer.
        /// </summary>
        public int ToMainSendMsg(string strTitle, uint wParam, int lParam, string strText)
        {
            LogSendMsg("Send", strTitle, wParam, lParam, strText);
            int ret = SendMessage(hwndMain, myWndMsg, wParam, lParam);
            LogReturnMsg(ret);
            return ret;
        }

        /// <summary>
        /// The payload the host left in the pipe file ("" when there is none); fTrim for a single
        /// value such as a file name. The file's encoding is not known: Shift_JIS, as JDT files.
        /// </summary>
        public static string GetPipeContent(bool fTrim)
        {
            strPipeContent = File.Exists(strPipeFileName) ? File.ReadAllText(strPipeFileName, System.Text.Encoding.GetEncoding(932)) : "";
            return fTrim ? strPipeContent.Trim() : strPipeContent;
        }

        #endregion

        #region ログ

        void LogSendMsg(string strKind, string strTitle, uint wParam, int lParam, string strText)
        {
            LogMessage($"{DateTime.Now:HH:mm:ss} {strKind} {strTitle} wParam={wParam} lParam={lParam} {strText}\n");
        }

        public void LogReceveMsg(string strTitle, IntPtr wParam, IntPtr lParam, string strText)
        {
            LogMessage($"{DateTime.Now:HH:mm:ss} Receive {strTitle} wParam={wParam} lParam={lParam} {strText}\n");
        }

        public void LogReturnMsg(int retVal)
        {
            LogMessage($"{DateTime.Now:HH:mm:ss}   return {retVal}\n");
        }

        /// <summary>
        /// Appends to the log window when it is open; otherwise the message is dropped.
        /// </summary>
        public void LogMessage(string strMessage)
        {
            wndLog?.AddMessage(strMessage);
        }

        #endregion

        #region 背景図（JWW）の保持

        /// <summary>
        /// The background lines are kept beside the JDT file, e.g. kizLink.jdt → kizLink.$jw.
        /// </summary>
        static string JwwKeepFileName => Path.ChangeExtension(strJDTFile, "$jw");

        /// <summary>
        /// Keeps the current background drawing with the project; with no background the kept
        /// file is removed so it does not come back on the next load.
        /// </summary>
        public void SaveJWW()
        {
            var lines = cadYousoDB?.GetBackFigureJww();
            var strFile = JwwKeepFileName;
            if (lines != null && lines.Any())
            {
                Jww.Writer.SerializeDataWrite(strFile, lines.Select(a => (a.Item1, a.Item2, a.Item3, a.Item4)));
                settingCurrentJdt.Jww = strFile;
            }
            else
            {
                if (File.Exists(strFile))
                    File.Delete(strFile);
                settingCurrentJdt.Jww = null;
            }
            settingCurrentJdt.Save();
        }

        /// <summary>
        /// Shows the background drawing the last SaveJWW kept (settingCurrentJdt.Jww), if any.
        /// </summary>
        public void RestoreJWW()
        {
            DoLoadJWW(settingCurrentJdt.Jww);
        }

        #endregion

        #region ドッキング配置

        /// <summary>
        /// The layout as text, headed by the layout version.
        /// </summary>
        public string AvalonDockLayoutToString()
        {
            using (var sw = new StringWriter())
            {
                new XmlLayoutSerializer(dockingManager).Serialize(sw);
                return $"{iLayoutVersion}\n{sw}";
            }
        }

        /// <summary>
        /// Applies a layout made by AvalonDockLayoutToString. Text of another layout version, empty
        /// or broken text leaves the layout as it is.
        /// </summary>
        public void AvalonDockLayoutFromString(string strLayout)
        {
            if (string.IsNullOrEmpty(strLayout))
                return;
            int iSep = strLayout.IndexOf('\n');
            if (iSep < 0 || strLayout.Substring(0, iSep) != iLayoutVersion.ToString())
                return;
            try
            {
                using (var sr = new StringReader(strLayout.Substring(iSep + 1)))
                {
                    new XmlLayoutSerializer(dockingManager).Deserialize(sr);
                }
                Avalonload = true;
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region キー

        /// <summary>
        /// Win32 virtual-key codes.
        /// </summary>
        public enum VirtualKeys
        {
            VK_BACK = 0x08,
            VK_TAB = 0x09,
            VK_RETURN = 0x0D,
            VK_ESCAPE = 0x1B,
            VK_A = 0x41,
            VK_N = 0x4E,
            VK_O = 0x4F,
            VK_P = 0x50,
            VK_S = 0x53,
            VK_Z = 0x5A,
            VK_F1 = 0x70,
            VK_F4 = 0x73,
            VK_F5 = 0x74,
            VK_F11 = 0x7A,
            VK_F12 = 0x7B,
            VK_F24 = 0x87,
        }

        #endregion

        #region コマンド

        /// <summary>
        /// 仕様コピー入力
        /// </summary>
        public UI.CommandBase CmdPaste
        {
            get
            {
                return CmdPaste_ ?? (CmdPaste_ = new UI.CommandBase(
                    parameter => operateSelect != null && operateSelect.CmdPaste.CanExecute(parameter),
                    parameter => operateSelect.CmdPaste.Execute(parameter)));
            }
        }

        /// <summary>
        /// Deletes every element of the current floor that lies wholly inside the temporary
        /// rectangle and whose kind is checked in DlgSelYousoType.
        /// </summary>
        public UI.CommandBase CmdDeleteAllByTempRect
        {
            get
            {
                return CmdDeleteAllByTempRect_ ?? (CmdDeleteAllByTempRect_ = new UI.CommandBase(
                    parameter => cadEnv != null && cadEnv.IsVisibleTempRect,
                    parameter =>
                    {
                        // The box selection of the input modes (外包), over every kind of the current floor.
                        var mask = (cadEnv.uiSelectMask & ~0xFFFFFFFFFul) | (ulong)GARROLIN.YousoUI.Common.GetBitFloor(cadEnv.CurFloor) | (ulong)EBitYouso._MASK;
                        var items = contrl.SelectByBox(mask, cadEnv.DisplayMask, cadEnv.TempRectPos1, cadEnv.TempRectPos2)
                            .Select(a => a.UserObject).OfType<DrawItemBase>().Distinct().ToList();
                        if (items.Any() == false)
                        {
                            cadEnv.ErrorInfo = "該当部材はありません";
                            return;
                        }
                        // The kinds found in the rectangle are offered; the checked ones are deleted.
                        var dlg = new UI.DlgSelYousoType(cadEnv.CurFloor.is基礎) { Owner = this };
                        dlg.YousoTypes = items.Select(a => a.GetType()).Distinct().ToList();
                        if (dlg.ShowDialog() != true)
                            return;
                        var types = dlg.SelectedYousoTypes.ToList();
                        items = items.Where(a => types.Contains(a.GetType())).ToList();
                        if (items.Any() == false)
                            return;
                        cadEnv.SelectItems(items, 0);
                        operateSelect.CmdDelete.Execute(null);
                    }));
            }
        }

        /// <summary>
        /// 設定ダイアログ
        /// </summary>
        public UI.CommandBase CmdSetup
        {
            get
            {
                return CmdSetup_ ?? (CmdSetup_ = new UI.CommandBase(
                    parameter => true,  // nothing re-queries it; cadYousoDB exists once the window is shown
                    parameter =>
                    {
                        var dlg = new UI.DlgConfig(cadEnv, cadYousoDB) { Owner = this };
                        if (dlg.ShowDialog() == true)
                        {
                            // The dialog stored the sizes in the settings; pushing them through the
                            // properties refreshes both rulers.
                            GridNameDispSize = Properties.Settings.Default.GridNameDispSize;
                            GridNameSize = Properties.Settings.Default.GridNameSize;
                            MouseScrollInterVal = Properties.Settings.Default.MouseScrollInterVal;
                            Properties.Settings.Default.Save();
                        }
                    }));
            }
        }

        /// <summary>
        /// Shows or hides a tool window named by the parameter ("wnd階選択", …); "Log" opens the
        /// log window.
        /// </summary>
        public UI.CommandBase CmdToolWindows
        {
            get
            {
                return CmdToolWindows_ ?? (CmdToolWindows_ = new UI.CommandBase(
                    parameter => true,
                    parameter =>
                    {
                        if ((string)parameter == "Log")
                        {
                            if (wndLog == null)
                            {
                                wndLog = new WndLog { Owner = this };
                                wndLog.Closed += (s, e) => wndLog = null;
                            }
                            wndLog.Show();
                            wndLog.Activate();
                            return;
                        }
                        var anchorable = new LayoutAnchorable[] { wnd階選択_, wnd要素選択_, wnd属性選択_, wnd属性表示_, wnd2D_, wnd3D_ }
                            .FirstOrDefault(a => a != null && a.ContentId == (string)parameter);
                        if (anchorable != null)
                        {
                            anchorable.IsVisible = !anchorable.IsVisible;
                            if (anchorable.IsVisible)
                                anchorable.IsSelected = true;
                        }
                    }));
            }
        }

        /// <summary>
        /// Standalone file menu: "Open" loads a JDT file, "Save" writes the current one.
        /// </summary>
        public UI.CommandBase CmdFile
        {
            get
            {
                return CmdFile_ ?? (CmdFile_ = new UI.CommandBase(
                    parameter => true,  // nothing re-queries it; cadYousoDB exists once the window is shown
                    parameter =>
                    {
                        if ((string)parameter == "Open")
                        {
                            var dlg = new Microsoft.Win32.OpenFileDialog { Filter = "JDT|*.jdt|*.*|*.*" };
                            if (dlg.ShowDialog(this) == true)
                            {
                                strJDTFile = dlg.FileName;
                                DoLoadJDT2(strJDTFile);
                            }
                        }
                        if ((string)parameter == "Save")
                        {
                            var dlg = new Microsoft.Win32.SaveFileDialog { Filter = "JDT|*.jdt", FileName = Path.GetFileName(strJDTFile) };
                            if (dlg.ShowDialog(this) == true)
                            {
                                strJDTFile = dlg.FileName;
                                DoSaveJDT(strJDTFile);
                                cadYousoDB.ResetModified();
                                SaveJWW();
                            }
                        }
                    }));
            }
        }

        /// <summary>
        /// Puts the docking layout back to the one built from MainWindow.xaml.
        /// </summary>
        public UI.CommandBase CmdSaveDefaultLayout
        {
            get
            {
                return CmdSaveDefaultLayout_ ?? (CmdSaveDefaultLayout_ = new UI.CommandBase(
                    parameter => true,
                    parameter => AvalondcokReload()));
            }
        }

        #endregion
    }
}
