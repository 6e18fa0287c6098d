/*
 * Loads, saves and clears the drawing data and switches the CAD input mode for the main window.
 * DoLoadJDT2 polls on a dispatcher timer until the drawing control is ready, then runs DoLoadJDT,
 * which reads the JDT file into jdtData and attaches it to cadYousoDB. DoLoadJDT then rebuilds the
 * grid, floor tabs, view position, 3D floor list and per-element templates, and raises change
 * notifications so bindings re-read. CadEnv_SelectOperate runs on every mode change: it clears
 * temporary drawing and selection, then builds the operation object for the new mode and shows
 * that mode's newItemBase template in the property panel.
 */
using CadDrawControl;

using CadOperate;

using GARROLIN;
using GARROLIN.JDT;
using GARROLIN.YousoUI;

using Main.Setting;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Xceed.Wpf.AvalonDock.Layout.Serialization;
using static CadOperate.CadEnv;

namespace Main
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged, ICadOperation
	{
		#region 3Dチェック
		/// <summary>
		/// Reads true when floor number 999 is in DrawFloor3D. Setting toggles that membership:
		/// floor 999 is added when absent and removed when present.
		/// </summary>
		public bool IsCheck3D表示_PH
		{
			get => cadEnv.DrawFloor3D.Any(a => a.No == 999);
			set
			{
				if (cadEnv.DrawFloor3D.Any(a => a.No == 999) == false)
					cadEnv.DrawFloor3D.Add(FloorDef.ByNo(999));
				else
					cadEnv.DrawFloor3D.Remove(cadEnv.DrawFloor3D.FirstOrDefault(a => a.No == 999));
			}
		}

		/// <summary>
		/// These floor-count flags read false while no database is loaded.
		/// </summary>
		public bool is2階建以上 => cadYousoDB != null && cadYousoDB.is2階建以上;
		public bool is3階建以上 => cadYousoDB != null && cadYousoDB.is3階建以上;
		public bool is4階建以上 => cadYousoDB != null && cadYousoDB.is4階建以上;
		public bool isEnablePH => cadYousoDB != null && cadYousoDB.EnablePH;
		/// <summary>
		/// Unlike the flags above, this reads FloorDef 0 directly and does not depend on
		/// cadYousoDB.
		/// </summary>
		public bool isEnable1FLBTM => FloorDef.ByNo(0).isEnable;

		private void AvalondcokReload()
		{
			// The docking layout is replaced by the one held in strAvalondcokInitialLayout before
			// the wall-amount window command is run.
			AvalonDockLayoutFromString(strAvalondcokInitialLayout);

			uc階選択.Cmdwnd壁量表示.Execute(true);
		}
		#endregion

		#region CadOperationインターフェイスの実装
		public void CancelOperation()
		{
			// Forwards to the same eventServer that is passed to each operation object built in
			// CadEnv_SelectOperate.
			eventServer.CancelOperation();
		}

		public bool DoLoadJDT(string strJDTFileName)
		{
			// Drawing stays suspended until ResumeDraw near the end of this method, so the whole
			// rebuild below is drawn once. An exception from JDTFile.Read leaves it suspended and
			// propagates to the caller.
			cadEnv.SuspendDraw();

			NotYetJDT = false;
			// Resetting lastOperate means no input mode from a previous file carries over.
			lastOperate = EOpeMode._None;

			jdtData = JDTFile.Read(strJDTFileName);
			cadYousoDB.AttachiJDTFile(jdtData);
			cadYousoDB.ResetPositionReal(jdtData.GridX, jdtData.GridY, false, 0d);

			// Draw segments and 3D nodes are built from the newly attached data before the 3D view
			// is fitted to them.
			cadYousoDB.CreateDrawSegment();
			cadYousoDB.Create3DNode();
			cadEnv.drawControl3D.DoFit();

			// Tabs are made only for enabled floors from EnumFloor(true), in DispSeq order.
			lstFloorTabs = cadYousoDB.EnumFloor(true)
				.Where(a => a.floorID.isEnable)
				.OrderBy(a => a.floorID.DispSeq)
				.Select(a => new FloorTab(cadEnv, a.floorID))
				.ToList();

			// Grid lines become (position, name) pairs, with positions narrowed to float for the
			// drawing control.
			var ltmpGridX = cadYousoDB.GridX
				.Select(a => ((float)a.posWorld, a.Name))
				.ToList();

			var ltmpGridY = cadYousoDB.GridY
				.Select(a => ((float)a.posWorld, a.Name))
				.ToList();

			contrl.SetAreadGrid(this, 0xFF404040u, ltmpGridX, ltmpGridY);
			contrl.IsVisibleGrid = true;
			contrl.GridDisplayMode = EGridDisplayMode.POINT;

			// A path containing "Data" keeps the current dim mode and falls to the Fit branch
			// below. For example, a path under a "Data" folder is fitted, while any other path
			// takes the file's fixed/variable flag.
			if (strJDTFileName.IndexOf("Data") == -1)
				cadEnv.dimMode = cadYousoDB.IsJdtViewMode固定 ? EDimMode.固定 : EDimMode.可変;

			if (strJDTFileName.IndexOf("Data") == -1 && File.Exists(strFileSettingCurrentJdt))
			{
                // When ViewMode is -1, neither the saved view nor Fit is applied, so the view
                // stays where it was.
                if (settingCurrentJdt.ViewMode != -1)
                {
					initCenter = (settingCurrentJdt.ViewCenterX, settingCurrentJdt.ViewCenterY);
					initScale = (float?)settingCurrentJdt.ViewScale;
					initDimMode = settingCurrentJdt.ViewMode;
					// ViewMode 1 gives 固定, and any other value gives 可変. This overrides the mode
					// taken from the file just above.
					cadEnv.dimMode = initDimMode.Value == 1 ? EDimMode.固定 : EDimMode.可変;

					// Center and scale are set between Suspend and Resume so they are applied
					// together.
					contrl.Suspend();
					contrl.Center = initCenter.Value;
					contrl.ScaleDotPerMilli = initScale.Value;
					contrl.Resume();
				}
			}
			else
				mainWindow.CmdView.Execute("Fit");

			// Every element template is replaced with a fresh one bound to the loaded cadYousoDB.
			// CadEnv_SelectOperate reuses these and only creates one when it is null, so old
			// templates would otherwise survive a reload.
			CadYousoHARI.newItemBase = new CadYousoHARI(cadYousoDB, null);
			CadYousoHASHIRA.newItemBase = new CadYousoHASHIRA(cadYousoDB, null);
			CadYousoTSUKA.newItemBase = new CadYousoTSUKA(cadYousoDB, null);
			CadYousoTAIRYOKU_KABE.newItemBase = new CadYousoTAIRYOKU_KABE(cadYousoDB, null);
			CadYousoKABE.newItemBase = new CadYousoKABE(cadYousoDB, null);
			CadYousoSHARI.newItemBase = new CadYousoSHARI(cadYousoDB, null);
			CadYousoGAISYUU.newItemBase = new CadYousoGAISYUU(cadYousoDB, null);
			CadYousoTGAISYUU.newItemBase = new CadYousoTGAISYUU(cadYousoDB, null);
			CadYousoSUNPOSEN.newItemBase = new CadYousoSUNPOSEN(cadYousoDB, null);
			CadYousoNEDA_DIRECTION.newItemBase = new CadYousoNEDA_DIRECTION(cadYousoDB, null);
			CadYousoPNEDA.newItemBase = new CadYousoPNEDA(cadYousoDB, null);
			CadYousoBUZAIX布基礎.newItemBase = new CadYousoBUZAIX布基礎(cadYousoDB, null);
			CadYousoBUZAIX偏芯布基礎.newItemBase = new CadYousoBUZAIX偏芯布基礎(cadYousoDB, null);
			CadYousoBUZAIXべた基礎.newItemBase = new CadYousoBUZAIXべた基礎(cadYousoDB, null);
			CadYousoBUZAIXべた基礎梁.newItemBase = new CadYousoBUZAIXべた基礎梁(cadYousoDB, null);
			CadYousoBUZAIX地中梁短期.newItemBase = new CadYousoBUZAIX地中梁短期(cadYousoDB, null);
			CadYousoBUZAIX地中梁長期.newItemBase = new CadYousoBUZAIX地中梁長期(cadYousoDB, null);

			// Dropping the copied elements leaves nothing from the previous file to paste.
			// CmdPaste's enabled state is refreshed just below.
			if (operateSelect != null)
				operateSelect.CopyElements = null;
			// Rerunning the handler for these three properties rebuilds the floor-dependent,
			// display and selectable state for the new data.
			CadEnv_PropertyChanged(this, new PropertyChangedEventArgs("CurFloor"));
			CadEnv_PropertyChanged(this, new PropertyChangedEventArgs("isDisp"));
			CadEnv_PropertyChanged(this, new PropertyChangedEventArgs("isSelectable"));
			CmdPaste.OnCanExecuteChanged();
			CmdDelete.OnCanExecuteChanged();
			CmdDoInput.OnCanExecuteChanged();
			OnPropertyChanged("DimModeText");
			OnPropertyChanged("IsValidDataBase");

			// The same notifications are raised again after DrawFloor3D is rebuilt below, because
			// the 3D check getters read DrawFloor3D.
			OnPropertyChanged("IsCheck3D表示_0F");
			OnPropertyChanged("IsCheck3D表示_1F");
			OnPropertyChanged("IsCheck3D表示_2F");
			OnPropertyChanged("IsCheck3D表示_3F");
			OnPropertyChanged("IsCheck3D表示_11F");
			OnPropertyChanged("IsCheck3D表示_12F");
			OnPropertyChanged("IsCheck3D表示_13F");
			OnPropertyChanged("IsCheck3D表示_PH");
			OnPropertyChanged("is2階建以上");
			OnPropertyChanged("is3階建以上");
			OnPropertyChanged("is4階建以上");
			OnPropertyChanged("isEnable1FLBTM");
			OnPropertyChanged("isEnablePH");

			cadEnv.CurOpeMode = EOpeMode._None;
			cadEnv.isSel柱 = true;
			// Picks the third tab, or the first when there are fewer than three. With tabs
			// [A,B,C,D] this gives C; with [A,B], Skip(2) is empty and DefaultIfEmpty yields A. An
			// empty list throws from First.
			selFloorTab = lstFloorTabs.Skip(2).DefaultIfEmpty(lstFloorTabs.First()).First();
			ucPropertyView.SetItem(cadYousoDB, null);

			cadEnv.drawControl3D.Suspend();
			// The 3D floor list is refilled with every floor EnumFloor(false) yields, without the
			// isEnable filter used for the tabs.
			cadEnv.DrawFloor3D.Clear();
			foreach (var a in cadYousoDB.EnumFloor(false))
				cadEnv.DrawFloor3D.Add(a.floorID);
			cadEnv.drawControl3D.Resume(false);
			// Pairs with the SuspendDraw at the top of this method.
			cadEnv.ResumeDraw();

			OnPropertyChanged("IsCheck3D表示_0F");
			OnPropertyChanged("IsCheck3D表示_1F");
			OnPropertyChanged("IsCheck3D表示_2F");
			OnPropertyChanged("IsCheck3D表示_3F");
			OnPropertyChanged("IsCheck3D表示_11F");
			OnPropertyChanged("IsCheck3D表示_12F");
			OnPropertyChanged("IsCheck3D表示_13F");
			OnPropertyChanged("IsCheck3D表示_PH");
			OnPropertyChanged("is2階建以上");
			OnPropertyChanged("is3階建以上");
			OnPropertyChanged("is4階建以上");
			OnPropertyChanged("isEnable1FLBTM");
			OnPropertyChanged("isEnablePH");

			// Returns false on every path that completes.
			return false;
		}

		public bool DoLoadJDT2(string strJDTFileName)
		{
			// Returns true at once; the actual load happens later on a Tick. Each Tick stops the
			// timer first and restarts it only to retry, so the load runs exactly once.
			var tm1 = new DispatcherTimer { Interval = TimeSpan.FromSeconds(0.05) };
			tm1.Tick += (s, args) =>
			{
				((DispatcherTimer)s).Stop();
				// While the drawing control is missing or not ready, the timer is restarted and
				// the check repeats every 0.05 seconds.
				if (contrl == null || contrl.IsReady == false)
				{
					((DispatcherTimer)s).Start();
					return;
				}

				cadEnv.SuspendDraw();
				DoLoadJDT(strJDTFileName);
				// RestoreJWW runs only after DoLoadJDT has replaced the database.
				RestoreJWW();
				// The wall-amount panel is refreshed only when its window is shown, and its marks
				// are redrawn from the new results as Cmdwnd壁量表示 does.
				if (mainWindow.wnd壁量表示_.IsVisible)
				{
					mainWindow.ucWallamountCheck.UpdateData();
					cadYousoDB.DelEccentricity();
					cadYousoDB.DelCenterRigidity();
					// Without CalcStats, the eccentricity and rigidity marks stay deleted and are
					// not recreated.
					if (mainWindow.ucWallamountCheck.viewData.CalcStats)
						cadYousoDB.CreateWallCalcDraw(mainWindow.ucWallamountCheck.viewData);
				}
				cadEnv.ResumeDraw();
				contrl.DoDraw();
				// Clears the loading message set before the timer started.
				OperateInfo = "";
			};
			OperateInfo = "読み込み中...";
			tm1.Start();

			return true;
		}

		public bool DoSaveJDT(string strJDTFileName)
		{
			// Section data, grid indexes and the current fixed/variable view flag are brought up
			// to date on the database before jdtData is written.
			CadYousoBUZAIX.SetupJDTDanmenSection(cadYousoDB);
			cadYousoDB.ResetGridIndex();
			cadYousoDB.IsJdtViewMode固定 = cadEnv.dimMode == CadOperate.EDimMode.固定;
			jdtData.Write(strJDTFileName);
			// Returns false on every path that completes.
			return false;
		}

		public bool DoNewContent()
		{
            // Empty grid lists remove the grid of any previous drawing while keeping the grid
            // visible.
            contrl.SetAreadGrid(this, 0xFF404040u, new List<(float, string)>(), new List<(float, string)>());
            contrl.IsVisibleGrid = true;
            cadYousoDB.Clear();
			cadEnv.Clear();
			ucPropertyView.SetItem(cadYousoDB, null);
			// Bindings re-read IsValidDataBase after the database is cleared.
			OnPropertyChanged("IsValidDataBase");

			return true;
		}

		public bool DoLoadJWW(string strJWWFileName)
		{
			try
			{
				// Returns true only when the file exists and the reader yields an image with
				// IsDataReady. A missing file, an unready image or any exception gives false.
				if (File.Exists(strJWWFileName))
				{
					var image = Jww.Reader.ReadDeserialize(strJWWFileName);
					if (image != null && image.IsDataReady)
					{
						cadEnv.SuspendDraw();
						// The inner finally resumes drawing even when setting the background
						// throws. That exception then reaches the outer catch and the method
						// returns false.
						try
						{
							// When SetBackFigureJww returns null, no figure is created, but the
							// JWW display flag is still set and true is returned.
							var node = cadYousoDB.SetBackFigureJww(image.Lines);
							node?.CreateFigure(cadEnv.drawControl2D);
							uc階選択.IsCheck表示_JWW = true;
						}
						finally
						{
							cadEnv.ResumeDraw();
						}

						return true;
					}
				}
			}
			catch (Exception)
			{
			}

			return false;
		}
		#endregion

		#region KeyEventsHandler
		public void OnKeyEvent(object sender, KeyEvent keyEvent, System.Windows.Input.KeyEventArgs e)
		{
		}
		#endregion

		#region CadEnvイベントハンドラ
		/// <summary>コンテキストメニュー表示要求</summary>
		private void CadEnv_OpenPopupMenu(object sender, IEnumerable<Control> items)
		{
			// The items are kept in lstPopupMenuItems as the window ContextMenu's source, and the
			// menu is opened immediately.
			lstPopupMenuItems = items;
			
			var menu = ContextMenu;
			menu.ItemsSource = lstPopupMenuItems;
			menu.IsOpen = true;
		}

		/// <summary>入力モード切り替え</summary>
		private void CadEnv_SelectOperate(object sender, EOpeMode oldOperate, EOpeMode newOperate)
		{
			// Any mode change first clears the rubber band, temporary segments, tooltip, selection
			// and mouse-over item while drawing is suspended.
			contrl.RubberBandType = CadDrawControl.ERubberBandType.NONE;
			cadEnv.SuspendDraw();

			cadEnv.DrawTempSegment.RemoveAlllItem();
			contrl.IsVisibleTooltip = false;
			cadEnv.SelectingItemsSet(null, ESelect.Init);
			cadEnv.SetMouseOverItem(null);
			cadEnv.SelectItemClear();

			// Each input mode records lastOperate, creates its template if it is null, shows it in
			// the property panel, and then constructs its operation object. _None and modes not
			// listed here construct no operation.
			switch (newOperate)
			{
				case CadOperate.CadEnv.EOpeMode.Select:
					// The input modes narrow uiSelectMask to their own kind: rebuild it from the 選択可 flags.
					CadEnv_PropertyChanged(this, new PropertyChangedEventArgs("isSelectable"));
					// Select does not change lastOperate, so the last input mode is kept.
					var opesel = new CadOperate.CadOperateSelect(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.梁:
					lastOperate = newOperate;
					if (CadYousoHARI.newItemBase == null)
						CadYousoHARI.newItemBase = new CadYousoHARI(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoHARI.newItemBase);
					var ope1 = new CadOperate.CadOperateInput梁(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.柱:
					lastOperate = newOperate;
					if (CadYousoHASHIRA.newItemBase == null)
						CadYousoHASHIRA.newItemBase = new CadYousoHASHIRA(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoHASHIRA.newItemBase);
					var ope2 = new CadOperate.CadOperateInput柱(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.束:
					lastOperate = newOperate;
					if (CadYousoTSUKA.newItemBase == null)
						CadYousoTSUKA.newItemBase = new CadYousoTSUKA(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoTSUKA.newItemBase);
					var ope3 = new CadOperate.CadOperateInputTSUKA(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.耐力壁:
					lastOperate = newOperate;
					if (CadYousoTAIRYOKU_KABE.newItemBase == null)
						CadYousoTAIRYOKU_KABE.newItemBase = new CadYousoTAIRYOKU_KABE(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoTAIRYOKU_KABE.newItemBase);
					var opecv = new CadOperate.CadOperateInputTAIRYOKU_KABE(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.壁:
					lastOperate = newOperate;
					if (CadYousoKABE.newItemBase == null)
						CadYousoKABE.newItemBase = new CadYousoKABE(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoKABE.newItemBase);
					var ope4 = new CadOperate.CadOperateInputKABE(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.線荷重:
					lastOperate = newOperate;
					if (CadYousoSHARI.newItemBase == null)
						CadYousoSHARI.newItemBase = new CadYousoSHARI(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoSHARI.newItemBase);
					var ope5 = new CadOperate.CadOperateInputSHARI(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.床面外周:
					lastOperate = newOperate;
					if (CadYousoGAISYUU.newItemBase == null)
						CadYousoGAISYUU.newItemBase = new CadYousoGAISYUU(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoGAISYUU.newItemBase);
					var ope6 = new CadOperate.CadOperateInputGAISYUU(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.壁量床外周:
					lastOperate = newOperate;
					if (CadYousoTGAISYUU.newItemBase == null)
						CadYousoTGAISYUU.newItemBase = new CadYousoTGAISYUU(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoTGAISYUU.newItemBase);
					var ope7 = new CadOperate.CadOperateInputTGAISYUU(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.寸法線:
					lastOperate = newOperate;
					if (CadYousoSUNPOSEN.newItemBase == null)
						CadYousoSUNPOSEN.newItemBase = new CadYousoSUNPOSEN(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoSUNPOSEN.newItemBase);
					var ope8 = new CadOperate.CadOperateInputSUNPOSEN(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.床根太:
					lastOperate = newOperate;
					if (CadYousoNEDA_DIRECTION.newItemBase == null)
						CadYousoNEDA_DIRECTION.newItemBase = new CadYousoNEDA_DIRECTION(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoNEDA_DIRECTION.newItemBase);
					var ope11 = new CadOperate.CadOperateInputNEDA_DIRECTION(cadEnv, cadYousoDB, eventServer);
					break;

                case EOpeMode.屋根根太:
                    lastOperate = newOperate;
                    if (CadYousoPNEDA.newItemBase == null)
                        CadYousoPNEDA.newItemBase = new CadYousoPNEDA(cadYousoDB, null);
                    ucPropertyPanel.SetItem(CadYousoPNEDA.newItemBase);
                    var ope14 = new CadOperate.CadOperateInputPNEDA(cadEnv, cadYousoDB, eventServer);
                    break;

				case EOpeMode.BUZAIX布基礎:
					lastOperate = newOperate;
					if (CadYousoBUZAIX布基礎.newItemBase == null)
						CadYousoBUZAIX布基礎.newItemBase = new CadYousoBUZAIX布基礎(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoBUZAIX布基礎.newItemBase);
					var bf1 = new CadOperate.CadOperateInputBUZAIX布基礎(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.BUZAIX偏芯布基礎:
					lastOperate = newOperate;
					if (CadYousoBUZAIX偏芯布基礎.newItemBase == null)
						CadYousoBUZAIX偏芯布基礎.newItemBase = new CadYousoBUZAIX偏芯布基礎(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoBUZAIX偏芯布基礎.newItemBase);
					var bf1p = new CadOperate.CadOperateInputBUZAIX偏芯布基礎(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.BUZAIXべた基礎:
					lastOperate = newOperate;
					if (CadYousoBUZAIXべた基礎.newItemBase == null)
						CadYousoBUZAIXべた基礎.newItemBase = new CadYousoBUZAIXべた基礎(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoBUZAIXべた基礎.newItemBase);
					var bf2 = new CadOperate.CadOperateInputBUZAIXべた基礎(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.BUZAIXべた基礎梁:
					lastOperate = newOperate;
					if (CadYousoBUZAIXべた基礎梁.newItemBase == null)
						CadYousoBUZAIXべた基礎梁.newItemBase = new CadYousoBUZAIXべた基礎梁(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoBUZAIXべた基礎梁.newItemBase);
					var bf3 = new CadOperate.CadOperateInputBUZAIXべた基礎梁(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.BUZAIX地中梁短期:
					lastOperate = newOperate;
					if (CadYousoBUZAIX地中梁短期.newItemBase == null)
						CadYousoBUZAIX地中梁短期.newItemBase = new CadYousoBUZAIX地中梁短期(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoBUZAIX地中梁短期.newItemBase);
					var bf4 = new CadOperate.CadOperateInputBUZAIX地中梁短期(cadEnv, cadYousoDB, eventServer);
					break;

				case EOpeMode.BUZAIX地中梁長期:
					lastOperate = newOperate;
					if (CadYousoBUZAIX地中梁長期.newItemBase == null)
						CadYousoBUZAIX地中梁長期.newItemBase = new CadYousoBUZAIX地中梁長期(cadYousoDB, null);
					ucPropertyPanel.SetItem(CadYousoBUZAIX地中梁長期.newItemBase);
					var bf5 = new CadOperate.CadOperateInputBUZAIX地中梁長期(cadEnv, cadYousoDB, eventServer);
					break;
			}

			// The property panel writes back to its source only in _None mode. For Select or any
			// input mode it is turned off.
			if (newOperate != EOpeMode._None)
				ucPropertyPanel.IsValidUpdateSource = false;
			if (newOperate == EOpeMode._None)
				ucPropertyPanel.IsValidUpdateSource = true;
			cadEnv.LastAddYouso = null;

			// Temporary segments are cleared again after the new operation object has been
			// constructed, just before drawing resumes.
			cadEnv.DrawTempSegment.RemoveAlllItem();
			cadEnv.ResumeDraw();
			// An input mode goes through the floor rule of MainWindow.CadEnvChanged as on a floor change: a mode
			// whose element this floor does not allow gives way to one it does.
			if (newOperate != EOpeMode._None && newOperate != EOpeMode.Select)
			{
				CadEnv_PropertyChanged(this, new PropertyChangedEventArgs("CurFloor"));
				// lastOperate takes the mode in effect after the floor rule, which may differ from
				// the mode that was requested.
				lastOperate = cadEnv.CurOpeMode;
			}
			// CmdDoInput re-evaluates whether it can run under the new mode.
			CmdDoInput.OnCanExecuteChanged();
		}

		private void UcPropertyPanel_UpdateYouso(object sender, IEnumerable<IDrawItem> Items)
		{
			// Does nothing while no database is loaded.
			if (cadYousoDB != null)
			{
				cadEnv.SuspendDraw();
				cadEnv.LastAddYouso = null;

				// Each edited item redraws its own figure on contrl, and drawing resumes once
				// after all of them.
				foreach (var a in Items)
					a.CreateFigure(contrl);

				cadEnv.ResumeDraw();
			}
		}
        #endregion
	}
}
