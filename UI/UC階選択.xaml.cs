/*
 * Backs a WPF user control where the user picks the current floor, chooses which floors and which
 * imported JWW drawing are drawn in the background, controls dimension-line and column N-value
 * display, and runs wall-amount outputs and beam checks. The control is its own DataContext. Its
 * properties read and write state on a CadEnv and a CadYousoDB that Attatch installs, and it
 * relays their PropertyChanged events under its own property names so bindings refresh. Each
 * command is built on its first read and cached in a private backing field. Two commands scan the
 * CadYousoHARI elements of the current floor, select the ones they flag, switch to their floor and
 * report a count in a message box.
 */
using CadOperate;
using CG;
using jalronix;
using Jww;
using GARROLIN;
using GARROLIN.CadYouso.ValidCheck;
using ValidCheck = GARROLIN.CadYouso.ValidCheck;
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using UI;
using static CadOperate.CadEnv;
using static GARROLIN.CadYouso.ValidCheck.Common;
using static GARROLIN.JDT.JDTFile;
using static Main.MainWindow;

namespace UI
{
    /// <summary>
    /// UC階選択.xaml の相互作用ロジック
    /// </summary>
    public partial class UC階選択 : UserControl, INotifyPropertyChanged
    {
        // Common here is GARROLIN.YousoUI.Common; namespace UI's own Common class would hide (and
        // conflict with, CS0576) a using alias of that name.
        private class Common : GARROLIN.YousoUI.Common { }

        /// <summary>
        /// Only Attatch assigns this, and only CmdJWWMove暫定 reads it, passing it to
        /// CadOperatePositionJWW. It stays null until Attatch runs.
        /// </summary>
        public CadEventServer eventSvr;
        /// <summary>
        /// Until Attatch replaces them, every getter below reads this default instance. No handler
        /// is ever added to it, so the unsubscribe in Attatch does nothing the first time.
        /// </summary>
        public CadEnv cadEnv = new CadEnv();
        /// <summary>
        /// This instance is built with a null argument and only stands until Attatch installs the
        /// database the control should reflect.
        /// </summary>
        public CadYousoDB cadYousoDB = new CadYousoDB(null);

        public UC階選択()
        {
            // DataContext is set before InitializeComponent so that the bindings created while the
            // XAML loads resolve against this control's own properties.
            this.DataContext = this;
            InitializeComponent();
        }

        private bool isVisible寸法線_ = true;

        /// <summary>
        /// Swaps the environment and database this control mirrors. Handlers are removed from the
        /// previous instances before they are added to the new ones. Calling it again, even with
        /// the same objects, therefore leaves exactly one subscription per object. Delegate removal
        /// matches on target and method, so a freshly built delegate removes the one added earlier.
        /// The null checks only skip subscribing; the property getters still need both objects to
        /// be non-null.
        /// </summary>
        public void Attatch(CadEnv cadEnv, CadYousoDB cadYousoDB, CadEventServer eventSvr)
        {
            // Removing a handler that was never added is a no-op. This covers the first call, when
            // the fields still hold the constructor's default instances.
            if (this.cadEnv != null) { this.cadEnv.PropertyChanged -= new PropertyChangedEventHandler(CadEnv_PropertyChanged); }
            if (this.cadYousoDB != null) { this.cadYousoDB.PropertyChanged -= new PropertyChangedEventHandler(CadYousoDB_PropertyChanged); }
            this.cadEnv = cadEnv;
            this.cadYousoDB = cadYousoDB;
            this.eventSvr = eventSvr;
            // Subscribing only after both fields are assigned means a handler fired by either
            // object already sees the new pair.
            if (this.cadYousoDB != null) { this.cadYousoDB.PropertyChanged += new PropertyChangedEventHandler(CadYousoDB_PropertyChanged); }
            if (this.cadEnv != null) { this.cadEnv.PropertyChanged += new PropertyChangedEventHandler(CadEnv_PropertyChanged); }
        }

        /// <summary>
        /// Relays database notifications. "CadYousoDB" is treated as a whole-model change, so every
        /// storey-count flag, floor enable flag and floor label read from the database is
        /// re-announced. "BackFigureJww" only affects whether the JWW move command may run. Any
        /// other property name is ignored.
        /// </summary>
        private void CadYousoDB_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CadYousoDB")
            {
                OnPropertyChanged(nameof(is1階建));
                OnPropertyChanged(nameof(is2階建));
                OnPropertyChanged(nameof(is3階建));
                OnPropertyChanged(nameof(is4階建));
                OnPropertyChanged(nameof(is1階建以上));
                OnPropertyChanged(nameof(is2階建以上));
                OnPropertyChanged(nameof(is3階建以上));
                OnPropertyChanged(nameof(is4階建以上));
                OnPropertyChanged(nameof(isEnablePH));
                OnPropertyChanged(nameof(isEnable1FLBTM));
                OnPropertyChanged(nameof(isEnable1FLRoof));
                OnPropertyChanged(nameof(Text9F));
                OnPropertyChanged(nameof(Text0F));
                OnPropertyChanged(nameof(Text1F));
                OnPropertyChanged(nameof(Text2F));
                OnPropertyChanged(nameof(Text3F));
                OnPropertyChanged(nameof(Text11F));
                OnPropertyChanged(nameof(Text12F));
                OnPropertyChanged(nameof(Text13F));
            }
            // Raising can-execute on the cached move command makes bound buttons re-query its
            // predicate, which depends on the background figure list.
            if (e.PropertyName == "BackFigureJww") { CmdJWWMove暫定.OnCanExecuteChanged(); }
        }

