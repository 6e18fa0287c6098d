/*
 * Builds the property-grid rows for a set of CadYousoBUZAIXべた基礎梁 items and binds each row to those
 * items through get and set delegates. The rows are a type selector drawing on the master BETAs
 * list, six editable CBETA dimensions, two read-only areas computed from those dimensions, and
 * read-only grid names and length. SetItems must run first: it moves the one shared database
 * subscription to this instance, hands the items to the base, then creates every row. Editing a
 * dimension refreshes both area rows and looks the dimensions up again in the master list to reset
 * the selected type, and a "KisoDanmen" change in the database re-announces the type list. A
 * second class creates a tab whose property object is a new UCPropertyTabPropertyGridBUZAIXべた基礎.
 */
using System;
using static GARROLIN.JDT.SecHARI;
using System.Collections.Generic;
using System.Windows.Controls;
using Microsoft.Win32;
using System.ComponentModel;
using GARROLIN;
using System.Collections;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using GARROLIN.YousoUI;
using System.Linq;
using System.Windows;
using static GARROLIN.YousoUI.CadYousoBUZAIXDanmen;
using GARROLIN.JDT;

namespace UI
{
    /// <summary>
    /// Xceed's CategoryOrder attributes sort the grid's categories as 基本, 断面, 位置座標 and 機能 by the
    /// numbers 1, 2, 98 and 99.
    /// </summary>
    [CategoryOrder("基本", 1)]
    [CategoryOrder("断面", 2)]
    [CategoryOrder("位置座標", 98)]
    [CategoryOrder("機能", 99)]
    public class UCPropertyTabPropertyGridBUZAIXべた基礎梁Stub : UCPropertyTabPropertyGridBUZAIXBase<CadYousoBUZAIXべた基礎梁, Item>
    {
        /// <summary>
        /// Static, so shared by every instance: the database that holds the current PropertyChanged
        /// subscription. Together with lastThis it lets SetItems remove the previous handler,
        /// whichever instance attached it, so at most one instance is subscribed at a time.
        /// </summary>
        private static CadYousoDB lastCadYousoDB;
        /// <summary>
        /// The instance whose handler is attached to lastCadYousoDB; it is kept because the handler
        /// is an instance method and must be removed with the same target it was added with.
        /// </summary>
        private static UCPropertyTabPropertyGridBUZAIXべた基礎梁Stub lastThis;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public UCPropertyTabPropertyGridBUZAIXべた基礎梁Stub() : base()
        {
        }

        /// <summary>
        /// Adds nothing to the base and returns whatever base.UpdateSource returns.
        /// </summary>
        public override int UpdateSource()
        {
            return base.UpdateSource();
        }
        /// <summary>
        /// 表示データの設定
        /// </summary>
        /// <param name="cadYousoDB">design.xmlのデータベース</param>
        /// <param name="items">基礎梁データ</param>
        public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoBUZAIXべた基礎梁> items)
        {
            //LastCadYousoDB_PropertyChanged後にSetItemsが２回呼ばれないように対応
            if (lastCadYousoDB != null && lastThis != null)
            {
                // Removes the handler through the stored instance rather than this, since the
                // subscription may belong to an earlier grid.
                lastCadYousoDB.PropertyChanged -= lastThis.LastCadYousoDB_PropertyChanged;
            }
            // Recorded even when cadYousoDB is null; the null check above then skips the removal
            // on the next call.
            lastCadYousoDB = cadYousoDB;
            lastThis = this;
            if (lastCadYousoDB != null)
            {
                lastCadYousoDB.PropertyChanged += lastThis.LastCadYousoDB_PropertyChanged;
            }

            // The subscription is moved before the base call, so it stays in place even when the
            // base reports no items. In that case 0 is returned and none of the rows below are
            // rebuilt, so the rows from the previous call remain.
            if (base.SetItems(cadYousoDB, items) < 1)
                return 0;

            //////////////////////////////////////////////////////////////////
            //                  プロパティの初期化
            //////////////////////////////////////////////////////////////////
            べた基礎タイプ = new PropertyDanmenType("べた基礎タイプNo", this, typeof(CadYousoBUZAIXDanmen.CBETA), cadYousoDB.cadEnv.danmenMaster.BETAs)
            {
                GetObjectValue = () =>
                {
                    //SelectionChangedを発生させないよう、タブ切替時のitemにｂUpdateをしない
                    GetDanmenTypeValue(this.Items);
                    return GetDanmenTypeValue(this.Items);
                },
                SetObjectValue = (int val) =>
                {
                    // Writes the chosen type number val into the items through SetDanmenTypeValue,
                    // passing the master BETAs list along with it.
                    SetDanmenTypeValue(this.Items, cadYousoDB.cadEnv.danmenMaster.BETAs, val);
                },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
                },
                DanmenTypeChanged = () =>
                {
                    // A type change replaces the dimensions the two area rows are derived from, so
                    // their TextBoxValue is announced again.
                    this.立上り面積.OnPropertyChanged("TextBoxValue");
                    this.地中梁断面積.OnPropertyChanged("TextBoxValue");
                },
                CBValueForView = () => べた基礎タイプ.ValueForView(),
            };

