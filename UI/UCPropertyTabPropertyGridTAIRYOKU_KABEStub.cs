/*
 * Builds the property grid for TAIRYOKU_KABE wall elements. SetItems creates items for the panel
 * ratio, brace size and type, wall stiffness, beam-top height, the 真壁 flag and display-only
 * location entries, each bound by attribute name. Brace size and type are coupled: a size of 0
 * forces the type to 0, both in the size setter and whenever IsModeInput is set. UpdateSource
 * writes every item back by reflection, then validates each wall and strips the brace from
 * diagonal walls unless only the panel ratio changed. The two enable flags are static and so
 * shared by every instance.
 */
using GARROLIN.YousoUI;
using GARROLIN.JDT;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace UI
{

    /// <summary>
    /// Categories are ordered by the number, not by their order here, so 横架材継ぎ手 (3) appears before
    /// 真壁 (11).
    /// </summary>
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("基本", 1)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("詳細(0:Auto)", 2)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("真壁", 11)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("筋違", 12)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("横架材継ぎ手", 3)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("出隅", 4)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("めり込み", 5)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("ほぞ寸法", 6)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("追加荷重", 7)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("β値(0:Auto)", 8)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("座屈長さ(m) 0:Auto", 9)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("柱金物", 10)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("CadBOT", 20)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("位置座標", 98)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("機能", 99)]
    public class UCPropertyTabPropertyGridTAIRYOKU_KABEStub : UCPropertyTabPropertyGridBase<CadYousoTAIRYOKU_KABE, SecTAIRYOKU_KABE.Item>
    {
        /// <summary>
        /// Static, so a change made through one grid instance is seen by all, but only the instance
        /// that changed it raises the notification.
        /// </summary>
        static bool isEnabled筋違寸法_ = true;
        /// <summary>
        /// Choices for the panel ratio, 0.0 to 10.0 in steps of 0.5, 21 entries.
        /// </summary>
        public System.Collections.Generic.List<string> lst面材 { get; } =
            new System.Collections.Generic.List<string>() { "0.0", "0.5", "1.0", "1.5", "2.0", "2.5", "3.0", "3.5", "4.0", "4.5", "5.0", "5.5", "6.0", "6.5", "7.0", "7.5", "8.0", "8.5", "9.0", "9.5", "10.0" };
        /// <summary>
        /// The index of each entry is the stored brace-type value: 0 is Z, 1 is N, 2 is X.
        /// </summary>
        public System.Collections.Generic.List<string> lst筋違タイプ { get; } =
            new System.Collections.Generic.List<string>() { "Z(シングル 右肩上がり)", "N(シングル 右肩下がり)", "X(ダブル)" };
        /// <summary>
        /// The index is the stored brace-size value; index 0 means no brace, which forces the brace
        /// type to 0.
        /// </summary>
        public System.Collections.Generic.List<string> lst筋違寸法 { get; } =
            new System.Collections.Generic.List<string>() { " なし", "A - 15 x 90", "B - 30 x 90", "C - 45 x 90", "D - 90 x 90", "E - SRφ9" };
        /// <summary>
        /// Stiffness choices as text; 0 is displayed as "Auto" through proxy壁の剛性.
        /// </summary>
        public System.Collections.Generic.List<string> lst壁の剛性 { get; } =
            new System.Collections.Generic.List<string>() { "0", "120", "150" };


        public UCPropertyTabPropertyGridTAIRYOKU_KABEStub()
        {
        }

        /// <summary>
        /// Notifies only when the value actually changes.
        /// </summary>
        public bool isEnabled筋違寸法
        {
            get { return isEnabled筋違寸法_; }
            set
            {
                if (isEnabled筋違寸法_ != value)
                {
                    isEnabled筋違寸法_ = value;
                    OnPropertyChanged("isEnabled筋違寸法");
                }
            }
        }
        static bool isEnabled筋違タイプ_ = true;
        public bool isEnabled筋違タイプ
        {
            get { return isEnabled筋違タイプ_; }
            set
            {
                if (isEnabled筋違タイプ_ != value)
                {
                    isEnabled筋違タイプ_ = value;
                    OnPropertyChanged("isEnabled筋違タイプ");
                }
            }
        }

        /// <summary>
        /// Browsable(false) keeps this flag out of the grid rows.
        /// </summary>
        [Browsable(false)]
        public override bool IsModeInput
        {
            get
            {
                return IsModeInput_;
            }
            // The base setter runs only on a real change, but the checks below run on every
            // assignment.
            set
            {
                if (this.IsModeInput_ != value)
                {
                    base.IsModeInput = value;
                }
                // Entering input mode re-enables both brace fields, since they share static flags
                // that another instance may have switched off.
                if (IsModeInput == true)
                {
                    isEnabled筋違寸法 = isEnabled筋違タイプ = true;
                }
                // The null check guards the cast; with no brace selected (0) the type is reset to
                // 0 so no brace shape remains without a brace.
                if (筋違寸法.GetValue() != null && (int)筋違寸法.GetValue() == 0)
                {
                    筋違タイプ.SetValue(0);
                }
            }
        }
        public PropertyItemRealReal 面材 { get; set; }
        public PropertyItemInt 筋違寸法 { get; set; }
        public PropertyItemInt 筋違タイプ { get; set; }
        public PropertyItemInt 壁の剛性 { get; set; }
        /// <summary>
        /// Maps stiffness 0 to "Auto" and back, and returns an empty string when there is no item
        /// or value. Any other text goes through TextBoxValue, so "Auto" sets ValueUI to 0 while
        /// "150" is passed as text. The setter compares against the getter's current text, so
        /// assigning the same text does nothing and raises no notification.
        /// </summary>
        public string proxy壁の剛性            {            get            {                if ((壁の剛性 == null) || (!壁の剛性.ValueUI.HasValue))                {                    return "";                }                switch (壁の剛性.ValueUI.Value)                {                    case 0:                        return "Auto";                    default:                        return 壁の剛性.TextBoxValue;                }            }            set            {                if (this.proxy壁の剛性 != value)                {                    switch (value)                    {                        case "Auto":                            壁の剛性.ValueUI = 0;                            break;                        default:                            壁の剛性.TextBoxValue = value;                            break;                    }                    OnPropertyChanged("proxy壁の剛性");                }            }        }
        public PropertyItemRealReal 横架材天端間高さ { get; set; }
        public PropertyItemBoolBool 真壁 { get; set; }
        public PropertyItemString xIdx1 { get; set; }
        public PropertyItemString yIdx1 { get; set; }
        public PropertyItemString xIdx2 { get; set; }
        public PropertyItemString yIdx2 { get; set; }
        public PropertyItemString Length { get; set; }

        /// <summary>
        /// Returns how many property items reported an update; clearing braces on diagonal walls is
        /// not counted.
        /// </summary>
        public override int UpdateSource()
        {
            int ret = 0;
            bool b面材属性均等 = true;
            string 均等でなかった属性名称 = "";
            // Scans every public property, but only those holding an IPropertyItem are updated;
            // the lists and flags give null from the cast and are skipped.
            foreach (PropertyInfo memInf in GetType().GetProperties().ToList())
            {
                IPropertyItem property;
                property = memInf.GetValue(this) as IPropertyItem;
                if (property != null)
                {
                    bool updated = property.UpdateSource();
                    ret += updated ? 1 : 0;
                    if (updated)
                    {
                        // Holds the name of the last item that updated; it is only read when
                        // exactly one item updated, so it is then the only one.
                        均等でなかった属性名称 = property.Name;
                    }
                }
            }
            // If only the panel ratio changed, the diagonal-brace check is skipped. If only 面材 was
            // edited, ret is 1 and the flag becomes false. If 面材 and 真壁 both changed, ret is 2 and
            // the check runs.
            if (ret == 1 && 均等でなかった属性名称 == "面材") { b面材属性均等 = false; } //面材属性以外が均等ならスルー

            foreach (CadYousoTAIRYOKU_KABE item in this.Items)
            {
                // Runs for every wall whether or not the diagonal check below is skipped.
                item.Validation();//180615筋違いを除去するため必要
                // A wall is diagonal when its two end points differ in both the x and the y grid
                // index. For example, (1,1) to (3,2) is diagonal, but (1,1) to (3,1) is not.
                if (b面材属性均等 && item.item.Pos[0].x.idx != item.item.Pos[1].x.idx && item.item.Pos[0].y.idx != item.item.Pos[1].y.idx)
                {
                    // The size is cleared and the message issued for every diagonal wall in the
                    // selection, whether or not it had a brace.
                    item.item.筋違寸法 = 0;
                    CadOperate.Common.ErrorInfo(Main.MainWindow.mainWindow.cadEnv, "筋違の有る斜めの壁は使用出来ません。　無視されました。");
                    //183106筋違いは使用できない旨の警告を出力する
                }
            }
            return ret;
        }


        public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoTAIRYOKU_KABE> items)
        {
            // Nothing is built when the base accepts no elements.
            if (base.SetItems(cadYousoDB, items) < 1) { return 0; }
            // Each new selection starts with both brace fields enabled.
            this.isEnabled筋違寸法 = true;
            this.isEnabled筋違タイプ = true;

            // Bound to the attribute 面材壁倍率 and limited to 0–30 with one decimal. F1 shows 3 as
            // "3.0" and 2.5 as "2.5".
            this.面材 = new PropertyItemRealReal("面材")
            {
                strFormat = "F1",
                DigitsUI = 1,
                DigitsDB = 1,
                RoundModeUI = MidpointRounding.AwayFromZero,
                RoundModeDB = MidpointRounding.AwayFromZero,
                SingleRoundModeUI = true,
                SingleRoundModeDB = true,
                MinValue = 0,
                MaxValue = 30,
                GetObjectValue = () => this.GetValue<double>("面材壁倍率"),
                SetObjectValue = val => this.SetValue<double>(val, "面材壁倍率"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
                CBValueForView = () => 面材.TextBoxValue,
            };

            // Writing a size of 0 also resets the brace type to 0. The view text is the list entry
            // whose index equals ValueUI, so 2 shows "B - 30 x 90".
            this.筋違寸法 = new PropertyItemInt("筋違寸法")
            {
                GetObjectValue = () => this.GetValue<int>("筋違寸法"),
                SetObjectValue = val => { this.SetValue<int>(val, "筋違寸法"); if (val == 0) { 筋違タイプ.SetValue(0); } },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
                CBValueForView = () => ListValueForView(筋違寸法.ValueUI, lst筋違寸法.Select((a, idx) => Tuple.Create(idx, a))),
            };

            // Shown as the list entry at index ValueUI, so 1 shows "N(シングル 右肩下がり)".
            this.筋違タイプ = new PropertyItemInt("筋違タイプ")
            {
                GetObjectValue = () => this.GetValue<int>("筋違タイプ"),
                SetObjectValue = val => { this.SetValue<int>(val, "筋違タイプ"); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = strPropertyName =>
                {
                    OnPropertyChanged(strPropertyName);
                    // After notifying, a non-zero type is reset to 0 when the brace size has no DB
                    // value.
                    if (筋違タイプ.ValueDB.GetValueOrDefault() != 0)
                    {
                        if (筋違寸法.ValueDB.HasValue == false)
                        {
                            筋違タイプ.SetValue(0);
                        }
                    }
                },
                CBValueForView = () => ListValueForView(筋違タイプ.ValueUI, lst筋違タイプ.Select((a, idx) => Tuple.Create(idx, a))),
            };

            // Bound to the attribute 変位角, whole numbers within ±9999.
            this.壁の剛性 = new PropertyItemInt("壁の剛性")
            {
                strFormat = "0",
                DigitsUI = 0,
                DigitsDB = 0,
                RoundModeUI = MidpointRounding.ToEven,
                RoundModeDB = MidpointRounding.ToEven,
                MinValue = -9999,
                MaxValue = 9999,
                GetObjectValue = () => this.GetValue<int>("変位角"),
                SetObjectValue = val => this.SetValue<int>(val, "変位角"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
                CBValueForView = () => 壁の剛性.TextBoxValue,
            };

            // The 0.0## format shows one to three decimals: 3 becomes "3.0" and 2.85 stays "2.85".
            this.横架材天端間高さ = new PropertyItemRealReal("横架材天端間高さ")
            {
                strFormat = "0.0##",
                DigitsUI = 3,
                RoundModeUI = MidpointRounding.AwayFromZero,

                MinValue = -1e9,
                MaxValue = 1e9,
                GetObjectValue = () => this.GetValue<double>("横架材天端間高さ"),
                SetObjectValue = val => this.SetValue<double>(val, "横架材天端間高さ"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
            };

            this.真壁 = new PropertyItemBoolBool("真壁")
            {
                GetObjectValue = () => this.GetValue<bool>("真壁"),
                SetObjectValue = val => this.SetValue<bool>(val, "真壁"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
            };

            // The location entries only display values; their setters ignore input.
            this.xIdx1 = new PropertyItemString("GridNameX1")
            {
                GetObjectValue = () => this.GetValueString("GridNameX1"),
                SetObjectValue = val => { }, // nothing
                IsModeInput = () => this.IsModeInput,
                PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
            };

            this.yIdx1 = new PropertyItemString("GridNameY1")
            {
                GetObjectValue = () => this.GetValueString("GridNameY1"),
                SetObjectValue = val => { }, // nothing
                IsModeInput = () => this.IsModeInput,
                PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
            };

            this.xIdx2 = new PropertyItemString("GridNameX2")
            {
                GetObjectValue = () => this.GetValueString("GridNameX2"),
                SetObjectValue = val => { }, // nothing
                IsModeInput = () => this.IsModeInput,
                PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
            };

            this.yIdx2 = new PropertyItemString("GridNameY2")
            {
                GetObjectValue = () => this.GetValueString("GridNameY2"),
                SetObjectValue = val => { }, // nothing
                IsModeInput = () => this.IsModeInput,
                PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
            };

            this.Length = new PropertyItemString("Length")
            {
                GetObjectValue = () => this.GetValueString("Length"),
                SetObjectValue = val => { }, // nothing
                IsModeInput = () => this.IsModeInput,
                PropertyChange = strPropertyName => OnPropertyChanged(strPropertyName),
            };

            // Raised after all items exist, so each binding sees the new objects.
            this.OnPropertyChanged();


            return this.Items.Count;
        }
        /// <summary>
        /// Also raises the enable flags and proxy壁の剛性, which are not property items, so the
        /// controls that depend on them refresh as well.
        /// </summary>
        public override void OnPropertyChanged()
        {
            this.OnPropertyChanged("xIdx1");
            this.OnPropertyChanged("yIdx1");
            //X2対応
            this.OnPropertyChanged("xIdx2");
            //Y2対応
            this.OnPropertyChanged("yIdx2");
            //Length対応
            this.OnPropertyChanged("Length");


            this.OnPropertyChanged("面材");
            this.OnPropertyChanged("isEnabled筋違寸法");
            this.OnPropertyChanged("isEnabled筋違タイプ");
            this.OnPropertyChanged("筋違寸法");
            this.OnPropertyChanged("筋違タイプ");
            this.OnPropertyChanged("壁の剛性");
            this.OnPropertyChanged("proxy壁の剛性");
            this.OnPropertyChanged("横架材天端間高さ");
            this.OnPropertyChanged("真壁");
        }
    }
}
