/*
 * Builds the property-grid rows for the selected BUZAIX偏芯布基礎 elements and writes an adjusted 基礎長さ
 * back to their data items. SetItems hands the selection to the base class, then creates one
 * property item per field, and finally raises change notices for all of them. Each item reads and
 * writes its value through the base GetValue/SetValue helpers by a string key. UpdateSource runs
 * the base write-back first; when 調整値1 has been edited, it recomputes 基礎長さ on every item and calls
 * SetItems again so the rows show the new numbers. A second class opens a property tab that hosts
 * a UCPropertyTabPropertyGridBUZAIX布基礎 grid.
 */
using GARROLIN.YousoUI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace UI
{
#region BUZAIX偏芯布基礎 -------------------------------------

    /// <summary>
    /// Binds the grid to CadYousoBUZAIX偏芯布基礎 elements and their BUZAIX偏芯布基礎 data items. The
    /// CategoryOrder weights sort the grid's categories in ascending order, so 基本 (1) comes before
    /// 位置座標 (98) and 機能 (99).
    /// </summary>
    [CategoryOrder("基本", 1)]
    [CategoryOrder("位置座標", 98)]
    [CategoryOrder("機能", 99)]
    public class UCPropertyTabPropertyGridBUZAIX偏芯布基礎Stub : UCPropertyTabPropertyGridBase<CadYousoBUZAIX偏芯布基礎, GARROLIN.JDT.SecKISO_BUZAIX.BUZAIX偏芯布基礎>
    {
        public UCPropertyTabPropertyGridBUZAIX偏芯布基礎Stub() : base() { }
        #region 入力とソースDB --------------------
        /// <summary>
        /// The base result is returned unchanged; the extra work only adjusts the data items and
        /// rebuilds the rows.
        /// </summary>
        public override int UpdateSource()
        {
            // The base write-back goes first, so the recomputation below works on items the base
            // has already updated.
            int ret = base.UpdateSource();
            bool mode = false;
            // IsUpdate on 調整値1 gates the recomputation; if only other fields changed, no item's
            // 基礎長さ is touched and no rebuild happens.
            if (調整値1.IsUpdate)
            {
                // ToList snapshots the cast items before any of them is modified.
                foreach (var itemItem in Items
                    .Select(a => a.jdtItem as GARROLIN.JDT.SecKISO_BUZAIX.BUZAIX偏芯布基礎)
                    .ToList())
                {
                    // LengthReal is divided by 1000 and the adjustment is added, so LengthReal
                    // 6000 with 調整値1 0.5 gives 基礎長さ 6.5. Every item in the selection gets the same
                    // adjustment.
                    itemItem.基礎長さ = itemItem.LengthReal / 1000
                        + 調整値1.ValueDB.Value;
                }
                mode = true;
            }
            if (mode)
            {
                // Rebuilding through SetItems recreates each property item, so the grid reads the
                // new 基礎長さ values and 調整値1 gets a fresh PreValueDB.
                SetItems(cadYousoDB, Items.ToList());
            }
            return ret;
        }
        #endregion
        public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoBUZAIX偏芯布基礎> items)
        {
            // When the base reports no items, 0 is returned before any property item is built, so
            // the properties keep whatever they held before.
            if (base.SetItems(cadYousoDB, items) < 1)
            {
                return 0;
            }

            // Each item below ties a grid row to one field key. GetObjectValue and SetObjectValue
            // go through the base helpers by that key, IsModeInput follows the grid's input mode,
            // and PropertyChange forwards notices to this grid.
            計算対象 = new PropertyItemIntBool("計算対象")
            {
                GetObjectValue = () => GetValue<int>("計算対象"),
                SetObjectValue = (int val) => this.SetValue<int>(val, "計算対象"),
                IsModeInput = () => IsModeInput,
                PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
                CBNameForView = () => { return "計算対象"; },
            };

            タイトル = new PropertyItemString("タイトル")
            {
                GetObjectValue = () => GetValueString("タイトル"),
                SetObjectValue = (string val) => SetValueString(val, "タイトル"),
                IsModeInput = () => IsModeInput,
                PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            // The numeric rows share the same settings: they show up to two decimals, round
            // midpoints away from zero (2.125 becomes 2.13, not 2.12), and are limited to the
            // range -1e8 to 1e8.
            合計軸力 = new PropertyItemRealReal("合計軸力")
            {
                strFormat = "0.##",
                DigitsUI = 2,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = -1.0E+08,
                MaxValue = 1.0E+08,
                GetObjectValue = () => GetValue<double>("合計軸力"),
                SetObjectValue = (double val) => this.SetValue<double>(val, "合計軸力"),
                IsModeInput = () => IsModeInput,
                PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            //ねじり基礎長さ -------------------
            ねじり基礎長さ = new PropertyItemRealReal("ねじり基礎長さ")
            {
                strFormat = "0.##",
                DigitsUI = 2,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = -1.0E+08,
                MaxValue = 1.0E+08,
                GetObjectValue = () => GetValue<double>("ねじり基礎長さ"),
                SetObjectValue = (double val) => this.SetValue<double>(val, "ねじり基礎長さ"),
                IsModeInput = () => IsModeInput,
                PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            //基礎長さ --------------------
            基礎長さ = new PropertyItemRealReal("基礎長さ")
            {
                strFormat = "0.##",
                DigitsUI = 2,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = -1.0E+08,
                MaxValue = 1.0E+08,
                GetObjectValue = () => GetValue<double>("基礎長さ"),
                SetObjectValue = (double val) => this.SetValue<double>(val, "基礎長さ"),
                IsModeInput = () => IsModeInput,
                PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            dt = new PropertyItemRealReal("dt")
            {
                strFormat = "0.##",
                DigitsUI = 2,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = -1.0E+08,
                MaxValue = 1.0E+08,
                GetObjectValue = () => GetValue<double>("dt"),
                SetObjectValue = (double val) => this.SetValue<double>(val, "dt"),
                IsModeInput = () => IsModeInput,
                PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            // PreValueDB keeps the value 調整値1 had when the rows were built; it is read once at
            // construction rather than through the getter lambda.
            調整値1 = new PropertyItemRealReal("調整値1")
            {
                strFormat = "0.##",
                DigitsUI = 2,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = -1.0E+08,
                MaxValue = 1.0E+08,
                GetObjectValue = () => GetValue<double>("調整値1"),
                SetObjectValue = (double val) => this.SetValue<double>(val, "調整値1"),
                IsModeInput = () => IsModeInput,
                PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
                PreValueDB = GetValue<double>("調整値1"),
            };

            // The grid-name rows and Length discard whatever is typed, since their setters are
            // empty; they only display the values read by key. xIdx1 and yIdx1 read GridNameX1 and
            // GridNameY1, and xIdx2 and yIdx2 read the second pair.
            xIdx1 = new PropertyItemString("GridNameX1")
            {
                GetObjectValue = () => GetValueString("GridNameX1"),
                SetObjectValue = (string val) => { },
                IsModeInput = () => IsModeInput,
                PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            yIdx1 = new PropertyItemString("GridNameY1")
            {
                GetObjectValue = () => GetValueString("GridNameY1"),
                SetObjectValue = (string val) => { },
                IsModeInput = () => IsModeInput,
                PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            xIdx2 = new PropertyItemString("GridNameX2")
            {
                GetObjectValue = () => GetValueString("GridNameX2"),
                SetObjectValue = (string val) => { },
                IsModeInput = () => IsModeInput,
                PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            yIdx2 = new PropertyItemString("GridNameY2")
            {
                GetObjectValue = () => GetValueString("GridNameY2"),
                SetObjectValue = (string val) => { },
                IsModeInput = () => IsModeInput,
                PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            Length = new PropertyItemString("Length")
            {
                GetObjectValue = () => GetValueString("Length"),
                SetObjectValue = (string val) => { },
                IsModeInput = () => IsModeInput,
                PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            // All rows are new objects at this point, so every binding is told to re-read them.
            OnPropertyChanged();

            // Returns the item count held by the base after the selection was applied.
            return Items.Count;
        }
        /// <summary>
        /// Raises one notice per property, covering each of the twelve rows declared below. A row
        /// missing from this list would leave its binding pointing at the old item after SetItems.
        /// </summary>
        public override void OnPropertyChanged()
        {
            OnPropertyChanged(nameof(計算対象));
            OnPropertyChanged(nameof(タイトル));
            OnPropertyChanged(nameof(xIdx1));
            OnPropertyChanged(nameof(yIdx1));
            OnPropertyChanged(nameof(xIdx2));
            OnPropertyChanged(nameof(yIdx2));
            OnPropertyChanged(nameof(合計軸力));
            OnPropertyChanged(nameof(基礎長さ));
            OnPropertyChanged(nameof(ねじり基礎長さ));
            OnPropertyChanged(nameof(dt));
            // Length is in this list too. After a rebuild, a view bound to it is told to
            // refresh by this method.
            OnPropertyChanged(nameof(調整値1));
            OnPropertyChanged(nameof(Length));
        }
        #region プロパティ --------------------
        /// <summary>
        /// Each row is reassigned on every successful SetItems call, so any reference held to an
        /// old row goes stale after a rebuild.
        /// </summary>
        public PropertyItemIntBool 計算対象 { get; set; }
        public PropertyItemString タイトル { get; set; }
        public PropertyItemRealReal 合計軸力 { get; set; }
        public PropertyItemRealReal 基礎長さ { get; set; }
        public PropertyItemRealReal ねじり基礎長さ { get; set; }
        public PropertyItemRealReal dt { get; set; }
        public PropertyItemRealReal 調整値1 { get; set; }
        public PropertyItemString xIdx1 { get; set; }
        public PropertyItemString yIdx1 { get; set; }
        public PropertyItemString xIdx2 { get; set; }
        public PropertyItemString yIdx2 { get; set; }
        public PropertyItemString Length { get; set; }
        #endregion
    }

    /// <summary>
    /// Property tab for BUZAIX布基礎 elements, which supplies its own grid control.
    /// </summary>
    public class UCPropertyTabBUZAIX布基礎 : UCPropertyTabBase<CadYousoBUZAIX布基礎, GARROLIN.JDT.SecKISO_BUZAIX.BUZAIX布基礎>
    {
        public override void CreateSelectedObjec()
        {
            // myProperty is set before the base call, so the base method runs with this grid
            // already in place.
            myProperty = new UCPropertyTabPropertyGridBUZAIX布基礎();
            base.CreateSelectedObjec();
        }
    }
    #endregion
}
