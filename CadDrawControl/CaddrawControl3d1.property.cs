/*
 * Holds the control's public surface, mostly forwarded to the inner cadControl, plus the state of
 * the tooltip and rubber-band overlays that the mouse code sets. Overlay setters raise
 * PropertyChanged only when the value really changes. Derived values, such as the normalised
 * rectangle, the offset tooltip position and the rectangle visibility, are recomputed and
 * announced in the setters of the values they depend on. Ready from cadControl is raised again as
 * a bubbling routed event, while Pick keeps its own handler list.
 */
using CadDrawControl3D;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace CadDrawControl
{
	public partial class CadDrawControl3D1 : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Pick handlers, most recently added first.
		/// </summary>
		List<PickEventHndler> _evPick = new List<PickEventHndler>();

		Brush RubberBandBrush_ = Brushes.Orange;
		(double, double) RubberBandPos1_ = (0, 0);
		(double, double) RubberBandPos2_ = (0, 0);

		string TooltipText_ = "";
		Brush ToolTipBorder_ = Brushes.Yellow;
		Brush ToolTipBackground_ = Brushes.Yellow;
		Brush ToolTipForeground_ = Brushes.Red;
		(double, double) TooltipPos_ = (0, 0);

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// CallerMemberName fills in the calling member's name, so property setters can call this
		/// without arguments.
		/// </summary>
		protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// PropertyInit subscribes to cadControl, so it has to run after InitializeComponent.
		/// </summary>
		public CadDrawControl3D1()
		{
			InitializeComponent();
			PropertyInit();
		}

		private void PropertyInit()
		{
			cadControl.Ready += (sender, e) =>
			{
				RaiseReady();
			};
		}

		public void DoPrepare()
		{
			cadControl.DoPrepare();
		}

		public event ReadyEventHndler Ready
		{
			add { this.AddHandler(ReadyEvent, value); }
			remove { this.RemoveHandler(ReadyEvent, value); }
		}

		private void RaiseReady()
		{
			this.RaiseEvent(new RoutedEventArgs(ReadyEvent));
		}

		public event PickEventHndler Pick
		{
			// Each new handler is inserted at the front, so the handler added last runs first.
			add { _evPick.Insert(0, value); }
			remove { _evPick.Remove(value); }
		}

		/// <summary>
		/// Handlers run in list order until one sets e.Handled, and the rest are then skipped. The
		/// args carry PickEvent but are never raised through the element tree.
		/// </summary>
		private void Fire_Pick(Object sender, List<IDrawNode> NodesHierarchy, float Distance, bool isDblClick)
		{
			PickEventArgs e = new PickEventArgs(PickEvent, this, NodesHierarchy, Distance, isDblClick);
			foreach (PickEventHndler handler in _evPick)
			{
				if (e.Handled) break;
				handler(this, e);
			}
		}

		public IDrawNode RootNode { get => cadControl.RootNode; }

		/// <summary>
		/// The mouse code calls Suspend and Resume in pairs around camera changes; both return
		/// cadControl's result unchanged.
		/// </summary>
		public int Suspend()
		{
			return cadControl.Suspend();
		}

		public int Resume(bool fReset = false)
		{
			return cadControl.Resume(fReset);
		}

		public void Draw()
		{
			cadControl.Draw();
		}

		public void DoCenter((float, float, float) min, (float, float, float) max)
		{
			cadControl.DoCenter(min, max);
		}

		public void DoFit()
		{
			cadControl.DoFit();
		}

		public void ClearCache()
		{
			cadControl.ClearCache();
		}

		public bool IsReady { get => cadControl.IsReady; }
		public bool IsSuspend { get => cadControl.IsSuspend; }

		/// <summary>
		/// These forwarding properties keep their value in cadControl and raise no PropertyChanged
		/// here.
		/// </summary>
		public System.Windows.Media.Brush CadBackground
		{
			get => cadControl.CadBackground;
			set => cadControl.CadBackground = value;
		}
		public System.Windows.Media.Brush ColorSelected
		{
			get => cadControl.ColorSelected;
			set => cadControl.ColorSelected = value;
		}
		public ulong DisplayMask
		{
			get => cadControl.DisplayMask;
			set => cadControl.DisplayMask = value;
		}
		public ulong DisplayTextMask
		{
			get => cadControl.DisplayTextMask;
			set => cadControl.DisplayTextMask = value;
		}
		public ulong SelectMask
		{
			get => cadControl.SelectMask;
			set => cadControl.SelectMask = value;
		}
		public (float, float, float) PosFixation
		{
			get => cadControl.PosFixation;
			set => cadControl.PosFixation = value;
		}
		public (float, float, float) PosEye
		{
			get => cadControl.PosEye;
			set => cadControl.PosEye = value;
		}
		public float ClipNear
		{
			get => cadControl.ClipNear;
			set => cadControl.ClipNear = value;
		}
		public float ClipFar
		{
			get => cadControl.ClipFar;
			set => cadControl.ClipFar = value;
		}
		public float ScaleDotPerMilli
		{
			get => cadControl.ScaleDotPerMilli;
			set => cadControl.ScaleDotPerMilli = value;
		}

		// 矩形選択
		private ERubberBandType RubberBandType_;
		/// <summary>
		/// Changing the type also announces IsVisibleRubberBandRectangle, which depends on it.
		/// </summary>
		private ERubberBandType RubberBandType
		{
			get => RubberBandType_;
			set
			{
				if (RubberBandType_ != value)
				{
					RubberBandType_ = value;
					OnPropertyChanged();
					OnPropertyChanged("IsVisibleRubberBandRectangle");
				}
			}
		}
		public bool IsVisibleRubberBandRectangle
		{
			// True only for RECTANGLE with a diagonal longer than 2: a 1 × 1 rectangle (1 + 1 = 2,
			// not over 4) stays hidden, while 2 × 1 (5) is shown.
			get { return RubberBandType_ == ERubberBandType.RECTANGLE && IsValidRubberBandRect(); }
		}
		public System.Windows.Media.Brush RubberBandBrush
		{
			get => RubberBandBrush_;
			set
			{
				if (RubberBandBrush_ != value)
				{
					RubberBandBrush_ = value;
					OnPropertyChanged();
				}
			}
		}
		private double RubberBandRectX_;
		private double RubberBandRectY_;
		private double RubberBandRectW_;
		private double RubberBandRectH_;
		public double RubberBandRectX { get => RubberBandRectX_; }
		public double RubberBandRectY { get => RubberBandRectY_; }
		public double RubberBandRectW { get => RubberBandRectW_; }
		public double RubberBandRectH { get => RubberBandRectH_; }

		private bool IsValidRubberBandRect()
		{
			double dx = RubberBandRectW_;
			double dy = RubberBandRectH_;
			return dx * dx + dy * dy > 2 * 2;
		}

		public (double, double) RubberBandPos1
		{
			get => RubberBandPos1_;
			set
			{
				if (RubberBandPos1_ != value)
				{
					RubberBandPos1_ = value;
					OnPropertyChanged();
				}
			}
		}
		/// <summary>
		/// Setting Pos2 recomputes the rectangle from Pos1 and Pos2, so Pos1 must be set first;
		/// setting Pos1 alone does not move the rectangle.
		/// </summary>
		public (double, double) RubberBandPos2
		{
			get => RubberBandPos2_;
			set
			{
				if (RubberBandPos2_ != value)
				{
					RubberBandPos2_ = value;
					OnPropertyChanged();
					{
						RubberBandRectX_ = RubberBandPos1_.Item1;
						RubberBandRectY_ = RubberBandPos1_.Item2;
						double x1 = RubberBandPos1_.Item1, y1 = RubberBandPos1_.Item2;
						double x2 = RubberBandPos2_.Item1, y2 = RubberBandPos2_.Item2;
						// Corners are sorted so that X/Y is the top-left and W/H are never
						// negative. Example: Pos1 (100, 50) and Pos2 (40, 80) give X 40, Y 50, W
						// 60, H 30.
						if (x1 > x2) Swap(ref x1, ref x2);
						if (y1 > y2) Swap(ref y1, ref y2);
						RubberBandRectX_ = x1;
						RubberBandRectY_ = y1;
						RubberBandRectW_ = x2 - x1;
						RubberBandRectH_ = y2 - y1;
						OnPropertyChanged("RubberBandRectX");
						OnPropertyChanged("RubberBandRectY");
						OnPropertyChanged("RubberBandRectW");
						OnPropertyChanged("RubberBandRectH");
					}
				}
			}
		}
		private static void Swap<T>(ref T a, ref T b) where T : struct
		{
			T tmp = a;
			a = b;
			b = tmp;
		}

		// Tooltip
		private bool IsVisibleTooltip_ = false;

		public bool IsVisibleTooltip
		{
			get => IsVisibleTooltip_;
			set
			{
				if (IsVisibleTooltip_ != value)
				{
					IsVisibleTooltip_ = value;
					OnPropertyChanged();
				}
			}
		}
		public string TooltipText
		{
			get => TooltipText_;
			set
			{
				if (TooltipText_ != value)
				{
					TooltipText_ = value;
					OnPropertyChanged();
				}
			}
		}
		public Brush ToolTipBorder
		{
			get => ToolTipBorder_;
			set
			{
				if (ToolTipBorder_ != value)
				{
					ToolTipBorder_ = value;
					OnPropertyChanged();
				}
			}
		}
		public Brush ToolTipBackground
		{
			get => ToolTipBackground_;
			set
			{
				if (ToolTipBackground_ != value)
				{
					ToolTipBackground_ = value;
					OnPropertyChanged();
				}
			}
		}
		public Brush ToolTipForeground
		{
			get => ToolTipForeground_;
			set
			{
				if (ToolTipForeground_ != value)
				{
					ToolTipForeground_ = value;
					OnPropertyChanged();
				}
			}
		}
		public (double, double) TooltipPos
		{
			get => TooltipPos_;
			set
			{
				if (TooltipPos_ != value)
				{
					// The cursor point is also copied into TooltipPosX_/TooltipPosY_, and all
					// three properties are announced.
					TooltipPos_ = value;
					TooltipPosX_ = TooltipPos_.Item1;
					TooltipPosY_ = TooltipPos_.Item2;
					OnPropertyChanged();
					OnPropertyChanged("TooltipPosX");
					OnPropertyChanged("TooltipPosY");
				}
			}
		}
		private double TooltipPosX_ = 0;
		private double TooltipPosY_ = 0;
		/// <summary>
		/// The tooltip is placed 5 to the right of and 34 above the stored point; (100, 200) gives
		/// (105, 166).
		/// </summary>
		public double TooltipPosX { get => TooltipPosX_ + 5; }
		public double TooltipPosY { get => TooltipPosY_ - 18 - 4 - 2 - 10; }

		#region IDrawNode、Roots
		/// <summary>
		/// Nodes and geometry objects are created by cadControl, and this control only passes them
		/// on.
		/// </summary>
		public IDrawNode CreateNode()
		{
			return cadControl.CreateNode();
		}

		public IDrawGNode CreateGNode()
		{
			return cadControl.CreateGNode();
		}
		#endregion

		#region IDrawGeo...
		public IDrawGeoCube CreateDrawGeoCube()
		{
			return cadControl.CreateDrawGeoCube();
		}

		public IDrawGeoTextSeal CreateDrawGeoTextSeal()
		{
			return cadControl.CreateDrawGeoTextSeal();
		}
		#endregion
	}
}
