/*
 * Builds the property-grid model for a selection of CadYousoHARI elements and decides which fields
 * the grid shows, enables and offers depending on the current floor and whether the grid is in
 * input mode. SetItems is the entry point: it hands the selection to the base class, then creates
 * one PropertyItem per field, each wired to read and write the named value through
 * GetValue/SetValue. The option list for 梁種別 is rebuilt by setuplst梁種別 whenever the floor or input
 * mode changes, and the isVisible/isEnabled getters reread 梁種別 through IsHariType. Static flags
 * (lastCadYousoDB, lastThis, and the isEnabled梁種別_/梁金物 backing fields) are shared by every
 * instance of the class. After any change, the parameterless OnPropertyChanged re-raises every
 * bound name so the grid refreshes.
 */
using System;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using GARROLIN.YousoUI;
using static GARROLIN.JDT.SecHARI;

namespace UI
{
    /// <summary>
    /// The Xceed CategoryOrder attribute sorts the grid's categories by the given numbers, so "基本"
    /// comes first and "99.機能" comes last; gaps between the numbers are allowed and only the
    /// relative order matters.
    /// </summary>
    [CategoryOrder("基本", 1), CategoryOrder("寸法", 2), CategoryOrder("詳細-耐風梁", 3), CategoryOrder("詳細-金物", 4), CategoryOrder("詳細-たわみ種別", 5)
        , CategoryOrder("CadBOT", 6), CategoryOrder("断面", 8), CategoryOrder("位置座標", 98), CategoryOrder("99.機能", 99)]
    public class UCPropertyTabPropertyGrid梁Stub : UCPropertyTabPropertyGridBUZAIXBase<CadYousoHARI, Item>
    {
        /// <summary>
        /// Static, so shared by every instance: they remember which DB and which grid instance
        /// currently hold the PropertyChanged subscription, letting SetItems remove the previous
        /// registration before adding a new one.
        /// </summary>
        static CadYousoDB lastCadYousoDB = null;
        static UCPropertyTabPropertyGrid梁Stub lastThis = null;

        /// <summary>
        /// Options bound to the たわみ種別 combo box; Item1 is the stored value and Item2 the label that
        /// ListValueForView returns for it.
        /// </summary>
        public ObservableCollection<Tuple<int, string>> lstたわみ種別 { get; set; } = new ObservableCollection<Tuple<int, string>>
        {
            new Tuple<int,string>(0, "Auto"),
            new Tuple<int,string>(1, "床梁"),
            new Tuple<int,string>(2, "屋根梁"),

        };

        public UCPropertyTabPropertyGrid梁Stub()
        {

        }

        /// <summary>
        /// True only when a CAD environment exists and its current floor is flagged is基礎; a missing
        /// environment gives false, so the non-基礎 layout is used.
        /// </summary>
        bool Is基礎階
        {
            get => Main.MainWindow.mainWindow.cadEnv != null && Main.MainWindow.mainWindow.cadEnv.CurFloor.is基礎;
        }

        /// <summary>
        /// Current floor of the main window's CAD environment, or null when no environment is
        /// loaded.
        /// </summary>
        GARROLIN.YousoUI.FloorDef CurFloor
        {
            get => Main.MainWindow.mainWindow.cadEnv == null ? null : Main.MainWindow.mainWindow.cadEnv.CurFloor;
        }

        /// <summary>
        /// Filters the descriptors the base class supplies so that each floor type sees its own set
        /// of fields.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties()
        {
            var properties = base.GetProperties().OfType<PropertyDescriptor>();
            List<PropertyDescriptor> props = new List<PropertyDescriptor>();

            if (Is基礎階)
            {
                // On a 基礎 floor only the "基礎断面" category plus the 梁種別 descriptor survive; every
                // other category is dropped.
                props.AddRange(properties.Where(a => { return a.Category == "基礎断面" || a.Name == "梁種別"; }));
            }
            else
            {
                // On any other floor the "基礎断面" category is the one that is removed, and
                // everything else stays.
                props.AddRange(properties.Where(a => { return a.Category != "基礎断面"; }));
            }

            return new PropertyDescriptorCollection(props.ToArray());
        }

        public override void ResetTempValue()
        {

        }

