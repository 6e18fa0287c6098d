// UCPropertyTabPropertyGridTSUKA.cs
using System;
using System.Collections.Generic;
using System.Windows;
using System.ComponentModel;

using GARROLIN.JDT;
using GARROLIN.YousoUI;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

namespace UI
{
  using GARROLIN.YousoUI;

  [CategoryOrder("基本", 1)]
  [CategoryOrder("詳細-長期追加荷重", 2)]
  [CategoryOrder("横架材継ぎ手", 3)]
  [CategoryOrder("出隅", 4)]
  [CategoryOrder("めり込み", 5)]
  [CategoryOrder("ほぞ寸法", 6)]
  [CategoryOrder("長期追加荷重", 7)]
  [CategoryOrder("β値(0:Auto)", 8)]
  [CategoryOrder("座屈長さ(m) 0:Auto", 9)]
  [CategoryOrder("TSUKA金物", 10)]
  [CategoryOrder("CadBOT", 20)]
  [CategoryOrder("位置座標", 98)]
  [CategoryOrder("機能", 99)]
  public class UCPropertyTabPropertyGridTSUKAStub : UCPropertyTabPropertyGridBase<CadYousoTSUKA, SecTSUKA.Item>
  {
    public UCPropertyTabPropertyGridTSUKAStub()
      : base()
    {
    }

    /// <summary>
    /// Calls the base first, then sets IsEnabled from isEnabled通し束, which depends on the floor. It
    /// refreshes every bound item and always returns true.
    /// </summary>
    public override bool SetCurFloor(FloorDef floor)
    {
      base.SetCurFloor(floor);
      this.IsEnabled = this.isEnabled通し束;
      // In input mode on a floor where isEnabled通し束 is false, 通し束 is forced to false so a new
      // entry cannot carry it.
      if(this.IsModeInput && this.isEnabled通し束 == false) {
        this.通し束.SetValue(false);
      }
      this.OnPropertyChanged();
      return true;
    }

