/*
 * Backs an Xceed WPF PropertyGrid for a selection of BUZAIX地中梁短期 elements. SetItems wraps each
 * field in a PropertyItem whose getter and setter call GetValue/SetValue with the field name, and
 * whose change callback raises OnPropertyChanged. UpdateSource calls base.UpdateSource first. When
 * the type or span inputs changed, it then recomputes the spans of every selected item and calls
 * SetItems again, so every wrapper is rebuilt from the new values. Three enable flags are derived
 * from 種別 and are re-raised whenever it changes. GetProperties hides 調整値1 while IsModeInput is
 * true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

namespace UI
{
	/// <summary>
	/// Places "基本" first and "位置座標" and "機能" last; "入力項目" and "依存項目" have no CategoryOrder entry
	/// here.
	/// </summary>
	[CategoryOrder("基本", 1), CategoryOrder("位置座標", 98), CategoryOrder("機能", 99)]
	public class UCPropertyTabPropertyGridBUZAIX地中梁短期Stub : UCPropertyTabPropertyGridBase<GARROLIN.YousoUI.CadYousoBUZAIX地中梁短期, GARROLIN.JDT.SecKISO_BUZAIX.BUZAIX地中梁短期>
	{
		/// <summary>
		/// The ids 0, 1 and 2 are the same values tested in UpdateSource and in the three enable
		/// flags, so a new entry also needs handling in those places.
		/// </summary>
		public static List<(int id, string text)> Choices種別 = new List<(int id, string text)>
		{
			(0,"連続梁"),
			(1,"単純梁"),
			(2,"片持ち梁")
		};

		/// <summary>
		/// Returns the base result unchanged; the span recalculation below only adjusts item data
		/// and refreshes the wrappers.
		/// </summary>
		public override int UpdateSource()
		{
			var iRet = base.UpdateSource();

			var bIsUpdate = false;
			// Only these four fields trigger the recalculation; edits to any other field skip it.
			if (種別.IsUpdate || 調整値1.IsUpdate || スパンL1.IsUpdate || スパンL2.IsUpdate)
			{
				// Converts every selected item to its jdt record so the span fields can be written
				// directly.
				var lst = Items.Select(a => a.jdtItem as GARROLIN.JDT.SecKISO_BUZAIX.BUZAIX地中梁短期).ToList();
				foreach (var item in lst)
				{
					// Simple-span case. L2 takes whatever length remains after L1. Example:
					// LengthReal 6000, 調整値1 0.5, スパンL1 2 gives スパンL2 = 6 + 0.5 - 2 = 4.5.
					if (item.種別 == 1)
						item.スパンL2 = item.LengthReal / 1000 + item.調整値1 - item.スパンL1;
					// Cantilever case. L1 takes the whole length and L2 is forced to 0; with
					// LengthReal 6000 and 調整値1 0.5, スパンL1 becomes 6.5. Type 0 items keep both
					// spans as entered.
					if (item.種別 == 2)
					{
						item.スパンL1 = item.LengthReal / 1000 + item.調整値1;
						item.スパンL2 = 0;
					}
				}
				bIsUpdate = true;
			}

			// Rebuilds every wrapper from the current Items so the grid shows the recomputed
			// spans.
			if (bIsUpdate)
				SetItems(cadYousoDB, Items.ToList());

			return iRet;
		}

		/// <summary>
		/// Returns 0 when the base accepts no items. In that case no wrapper is created, so the
		/// properties keep their earlier instances or null. Otherwise it returns the number of
		/// items.
		/// </summary>
		public override int SetItems(GARROLIN.YousoUI.CadYousoDB cadYousoDB, IEnumerable<GARROLIN.YousoUI.CadYousoBUZAIX地中梁短期> items)
		{
			if (base.SetItems(cadYousoDB, items) < 1)
				return 0;

			// Each wrapper is recreated on every call rather than updated, so state held inside a
			// wrapper does not carry over between calls.
			計算対象 = new PropertyItemIntBool("計算対象")
			{
				GetObjectValue = () => GetValue<int>("計算対象"),
				SetObjectValue = (val) => SetValue<int>(val, "計算対象"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
				CBNameForView = () => "計算対象",
			};
			タイトル = new PropertyItemString("タイトル")
			{
				GetObjectValue = () => GetValueString("タイトル"),
				SetObjectValue = (val) => SetValueString(val, "タイトル"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};

			// Rounds to 3 decimals away from zero both for storage (DB) and for display (UI),
			// within ±10^8.
			接地圧負担幅 = new PropertyItemRealString("接地圧負担幅")
			{
				RoundModeDB = MidpointRounding.AwayFromZero,
				DigitsDB = 3,
				strFormat = "0.###",
				DigitsUI = 3,
				RoundModeUI = MidpointRounding.AwayFromZero,
				MinValue = -Math.Pow(10, 8),
				MaxValue = Math.Pow(10, 8),
				GetObjectValue = () => GetValue<double>("接地圧負担幅"),
				SetObjectValue = (val) => SetValue<double>(val, "接地圧負担幅"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			// Sets only UI rounding (1 decimal); no DigitsDB or RoundModeDB is given, unlike
			// 接地圧負担幅 and the spans.
			梁せい = new PropertyItemRealString("梁せい")
			{
				strFormat = "0.#",
				DigitsUI = 1,
				RoundModeUI = MidpointRounding.AwayFromZero,
				MinValue = -Math.Pow(10, 8),
				MaxValue = Math.Pow(10, 8),
				GetObjectValue = () => GetValue<double>("梁せい"),
				SetObjectValue = (val) => SetValue<double>(val, "梁せい"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			梁幅 = new PropertyItemRealString("梁幅")
			{
				strFormat = "0.#",
				DigitsUI = 1,
				RoundModeUI = MidpointRounding.AwayFromZero,
				MinValue = -Math.Pow(10, 8),
				MaxValue = Math.Pow(10, 8),
				GetObjectValue = () => GetValue<double>("梁幅"),
				SetObjectValue = (val) => SetValue<double>(val, "梁幅"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			// Of all the wrappers, only スパンL1, スパンL2, 種別 and 調整値1 capture PreValueDB at build
			// time. These are the four items whose IsUpdate UpdateSource checks.
			スパンL1 = new PropertyItemRealString("スパンL1")
			{
				PreValueDB = GetValue<double>("スパンL1"),
				RoundModeDB = MidpointRounding.AwayFromZero,
				DigitsDB = 3,
				strFormat = "0.###",
				DigitsUI = 3,
				RoundModeUI = MidpointRounding.AwayFromZero,
				MinValue = -Math.Pow(10, 8),
				MaxValue = Math.Pow(10, 8),
				GetObjectValue = () => GetValue<double>("スパンL1"),
				SetObjectValue = (val) => SetValue<double>(val, "スパンL1"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			スパンL2 = new PropertyItemRealString("スパンL2")
			{
				PreValueDB = GetValue<double>("スパンL2"),
				RoundModeDB = MidpointRounding.AwayFromZero,
				DigitsDB = 3,
				strFormat = "0.###",
				DigitsUI = 3,
				RoundModeUI = MidpointRounding.AwayFromZero,
				MinValue = -Math.Pow(10, 8),
				MaxValue = Math.Pow(10, 8),
				GetObjectValue = () => GetValue<double>("スパンL2"),
				SetObjectValue = (val) => SetValue<double>(val, "スパンL2"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			// Rounds to 2 decimals for display; no DB rounding is set.
			引き抜き力 = new PropertyItemRealString("引き抜き力")
			{
				strFormat = "0.##",
				DigitsUI = 2,
				RoundModeUI = MidpointRounding.AwayFromZero,
				MinValue = -Math.Pow(10, 8),
				MaxValue = Math.Pow(10, 8),
				GetObjectValue = () => GetValue<double>("引き抜き力"),
				SetObjectValue = (val) => SetValue<double>(val, "引き抜き力"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			dt = new PropertyItemRealString("dt")
			{
				strFormat = "0.#",
				DigitsUI = 1,
				RoundModeUI = MidpointRounding.AwayFromZero,
				MinValue = -Math.Pow(10, 8),
				MaxValue = Math.Pow(10, 8),
				GetObjectValue = () => GetValue<double>("dt"),
				SetObjectValue = (val) => SetValue<double>(val, "dt"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			// Shows the text that Get主筋Text returns for the current ValueUI instead of the raw
			// integer.
			上部主筋 = new PropertyItemInt("上部主筋")
			{
				GetObjectValue = () => GetValue<int>("上部主筋"),
				SetObjectValue = (val) => SetValue<int>(val, "上部主筋"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
				CBValueForView = () => GARROLIN.YousoUI.CadYousoBUZAIX.Get主筋Text(上部主筋.ValueUI),
			};
			下部主筋 = new PropertyItemInt("下部主筋")
			{
				GetObjectValue = () => GetValue<int>("下部主筋"),
				SetObjectValue = (val) => SetValue<int>(val, "下部主筋"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
				CBValueForView = () => GARROLIN.YousoUI.CadYousoBUZAIX.Get主筋Text(下部主筋.ValueUI),
			};
			ST = new PropertyItemInt("ST")
			{
				GetObjectValue = () => GetValue<int>("ST"),
				SetObjectValue = (val) => SetValue<int>(val, "ST"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
				CBValueForView = () => GARROLIN.YousoUI.CadYousoBUZAIX.GetSTText(ST.ValueUI),
			};
			// Display text comes from DisplayValue種別, so an id missing from Choices種別 shows as an
			// empty string.
			種別 = new PropertyItemInt("種別")
			{
				PreValueDB = GetValue<int>("種別"),
				GetObjectValue = () => GetValue<int>("種別"),
				SetObjectValue = (val) => SetValue<int>(val, "種別"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) =>
				{
					// Changing the type also raises the three enable flags, so the grid re-reads
					// which of L1, L2 and 接地圧負担幅 are editable.
					OnPropertyChanged(strPropertyName);
					OnPropertyChanged(nameof(isEnableL1));
					OnPropertyChanged(nameof(isEnableL2));
					OnPropertyChanged(nameof(IsEnable接地圧負担幅));
				},
				CBValueForView = () => DisplayValue種別(種別.ValueUI),
			};
			調整値1 = new PropertyItemRealString("調整値1")
			{
				PreValueDB = GetValue<double>("調整値1"),
				RoundModeDB = MidpointRounding.AwayFromZero,
				DigitsDB = 3,
				strFormat = "0.###",
				DigitsUI = 3,
				RoundModeUI = MidpointRounding.AwayFromZero,
				MinValue = -Math.Pow(10, 8),
				MaxValue = Math.Pow(10, 8),
				GetObjectValue = () => GetValue<double>("調整値1"),
				SetObjectValue = (val) => SetValue<double>(val, "調整値1"),
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};


			// The setter does nothing, so edits to the grid names and Length are discarded; the
			// matching properties are also ReadOnly(true).
			xIdx1 = new PropertyItemString("GridNameX1")
			{
				GetObjectValue = () => GetValueString("GridNameX1"),
				SetObjectValue = (val) => { },
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};

			yIdx1 = new PropertyItemString("GridNameY1")
			{
				GetObjectValue = () => GetValueString("GridNameY1"),
				SetObjectValue = (val) => { },
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};

			xIdx2 = new PropertyItemString("GridNameX2")
			{
				GetObjectValue = () => GetValueString("GridNameX2"),
				SetObjectValue = (val) => { },
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};

			yIdx2 = new PropertyItemString("GridNameY2")
			{
				GetObjectValue = () => GetValueString("GridNameY2"),
				SetObjectValue = (val) => { },
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			Length = new PropertyItemString("Length")
			{
				GetObjectValue = () => GetValueString("Length"),
				SetObjectValue = (val) => { },
				IsModeInput = () => this.IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};

			// Raised once, after every wrapper is built, so bindings pick up all the new instances
			// together.
			OnPropertyChanged();

			return this.Items.Count;
		}


		[Priority(159)]
		[Category("依存項目")]
		[DisplayName("X通り芯1"), ReadOnly(true), PropertyOrder(10), Description("")]
		public PropertyItemIntBool 計算対象 { get; set; }

		[Priority(160)]
		[Category("基本")]
		[DisplayName("タイトル"), ReadOnly(true), PropertyOrder(10), Description("")]
		public PropertyItemString タイトル { get; set; }

		[Priority(161)]
		[Category("入力項目")]
		[DisplayName("接地圧負担幅"), ReadOnly(false), PropertyOrder(10), Description("")]
		public PropertyItemRealReal 接地圧負担幅 { get; set; }

		[Priority(162)]
		[Category("入力項目")]
		[DisplayName("梁せい"), ReadOnly(false), PropertyOrder(10), Description("")]
		public PropertyItemRealReal 梁せい { get; set; }

		[Priority(163)]
		[Category("入力項目")]
		[DisplayName("梁幅"), ReadOnly(false), PropertyOrder(10), Description("")]
		public PropertyItemRealReal 梁幅 { get; set; }

		[Priority(164)]
		[Category("入力項目")]
		[DisplayName("スパンL1"), ReadOnly(false), PropertyOrder(10), Description("")]
		public PropertyItemRealReal スパンL1 { get; set; }

		[Priority(165)]
		[Category("入力項目")]
		[DisplayName("スパンL2"), ReadOnly(false), PropertyOrder(10), Description("")]
		public PropertyItemRealReal スパンL2 { get; set; }

		[Priority(166)]
		[Category("入力項目")]
		[DisplayName("引き抜き力"), ReadOnly(false), PropertyOrder(10), Description("")]
		public PropertyItemRealReal 引き抜き力 { get; set; }

		[Priority(167)]
		[Category("入力項目")]
		[DisplayName("dt"), ReadOnly(false), PropertyOrder(10), Description("")]
		public PropertyItemRealReal dt { get; set; }

		[Priority(168)]
		[Category("入力項目")]
		[DisplayName("上部主筋"), ReadOnly(false), PropertyOrder(10), Description("")]
		public PropertyItemInt 上部主筋 { get; set; }

		[Priority(169)]
		[Category("入力項目")]
		[DisplayName("下部主筋"), ReadOnly(false), PropertyOrder(10), Description("")]
		public PropertyItemInt 下部主筋 { get; set; }

		[Priority(170)]
		[Category("入力項目")]
		[DisplayName("ST"), ReadOnly(false), PropertyOrder(10), Description("")]
		public PropertyItemInt ST { get; set; }

		[Priority(170)]
		[Category("入力項目")]
		[DisplayName("種別"), ReadOnly(false), PropertyOrder(10), Description("")]
		public PropertyItemInt 種別 { get; set; }

		[Priority(171)]
		[Category("入力項目")]
		[DisplayName("調整値1"), ReadOnly(false), PropertyOrder(10), Description("")]
		public PropertyItemRealReal 調整値1 { get; set; }

		[Priority(172)]
		[Category("入力項目")]
		[DisplayName("調整値2"), ReadOnly(false), PropertyOrder(10), Description("")]
		public PropertyItemRealReal 調整値2 { get; set; }

		/// <summary>
		/// False only for type 2. A null 種別 or any other id, including ids outside Choices種別,
		/// leaves it enabled.
		/// </summary>
		public bool IsEnable接地圧負担幅
		{
			get
			{ return 種別.ValueUI.HasValue ? 種別.ValueUI.Value != 2 : true; }
		}

		/// <summary>
		/// Enabled for types 0 and 1, and when 種別 is null. Type 2 disables it because UpdateSource
		/// overwrites L1 there. An id such as 3 also disables it.
		/// </summary>
		public bool isEnableL1
		{
			get
			{ return 種別.ValueUI.HasValue ? (種別.ValueUI.Value == 0 || 種別.ValueUI.Value == 1) : true; }
		}
		/// <summary>
		/// Enabled only for type 0 or a null 種別. For types 1 and 2, UpdateSource computes L2
		/// itself.
		/// </summary>
		public bool isEnableL2
		{
			get
			{ return 種別.ValueUI.HasValue ? 種別.ValueUI.Value == 0 : true; }
		}

		[Priority(500)]
		[Category("位置座標")]
		[DisplayName("X通り芯1"), ReadOnly(true), PropertyOrder(10), Description("")]
		public PropertyItemString xIdx1 { get; set; }

		[Priority(501)]
		[Category("位置座標")]
		[DisplayName("Y通り芯1"), ReadOnly(true), PropertyOrder(10), Description("")]
		public PropertyItemString yIdx1 { get; set; }

		[Priority(502)]
		[Category("位置座標")]
		[DisplayName("X通り芯2"), ReadOnly(true), PropertyOrder(10), Description("")]
		public PropertyItemString xIdx2 { get; set; }

		[Priority(503)]
		[Category("位置座標")]
		[DisplayName("Y通り芯2"), ReadOnly(true), PropertyOrder(10), Description("")]
		public PropertyItemString yIdx2 { get; set; }

		[Priority(504)]
		[Category("位置座標")]
		[DisplayName("長さ"), ReadOnly(true), PropertyOrder(10), Description("")]
		public PropertyItemString Length { get; set; }

		/// <summary>
		/// The ids come from 表示値, whereas lstST uses 実値.
		/// </summary>
		public IEnumerable<Tuple<int, string>> lst主筋
		{
			get { return GARROLIN.YousoUI.CadYousoBUZAIX.Choices主筋.Select(a => new Tuple<int, string>(a.表示値, a.表示)); }
		}

		public IEnumerable<Tuple<int, string>> lstST
		{
			// The ids come from 実値, unlike lst主筋.
			get { return GARROLIN.YousoUI.CadYousoBUZAIX.ChoicesST.Select(a => new Tuple<int, string>(a.実値, a.表示)); }
		}
		/// <summary>
		/// Builds a new sequence of tuples from Choices種別 on every read.
		/// </summary>
		public IEnumerable<Tuple<int, string>> lst種別
		{
			get { return Choices種別.Select(a => new Tuple<int, string>(a.id, a.text)); }
		}
		/// <summary>
		/// Returns "" for a null value or an unknown id; for example 1 gives "単純梁" and 5 gives "".
		/// </summary>
		private string DisplayValue種別(int? iValue)
		{
			if (iValue == null) return "";
			var item = lst種別.FirstOrDefault(a => a.Item1 == iValue.Value);
			if (item == null) return "";
			return item.Item2;
		}

		/// <summary>
		/// A full refresh raises every item and every enable flag, including IsEnable接地圧負担幅.
		/// </summary>
		public override void OnPropertyChanged()
		{
			// A property added to this class needs a line here too, or a full refresh will not
			// reach it.
			this.OnPropertyChanged(nameof(計算対象));
			this.OnPropertyChanged(nameof(タイトル));
			this.OnPropertyChanged(nameof(xIdx1));
			this.OnPropertyChanged(nameof(yIdx1));
			this.OnPropertyChanged(nameof(xIdx2));
			this.OnPropertyChanged(nameof(yIdx2));
			this.OnPropertyChanged(nameof(Length));
			this.OnPropertyChanged(nameof(接地圧負担幅));
			this.OnPropertyChanged(nameof(梁せい));
			this.OnPropertyChanged(nameof(梁幅));
			this.OnPropertyChanged(nameof(スパンL1));
			this.OnPropertyChanged(nameof(スパンL2));
			this.OnPropertyChanged(nameof(引き抜き力));
			this.OnPropertyChanged(nameof(dt));
			this.OnPropertyChanged(nameof(上部主筋));
			this.OnPropertyChanged(nameof(下部主筋));
			this.OnPropertyChanged(nameof(ST));
			this.OnPropertyChanged(nameof(種別));
			this.OnPropertyChanged(nameof(調整値1));
			this.OnPropertyChanged(nameof(調整値2));
			this.OnPropertyChanged(nameof(isEnableL1));
			this.OnPropertyChanged(nameof(isEnableL2));
			this.OnPropertyChanged(nameof(IsEnable接地圧負担幅));
		}

		/// <summary>
		/// 入力モードでは調整値1を非表示
		/// </summary>
		/// <returns></returns>
		public override PropertyDescriptorCollection GetProperties()
		{
			PropertyDescriptorCollection pdc = base.GetProperties();
			if (IsModeInput)
			{
				// The lookup ignores case. If no descriptor matches, the collection is returned as
				// the base produced it.
				var pu = pdc.Find("調整値1", true);
				if (pu != null)
					pdc.Remove(pu);
			}
			return pdc;
		}
	}
}
