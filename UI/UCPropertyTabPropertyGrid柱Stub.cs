/*
 * Connects the selected CadYousoHASHIRA items to an Xceed WPF PropertyGrid, with categories
 * ordered by the CategoryOrder attributes. SetItems hands the items to the base class and then
 * builds one PropertyItem wrapper per field. Each wrapper's delegates read and write the field by
 * name through GetValue/SetValue, report the current input mode, and forward change notifications
 * to this object. Several setters tie fields together: 継ぎ手位置 and 継ぎ手金物番号 clear each other, the
 * four 追加荷重 values clear 追加荷重名称, and 通し柱 drives the isEnable flags of other fields. SetCurFloor
 * and the IsModeInput setter re-check 通し柱 against the current floor, and the parameterless
 * OnPropertyChanged refreshes every bound name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using GARROLIN.YousoUI;
using GARROLIN.JDT;

using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;


namespace UI
{
    #region プロパティーグリッド

    /// <summary>
    /// 柱のプロパティーグリッドのスタブクラス
    /// </summary>
    [CategoryOrder("基本", 1)]
    [CategoryOrder("寸法", 2)]
    [CategoryOrder("詳細", 3)]
    [CategoryOrder("詳細-横架材継ぎ手", 4)]
    [CategoryOrder("詳細-出隅", 5)]
    [CategoryOrder("詳細-めり込み", 6)]
    [CategoryOrder("詳細-ほぞ寸法(cm)", 7)]
    [CategoryOrder("詳細-追加荷重", 8)]
    [CategoryOrder("詳細-β値(0:Auto)", 9)]
    [CategoryOrder("詳細-座屈長さ(m) 0:Auto", 10)]
    [CategoryOrder("詳細-柱金物", 11)]
    [CategoryOrder("CadBOT", 20)]
    [CategoryOrder("位置座標", 98)]
    [CategoryOrder("機能", 99)]
    public class UCPropertyTabPropertyGrid柱Stub : UCPropertyTabPropertyGridBase<CadYousoHASHIRA, SecHASHIRA.Item>
    {
        /// <summary>
        /// 継ぎ手位置
        /// </summary>
        public ObservableCollection<Tuple<int, string>> lst継ぎ手位置 { get; } =
            new ObservableCollection<Tuple<int, string>>() { new Tuple<int, string>(0, "なし"), new Tuple<int, string>(4, "左"), new Tuple<int, string>(1, "右"), new Tuple<int, string>(2, "上"), new Tuple<int, string>(8, "下") };

        /// <summary>
        /// 出隅補強
        /// </summary>
        public ObservableCollection<Tuple<int, string>> lst出隅 { get; } =
            new ObservableCollection<Tuple<int, string>>() { new Tuple<int, string>(0, "Auto"), new Tuple<int, string>(1, "ON"), new Tuple<int, string>(2, "OFF") };

        /// <summary>
        /// めり込み補剛
        /// </summary>
        public ObservableCollection<Tuple<int, string>> lstめり込みタイプ { get; } =
            new ObservableCollection<Tuple<int, string>>() { new Tuple<int, string>(0, "矩形断面柱"), new Tuple<int, string>(1, "合わせ柱"), new Tuple<int, string>(2, "土台プレート") };

        /// <summary>
        /// ほぞ
        /// </summary>
        public List<string> lstほぞ { get; } = new List<string>() { "Auto", "0.0", "3.5", "7.0" };

        /// <summary>
        /// Builds nothing, so every PropertyItem property stays null until SetItems runs; the
        /// proxyほぞ getters check for that null.
        /// </summary>
        public UCPropertyTabPropertyGrid柱Stub()
        {
        }

        /// <summary>
        /// Updates the floor and, in input mode, turns 通し柱 off when isEnabled通し柱 is false. It
        /// always returns true, whatever the base call returned.
        /// </summary>
        public override bool SetCurFloor(FloorDef floor)
        {
            // The base call runs before the 通し柱 check, and that check reads the current floor
            // through isEnabled通し柱.
            base.SetCurFloor(floor);
            if (this.IsModeInput)
            {
                if (!isEnabled通し柱)
                {
                    // A new column entered on floor No 1, or while not editable, therefore starts
                    // with 通し柱 unset. Existing items outside input mode are left untouched.
                    this.通し柱.SetValue(false); // 最下階の通し柱 判定
                }
            }
            // Raises every bound name so the grid re-reads values and isEnable flags for the new
            // floor.
            OnPropertyChanged();
            return true;
        }

        /// <summary>
        /// Returns the item count. It rebuilds all PropertyItem wrappers on every call, so bindings
        /// held to the old wrappers are refreshed only by the OnPropertyChanged call at the end.
        /// </summary>
        public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoHASHIRA> items)
        {
            // With no items the method returns 0 before any wrapper is rebuilt, so the wrappers
            // from the previous selection stay in place, or stay null on a first call.
            if (base.SetItems(cadYousoDB, items) < 1)
            {
                return 0;
            }

            #region プロパティグリッドの具体的定義

            {
                // The SetObjectValue delegate is empty, so grid edits to xIdx and yIdx are
                // discarded and the grid names are display-only.
                xIdx = new PropertyItemString("GridNameX")
                {
                    GetObjectValue = () =>
                    {
                        return this.GetValueString("GridNameX");
                    },
                    SetObjectValue = (val) =>
                    {
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                };

                yIdx = new PropertyItemString("GridNameY")
                {
                    GetObjectValue = () =>
                    {
                        return this.GetValueString("GridNameY");
                    },
                    SetObjectValue = (val) =>
                    {
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                };

                // The getter maps a stored 0 to 1, while the setter writes the raw value. An item
                // stored with 材種 0 shows 1, and it is only written back as 1 after the user sets
                // it.
                材種 = new PropertyItemInt("材種")
                {
                    GetObjectValue = () =>
                    {
                        var val = this.GetValue<int>("材種");
                        if (val.HasValue && 0 == val.Value)
                        {
                            val = 1; // 旧データの沓入 自立 は、1中断(通常)とみなす
                        }
                        return val;
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "材種");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                    CBValueForView = () =>
                    {
                        // The combo text comes from ListValue材種ForView applied to the current UI
                        // value. 土台材種 uses the same lookup.
                        return ListValue材種ForView(材種.ValueUI);
                    },
                };

                // Stored as an int in the item and shown as a bool. AdjustObjectValue lets a value
                // of 1 through only where isEnabled通し柱 is true.
                通し柱 = new PropertyItemIntBool("通し柱")
                {
                    GetObjectValue = () =>
                    {
                        return this.GetValue<int>("通し柱");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "通し柱");
                    },
                    AdjustObjectValue = (val) =>
                    {
                        if (!isEnabled通し柱)
                        {
                            // For example, on floor No 1 a value of 1 becomes 0 before it reaches
                            // the item.
                            val = 0; // 通し柱不可の場合は 強制有効化解除しておく
                        }
                        return val;
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                        // Notifies the three isEnable properties because each one is computed from
                        // Is通し柱(); without these calls, related fields would keep a stale enabled
                        // state after the toggle.
                        OnPropertyChanged("isEnable土台材種");
                        OnPropertyChanged("isEnableほぞ寸法");
                        OnPropertyChanged("isEnableめり込みタイプ");
                    },
                };

                // Uses one decimal place in both UI and DB, rounds ties to even, and is bounded to
                // ±999.9.
                寸法 = new PropertyItemRealReal("寸法")
                {
                    strFormat = "0.0",
                    DigitsUI = 1, DigitsDB = 1,
                    RoundModeUI = MidpointRounding.ToEven, RoundModeDB = MidpointRounding.ToEven,
                    MinValue = -999.9, MaxValue = 999.9,
                    GetObjectValue = () =>
                    {
                        return GetValue<double>("寸法");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "寸法");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                };

                // Becomes editable only when 通し柱 is off, through isEnable土台材種.
                土台材種 = new PropertyItemInt("土台材種")
                {
                    GetObjectValue = () =>
                    {
                        return this.GetValue<int>("土台材種");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "土台材種");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                    CBValueForView = () =>
                    {
                        return ListValue材種ForView(土台材種.ValueUI);
                    },
                };

                // 継ぎ手位置 and 継継ぎ手金物番号 are kept paired: a position without a hardware number, or a
                // number without a position, is reset to 0.
                継ぎ手位置 = new PropertyItemInt("継ぎ手位置")
                {
                    GetObjectValue = () =>
                    {
                        return this.GetValue<int>("継ぎ手位置");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "継ぎ手位置");
                        // Choosing position 0 (なし) also clears 継ぎ手金物番号, so no hardware stays
                        // attached without a joint.
                        if (val == 0)
                        {
                            this.継ぎ手金物番号.SetValue(0);
                        }
                        else
                        {
                            // Outside input mode an existing item is being edited. If it has no
                            // hardware number stored, a nonzero position is reset at once. For
                            // example, picking 4 (左) while 継ぎ手金物番号.ValueDB is 0 writes 4 and then
                            // puts the position back to 0.
                            if (!this.IsModeInput)
                            {
                                //表示更新
                                if (this.継ぎ手金物番号.ValueDB == 0)
                                {
                                    継ぎ手位置.SetValue(0);
                                }
                            }
                        }
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                    CBValueForView = () =>
                    {
                        // The display order of lst継ぎ手位置 is 0, 4, 1, 2, 8, so combo order does not
                        // follow the numeric codes.
                        return ListValueForView(継ぎ手位置.ValueUI, this.lst継ぎ手位置);
                    },
                };

                // Mirrors 継ぎ手位置: a 0 here clears the position, and outside input mode a nonzero
                // number is reset to 0 while the stored position is 0.
                継ぎ手金物番号 = new PropertyItemInt("継ぎ手金物番号")
                {
                    GetObjectValue = () =>
                    {
                        return this.GetValue<int>("継ぎ手金物番号");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "継ぎ手金物番号");
                        if (val == 0)
                        {
                            this.継ぎ手位置.SetValue(0);
                        }
                        else
                        {
                            if (!this.IsModeInput)
                            {
                                //表示更新
                                if (this.継ぎ手位置.ValueDB == 0)
                                {
                                    継ぎ手金物番号.SetValue(0);
                                }
                            }
                        }
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                    CBValueForView = () =>
                    {
                        // lst継ぎ手金物番号 is rebuilt from jdtData on each read, so this lookup always
                        // uses the current hardware table.
                        return ListValueForView(継ぎ手金物番号.ValueUI, this.lst継ぎ手金物番号);
                    },
                };

                // Uses the codes of lst出隅: 0 Auto, 1 ON, 2 OFF.
                出隅 = new PropertyItemInt("出隅")
                {
                    GetObjectValue = () =>
                    {
                        return this.GetValue<int>("出隅");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "出隅");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                    CBValueForView = () =>
                    {
                        return ListValueForView(出隅.ValueUI, this.lst出隅);
                    },
                };

                // Uses the codes of lstめり込みタイプ (0, 1, 2). It becomes editable only when 通し柱 is
                // off, through isEnableめり込みタイプ.
                めり込みタイプ = new PropertyItemInt("めり込みタイプ")
                {
                    GetObjectValue = () =>
                    {
                        return this.GetValue<int>("めり込みタイプ");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "めり込みタイプ");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                    CBValueForView = () =>
                    {
                        return ListValueForView(めり込みタイプ.ValueUI, this.lstめり込みタイプ);
                    },
                };

                // Sets only UI precision (two places, ties away from zero) with a ±1e8 bound; DB
                // precision and rounding are not set here.
                めり込み接地面積 = new PropertyItemRealReal("めり込み接地面積")
                {
                    strFormat = "0.0#",
                    DigitsUI = 2,
                    RoundModeUI = MidpointRounding.AwayFromZero,
                    MinValue = -1e8, MaxValue = 1e8,
                    GetObjectValue = () =>
                    {
                        return GetValue<double>("めり込み接地面積");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "めり込み接地面積");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                };

                // The limits are 0.0–999.9 with one decimal place. The grid edits the value
                // through proxyほぞ長辺, which stores "Auto" as -1.0.
                ほぞ長辺 = new PropertyItemRealReal("ほぞ長辺")
                {
                    strFormat = "0.0",
                    DigitsUI = 1, DigitsDB = 1,
                    RoundModeUI = MidpointRounding.ToEven, RoundModeDB = MidpointRounding.ToEven,
                    MinValue = 0.0, MaxValue = 999.9,
                    GetObjectValue = () =>
                    {
                        return GetValue<double>("ほぞ長辺");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "ほぞ長辺");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                        // The proxy string is derived from this item, so its name must be raised
                        // as well or the editor text would lag behind the stored value.
                        OnPropertyChanged("proxyほぞ長辺");
                    },
                    CBValueForView = () =>
                    {
                        // The text shown is the proxy string, so -1.0 appears as "Auto" and not as
                        // a number.
                        return proxyほぞ長辺;
                    },
                };

                // Same scheme as ほぞ長辺, edited through proxyほぞ短辺.
                ほぞ短辺 = new PropertyItemRealReal("ほぞ短辺")
                {
                    strFormat = "0.0",
                    DigitsUI = 1, DigitsDB = 1,
                    RoundModeUI = MidpointRounding.ToEven, RoundModeDB = MidpointRounding.ToEven,
                    MinValue = 0.0, MaxValue = 999.9,
                    GetObjectValue = () =>
                    {
                        return GetValue<double>("ほぞ短辺");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "ほぞ短辺");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                        OnPropertyChanged("proxyほぞ短辺");
                    },
                    CBValueForView = () =>
                    {
                        return proxyほぞ短辺;
                    },
                };

                // Has two decimal places in UI with ties away from zero and a ±1e8 bound. The
                // other three 追加荷重 items use the same setup.
                追加荷重Ｇ = new PropertyItemRealReal("追加荷重Ｇ")
                {
                    strFormat = "0.##",
                    DigitsUI = 2, 
                    RoundModeUI = MidpointRounding.AwayFromZero,
                    MinValue = -1e8, MaxValue = 1e8,
                    GetObjectValue = () =>
                    {
                        return this.GetValue<double>("追加荷重Ｇ");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "追加荷重Ｇ");
                        // After the write, when all four load values are 0 in DB, the load name is
                        // cleared so that no name stays without a load.
                        if (追加荷重Ｇ.ValueDB == 0 && 追加荷重Ｐ.ValueDB == 0 && 追加荷重Ｐｅ.ValueDB == 0 && 追加荷重Ｓ.ValueDB == 0)
                        {
                            追加荷重名称.SetValue("");
                        }
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                };

                追加荷重Ｐ = new PropertyItemRealReal("追加荷重Ｐ")
                {
                    strFormat = "0.##",
                    DigitsUI = 2,
                    RoundModeUI = MidpointRounding.AwayFromZero,
                    MinValue = -1e8, MaxValue = 1e8,
                    GetObjectValue = () =>
                    {
                        return this.GetValue<double>("追加荷重Ｐ");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "追加荷重Ｐ");
                        // Same all-zero check as in 追加荷重Ｇ, run after this value is written.
                        if (追加荷重Ｇ.ValueDB == 0 && 追加荷重Ｐ.ValueDB == 0 && 追加荷重Ｐｅ.ValueDB == 0 && 追加荷重Ｓ.ValueDB == 0)
                        {
                            追加荷重名称.SetValue("");
                        }
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                };

                追加荷重Ｐｅ = new PropertyItemRealReal("追加荷重Ｐｅ")
                {
                    strFormat = "0.##",
                    DigitsUI = 2,
                    RoundModeUI = MidpointRounding.AwayFromZero,
                    MinValue = -1e8, MaxValue = 1e8,
                    GetObjectValue = () =>
                    {
                        return this.GetValue<double>("追加荷重Ｐｅ");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "追加荷重Ｐｅ");
                        // Same all-zero check, run after 追加荷重Ｐｅ is written.
                        if (追加荷重Ｇ.ValueDB == 0 && 追加荷重Ｐ.ValueDB == 0 && 追加荷重Ｐｅ.ValueDB == 0 && 追加荷重Ｓ.ValueDB == 0)
                        {
                            追加荷重名称.SetValue("");
                        }
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                };

                追加荷重Ｓ = new PropertyItemRealReal("追加荷重Ｓ")
                {
                    strFormat = "0.##",
                    DigitsUI = 2,
                    RoundModeUI = MidpointRounding.AwayFromZero,
                    MinValue = -1e8, MaxValue = 1e8,
                    GetObjectValue = () =>
                    {
                        return this.GetValue<double>("追加荷重Ｓ");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "追加荷重Ｓ");
                        // Same all-zero check, run after 追加荷重Ｓ is written.
                        if (追加荷重Ｇ.ValueDB == 0 && 追加荷重Ｐ.ValueDB == 0 && 追加荷重Ｐｅ.ValueDB == 0 && 追加荷重Ｓ.ValueDB == 0)
                        {
                            追加荷重名称.SetValue("");
                        }
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                };

                // The name can only be kept while at least one of the four loads is nonzero.
                追加荷重名称 = new PropertyItemString("追加荷重名称")
                {
                    GetObjectValue = () =>
                    {
                        return GetValueString("追加荷重名称");
                    },
                    SetObjectValue = (val) =>
                    {
                        string newVal = val;
                        // When every load is 0, any text typed is replaced by "" before it is
                        // written. For example, entering a name with all loads at 0 stores "".
                        if (追加荷重Ｇ.ValueDB == 0 && 追加荷重Ｐ.ValueDB == 0 && 追加荷重Ｐｅ.ValueDB == 0 && 追加荷重Ｓ.ValueDB == 0)
                        {
                            newVal = "";
                        }
                        this.SetValueString(newVal, "追加荷重名称");
                        if (newVal == "")
                        {
                            // Pushes "" back into the wrapper itself, so the grid shows the
                            // cleared text and not what the user typed.
                            追加荷重名称.SetValue("");
                        }
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                };

                // The grid shows one decimal place (ties away from zero) and the DB keeps two
                // (ties to even). The range is ±100, and the category heading marks 0 as Auto.
                Beta値X = new PropertyItemRealReal("Beta値X")
                {
                    strFormat = "0.0",
                    DigitsUI = 1, DigitsDB = 2,
                    RoundModeUI = MidpointRounding.AwayFromZero, RoundModeDB = MidpointRounding.ToEven,
                    MinValue = -100.0, MaxValue = 100.0,
                    GetObjectValue = () =>
                    {
                        return GetValue<double>("Beta値X");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "Beta値X");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                };

                // Same precision and range as Beta値X.
                Beta値Y = new PropertyItemRealReal("Beta値Y")
                {
                    strFormat = "0.0",
                    DigitsUI = 1, DigitsDB = 2,
                    RoundModeUI = MidpointRounding.AwayFromZero, RoundModeDB = MidpointRounding.ToEven,
                    MinValue = -100.0, MaxValue = 100.0,
                    GetObjectValue = () =>
                    {
                        return GetValue<double>("Beta値Y");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "Beta値Y");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                };

                // The grid shows two decimal places and the DB keeps three, within ±10. The
                // category heading marks 0 as Auto.
                座屈長さ = new PropertyItemRealReal("座屈長さ")
                {
                    strFormat = "0.0#",
                    DigitsUI = 2, DigitsDB = 3,
                    RoundModeUI = MidpointRounding.AwayFromZero, RoundModeDB = MidpointRounding.ToEven,
                    MinValue = -10.0, MaxValue = 10.0,
                    GetObjectValue = () =>
                    {
                        return GetValue<double>("座屈長さ");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "座屈長さ");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                };

                // The combo text comes from lst柱金物. 柱脚金物 shares the same list.
                柱頭金物 = new PropertyItemInt("柱頭金物")
                {
                    GetObjectValue = () =>
                    {
                        return this.GetValue<int>("柱頭金物");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "柱頭金物");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                    CBValueForView = () =>
                    {
                        return ListValueForView(柱頭金物.ValueUI, this.lst柱金物);
                    },
                };

                // Uses the same lst柱金物 lookup as 柱頭金物.
                柱脚金物 = new PropertyItemInt("柱脚金物")
                {
                    GetObjectValue = () =>
                    {
                        return this.GetValue<int>("柱脚金物");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "柱脚金物");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                    CBValueForView = () =>
                    {
                        return ListValueForView(柱脚金物.ValueUI, this.lst柱金物);
                    },
                };

                // A plain bool stored in the item with no dependent fields.
                計算結果を出力 = new PropertyItemBoolBool("計算結果を出力")
                {
                    GetObjectValue = () =>
                    {
                        return this.GetValue<bool>("計算結果を出力");
                    },
                    SetObjectValue = (val) =>
                    {
                        this.SetValue(val, "計算結果を出力");
                    },
                    IsModeInput = () =>
                    {
                        return IsModeInput;
                    },
                    PropertyChange = (strPropertyName) =>
                    {
                        OnPropertyChanged(strPropertyName);
                    },
                };
            }
            #endregion

            // Raises every bound name once, after all wrappers exist, so the grid binds to the new
            // instances.
            OnPropertyChanged();

            // The result is the base item count, which is at least 1 on this path.
            return Items.Count;
        }

        /// <summary>
        /// Raises a change for every bound name, including the computed lists, the proxy strings
        /// and the isEnable flags. A new bound property needs a line here or it will not refresh on
        /// selection or floor changes.
        /// </summary>
        public override void OnPropertyChanged()
        {
            OnPropertyChanged("xIdx");
            OnPropertyChanged("yIdx");

            OnPropertyChanged("材種");//材種

            OnPropertyChanged("通し柱");

            OnPropertyChanged("寸法");

            OnPropertyChanged("土台材種");//材種

            OnPropertyChanged("継ぎ手位置");
            OnPropertyChanged("継ぎ手金物番号");
            // The list is computed on read, so raising it makes the grid re-read the hardware
            // table.
            OnPropertyChanged("lst継ぎ手金物番号");

            OnPropertyChanged("出隅");
            
            OnPropertyChanged("めり込みタイプ");
            OnPropertyChanged("めり込み接地面積");

            OnPropertyChanged("ほぞ長辺");
            OnPropertyChanged("proxyほぞ長辺");
            OnPropertyChanged("ほぞ短辺");
            OnPropertyChanged("proxyほぞ短辺");

            OnPropertyChanged("追加荷重Ｇ");
            OnPropertyChanged("追加荷重Ｐ");
            OnPropertyChanged("追加荷重Ｐｅ");
            OnPropertyChanged("追加荷重Ｓ");
            OnPropertyChanged("追加荷重名称");

            OnPropertyChanged("Beta値X");
            OnPropertyChanged("Beta値Y");

            OnPropertyChanged("座屈長さ");

            OnPropertyChanged("lst柱金物");
            OnPropertyChanged("柱頭金物");
            OnPropertyChanged("柱脚金物");
            OnPropertyChanged("計算結果を出力");

            OnPropertyChanged("CadBOT");
            // The isEnable flags depend on 通し柱, IsEditable and the current floor, so they are
            // refreshed along with the values.
            OnPropertyChanged("isEnable土台材種");
            OnPropertyChanged("isEnableほぞ寸法");
            OnPropertyChanged("isEnableめり込みタイプ");
            OnPropertyChanged("isEnabled通し柱");
        }

        /// <summary>
        /// Hidden from the grid through Browsable(false); it switches between entering a new column
        /// and editing existing ones.
        /// </summary>
        [Browsable(false)]
        public override bool IsModeInput
        {
            get
            {
                return IsModeInput_;
            }
            set
            {
                // Only a real change is passed to the base and stored in IsModeInput_.
                if (IsModeInput_ != value)
                {
                    base.IsModeInput = value;
                    IsModeInput_ = value;
                }
                // The 通し柱 check runs on every assignment of true, even when the mode has not
                // changed, matching SetCurFloor.
                if (value) //入力モード
                {
                    if (!isEnabled通し柱)
                    {
                        this.通し柱.SetValue(false); // 最下階の通し柱 判定
                    }
                }
            }
        }

        /// <summary>
        /// Computed on each read. It is false on the floor whose No is 1 and whenever IsEditable is
        /// false.
        /// </summary>
        public bool isEnabled通し柱
        {
            get
            {
                bool isEnabled = true;
                // For example, CurFloor.No 1 gives false and CurFloor.No 2 with IsEditable true
                // gives true.
                if (cadYousoDB.cadEnv.CurFloor.No == 1)
                {
                    isEnabled = false; // 最下階の通し柱 判定
                }
                return isEnabled && IsEditable;
            }
        }

        /// <summary>
        /// Editable only when the column is not 通し柱 and the grid is editable. isEnableほぞ寸法 and
        /// isEnableめり込みタイプ use the same rule.
        /// </summary>
        public bool isEnable土台材種
        {
            get
            {
                return !Is通し柱() && IsEditable;
            }
        }

        public bool isEnableほぞ寸法
        {
            get
            {
                return !Is通し柱() && IsEditable;
            }
        }

        public bool isEnableめり込みタイプ
        {
            get
            {
                return !Is通し柱() && IsEditable;
            }
        }

        #region プロパティーの定義
        public PropertyItemString xIdx { get; set; }
        public PropertyItemString yIdx { get; set; }

        public PropertyItemInt 材種 { get; set; }

        public PropertyItemIntBool 通し柱 { get; set; }
        /// <summary>
        /// A plain stored flag, separate from the computed isEnabled通し柱. SetCurFloor, IsModeInput
        /// and the 通し柱 adjust delegate all read isEnabled通し柱.
        /// </summary>
        public bool isEnable通し柱 { get; set; }

        public PropertyItemRealReal 寸法 { get; set; }

        public PropertyItemInt 土台材種 { get; set; }

        public PropertyItemInt 継ぎ手位置 { get; set; }
        public PropertyItemInt 継ぎ手金物番号 { get; set; }
        /// <summary>
        /// Rebuilt from jdtData on every read as (ID, label) pairs, so each access enumerates the
        /// hardware table again.
        /// </summary>
        public List<Tuple<int, string>> lst継ぎ手金物番号
        {
            get
            {
                // The label is IDText, then " - " only when IDText is non-empty and the trimmed 名称
                // is non-empty, then 名称 untrimmed. For example, IDText "A" with 名称 "X" gives "A -
                // X", and IDText "" with 名称 "X" gives "X".
                List<Tuple<int, string>> listTuple = cadYousoDB.jdtData.継ぎ手金物s().Select(a => new Tuple<int, string>(a.ID, (a.IDText == "" ? "" : a.IDText) + (a.IDText == "" || string.IsNullOrEmpty(a?.名称.Trim()) ? "" : " - ") + a.名称)).ToList();
                return listTuple;
            }
        }

        public PropertyItemInt 出隅 { get; set; }

        public PropertyItemInt めり込みタイプ { get; set; }
        public PropertyItemRealReal めり込み接地面積 { get; set; }

        public PropertyItemRealReal ほぞ長辺 { get; set; }
        /// <summary>
        /// Maps the stored -1.0 to "Auto" so the grid can show it and the "Auto" entry of lstほぞ can
        /// be chosen.
        /// </summary>
        public string proxyほぞ長辺
        {
            get
            {
                // Gives "" before SetItems has built the wrapper and whenever no UI value exists.
                if (ほぞ長辺 == null || !ほぞ長辺.ValueUI.HasValue)
                    return "";
                if (ほぞ長辺.ValueUI.Value == -1.0)
                    return "Auto";
                // Other values come back in the wrapper's own TextBoxValue format ("0.0").
                return ほぞ長辺.TextBoxValue;
            }
            set
            {
                // Skips the write when the text already matches, which avoids repeated stores and
                // notifications.
                if (this.proxyほぞ長辺 != value)
                {
                    double num;
                    if (double.TryParse(value, out num))
                    {
                        // Any negative number typed is treated as Auto. For example, "-5" stores
                        // -1.0 and reads back as "Auto".
                        if (num < 0.0)
                        {
                            value = "Auto";
                        }
                    }

                    if (value == "Auto")
                    {
                        this.ほぞ長辺.SetValue(-1.0);
                    }
                    else
                    {
                        // Non-negative or non-numeric text is left to the wrapper's TextBoxValue
                        // to parse and apply.
                        this.ほぞ長辺.TextBoxValue = value;
                    }
                    // Raised here because this setter can change the text without going through
                    // the wrapper's own notification.
                    OnPropertyChanged("proxyほぞ長辺");
                }
            }
        }

        public PropertyItemRealReal ほぞ短辺 { get; set; }
        /// <summary>
        /// Same mapping as proxyほぞ長辺: -1.0 means "Auto", a negative entry becomes "Auto", and other
        /// text goes to TextBoxValue.
        /// </summary>
        public string proxyほぞ短辺
        {
            get
            {
                if (ほぞ短辺 == null || !ほぞ短辺.ValueUI.HasValue)
                    return "";
                if (ほぞ短辺.ValueUI.Value == -1.0)
                    return "Auto";
                return ほぞ短辺.TextBoxValue;
            }
            set
            {
                if (this.proxyほぞ短辺 != value)
                {
                    double num;
                    if (double.TryParse(value, out num))
                    {
                        if (num < 0.0)
                        {
                            value = "Auto";
                        }
                    }

                    if (value == "Auto")
                    {
                        this.ほぞ短辺.SetValue(-1.0);
                    }
                    else
                    {
                        this.ほぞ短辺.TextBoxValue = value;
                    }
                    OnPropertyChanged("proxyほぞ短辺");
                }
            }
        }

        public PropertyItemRealReal 追加荷重Ｇ { get; set; }
        public PropertyItemRealReal 追加荷重Ｐ { get; set; }
        public PropertyItemRealReal 追加荷重Ｐｅ { get; set; }
        public PropertyItemRealReal 追加荷重Ｓ { get; set; }
        public PropertyItemString 追加荷重名称 { get; set; }

        public PropertyItemRealReal Beta値X { get; set; }
        public PropertyItemRealReal Beta値Y { get; set; }

        public PropertyItemRealReal 座屈長さ { get; set; }

        public PropertyItemInt 柱頭金物 { get; set; }
        public PropertyItemInt 柱脚金物 { get; set; }

        /// <summary>
        /// Rebuilt from jdtData on every read. The separator needs a non-empty IDText and 名称
        /// compared to "" without trimming, so a whitespace-only name still gets " - ", unlike
        /// lst継ぎ手金物番号.
        /// </summary>
        public List<Tuple<int, string>> lst柱金物
        {
            get
            {
                // For example, IDText "B" with 名称 "Y" gives "B - Y", and 名称 "" gives "B".
                List<Tuple<int, string>> listTuple = cadYousoDB.jdtData.柱金物s().Select(a => new Tuple<int, string>(a.ID, (a.IDText == "" ? "" : a.IDText) + (a.IDText == "" || a.名称 == "" ? "" : " - ") + a.名称)).ToList();
                return listTuple;
            }
        }

        public PropertyItemBoolBool 計算結果を出力 { get; set; }

        public PropertyItemString CadBOT { get; set; }
        #endregion

        #region その他関数
        /// <summary>
        /// Decides whether the fields below a 通し柱 are disabled. It is read by the three isEnable
        /// properties.
        /// </summary>
        private bool Is通し柱()
        {
            // An item with no stored 通し柱 value counts as not 通し柱, so those fields stay enabled.
            if (!this.通し柱.ValueDB.HasValue)
            {
                return false;
            }
            return 通し柱.ValueUI.Value;
        }
        #endregion
    }
    #endregion
}