        /// <summary>
        /// After the base class switches floors, a single selected element whose kind is not valid
        /// on the new floor has its 梁種別 reset to 1; the option list and all bindings are then
        /// refreshed, and the method returns true.
        /// </summary>
        public override bool SetCurFloor(FloorDef floor)
        {
            base.SetCurFloor(floor);
            // The reset applies only when exactly one element is selected; with several elements,
            // or none, 梁種別 is left as it is.
            if (Items.Count == 1)
            {
                var item = Items[0];
                if (floor.is基礎 == false)
                {
                    // Each flag is paired with the validity check for its own kind. For example,
                    // an element with Is丸太 set that moves to a floor where IsValid丸太 returns false
                    // gets reset, and the other kinds are handled the same way.
                    if (
                        (item.Isはね出し && CadYousoHARI.IsValidはね出し(floor) == false) ||
                        (item.Is丸太 && CadYousoHARI.IsValid丸太(floor) == false) ||
                        (item.Is土台 && CadYousoHARI.IsValid土台(floor) == false) ||
                        (item.Is小屋梁 && CadYousoHARI.IsValid小屋梁(floor) == false) ||
                        (item.Is小梁 && CadYousoHARI.IsValid小梁(floor) == false) ||
                        (item.Is片持ち && CadYousoHARI.IsValid片持ち(floor) == false)  )
                    {
                        this.梁種別.SetValue(1u);
                    }
                }
            }

            // The list has to be rebuilt after the possible reset so the combo offers only kinds
            // valid on the current floor, and OnPropertyChanged then makes the grid reread every
            // value.
            setuplst梁種別();
            OnPropertyChanged();
            return true;
        }

