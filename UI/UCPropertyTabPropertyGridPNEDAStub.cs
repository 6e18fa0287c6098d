/*
 * Serves as the Xceed property-grid model for CadYousoPNEDA elements. SetItems loads the selection
 * through the base class, wraps 向き, 種類 and せん断耐力 in property items bound by delegates to the
 * element values, and fixes lst種類 for the current floor. The orglst種類 table pairs stored codes
 * with keys and labels, the s1–s14 labels built from the General4 fixed-load texts. proxyせん断耐力
 * shows せん断耐力 as text, mapping a stored -1 to "Auto". The property items and lst種類 exist only
 * after SetItems has loaded a non-empty selection.
 */
using GARROLIN.JDT;
using GARROLIN.YousoUI;
using System;
using System.Collections.Generic;
using System.Linq;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows;
namespace UI
{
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
	public class UCPropertyTabPropertyGridPNEDAStub : UCPropertyTabPropertyGridBase<CadYousoPNEDA, SecPNEDA.Item>
	{
		public List<string> lstせん断耐力 { get; } = new List<string> { "Auto" };

		/// <summary>
		/// 向き choices as (stored code, label); match by Item1, since the codes do not follow list
		/// order.
		/// </summary>
		public List<Tuple<int, string>> lst向き { get; } = new List<Tuple<int, string>> {
			new Tuple<int, string>(1, "縦"),
			new Tuple<int,string>(0, "横"),
			new Tuple<int, string>(2, "なし")
		};//【仕様変更20150724】追加

		public UCPropertyTabPropertyGridPNEDAStub()
		{
		}

		public override int SetItems(CadYousoDB cadYousoDB, IEnumerable<CadYousoPNEDA> items)
		{
			// An empty base selection returns 0 before any property item or lst種類 is set.
			if (base.SetItems(cadYousoDB, items) < 1)
			{
				return 0;
			}
			向き = new PropertyItemInt("向き")
			{
				GetObjectValue = () => GetValue<int>("向き"),
				SetObjectValue = (val) => SetValue(val, "向き"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
				CBValueForView = () => ListValueForView(向き.ValueUI, lst向き),
			};//【仕様変更20150724】追加


			// The combo lists the lst種類 entries set below, pairing code Item1 with label Item3;
			// the delegate reads lst種類 when the view is built.
			種類 = new PropertyItemInt("種類")
			{
				GetObjectValue = () => GetValue<int>("種類"),
				SetObjectValue = (val) => SetValue(val, "種類"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
				CBValueForView = () => ListValueForView(種類.ValueUI, lst種類.Select(a => new Tuple<int, string>(a.Item1, a.Item3))),
			};

			// Only Multiple 1000 and format F3 are set here; the element value is read as an int.
			せん断耐力 = new PropertyItemIntReal("せん断耐力")
			{
				Multiple = 1000,
				strFormat = "F3",
				GetObjectValue = () => GetValue<int>("せん断耐力"),
				SetObjectValue = (val) => SetValue(val, "せん断耐力"),
				IsModeInput = () => IsModeInput,
				PropertyChange = (strPropertyName) => OnPropertyChanged(strPropertyName),
				CBValueForView = () => proxyせん断耐力,
			};
			// lst種類 becomes a deferred filter over one orglst種類 list built now, so labels and
			// floor choice hold until SetItems runs again. No 0 drops C, D, E; the top floor (No
			// equals 階数) drops B, D; CurFloorIs小屋 drops B, E; others drop D. The top-floor test
			// comes first, so a floor matching both drops B and D.
			lst種類 = orglst種類;
			if (cadYousoDB.cadEnv.CurFloor.No == 0)
			{
				lst種類 = orglst種類.Where(a => a.Item2 != "C" && a.Item2 != "D" && a.Item2 != "E");
			}
			else if (cadYousoDB.cadEnv.CurFloor.No == cadYousoDB.階数)
			{
				lst種類 = orglst種類.Where(a => a.Item2 != "B" && a.Item2 != "D");
			}
			else if (cadYousoDB.cadEnv.CurFloorIs小屋)
			{
				lst種類 = orglst種類.Where(a => a.Item2 != "B" && a.Item2 != "E");
			}
			else
			{
				lst種類 = orglst種類.Where(a => a.Item2 != "D");
			}
			// A 種類 value outside the filtered list is reset to the first entry; each filter keeps
			// A, so that is code 128.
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
			OnPropertyChanged("向き");
			OnPropertyChanged("種類");
			OnPropertyChanged("せん断耐力");
			OnPropertyChanged("proxyせん断耐力");
			OnPropertyChanged("lstせん断耐力");
			OnPropertyChanged("lst種類");
		}
		// ■Begin 配置図情報(PN)
		// NEDA(PNEDA)
		public PropertyItemInt 向き { get; set; } //【仕様変更20150724】追加
		public PropertyItemInt 種類 { get; set; }
		public PropertyItemIntReal せん断耐力 { get; set; }
		/// <summary>
		/// Empty while せん断耐力 or its UI value is missing, "Auto" for a stored -1, else the item's
		/// text-box text.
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
				// Writing the text already shown does nothing; "Auto" stores -1, other text goes
				// to TextBoxValue, then the change is raised.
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


		// YOUSO(PNEDA)
		public IEnumerable<Tuple<int, string, string>> lst種類 //【仕様変更20150724】要素名変更 kubun1→種類
		{
			// null until SetItems assigns it, which happens only after a non-empty selection.
			get;
			set;
		}

		/// <summary>
		/// Full 種類 table as (stored code, key, label), built anew on each read; filters match
		/// Item2, the grid stores Item1 and shows Item3.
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
					new Tuple<int,string, string>( 64, "1","s1" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他１固定荷重)),
					new Tuple<int,string, string>( 80, "2","s2" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他２固定荷重)),
					new Tuple<int,string, string>( 96, "3","s3" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他３固定荷重)),
					new Tuple<int,string, string>(112, "4","s4" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他４固定荷重)),
					//---------
					new Tuple<int,string, string>(4160, "5","s5" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他５固定荷重)),
					new Tuple<int,string, string>(4176, "6","s6" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他６固定荷重)),
					new Tuple<int,string, string>(4192, "7","s7" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他７固定荷重)),
					new Tuple<int,string, string>(4208, "8","s8" + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他８固定荷重)),
					//---------
					new Tuple<int,string, string>(8256, "9" , "s9"  + SplitTrimHyphen(cadYousoDB.jdtData.General4.その他９固定荷重)),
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
			// Trimmed text before the first ':' becomes a " - " suffix; e.g. "abc : 1.2" gives " -
			// abc", while blank text before the colon gives "".
			var spStr = val.Split(':');
			return string.IsNullOrEmpty(spStr[0]?.Trim()) ? "" : " - " + spStr[0]?.Trim();
		}
		// ============================================================
		//	End CS Check　YOUSOプロパティ　CS側
		// ============================================================
	}
}