    public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoTSUKA> items)
    {
      // When the base reports no items, no property items are built and 0 is returned, so the item
      // properties keep whatever they held before.
      if(base.SetItems(cadYousoDB, items) < 1) {
        return 0;
      }

      // Each item is wired by delegates. GetObjectValue reads through GetValue, and SetObjectValue
      // writes through SetValue. AdjustObjectValue returns a possibly replaced value, and
      // PropertyChange forwards the name to OnPropertyChanged. The delegates read the other items
      // only when they run, so they may refer to items created later in this method.
      this.通し束 = new PropertyItemIntBool("通し束") {
        GetObjectValue = () => this.GetValue<int>("通し束"),
        SetObjectValue = (int val) => this.SetValue<int>(val, "通し束"),
        AdjustObjectValue = (object val) => {
          // While isEnabled通し束 is false, any incoming value is replaced by 0.
          if(this.isEnabled通し束 == false) {
            val = 0;
          }
          return val;
        },
        // プロパティグリッドの GridObject.Isenabled に使うだけなのでモードをそのまま返します。
        IsModeInput = () => this.IsModeInput,
        PropertyChange = (string strPropertyName) => {
          this.OnPropertyChanged(strPropertyName);
        }
      };
      // With the display format "0.##", trailing zeros are dropped: 1.50 shows as 1.5 and 2.00 as
      // 2. Values are bounded to ±1.0E+08.
      this.追加荷重Ｇ = new PropertyItemRealReal("追加荷重Ｇ") {
        strFormat = "0.##",
        DigitsUI = 2,
        RoundModeUI = MidpointRounding.AwayFromZero,
        MinValue = -1.0E+08,
        MaxValue = 1.0E+08,
        GetObjectValue = () => this.GetValue<double>("追加荷重Ｇ"),
        SetObjectValue = (double val) => {
          this.SetValue<double>(val, "追加荷重Ｇ");
          // After this load is stored, the name is cleared if all four loads read 0 from ValueDB.
          // For example, setting Ｇ to 0 while Ｐ, Ｐｅ and Ｓ are already 0 empties 追加荷重名称.
          if(this.追加荷重Ｇ.ValueDB == 0 && this.追加荷重Ｐ.ValueDB == 0 && this.追加荷重Ｐｅ.ValueDB == 0
              && this.追加荷重Ｓ.ValueDB == 0) {
            this.追加荷重名称.SetValue("");
          }
        },
        AdjustObjectValue = (object val) => {
          // Same rule as for 通し束: 0 is used whenever isEnabled通し束 is false.
          if(this.isEnabled通し束 == false) {
            val = 0;
          }
          return val;
        },
        // プロパティグリッドの GridObject.Isenabled に使うだけなのでモードをそのまま返します。
        IsModeInput = () => this.IsModeInput,
        PropertyChange = (string strPropertyName) => {
          this.OnPropertyChanged(strPropertyName);
        }
      };
      this.追加荷重Ｐ = new PropertyItemRealReal("追加荷重Ｐ") {
        strFormat = "0.##",
        DigitsUI = 2,
        RoundModeUI = MidpointRounding.AwayFromZero,
        MinValue = -1.0E+08,
        MaxValue = 1.0E+08,
        GetObjectValue = () => this.GetValue<double>("追加荷重Ｐ"),
        SetObjectValue = (double val) => {
          this.SetValue<double>(val, "追加荷重Ｐ");
          // Same all-zero check as for Ｇ, run after Ｐ is written.
          if(this.追加荷重Ｇ.ValueDB == 0 && this.追加荷重Ｐ.ValueDB == 0 && this.追加荷重Ｐｅ.ValueDB == 0
              && this.追加荷重Ｓ.ValueDB == 0) {
            this.追加荷重名称.SetValue("");
          }
        },
        AdjustObjectValue = (object val) => {
          if(this.isEnabled通し束 == false) {
            val = 0;
          }
          return val;
        },
        // プロパティグリッドの GridObject.Isenabled に使うだけなのでモードをそのまま返します。
        IsModeInput = () => this.IsModeInput,
        PropertyChange = (string strPropertyName) => {
          this.OnPropertyChanged(strPropertyName);
        }
      };
      this.追加荷重Ｐｅ = new PropertyItemRealReal("追加荷重Ｐｅ") {
        strFormat = "0.##",
        DigitsUI = 2,
        RoundModeUI = MidpointRounding.AwayFromZero,
        MinValue = -1.0E+08,
        MaxValue = 1.0E+08,
        GetObjectValue = () => this.GetValue<double>("追加荷重Ｐｅ"),
        SetObjectValue = (double val) => {
          this.SetValue<double>(val, "追加荷重Ｐｅ");
          // Same all-zero check, run after Ｐｅ is written.
          if(this.追加荷重Ｇ.ValueDB == 0 && this.追加荷重Ｐ.ValueDB == 0 && this.追加荷重Ｐｅ.ValueDB == 0
              && this.追加荷重Ｓ.ValueDB == 0) {
            this.追加荷重名称.SetValue("");
          }
        },
        AdjustObjectValue = (object val) => {
          if(this.isEnabled通し束 == false) {
            val = 0;
          }
          return val;
        },
        // プロパティグリッドの GridObject.Isenabled に使うだけなのでモードをそのまま返します。
        IsModeInput = () => this.IsModeInput,
        PropertyChange = (string strPropertyName) => {
          this.OnPropertyChanged(strPropertyName);
        }
      };
      this.追加荷重Ｓ = new PropertyItemRealReal("追加荷重Ｓ") {
        strFormat = "0.##",
        DigitsUI = 2,
        RoundModeUI = MidpointRounding.AwayFromZero,
        MinValue = -1.0E+08,
        MaxValue = 1.0E+08,
        GetObjectValue = () => this.GetValue<double>("追加荷重Ｓ"),
        SetObjectValue = (double val) => {
          this.SetValue<double>(val, "追加荷重Ｓ");
          // Same all-zero check, run after Ｓ is written.
          if(this.追加荷重Ｇ.ValueDB == 0 && this.追加荷重Ｐ.ValueDB == 0 && this.追加荷重Ｐｅ.ValueDB == 0
              && this.追加荷重Ｓ.ValueDB == 0) {
            this.追加荷重名称.SetValue("");
          }
        },
        AdjustObjectValue = (object val) => {
          if(this.isEnabled通し束 == false) {
            val = 0;
          }
          return val;
        },
        // プロパティグリッドの GridObject.Isenabled に使うだけなのでモードをそのまま返します。
        IsModeInput = () => this.IsModeInput,
        PropertyChange = (string strPropertyName) => {
          this.OnPropertyChanged(strPropertyName);
        }
      };
      this.追加荷重名称 = new PropertyItemString("追加荷重名称") {
        GetObjectValue = () => this.GetValueString("追加荷重名称"),
        SetObjectValue = (string val) => {
          // A name cannot be stored while all four loads are zero; it is replaced by "" before
          // writing.
          if(this.追加荷重Ｇ.ValueDB == 0 && this.追加荷重Ｐ.ValueDB == 0 && this.追加荷重Ｐｅ.ValueDB == 0
              && this.追加荷重Ｓ.ValueDB == 0) {
            val = "";
          }

          this.SetValueString(val, "追加荷重名称");
          if(val == "") {
            this.追加荷重名称.SetValue("");    // 削除をHUBへ伝えるため一旦DIFFを作りたい
          }
        },
        AdjustObjectValue = (string val) => {
          // On a floor where isEnabled通し束 is false, the name is always adjusted to an empty
          // string.
          if(this.isEnabled通し束 == false) {
            val = "";
          }
          return val;
        },
        // プロパティグリッドの GridObject.Isenabled に使うだけなのでモードをそのまま返します。
        IsModeInput = () => this.IsModeInput,
        PropertyChange = (string strPropertyName) => {
          this.OnPropertyChanged(strPropertyName);
        }
      };
      // The grid name is display only: the setter discards whatever the grid sends.
      this.xIdx = new PropertyItemString("GridNameX") {
        GetObjectValue = () => this.GetValueString("GridNameX"),
        SetObjectValue = (string val) => { },
        // プロパティグリッドの GridObject.Isenabled に使うだけなのでモードをそのまま返します。
        IsModeInput = () => this.IsModeInput,
        PropertyChange = (string strPropertyName) => {
          this.OnPropertyChanged(strPropertyName);
        }
      };
      // Same as GridNameX: read only, and edits are ignored.
      this.yIdx = new PropertyItemString("GridNameY") {
        GetObjectValue = () => this.GetValueString("GridNameY"),
        SetObjectValue = (string val) => { },
        // プロパティグリッドの GridObject.Isenabled に使うだけなのでモードをそのまま返します。
        IsModeInput = () => this.IsModeInput,
        PropertyChange = (string strPropertyName) => {
          this.OnPropertyChanged(strPropertyName);
        }
      };

      // Enabled only when the current floor is not the bottom floor.
      this.IsEnabled = this.isEnabled通し束;
      // SetCurFloor applies the same floor rule again and, in input mode, may reset 通し束, so it
      // must run after the items above exist.
      this.SetCurFloor((FloorDef)this.cadYousoDB.cadEnv.CurFloor);
      this.OnPropertyChanged();

      // Returns the base's item count, not the number of property items built here.
      return this.Items.Count;
    }

