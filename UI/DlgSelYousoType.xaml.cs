/*
 * A dialog that lets the user choose which element types an action applies to, by turning a check
 * flag on or off for each type. The caller passes whether the foundation floor is active and
 * assigns YousoTypes to list the types that may appear. After the OK command sets DialogResult,
 * the caller reads SelectedYousoTypes. Each isVisible flag is derived from YousoTypes and each
 * isEnable flag is a stored check state, and a type counts as chosen only when both are true.
 * Every isEnable setter re-queries CmdOK, so OK stays available only while at least one visible
 * type is checked; CmdAllOnOff sets all flags at once according to the floor.
 */
using GARROLIN.YousoUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace UI
{
	/// <summary>
	/// DlgSelYousoType.xaml の相互作用ロジック
	/// </summary>
	public partial class DlgSelYousoType : Window, INotifyPropertyChanged
	{
		private string ActionTitle_ = "対象部材";
		/// <summary>
		/// Starts as an empty list so the isVisible getters work before YousoTypes is assigned; at
		/// that point every isVisible is false and CmdOK cannot execute.
		/// </summary>
		private List<Type> YousoTypes_ = new List<Type>();
		private CommandBase CmdOK_;
		/// <summary>
		/// All check flags start true, so every visible type is selected until the user clears it.
		/// </summary>
		private bool isEnable束_ = true;
		private bool isEnable柱_ = true;
		private bool isEnable耐力壁_ = true;
		private bool isEnable壁_ = true;
		private bool isEnable梁_ = true;
		private bool isEnable床面_ = true;
		private bool isEnable屋根面_ = true;
		private bool isEnable線荷重_ = true;
		private bool isEnable床面外周_ = true;
		private bool isEnable壁量床外周_ = true;
		private bool isEnable寸法線_ = true;
		private bool isEnable布基礎_ = true;
		private bool isEnableべた基礎スラブ_ = true;
		private bool isEnableべた基礎梁_ = true;
		private bool isEnable地中梁長期_ = true;
		private bool isEnable地中梁短期_ = true;
		private CommandBase CmdAllOnOff_;

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// CallerMemberName fills in the calling property's name, so the isEnable setters can call
		/// this with no argument.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public DlgSelYousoType(bool is基礎階)
		{
			this.is基礎階 = is基礎階;
			// DataContext is set before InitializeComponent so the XAML bindings resolve against
			// this window's own properties.
			this.DataContext = this;
			InitializeComponent();
		}

		public bool is基礎階 { get; }
		/// <summary>
		/// The setter raises no PropertyChanged, so a value assigned after the bindings have read
		/// it does not reach the UI.
		/// </summary>
		public string ActionTitle
		{
			get { return this.ActionTitle_; }
			set { this.ActionTitle_ = value; }
		}


		/// <summary>
		/// Must not be null, because every isVisible getter calls Any on it.
		/// </summary>
		public List<Type> YousoTypes
		{
			get { return this.YousoTypes_; }
			set
			{
				// The isVisible properties have no backing field and are computed from this list,
				// so each one must be announced by name here for bound controls to refresh.
				this.YousoTypes_ = value;
				OnPropertyChanged("isVisible束");
				OnPropertyChanged("isVisible柱");
				OnPropertyChanged("isVisible耐力壁");
				OnPropertyChanged("isVisible壁");
				OnPropertyChanged("isVisible梁");
				OnPropertyChanged("isVisible床面");
				OnPropertyChanged("isVisible屋根面");
				OnPropertyChanged("isVisible線荷重");
				OnPropertyChanged("isVisible床面外周");
				OnPropertyChanged("isVisible壁量床外周");
				OnPropertyChanged("isVisible寸法線");
				OnPropertyChanged("isVisible布基礎");
				OnPropertyChanged("isVisibleべた基礎スラブ");
				OnPropertyChanged("isVisibleべた基礎梁");
				OnPropertyChanged("isVisible地中梁長期");
				OnPropertyChanged("isVisible地中梁短期");
				// The set of visible types decides whether OK is available, so the command
				// re-queries CanExecute.
				CmdOK.OnCanExecuteChanged();
			}
		}

		/// <summary>
		/// This is a lazy iterator, so each enumeration reflects the flags at that moment. For
		/// example, with YousoTypes {CadYousoHASHIRA, CadYousoHARI, CadYousoSUNPOSEN}, not the
		/// foundation floor, and isEnable梁 false, it yields CadYousoHASHIRA and then
		/// CadYousoSUNPOSEN.
		/// </summary>
		public IEnumerable<Type> SelectedYousoTypes
		{
			get
			{
				// Off the foundation floor, only the upper-floor types are considered, even if
				// foundation types are visible and checked.
				if (!this.is基礎階)
				{
					if (this.isVisible束 && this.isEnable束)
					{
						yield return typeof(CadYousoTSUKA);
					}
					if (this.isVisible柱 && this.isEnable柱)
					{
						yield return typeof(CadYousoHASHIRA);
					}
					if (this.isVisible耐力壁 && this.isEnable耐力壁)
					{
						yield return typeof(CadYousoTAIRYOKU_KABE);
					}
					if (this.isVisible壁 && this.isEnable壁)
					{
						yield return typeof(CadYousoKABE);
					}
					if (this.isVisible梁 && this.isEnable梁)
					{
						yield return typeof(CadYousoHARI);
					}
					if (this.isVisible床面 && this.isEnable床面)
					{
						yield return typeof(CadYousoNEDA_DIRECTION);
					}
					if (this.isVisible屋根面 && this.isEnable屋根面)
					{
						yield return typeof(CadYousoPNEDA);
					}
					if (this.isVisible線荷重 && this.isEnable線荷重)
					{
						yield return typeof(CadYousoSHARI);
					}
					if (this.isVisible床面外周 && this.isEnable床面外周)
					{
						yield return typeof(CadYousoGAISYUU);
					}
					if (this.isVisible壁量床外周 && this.isEnable壁量床外周)
					{
						yield return typeof(CadYousoTGAISYUU);
					}
				}
				// On the foundation floor, only the foundation types are considered.
				if (this.is基礎階)
				{
					if (this.isVisible布基礎 && this.isEnable布基礎)
					{
						yield return typeof(CadYousoBUZAIX布基礎);
					}
					if (this.isVisibleべた基礎スラブ && this.isEnableべた基礎スラブ)
					{
						yield return typeof(CadYousoBUZAIXべた基礎);
					}
					if (this.isVisibleべた基礎梁 && this.isEnableべた基礎梁)
					{
						yield return typeof(CadYousoBUZAIXべた基礎梁);
					}
					if (this.isVisible地中梁長期 && this.isEnable地中梁長期)
					{
						yield return typeof(CadYousoBUZAIX地中梁長期);
					}
					if (this.isVisible地中梁短期 && this.isEnable地中梁短期)
					{
						yield return typeof(CadYousoBUZAIX地中梁短期);
					}
				}
				
				// The dimension-line type is tested outside both floor branches, so it is yielded
				// on either floor and always comes last.
				if (this.isVisible寸法線 && this.isEnable寸法線)
				{
					yield return typeof(CadYousoSUNPOSEN);
				}
			}
		}

		/// <summary>
		/// Every isEnable setter follows this pattern: it stores the value, re-queries CmdOK, and
		/// notifies the binding. Each write therefore creates CmdOK if it does not exist yet.
		/// </summary>
		public bool isEnable束
		{
			get { return this.isEnable束_; }
			set
			{
				this.isEnable束_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Every isVisible getter is true exactly when its type appears in YousoTypes. It is
		/// read-only and is refreshed through the YousoTypes setter.
		/// </summary>
		public bool isVisible束
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoTSUKA)); }
		}
		public bool isEnable柱
		{
			get { return this.isEnable柱_; }
			set
			{
				this.isEnable柱_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisible柱
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoHASHIRA)); }
		}
		public bool isEnable耐力壁
		{
			get { return this.isEnable耐力壁_; }
			set
			{
				this.isEnable耐力壁_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisible耐力壁
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoTAIRYOKU_KABE)); }
		}
		public bool isEnable壁
		{
			get { return this.isEnable壁_; }
			set
			{
				this.isEnable壁_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisible壁
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoKABE)); }
		}
		public bool isEnable梁
		{
			get { return this.isEnable梁_; }
			set
			{
				this.isEnable梁_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisible梁
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoHARI)); }
		}
		public bool isEnable床面
		{
			get { return this.isEnable床面_; }
			set
			{
				this.isEnable床面_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisible床面
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoNEDA_DIRECTION)); }
		}
		public bool isEnable屋根面
		{
			get { return this.isEnable屋根面_; }
			set
			{
				this.isEnable屋根面_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisible屋根面
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoPNEDA)); }
		}
		public bool isEnable線荷重
		{
			get { return this.isEnable線荷重_; }
			set
			{
				this.isEnable線荷重_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisible線荷重
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoSHARI)); }
		}
		public bool isEnable床面外周
		{
			get { return this.isEnable床面外周_; }
			set
			{
				this.isEnable床面外周_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisible床面外周
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoGAISYUU)); }
		}
		public bool isEnable壁量床外周
		{
			get { return this.isEnable壁量床外周_; }
			set
			{
				this.isEnable壁量床外周_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisible壁量床外周
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoTGAISYUU)); }
		}
		public bool isEnable寸法線
		{
			get { return this.isEnable寸法線_; }
			set
			{
				this.isEnable寸法線_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisible寸法線
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoSUNPOSEN)); }
		}
		public bool isEnable布基礎
		{
			get { return this.isEnable布基礎_; }
			set
			{
				this.isEnable布基礎_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisible布基礎
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoBUZAIX布基礎)); }
		}
		public bool isEnableべた基礎スラブ
		{
			get { return this.isEnableべた基礎スラブ_; }
			set
			{
				this.isEnableべた基礎スラブ_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisibleべた基礎スラブ
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoBUZAIXべた基礎)); }
		}
		public bool isEnableべた基礎梁
		{
			get { return this.isEnableべた基礎梁_; }
			set
			{
				this.isEnableべた基礎梁_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisibleべた基礎梁
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoBUZAIXべた基礎梁)); }
		}
		public bool isEnable地中梁長期
		{
			get { return this.isEnable地中梁長期_; }
			set
			{
				this.isEnable地中梁長期_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisible地中梁長期
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoBUZAIX地中梁長期)); }
		}
		public bool isEnable地中梁短期
		{
			get { return this.isEnable地中梁短期_; }
			set
			{
				this.isEnable地中梁短期_ = value;
				this.CmdOK.OnCanExecuteChanged();
				OnPropertyChanged();
			}
		}
		public bool isVisible地中梁短期
		{
			get { return this.YousoTypes.Any(a => a == typeof(CadYousoBUZAIX地中梁短期)); }
		}
		/// <summary>
		/// The command is created on first access and reused afterwards, so CanExecuteChanged
		/// notifications reach the same instance the button is bound to.
		/// </summary>
		public CommandBase CmdOK
		{
			get
			{
				return this.CmdOK_ ?? (this.CmdOK_ = new CommandBase(
				 parameter =>
				 {
					 // OK is allowed when any type is both present in YousoTypes and checked.
					 // is基礎階 is not consulted here.
					 if (this.isVisible束 && this.isEnable束) return true;
					 if (this.isVisible柱 && this.isEnable柱) return true;
					 if (this.isVisible耐力壁 && this.isEnable耐力壁) return true;
					 if (this.isVisible壁 && this.isEnable壁) return true;
					 if (this.isVisible梁 && this.isEnable梁) return true;
					 if (this.isVisible床面 && this.isEnable床面) return true;
					 if (this.isVisible屋根面 && this.isEnable屋根面) return true;
					 if (this.isVisible線荷重 && this.isEnable線荷重) return true;
					 if (this.isVisible床面外周 && this.isEnable床面外周) return true;
					 if (this.isVisible壁量床外周 && this.isEnable壁量床外周) return true;
					 if (this.isVisible寸法線 && this.isEnable寸法線) return true;

					 // The foundation-type checks follow the same rule as the upper-floor ones.
					 if (this.isVisible布基礎 && this.isEnable布基礎) return true;
					 if (this.isVisibleべた基礎スラブ && this.isEnableべた基礎スラブ) return true;
					 if (this.isVisibleべた基礎梁 && this.isEnableべた基礎梁) return true;
					 if (this.isVisible地中梁長期 && this.isEnable地中梁長期) return true;
					 if (this.isVisible地中梁短期 && this.isEnable地中梁短期) return true;

					 // When nothing visible is checked, including the case where YousoTypes is
					 // empty, OK stays disabled.
					 return false;
				 },
				 parameter =>
				 {
					 // Setting DialogResult on a window shown with ShowDialog closes it, and
					 // ShowDialog then returns true.
					 this.DialogResult = true;
				 }));
				
			}
		}
		/// <summary>
		/// Created once on first access, like CmdOK; it can always execute.
		/// </summary>
		public CommandBase CmdAllOnOff
		{
			get
			{
				return this.CmdAllOnOff_ ?? (this.CmdAllOnOff_ = new CommandBase(
					parameter =>
					{
						return true;
					},
					parameter =>
					{
						// The command parameter must be a string or null. Only "1" turns flags on;
						// null or any other string turns every flag off.
						bool b = (string)parameter == "1";
						// Each assignment goes through the property setter, so every flag change
						// re-queries CmdOK and notifies the UI. Upper-floor flags, including the
						// dimension-line flag, can be turned on only when is基礎階 is false.
						isEnable束 = (is基礎階 ? false : true) && b;
						isEnable柱 = (is基礎階 ? false : true) && b;
						isEnable耐力壁 = (is基礎階 ? false : true) && b;
						isEnable壁 = (is基礎階 ? false : true) && b;
						isEnable梁 = (is基礎階 ? false : true) && b;
						isEnable床面 = (is基礎階 ? false : true) && b;
						isEnable屋根面 = (is基礎階 ? false : true) && b;
						isEnable線荷重 = (is基礎階 ? false : true) && b;
						isEnable床面外周 = (is基礎階 ? false : true) && b;
						isEnable壁量床外周 = (is基礎階 ? false : true) && b;
						isEnable寸法線 = (is基礎階 ? false : true) && b;

						// Foundation flags can be turned on only when is基礎階 is true. For example,
						// with is基礎階 true and parameter "1", all upper-floor and dimension-line
						// flags become false and these five become true.
						isEnable布基礎 = (is基礎階 ? true : false) && b;
						isEnableべた基礎スラブ = (is基礎階 ? true : false) && b;
						isEnableべた基礎梁 = (is基礎階 ? true : false) && b;
						isEnable地中梁長期 = (is基礎階 ? true : false) && b;
						isEnable地中梁短期 = (is基礎階 ? true : false) && b;
					}
					));

			}
		}
	}
}