        /// <summary>
        /// プロパティグリッドに表示するアイテムを追加する
        /// </summary>
        /// <param name="cadYousoDB"></param>
        /// <param name="items"></param>
        /// <returns>０はエラー</returns>	
        public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoHARI> items)
        {
            // Removes the handler of whichever instance subscribed last, so the DB never holds
            // more than one handler from these grids; the removal must come before the static
            // fields are overwritten, or the old registration could no longer be reached.
            if (lastCadYousoDB != null && lastThis != null)
            {
                lastCadYousoDB.PropertyChanged -= lastThis.LastCadYousoDB_PropertyChanged;
            }
            lastCadYousoDB = cadYousoDB;
            lastThis = this;
            if (lastCadYousoDB != null)
            {
                // The new DB is subscribed only when it is non-null; a null DB leaves
                // lastCadYousoDB null, so the next call skips the removal.
                lastCadYousoDB.PropertyChanged += lastThis.LastCadYousoDB_PropertyChanged;
            }

            // Returns 0 as the error value when the base class accepts no items. The subscription
            // above has already been switched by that point, but none of the property items below
            // are created.
            if (base.SetItems(cadYousoDB, items) < 1)
            {
                return 0;
            }

            // These setters write the static backing fields, so the 金物 fields start enabled for
            // every instance before the kind-based rules below may turn one or both off.
            isEnabled梁金物1 = true;
            isEnabled梁金物2 = true;



            #region // 表示

            #region 基本

            // The grid-name, Length and CadBOT items are display-only: their SetObjectValue is
            // empty, so an edit in the grid is never written back to the elements.
            this.xIdx1 = new PropertyItemString("GridNameX1")
            {
                GetObjectValue = () => {
                    return GetValueString("GridNameX1");
        },
                SetObjectValue = (string val) =>
                {
        },
                IsModeInput = () =>
                {
            return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
            OnPropertyChanged(strPropertyName);
        },
    };
            this.yIdx1 = new PropertyItemString("GridNameY1")
            {
                GetObjectValue = () =>
                {
            return GetValueString("GridNameY1");
        },
                SetObjectValue = (string val) =>
                {
        },
                IsModeInput = () =>
                {
            return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
            OnPropertyChanged(strPropertyName);
        },
    };

            this.xIdx2 = new PropertyItemString("GridNameX2")
            {
                GetObjectValue = () =>
                {
            return GetValueString("GridNameX2");
        },
                SetObjectValue = (string val) =>
                {
        },
                IsModeInput = () =>
                {
            return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
            OnPropertyChanged(strPropertyName);
        },
    };
            this.yIdx2 = new PropertyItemString("GridNameY2")
            {
                GetObjectValue = () =>
                {
            return GetValueString("GridNameY2");
        },
                SetObjectValue = (string val) =>
                {
        },
                IsModeInput = () =>
                {
            return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
            OnPropertyChanged(strPropertyName);
        },
    };

            this.Length = new PropertyItemString("Length")
            {
                GetObjectValue = () =>
                {
            return GetValueString("Length");
        },
                SetObjectValue = (string val) =>
                {
        },
                IsModeInput = () =>
                {
            return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
            OnPropertyChanged(strPropertyName);
        },
    };

            // 梁種別 drives most of the layout, because the isVisible/isEnabled getters all call
            // IsHariType, and IsHariType reads this item.
            this.梁種別 = new PropertyItemInt("梁種別")
            {
                GetObjectValue = () =>
                {
                    return GetValue<int>("梁種別");
        },
                SetObjectValue = (int val) =>
                {
                    // Writes are dropped unless isEnabled梁種別 is true, which needs both the static
                    // flag set from IsModeInput and IsEditable.
                    if (isEnabled梁種別)
                    {
                        SetValue<int>(val, "梁種別");

                        // Every dependent visibility and enable flag is raised again here because
                        // the grid caches them and would otherwise keep the layout of the previous
                        // kind.
                        OnPropertyChanged("isEnabled寸法");
                        OnPropertyChanged("isVisible寸法");
            
                        OnPropertyChanged("isEnabled梁せい");
                        OnPropertyChanged("isVisible梁せい");

                        OnPropertyChanged("isEnabled金物");
                        OnPropertyChanged("isVisible金物");

                        OnPropertyChanged("isEnabled材種");
                        OnPropertyChanged("isVisible材種");

                        OnPropertyChanged("isEnabledたわみ");
                        OnPropertyChanged("isVisibleたわみ");

                        OnPropertyChanged("isEnabled耐風梁");
                        OnPropertyChanged("isVisible耐風梁");
                    }
        },
                IsModeInput = () =>
                {
                    return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
        },
                CBValueForView = () => {
                    // Shows the label from lst梁種別 whose Item1 matches the current UI value, so the
                    // combo text follows the list built by setuplst梁種別.
                    return ListValueForView(梁種別.ValueUI, lst梁種別); }
    };

            this.材種 = new PropertyItemInt("材種")
            {
                GetObjectValue = () =>
                {
                    return GetValue<int>("材種");
        },
                SetObjectValue = (int val) =>
                {
                    SetValue<int>(val, "材種");
        },
                IsModeInput = () =>
                {
                    return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
        },
                CBValueForView = () => {
                    // The UI value is converted to double? before the lookup; a null value stays
                    // null.
                    var n = (double?)材種.ValueUI;
                    return ListValue材種ForView(n); }
    };

            // Stored as an int (GetValue<int>) but edited as a real with one decimal, limited to
            // 0.1 through 999.9, with midpoint rounding to even on both the UI and the DB side.
            this.梁幅 = new PropertyItemIntReal("梁幅")
            {
                Multiple = 10.0,
                strFormat = "F1",
                DigitsUI = 1,
                DigitsDB = 1,
                RoundModeUI = MidpointRounding.ToEven,
                RoundModeDB = MidpointRounding.ToEven,
                MinValue = 0.1,
                MaxValue = 999.9,
                GetObjectValue = () =>
                {
                    return GetValue<int>("梁幅");
        },
                SetObjectValue = (int val) =>
                {
                    SetValue<int>(val, "梁幅");
        },
                IsModeInput = () =>
                {
                    return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
        },
                CBValueForView = () => {
                    var v = this.梁幅.ValueUI;
                    // A UI value of exactly 0.0 is shown as "Auto". A null value, or any other
                    // number, falls through to the normal text, so 12.5 shows as the text box
                    // value.
                    if (v != null && v == 0.0)
                    {
                        return "Auto";
                    }
                    return this.梁幅.TextBoxValue;
                }
    };

            // Same setup as 梁幅: an int-backed value with one decimal, and "Auto" shown for 0.0.
            this.梁せい = new PropertyItemIntReal("梁せい")
            {
                Multiple = 10.0,
                strFormat = "F1",
                DigitsUI = 1,
                DigitsDB = 1,
                RoundModeUI = MidpointRounding.ToEven,
                RoundModeDB = MidpointRounding.ToEven,
                MinValue = 0.1,
                MaxValue = 999.9,
                GetObjectValue = () =>
                {
                    return GetValue<int>("梁せい");
        },
                SetObjectValue = (int val) =>
                {
                    SetValue<int>(val, "梁せい");
        },
                IsModeInput = () =>
                {
                    return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
        },
                CBValueForView = () => {
                    var v = this.梁せい.ValueUI;
                    if (v != null && v == 0.0)
                    {
                        return "Auto";
                    }
                    return this.梁せい.TextBoxValue;
                }
    };

            // Boolean item backed by GetValue<bool>/SetValue<bool>; its availability in the grid
            // is governed by isEnabled耐風梁.
            this.耐風梁か = new PropertyItemBoolBool("耐風梁か")
            {
                GetObjectValue = () =>
                {
                    return GetValue<bool>("耐風梁か");
        },
                SetObjectValue = (bool val) =>
                {
                    SetValue<bool>(val, "耐風梁か");
        },
                IsModeInput = () =>
                {
                    return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
        },
    };

            // The 金物 number is an int, but the grid shows the matching label from jdtData's 梁金物
            // list through ListValue梁金物ForView.
            this.左端金物番号 = new PropertyItemInt("左端金物番号")
            {
                GetObjectValue = () =>
                {
                    return GetValue<int>("左端金物番号");
        },
                SetObjectValue = (int val) =>
                {
                    SetValue<int>(val, "左端金物番号");
        },
                IsModeInput = () =>
                {
                    return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
        },
                CBValueForView = () =>
                {
                    var n = (double?)左端金物番号.ValueUI;
                    return ListValue梁金物ForView(n);
                }
    };

            this.右端金物番号 = new PropertyItemInt("右端金物番号")
            {
                GetObjectValue = () =>
                {
                    return GetValue<int>("右端金物番号");
        },
                SetObjectValue = (int val) =>
                {
                    SetValue<int>(val, "右端金物番号");
        },
                IsModeInput = () =>
                {
                    return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
        },
                CBValueForView = () =>
                {
                    var n = (double?)右端金物番号.ValueUI;
                    return ListValue梁金物ForView(n);
                }
    };

            // The format "0.0##" always prints one decimal and at most three, so 3 shows as "3.0",
            // 2.5 as "2.5" and 1.23456 as "1.235". Values are limited to ±1e9, and the other three
            // 耐風梁 real items use the same settings.
            this.耐風梁スパン = new PropertyItemRealReal("耐風梁スパン")
            {
                strFormat = "0.0##",
                DigitsUI = 3,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = -1.0e+9,
                MaxValue = 1.0e+9,
                GetObjectValue = () =>
                {
                    return GetValue<double>("耐風梁スパン");
        },
                SetObjectValue = (double val) =>
                {
                    SetValue<double>(val, "耐風梁スパン");
        },
                IsModeInput = () =>
                {
                    return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
        },
    };

            this.耐風梁風圧力負担高さ = new PropertyItemRealReal("耐風梁風圧力負担高さ")
            {
                strFormat = "0.0##",
                DigitsUI = 3,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = -1.0e+9,
                MaxValue = 1.0e+9,
                GetObjectValue = () =>
                {
                    return GetValue<double>("耐風梁風圧力負担高さ");
        },
                SetObjectValue = (double val) =>
                {
                    SetValue<double>(val, "耐風梁風圧力負担高さ");
        },
                IsModeInput = () =>
                {
                    return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
        },
    };

            this.耐風梁風力係数 = new PropertyItemRealReal("耐風梁風力係数")
            {
                strFormat = "0.0##",
                DigitsUI = 3,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = -1.0e+9,
                MaxValue = 1.0e+9,
                GetObjectValue = () =>
                {
                    return GetValue<double>("耐風梁風力係数");
        },
                SetObjectValue = (double val) =>
                {
                    SetValue<double>(val, "耐風梁風力係数");
        },
                IsModeInput = () =>
                {
                    return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
        },
    };

            this.耐風梁鉛直等分布荷重 = new PropertyItemRealReal("耐風梁鉛直等分布荷重")
            {
                strFormat = "0.0##",
                DigitsUI = 3,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = -1.0e+9,
                MaxValue = 1.0e+9,
                GetObjectValue = () =>
                {
                    return GetValue<double>("耐風梁鉛直等分布荷重");
        },
                SetObjectValue = (double val) =>
                {
                    SetValue<double>(val, "耐風梁鉛直等分布荷重");
        },
                IsModeInput = () =>
                {
                    return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
        },
    };

            // Bound to lstたわみ種別, so the stored values 0, 1 and 2 show as "Auto", "床梁" and "屋根梁".
            this.たわみ種別 = new PropertyItemInt("たわみ種別")
            {
                GetObjectValue = () =>
                {
                    return GetValue<int>("たわみ種別");
        },
                SetObjectValue = (int val) =>
                {
                    SetValue<int>(val, "たわみ種別");
        },
                IsModeInput = () =>
                {
                    return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
        },
                CBValueForView = () => {
                    return ListValueForView(たわみ種別.ValueUI, lstたわみ種別); }
    };

            this.CadBOT = new PropertyItemString("CadBOT")
            {
                GetObjectValue = () =>
                {
            return GetValueString("CadBOT");
        },
                SetObjectValue = (string val) =>
                {
        },
                IsModeInput = () =>
                {
            return IsModeInput;
        },
                PropertyChange = (string strPropertyName) =>
                {
            OnPropertyChanged(strPropertyName);
        },
    };

            #endregion // 表示

            #endregion // 表示

            // 使用などの状況によって無効にする

            int kind梁 = (梁種別.ValueDB == null ? 0 : 梁種別.ValueDB.Value);
            // Both flags are reset before the checks, because they live in static fields and may
            // still hold the result from a previous selection.
            this.isEnabled梁金物1 = true;
            this.isEnabled梁金物2 = true;
            // The end-specific rules apply only when editing existing elements; in input mode both
            // 金物 fields stay enabled.
            if (IsModeInput == false)
            {
                // For the "1" variants of はね出し and 片持ち, the 金物 at end 2 is disabled; for the "2"
                // variants (HaneHARI2, kataHARI2), end 1 is disabled. Only one end keeps its 金物
                // setting in each case.
                if (kind梁 == (int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_HaneHARI1)
                {
                    this.isEnabled梁金物2 = false;
                }
                if (kind梁 == (int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_HaneHARI2)
                {
                    this.isEnabled梁金物1 = false;
                }
                if (kind梁 == (int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_kataHARI1)
                {
                    this.isEnabled梁金物2 = false;
                }
                if (kind梁 == (int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_kataHARI2)
                {
                    this.isEnabled梁金物1 = false;
                }
                // For 小梁, both 金物 fields are disabled as soon as a single selected element tests
                // as 斜め between its two end positions.
                if (kind梁 == (int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_KOBARI)
                {
                    if (items.Any(a => { return GARROLIN.JDT.JDTFile.ItemBase.Position.Is斜め(a.item.Pos[0], a.item.Pos[1]); }))
                    {
                        this.isEnabled梁金物1 = false;
                        this.isEnabled梁金物2 = false;
                    }
                }

            }

            // The list is rebuilt last because setuplst梁種別 depends on IsModeInput and the current
            // floor, and the bindings are refreshed afterwards.
            setuplst梁種別();

            OnPropertyChanged();
            // The count the base class kept is returned, so any non-zero value means success.
            return Items.Count;
        }

        /// <summary>
        /// A single collection instance is kept and refilled in place, so a binding made to lst梁種別
        /// still sees the new options after setuplst梁種別 runs.
        /// </summary>
        private ObservableCollection<Tuple<int, string>> lst梁種別_ = new ObservableCollection<Tuple<int, string>>();

        void LastCadYousoDB_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Raises a change for every bound name, from the values to the isVisible/isEnabled pairs,
        /// so the grid rereads everything. isEnabled梁種別 and the 梁金物 flags are not in this set;
        /// their own setters announce them.
        /// </summary>
        public override void OnPropertyChanged()
        {
            OnPropertyChanged("xIdx1");
            OnPropertyChanged("yIdx1");
            OnPropertyChanged("xIdx2");
            OnPropertyChanged("yIdx2");
            OnPropertyChanged("Length");
            OnPropertyChanged("SelectedObject");

            OnPropertyChanged("材種");

            OnPropertyChanged("lst梁種別");
            OnPropertyChanged("梁種別");
            OnPropertyChanged("CadBOT");
            OnPropertyChanged("梁幅");
            OnPropertyChanged("梁せい");
            OnPropertyChanged("左端金物番号");
            OnPropertyChanged("右端金物番号");

            OnPropertyChanged("耐風梁か");
            OnPropertyChanged("耐風梁スパン");
            OnPropertyChanged("耐風梁風圧力負担高さ");
            OnPropertyChanged("耐風梁風力係数");
            OnPropertyChanged("耐風梁鉛直等分布荷重");

            OnPropertyChanged("たわみ種別");

            OnPropertyChanged("isEnabled寸法");
            OnPropertyChanged("isVisible寸法");

            OnPropertyChanged("isEnabled梁せい");
            OnPropertyChanged("isVisible梁せい");

            OnPropertyChanged("isEnabled金物");
            OnPropertyChanged("isVisible金物");

            OnPropertyChanged("isEnabled材種");
            OnPropertyChanged("isVisible材種");

            OnPropertyChanged("isEnabledたわみ");
            OnPropertyChanged("isVisibleたわみ");

            OnPropertyChanged("isEnabled耐風梁");
            OnPropertyChanged("isVisible耐風梁");

        }



        /// <summary>
        /// Hidden from the grid via Browsable(false); it switches between entering new elements and
        /// editing existing ones.
        /// </summary>
        [Browsable(false)]
        public override bool IsModeInput
        {
            get => IsModeInput_;
            set
            {
                base.IsModeInput = value;
                // The list is rebuilt right after the mode changes because はね出し and 片持ち offer one
                // option in input mode and two ("1" and "2") when editing.
                setuplst梁種別();
                isEnabled梁種別 = IsModeInput; 
                if (IsModeInput_)
                {
                    // Items.Any() guards the Items[0] access. When the first element cannot be
                    // pasted on the current floor, the UI value of 梁種別 falls back to 1; this needs
                    // cadYousoDB and its cadEnv to be set.
                    if(!Is基礎階 && Items.Any() && !Items[0].IsValidForPaste(this.cadYousoDB.cadEnv.CurFloor))
                    {
                        梁種別.ValueUI = 1;
                    }
                    // On a 基礎 floor the kind is set to 64 whenever input mode is on. The two
                    // branches exclude each other, because the first one requires !Is基礎階.
                    if (Is基礎階)
                    {
                        梁種別.SetValue(64u);
                    }
                }
                isEnabled梁種別 = IsModeInput;
            }
        }

        public PropertyItemString xIdx1 { get; set; }
        public PropertyItemString yIdx1 { get; set; }
        public PropertyItemString xIdx2 { get; set; }
        public PropertyItemString yIdx2 { get; set; }
        public PropertyItemString Length { get; set; }

        public PropertyItemInt 梁種別 { get; set; }
        /// <summary>
        /// Assignments are ignored on purpose of the code as written, so bindings always see the
        /// same instance, lst梁種別_.
        /// </summary>
        public ObservableCollection<Tuple<int, string>> lst梁種別
        {
            get
            {
                return lst梁種別_;
            }
            set
            { }
        }

        /// <summary>
        /// Static, so the enabled state of 梁種別 is shared by every instance of this grid.
        /// </summary>
        static bool isEnabled梁種別_ = false;

        /// <summary>
        /// Effective state: the shared flag AND IsEditable. A change event is raised only when the
        /// stored flag actually changes.
        /// </summary>
        public bool isEnabled梁種別
        {
            get => isEnabled梁種別_ && IsEditable;
            set
            {
                if (isEnabled梁種別_ != value)
                {
                    isEnabled梁種別_ = value;
                    OnPropertyChanged("isEnabled梁種別");
                }
            }
        }

        /// <summary>
        /// The isVisible/isEnabled pairs hide 材種, 寸法, 金物, 耐風梁 and たわみ when 梁種別 is Kn_Dodai or
        /// Kn_DUMMY. Each isEnabled version also requires IsEditable.
        /// </summary>
        public bool isVisible材種
        {
            get => !IsHariType(CadYousoHARI.E種別_UI.Kn_Dodai) &&
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_DUMMY);
        }

        public bool isEnabled材種
        {
            get => !IsHariType(CadYousoHARI.E種別_UI.Kn_Dodai) &&
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_DUMMY) && IsEditable ;
        }
        public bool isVisible寸法
        {
            get => !IsHariType(CadYousoHARI.E種別_UI.Kn_Dodai) &&
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_DUMMY);
        }

        public bool isEnabled寸法
        {
            get => !IsHariType(CadYousoHARI.E種別_UI.Kn_Dodai) &&
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_DUMMY) && IsEditable;
        }

        /// <summary>
        /// 梁せい is hidden for Kn_MARUTA as well, in addition to Kn_Dodai and Kn_DUMMY.
        /// </summary>
        public bool isVisible梁せい
        {
            get => !IsHariType(CadYousoHARI.E種別_UI.Kn_Dodai) &&
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_DUMMY) &&
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_MARUTA);
        }
        public bool isEnabled梁せい
        {
            get => !IsHariType(CadYousoHARI.E種別_UI.Kn_Dodai) &&
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_DUMMY) &&
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_MARUTA) && IsEditable;
        }

        public bool isVisible金物
        {
            get => !IsHariType(CadYousoHARI.E種別_UI.Kn_Dodai) &&
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_DUMMY);
        }
        public bool isEnabled金物
        {
            get => !IsHariType(CadYousoHARI.E種別_UI.Kn_Dodai) &&
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_DUMMY) && IsEditable;
        }

        /// <summary>
        /// One static field backs both isVisible梁金物1 and isEnabled梁金物1, so setting either one
        /// changes both, for every instance. Only the property that was assigned raises a change
        /// event.
        /// </summary>
        static bool isEnabled梁金物1_ = false;

        public bool isVisible梁金物1
        {
            get => isEnabled梁金物1_;
            set
            {
                if (isEnabled梁金物1_ != value)
                {
                    isEnabled梁金物1_ = value;
                    OnPropertyChanged("isVisible梁金物1");
                }
            }
        }

        /// <summary>
        /// Enabled needs the shared flag and IsEditable; visibility uses the flag alone.
        /// </summary>
        public bool isEnabled梁金物1
        {
            get => isEnabled梁金物1_ && IsEditable;
            set
            {
                if (isEnabled梁金物1_ != value)
                {
                    isEnabled梁金物1_ = value;
                    OnPropertyChanged("isEnabled梁金物1");
                }
            }
        }

        /// <summary>
        /// Same shared backing as for end 1, here for both the visibility and the enabled state of
        /// end 2.
        /// </summary>
        static bool isEnabled梁金物2_ = false;

        public bool isVisible梁金物2
        {
            get => isEnabled梁金物2_;
            set
            {
                if (isEnabled梁金物2_ != value)
                {
                    isEnabled梁金物2_ = value;
                    OnPropertyChanged("isVisible梁金物2");
                }
            }
        }

        public bool isEnabled梁金物2
        {
            get => isEnabled梁金物2_ && IsEditable;
            set
            {
                if (isEnabled梁金物2_ != value)
                {
                    isEnabled梁金物2_ = value;
                    OnPropertyChanged("isEnabled梁金物2");
                }
            }
        }

        public bool isVisible耐風梁
        {
            get => !IsHariType(CadYousoHARI.E種別_UI.Kn_Dodai) &&
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_DUMMY);
        }
        /// <summary>
        /// Enabled only when every selected element lies on the X or the Y axis. A single element
        /// with both IsAxisX and IsAxisY false disables 耐風梁 for the whole selection; an empty
        /// selection passes this test.
        /// </summary>
        public bool isEnabled耐風梁
        {
            get => Items.Any(a => { return a.IsAxisX == false && a.IsAxisY == false; }) == false && 
                    !IsHariType(CadYousoHARI.E種別_UI.Kn_Dodai) &&
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_DUMMY) && IsEditable;
        }

        public bool isVisibleたわみ
        {
            get => !IsHariType(CadYousoHARI.E種別_UI.Kn_Dodai) && 
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_DUMMY);
        }
        public bool isEnabledたわみ
        {
            get => !IsHariType(CadYousoHARI.E種別_UI.Kn_Dodai) && 
                   !IsHariType(CadYousoHARI.E種別_UI.Kn_DUMMY) && IsEditable;
        }
        /// <summary>
        /// Refills the 梁種別 options for the current floor. The order in which the options are added
        /// is the order the combo shows them.
        /// </summary>
        void setuplst梁種別()
        {
            this.lst梁種別_.Clear();
            // A 基礎 floor gets Kn_Beta as its only option, whatever the validity checks would say.
            if(Is基礎階)
            {
                this.lst梁種別_.Add(new Tuple<int, string>((int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_Beta, "べた基礎立上り"));
            }
            else { 
                // On other floors, each kind is added only when its IsValid check passes for the
                // floor taken from cadYousoDB.cadEnv, so cadYousoDB must already be set before
                // this path runs.
                if (CadYousoHARI.IsValid一般梁(cadYousoDB.cadEnv.CurFloor))
                {
                    this.lst梁種別_.Add(new Tuple<int, string>((int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_HARI, "一般"));
                }
                if (CadYousoHARI.IsValid小梁(cadYousoDB.cadEnv.CurFloor))
                {
                    this.lst梁種別_.Add(new Tuple<int, string>((int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_KOBARI, "小梁"));
                }
                if (CadYousoHARI.IsValid丸太(cadYousoDB.cadEnv.CurFloor))
                {
                    this.lst梁種別_.Add(new Tuple<int, string>((int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_MARUTA, "丸太"));
                }
                if (CadYousoHARI.IsValidはね出し(cadYousoDB.cadEnv.CurFloor))
                {
                    // In input mode a single generic はね出し entry is offered. When editing, the two
                    // end variants are offered instead, with the same label, and the 金物 rules in
                    // SetItems tell them apart.
                    if (IsModeInput)
                    {
                        this.lst梁種別_.Add(new Tuple<int, string>((int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_HaneHARI, "はねだし梁"));
                    }
                    if (IsModeInput == false)
                    {
                        this.lst梁種別_.Add(new Tuple<int, string>((int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_HaneHARI1, "はねだし梁"));
                        this.lst梁種別_.Add(new Tuple<int, string>((int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_HaneHARI2, "はねだし梁"));
                    }
                }
                if (CadYousoHARI.IsValid小屋梁(cadYousoDB.cadEnv.CurFloor))
                {
                    this.lst梁種別_.Add(new Tuple<int, string>((int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_DUMMY, "小屋梁(ダミー)"));
                }
                if (CadYousoHARI.IsValid土台(cadYousoDB.cadEnv.CurFloor))
                {
                    this.lst梁種別_.Add(new Tuple<int, string>((int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_Dodai, "土台"));
                }
                if (CadYousoHARI.IsValid片持ち(cadYousoDB.cadEnv.CurFloor))
                {
                    // 片持ち follows the same pattern as はね出し: one entry in input mode, the two
                    // variants when editing.
                    if (IsModeInput)
                    {
                        this.lst梁種別_.Add(new Tuple<int, string>((int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_kataHARI, "片持ち梁"));
                    }
                    if (IsModeInput == false)
                    {
                        this.lst梁種別_.Add(new Tuple<int, string>((int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_kataHARI1, "片持ち梁"));
                        this.lst梁種別_.Add(new Tuple<int, string>((int)GARROLIN.YousoUI.CadYousoHARI.E種別_UI.Kn_kataHARI2, "片持ち梁"));
                    }
                }
            }

        }


        /// <summary>
        /// Value材種
        /// </summary>


        [DisplayName("材種")]
        public PropertyItemInt 材種 { get; set; }
        [DisplayName("梁幅")]
        public PropertyItemIntReal 梁幅 { get; set; }
        [DisplayName("梁せい")]
        public PropertyItemIntReal 梁せい { get; set; }

        public PropertyItemInt 左端金物番号 { get; set; }
        public PropertyItemInt 右端金物番号 { get; set; }

        public PropertyItemBoolBool 耐風梁か { get; set; }
        public PropertyItemRealReal 耐風梁スパン { get; set; }
        public PropertyItemRealReal 耐風梁風圧力負担高さ { get; set; }
        public PropertyItemRealReal 耐風梁風力係数 { get; set; }
        public PropertyItemRealReal 耐風梁鉛直等分布荷重 { get; set; }

        public PropertyItemInt たわみ種別 { get; set; }
        /// <summary>
        /// Returns false while 梁種別 has no DB value, so every visibility and enable getter then
        /// treats the kind as none of the tested ones. For example, a UI value equal to
        /// (int)Kn_Dodai makes isVisible寸法 false.
        /// </summary>
        bool IsHariType(CadYousoHARI.E種別_UI hariType)
        {
            if (梁種別.ValueDB == null)
            {
                return false;
            }
            return 梁種別.ValueUI.Value == (int)hariType;
        }
        public PropertyItemString CadBOT { get; set; }

        /// <summary>
        /// Turns a 金物 number into its display label by looking it up in jdtData's 梁金物 list. A null
        /// value or an unknown number gives an empty string.
        /// </summary>
        public string ListValue梁金物ForView(double? valueUI)
        {
            if (valueUI == null)
            {
                return "";
            }

            // The first entry whose Item1 equals the value is used, so for duplicate numbers the
            // earliest entry in the list wins.
            var l = cadYousoDB.jdtData.梁金物s().FirstOrDefault(a => { return a.Item1 == valueUI.Value; });
            if (l != null)
            {
                // Format "{1}" outputs only the second argument, so the grid shows the label Item2
                // and not the number itself.
                return string.Format("{1}", valueUI.Value, l.Item2);
            }

            return "";
        }


    }
}
