/*
 * Serves as the Xceed property-grid model for CadYousoNEDA_DIRECTION elements. SetItems loads the
 * selection through the base class, then wraps grid names, 向き, 種類 and せん断耐力 in property items
 * whose delegates read and write element values and raise change notifications. The 種類 choices
 * come from the orglst種類 code table, whose s1–s14 labels are built from the General4 fixed-load
 * texts, and are filtered by the current floor on each read of lst種類. proxyせん断耐力 shows せん断耐力 as
 * text, with a stored -1 shown as "Auto". SetItems must run before the property items are read,
 * and SetCurFloor re-raises the grid's notifications so floor-dependent values refresh.
 */
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using System;
using System.Collections.Generic;
using System.Linq;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
namespace UI
{
	/// <summary>
	/// The Xceed PropertyGrid sorts categories by these numbers, lowest first.
	/// </summary>
	[CategoryOrder("基本", 1)]
	[CategoryOrder("寸法", 2)]
	[CategoryOrder("横架材継ぎ手", 3)]
	[CategoryOrder("出隅", 4)]
	[CategoryOrder("めり込み", 5)]
	[CategoryOrder("ほぞ寸法", 6)]
	[CategoryOrder("追加荷重", 7)]
	[CategoryOrder("β値(0:Auto)", 8)]
	[CategoryOrder("座屈長さ(m) 0:Auto", 9)]
	[CategoryOrder("柱金物", 10)]
	[CategoryOrder("CadBOT", 20)]
	[CategoryOrder("位置座標", 98)]
	[CategoryOrder("機能", 99)]
	public class UCPropertyTabPropertyGridNEDA_DIRECTIONStub : UCPropertyTabPropertyGridBase<CadYousoNEDA_DIRECTION, SecNEDA_DIRECTION.Item>
	{
		public List<string> lstせん断耐力 { get; } = new List<string> { "Auto" };

		/// <summary>
		/// 向き choices as (stored code, label); the codes 1, 0, 2 do not follow list order, so
		/// lookups go by Item1.
		/// </summary>
		public List<Tuple<int, string>> lst向き { get; } = new List<Tuple<int, string>> {
			new Tuple<int, string>(1, "縦"),
			new Tuple<int,string>(0, "横"),
			new Tuple<int, string>(2, "なし")
		};//【仕様変更20150724】追加

		public UCPropertyTabPropertyGridNEDA_DIRECTIONStub()
		{
		}

		/// <summary>
		/// Runs the base floor change, then raises every bound name because lst種類 and
		/// isEnabledせん断耐力 read the current floor on each get; it returns true.
		/// </summary>
		public override bool SetCurFloor(FloorDef floor)
		{
			base.SetCurFloor(floor);
			OnPropertyChanged();
			return true;
		}

