/*
 * Builds the property-grid rows for a selection of べた基礎 items. SetItems connects each row to
 * getters and setters on the selected items, and the grid reads the rows through the public
 * properties. Editing either 調整値 row recomputes 長辺 and 短辺 on every selected item from its real X
 * and Y lengths. Editing スラブ厚 or 仕上げ厚 looks up a matching slab type in the master list and moves
 * the スラブタイプ row to it. A static pair remembers the last database and grid instance, so only the
 * most recent instance listens for section-master changes, and those changes refresh the slab-type
 * choices.
 */
using static GARROLIN.JDT.SecKISO_BUZAIX;
using GARROLIN.YousoUI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI
{
    /// <summary>
    /// The Xceed PropertyGrid sorts category groups by these ranks, so 基本 and 断面 come first and the
    /// position and function groups sink to the bottom.
    /// </summary>
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("基本", 1)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("断面", 2)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("位置座標", 98)]
    [Xceed.Wpf.Toolkit.PropertyGrid.Attributes.CategoryOrder("機能", 99)]
    public class UCPropertyTabPropertyGridBUZAIXべた基礎Stub : UCPropertyTabPropertyGridBUZAIXBase<CadYousoBUZAIXべた基礎, BUZAIXべた基礎>
    {
        /// <summary>
        /// Shared by every instance: the database the latest SetItems subscribed to, and the
        /// instance whose handler is attached to it, so the next SetItems can detach that exact
        /// handler.
        /// </summary>
        static CadYousoDB lastCadYousoDB = null;
        static UCPropertyTabPropertyGridBUZAIXべた基礎Stub lastThis = null;

        public UCPropertyTabPropertyGridBUZAIXべた基礎Stub()
        {
        }
        /// <summary>
        /// Recomputes the long and short sides for each selected item: each real length is divided
        /// by 1000 and the matching adjustment is added. For example, LengthXReal 6000 with
        /// adjustment 0.2 gives x = 6.2, and LengthYReal 4500 with adjustment 0 gives y = 4.5, so
        /// 長辺 = 6.2 and 短辺 = 4.5. When x equals y, the else branch runs and both get the same
        /// value.
        /// </summary>
        void Update長辺短辺()
        {
            foreach (BUZAIXべた基礎 obj in Items.Select(a => a.jdtItem as BUZAIXべた基礎).ToList())
            {
                // The adjustment comes from the grid row's ValueDB when it holds a value; when it
                // is null, each item falls back to its own stored adjustment, so items with
                // different adjustments stay distinct.
                double x = obj.LengthXReal / 1000d + (this.調整値1.ValueDB ?? obj.調整値1);
                double y = obj.LengthYReal / 1000d + (this.調整値2.ValueDB ?? obj.調整値2);
                if (x > y)
                {
                    obj.長辺 = x;
                    obj.短辺 = y;
                }
                else
                {
                    obj.長辺 = y;
                    obj.短辺 = x;
                }
            }
            // The side values were written straight onto the items and bypass the rows' setters,
            // so each row's displayed text is invalidated and re-notified to make the grid read
            // the new numbers.
            this.長辺.InvalidTextBoxValue();
            this.OnPropertyChanged("長辺");
            this.短辺.InvalidTextBoxValue();
            this.OnPropertyChanged("短辺");
        }

        public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoBUZAIXべた基礎> items)
        {
            // Detaches the handler that the previous SetItems call attached. Without this, an old
            // instance would keep receiving database change events and would still be held by the
            // database.
            if (lastCadYousoDB != null && lastThis != null)
            {
                lastCadYousoDB.PropertyChanged -= lastThis.LastCadYousoDB_PropertyChanged;
            }
            lastCadYousoDB = cadYousoDB;
            lastThis = this;
            if (lastCadYousoDB != null)
            {
                lastCadYousoDB.PropertyChanged += lastThis.LastCadYousoDB_PropertyChanged;
            }
            // The base call fills Items and returns their count. With nothing selected, no rows
            // are built and the existing row properties keep whatever they held before.
            if (base.SetItems(cadYousoDB, items) < 1)
            {
                return 0;
            }
            // Each row pairs a getter and setter keyed by property name with the input-mode test
            // and a change callback. Through these, the grid reads values from and writes values
            // to the selected items.
            this.計算対象 = new PropertyItemIntBool("計算対象")
            {
                GetObjectValue = () => this.GetValue<int>("計算対象"),
                SetObjectValue = (int val) => { SetValue<int>(val, "計算対象"); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName),
                CBNameForView = () => "計算対象"
            };
            this.タイトル = new PropertyItemString("タイトル")
            {
                GetObjectValue = () => GetValueString("タイトル"),
                SetObjectValue = (string val) => { SetValueString(val, "タイトル"); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName)
            };
            // CBValueForView turns the current numeric 種別 into its display text through lst種別; 配筋
            // below does the same with lst配筋.
            this.種別 = new PropertyItemInt("種別")
            {
                GetObjectValue = () => this.GetValue<int>("種別"),
                SetObjectValue = (int val) => { SetValue<int>(val, "種別"); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName),
                CBValueForView = () => CadYousoBUZAIX.GetChoiceValueText(this.lst種別, this.種別.ValueUI),
            };
            // The UI shows and rounds the value to three decimals, away from zero at the midpoint,
            // and accepts values between -100000000 and 100000000.
            this.短辺 = new PropertyItemRealString("短辺")
            {
                strFormat = "0.###",
                DigitsUI = 3,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = (double)(-1 * 100000000),
                MaxValue = (double)(100000000),
                GetObjectValue = () => this.GetValue<double>("短辺"),
                SetObjectValue = (double val) => { SetValue<double>(val, "短辺"); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName)
            };
            this.長辺 = new PropertyItemRealString("長辺")
            {
                strFormat = "0.###",
                DigitsUI = 3,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = (double)(-1 * 100000000),
                MaxValue = (double)(100000000),
                GetObjectValue = () => this.GetValue<double>("長辺"),
                SetObjectValue = (double val) => { SetValue<double>(val, "長辺"); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName)
            };
            this.配筋 = new PropertyItemInt("配筋")
            {
                GetObjectValue = () => this.GetValue<int>("配筋"),
                SetObjectValue = (int val) => { SetValue<int>(val, "配筋"); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName),
                CBValueForView = () => CadYousoBUZAIX.GetChoiceValueText(this.lst配筋, this.配筋.ValueUI),
            };
            this.dt = new PropertyItemRealString("dt")
            {
                strFormat = "0.#",
                DigitsUI = 1,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = (double)(-1 * 100000000),
                MaxValue = (double)(100000000),
                GetObjectValue = () => this.GetValue<double>("dt"),
                SetObjectValue = (double val) => { SetValue<double>(val, "dt"); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName)
            };
            // Unlike the other numeric rows, the additional load has a lower bound of zero, so
            // negative entries fall outside its range.
            this.追加加重 = new PropertyItemRealString("追加加重")
            {
                strFormat = "0.##",
                DigitsUI = 2,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = (double)(0),
                MaxValue = (double)(100000000),
                GetObjectValue = () => this.GetValue<double>("追加加重"),
                SetObjectValue = (double val) => { SetValue<double>(val, "追加加重"); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName)
            };
            // The adjustment rows also round their stored value to three digits. Their change
            // callback then runs Update長辺短辺, so every committed adjustment immediately rewrites 長辺
            // and 短辺 on all selected items.
            this.調整値1 = new PropertyItemRealString("調整値1")
            {
                RoundModeDB = MidpointRounding.AwayFromZero,
                DigitsDB = 3,
                strFormat = "0.###",
                DigitsUI = 3,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = (double)(-1 * 100000000),
                MaxValue = (double)(100000000),
                GetObjectValue = () => this.GetValue<double>("調整値1"),
                SetObjectValue = (double val) => { SetValue<double>(val, "調整値1"); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) =>
                {
                    this.OnPropertyChanged(strPropertyName);
                    Update長辺短辺();
                },
                PreValueDB = this.GetValue<double>("調整値1")
            };
            this.調整値2 = new PropertyItemRealString("調整値2")
            {
                RoundModeDB = MidpointRounding.AwayFromZero,
                DigitsDB = 3,
                strFormat = "0.###",
                DigitsUI = 3,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = (double)(-1 * 100000000),
                MaxValue = (double)(100000000),
                GetObjectValue = () => this.GetValue<double>("調整値2"),
                SetObjectValue = (double val) => { SetValue<double>(val, "調整値2"); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) =>
                {
                    this.OnPropertyChanged(strPropertyName);
                    Update長辺短辺();
                },
                PreValueDB = this.GetValue<double>("調整値2")
            };
            // The grid-name and length rows have setters that do nothing, so edits to them are
            // discarded and the values always reflect the items.
            this.xIdx1 = new PropertyItemString("GridNameX1")
            {
                GetObjectValue = () => GetValueString("GridNameX1"),
                SetObjectValue = (string val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName)
            };
            this.yIdx1 = new PropertyItemString("GridNameY1")
            {
                GetObjectValue = () => GetValueString("GridNameY1"),
                SetObjectValue = (string val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName)
            };
            this.xIdx2 = new PropertyItemString("GridNameX2")
            {
                GetObjectValue = () => GetValueString("GridNameX2"),
                SetObjectValue = (string val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName)
            };
            this.yIdx2 = new PropertyItemString("GridNameY2")
            {
                GetObjectValue = () => GetValueString("GridNameY2"),
                SetObjectValue = (string val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName)
            };
            this.LengthX = new PropertyItemString("LengthX")
            {
                GetObjectValue = () => GetValueString("LengthX"),
                SetObjectValue = (string val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName)
            };
            this.LengthY = new PropertyItemString("LengthY")
            {
                GetObjectValue = () => GetValueString("LengthY"),
                SetObjectValue = (string val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName)
            };
            // The slab type row is bound to the database's slab master list. Its getter and setter
            // go through the danmen-type helpers, which work across all selected items at once.
            this.スラブタイプ = new PropertyDanmenType("スラブタイプNo",
                this, typeof(CadYousoBUZAIXDanmen.CSLAB), cadYousoDB.cadEnv.danmenMaster.SLABs)
            {
                GetObjectValue = () =>
                {
                    GetDanmenTypeValue(this.Items);
                    return GetDanmenTypeValue(this.Items);
                },
                SetObjectValue = (int val) => { SetDanmenTypeValue(this.Items, cadYousoDB.cadEnv.danmenMaster.SLABs, val); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName),
                DanmenTypeChanged = () => { },
                CBValueForView = () => this.スラブタイプ.ValueForView()
            };
            // The thickness rows edit CSLAB section parameters on the selected items. After a
            // change, ResetDanmenTypeName re-matches the pair of thicknesses against the master
            // slab types.
            this.スラブ厚 = new PropertyDanmenParam("スラブ厚")
            {
                strFormat = "0",
                DigitsUI = 0,
                GetObjectValue = () => this.GetDanmenParamValue<CadYousoBUZAIXDanmen.CSLAB>(this.Items, "スラブ厚"),
                SetObjectValue = (double val) => { this.SetDanmenParamValue<CadYousoBUZAIXDanmen.CSLAB>(this.Items, val, "スラブ厚"); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName),
                ResetDanmenTypeName = () => { this.myResetDanmenTypeName(); }
            };
            this.仕上げ厚 = new PropertyDanmenParam("仕上げ厚")
            {
                strFormat = "0",
                DigitsUI = 0,
                GetObjectValue = () => this.GetDanmenParamValue<CadYousoBUZAIXDanmen.CSLAB>(this.Items, "仕上げ厚"),
                SetObjectValue = (double val) => { this.SetDanmenParamValue<CadYousoBUZAIXDanmen.CSLAB>(this.Items, val, "仕上げ厚"); },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) => this.OnPropertyChanged(strPropertyName),
                ResetDanmenTypeName = () => { this.myResetDanmenTypeName(); }
            };
            // Notifies every row at once, so the grid picks up the freshly built row objects.
            this.OnPropertyChanged();
            return Items.Count();
        }

        /// <summary>
        /// In input mode, the descriptors for the two adjustments and the two side lengths are
        /// removed from the collection the base builds, so the grid hides those four rows. Find is
        /// called with ignore-case set, and a name that is absent is skipped.
        /// </summary>
        public override System.ComponentModel.PropertyDescriptorCollection GetProperties()
        {
            var baseProp = base.GetProperties();
            if (this.IsModeInput)
            {
                System.ComponentModel.PropertyDescriptor obj;
                obj = baseProp.Find("調整値1", true);
                if (obj != null)
                {
                    baseProp.Remove(obj);
                }
                obj = baseProp.Find("調整値2", true);
                if (obj != null)
                {
                    baseProp.Remove(obj);
                }
                obj = baseProp.Find("短辺", true);
                if (obj != null)
                {
                    baseProp.Remove(obj);
                }
                obj = baseProp.Find("長辺", true);
                if (obj != null)
                {
                    baseProp.Remove(obj);
                }
            }
            return baseProp;
        }

        /// <summary>
        /// The only event handled here is a change to KisoDanmen. It re-notifies lstスラブタイプ so any
        /// bound choice list re-enumerates the updated slab master.
        /// </summary>
        private void LastCadYousoDB_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "KisoDanmen")
            {
                this.OnPropertyChanged("lstスラブタイプ");
            }
        }

        #region 基本
        public PropertyItemIntBool 計算対象 { get; set; }
        public PropertyItemString タイトル { get; set; }
        public PropertyItemInt 配筋 { get; set; }
        public PropertyItemRealReal 短辺 { get; set; }
        public PropertyItemRealReal 長辺 { get; set; }
        public PropertyItemRealReal dt { get; set; }
        public PropertyItemRealReal 追加加重 { get; set; }
        #endregion
        #region 断面
        public PropertyItemInt 種別 { get; set; }
        public PropertyItemRealReal 調整値1 { get; set; }
        public PropertyItemRealReal 調整値2 { get; set; }
        public PropertyDanmenType スラブタイプ { get; set; }
        [CadYousoBUZAIXDanmen.DanmenParam("t1_スラブ厚")]
        public PropertyDanmenParam スラブ厚 { get; set; }
        [CadYousoBUZAIXDanmen.DanmenParam("t2_仕上げ厚")]
        public PropertyDanmenParam 仕上げ厚 { get; set; }
        /// <summary>
        /// Enumerated lazily on each read, so it always yields the current slab master entries as
        /// (No, Name) pairs rather than a snapshot.
        /// </summary>
        public IEnumerable<Tuple<int, string>> lstスラブタイプ
        {
            get
            {
                foreach (var item in cadYousoDB.cadEnv.danmenMaster.SLABs.Select(a => new Tuple<int, string>(a.No, a.Name)))
                {
                    yield return item;
                }
                yield break;
            }
        }
        #endregion
        #region 位置座標
        public PropertyItemString xIdx1 { get; set; }
        public PropertyItemString yIdx1 { get; set; }
        public PropertyItemString xIdx2 { get; set; }
        public PropertyItemString yIdx2 { get; set; }
        public PropertyItemString LengthX { get; set; }
        public PropertyItemString LengthY { get; set; }
        #endregion

        /// <summary>
        /// Projected from the static choice list of the べた基礎 type into fresh tuples on each read;
        /// lst配筋 below does the same with the shared reinforcement choices.
        /// </summary>
        public IEnumerable<Tuple<int, string>> lst種別
        {
            get { return CadYousoBUZAIXべた基礎.lst種別_.Select(a => new Tuple<int, string>(a.Item1, a.Item2)); }
        }
        public IEnumerable<Tuple<int, string>> lst配筋
        {
            get { return CadYousoBUZAIX.Choices配筋.Select(a => new Tuple<int, string>(a.Item1, a.Item2)); }
        }

        /// <summary>
        /// Raises a change notification for each row property. The choice lists are not included;
        /// they are refreshed separately.
        /// </summary>
        public override void OnPropertyChanged()
        {
            this.OnPropertyChanged("計算対象");
            this.OnPropertyChanged("タイトル");
            this.OnPropertyChanged("xIdx1");
            this.OnPropertyChanged("yIdx1");
            this.OnPropertyChanged("xIdx2");
            this.OnPropertyChanged("yIdx2");
            this.OnPropertyChanged("LengthX");
            this.OnPropertyChanged("LengthY");
            this.OnPropertyChanged("配筋");
            this.OnPropertyChanged("短辺");
            this.OnPropertyChanged("長辺");
            this.OnPropertyChanged("種別");
            this.OnPropertyChanged("dt");
            this.OnPropertyChanged("追加加重");
            this.OnPropertyChanged("調整値1");
            this.OnPropertyChanged("調整値2");
            this.OnPropertyChanged("スラブタイプ");
            this.OnPropertyChanged("スラブ厚");
            this.OnPropertyChanged("仕上げ厚");
        }

        /// <summary>
        /// Finds the slab type whose thicknesses match the ones entered and selects it in the
        /// スラブタイプ row. It returns early while the slab type row is busy, so a type change that
        /// pushes thicknesses into the rows does not trigger a recursive re-match.
        /// </summary>
        void myResetDanmenTypeName()
        {
            if (this.スラブタイプ.fBusy)
            {
                return;
            }
            CadYousoBUZAIXDanmen.CSLAB slab = new CadYousoBUZAIXDanmen.CSLAB()
            {
                t1_スラブ厚 = this.スラブ厚.ValueForComp,
                t2_仕上げ厚 = this.仕上げ厚.ValueForComp
            };
            // Builds a probe CSLAB from the two thicknesses and takes the first master entry that
            // compares equal to it under the == operator.
            CadYousoBUZAIXDanmen.CSLAB found = cadYousoDB.cadEnv.danmenMaster.SLABs.FirstOrDefault(a => a == slab);
            // When no master entry matches, -1 is stored, leaving the row with no slab type
            // selected rather than keeping a stale one.
            this.スラブタイプ.ValueUI = found == null ? -1 : found.No;
        }
    }
}