        /// <summary>
        /// Maps CadEnv property names onto this control's dependent properties. Names that are not
        /// listed are ignored. The type test means only notifications whose sender is a CadEnv are
        /// relayed.
        /// </summary>
        private void CadEnv_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is not null && sender is CadEnv)
            {
                // One floor change can flip any of the radio-style floor selectors, so each of
                // them is re-announced by name.
                if (e.PropertyName == "CurFloor")
                {
                    OnPropertyChanged(nameof(selFloor9));
                    OnPropertyChanged(nameof(selFloor0));
                    OnPropertyChanged(nameof(selFloor1));
                    OnPropertyChanged(nameof(selFloor2));
                    OnPropertyChanged(nameof(selFloor3));
                    OnPropertyChanged("selFloor4");
                    OnPropertyChanged(nameof(selFloor11));
                    OnPropertyChanged(nameof(selFloor12));
                    OnPropertyChanged(nameof(selFloor13));
                    OnPropertyChanged("selFloor14");
                    OnPropertyChanged(nameof(selFloorPH));
                }
                // Every background checkbox state is derived from the BackDrawFloor1 collection,
                // so all of them are re-read. The JWW display state is refreshed together with
                // them.
                if (e.PropertyName == "BackDrawFloor1")
                {
                    OnPropertyChanged(nameof(IsCheck背景表示1_9F));
                    OnPropertyChanged(nameof(IsCheck背景表示1_0F));
                    OnPropertyChanged(nameof(IsCheck背景表示1_1F));
                    OnPropertyChanged(nameof(IsCheck背景表示1_2F));
                    OnPropertyChanged(nameof(IsCheck背景表示1_3F));
                    OnPropertyChanged(nameof(IsCheck背景表示1_11F));
                    OnPropertyChanged(nameof(IsCheck背景表示1_12F));
                    OnPropertyChanged(nameof(IsCheck背景表示1_13F));
                    OnPropertyChanged(nameof(IsCheck背景表示1_PH));
                    OnPropertyChanged(nameof(IsCheck表示_JWW));
                }
                if (e.PropertyName == "isDispJWW") { OnPropertyChanged(nameof(IsCheck表示_JWW)); }
                // These two names are the same on CadEnv and on this control, so the incoming name
                // is forwarded as it is. Renaming either property on only one side would stop the
                // relay.
                if (e.PropertyName == nameof(isDisp柱N値) || e.PropertyName == nameof(isEnable柱N値)) { OnPropertyChanged(e.PropertyName); }
                // isEnableDisp寸法線 is derived from isSel寸法線, so both are refreshed when the
                // operation mode changes.
                if (e.PropertyName == "CurOpeMode") { OnPropertyChanged(nameof(isSel寸法線)); OnPropertyChanged(nameof(isEnableDisp寸法線)); }
                if (e.PropertyName == "isDisp寸法線") { OnPropertyChanged(nameof(isDisp寸法線)); }
            }
        }

        /// <summary>
        /// Radio-style floor selector. The getter is true when CurFloor has No 9. Setting true
        /// makes the floorsDef entry with that No current. Setting false does nothing, so when the
        /// user unchecks one selector, CurFloor keeps whatever the newly checked selector assigned.
        /// The selectors that follow repeat this pattern with other numbers.
        /// </summary>
        public bool selFloor9
        {
            get
            {
                return cadEnv.CurFloor.No == 9;
            }
            set
            {
                if (value) { cadEnv.CurFloor = Common.floorsDef.FirstOrDefault(a => a.No == 9); }
            }
        }
        public bool selFloor0
        {
            get
            {
                return cadEnv.CurFloor.No == 0;
            }
            set
            {
                if (value) { cadEnv.CurFloor = Common.floorsDef.FirstOrDefault(a => a.No == 0); }
            }
        }
        public bool selFloor1
        {
            get
            {
                return cadEnv.CurFloor.No == 1;
            }
            set
            {
                if (value) { cadEnv.CurFloor = Common.floorsDef.FirstOrDefault(a => a.No == 1); }
            }
        }
        public bool selFloor2
        {
            get
            {
                // Also false when 2 exceeds 階数. With 階数 = 1 this selector shows unchecked even
                // while CurFloor.No is 2. With 階数 = 2 it shows checked.
                return cadEnv.CurFloor.No == 2 && !(cadEnv.CurFloor.No > cadYousoDB.階数);
            }
            set
            {
                if (value) { cadEnv.CurFloor = Common.floorsDef.FirstOrDefault(a => a.No == 2); }
            }
        }
        public bool selFloor3
        {
            get
            {
                // Same extra bound as the 2nd floor. With 階数 = 2 and CurFloor.No = 3 the getter
                // gives false; with 階数 = 3 it gives true.
                return cadEnv.CurFloor.No == 3 && !(cadEnv.CurFloor.No > cadYousoDB.階数);
            }
            set
            {
                if (value) { cadEnv.CurFloor = Common.floorsDef.FirstOrDefault(a => a.No == 3); }
            }
        }
        public bool selFloor11
        {
            get
            {
                return cadEnv.CurFloor.No == 11;
            }
            set
            {
                if (value) { cadEnv.CurFloor = Common.floorsDef.FirstOrDefault(a => a.No == 11); }
            }
        }
        public bool selFloor12
        {
            get
            {
                return cadEnv.CurFloor.No == 12;
            }
            set
            {
                if (value) { cadEnv.CurFloor = Common.floorsDef.FirstOrDefault(a => a.No == 12); }
            }
        }
        public bool selFloor13
        {
            get
            {
                return cadEnv.CurFloor.No == 13;
            }
            set
            {
                if (value) { cadEnv.CurFloor = Common.floorsDef.FirstOrDefault(a => a.No == 13); }
            }
        }
        public bool selFloorPH
        {
            get
            {
                // The penthouse floor is identified by No 999, the same number the background
                // checkbox for it uses.
                return cadEnv.CurFloor.No == 999;
            }
            set
            {
                if (value) { cadEnv.CurFloor = Common.floorsDef.FirstOrDefault(a => a.No == 999); }
            }
        }

        /// <summary>
        /// Background checkbox for floor No 9. The getter tests whether BackDrawFloor1 holds a
        /// floor with that No. The setter never reads value: each assignment toggles membership. It
        /// adds FloorDef.ByNo(9) when no such floor is present and removes the first match when one
        /// is. A two-way binding that writes once per click therefore keeps the collection in step
        /// with the checkbox.
        /// </summary>
        public bool IsCheck背景表示1_9F
        {
            get
            {
                return cadEnv.BackDrawFloor1.Any(a => a.No == 9);
            }
            set
            {
                // Removal uses the element found by No, so an entry that is a different instance
                // from ByNo(9) is still removed. Every other background checkbox below follows the
                // same toggle rule.
                if (!cadEnv.BackDrawFloor1.Any(a => a.No == 9)) { cadEnv.BackDrawFloor1.Add(FloorDef.ByNo(9)); }
                else { cadEnv.BackDrawFloor1.Remove(cadEnv.BackDrawFloor1.FirstOrDefault(a => a.No == 9)); }
            }
        }
        public bool IsCheck背景表示1_0F
        {
            get
            {
                return cadEnv.BackDrawFloor1.Any(a => a.No == 0);
            }
            set
            {
                if (!cadEnv.BackDrawFloor1.Any(a => a.No == 0)) { cadEnv.BackDrawFloor1.Add(FloorDef.ByNo(0)); }
                else { cadEnv.BackDrawFloor1.Remove(cadEnv.BackDrawFloor1.FirstOrDefault(a => a.No == 0)); }
            }
        }

        public bool IsCheck背景表示1_1F
        {
            get
            {
                return cadEnv.BackDrawFloor1.Any(a => a.No == 1);
            }
            set
            {
                if (!cadEnv.BackDrawFloor1.Any(a => a.No == 1)) { cadEnv.BackDrawFloor1.Add(FloorDef.ByNo(1)); }
                else { cadEnv.BackDrawFloor1.Remove(cadEnv.BackDrawFloor1.FirstOrDefault(a => a.No == 1)); }
            }
        }
        public bool IsCheck背景表示1_2F
        {
            get
            {
                return cadEnv.BackDrawFloor1.Any(a => a.No == 2);
            }
            set
            {
                if (!cadEnv.BackDrawFloor1.Any(a => a.No == 2)) { cadEnv.BackDrawFloor1.Add(FloorDef.ByNo(2)); }
                else { cadEnv.BackDrawFloor1.Remove(cadEnv.BackDrawFloor1.FirstOrDefault(a => a.No == 2)); }
            }
        }
        public bool IsCheck背景表示1_3F
        {
            get
            {
                return cadEnv.BackDrawFloor1.Any(a => a.No == 3);
            }
            set
            {
                if (!cadEnv.BackDrawFloor1.Any(a => a.No == 3)) { cadEnv.BackDrawFloor1.Add(FloorDef.ByNo(3)); }
                else { cadEnv.BackDrawFloor1.Remove(cadEnv.BackDrawFloor1.FirstOrDefault(a => a.No == 3)); }
            }
        }
        public bool IsCheck背景表示1_11F
        {
            get
            {
                return cadEnv.BackDrawFloor1.Any(a => a.No == 11);
            }
            set
            {
                if (!cadEnv.BackDrawFloor1.Any(a => a.No == 11)) { cadEnv.BackDrawFloor1.Add(FloorDef.ByNo(11)); }
                else { cadEnv.BackDrawFloor1.Remove(cadEnv.BackDrawFloor1.FirstOrDefault(a => a.No == 11)); }
            }
        }
        public bool IsCheck背景表示1_12F
        {
            get
            {
                return cadEnv.BackDrawFloor1.Any(a => a.No == 12);
            }
            set
            {
                if (!cadEnv.BackDrawFloor1.Any(a => a.No == 12)) { cadEnv.BackDrawFloor1.Add(FloorDef.ByNo(12)); }
                else { cadEnv.BackDrawFloor1.Remove(cadEnv.BackDrawFloor1.FirstOrDefault(a => a.No == 12)); }
            }
        }
        public bool IsCheck背景表示1_13F
        {
            get
            {
                return cadEnv.BackDrawFloor1.Any(a => a.No == 13);
            }
            set
            {
                if (!cadEnv.BackDrawFloor1.Any(a => a.No == 13)) { cadEnv.BackDrawFloor1.Add(FloorDef.ByNo(13)); }
                else { cadEnv.BackDrawFloor1.Remove(cadEnv.BackDrawFloor1.FirstOrDefault(a => a.No == 13)); }
            }
        }
        /// <summary>
        /// Uses No 999, matching selFloorPH, so the penthouse entry toggles like the numbered
        /// floors.
        /// </summary>
        public bool IsCheck背景表示1_PH
        {
            get
            {
                return cadEnv.BackDrawFloor1.Any(a => a.No == 999);
            }
            set
            {
                if (!cadEnv.BackDrawFloor1.Any(a => a.No == 999)) { cadEnv.BackDrawFloor1.Add(FloorDef.ByNo(999)); }
                else { cadEnv.BackDrawFloor1.Remove(cadEnv.BackDrawFloor1.FirstOrDefault(a => a.No == 999)); }
            }
        }

        /// <summary>
        /// Mirrors cadEnv.isDispJWW. The comparison means assigning the current value leaves
        /// cadEnv.isDispJWW untouched, so its setter runs only on a real change.
        /// </summary>
        public bool IsCheck表示_JWW
        {
            get
            {
                return cadEnv.isDispJWW;
            }
            set
            {
                if (cadEnv.isDispJWW != value) { cadEnv.isDispJWW = value; }
            }
        }
        /// <summary>
        /// A plain pass-through. Its change notification reaches bindings because
        /// CadEnv_PropertyChanged forwards this exact name.
        /// </summary>
        public bool isDisp柱N値
        {
            get => cadEnv.isDisp柱N値;
            set => cadEnv.isDisp柱N値 = value;
        }
        /// <summary>
        /// Read-only. It refreshes through the same name forwarding as isDisp柱N値.
        /// </summary>
        public bool isEnable柱N値 => cadEnv.isEnable柱N値;
        /// <summary>
        /// Reads the global FloorDef for No 0, not the database. It is re-announced whenever the
        /// database raises "CadYousoDB".
        /// </summary>
        public bool isEnable1FLBTM => FloorDef.ByNo(0).isEnable;

        /// <summary>
        /// Same source as isEnable1FLBTM, but for floor No 11.
        /// </summary>
        public bool isEnable1FLRoof => FloorDef.ByNo(11).isEnable;
        public bool isEnablePH => cadYousoDB.EnablePH;
        public bool is1階建 => cadYousoDB.is1階建;
        public bool is2階建 => cadYousoDB.is2階建;
        public bool is3階建 => cadYousoDB.is3階建;

        public bool is4階建 => cadYousoDB.is4階建;
        public bool is1階建以上 => cadYousoDB.is1階建以上;

        public bool is2階建以上 => cadYousoDB.is2階建以上;

        /// <summary>
        /// Computed here from 階数 rather than taken from the database. 階数 = 3 gives true here and
        /// false for is4階建以上; 階数 = 4 makes both true.
        /// </summary>
        public bool is3階建以上 => cadYousoDB.階数 >= 3;

        public bool is4階建以上 => cadYousoDB.階数 >= 4;

        /// <summary>
        /// Floor button labels are taken from the database, so they follow the loaded building.
        /// </summary>
        public string Text9F => cadYousoDB.Text9F;

        public string Text0F => cadYousoDB.Text0F;

        public string Text1F => cadYousoDB.Text1F;

        public string Text11F => cadYousoDB.Text11F;

        public string Text2F => cadYousoDB.Text2F;

        public string Text12F => cadYousoDB.Text12F;

        public string Text3F => cadYousoDB.Text3F;

        public string Text13F => cadYousoDB.Text13F;

        public string TextPH => cadYousoDB.TextPH;

        /// <summary>
        /// The tooltips for 9F, 0F, 1F, 2F and 3F are fixed strings. Those for 11F, 12F, 13F and PH
        /// prefix the database label: a label X gives "背景表示_X".
        /// </summary>
        public string Text9FToolTip => "背景表示_基礎";

        public string Text0FToolTip => "背景表示_F階";

        public string Text1FToolTip => "背景表示_1階";

        public string Text11FToolTip => "背景表示_" + cadYousoDB.Text11F;

        public string Text2FToolTip => "背景表示_2階";

        public string Text12FToolTip => "背景表示_" + cadYousoDB.Text12F;

        public string Text3FToolTip => "背景表示_3階";

        public string Text13FToolTip => "背景表示_" + cadYousoDB.Text13F;

        public string TextPHToolTip => "背景表示_" + cadYousoDB.TextPH;

        /// <summary>
        /// The dimension-line properties below pass straight through to cadEnv. Changes made
        /// elsewhere reach bindings only through the names handled in CadEnv_PropertyChanged.
        /// </summary>
        public bool isSel寸法線
        {
            get
            {
                return cadEnv.isSel寸法線;
            }
            set
            {
                cadEnv.isSel寸法線 = value;
            }
        }
        public bool isEnable寸法線
        {
            get
            {
                return cadEnv.isEnable寸法線;
            }
            set
            {
                cadEnv.isEnable寸法線 = value;
            }
        }
        public bool isVisible寸法線
        {
            get
            {
                return cadEnv.isVisible寸法線;
            }
            set
            {
                cadEnv.isVisible寸法線 = value;
            }
        }
        public bool isDisp寸法線
        {
            get
            {
                return cadEnv.isDisp寸法線;
            }
            set
            {
                cadEnv.isDisp寸法線 = value;
            }
        }
        /// <summary>
        /// True exactly when dimension lines are not in selection mode. It has no backing value,
        /// and it is re-announced when CurOpeMode changes.
        /// </summary>
        public bool isEnableDisp寸法線
        {
            get
            {
                return !cadEnv.isSel寸法線;
            }
        }
        /// <summary>
        /// Writes selectability to cadEnv before possibly touching display.
        /// </summary>
        public bool isSelectable寸法線
        {
            get
            {
                return cadEnv.isSelectable寸法線;
            }
            set
            {
                cadEnv.isSelectable寸法線 = value;
                // Turning selectability on also turns display on through isDisp寸法線. Turning it off
                // leaves display as it was.
                if (value) { isDisp寸法線 = value; }
            }
        }

        private CommandBase CmdCrossCursor_;
        /// <summary>
        /// Every command in this control follows one pattern. The first read builds a CommandBase
        /// from a can-execute predicate and an action and stores it in the backing field. Later
        /// reads return that same instance, so bindings always hold one command. This command is
        /// always enabled and flips cross-cursor visibility on each run.
        /// </summary>
        public CommandBase CmdCrossCursor
        {
            get
            {
                return CmdCrossCursor_ ?? (CmdCrossCursor_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        cadEnv.IsVisibleCrossCursor = !cadEnv.IsVisibleCrossCursor;
                    })
                );
            }
        }

        private CommandBase CmdFloorCopy_;
        /// <summary>
        /// Shows DlgFloorCopy modally, owned by the main window. Only a true result moves CurFloor,
        /// to the floor ID held by the dialog's destination floor. Any other result leaves the
        /// current floor unchanged.
        /// </summary>
        public CommandBase CmdFloorCopy
        {
            get
            {
                return CmdFloorCopy_ ?? (CmdFloorCopy_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        var dlg = new DlgFloorCopy(cadYousoDB);
                        dlg.Owner = Application.Current.MainWindow;
                        if (dlg.ShowDialog().Value) { cadEnv.CurFloor = dlg.destFloor.yousoFloor.floorID; }
                    })
                );
            }
        }

        private CommandBase CmdJWW_;
        /// <summary>
        /// Imports a JWW drawing as the background. Nothing changes when the open dialog returns
        /// null or data that is not ready. Otherwise drawing is suspended across the whole
        /// sequence: store the lines in the database, build the figure on drawControl2D, switch JWW
        /// display on, save. The view is then refreshed once at ResumeDraw.
        /// </summary>
        public CommandBase CmdJWW
        {
            get
            {
                return CmdJWW_ ?? (CmdJWW_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        var jw_ = Jww.Reader.DoOpenDialog(Application.Current.MainWindow);
                        if (jw_ is not null && jw_.IsDataReady)
                        {
                            cadEnv.SuspendDraw();
                            // SetBackFigureJww may return null. Figure creation is then skipped,
                            // but display is still switched on and the JWW data is still saved.
                            var jflst = cadYousoDB.SetBackFigureJww(jw_.Lines);
                            if (jflst is not null) { jflst.CreateFigure(cadEnv.drawControl2D); }
                            // Going through the property writes cadEnv.isDispJWW only if it was
                            // off.
                            IsCheck表示_JWW = true;
                            mainWindow.SaveJWW();
                            cadEnv.ResumeDraw();
                        }
                    })
                );
            }
        }

        private CommandBase CmdJWWMove_;
        /// <summary>
        /// Enabled only when the database holds a non-null, non-empty JWW background and
        /// cadEnv.IsDimMode可変 is true. A missing or empty background disables it whatever the mode
        /// is. GetBackFigureJww is called separately for the null test and for the Any test.
        /// </summary>
        public CommandBase CmdJWWMove暫定
        {
            get
            {
                return CmdJWWMove_ ?? (CmdJWWMove_ = new CommandBase(
                    parameter => { return cadYousoDB.GetBackFigureJww() is not null && cadYousoDB.GetBackFigureJww().Any() ? cadEnv.IsDimMode可変 : false; },
                    parameter =>
                    {
                        // The CadOperatePositionJWW built from the environment, the database and
                        // the event server is held only in this local.
                        var positionJww = new CadOperatePositionJWW(cadEnv, cadYousoDB, eventSvr);
                    })
                );
            }
        }

        private CommandBase CmdWallStat_;
        /// <summary>
        /// Opens the wallstat dialog with the shared jdtData, starting from the directory saved in
        /// the application settings. After it closes, the directory is written back and the
        /// settings saved only when bRenkei is true; otherwise the stored path stays as it was.
        /// </summary>
        public CommandBase CmdWallStat
        {
            get
            {
                return CmdWallStat_ ?? (CmdWallStat_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        var cmd = new CedxmControl.wallstatOpen();
                        cmd.jdtData = jdtData;
                        cmd.sIniDirPath = Main.Properties.Settings.Default.WallStatExecutionPath;
                        cmd.ShowDialog(Application.Current.MainWindow);
                        if (cmd.bRenkei)
                        {
                            Main.Properties.Settings.Default.WallStatExecutionPath = cmd.sIniDirPath;
                            Main.Properties.Settings.Default.Save();
                        }
                    })
                );
            }
        }

        private CommandBase Cmdwnd壁量表示_;
        /// <summary>
        /// Toggles the wall-amount display window. While the window is hidden, or while Avalonload
        /// is set, it recalculates and either shows the results or turns everything off. When the
        /// window is visible and Avalonload is false, it closes the window and clears calculated
        /// state.
        /// </summary>
        public CommandBase Cmdwnd壁量表示
        {
            get
            {
                return Cmdwnd壁量表示_ ?? (Cmdwnd壁量表示_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        // For example, hidden gives recalculate; visible with Avalonload true also
                        // gives recalculate; visible with Avalonload false goes to the close path
                        // below.
                        if (!mainWindow.wnd壁量表示_.IsVisible || (mainWindow.Avalonload && mainWindow.wnd壁量表示_.IsVisible))
                        {
                            // UpdateData runs first because viewData and its CalcStats are read
                            // right after it.
                            mainWindow.ucWallamountCheck.UpdateData();
                            var viewData = mainWindow.ucWallamountCheck.viewData;
                            // When CalcStats is false, the window, its toolbar toggle and the
                            // print button are turned off and Avalonload is cleared. The
                            // eccentricity and rigidity-centre drawings are deleted and no new
                            // drawing is built.
                            if (!viewData.CalcStats)
                            {
                                mainWindow.Avalonload = false;
                                mainWindow.wnd壁量表示_.IsVisible = false;
                                mainWindow.MainToolbar.View壁量表示.IsChecked = false;
                                mainWindow.MainToolbar.壁量印刷.IsEnabled = false;
                                cadEnv.SuspendDraw();
                                cadYousoDB.DelEccentricity();
                                cadYousoDB.DelCenterRigidity();
                                cadEnv.ResumeDraw();
                            }
                            else
                            {
                                // When CalcStats is true, the window and print button are turned
                                // on and Avalonload is cleared. The old eccentricity and
                                // rigidity-centre drawings are deleted before CreateWallCalcDraw
                                // builds from the fresh viewData, all while drawing is suspended.
                                mainWindow.wnd壁量表示_.IsVisible = true;
                                mainWindow.MainToolbar.View壁量表示.IsChecked = true;
                                mainWindow.Avalonload = false;
                                mainWindow.MainToolbar.壁量印刷.IsEnabled = true;
                                cadEnv.SuspendDraw();
                                cadYousoDB.DelEccentricity();
                                cadYousoDB.DelCenterRigidity();
                                cadYousoDB.CreateWallCalcDraw(viewData);
                                cadEnv.ResumeDraw();
                            }
                        }
                        else
                        {
                            // Close path: besides hiding the window and disabling printing, it
                            // clears every column N value on floors F1 and F2 and drops CalcData.
                            // It then forces the column property panel to refresh so the cleared
                            // values show.
                            mainWindow.Avalonload = false;
                            mainWindow.wnd壁量表示_.IsVisible = false;
                            mainWindow.MainToolbar.View壁量表示.IsChecked = false;
                            mainWindow.MainToolbar.壁量印刷.IsEnabled = false;
                            // Find returns the first column section whose Floor equals F1. Only
                            // that section's items are cleared, and the F2 loop does the same for
                            // F2.
                            foreach (SecHASHIRA.Item item in jdtData.arHASHIRA.Find(hashira => hashira.Floor == (int)HASHIRA_FLOOR.F1).Items)
                            {
                                item.NValue = null;
                            }
                            foreach (SecHASHIRA.Item item in jdtData.arHASHIRA.Find(hashira => hashira.Floor == (int)HASHIRA_FLOOR.F2).Items)
                            {
                                item.NValue = null;
                            }
                            mainWindow.ucWallamountCheck.CalcData = null;
                            mainWindow.ucPropertyPanel.ucProperty柱.DoExplicitPropertyUpdate();
                            cadEnv.SuspendDraw();
                            // The full redraw runs before the eccentricity and rigidity-centre
                            // drawings are deleted, all inside one suspend/resume pair.
                            cadYousoDB.RemakeAllDraw();
                            cadYousoDB.DelEccentricity();
                            cadYousoDB.DelCenterRigidity();
                            cadEnv.ResumeDraw();
                        }
                    })
                );
            }
        }

        private CommandBase Cmdwnd壁量計算表_;
        public CommandBase Cmdwnd壁量計算表
        {
            get
            {
                // Writes the wall-amount calculation table to a file in the output folder and
                // starts a process with that file as its FileName.
                return Cmdwnd壁量計算表_ ?? (Cmdwnd壁量計算表_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        // Excelファイルの出力先
                        string WallamountDir = Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, "kizLink");
                        // BaseDirectory ends with a separator, so GetParent returns the
                        // application directory itself and .Parent steps one level up. For an
                        // application in X\bin\ the folder is X\kizLink. CreateDirectory does
                        // nothing when the folder already exists, and each output command below
                        // builds the same folder this way.
                        Directory.CreateDirectory(WallamountDir);

                        var kizure = new Main.WallamountCheck.WallamountPrintingWCT();
                        // PrintingCalculation produces the data and WritePrintingData writes it
                        // into the folder, returning the file path that is then started.
                        var strFilePath = kizure.WritePrintingData(kizure.PrintingCalculation(), WallamountDir);
                        var sInfo = new System.Diagnostics.ProcessStartInfo() { FileName = strFilePath };
                        var psi = new System.Diagnostics.Process() { StartInfo = sInfo };
                        psi.Start();
                    })
                );
            }
        }

        private CommandBase Cmdwnd壁量平面図_1F_;
        public CommandBase Cmdwnd壁量平面図_1F
        {
            get
            {
                return Cmdwnd壁量平面図_1F_ ?? (Cmdwnd壁量平面図_1F_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        // Excelファイルの出力先
                        string WallamountDir = Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, "kizLink");
                        Directory.CreateDirectory(WallamountDir);

                        var kizure = new Main.WallamountCheck.WallamountPrintingWFP();
                        // The same floor number goes to both PrintingCalculation and
                        // WritePrintingData. The 2F command differs only in passing 2.
                        var strFilePath = kizure.WritePrintingData(1, kizure.PrintingCalculation(1), WallamountDir);
                        var sInfo = new System.Diagnostics.ProcessStartInfo() { FileName = strFilePath };
                        var psi = new System.Diagnostics.Process() { StartInfo = sInfo };
                        psi.Start();
                    })
                );
            }
        }

        private CommandBase Cmdwnd壁量平面図_2F_;
        public CommandBase Cmdwnd壁量平面図_2F
        {
            get
            {
                return Cmdwnd壁量平面図_2F_ ?? (Cmdwnd壁量平面図_2F_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        // Excelファイルの出力先
                        string WallamountDir = Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, "kizLink");
                        Directory.CreateDirectory(WallamountDir);

                        var kizure = new Main.WallamountCheck.WallamountPrintingWFP();
                        // Floor 2 variant of the plan output. The two calls must get the same
                        // number so the written data matches the floor named in the file.
                        var strFilePath = kizure.WritePrintingData(2, kizure.PrintingCalculation(2), WallamountDir);
                        var sInfo = new System.Diagnostics.ProcessStartInfo() { FileName = strFilePath };
                        var psi = new System.Diagnostics.Process() { StartInfo = sInfo };
                        psi.Start();
                    })
                );
            }
        }

        private CommandBase CmdwndＮ値計算表_1F_;
        public CommandBase CmdwndＮ値計算表_1F
        {
            get
            {
                return CmdwndＮ値計算表_1F_ ?? (CmdwndＮ値計算表_1F_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        // Excelファイルの出力先
                        string WallamountDir = Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, "kizLink");
                        Directory.CreateDirectory(WallamountDir);

                        // N-value table for floor 1, built with WallamountPrintingWNT. The 2F
                        // command passes 2 to both calls.
                        var kizure = new Main.WallamountCheck.WallamountPrintingWNT();
                        var strFilePath = kizure.WritePrintingData(1, kizure.PrintingCalculation(1), WallamountDir);
                        var sInfo = new System.Diagnostics.ProcessStartInfo() { FileName = strFilePath };
                        var psi = new System.Diagnostics.Process() { StartInfo = sInfo };
                        psi.Start();
                    })
                );
            }
        }

        private CommandBase CmdwndＮ値計算表_2F_;
        public CommandBase CmdwndＮ値計算表_2F
        {
            get
            {
                return CmdwndＮ値計算表_2F_ ?? (CmdwndＮ値計算表_2F_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        // Excelファイルの出力先
                        string WallamountDir = Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, "kizLink");
                        Directory.CreateDirectory(WallamountDir);

                        var kizure = new Main.WallamountCheck.WallamountPrintingWNT();
                        var strFilePath = kizure.WritePrintingData(2, kizure.PrintingCalculation(2), WallamountDir);
                        var sInfo = new System.Diagnostics.ProcessStartInfo() { FileName = strFilePath };
                        var psi = new System.Diagnostics.Process() { StartInfo = sInfo };
                        psi.Start();
                    })
                );
            }
        }

        private CommandBase Cmdwnd根拠図_1F_;
        public CommandBase Cmdwnd根拠図_1F
        {
            get
            {
                return Cmdwnd根拠図_1F_ ?? (Cmdwnd根拠図_1F_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        // Excelファイルの出力先
                        string WallamountDir = Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, "kizLink");
                        Directory.CreateDirectory(WallamountDir);

                        // Basis drawing for floor 1, built with WallamountPrintingWBD. The 2F
                        // command passes 2 to both calls.
                        var kizure = new Main.WallamountCheck.WallamountPrintingWBD();
                        var strFilePath = kizure.WritePrintingData(1, kizure.PrintingCalculation(1), WallamountDir);
                        var sInfo = new System.Diagnostics.ProcessStartInfo() { FileName = strFilePath };
                        var psi = new System.Diagnostics.Process() { StartInfo = sInfo };
                        psi.Start();
                    })
                );
            }
        }

        private CommandBase Cmdwnd根拠図_2F_;
        public CommandBase Cmdwnd根拠図_2F
        {
            get
            {
                return Cmdwnd根拠図_2F_ ?? (Cmdwnd根拠図_2F_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        // Excelファイルの出力先
                        string WallamountDir = Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, "kizLink");
                        Directory.CreateDirectory(WallamountDir);

                        var kizure = new Main.WallamountCheck.WallamountPrintingWBD();
                        var strFilePath = kizure.WritePrintingData(2, kizure.PrintingCalculation(2), WallamountDir);
                        var sInfo = new System.Diagnostics.ProcessStartInfo() { FileName = strFilePath };
                        var psi = new System.Diagnostics.Process() { StartInfo = sInfo };
                        psi.Start();
                    })
                );
            }
        }

        private CommandBase Cmdwnd面積表_;
        public CommandBase Cmdwnd面積表
        {
            get
            {
                return Cmdwnd面積表_ ?? (Cmdwnd面積表_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        // Excelファイルの出力先
                        string WallamountDir = Path.Combine(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName, "kizLink");
                        Directory.CreateDirectory(WallamountDir);

                        // The area table takes no floor number, like the calculation table
                        // command.
                        var kizure = new Main.WallamountCheck.WallamountPrintingWFA();
                        var strFilePath = kizure.WritePrintingData(kizure.PrintingCalculation(), WallamountDir);
                        var sInfo = new System.Diagnostics.ProcessStartInfo() { FileName = strFilePath };
                        var psi = new System.Diagnostics.Process() { StartInfo = sInfo };
                        psi.Start();
                    })
                );
            }
        }

        private CommandBase Cmdwnd壁量印刷_;
        public CommandBase Cmdwnd壁量印刷
        {
            get
            {
                return Cmdwnd壁量印刷_ ?? (Cmdwnd壁量印刷_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        // Modal print dialog over the database; its result is not read.
                        var dlg = new DlgPictureWriter(cadYousoDB);
                        dlg.Owner = Application.Current.MainWindow;
                        dlg.ShowDialog();
                    })
                );
            }
        }

        private CommandBase Cmdwnd壁量設定_;
        public CommandBase Cmdwnd壁量設定
        {
            get
            {
                return Cmdwnd壁量設定_ ?? (Cmdwnd壁量設定_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        // Modal settings dialog given both the environment and the database; its
                        // result is not read.
                        var dlg = new DlgWallCalcConfig(cadEnv, cadYousoDB);
                        dlg.Owner = Application.Current.MainWindow;
                        dlg.ShowDialog();
                    })
                );
            }
        }

        private CommandBase CmdHariKoboreCheck_;
        /// <summary>
        /// Flags beams on the current floor that a deeper beam lands on part-way along their span.
        /// Flagged beams are selected and shown on their floor, and the count is reported.
        /// </summary>
        public CommandBase CmdHariKoboreCheck
        {
            get
            {
                return CmdHariKoboreCheck_ ?? (CmdHariKoboreCheck_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        // Drawing is suspended and both selection lists are cleared so the check
                        // starts from an empty selection. Each exit path below calls ResumeDraw
                        // exactly once.
                        this.cadEnv.SuspendDraw();
                        this.cadEnv.SelectingItemsClear();
                        this.cadEnv.SelectItemClear();

                        EOpeMode sMode = this.cadEnv.CurOpeMode;
                        // Passing through _None makes the switch to 梁 a change even when 梁 is
                        // already the mode. When nothing is found, sMode is restored the same way.
                        // When beams are flagged, the path leaves 梁 active with those beams
                        // selected.
                        this.cadEnv.CurOpeMode = EOpeMode._None;
                        this.cadEnv.CurOpeMode = EOpeMode.梁;


                        int iAllHariKoboreCount = 0;

                        string strMessage = "";

                        // Only CadYousoHARI elements with a nonzero 梁せい take part, either as the
                        // receiving beam or as the deeper beam.
                        List<DrawItemBase> lstHari = this.cadYousoDB.EnumYouso(this.cadEnv.CurFloor, typeof(CadYousoHARI)).Where(a => ((SecHARI.Item)a.jdtItem).梁せい != 0).ToList();
                        List<DrawItemBase> lstHashira = this.cadYousoDB.EnumYouso(this.cadEnv.CurFloor, typeof(CadYousoHASHIRA)).ToList();

                        // -999 means no floor fixed yet. The first flagged beam fixes setArea to
                        // its floor No, and later beams are added only when they are on that same
                        // floor. For example, a first hit on floor 1 sets setArea to 1, after
                        // which beams of another floor are skipped.
                        int setArea = -999;

                        if (lstHari.Count > 0)
                        {
                            List<DrawItemBase> HariAll = new List<DrawItemBase>();
                            foreach (DrawItemBase HariData in lstHari)
                            {
                                JDTFile.ItemBase.Position posS1 = new JDTFile.ItemBase.Position(((CadYousoHARI)HariData).item.Pos[0]);
                                JDTFile.ItemBase.Position posS2 = new JDTFile.ItemBase.Position(((CadYousoHARI)HariData).item.Pos[1]);

                                // HariData is paired only with beams strictly deeper than itself,
                                // so beams of equal 梁せい are never compared.
                                foreach (DrawItemBase HariItem in lstHari.Where(a => ((SecHARI.Item)a.jdtItem).梁せい > ((SecHARI.Item)HariData.jdtItem).梁せい).ToList())
                                {
                                    GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType eET = GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType.NONE;
                                    ItemBase.Position posPM = new ItemBase.Position();

                                    // Shared endpoints are tested first. A pair meeting at
                                    // HariData's start is SP and at its end EP; neither counts as
                                    // a hit, and such a pair never reaches the MP tests.
                                    if (posS1 == ((CadYousoHARI)HariItem).item.Pos[0] || posS1 == ((CadYousoHARI)HariItem).item.Pos[1]) { eET = GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType.SP; }
                                    else if (posS2 == ((CadYousoHARI)HariItem).item.Pos[0] || posS2 == ((CadYousoHARI)HariItem).item.Pos[1]) { eET = GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType.EP; }
                                    else if (ValidCheck.Common.Positions(cadYousoDB, posS1, posS2).Any(a => a == ((CadYousoHARI)HariItem).item.Pos[0])) 
                                    {
                                        // MP when the deeper beam's start lies among the Positions
                                        // computed for HariData's span. A deeper beam whose 梁種別 is
                                        // 小梁大梁仕口 or 壁梁大梁仕口 is skipped here. The next branch tests
                                        // its end instead and skips 大梁小梁仕口 and 大梁壁梁仕口.
                                        if (((CadYousoHARI)HariItem).item.梁種別 == (int)HARI_GATA.小梁大梁仕口 || ((CadYousoHARI)HariItem).item.梁種別 == (int)HARI_GATA.壁梁大梁仕口) { continue; }
                                        eET = GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType.MP;
                                        // posPM keeps the landing point, which the column test
                                        // below compares against.
                                        posPM = ((CadYousoHARI)HariItem).item.Pos[0];
                                    }
                                    else if (ValidCheck.Common.Positions(cadYousoDB, posS1, posS2).Any(a => a == ((CadYousoHARI)HariItem).item.Pos[1]))
                                    {
                                        if (((CadYousoHARI)HariItem).item.梁種別 == (int)HARI_GATA.大梁小梁仕口 || ((CadYousoHARI)HariItem).item.梁種別 == (int)HARI_GATA.大梁壁梁仕口) { continue; }
                                        eET = GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType.MP;
                                        posPM = ((CadYousoHARI)HariItem).item.Pos[1];
                                    }
                                    //梁こぼれチェックについて調整、梁仕口の場合は、こぼれチェック不要とする
                                    if (eET == GARROLIN.CadYouso.ValidCheck.Common.EInterferenceType.MP)
                                    {
                                        // On floor F1 of an S or RC building, any MP landing is
                                        // flagged without looking for a column. Otherwise it is
                                        // flagged only when no CadYousoHASHIRA on the current
                                        // floor has its Pos[0] exactly at posPM. The floor is read
                                        // through cadYousoDB.cadEnv.
                                        if (this.cadYousoDB.IsS造orRC造 && this.cadYousoDB.cadEnv.CurFloor.No == (int)HASHIRA_FLOOR.F1)
                                        {
                                            // The receiving, shallower beam HariData is what gets
                                            // collected, not the deeper one.
                                            if (setArea == -999 || (setArea != -999 && HariData.floorDef.No == setArea)) { HariAll.Add(HariData); }
                                            if (setArea == -999) { setArea = HariData.floorDef.No; }
                                        }
                                        else if (lstHashira.Where(a => ((SecHASHIRA.Item)a.jdtItem).Pos[0] == posPM).ToList().Count == 0) 
                                        { 
                                            if (setArea == -999 || (setArea != -999 && HariData.floorDef.No == setArea)) { HariAll.Add(HariData); }
                                            if (setArea == -999) { setArea = HariData.floorDef.No; }
                                        }
                                    }
                                }
                            }

                            if (HariAll.Count > 0)
                            {
                                // IsValidUpdateSource is set on the property panel before the
                                // selection changes. Drawing resumes before the floor switch and
                                // the selection so both are drawn.
                                mainWindow.ucPropertyPanel.IsValidUpdateSource = true;
                                this.cadEnv.ResumeDraw();
                                this.cadEnv.CurFloor = Common.floorsDef.FirstOrDefault(a => a.No == setArea);
                                this.cadEnv.SelectItems(HariAll, 0);
                            }
                            else
                            {
                                this.cadEnv.CurOpeMode = EOpeMode._None;
                                this.cadEnv.CurOpeMode = sMode;
                                this.cadEnv.ResumeDraw();
                            }

                            // The reported count is the size of HariAll.
                            iAllHariKoboreCount = HariAll.Count;
                        }
                        else
                        {
                            this.cadEnv.CurOpeMode = EOpeMode._None;
                            this.cadEnv.CurOpeMode = sMode;
                            this.cadEnv.ResumeDraw();
                        }

                        // The message names the shown floor and the count, or says there is no
                        // hit.
                        if (iAllHariKoboreCount > 0) { strMessage = $"表示階に梁こぼれ(受け梁の梁せいが小さい)が{iAllHariKoboreCount}件あります。"; }
                        else { strMessage = "表示階に梁こぼれはありません。"; }

                        MessageBox.Show(strMessage, "梁こぼれチェック", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    })
                );
            }
        }

        private CommandBase CmdHariSasaeCheck_;
        /// <summary>
        /// Reports beams on the current floor whose ends cannot be matched to a support. Beams
        /// judged supported have their index in lstHari recorded in lstUDHariIndex. The final pass
        /// reports eligible beams whose index was never recorded. lstHX collects the same beams,
        /// but only the indices feed the result.
        /// </summary>
        public CommandBase CmdHariSasaeCheck
        {
            get
            {
                return CmdHariSasaeCheck_ ?? (CmdHariSasaeCheck_ = new CommandBase(
                    parameter => { return true; },
                    parameter =>
                    {
                        // Same start as the 梁こぼれ check: suspended drawing, empty selection, and 梁
                        // mode forced through _None. Each exit path resumes drawing once.
                        this.cadEnv.SuspendDraw();
                        this.cadEnv.SelectingItemsClear();
                        this.cadEnv.SelectItemClear();

                        EOpeMode sMode = this.cadEnv.CurOpeMode;
                        this.cadEnv.CurOpeMode = EOpeMode._None;
                        this.cadEnv.CurOpeMode = EOpeMode.梁;


                        int iAllHariCount = 0;

                        string strMessage = "";

                        // lstTRA holds the CadYousoTAIRYOKU_KABE elements, which the existing
                        // comments call trace lines. They and the KABE elements are used as
                        // segments between their Pos[0] and Pos[1].
                        List<DrawItemBase> lstTRA = this.cadYousoDB.EnumYouso(this.cadEnv.CurFloor, typeof(CadYousoTAIRYOKU_KABE)).ToList();
                        List<DrawItemBase> lstTSU = this.cadYousoDB.EnumYouso(this.cadEnv.CurFloor, typeof(CadYousoTSUKA)).ToList();
                        List<DrawItemBase> lstKABE = this.cadYousoDB.EnumYouso(this.cadEnv.CurFloor, typeof(CadYousoKABE)).ToList();

                        List<DrawItemBase> lstHari = this.cadYousoDB.EnumYouso(this.cadEnv.CurFloor, typeof(CadYousoHARI)).ToList();
                        List<DrawItemBase> lstHashira = this.cadYousoDB.EnumYouso(this.cadEnv.CurFloor, typeof(CadYousoHASHIRA)).ToList();

                        List<DrawItemBase> lstHX = new List<DrawItemBase>();
                        List<DrawItemBase> lstUDHari = new List<DrawItemBase>();
                        List<int> lstUDHariIndex = new List<int>();

                        // -999 means no floor fixed yet, as in the 梁こぼれ check.
                        int setArea = -999;

                        if (lstHari.Count > 0)
                        {
                            //対象の梁のどっち側にも梁 or 仕口がないかをしらべる
                            foreach (DrawItemBase hari in lstHari)
                            { 
                                ItemBase.Position hariPos1, hariPos2;
                                // 小梁 beams are skipped here. The final pass never reports them
                                // either.
                                if ( ((CadYousoHARI)hari).item.梁種別 != (int)HARI_GATA.小梁 )
                                {
                                    hariPos1 = new JDTFile.ItemBase.Position(((CadYousoHARI)hari).item.Pos[0]);
                                    hariPos2 = new JDTFile.ItemBase.Position(((CadYousoHARI)hari).item.Pos[1]);
                                    // 大梁 and 壁梁 count as supported outright.
                                    if (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.大梁 || ((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.壁梁)
                                    {
                                        lstHX.Add(hari);
                                        lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                    }
                                    else
                                    {
                                        bool isExistPos1, isExistPos2;
                                        // For 壁梁小梁仕口 and 小梁壁梁仕口 both ends are checked. Columns at
                                        // both ends, or TSUKA at both ends, settle it at once.
                                        // Otherwise each end collects support from a column, a
                                        // TSUKA, a trace segment or a KABE segment, and two
                                        // supported ends settle it. If it is still unsettled, the
                                        // beam falls through to the searches below.
                                        if (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.壁梁小梁仕口 || ((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.小梁壁梁仕口)
                                        {
                                            bool isSupportPos1 = false;
                                            bool isSupportPos2 = false;
                                            // Column and TSUKA matches require exact Position
                                            // equality with that element's Pos[0].
                                            if (lstHashira.Where(a => a.jdtItem.Pos[0] == hariPos1).ToList().Count > 0 && lstHashira.Where(a => a.jdtItem.Pos[0] == hariPos2).ToList().Count > 0) 
                                            {
                                                lstHX.Add(hari);
                                                lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                                continue;
                                            }
                                            if (lstHashira.Where(a => a.jdtItem.Pos[0] == hariPos1).ToList().Count > 0) 
                                            {
                                                isSupportPos1 = true;
                                            }
                                            if (lstHashira.Where(a => a.jdtItem.Pos[0] == hariPos2).ToList().Count > 0)
                                            {
                                                isSupportPos2 = true;
                                            }
                                            if (lstTSU.Where(a => a.jdtItem.Pos[0] == hariPos1).ToList().Count > 0 && lstTSU.Where(a => a.jdtItem.Pos[0] == hariPos2).ToList().Count > 0)
                                            {
                                                lstHX.Add(hari);
                                                lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                                continue;
                                            }
                                            if (lstTSU.Where(a => a.jdtItem.Pos[0] == hariPos1).ToList().Count > 0) 
                                            {
                                                isSupportPos1 = true;
                                            }
                                            if (lstTSU.Where(a => a.jdtItem.Pos[0] == hariPos2).ToList().Count > 0)
                                            {
                                                isSupportPos2 = true;
                                            }
                                            //トレース読み込みがある場合(特にRC)、梁は支えられててもトレースずれてる＆読み込みっていうのがある
                                            foreach (DrawItemBase trace in lstTRA) 
                                            {
                                                // relLP gets the segment's two world points and the
                                                // beam end. Any result other than -1 counts as
                                                // support for that end.
                                                if (jalronix.G2.relLP(new V2D(trace.jdtItem.Pos[0].x.posWorld, trace.jdtItem.Pos[0].y.posWorld), new V2D(trace.jdtItem.Pos[1].x.posWorld, trace.jdtItem.Pos[1].y.posWorld), new V2D(hariPos1.x.posWorld, hariPos1.y.posWorld)) != -1) { isSupportPos1 = true; }
                                                if (jalronix.G2.relLP(new V2D(trace.jdtItem.Pos[0].x.posWorld, trace.jdtItem.Pos[0].y.posWorld), new V2D(trace.jdtItem.Pos[1].x.posWorld, trace.jdtItem.Pos[1].y.posWorld), new V2D(hariPos2.x.posWorld, hariPos2.y.posWorld)) != -1) { isSupportPos2 = true; }
                                            }
                                            if (isSupportPos1 && isSupportPos2) 
                                            {
                                                lstHX.Add(hari);
                                                lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                                continue;
                                            }
                                            foreach (DrawItemBase kabe in lstKABE) 
                                            {
                                                if (jalronix.G2.relLP(new V2D(kabe.jdtItem.Pos[0].x.posWorld, kabe.jdtItem.Pos[0].y.posWorld), new V2D(kabe.jdtItem.Pos[1].x.posWorld, kabe.jdtItem.Pos[1].y.posWorld), new V2D(hariPos1.x.posWorld, hariPos1.y.posWorld)) != -1) { isSupportPos1 = true; }
                                                if (jalronix.G2.relLP(new V2D(kabe.jdtItem.Pos[0].x.posWorld, kabe.jdtItem.Pos[0].y.posWorld), new V2D(kabe.jdtItem.Pos[1].x.posWorld, kabe.jdtItem.Pos[1].y.posWorld), new V2D(hariPos2.x.posWorld, hariPos2.y.posWorld)) != -1) { isSupportPos2 = true; }
                                            }
                                            if (isSupportPos1 && isSupportPos2) 
                                            {
                                                lstHX.Add(hari);
                                                lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                                continue;
                                            }
                                        }

                                        //続いて検索
                                        if ((((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.大梁壁梁仕口 && lstHashira.Where(a => a.jdtItem.Pos[0] == hariPos1).ToList().Count > 0) ||
                                            (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.壁梁大梁仕口 && lstHashira.Where(a => a.jdtItem.Pos[0] == hariPos2).ToList().Count > 0) ||
                                            (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.大梁小梁仕口 && lstHashira.Where(a => a.jdtItem.Pos[0] == hariPos1).ToList().Count > 0) ||
                                            (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.小梁大梁仕口 && lstHashira.Where(a => a.jdtItem.Pos[0] == hariPos2).ToList().Count > 0))
                                        {
                                            // One end is tested per junction type: the start for
                                            // 大梁壁梁仕口 and 大梁小梁仕口, the end for 壁梁大梁仕口 and 小梁大梁仕口. A
                                            // column there marks the beam supported.
                                            lstHX.Add(hari);
                                            lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                        }
                                        else if ((((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.大梁壁梁仕口 && lstTSU.Where(a => a.jdtItem.Pos[0] == hariPos1).ToList().Count > 0) ||
                                            (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.壁梁大梁仕口 && lstTSU.Where(a => a.jdtItem.Pos[0] == hariPos2).ToList().Count > 0) ||
                                            (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.大梁小梁仕口 && lstTSU.Where(a => a.jdtItem.Pos[0] == hariPos1).ToList().Count > 0) ||
                                            (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.小梁大梁仕口 && lstTSU.Where(a => a.jdtItem.Pos[0] == hariPos2).ToList().Count > 0))
                                        {
                                            // The same single end is tested next against TSUKA.
                                            lstHX.Add(hari);
                                            lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                        }
                                        else
                                        {
                                            //仕口の点の座標が、他の図面上の線の中にあるかを調べてあるならそこも除外
                                            foreach (DrawItemBase trace in lstTRA)
                                            {
                                                // Failing that, every trace segment and then every
                                                // KABE segment is tested at that same end. Any relLP
                                                // result other than -1 marks the beam supported.
                                                if (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.大梁壁梁仕口 || ((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.大梁小梁仕口)
                                                {
                                                    if (jalronix.G2.relLP(new V2D(trace.jdtItem.Pos[0].x.posWorld, trace.jdtItem.Pos[0].y.posWorld), new V2D(trace.jdtItem.Pos[1].x.posWorld, trace.jdtItem.Pos[1].y.posWorld), new V2D(hariPos1.x.posWorld, hariPos1.y.posWorld)) != -1)
                                                    {
                                                        lstHX.Add(hari);
                                                        lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                                        continue;
                                                    }
                                                }
                                                if (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.壁梁大梁仕口 || ((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.小梁大梁仕口)
                                                {
                                                    if (jalronix.G2.relLP(new V2D(trace.jdtItem.Pos[0].x.posWorld, trace.jdtItem.Pos[0].y.posWorld), new V2D(trace.jdtItem.Pos[1].x.posWorld, trace.jdtItem.Pos[1].y.posWorld), new V2D(hariPos2.x.posWorld, hariPos2.y.posWorld)) != -1)
                                                    {
                                                        lstHX.Add(hari);
                                                        lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                                    }
                                                }
                                            }
                                            foreach (DrawItemBase kabe in lstKABE)
                                            {
                                                if (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.大梁壁梁仕口 || ((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.大梁小梁仕口)
                                                {
                                                    if (jalronix.G2.relLP(new V2D(kabe.jdtItem.Pos[0].x.posWorld, kabe.jdtItem.Pos[0].y.posWorld), new V2D(kabe.jdtItem.Pos[1].x.posWorld, kabe.jdtItem.Pos[1].y.posWorld), new V2D(hariPos1.x.posWorld, hariPos1.y.posWorld)) != -1)
                                                    {
                                                        lstHX.Add(hari);
                                                        lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                                        continue;
                                                    }
                                                }
                                                if (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.壁梁大梁仕口 || ((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.小梁大梁仕口)
                                                {
                                                    if (jalronix.G2.relLP(new V2D(kabe.jdtItem.Pos[0].x.posWorld, kabe.jdtItem.Pos[0].y.posWorld), new V2D(kabe.jdtItem.Pos[1].x.posWorld, kabe.jdtItem.Pos[1].y.posWorld), new V2D(hariPos2.x.posWorld, hariPos2.y.posWorld)) != -1)
                                                    {
                                                        lstHX.Add(hari);
                                                        lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                                    }
                                                }
                                            }

                                            //梁の始点終点確認検索
                                            hariPos1 = new JDTFile.ItemBase.Position(((CadYousoHARI)hari).item.Pos[0]);
                                            hariPos2 = new JDTFile.ItemBase.Position(((CadYousoHARI)hari).item.Pos[1]);
                                            // Each junction type presets as present the end not
                                            // tested above. For example, 大梁壁梁仕口 starts with
                                            // isExistPos2 true, so only its start still needs a
                                            // support. 壁梁小梁仕口 types get no preset.
                                            isExistPos1 = isExistPos2 = false;
                                            if (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.大梁壁梁仕口 || ((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.大梁小梁仕口)
                                            {
                                                isExistPos2 = true;
                                            }
                                            if (((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.壁梁大梁仕口 || ((CadYousoHARI)hari).item.梁種別 == (int)HARI_GATA.小梁大梁仕口)
                                            {
                                                isExistPos1 = true;
                                            }
                                            //それぞれ仕口の種類によって支える梁の場所が違うので、存在することにしておく

                                            foreach (DrawItemBase haraSec in lstHari)
                                            { 
                                                // Every other beam is scanned. The column and TSUKA
                                                // tests inside do not depend on haraSec; they only
                                                // re-check the same two ends.
                                                if (haraSec != hari)
                                                {
                                                    if (lstHashira.Where(a => a.jdtItem.Pos[0] == hariPos1).ToList().Count > 0)
                                                    {
                                                        isExistPos1 = true;
                                                    }
                                                    if (lstHashira.Where(a => a.jdtItem.Pos[0] == hariPos2).ToList().Count > 0)
                                                    {
                                                        isExistPos2 = true;
                                                    }
                                                    if (lstTSU.Where(a => a.jdtItem.Pos[0] == hariPos1).ToList().Count > 0)
                                                    {
                                                        isExistPos1 = true;
                                                    }
                                                    if (lstTSU.Where(a => a.jdtItem.Pos[0] == hariPos2).ToList().Count > 0)
                                                    {
                                                        isExistPos2 = true;
                                                    }
                                                    // A shared endpoint counts only where it is
                                                    // haraSec's junction end: its Pos[0] for 小梁大梁仕口 or
                                                    // 壁梁大梁仕口, its Pos[1] for 大梁小梁仕口 or 大梁壁梁仕口.
                                                    if (hariPos1 == ((CadYousoHARI)haraSec).item.Pos[0] || hariPos1 == ((CadYousoHARI)haraSec).item.Pos[1])
                                                    {
                                                        if ((((CadYousoHARI)haraSec).item.梁種別 == (int)HARI_GATA.小梁大梁仕口 || ((CadYousoHARI)haraSec).item.梁種別 == (int)HARI_GATA.壁梁大梁仕口) && (hariPos1 == ((CadYousoHARI)haraSec).item.Pos[0])
                                                            || (((CadYousoHARI)haraSec).item.梁種別 == (int)HARI_GATA.大梁小梁仕口 || ((CadYousoHARI)haraSec).item.梁種別 == (int)HARI_GATA.大梁壁梁仕口) && (hariPos1 == ((CadYousoHARI)haraSec).item.Pos[1]))
                                                        {
                                                            isExistPos1 = true;
                                                        }
                                                    }
                                                    else if (hariPos2 == ((CadYousoHARI)haraSec).item.Pos[0] || hariPos2 == ((CadYousoHARI)haraSec).item.Pos[1])
                                                    {
                                                        if ((((CadYousoHARI)haraSec).item.梁種別 == (int)HARI_GATA.小梁大梁仕口 || ((CadYousoHARI)haraSec).item.梁種別 == (int)HARI_GATA.壁梁大梁仕口) && (hariPos2 == ((CadYousoHARI)haraSec).item.Pos[0])
                                                            || (((CadYousoHARI)haraSec).item.梁種別 == (int)HARI_GATA.大梁小梁仕口 || ((CadYousoHARI)haraSec).item.梁種別 == (int)HARI_GATA.大梁壁梁仕口) && (hariPos2 == ((CadYousoHARI)haraSec).item.Pos[1]))
                                                        {
                                                            isExistPos2 = true;
                                                        }
                                                    }
                                                    else if (ValidCheck.Common.Positions(cadYousoDB, ((CadYousoHARI)haraSec).item.Pos[0], ((CadYousoHARI)haraSec).item.Pos[1]).Any(a => a == hariPos1))
                                                    {
                                                        // When neither end is shared, an end lying among the
                                                        // Positions along haraSec's span counts. Because of
                                                        // the else-if chain, one haraSec can mark at most
                                                        // one end this way.
                                                        isExistPos1 = true;
                                                    }
                                                    else if (ValidCheck.Common.Positions(cadYousoDB, ((CadYousoHARI)haraSec).item.Pos[0], ((CadYousoHARI)haraSec).item.Pos[1]).Any(a => a == hariPos2))
                                                    {
                                                        isExistPos2 = true;
                                                    }
                                                    //始点終点が両方梁あるいは支え存在するならヨシとしてここで処理終了する
                                                    if (isExistPos1 && isExistPos2) { break;}
                                                }
                                            }

                                            // Two present ends settle the beam. Otherwise trace
                                            // and then KABE segments get a last try.
                                            if (isExistPos1 && isExistPos2) 
                                            {
                                                lstHX.Add(hari);
                                                lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                            }
                                            else 
                                            {
                                                //トレース読み込みがある場合(特にRC)、梁は支えられててもトレースずれてる＆読み込みっていうのがある
                                                foreach (DrawItemBase trace in lstTRA) 
                                                {
                                                    // Segments that share an endpoint with either beam
                                                    // end are skipped. For the rest, an end among the
                                                    // Positions along the segment counts, and at most
                                                    // one end per segment is marked.
                                                    if (hariPos1 != ((CadYousoTAIRYOKU_KABE)trace).item.Pos[0] && hariPos1 != ((CadYousoTAIRYOKU_KABE)trace).item.Pos[1] && hariPos2 != ((CadYousoTAIRYOKU_KABE)trace).item.Pos[0] && hariPos2 != ((CadYousoTAIRYOKU_KABE)trace).item.Pos[1])
                                                    { 
                                                        if (ValidCheck.Common.Positions(cadYousoDB, ((CadYousoTAIRYOKU_KABE)trace).item.Pos[0], ((CadYousoTAIRYOKU_KABE)trace).item.Pos[1]).Any(a => a == hariPos1))
                                                        {
                                                            isExistPos1 = true;
                                                        }
                                                        else if (ValidCheck.Common.Positions(cadYousoDB, ((CadYousoTAIRYOKU_KABE)trace).item.Pos[0], ((CadYousoTAIRYOKU_KABE)trace).item.Pos[1]).Any(a => a == hariPos2))
                                                        {
                                                            isExistPos2 = true;
                                                        }
                                                    }
                                                    if (isExistPos1 && isExistPos2) { break; }
                                                }
                                                if (isExistPos1 && isExistPos2) 
                                                {
                                                    lstHX.Add(hari);
                                                    lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                                }
                                                else
                                                { 
                                                    // KABE segments are tried only when the trace
                                                    // segments left an end unmatched, with the same
                                                    // rules.
                                                    foreach (DrawItemBase kabe in lstKABE)
                                                    {
                                                        if (hariPos1 != ((CadYousoKABE)kabe).item.Pos[0] && hariPos1 != ((CadYousoKABE)kabe).item.Pos[1] && hariPos2 != ((CadYousoKABE)kabe).item.Pos[0] && hariPos2 != ((CadYousoKABE)kabe).item.Pos[1])
                                                        {
                                                            if (ValidCheck.Common.Positions(cadYousoDB, ((CadYousoKABE)kabe).item.Pos[0], ((CadYousoKABE)kabe).item.Pos[1]).Any(a => a == hariPos1))
                                                            {
                                                                isExistPos1 = true;
                                                            }
                                                            else if (ValidCheck.Common.Positions(cadYousoDB, ((CadYousoKABE)kabe).item.Pos[0], ((CadYousoKABE)kabe).item.Pos[1]).Any(a => a == hariPos2))
                                                            {
                                                                isExistPos2 = true;
                                                            }
                                                        }
                                                        if (isExistPos1 && isExistPos2) { break; }
                                                    }
                                                    if (isExistPos1 && isExistPos2)
                                                    {
                                                        lstHX.Add(hari);
                                                        lstUDHariIndex.Add(lstHari.IndexOf(hari));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Final pass over every beam, recorded or not.
                            foreach (DrawItemBase hari in lstHari) 
                            {
                                // 小梁 and 大梁 are never reported. 壁梁 passes this filter, but it was
                                // already recorded as supported above.
                                if (((CadYousoHARI)hari).item.梁種別 != (int)HARI_GATA.小梁 && ((CadYousoHARI)hari).item.梁種別 != (int)HARI_GATA.大梁)
                                {
                                    // Only beams whose two Positions share an x index or a y
                                    // index, lying along one grid line, can be reported. A beam
                                    // from index (1,2) to (4,2) qualifies; one from (1,2) to (4,5)
                                    // does not.
                                    if (((CadYousoHARI)hari).Positions[0].x.idx == ((CadYousoHARI)hari).Positions[1].x.idx || ((CadYousoHARI)hari).Positions[0].y.idx == ((CadYousoHARI)hari).Positions[1].y.idx)
                                    {
                                        // Reported only when the beam is on the fixed floor, or no
                                        // floor is fixed yet, and its index was never recorded as
                                        // supported.
                                        if ((setArea == -999 || (setArea != -999 && hari.floorDef.No == setArea)) 
                                            && !lstUDHariIndex.Contains(lstHari.IndexOf(hari))) 
                                        { 
                                            lstUDHari.Add(hari);
                                        }
                                        // setArea is fixed from the floor of the first reported
                                        // beam. The test runs after the add, so a qualifying beam
                                        // that was recorded as supported does not fix it.
                                        if (lstUDHari.Count > 0 && setArea == -999) { setArea = hari.floorDef.No; }
                                    }
                                }
                            }
                            if (lstUDHari.Count > 0)
                            {
                                // Same display sequence as the 梁こぼれ check: update source flag,
                                // resume drawing, switch to setArea's floor, select the reported
                                // beams.
                                mainWindow.ucPropertyPanel.IsValidUpdateSource = true;
                                this.cadEnv.ResumeDraw();
                                this.cadEnv.CurFloor = Common.floorsDef.FirstOrDefault(a => a.No == setArea);
                                this.cadEnv.SelectItems(lstUDHari, 0);
                            }
                            else
                            {
                                this.cadEnv.CurOpeMode = EOpeMode._None;
                                this.cadEnv.CurOpeMode = sMode;
                                this.cadEnv.ResumeDraw();
                            }

                            // The reported count is the size of lstUDHari.
                            iAllHariCount = lstUDHari.Count;
                        }
                        else
                        {
                            this.cadEnv.CurOpeMode = EOpeMode._None;
                            this.cadEnv.CurOpeMode = sMode;
                            this.cadEnv.ResumeDraw();
                        }

                        // The message names the shown floor and the count, or says every beam has
                        // a support.
                        if (iAllHariCount > 0) { strMessage = $"表示階に支える部材のない梁が{iAllHariCount}件あります。"; }
                        else { strMessage = "表示階に支えられてない梁はありません。"; }

                        MessageBox.Show(strMessage, "梁支えチェック", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    })
                );
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// From inside a property, CallerMemberName fills in that property's name. The relay
        /// handlers pass names explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Binding IsChecked to the context menu's IsOpen makes the toggle look pressed exactly
        /// while its menu is open. The menu opens below the button and stays hidden until a click
        /// picks the menu part.
        /// </summary>
        private void JWWButton_Loaded(object sender, RoutedEventArgs e)
        {
            var t = (ToggleButton)sender;
            t.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsOpen") { Source = t.ContextMenu });
            t.ContextMenu.PlacementTarget = t;
            t.ContextMenu.Placement = PlacementMode.Bottom;
            t.ContextMenu.Visibility = Visibility.Hidden;
        }

        private void JWWButton_Click(object sender, RoutedEventArgs e)
        {
            var t = (ToggleButton)sender;
            // The pointer is measured in device-independent units against the JWWButton of
            // mainWindow.uc階選択. A click at X = 40 makes the menu visible. A click at X = 20 hides
            // it and runs the JWW import instead.
            if (Mouse.GetPosition(mainWindow.uc階選択.JWWButton).X > 35)
            {
                t.ContextMenu.Visibility = Visibility.Visible;
            }
            else
            {
                t.ContextMenu.Visibility = Visibility.Hidden;
                CmdJWW.Execute(null);
            }
        }
    }
}
