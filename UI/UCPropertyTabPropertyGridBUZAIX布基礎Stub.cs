/*
 * A property-grid view model for a set of selected 布基礎 items. SetItems rebuilds one property item
 * per field, and each item reads and writes through GetValue/SetValue or the section helpers on
 * Items. The four section dimensions feed two computed areas. Any edit to a dimension re-matches
 * 布基礎タイプ against the master NUNOs list. UpdateSource commits the grid first. If 調整値1 changed, it
 * then rewrites 基礎長さ on every item and calls SetItems again. A static subscription to the
 * database's PropertyChanged refreshes the type list when KisoDanmen changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using GARROLIN.YousoUI;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace UI
{
	/// <summary>
	/// The gaps between the orders (2, then 98 and 99) leave room for base-class categories to sort
	/// between 断面 and 位置座標.
	/// </summary>
	[CategoryOrder("基本", 1)]
	[CategoryOrder("断面", 2)]
	[CategoryOrder("位置座標", 98)]
	[CategoryOrder("機能", 99)]
	public class UCPropertyTabPropertyGridBUZAIX布基礎Stub : UCPropertyTabPropertyGridBUZAIXBase<CadYousoBUZAIX布基礎, GARROLIN.JDT.SecKISO_BUZAIX.BUZAIX布基礎>
	{
		/// <summary>
		/// These are static, so they are shared by every instance. Only the most recent instance
		/// stays subscribed, and only to the most recent database passed to SetItems.
		/// </summary>
		static CadYousoDB lastCadYousoDB;
		static UCPropertyTabPropertyGridBUZAIX布基礎Stub lastThis;

		/// <summary>
		/// Choices for the 偏心方向 field. The int is the stored value and the string is the text
		/// shown; CBValueForView passes ValueUI and this list to ListValueForView.
		/// </summary>
		public ObservableCollection<Tuple<int, string>> lst偏心方向 { get; } = new ObservableCollection<Tuple<int, string>>
		{
			new Tuple<int, string>(0, "座標小方向(下/左)"),
			new Tuple<int, string>(1, "座標大方向(上/右)"),
		};
		public UCPropertyTabPropertyGridBUZAIX布基礎Stub()
		{
		}
		/// <summary>
		/// Commits the edits through the base first. Only a change to 調整値1 triggers the extra step
		/// of recomputing 基礎長さ and rebuilding the property items.
		/// </summary>
		public override int UpdateSource()
		{
			int value = base.UpdateSource();

			bool fRecalc = false;

			if (調整値1.IsUpdate)
			{
				// ToList takes a snapshot of the items before their lengths are written.
				foreach (var a in Items.Select(b => b.jdtItem as GARROLIN.JDT.SecKISO_BUZAIX.BUZAIX布基礎).ToList())
				{
					// 基礎長さ is LengthReal divided by 1000 plus the adjustment. For example,
					// LengthReal 3500 with 調整値1 0.25 gives 3.5 + 0.25 = 3.75.
					a.基礎長さ = a.LengthReal / 1000.0 + 調整値1.ValueDB.Value;
				}
				fRecalc = true;
			}
			if (fRecalc)
			{
				// Rebuilding makes the grid re-read the new 基礎長さ. It also resets 調整値1.PreValueDB
				// to the value now stored.
				SetItems(cadYousoDB, Items.ToList());
			}
			return value;
		}
		/// <summary>
		/// Returns 0 when the base takes no items; otherwise it returns the item count after it has
		/// built every property item.
		/// </summary>
		public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoBUZAIX布基礎> items)
		{
			// The previous instance's handler is detached from the previous database first, so at
			// most one handler stays attached through these statics.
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


			// When the base reports no items, the method returns before rebuilding, and the
			// property items keep whatever an earlier call left. The subscription above still
			// happens.
			if (base.SetItems(cadYousoDB, items) < 1) return 0;

			計算対象 = new PropertyItemIntBool("計算対象")
			{
				GetObjectValue = () => GetValue<int>("計算対象"),
				SetObjectValue = (int val) => SetValue<int>(val, "計算対象"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
				CBNameForView = () => "計算対象",
			};
			タイトル = new PropertyItemString("タイトル")
			{
				GetObjectValue = () => GetValueString("タイトル"),
				SetObjectValue = (string val) => SetValueString(val, "タイトル"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			// Display rounds to 2 digits away from zero, so 12.125 shows as 12.13. Values outside
			// ±1e8 fall outside the range this item is given.
			合計軸力 = new PropertyItemRealString("合計軸力")
			{
				strFormat = "0.##",
				DigitsUI = 2,
				RoundModeUI = MidpointRounding.AwayFromZero,
				MinValue = -1e8,
				MaxValue = 1e8,

				GetObjectValue = () => GetValue<double>("合計軸力"),
				SetObjectValue = (double val) => SetValue<double>(val, "合計軸力"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
			};

			// Unlike the other real items, this one also supplies IsModeNotInput, the negation of
			// IsModeInput.
			基礎長さ = new PropertyItemRealReal("基礎長さ")
			{
				strFormat = "0.###",
				DigitsUI = 3,
				RoundModeUI = MidpointRounding.AwayFromZero,
				MinValue = -1e8,
				MaxValue = 1e8,

				GetObjectValue = () => GetValue<double>("基礎長さ"),
				SetObjectValue = (double val) => SetValue<double>(val, "基礎長さ"),
				IsModeInput = () => IsModeInput,
				IsModeNotInput = () => !IsModeInput,
				PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			dt = new PropertyItemRealString("dt")
			{
				strFormat = "0.#",
				DigitsUI = 1,
				RoundModeUI = MidpointRounding.AwayFromZero,
				MinValue = -1e8,
				MaxValue = 1e8,

				GetObjectValue = () => GetValue<double>("dt"),
				SetObjectValue = (double val) => SetValue<double>(val, "dt"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			// Switching 偏心布基礎 off (val 0) also clears ねじり基礎長さ to 0.0. That item is assigned
			// further down, and the lambda only runs after SetItems has finished, so the reference
			// is set by then.
			偏心布基礎 = new PropertyItemIntBool("偏心布基礎")
			{
				GetObjectValue = () => GetValue<int>("偏心布基礎"),
				SetObjectValue = (int val) =>
				{
					SetValue<int>(val, "偏心布基礎");
					if (val == 0)
					{
						ねじり基礎長さ.ValueUI = 0.0;
					}
				},
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			偏心方向 = new PropertyItemInt("偏心方向")
			{
				GetObjectValue = () => GetValue<int>("偏心方向"),
				SetObjectValue = (int val) => SetValue<int>(val, "偏心方向"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
				CBValueForView = () => ListValueForView(偏心方向.ValueUI, lst偏心方向),
			};
			// This item and 調整値1 also set DB-side rounding: 3 digits, away from zero.
			ねじり基礎長さ = new PropertyItemRealString("ねじり基礎長さ")
			{
				RoundModeDB = MidpointRounding.AwayFromZero,
				DigitsDB = 3,

				strFormat = "0.###",
				DigitsUI = 3,
				RoundModeUI = MidpointRounding.AwayFromZero,
				MinValue = -1e8,
				MaxValue = 1e8,

				GetObjectValue = () => GetValue<double>("ねじり基礎長さ"),
				SetObjectValue = (double val) => SetValue<double>(val, "ねじり基礎長さ"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			// PreValueDB records the stored value at the time the items are built.
			調整値1 = new PropertyItemRealString("調整値1")
			{
				RoundModeDB = MidpointRounding.AwayFromZero,
				DigitsDB = 3,

				strFormat = "0.###",
				DigitsUI = 3,
				RoundModeUI = MidpointRounding.AwayFromZero,
				MinValue = -1e8,
				MaxValue = 1e8,

				GetObjectValue = () => GetValue<double>("調整値1"),
				SetObjectValue = (double val) => SetValue<double>(val, "調整値1"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
				PreValueDB = GetValue<double>("調整値1"),
			};
			// The grid-name and Length items are display-only: their setters discard whatever is
			// entered.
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
			// The type selector works against the master NUNOs list. Setting a number applies that
			// master section to Items. DanmenTypeChanged makes both computed areas re-render their
			// text, because they derive from the dimensions the new type brings.
			布基礎タイプ = new PropertyDanmenType("布基礎タイプNo", this, typeof(CadYousoBUZAIXDanmen.CNUNO), cadYousoDB.cadEnv.danmenMaster.NUNOs)
			{
				GetObjectValue = () => { GetDanmenTypeValue(Items); return GetDanmenTypeValue(Items); },
				SetObjectValue = (int val) => SetDanmenTypeValue(Items, cadYousoDB.cadEnv.danmenMaster.NUNOs, val),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) => OnPropertyChanged(strPropertyName),
				DanmenTypeChanged = () =>
				{
					立上り面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
					地中梁断面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
				},
				CBValueForView = () => 布基礎タイプ.ValueForView(),
			};

			// This computed area has no SetObjectValue. Its ValueDB comes from the four dimension
			// items, and when it changes both area texts are refreshed.
			立上り面積 = new PropertyDanmenCalcParam立上り面積(this, nameof(立上り面積))
			{
				GetObjectValue = () => GetDanmenParamValue<CadYousoBUZAIXDanmen.CNUNO>(Items, nameof(立上り面積)),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) =>
				{
					OnPropertyChanged(strPropertyName);
					if(strPropertyName== nameof(PropertyItem<double, double>.ValueDB))
					{
						立上り面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
						地中梁断面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
					}
				},
			};
			// Same wiring as 立上り面積, reading g2_地中梁断面積 instead.
			地中梁断面積 = new PropertyDanmenCalcParam地中梁断面積(this, nameof(地中梁断面積))
			{
				GetObjectValue = () => GetDanmenParamValue<CadYousoBUZAIXDanmen.CNUNO>(Items, nameof(地中梁断面積)),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) =>
				{
					OnPropertyChanged(strPropertyName);
					if (strPropertyName == nameof(PropertyItem<double, double>.ValueDB))
					{
						立上り面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
						地中梁断面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
					}
				},
			};

			// The four dimension items share one pattern. Each edit writes into the selected
			// items' section, and a ValueDB change refreshes both computed areas.
			// ResetDanmenTypeName then re-matches the type number to the new dimensions.
			立上り部幅 = new PropertyDanmenParam("立上り部幅")
			{
				strFormat = "0",
				DigitsUI = 0,

				GetObjectValue = () => GetDanmenParamValue<CadYousoBUZAIXDanmen.CNUNO>(Items, "立上り部幅"),
				SetObjectValue = (double val) => SetDanmenParamValue<CadYousoBUZAIXDanmen.CNUNO>(Items, val, "立上り部幅"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) =>
				{
					OnPropertyChanged(strPropertyName);
					if (strPropertyName == nameof(PropertyItem<double, double>.ValueDB))
					{
						立上り面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
						地中梁断面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
					}
				},
				ResetDanmenTypeName = () => myResetDanmenTypeName(),
			};
			立上り高さ = new PropertyDanmenParam("立上り高さ")
			{
				strFormat = "0",
				DigitsUI = 0,

				GetObjectValue = () => GetDanmenParamValue<CadYousoBUZAIXDanmen.CNUNO>(Items, "立上り高さ"),
				SetObjectValue = (double val) => SetDanmenParamValue<CadYousoBUZAIXDanmen.CNUNO>(Items, val, "立上り高さ"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) =>
				{
					OnPropertyChanged(strPropertyName);
					if (strPropertyName == nameof(PropertyItem<double, double>.ValueDB))
					{
						立上り面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
						地中梁断面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
					}
				},
				ResetDanmenTypeName = () => myResetDanmenTypeName(),
			};
			根入れ深さ = new PropertyDanmenParam("根入れ深さ")
			{
				strFormat = "0",
				DigitsUI = 0,

				GetObjectValue = () => GetDanmenParamValue<CadYousoBUZAIXDanmen.CNUNO>(Items, "根入れ深さ"),
				SetObjectValue = (double val) => SetDanmenParamValue<CadYousoBUZAIXDanmen.CNUNO>(Items, val, "根入れ深さ"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) =>
				{
					OnPropertyChanged(strPropertyName);
					if (strPropertyName == nameof(PropertyItem<double, double>.ValueDB))
					{
						立上り面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
						地中梁断面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
					}
				},
				ResetDanmenTypeName = () => myResetDanmenTypeName(),
			};
			底版厚 = new PropertyDanmenParam("底版厚")
			{
				strFormat = "0",
				DigitsUI = 0,

				GetObjectValue = () => GetDanmenParamValue<CadYousoBUZAIXDanmen.CNUNO>(Items, "底版厚"),
				SetObjectValue = (double val) => SetDanmenParamValue<CadYousoBUZAIXDanmen.CNUNO>(Items, val, "底版厚"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (string strPropertyName) =>
				{
					OnPropertyChanged(strPropertyName);
					if (strPropertyName == nameof(PropertyItem<double, double>.ValueDB))
					{
						立上り面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
						地中梁断面積.OnPropertyChanged(nameof(PropertyItem<double, double>.TextBoxValue));
					}
				},
				ResetDanmenTypeName = () => myResetDanmenTypeName(),
			};
			// Raises change notifications for the listed items so the grid re-reads the newly
			// built objects.
			OnPropertyChanged();
			return Items.Count;
		}
		/// <summary>
		/// The base setter is called only when the mode actually changes, so setting the same value
		/// again does nothing.
		/// </summary>
		public override bool IsModeInput
		{
			get => base.IsModeInput;
			set
			{
				if (IsModeInput != value)
				{
					base.IsModeInput = value;
				}
			}
		}
		/// <summary>
		/// True only when a type exists and its stored number is positive. A missing type, no
		/// value, or the -1 that myResetDanmenTypeName sets for unmatched dimensions all give
		/// false.
		/// </summary>
		public bool IsValid断面タイプ
		{
			get
			{
				if(布基礎タイプ!=null)
				{
					if(布基礎タイプ.ValueDB.HasValue)
					{
						return 布基礎タイプ.ValueDB.Value > 0;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Only the KisoDanmen change matters here; it re-raises lst布基礎タイプ so that bindings
		/// re-enumerate the master list.
		/// </summary>
		void LastCadYousoDB_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName=="KisoDanmen")
			{
				OnPropertyChanged(nameof(lst布基礎タイプ));
			}
		}
		public override void OnPropertyChanged()
		{
			OnPropertyChanged(nameof(計算対象));
			OnPropertyChanged(nameof(タイトル));
			OnPropertyChanged(nameof(xIdx1));
			OnPropertyChanged(nameof(yIdx1));
			OnPropertyChanged(nameof(xIdx2));
			OnPropertyChanged(nameof(yIdx2));
			OnPropertyChanged(nameof(Length));
			OnPropertyChanged(nameof(合計軸力));
			OnPropertyChanged(nameof(基礎長さ));
			OnPropertyChanged(nameof(dt));
			OnPropertyChanged(nameof(調整値1));

			OnPropertyChanged(nameof(布基礎タイプ));
			OnPropertyChanged(nameof(立上り部幅));
			OnPropertyChanged(nameof(立上り高さ));
			OnPropertyChanged(nameof(根入れ深さ));
			OnPropertyChanged(nameof(底版厚));

			OnPropertyChanged(nameof(立上り面積));
			OnPropertyChanged(nameof(地中梁断面積));
		}
		/// <summary>
		/// Returns with no change while 布基礎タイプ.fBusy is set. Otherwise it compares the current
		/// dimensions with each master entry using ==. If a matching entry has No 3, the type
		/// becomes 3; if none matches, it becomes -1.
		/// </summary>
		void myResetDanmenTypeName()
		{
			if (布基礎タイプ.fBusy) return;

			var val = new CadYousoBUZAIXDanmen.CNUNO();
			val.tu_立上り部幅 = 立上り部幅.ValueForComp;
			val.h1_立上り高さ = 立上り高さ.ValueForComp;
			val.h2_根入れ深さ = 根入れ深さ.ValueForComp;
			val.d1_底版厚 = 底版厚.ValueForComp;

			var dan = cadYousoDB.cadEnv.danmenMaster.NUNOs.FirstOrDefault(a => a == val);
			布基礎タイプ.ValueUI = dan != null ? dan.No : -1;
		}
		/// <summary>
		/// This is evaluated lazily on every read. It always reflects the current database's master
		/// NUNOs as (No, Name) pairs.
		/// </summary>
		public IEnumerable<Tuple<int, string>> lst布基礎タイプ
		{
			get
			{
				foreach (var i in cadYousoDB.cadEnv.danmenMaster.NUNOs.Select(a => new Tuple<int, string>(a.No, a.Name)))
				{
					yield return i;
				}
			}
		}

		public PropertyItemString xIdx1 { get; set; }
		public PropertyItemString yIdx1 { get; set; }
		public PropertyItemString xIdx2 { get; set; }
		public PropertyItemString yIdx2 { get; set; }
		public PropertyItemString Length { get; set; }
		/// <summary>
		/// In input mode the grid hides 調整値1 and 基礎長さ. Find ignores case, and a name that is absent
		/// is simply skipped.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties()
		{
			var buff = base.GetProperties();
			if (IsModeInput)
			{
				var a = buff.Find("調整値1", true);
				if (a != null) buff.Remove(a);
				a = buff.Find("基礎長さ", true);
				if (a != null) buff.Remove(a);
			}
			return buff;

		}
		public PropertyItemIntBool 計算対象 { get; set; }
		public PropertyItemString タイトル { get; set; }
		public PropertyItemRealReal 合計軸力 { get; set; }
		public PropertyItemRealReal 基礎長さ { get; set; }
		public PropertyItemRealReal dt { get; set; }
		public PropertyItemIntBool 偏心布基礎 { get; set; }
		public PropertyItemInt 偏心方向 { get; set; }
		public PropertyItemRealReal ねじり基礎長さ { get; set; }
		public PropertyItemRealReal 調整値1 { get; set; }

		public PropertyDanmenType 布基礎タイプ { get; set; }

		/// <summary>
		/// The attribute ties each grid property to the CNUNO member of the same meaning.
		/// </summary>
		[CadYousoBUZAIXDanmen.DanmenParam(nameof(CadYousoBUZAIXDanmen.CNUNO.tu_立上り部幅))]
		public PropertyDanmenParam 立上り部幅 { get; set; }
		[CadYousoBUZAIXDanmen.DanmenParam(nameof(CadYousoBUZAIXDanmen.CNUNO.h1_立上り高さ))]
		public PropertyDanmenParam 立上り高さ { get; set; }
		[CadYousoBUZAIXDanmen.DanmenParam(nameof(CadYousoBUZAIXDanmen.CNUNO.h2_根入れ深さ))]
		public PropertyDanmenParam 根入れ深さ { get; set; }
		[CadYousoBUZAIXDanmen.DanmenParam(nameof(CadYousoBUZAIXDanmen.CNUNO.d1_底版厚))]
		public PropertyDanmenParam 底版厚 { get; set; }


		[CadYousoBUZAIXDanmen.DanmenParam(nameof(CadYousoBUZAIXDanmen.CNUNO.g1_立上り面積))]
		public PropertyDanmenParam 立上り面積 { get; set; }

		[CadYousoBUZAIXDanmen.DanmenParam(nameof(CadYousoBUZAIXDanmen.CNUNO.g2_地中梁断面積))]
		public PropertyDanmenParam 地中梁断面積 { get; set; }

		/// <summary>
		/// Base for the read-only computed areas. The owner reference gives each area access to the
		/// four dimension items it is derived from.
		/// </summary>
		internal class PropertyDanmenCalcParam_ : PropertyDanmenCalcParam
		{
			UCPropertyTabPropertyGridBUZAIX布基礎Stub owner;
			public PropertyDanmenCalcParam_(UCPropertyTabPropertyGridBUZAIX布基礎Stub owner, string n) : base(n)
			{
				this.owner = owner;
			}

			/// <summary>
			/// Builds a section from the four stored dimensions. If any one of them has no value,
			/// the result is null and the derived area is null too.
			/// </summary>
			protected CadYousoBUZAIXDanmen.CNUNO Danmen()
			{
				var value = new CadYousoBUZAIXDanmen.CNUNO();
				if (owner.立上り部幅.ValueDB.HasValue)
				{
					value.tu_立上り部幅 = owner.立上り部幅.ValueDB.Value;
					if (owner.立上り高さ.ValueDB.HasValue)
					{
						value.h1_立上り高さ = owner.立上り高さ.ValueDB.Value;
						if (owner.根入れ深さ.ValueDB.HasValue)
						{
							value.h2_根入れ深さ = owner.根入れ深さ.ValueDB.Value;
							if (owner.底版厚.ValueDB.HasValue)
							{
								value.d1_底版厚 = owner.底版厚.ValueDB.Value;
								return value;
							}
						}
					}
				}
				return null;
			}
		}
		internal class PropertyDanmenCalcParam立上り面積 : PropertyDanmenCalcParam_
		{
			public PropertyDanmenCalcParam立上り面積(UCPropertyTabPropertyGridBUZAIX布基礎Stub owner, string n) : base(owner, n)
			{
			}
			/// <summary>
			/// Derived from the assembled section's g1_立上り面積. The setter ignores writes, so the
			/// value can only change through the dimensions.
			/// </summary>
			public override double? ValueDB
			{
				get
				{
					var value = Danmen();
					if (value != null) return value.g1_立上り面積;
					return null;
				}
				set
				{
				}
			}
		}
		internal class PropertyDanmenCalcParam地中梁断面積 : PropertyDanmenCalcParam_
		{
			public PropertyDanmenCalcParam地中梁断面積(UCPropertyTabPropertyGridBUZAIX布基礎Stub owner, string n) : base(owner, n)
			{
			}

			/// <summary>
			/// Derived from g2_地中梁断面積 in the same way. It is null whenever a dimension is missing,
			/// and writes are ignored.
			/// </summary>
			public override double? ValueDB
			{
				get
				{
					var value = Danmen();
					if (value != null) return value.g2_地中梁断面積;
					return null;
				}
				set
				{
				}
			}
		}
	}
}
