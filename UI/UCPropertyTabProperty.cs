/*
 * Supplies property-grid panels for several CAD element types: each UCPropertyTab* class puts a
 * matching grid in myProperty and then calls the base CreateSelectedObjec. Each grid stub's
 * SetItems lets the base load the selected items and returns 0 if that yields fewer than one.
 * Otherwise it builds row objects whose delegates read and write values by key through GetValue,
 * SetValue or GetValueString, raises change notices for every row so the grid redraws, and returns
 * Items.Count. The TGAISYUU grid ties its type row, its loft height row and the current floor
 * together, and the KABE grid enables its partition-wall row from the items' axes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GARROLIN.YousoUI;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Xceed.Wpf.Toolkit.PropertyGrid;
using GARROLIN.JDT;


namespace UI
{
    public class UCPropertyTabSUNPOSEN : UCPropertyTabBase<GARROLIN.YousoUI.CadYousoSUNPOSEN, GARROLIN.JDT.SecSUNPOSEN.Item>
    {
        /// <summary>
        /// Puts a new SUNPOSEN grid in myProperty before the base implementation runs, so the grid
        /// is already set when the base call is made.
        /// </summary>
        public override void CreateSelectedObjec()
        {
            myProperty = new UI.UCPropertyTabPropertyGridSUNPOSEN();
            base.CreateSelectedObjec();
        }
    }

    public class UCPropertyTabPropertyGridSUNPOSENStub : UCPropertyTabPropertyGridBase<GARROLIN.YousoUI.CadYousoSUNPOSEN, GARROLIN.JDT.SecSUNPOSEN.Item>
    {
        /// <summary>
        /// Adds nothing to PropertyItemInt except passing the row name on to the base constructor.
        /// </summary>
        public class PropertyItemIntEx : PropertyItemInt
        {
            public PropertyItemIntEx(string Name_) : base(Name_) { }
        }

        public UCPropertyTabPropertyGridSUNPOSENStub() { }

        /// <summary>
        /// Defines no rows of its own: when the base loads at least one item, it only calls the
        /// empty notice method and returns the item count.
        /// </summary>
        public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoSUNPOSEN> items)
        {

            if (base.SetItems(cadYousoDB, items) < 1)
            {
                return 0;
            }

            OnPropertyChanged();
            return this.Items.Count;
        }
        public override void OnPropertyChanged()
        {
        }
        /// <summary>
        /// Browsable(false) keeps this flag out of the property grid's own rows.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override bool IsModeInput
        {
            get { return IsModeInput_; }
            set
            {
                // Forwards to the base setter only on a real change, then caches the new value in
                // IsModeInput_, which the getter returns.
                if (this.IsModeInput_ != value)
                {
                    base.IsModeInput = value;
                    this.IsModeInput_ = value;
                }
            }
        }
    }
}

// UCPropertyTabTGAISYUU

namespace UI
{
    /// <summary>
    /// Same hookup as the other tabs, with the TGAISYUU grid as myProperty.
    /// </summary>
    public class UCPropertyTabTGAISYUU : UCPropertyTabBase<GARROLIN.YousoUI.CadYousoTGAISYUU, GARROLIN.JDT.SecTGAISYUU.Item>
    {
        public override void CreateSelectedObjec()
        {
            myProperty = new UI.UCPropertyTabPropertyGridTGAISYUU();
            base.CreateSelectedObjec();
        }
    }

    /// <summary>
    /// Xceed orders categories by these numbers, lowest first: 基本 (1), then 面積(mm2) (2), 位置座標 (98)
    /// and 機能 (99).
    /// </summary>
    [CategoryOrder("基本", 1), CategoryOrder("面積(mm2)", 2), CategoryOrder("位置座標", 98), CategoryOrder("機能", 99)]
    public class UCPropertyTabPropertyGridTGAISYUUStub : UCPropertyTabPropertyGridBase<GARROLIN.YousoUI.CadYousoTGAISYUU, GARROLIN.JDT.SecTGAISYUU.Item>
    {
        // 種別
        public class PropertyItemIntEx : PropertyItemInt
        {
            public PropertyItemIntEx(string Name_) : base(Name_) { }
        }

        public UCPropertyTabPropertyGridTGAISYUUStub() { }

        public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoTGAISYUU> items)
        {

            // With no items loaded the rows are not rebuilt and 0 is returned, so earlier row
            // objects stay in place.
            if (base.SetItems(cadYousoDB, items) < 1)
            {
                return 0;
            }

            this.種別 = new PropertyItemIntEx("種別")
            {
                GetObjectValue = () => this.GetValue<int>("種別"),
                SetObjectValue = (val) => {
                    // The new type value is written first; the loft height is then filled in only
                    // for the value 2.
                    SetValue<int>(val, "種別");

                    if(val == 2)
                    {
                        // The loft height comes from General3 for floors 1 to 3, for example floor
                        // 2 reads _２階ロフト高; on any other floor ロフト高 keeps its old value.
                        switch(cadYousoDB.cadEnv.CurFloor.No)
                        {
                            case 1:
                                this.ロフト高.ValueDB = cadYousoDB.jdtData.General3._１階ロフト高;
                                break;
                            case 2:
                                this.ロフト高.ValueDB = cadYousoDB.jdtData.General3._２階ロフト高;
                                break;
                            case 3:
                                this.ロフト高.ValueDB = cadYousoDB.jdtData.General3._３階ロフト高;
                                break;
                        };
                    }

                    // The loft row's visibility depends on the type, so its notice goes out after
                    // every type change.
                    OnPropertyChanged("isVisibledロフト高");
                },
                AdjustObjectValue = (object val) => {
					// isEnabled種別 returns IsModeInput, so outside input mode every adjusted value
					// becomes 0.
					if (!isEnabled種別)
					{
						val = 0;
					}
					return val;
				},
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
                CBValueForView = ()=> ListValueForView(this.種別.ValueUI, this.lst種別),
            };

            // strFormat shows at least one and at most eight decimals, so 3 shows as "3.0" and 2.5
            // as "2.5"; ties in UI rounding go away from zero.
            this.ロフト高 = new PropertyItemRealReal("ロフト高")
            {
                strFormat = "0.0#######",
                DigitsUI = 8,
                RoundModeUI = MidpointRounding.AwayFromZero,
                MinValue = -1000000000.0, // MinValue, MaxValueの初期化 配置ツールのオブジェクトのプロパティが初期化されないため必須。
                MaxValue = 1000000000.0,
                GetObjectValue = () => this.GetValue<double>("ロフト高"),
                SetObjectValue = (val) => {
                    // Writes reach the items only while the type is LOFT; other edits are dropped
                    // without notice.
                    if (this.isEnabledロフト高) {
                        SetValue<double>(val, "ロフト高");
                    }
                },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            // 壁面
            this.xIdx1 = new PropertyItemString("GridNameX")
            {
                GetObjectValue = () => GetValueString("GridNameX"),
                SetObjectValue = (val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            this.yIdx1 = new PropertyItemString("GridNameY")
            {
                GetObjectValue = () => GetValueString("GridNameY"),
                SetObjectValue = (val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            this.Area = new PropertyItemString("Area")
            {
                GetObjectValue = () => GetValueString("Area"),
                SetObjectValue = (val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };


            // One broadcast after all rows exist, so bindings that ran before SetItems pick up the
            // new row objects.
            OnPropertyChanged();
            return this.Items.Count;
        }

        /// <summary>
        /// Raises notices for every row and for both loft flags, so one call refreshes the whole
        /// panel.
        /// </summary>
        public override void OnPropertyChanged()
        {
            OnPropertyChanged("種別");
			OnPropertyChanged("ロフト高");

            // The notices go out for xIdx1 and yIdx1, the two grid name rows this class defines.
            OnPropertyChanged("xIdx1");
            OnPropertyChanged("yIdx1");

            OnPropertyChanged("Area");

            OnPropertyChanged("isEnabledロフト高");
            OnPropertyChanged("isVisibledロフト高");

            return;
        }

		[System.ComponentModel.Browsable(false)]
		public override bool IsModeInput
		{
			get { return IsModeInput_; }
			set
			{
				// Base state and the cache change only when the value really differs; the check
				// below runs on every set.
				if (this.IsModeInput_ != value)
				{
					base.IsModeInput = value;
					this.IsModeInput_ = value;
				}

				// Resets the type to 0 when input mode is on and isEnabled種別 reports false.
				if (this.IsModeInput && !this.isEnabled種別)
				{
					// 禁則状態なら、強制修正
					this.種別.SetValue(0);
				}
			}
		}

		/// <summary>
		/// Reading this is not free of side effects. When the UI type is LOFT in input mode, it
		/// reloads ロフト高 from the current floor's General3 value, exactly as the type setter does.
		/// It then raises a 種別 notice and returns IsModeInput.
		/// </summary>
		public bool isEnabled種別
		{
			get
			{
				if (this.種別.ValueUI == (int)TgaiSyubetsu.TgaiSyubetsu_Type.LOFT && IsModeInput)
				{
					switch(cadYousoDB.cadEnv.CurFloor.No)
					{
						case 1:
							this.ロフト高.ValueDB = cadYousoDB.jdtData.General3._１階ロフト高;
							break;
						case 2:
							this.ロフト高.ValueDB = cadYousoDB.jdtData.General3._２階ロフト高;
							break;
						case 3:
							this.ロフト高.ValueDB = cadYousoDB.jdtData.General3._３階ロフト高;
							break;
					};
				}

				OnPropertyChanged("種別");

                return IsModeInput;
			}
		}

        public PropertyItemInt 種別 { get; set; }
		/// <summary>
		/// Builds a new list on each read: FLOOR and LOFT always, FUKINUKE only when the current
		/// floor number equals General1F. On a floor other than General1F the list therefore holds
		/// two entries.
		/// </summary>
		public List<Tuple<int, string>> lst種別
        {
            get
            {
                List<Tuple<int, string>> lst = new List<Tuple<int, string>>();

                lst.Add(new Tuple<int, string>((int)TgaiSyubetsu.TgaiSyubetsu_Type.FLOOR, "床面"));
                lst.Add(new Tuple<int, string>((int)TgaiSyubetsu.TgaiSyubetsu_Type.LOFT, "ロフト"));

				if (cadYousoDB.cadEnv.CurFloor.No == (int)Floor.Floor_Def.General1F)
				{
                    lst.Add(new Tuple<int, string>((int)TgaiSyubetsu.TgaiSyubetsu_Type.FUKINUKE, "吹抜け"));
                }

                return lst;
            }
        }
        /// <summary>
        /// isVisibledロフト高 and isEnabledロフト高 share one test on the UI type, so the loft row is shown
        /// and editable only while the type is LOFT.
        /// </summary>
        public bool isVisibledロフト高
        {
            get
            {
                var retc = this.種別.ValueUI == (int)TgaiSyubetsu.TgaiSyubetsu_Type.LOFT;
                return retc;
            }
        }

		public bool isEnabledロフト高
		{
			get
			{
				var retc = this.種別.ValueUI == (int)TgaiSyubetsu.TgaiSyubetsu_Type.LOFT;
				return retc;
			}
		}

		public PropertyItemRealReal ロフト高 { get; set; }


		// 壁面
		public PropertyItemString xIdx1 { get; set; }
        public PropertyItemString yIdx1 { get; set; }

        public PropertyItemString Area { get; set; }

        /// <summary>
        /// Runs when the target floor changes. The choices are refreshed first; then, on any floor
        /// other than General1F, a stored FUKINUKE type, which that floor's list no longer offers,
        /// becomes FLOOR before the base call handles the switch.
        /// </summary>
        public override bool SetCurFloor(GARROLIN.YousoUI.FloorDef floor)
		{
            // 対象階が変更された時に呼び出される
            // 吹抜けオブジェクトを補正
            OnPropertyChanged("lst種別");
			if (floor.No != (int)Floor.Floor_Def.General1F)
			{
				// 状況判断
				if (this.種別.ValueDB == (int)TgaiSyubetsu.TgaiSyubetsu_Type.FUKINUKE)
				{
					this.種別.ValueDB = (int)TgaiSyubetsu.TgaiSyubetsu_Type.FLOOR;
					OnPropertyChanged("種別");
				}
			}

			return base.SetCurFloor(floor);
		}
	}
}

// UCPropertyTabGAISYUU

namespace UI
{
    /// <summary>
    /// Same hookup as the other tabs, with the GAISYUU grid as myProperty.
    /// </summary>
    public class UCPropertyTabGAISYUU : UCPropertyTabBase<GARROLIN.YousoUI.CadYousoGAISYUU, GARROLIN.JDT.SecGAISYUU.Item>
    {
        public override void CreateSelectedObjec()
        {
            myProperty = new UI.UCPropertyTabPropertyGridGAISYUU();
            base.CreateSelectedObjec();
        }
    }

    [CategoryOrder("基本", 1), CategoryOrder("位置座標", 98), CategoryOrder("機能", 99)]
    public class UCPropertyTabPropertyGridGAISYUUStub : UCPropertyTabPropertyGridBase<GARROLIN.YousoUI.CadYousoGAISYUU, GARROLIN.JDT.SecGAISYUU.Item>
    {
        public UCPropertyTabPropertyGridGAISYUUStub() { }
        /// <summary>
        /// Builds five read-only rows: two grid-name pairs and a length, each filled by
        /// GetValueString under its own key, with no-op setters.
        /// </summary>
        public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoGAISYUU> items)
        {

            if (base.SetItems(cadYousoDB, items) < 1)
            {
                return 0;
            }

            this.xIdx1 = new PropertyItemString("GridNameX1")
            {
                GetObjectValue = () => GetValueString("GridNameX1"),
                SetObjectValue = (val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            this.yIdx1 = new PropertyItemString("GridNameY1")
            {
                GetObjectValue = () => GetValueString("GridNameY1"),
                SetObjectValue = (val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            this.xIdx2 = new PropertyItemString("GridNameX2")
            {
                GetObjectValue = () => GetValueString("GridNameX2"),
                SetObjectValue = (val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            this.yIdx2 = new PropertyItemString("GridNameY2")
            {
                GetObjectValue = () => GetValueString("GridNameY2"),
                SetObjectValue = (val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            this.Length = new PropertyItemString("Length")
            {
                GetObjectValue = () => GetValueString("Length"),
                SetObjectValue = (val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            OnPropertyChanged();
            return this.Items.Count;
        }

        /// <summary>
        /// Covers the five rows built in SetItems; no other state needs refreshing here.
        /// </summary>
        public override void OnPropertyChanged()
        {
            OnPropertyChanged("xIdx1");
            OnPropertyChanged("yIdx1");
            OnPropertyChanged("xIdx2");
            OnPropertyChanged("yIdx2");
            OnPropertyChanged("Length");

            return;
        }


        public PropertyItemString xIdx1 { get; set; }
        public PropertyItemString yIdx1 { get; set; }
        public PropertyItemString xIdx2 { get; set; }
        public PropertyItemString yIdx2 { get; set; }
        public PropertyItemString Length { get; set; }
    }
}


namespace UI
{
    /// <summary>
    /// Same hookup as the other tabs, with the KABE grid as myProperty.
    /// </summary>
    public class UCPropertyTabKABE : UCPropertyTabBase<GARROLIN.YousoUI.CadYousoKABE, GARROLIN.JDT.SecKABE.Item>
    {
        public override void CreateSelectedObjec()
        {
            myProperty = new UI.UCPropertyTabPropertyGridKABE();
            base.CreateSelectedObjec();
        }
    }

    [CategoryOrder("基本", 1), CategoryOrder("位置座標", 98), CategoryOrder("機能", 99)]
    public class UCPropertyTabPropertyGridKABEStub : UCPropertyTabPropertyGridBase<GARROLIN.YousoUI.CadYousoKABE, GARROLIN.JDT.SecKABE.Item>
    {
        public UCPropertyTabPropertyGridKABEStub() { }
        public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoKABE> items)
        {

            if (base.SetItems(cadYousoDB, items) < 1)
            {
                return 0;
            }

            // True only if every item lies on the X or the Y axis. For example, three walls with
            // one on neither axis give false, and the partition row is disabled.
            isEnable間仕切り壁 = !(Items.Any(a => !a.IsAxisX && !a.IsAxisY));

            // Check-box row stored as an int under the key 壁種別, captioned 間仕切り壁 in the grid.
            間仕切り壁 = new PropertyItemIntBool("壁種別")
            {
                GetObjectValue = () => GetValue<int>("壁種別"),
                SetObjectValue = (val) => SetValue<int>(val, "壁種別"),
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
                CBNameForView = () => "間仕切り壁",
			};

            this.xIdx1 = new PropertyItemString("GridNameX1")
            {
                GetObjectValue = () => GetValueString("GridNameX1"),
                SetObjectValue = (val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            this.yIdx1 = new PropertyItemString("GridNameY1")
            {
                GetObjectValue = () => GetValueString("GridNameY1"),
                SetObjectValue = (val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            this.xIdx2 = new PropertyItemString("GridNameX2")
            {
                GetObjectValue = () => GetValueString("GridNameX2"),
                SetObjectValue = (val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            this.yIdx2 = new PropertyItemString("GridNameY2")
            {
                GetObjectValue = () => GetValueString("GridNameY2"),
                SetObjectValue = (val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            this.Length = new PropertyItemString("Length")
            {
                GetObjectValue = () => GetValueString("Length"),
                SetObjectValue = (val) => { },
                IsModeInput = () => this.IsModeInput,
                PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
            };

            OnPropertyChanged();
            return this.Items.Count;
        }

        /// <summary>
        /// Besides the rows, it re-announces isEnable間仕切り壁 so the check box picks up the state
        /// computed in SetItems.
        /// </summary>
        public override void OnPropertyChanged()
        {
            OnPropertyChanged("xIdx1");
            OnPropertyChanged("yIdx1");
            OnPropertyChanged("xIdx2");
            OnPropertyChanged("yIdx2");
            OnPropertyChanged("Length");
            OnPropertyChanged("間仕切り壁");
            OnPropertyChanged("isEnable間仕切り壁");

            return;
        }

        public PropertyItemIntBool 間仕切り壁 { get; set; }

        public PropertyItemString xIdx1 { get; set; }
        public PropertyItemString yIdx1 { get; set; }
        public PropertyItemString xIdx2 { get; set; }
        public PropertyItemString yIdx2 { get; set; }
        public PropertyItemString Length { get; set; }

		/// <summary>
		/// The setter raises its own notice only on change; OnPropertyChanged announces it again
		/// after each load.
		/// </summary>
		public bool isEnable間仕切り壁
		{
            get { return isEnable間仕切り壁_; }
            set 
            {
                if(isEnable間仕切り壁_ != value)
                {
                    isEnable間仕切り壁_ = value;
                    OnPropertyChanged("isEnable間仕切り壁");
                }
            }
        }

        /// <summary>
        /// Static, so one value is shared by every instance of this grid; the last SetItems call
        /// sets it for all of them.
        /// </summary>
        static bool isEnable間仕切り壁_ = true;
    }
}

namespace UI
{
    /// <summary>
    /// Same hookup as the other tabs, with the NEDA_DIRECTION grid as myProperty.
    /// </summary>
    public class UCPropertyTabNEDA_DIRECTION : UCPropertyTabBase<GARROLIN.YousoUI.CadYousoNEDA_DIRECTION, GARROLIN.JDT.SecNEDA_DIRECTION.Item>
    {
        public override void CreateSelectedObjec()
        {
            myProperty = new UI.UCPropertyTabPropertyGridNEDA_DIRECTION();
            base.CreateSelectedObjec();
        }
    }
}