            // A computed row: GetObjectValue reads the items' stored 立上り面積, while the subclass's
            // ValueDB rebuilds the value from the six dimension rows. No SetObjectValue is given,
            // and the ValueDB setter discards writes.
            立上り面積 = new PropertyDanmenCalcParam立上り面積(this, "立上り面積")
            {
                GetObjectValue = () => this.GetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, "立上り面積"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
                    // Only a "ValueDB" change refreshes the two area rows; every notification is
                    // first passed on unchanged.
                    if (strPropertyName == "ValueDB")
                    {
                        this.立上り面積.OnPropertyChanged("TextBoxValue");
                        this.地中梁断面積.OnPropertyChanged("TextBoxValue");
                    }
                }
            };
            地中梁断面積 = new PropertyDanmenCalcParam地中梁断面積(this, "地中梁断面積")
            {
                GetObjectValue = () => this.GetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, "地中梁断面積"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
                    if (strPropertyName == "ValueDB")
                    {
                        this.立上り面積.OnPropertyChanged("TextBoxValue");
                        this.地中梁断面積.OnPropertyChanged("TextBoxValue");
                    }
                }
            };
            // All six dimension rows follow one pattern. Each reads and writes its same-named
            // CBETA parameter on the items and shows a whole number (format "0", 0 digits, so
            // 250.4 displays as "250"). After a ValueDB change it refreshes both area rows, and it
            // resets the selected type through myResetDanmenTypeName.
            立上り部幅 = new PropertyDanmenParam(nameof(立上り部幅))
            {
                strFormat = "0",
                DigitsUI = 0,
                GetObjectValue = () => this.GetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, nameof(立上り部幅)),
                SetObjectValue = (val) => this.SetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, val, nameof(立上り部幅)),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
                    if (strPropertyName == "ValueDB")
                    {
                        this.立上り面積.OnPropertyChanged("TextBoxValue");
                        this.地中梁断面積.OnPropertyChanged("TextBoxValue");
                    }
                },
                ResetDanmenTypeName = () => myResetDanmenTypeName()
            };

            地中基礎幅 = new PropertyDanmenParam(nameof(地中基礎幅))
            {
                strFormat = "0",
                DigitsUI = 0,
                GetObjectValue = () => this.GetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, nameof(地中基礎幅)),
                SetObjectValue = (val) => this.SetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, val, nameof(地中基礎幅)),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
                    if (strPropertyName == "ValueDB")
                    {
                        this.立上り面積.OnPropertyChanged("TextBoxValue");
                        this.地中梁断面積.OnPropertyChanged("TextBoxValue");
                    }
                },
                ResetDanmenTypeName = () => myResetDanmenTypeName()
            };

            立上り高さ = new PropertyDanmenParam(nameof(立上り高さ))
            {
                strFormat = "0",
                DigitsUI = 0,
                GetObjectValue = () => this.GetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, nameof(立上り高さ)),
                SetObjectValue = (val) => this.SetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, val, nameof(立上り高さ)),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
                    if (strPropertyName == "ValueDB")
                    {
                        this.立上り面積.OnPropertyChanged("TextBoxValue");
                        this.地中梁断面積.OnPropertyChanged("TextBoxValue");
                    }
                },
                ResetDanmenTypeName = () => myResetDanmenTypeName()
            };
            
            地中基礎せい = new PropertyDanmenParam(nameof(地中基礎せい))
            {
                strFormat = "0",
                DigitsUI = 0,
                GetObjectValue = () => this.GetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, nameof(地中基礎せい)),
                SetObjectValue = (val) => this.SetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, val, nameof(地中基礎せい)),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
                    if (strPropertyName == "ValueDB")
                    {
                        this.立上り面積.OnPropertyChanged("TextBoxValue");
                        this.地中梁断面積.OnPropertyChanged("TextBoxValue");
                    }
                },
                ResetDanmenTypeName = () => myResetDanmenTypeName()
            };

            // The hunch-area rows differ only in format: "0.###" with 3 digits, so 12.5 shows as
            // "12.5" and 0.1234 as "0.123".
            ハンチ面積左 = new PropertyDanmenParam(nameof(ハンチ面積左))
            {
                strFormat = "0.###",
                DigitsUI = 3,
                GetObjectValue = () => this.GetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, nameof(ハンチ面積左)),
                SetObjectValue = (val) => this.SetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, val, nameof(ハンチ面積左)),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
                    if (strPropertyName == "ValueDB")
                    {
                        this.立上り面積.OnPropertyChanged("TextBoxValue");
                        this.地中梁断面積.OnPropertyChanged("TextBoxValue");
                    }
                },
                ResetDanmenTypeName = () => myResetDanmenTypeName()
            };

            ハンチ面積右 = new PropertyDanmenParam(nameof(ハンチ面積右))
            {
                strFormat = "0.###",
                DigitsUI = 3,
                GetObjectValue = () => this.GetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, nameof(ハンチ面積右)),
                SetObjectValue = (val) => this.SetDanmenParamValue<CadYousoBUZAIXDanmen.CBETA>(Items, val, nameof(ハンチ面積右)),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
                    if (strPropertyName == "ValueDB")
                    {
                        this.立上り面積.OnPropertyChanged("TextBoxValue");
                        this.地中梁断面積.OnPropertyChanged("TextBoxValue");
                    }
                },
                ResetDanmenTypeName = () => myResetDanmenTypeName()
            };

            // The grid-name and length rows are display-only: each value comes from GetValueString
            // with the row's key, and the empty SetObjectValue discards any edit.
            xIdx1 = new PropertyItemString("GridNameX1")
            {
                GetObjectValue = () => GetValueString("GridNameX1"),
                SetObjectValue = (val) => { }, //変更不可
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);

                }
            };

            yIdx1 = new PropertyItemString("GridNameY1")
            {
                GetObjectValue = () => GetValueString("GridNameY1"),
                SetObjectValue = (val) => { }, //変更不可
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
                }
            };

            xIdx2 = new PropertyItemString("GridNameX2")
            {
                GetObjectValue = () => GetValueString("GridNameX2"),
                SetObjectValue = (val) => { }, //変更不可
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);

                }
            };

            yIdx2 = new PropertyItemString("GridNameY2")
            {
                GetObjectValue = () => GetValueString("GridNameY2"),
                SetObjectValue = (val) => { }, //変更不可
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);

                }
            };

            Length = new PropertyItemString(nameof(Length))
            {
                GetObjectValue = () => GetValueString(nameof(Length)),
                SetObjectValue = (val) => { }, //変更不可
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (string strPropertyName) =>
                {
                    OnPropertyChanged(strPropertyName);
                }
            };

            // Calls the parameterless override below, which announces the grid-name and length
            // rows.
            OnPropertyChanged();

            // Returns the number of items held after the base call; a base result below 1 has
            // already returned 0 above.
            return Items.Count;
        }

        /// <summary>
        /// データの入力(true)、照査(false)を切り替えます。
        /// </summary>
        public override bool IsModeInput
        {
            get
            {
                return base.IsModeInput;
            }
            set
            {
                // Passes the value to base only when it differs, so setting the same mode twice
                // does not reach the base setter a second time.
                if (IsModeInput != value)
                {
                    base.IsModeInput = value;
                }
            }
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            var ret = base.GetProperties();

            // b is not used afterwards, and the base collection is returned unchanged.
            var b = this.IsModeInput;//プロパティの表示更新に必要

            return ret;
        }

        private void LastCadYousoDB_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the database's "KisoDanmen" change is handled. It announces lstべた基礎タイプ, whose
            // getter reads the master list again each time it is enumerated.
            if (e.PropertyName == "KisoDanmen")
            {
                this.OnPropertyChanged("lstべた基礎タイプ");
            }
        }

        /// <summary>
        /// プロパティの値変更通知を発行する
        /// </summary>
        public override void OnPropertyChanged()
        {
            // Announces the four grid-name rows and the names "LengthX" and "LengthY"; the section
            // rows are not announced here.
            OnPropertyChanged(nameof(xIdx1));
            OnPropertyChanged(nameof(yIdx1));
            OnPropertyChanged(nameof(xIdx2));
            OnPropertyChanged(nameof(yIdx2));
            OnPropertyChanged("LengthX");
            OnPropertyChanged("LengthY");
        }

        /// <summary>
        /// べた基礎タイプ名をリセットする
        /// </summary>
        private void myResetDanmenTypeName()
        {
            // While べた基礎タイプ.fBusy is set, the type is not looked up again.
            if (べた基礎タイプ.fBusy)
                return;

            // A candidate section built from the ValueForComp of the six editable rows; its two
            // area fields are left at their defaults.
            var dat = new CadYousoBUZAIXDanmen.CBETA();

            dat.tu_立上り部幅 = 立上り部幅.ValueForComp;
            dat.td_地中基礎幅 = 地中基礎幅.ValueForComp;
            dat.h1_立上り高さ = 立上り高さ.ValueForComp;
            dat.h2_地中基礎せい = 地中基礎せい.ValueForComp;

            dat.g3_ハンチ面積左 = ハンチ面積左.ValueForComp;
            dat.g4_ハンチ面積右 = ハンチ面積右.ValueForComp;

            // Compares the candidate against each master entry with CBETA's == operator and takes
            // the first match. ValueUI gets that entry's No, or -1 when none matches, for example
            // after the dimensions are edited away from every defined type.
            var findDan = cadYousoDB.cadEnv.danmenMaster.BETAs.FirstOrDefault(a => a == dat);
            べた基礎タイプ.ValueUI = findDan != null ? findDan.No : -1;
        }


        /// <summary>
        /// The type selector row; it is null until SetItems has got past the base check once.
        /// </summary>
        [Category("基礎断面")]
        public PropertyDanmenType べた基礎タイプ { get; set; }

        /// <summary>
        /// DanmenParam names the CBETA field this row stands for, the same field that
        /// myResetDanmenTypeName and Danmen fill from it.
        /// </summary>
        [Category("基礎断面")]
        [DanmenParam("tu_立上り部幅")]
        public PropertyDanmenParam 立上り部幅 { get; set; }

        [Category("基礎断面")]
        [DanmenParam("td_地中基礎幅")]
        public PropertyDanmenParam 地中基礎幅 { get; set; }

        [Category("基礎断面")]
        [DanmenParam("h1_立上り高さ")]
        public PropertyDanmenParam 立上り高さ { get; set; }

        [Category("基礎断面")]
        [DanmenParam("h2_地中基礎せい")]
        public PropertyDanmenParam 地中基礎せい { get; set; }

        /// <summary>
        /// The two area rows are computed: their ValueDB comes from Danmen rather than from the
        /// items.
        /// </summary>
        [Category("基礎断面")]
        [DanmenParam("g1_立上り面積")]
        public PropertyDanmenParam 立上り面積 { get; set; }

        [Category("基礎断面")]
        [DanmenParam("g2_地中梁断面積")]
        public PropertyDanmenParam 地中梁断面積 { get; set; }

        [Category("基礎断面")]
        [DanmenParam("g3_ハンチ面積左")]
        public PropertyDanmenParam ハンチ面積左 { get; set; }

        [Category("基礎断面")]
        [DanmenParam("g4_ハンチ面積右")]
        public PropertyDanmenParam ハンチ面積右 { get; set; }

        /// <summary>
        /// べた基礎タイプ一覧
        /// </summary>
        [Category("基礎断面")]
        public IEnumerable<Tuple<int, string>> lstべた基礎タイプ
        {
            // An iterator: each enumeration reads BETAs again and yields (No, Name) pairs in list
            // order, so a new enumeration after the list changes sees the current entries.
            get
            {
                foreach (var a in cadYousoDB.cadEnv.danmenMaster.BETAs.Select(a => new Tuple<int, string>(a.No, a.Name)))
                    yield return a;
            }
        }

        /// <summary>
        /// Read-only display rows created in SetItems; the parameterless OnPropertyChanged
        /// announces the four grid names.
        /// </summary>
        public PropertyItemString xIdx1 { get; set; }
        public PropertyItemString yIdx1 { get; set; }
        public PropertyItemString xIdx2 { get; set; }
        public PropertyItemString yIdx2 { get; set; }
        public PropertyItemString Length { get; set; }

        /// <summary>
        /// Shared base for the two computed rows; it keeps the grid that created it so it can read
        /// that grid's dimension rows.
        /// </summary>
        internal class PropertyDanmenCalcParam_ : PropertyDanmenCalcParam
        {
            private UCPropertyTabPropertyGridBUZAIXべた基礎梁Stub owner;

            public PropertyDanmenCalcParam_(UCPropertyTabPropertyGridBUZAIXべた基礎梁Stub owner, string n) : base(n)
            {
                this.owner = owner;
            }

            /// <summary>
            /// 入力中の寸法から断面を作成する（未入力があればnull）
            /// </summary>
            protected CadYousoBUZAIXDanmen.CBETA Danmen()
            {
                // Returns null as soon as any of the six rows has no ValueDB, checked in the order
                // below, so a partly filled section never yields an area.
                var dat = new CadYousoBUZAIXDanmen.CBETA();

                if (!owner.立上り部幅.ValueDB.HasValue)
                    return null;
                dat.tu_立上り部幅 = owner.立上り部幅.ValueDB.Value;

                if (!owner.地中基礎幅.ValueDB.HasValue)
                    return null;
                dat.td_地中基礎幅 = owner.地中基礎幅.ValueDB.Value;

                if (!owner.立上り高さ.ValueDB.HasValue)
                    return null;
                dat.h1_立上り高さ = owner.立上り高さ.ValueDB.Value;

                if (!owner.地中基礎せい.ValueDB.HasValue)
                    return null;
                dat.h2_地中基礎せい = owner.地中基礎せい.ValueDB.Value;

                if (!owner.ハンチ面積左.ValueDB.HasValue)
                    return null;
                dat.g3_ハンチ面積左 = owner.ハンチ面積左.ValueDB.Value;

                if (!owner.ハンチ面積右.ValueDB.HasValue)
                    return null;
                dat.g4_ハンチ面積右 = owner.ハンチ面積右.ValueDB.Value;

                // All six values are present; the subclasses read g1 or g2 from this object.
                return dat;
            }
        }

        internal class PropertyDanmenCalcParam立上り面積 : PropertyDanmenCalcParam_
        {
            public PropertyDanmenCalcParam立上り面積(UCPropertyTabPropertyGridBUZAIXべた基礎梁Stub owner, string n) : base(owner, n)
            {
            }

            /// <summary>
            /// The getter returns g1_立上り面積 of the section built by Danmen, or null when a dimension
            /// is missing. The empty setter discards writes, so the row cannot be edited.
            /// </summary>
            public override double? ValueDB
            {
                get
                {
                    var dat = Danmen();
                    if (dat != null)
                        return dat.g1_立上り面積;
                    return null;
                }
                set
                {
                }
            }
        }

        internal class PropertyDanmenCalcParam地中梁断面積 : PropertyDanmenCalcParam_
        {
            public PropertyDanmenCalcParam地中梁断面積(UCPropertyTabPropertyGridBUZAIXべた基礎梁Stub owner, string n) : base(owner, n)
            {
            }

            /// <summary>
            /// Same as the 立上り面積 row, but returns g2_地中梁断面積; writes are likewise discarded.
            /// </summary>
            public override double? ValueDB
            {
                get
                {
                    var dat = Danmen();
                    if (dat != null)
                        return dat.g2_地中梁断面積;
                    return null;
                }
                set
                {
                }
            }
        }
    }

    public class UCPropertyTabBUZAIXべた基礎 : UCPropertyTabBase<CadYousoBUZAIXべた基礎, GARROLIN.JDT.SecKISO_BUZAIX.BUZAIXべた基礎>
    {
        /// <summary>
        /// Sets myProperty to a new UCPropertyTabPropertyGridBUZAIXべた基礎 before the base method
        /// runs, so the base runs with that grid already in place.
        /// </summary>
        public override void CreateSelectedObjec()
        {
            myProperty = new UCPropertyTabPropertyGridBUZAIXべた基礎();
            base.CreateSelectedObjec();
        }
    }
}
