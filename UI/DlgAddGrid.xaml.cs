/*
 * A WPF dialog, bound to itself, that collects a name and two spacings for inserting a grid line
 * between a front and a back grid. The constructor builds the display texts from the neighbouring
 * grids and seeds the intervals. The action command clamps the intervals and calls the callback
 * twice: first with true to validate, then with false to apply. The dialog closes with
 * DialogResult true only when both calls return true.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using MessageBox = System.Windows.MessageBox;

namespace UI
{
	public partial class DlgAddGrid : Window, INotifyPropertyChanged
	{
		/// <summary>
		/// The first argument chooses validation (true) or application (false). On a failed
		/// validation, the text left in strMessage is shown to the user.
		/// </summary>
		public delegate bool CBAddGrid(bool fCallIsValid, bool isXGrid, GARROLIN.JDT.GRID gridFront, GARROLIN.JDT.GRID gridBack, string strNewName, double intervalFront, double intervalBack, ref string strMessage);

		private int numRemain;
		private readonly CBAddGrid cbAdd;
		GARROLIN.JDT.GRID gridFront;
		GARROLIN.JDT.GRID gridBack;
		private List<GARROLIN.JDT.GRID> colGrids;
		public bool isVisibleNameTextPost { get; set; } = true;
		private string strNameText_ = "";

		//Gridに挿入位置に近いDefIntervalの値を入れてくる
		public DlgAddGrid(bool isXGrid, GARROLIN.JDT.GRID gridFront, GARROLIN.JDT.GRID gridBack, List<GARROLIN.JDT.GRID> colGrids, int numRemain, float defIntervalMM, double Interval1_, double Interval2_, CBAddGrid cbAdd)
		{
			this.numRemain = numRemain;
			this.cbAdd = cbAdd;

			this.isXGrid = isXGrid;
			this.gridFront = gridFront;
			this.gridBack = gridBack;
			this.colGrids = colGrids;
			// Properties here without change notification must be assigned before
			// InitializeComponent, so the XAML bindings read their final values.
			DataContext = this;

			strNameTextPre =  gridFront!=null ? gridFront.Name : "";
			strNameTextPost = gridBack!=null ? gridBack.Name : "";


			// A grid with an empty Name is labelled by ProxyName for the current axis instead.
			if ( gridFront != null && string.IsNullOrEmpty(strNameTextPre)) {
				strNameTextPre = gridFront.ProxyName(isXGrid);
			}
			if ( gridBack != null &&  string.IsNullOrEmpty(strNameTextPost)) {
				strNameTextPost = gridBack.ProxyName(isXGrid);
			}

			strAddInfo = string.Format("{0} - {1} 間に通りを追加します", strNameTextPre, strNameTextPost);
			// When numRemain is 0, a warning is appended to the remaining-count text.
			strInfo残り = string.Format("残り: {0}{1}", numRemain, numRemain == 0 ? "(失われる部材が在ります)" : "");

			isVisibleNameTextPre = gridFront != null;
			isVisibleNameTextPost = gridBack != null;
			// With no front grid, the default interval is truncated, e.g. 1800.7f becomes 1800. A
			// positive Interval2_ then overrides it.
			if (gridFront == null)
				Interval2 = (int)defIntervalMM;
			if (Interval1_ > 0)
				Interval1 = Interval1_;
			if (Interval2_ > 0)
				Interval2 = Interval2_;
			// The spacing boxes are locked whenever the caller supplied either interval.
			IsReadOnlyInterval = (Interval1_ > 0 || Interval2_ > 0);
			this.InitializeComponent();

			panelXgrid.IsEnabled = true;
			panelYgrid.IsEnabled = true;
		}
		public bool isXGrid { get; }

		public bool isYGrid => !isXGrid;

		public string strAddInfo { get; }
		public string strInfo残り { get; }
		public bool isVisibleNameTextPre { get; set; }
		public string strNameTextPre { get; set; }
		public string strNameTextPost { get; set; }
		public string strNameText
		{
			get
			{
				return strNameText_;
			}
			set
			{
				if (strNameText_ != value)
				{
					strNameText_ = value;
					OnPropertyChanged("strNameText");
					// Changes to the name or intervals also call OnCanExecuteChanged on the
					// command.
					CmdDoAction.OnCanExecuteChanged();
				}
			}
		}

		//前の通り
		private double Interval1_;
		public double Interval1
		{
			get => Interval1_;
			set
			{
				if (Interval1_ != value)
				{
					Interval1_ = value;
					OnPropertyChanged(nameof(Interval1));
					CmdDoAction.OnCanExecuteChanged();
				}
			}
		}

		//後ろの通り
		private double Interval2_;
		public double Interval2
		{
			get => Interval2_;
			set
			{
				if (Interval2_ != value)
				{
					Interval2_ = value;
					OnPropertyChanged(nameof(Interval2));
					CmdDoAction.OnCanExecuteChanged();
				}
			}
		}

		private bool IsReadOnlyInterval_;
		public bool IsReadOnlyInterval
		{
			get => IsReadOnlyInterval_;
			set
			{
				if (IsReadOnlyInterval_ != value)
				{
					IsReadOnlyInterval_ = value;
					OnPropertyChanged(nameof(IsReadOnlyInterval));
					// IsActiveInterval is derived from this flag, so it is notified too.
					OnPropertyChanged(nameof(IsActiveInterval));
				}
			}
		}
		public bool IsActiveInterval => !IsReadOnlyInterval;

		private CommandBase CmdDoAction_;
		public CommandBase CmdDoAction
		{
			get
			{
				// The command is created lazily, once, and can always execute.
				return CmdDoAction_ ?? (CmdDoAction_ = new CommandBase(
				(parameter) =>
				{
					return true;
				},
				(parameter) =>
				{
					var strMessage = "";
					if (isXGrid)
					{
						// Only the active axis's boxes are pushed, so that text still pending in
						// them reaches Interval1 and Interval2 before they are read.
						tbIntervalX1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						tbIntervalX2.GetBindingExpression(TextBox.TextProperty).UpdateSource();
					}
					else
					{
						tbIntervalY1.GetBindingExpression(TextBox.TextProperty).UpdateSource();
						tbIntervalY2.GetBindingExpression(TextBox.TextProperty).UpdateSource();
					}

					// Clamps the intervals to 0..5000 through the setters, e.g. 6200 becomes 5000
					// and -10 becomes 0.
					if (Interval1 > 5000)
						Interval1 = 5000;
					if (Interval2 > 5000)
						Interval2 = 5000;
					if (Interval1 < 0)
						Interval1 = 0;
					if (Interval2 < 0)
						Interval2 = 0;

					if (cbAdd(true, isXGrid, gridFront, gridBack, strNameText, Interval1, Interval2, ref strMessage))
					{
						// The same arguments are passed again with false, so the callback now
						// performs the insertion.
						if (cbAdd(false, isXGrid, gridFront, gridBack, strNameText, Interval1, Interval2, ref strMessage))
						{
							DialogResult = true;
						}
					}
					else
					{
						// An empty message means the rejection is silent.
						if (!string.IsNullOrEmpty(strMessage))
							System.Windows.MessageBox.Show( strMessage );
					}
				}));
			}
		}

		#region INotifyPropertyChanged メンバー

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The property name defaults to the calling member through CallerMemberName.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

	}

}
