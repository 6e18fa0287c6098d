/*
 * Supplies a property grid for one or more selected BUZAIX地中梁長期 elements. SetItems loads the
 * selection through the base class and then builds one property item per exposed field. Each item
 * reads and writes its field by name through GetValue and SetValue, and OnPropertyChanged then
 * refreshes every binding. UpdateSource lets the base class do its work first. When 調整値1 was
 * changed, it recomputes スパン on each element and calls SetItems again so the grid shows the new
 * spans. GetProperties hides スパン and 調整値1 while the grid is in input mode.
 */
using GARROLIN;
using static GARROLIN.JDT.SecKISO_BUZAIX;
using GARROLIN.YousoUI;
using System;
using System.Linq;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace UI
{
    /// <summary>
    /// The Xceed PropertyGrid orders categories by these numbers, so 基本 (1) sorts before 位置座標 (98)
    /// and 機能 (99).
    /// </summary>
    [CategoryOrder("基本", 1)]
    [CategoryOrder("位置座標", 98)]
    [CategoryOrder("機能", 99)]
    public class UCPropertyTabPropertyGridBUZAIX地中梁長期Stub : UCPropertyTabPropertyGridBase<CadYousoBUZAIX地中梁長期, BUZAIX地中梁長期>
    {
        public PropertyItemIntBool 計算対象 { get; set; }

        public PropertyItemString タイトル { get; set; }

        /// <summary>
        /// These items are assigned only in SetItems, and only after the base class accepts at
        /// least one element. Until then they hold nothing, or the items from an earlier call.
        /// </summary>
        public PropertyItemRealReal 接地圧負担幅 { get; set; }
        public PropertyItemRealReal 梁せい { get; set; }
        public PropertyItemRealReal 梁幅 { get; set; }
        public PropertyItemRealReal スパン { get; set; }
        public PropertyItemRealReal dt { get; set; }
        public PropertyItemInt 上部主筋 { get; set; }
        public PropertyItemInt 下部主筋 { get; set; }
        public PropertyItemInt ST { get; set; }
        public PropertyItemRealReal 調整値1 { get; set; }

        /// <summary>
        /// The grid position and length items are display only, because their setters in SetItems
        /// discard any input.
        /// </summary>
        public PropertyItemString xIdx1 { get; set; }
        public PropertyItemString yIdx1 { get; set; }
        public PropertyItemString xIdx2 { get; set; }
        public PropertyItemString yIdx2 { get; set; }
        public PropertyItemString Length { get; set; }

        /// <summary>
        /// Value and text pairs are copied from CadYousoBUZAIX.Choices主筋 and ChoicesST. The
        /// projection is rebuilt on every read, since the property has no backing field and Select
        /// is deferred.
        /// </summary>
        public System.Collections.Generic.IEnumerable<Tuple<int, string>> lst主筋 => CadYousoBUZAIX.Choices主筋.Select(a => new Tuple<int, string>(a.Item1, a.Item2));
        public System.Collections.Generic.IEnumerable<Tuple<int, string>> lstST => CadYousoBUZAIX.ChoicesST.Select(a => new Tuple<int, string>(a.Item1, a.Item2));

        public UCPropertyTabPropertyGridBUZAIX地中梁長期Stub() : base()
        {
        }
        public override int UpdateSource()
        {
            // The base call comes first, and its return value is what this method returns,
            // whatever happens in the span step below.
            int nRet = base.UpdateSource();
            bool bSet = false;
            if (this.調整値1.IsUpdate)
            {
                // ToList fixes the set of elements before any of them is changed.
                foreach (var item in Items.Select(a => a.jdtItem as BUZAIX地中梁長期).ToList())
                {
                    // Each span is the element's LengthReal divided by 1000, plus the adjustment.
                    // For example, a LengthReal of 6000 with 調整値1 of 0.5 gives 6 + 0.5 = 6.5.
                    item.スパン = item.LengthReal/ 1000d +this.調整値1.ValueDB.Value;
                }
                bSet = true;
            }
            if (bSet)
            {
                // スパンを更新する         
                SetItems(this.cadYousoDB, this.Items.ToList());
            }
            return nRet;
        }
        /// <summary>
        /// データセット
        /// </summary>
        public override int SetItems(CadYousoDB cadYousoDB, System.Collections.Generic.IEnumerable<CadYousoBUZAIX地中梁長期> items)
        {
            // When the base class takes no items, nothing is built and 0 is returned. Otherwise
            // the count of Items is returned at the end.
            if (base.SetItems(cadYousoDB, items) < 1) { return 0; }
            // Items hold callbacks rather than values. GetObjectValue and SetObjectValue pass the
            // field name to GetValue and SetValue, so that string must match the element's field.
            // IsModeInput and PropertyChange point back to this grid.
            this.計算対象 = new PropertyItemIntBool("計算対象")
            {
                GetObjectValue = (() => this.GetValue<int>("計算対象")),
                SetObjectValue = (s) => this.SetValue<int>(s, "計算対象"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
                CBNameForView = () => "計算対象",
            };
            this.タイトル = new PropertyItemString("タイトル")
            {
                GetObjectValue = (() => this.GetValueString("タイトル")),
                SetObjectValue = (s) => this.SetValueString(s, "タイトル"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
            };
            // Numeric items accept values from -1e8 to 1e8 and round half away from zero for
            // display. The format 0.### shows at most three decimals and drops trailing zeros, so
            // 2.500 appears as 2.5 and 3.000 as 3.
            this.接地圧負担幅 = new PropertyItemRealString("接地圧負担幅")
            {
                strFormat = "0.###",
                DigitsUI = 3,
                RoundModeUI = System.MidpointRounding.AwayFromZero,
                MinValue = -1e+8,
                MaxValue = 1e+8,
                GetObjectValue = (() => this.GetValue<double>("接地圧負担幅")),
                SetObjectValue = (s) => this.SetValue<double>(s, "接地圧負担幅"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
            };
            // 梁せい, 梁幅 and dt use one display digit, so 0.# shows 450.0 as 450 and 12.25 rounded
            // away from zero as 12.3.
            this.梁せい = new PropertyItemRealString("梁せい")
            {
                strFormat = "0.#",
                DigitsUI = 1,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = -1e+8,
                MaxValue = 1e+8,
                GetObjectValue = (() => this.GetValue<double>("梁せい")),
                SetObjectValue = (s) => this.SetValue<double>(s, "梁せい"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
            };
            this.梁幅 = new PropertyItemRealString("梁幅")
            {
                strFormat = "0.#",
                DigitsUI = 1,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = -1e+8,
                MaxValue = 1e+8,
                GetObjectValue = (() => this.GetValue<double>("梁幅")),
                SetObjectValue = (s) => this.SetValue<double>(s, "梁幅"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
            };
            // スパン and 調整値1 also set DigitsDB and RoundModeDB, rounding to three digits half away
            // from zero on the DB side as well as in the UI.
            this.スパン = new PropertyItemRealString("スパン")
            {
                RoundModeDB = MidpointRounding.AwayFromZero,
                DigitsDB = 3,
                strFormat = "0.###",
                DigitsUI = 3,
                RoundModeUI = System.MidpointRounding.AwayFromZero,
                MinValue = -1e+8,
                MaxValue = 1e+8,
                GetObjectValue = (() => this.GetValue<double>("スパン")),
                SetObjectValue = (s) => this.SetValue<double>(s, "スパン"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
            };
            this.dt = new PropertyItemRealString("dt")
            {
                strFormat = "0.#",
                DigitsUI = 1,
                RoundModeUI = System.MidpointRounding.AwayFromZero,
                MinValue = -1e+8,
                MaxValue = 1e+8,
                GetObjectValue = (() => this.GetValue<double>("dt")),
                SetObjectValue = (s) => this.SetValue<double>(s, "dt"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
            };
            // The 主筋 and ST items show text from CadYousoBUZAIX for the current UI value instead
            // of the bare number.
            this.上部主筋 = new PropertyItemInt("上部主筋")
            {
                GetObjectValue = (() => this.GetValue<int>("上部主筋")),
                SetObjectValue = (s) => this.SetValue<int>(s, "上部主筋"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
                CBValueForView = () => CadYousoBUZAIX.Get主筋Text(this.上部主筋.ValueUI),
            };
            this.下部主筋 = new PropertyItemInt("下部主筋")
            {
                GetObjectValue = (() => this.GetValue<int>("下部主筋")),
                SetObjectValue = (s) => this.SetValue<int>(s, "下部主筋"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
                CBValueForView = () => CadYousoBUZAIX.Get主筋Text(this.下部主筋.ValueUI),
            };
            this.ST = new PropertyItemInt("ST")
            {
                GetObjectValue = (() => this.GetValue<int>("ST")),
                SetObjectValue = (s) => this.SetValue<int>(s, "ST"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
                CBValueForView = () => CadYousoBUZAIX.GetSTText(this.ST.ValueUI),
            };
            // PreValueDB takes the value 調整値1 has at the moment the item is built, before any edit
            // is made in this grid.
            this.調整値1 = new PropertyItemRealString("調整値1")
            {
                RoundModeDB = MidpointRounding.AwayFromZero,
                DigitsDB = 3,
                strFormat = "0.###",
                DigitsUI = 3,
                RoundModeUI = System.MidpointRounding.AwayFromZero,
                MinValue = -1e+8,
                MaxValue = 1e+8,
                GetObjectValue = (() => this.GetValue<double>("調整値1")),
                SetObjectValue = (s) => this.SetValue<double>(s, "調整値1"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
                PreValueDB = this.GetValue<double>("調整値1"),
            };
            // This item reads the field GridNameX1, but the grid property is named xIdx1. Change
            // notification below uses the property name, not the field name.
            this.xIdx1 = new PropertyItemString("GridNameX1")
            {
                GetObjectValue = (() => this.GetValueString("GridNameX1")),
                SetObjectValue = (s) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
            };
            this.yIdx1 = new PropertyItemString("GridNameY1")
            {
                GetObjectValue = (() => this.GetValueString("GridNameY1")),
                SetObjectValue = (s) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
            };
            this.xIdx2 = new PropertyItemString("GridNameX2")
            {
                GetObjectValue = (() => this.GetValueString("GridNameX2")),
                SetObjectValue = (s) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
            };
            this.yIdx2 = new PropertyItemString("GridNameY2")
            {
                GetObjectValue = (() => this.GetValueString("GridNameY2")),
                SetObjectValue = (s) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
            };
            // Length is shown as a string read from the Length field, and the no-op setter means
            // edits never reach the element.
            this.Length = new PropertyItemString("Length")
            {
                GetObjectValue = (() => this.GetValueString("Length")),
                SetObjectValue = (s) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => this.OnPropertyChanged(strPropertyName),
            };

            // Notification is raised once, after all items are replaced, so bindings pick up the
            // new objects together.
            OnPropertyChanged();
            return Items.Count;
        }
        public override System.ComponentModel.PropertyDescriptorCollection GetProperties()
        {
            // Filtering works on the collection returned by the base class. The second argument to
            // Find makes the name lookup ignore case.
            var resCol = base.GetProperties();
            // 編集モードのときは
            if (IsModeInput)
            {
                // プロパティのフィルタリングを行う
                var target = resCol.Find("調整値1", true);
                // Removing the descriptors hides 調整値1 and スパン only in input mode. Outside it both
                // appear, and UpdateSource can still change スパン when 調整値1 is updated.
                if (target != null) { resCol.Remove(target); }

                target = resCol.Find("スパン", true);
                if (target != null) { resCol.Remove(target); }
            }

            return resCol;
        }
        public override void OnPropertyChanged()
        {
            // All sixteen item properties are raised by name. A new item property needs a line
            // here, or the grid will not refresh it after SetItems. lst主筋 and lstST are not
            // raised.
            OnPropertyChanged("計算対象");
            OnPropertyChanged("タイトル");
            OnPropertyChanged("xIdx1");
            OnPropertyChanged("yIdx1");
            OnPropertyChanged("xIdx2");
            OnPropertyChanged("yIdx2");
            OnPropertyChanged("Length");
            OnPropertyChanged("接地圧負担幅");
            OnPropertyChanged("梁せい");
            OnPropertyChanged("梁幅");
            OnPropertyChanged("スパン");
            OnPropertyChanged("dt");
            OnPropertyChanged("上部主筋");
            OnPropertyChanged("下部主筋");
            OnPropertyChanged("ST");
            OnPropertyChanged("調整値1");
        }
    }
}