		public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoNEDA_DIRECTION> items)
		{
			// An empty base selection returns 0 before any property item is rebuilt; proxyせん断耐力
			// null-checks せん断耐力 for that case.
			if (base.SetItems(cadYousoDB, items) < 1)
			{
				return 0;
			}

			// The setter delegates of xIdx and yIdx do nothing, so grid names can be viewed but
			// edits are not written back.
			xIdx = new PropertyItemString("GridNameX")
			{
				GetObjectValue = () => GetValueString("GridNameX"),
				SetObjectValue = (val) => { },
				IsModeInput = () => IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};
			yIdx = new PropertyItemString("GridNameY")
			{
				GetObjectValue = () => GetValueString("GridNameY"),
				SetObjectValue = (val) => { },
				IsModeInput = () => IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
			};

			向き = new PropertyItemInt("向き")
			{
				GetObjectValue = () => GetValue<int>("向き"),
				SetObjectValue = (val) => SetValue(val, "向き"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
				CBValueForView = () => ListValueForView(向き.ValueUI, lst向き),
			};//【仕様変更20150724】追加


			// The combo shows only the floor-filtered lst種類, pairing each code (Item1) with its
			// label (Item3).
			種類 = new PropertyItemInt("種類")
			{
				GetObjectValue = () => GetValue<int>("種類"),
				SetObjectValue = (val) => SetValue(val, "種類"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
				CBValueForView = () => ListValueForView(種類.ValueUI, lst種類.Select(a => new Tuple<int, string>(a.Item1, a.Item3))),
			};

			// The element value is read as an int, and the change hook also raises proxyせん断耐力 so
			// the text view tracks the numeric one.
			せん断耐力 = new PropertyItemIntReal("せん断耐力")
			{
				Multiple = 1000,
				strFormat = "F3",
				DigitsUI = 3,
				DigitsDB = 3,
				RoundModeUI = MidpointRounding.ToEven,
				RoundModeDB = MidpointRounding.ToEven,
				MinValue = -32.768,
				MaxValue = 30,
				GetObjectValue = () => GetValue<int>("せん断耐力"),
				SetObjectValue = (val) => SetValue(val, "せん断耐力"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (strPropertyName) => { OnPropertyChanged(strPropertyName); OnPropertyChanged("proxyせん断耐力"); },
				CBValueForView = () => proxyせん断耐力,
			};
			// A 種類 value missing from the floor's list is reset to the first entry; every filter
			// keeps A, so that is code 128. A null ValueUI is left alone.
			if (種類.ValueUI.HasValue && !lst種類.Any(a => a.Item1 == 種類.ValueUI.Value))
			{
				this.種類.SetValue(lst種類.First().Item1);
			}
			OnPropertyChanged();
			return Items.Count;
		}

		// ============================================================
		//	Begin CS Check　YOUSOプロパティ　CS側
		// ============================================================
		public override void OnPropertyChanged()
		{
			OnPropertyChanged("lst種類");
			OnPropertyChanged("xIdx");
			OnPropertyChanged("yIdx");
			OnPropertyChanged("向き");
			OnPropertyChanged("種類");
			OnPropertyChanged("せん断耐力");
			OnPropertyChanged("proxyせん断耐力");
			OnPropertyChanged("isEnabledせん断耐力");
			OnPropertyChanged("yIdx");
			OnPropertyChanged("yIdx");
		}
		// ■Begin 配置図情報(DIRECTION)
		// NEDA(DIRECTION)
		public PropertyItemString xIdx { get; set; }
		public PropertyItemString yIdx { get; set; }
		public PropertyItemInt 向き { get; set; } //【仕様変更20150724】追加
		public PropertyItemInt 種類 { get; set; }

		public PropertyItemIntReal せん断耐力 { get; set; }
		/// <summary>
		/// Text view of せん断耐力: empty while the item or its UI value is missing, "Auto" for a stored
		/// -1, otherwise the item's text-box text.
		/// </summary>
		public string proxyせん断耐力
		{
			get
			{
				if (せん断耐力 != null && せん断耐力.ValueUI != null)
				{
					if (せん断耐力.ValueDB == -1)
					{
						return "Auto";
					}
					else
					{
						return せん断耐力.TextBoxValue;
					}
				}
				else
				{
					return "";
				}
			}
			set
			{
				// Writing the text already shown does nothing, e.g. "Auto" while ValueDB is -1;
				// otherwise "Auto" stores -1, other text goes to TextBoxValue, and the change is
				// raised.
				if (proxyせん断耐力 != value)
				{
					if (value == "Auto")
					{
						せん断耐力.ValueDB = -1;
					}
					else
					{
						せん断耐力.TextBoxValue = value;
					}
					OnPropertyChanged("proxyせん断耐力");
				}
			}
		}

		public bool isEnabledせん断耐力
		{
			get
			{
				// All four tests must pass; e.g. CurFloor.No 1 where IsS造orRC造 is true gives false
				// even when IsEditable.
				return (cadYousoDB.cadEnv.CurFloor.No != 0 /*基礎以外*/
					&& !(cadYousoDB.IsS造orRC造 && cadYousoDB.cadEnv.CurFloor.No == 1) /*S造RC造1層目以外*/
					&& !cadYousoDB.cadEnv.CurFloor.isRoof //屋根以外 //【No.8】追加
					&& IsEditable
				);
			}
		}

		// YOUSO(DIRECTION)
		public IEnumerable<Tuple<int, string, string>> lst種類 //【仕様変更20150724】要素名変更 kubun1→種類
		{
			get
			{
				// Rebuilt on every read from a fresh orglst種類, so labels and filter follow the
				// current General4 texts and floor.
				var temp = orglst種類;
				// First match wins: No 0 drops C, D, E; CurFloorIs小屋 drops B, E; isPH drops B, D,
				// E; the top floor (No equals 階数) drops B and D, or only D when EnablePH; other
				// floors drop D. Rows 1–14 always stay.
				if (cadYousoDB.cadEnv.CurFloor.No == 0)
				{
					temp = orglst種類.Where(a => a.Item2 != "C" && a.Item2 != "D" && a.Item2 != "E").ToList();
				}
				else if (cadYousoDB.cadEnv.CurFloorIs小屋)
				{
					temp = orglst種類.Where(a => a.Item2 != "B" && a.Item2 != "E").ToList();
				}
				else if (cadYousoDB.cadEnv.CurFloor.isPH)
				{
					temp = orglst種類.Where(a => a.Item2 != "B" && a.Item2 != "D" && a.Item2 != "E").ToList();
				}
				else if (cadYousoDB.cadEnv.CurFloor.No == cadYousoDB.階数)
				{
					if (!cadYousoDB.EnablePH)
					{
						temp = orglst種類.Where(a => a.Item2 != "B" && a.Item2 != "D").ToList();
					}
					else
					{
						temp = orglst種類.Where(a => a.Item2 != "D").ToList();
					}
				}
				else
				{
					temp = orglst種類.Where(a => a.Item2 != "D").ToList();
				}
				return temp;
			}
		}

		/// <summary>
		/// Full 種類 table as (stored code, key, label), a new list on each read; filters match the
		/// key in Item2, the grid stores Item1 and shows Item3.
		/// </summary>
		public List<Tuple<int, string, string>> orglst種類 //【仕様変更20150724】要素名変更 kubun1→種類
		{
			get
			{
				return new List<Tuple<int, string, string>>
				{
					//---------
					new Tuple<int,string, string>(128,"A","A Auto"),
					new Tuple<int,string, string>(1024,"B","B 床"    ),
					new Tuple<int,string, string>(768,"C","C 屋根天井"    ),
					new Tuple<int,string, string>(512,"D","D 屋根"    ),
					new Tuple<int,string, string>(256,"E","E 天井"    ),
					//---------------------
					//BLOCK BEGIN
					new Tuple<int,string, string>( 64,"1","s1" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他１固定荷重)),
					new Tuple<int,string, string>( 80,"2","s2" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他２固定荷重)),
					new Tuple<int,string, string>( 96,"3","s3" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他３固定荷重)),
					new Tuple<int,string, string>(112,"4","s4" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他４固定荷重)),
					//---------
					new Tuple<int,string, string>(4160,"5","s5" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他５固定荷重)),
					new Tuple<int,string, string>(4176,"6","s6" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他６固定荷重)),
					new Tuple<int,string, string>(4192,"7","s7" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他７固定荷重)),
					new Tuple<int,string, string>(4208,"8","s8" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他８固定荷重)),
					//---------
					new Tuple<int,string, string>(8256,"9" , "s9"  + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他９固定荷重)),
					new Tuple<int,string, string>(8272,"10","s10"  + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他１０固定荷重)),
					new Tuple<int,string, string>(8288,"11","s11"  + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他１１固定荷重)),
					new Tuple<int,string, string>(8304,"12","s12"  + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他１２固定荷重)),
					//---------
					new Tuple<int,string, string>(16448,"13","s13" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他１３固定荷重)),
					new Tuple<int,string, string>(16464,"14","s14" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他１４固定荷重)),
					//BLOCK END
				};
			}
		}
		private string SplitTrimHyphen(string val)
		{
			// Keeps the trimmed text before the first ':'; e.g. "abc : 1.2" gives " - abc", so the
			// row reads "s1 - abc", while " : 1.2" gives "" and just "s1".
			var spStr = val.Split( ':' );
			return string.IsNullOrEmpty(spStr[0]?.Trim()) ? "" : " - " + spStr[0]?.Trim();
		}
		// ============================================================
		//	End CS Check　YOUSOプロパティ　CS側
		// ============================================================


	}
}