    // SelectItems.Count == 1 で使われます
    public override void OnPropertyChanged()
    {
      // Names must match the property names declared below, so "xIdx" and "yIdx" are used rather
      // than the GridNameX and GridNameY keys.
      this.OnPropertyChanged("xIdx");
      this.OnPropertyChanged("yIdx");
      this.OnPropertyChanged("isEnabled通し束");
      this.OnPropertyChanged("通し束");
      this.OnPropertyChanged("追加荷重Ｇ");
      this.OnPropertyChanged("追加荷重Ｐ");
      this.OnPropertyChanged("追加荷重Ｐｅ");
      this.OnPropertyChanged("追加荷重Ｓ");
      this.OnPropertyChanged("追加荷重名称");
    }

    [Browsable(false)]
    override public bool IsModeInput {
      get {
        return this.IsModeInput_;
      }
      set {
        // Only a real change is passed to the base and stored in IsModeInput_.
        if(this.IsModeInput_ != value) {
          // フィールド同士の処理で Items の GUI更新が必要（更新モードなら Item なし）
          base.IsModeInput = value;
          this.IsModeInput_ = value;
        }
        // This check runs on every set, even when the mode is unchanged, so switching to input
        // mode on the bottom floor clears 通し束.
        if(this.IsModeInput && this.isEnabled通し束 == false) {
          this.通し束.SetValue(false);
        }
      }
    }

    public bool isEnabled通し束 {
      get {
        // CurFloor is read and cast on each access, so the result follows the current floor rather
        // than a cached value.
        FloorDef floor = (FloorDef)this.cadYousoDB.cadEnv.CurFloor;
        return !floor.isBottomFloor;
      }
    }

    /// <summary>
    /// These reference properties stay null until SetItems succeeds; SetCurFloor and IsModeInput
    /// dereference 通し束.
    /// </summary>
    public PropertyItemIntBool 通し束 { get; set; }
    public PropertyItemRealReal 追加荷重Ｇ { get; set; }
    public PropertyItemRealReal 追加荷重Ｐ { get; set; }
    public PropertyItemRealReal 追加荷重Ｐｅ { get; set; }
    public PropertyItemRealReal 追加荷重Ｓ { get; set; }
    public PropertyItemString 追加荷重名称 { get; set; }
    public PropertyItemString xIdx { get; set; }
    public PropertyItemString yIdx { get; set; }
  }
}
