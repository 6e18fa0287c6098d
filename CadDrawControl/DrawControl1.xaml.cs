/*
 * Wraps an inner CadControl element in a WPF user control that exposes drawing settings,
 * rubber-band and temporary-rectangle overlays, a tooltip and mouse events to a host. The
 * constructor binds fifteen display settings onto CadControl and subscribes to its mouse events,
 * while drawing, fitting, selection, item creation and coordinate conversion pass straight through
 * to CadControl. Overlay properties are dependency properties whose change callbacks turn raw
 * points into derived numbers or PointCollections in private fields, then raise PropertyChanged so
 * bindings on the computed read-only properties refresh. Mouse and view events are relayed to
 * handlers kept in private lists, newest first, until one marks the arguments handled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CadDrawControl
{

    /// <summary>
    /// DrawControl1.xaml の相互作用ロジック
    /// </summary>
    public partial class DrawControl1 : UserControl, INotifyPropertyChanged
    {
        #region コンストラクタ
        public DrawControl1()
        {
            // InitializeComponent has to run first, because every later statement in this
            // constructor reads CadControl. IsReady and IsValidViewParam are the only members here
            // that guard against CadControl being null; the pass-through methods dereference it
            // directly.
            this.InitializeComponent();

            // Readiness reaches the host only through CadControl_Ready, which raises this
            // control's own routed Ready event, so host code subscribes to Ready on this control
            // and never needs a reference to CadControl.
            CadControl.Ready += CadControl_Ready;

            // A PropertyChangedCallback does not run for a property's default value. The cursor
            // matching the initial IsVisibleCrossCursor, which is true and so hides the system
            // cursor, is therefore set here. Every later change is applied by
            // OnIsVisibleCrossCursorChangedCallBack.
            Cursor = IsVisibleCrossCursor ? System.Windows.Input.Cursors.None : System.Windows.Input.Cursors.Arrow;

            // Each CadControl mouse event goes to a private relay that rebuilds the arguments with
            // this control's own RoutedEvent and calls the handlers held in the matching _ev list.
            // The generic button events are wired to CadControl_MouseButtonDown and
            // CadControl_MouseButtonUp, whose names lack the Cad prefix the other relays use.
            CadControl.CadMouseLeftButtonDown += CadControl_CadMouseLeftButtonDown;
            CadControl.CadMouseLeftButtonUp += CadControl_CadMouseLeftButtonUp;
            CadControl.CadMouseRightButtonDown += CadControl_CadMouseRightButtonDown;
            CadControl.CadMouseRightButtonUp += CadControl_CadMouseRightButtonUp;
            CadControl.CadMouseLeave += CadControl_CadMouseLeave;
            CadControl.CadMouseEnter += CadControl_CadMouseEnter;
            CadControl.CadMouseButtonDown += CadControl_MouseButtonDown;
            CadControl.CadMouseButtonUp += CadControl_MouseButtonUp;
            CadControl.CadMouseMove += CadControl_CadMouseMove;
            CadControl.CadMouseWheel += CadControl_CadMouseWheel;
            CadControl.CadMouseDoubleClick += CadControl_CadMouseDoubleClick;

            // Each binding uses this control as Source and a property name as Path, and targets
            // the dependency property of the same name on CadControl. Setting CadBackground on
            // this control therefore updates CadControl with no further code. The paths are
            // strings resolved at run time, so renaming a property without editing its path leaves
            // that binding broken with no compile error. SelectMask, PickTol, the crosshair and
            // the rubber-band settings are not bound here.
            BindingOperations.SetBinding(CadControl, DrawControl0.CadBackgroundProperty, new Binding { Source = this, Path = new PropertyPath("CadBackground"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.CadColorBackDraw1Property, new Binding { Source = this, Path = new PropertyPath("CadColorBackDraw1"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.CadColorBackDraw2Property, new Binding { Source = this, Path = new PropertyPath("CadColorBackDraw2"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.DelayMilliSecProperty, new Binding { Source = this, Path = new PropertyPath("DelayMilliSec"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.ScaleDotPerMilliProperty, new Binding { Source = this, Path = new PropertyPath("ScaleDotPerMilli"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.CenterProperty, new Binding { Source = this, Path = new PropertyPath("Center"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.IsVisibleGridProperty, new Binding { Source = this, Path = new PropertyPath("IsVisibleGrid"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.GridDisplayModeProperty, new Binding { Source = this, Path = new PropertyPath("GridDisplayMode"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.GridColorProperty, new Binding { Source = this, Path = new PropertyPath("GridColor"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.ColorSelectedProperty, new Binding { Source = this, Path = new PropertyPath("ColorSelected"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.ColorSelectingProperty, new Binding { Source = this, Path = new PropertyPath("ColorSelecting"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.DisplayMaskProperty, new Binding { Source = this, Path = new PropertyPath("DisplayMask"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.DisplayTextMaskProperty, new Binding { Source = this, Path = new PropertyPath("DisplayTextMask"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.DisplayMaskBackDraw1Property, new Binding { Source = this, Path = new PropertyPath("DisplayMaskBackDraw1"), });
            BindingOperations.SetBinding(CadControl, DrawControl0.DisplayMaskBackDraw2Property, new Binding { Source = this, Path = new PropertyPath("DisplayMaskBackDraw2"), });
        }
        #endregion

        #region ビュー初期化完了
        /// <summary>
        /// Handler signature for Ready. It has the same shape as RoutedEventHandler but is a
        /// separate delegate type, and it is the type that both the registration and the CLR event
        /// use.
        /// </summary>
        public delegate void ReadyEventHndler(object sender, RoutedEventArgs e);
        /// <summary>
        /// Unlike the view and mouse events further down, Ready is raised through RaiseEvent. It
        /// therefore really bubbles from this control up the element tree, and an ancestor can
        /// listen with AddHandler on ReadyEvent.
        /// </summary>
        public static readonly RoutedEvent ReadyEvent = EventManager.RegisterRoutedEvent(
                                        "Ready", RoutingStrategy.Bubble, typeof(ReadyEventHndler), typeof(DrawControl1));

        // CLRイベント（メソッド）
        public event ReadyEventHndler Ready
        {
            add { AddHandler(ReadyEvent, value); }
            remove { RemoveHandler(ReadyEvent, value); }
        }

        /// <summary>
        /// Re-raises readiness as this control's own Ready event. The incoming arguments are
        /// dropped and a fresh RoutedEventArgs is raised from this control, so listeners see this
        /// control as the source, not CadControl.
        /// </summary>
        private void CadControl_Ready(object sender, RoutedEventArgs e)
        {
            RaiseReady();
        }

        private void RaiseReady()
        {
            RaiseEvent(new RoutedEventArgs(ReadyEvent));
        }
        /// <summary>
        /// False while CadControl is null and otherwise the value of CadControl.IsReady. A host can
        /// check it before calling the pass-through methods, which have no null guard of their own.
        /// </summary>
        public bool IsReady
        {
            get { return CadControl != null && CadControl.IsReady; }
        }
        #endregion

        #region ビュー初期化完了
        /// <summary>
        /// Same null guard as IsReady, reporting CadControl.IsValidViewParam instead.
        /// </summary>
        public bool IsValidViewParam
        {
            get { return CadControl != null && CadControl.IsValidViewParam; }
        }
        #endregion

        #region Delay
        /// <summary>
        /// Registered under the name DelayMilliSec, which matches both the CLR wrapper and the path
        /// used by the constructor binding, even though the field is named DelayProperty. The
        /// default delay is 0.
        /// </summary>
        private static readonly DependencyProperty
                            DelayProperty = DependencyProperty.Register("DelayMilliSec", typeof(int),
                                        typeof(DrawControl1), new FrameworkPropertyMetadata(0));
        public int DelayMilliSec
        {
            get { return (int)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }
        #endregion

        #region メッセージキュー
        /// <summary>
        /// Suspend, Resume and the three DoDrawImidite overloads forward straight to CadControl and
        /// return its int results unchanged. The parameterless DoDrawImidite differs from DoDraw
        /// further down only by passing true to CadControl.DoDraw. The other two overloads hand
        /// over one segment or a sequence of segments as given.
        /// </summary>
        public int Suspend()
        {
            return CadControl.Suspend();
        }
        public int Resume()
        {
            return CadControl.Resume();
        }
        public void DoDrawImidite()
        {
            CadControl.DoDraw(true);
        }
        public void DoDrawImidite(IDrawItemSegment seg)
        {
            CadControl.DoDrawImidite(seg);
        }
        public void DoDrawImidite(IEnumerable<IDrawItemSegment> segs)
        {
            CadControl.DoDrawImidite(segs);
        }
        #endregion

        #region 表示マスク＋選択マスク
        /// <summary>
        /// DisplayMask defaults to 0xFFFFFFFF, so only the low 32 bits are set and any mask bit
        /// above bit 31 is off until DisplayMask is assigned. DisplayTextMask and SelectMask, by
        /// contrast, default to all 64 bits set.
        /// </summary>
        public static readonly DependencyProperty
            DisplayMaskProperty = DependencyProperty.Register("DisplayMask", typeof(ulong),
            typeof(DrawControl1), new FrameworkPropertyMetadata(0xFFFFFFFFUL));
        public ulong DisplayMask
        {
            get { return (ulong)GetValue(DisplayMaskProperty); }
            set { SetValue(DisplayMaskProperty, value); }
        }

        public static readonly DependencyProperty
            DisplayTextMaskProperty = DependencyProperty.Register("DisplayTextMask", typeof(ulong),
            typeof(DrawControl1), new FrameworkPropertyMetadata(0xFFFFFFFFFFFFFFFFUL));
        public ulong DisplayTextMask
        {
            get { return (ulong)GetValue(DisplayTextMaskProperty); }
            set { SetValue(DisplayTextMaskProperty, value); }
        }

        /// <summary>
        /// Both BackDraw masks start at zero, with no bits set, and reach CadControl through the
        /// constructor bindings like DisplayMask and DisplayTextMask.
        /// </summary>
        public static readonly DependencyProperty
            DisplayMaskBackDraw1Property = DependencyProperty.Register("DisplayMaskBackDraw1", typeof(ulong),
            typeof(DrawControl1), new FrameworkPropertyMetadata(0x00000000UL));
        public ulong DisplayMaskBackDraw1
        {
            get { return (ulong)GetValue(DisplayMaskBackDraw1Property); }
            set { SetValue(DisplayMaskBackDraw1Property, value); }
        }

        public static readonly DependencyProperty
            DisplayMaskBackDraw2Property = DependencyProperty.Register("DisplayMaskBackDraw2", typeof(ulong),
            typeof(DrawControl1), new FrameworkPropertyMetadata(0x00000000UL));
        public ulong DisplayMaskBackDraw2
        {
            get { return (ulong)GetValue(DisplayMaskBackDraw2Property); }
            set { SetValue(DisplayMaskBackDraw2Property, value); }
        }
        /// <summary>
        /// SelectMask is not bound to CadControl. The selection methods below take their select and
        /// draw masks as parameters, so this value takes effect only where a caller passes
        /// SelectMask in explicitly.
        /// </summary>
        public static readonly DependencyProperty
            SelectMaskProperty = DependencyProperty.Register("SelectMask", typeof(ulong),
            typeof(DrawControl1), new FrameworkPropertyMetadata(0xFFFFFFFFFFFFFFFFUL));
        public ulong SelectMask
        {
            get { return (ulong)GetValue(SelectMaskProperty); }
            set { SetValue(SelectMaskProperty, value); }
        }
        #endregion

        #region 背景色
        /// <summary>
        /// CadBackground defaults to yellow, and both BackDraw colours default to dark gray. All
        /// three brushes reach CadControl through the constructor bindings, so assigning any of
        /// them here restyles the inner view.
        /// </summary>
        public static readonly DependencyProperty
                                    CadBackgroundProperty = DependencyProperty.Register("CadBackground", typeof(Brush), typeof(DrawControl1), new FrameworkPropertyMetadata(Brushes.Yellow));
        public Brush CadBackground
        {
            get { return (Brush)GetValue(CadBackgroundProperty); }
            set { SetValue(CadBackgroundProperty, value); }
        }

        public static readonly DependencyProperty
                            CadColorBackDraw1Property = DependencyProperty.Register("CadColorBackDraw1", typeof(Brush), typeof(DrawControl1), new FrameworkPropertyMetadata(Brushes.DarkGray));
        public Brush CadColorBackDraw1
        {
            get { return (Brush)GetValue(CadColorBackDraw1Property); }
            set { SetValue(CadColorBackDraw1Property, value); }
        }
        public static readonly DependencyProperty
                            CadColorBackDraw2Property = DependencyProperty.Register("CadColorBackDraw2", typeof(Brush), typeof(DrawControl1), new FrameworkPropertyMetadata(Brushes.DarkGray));
        public Brush CadColorBackDraw2
        {
            get { return (Brush)GetValue(CadColorBackDraw2Property); }
            set { SetValue(CadColorBackDraw2Property, value); }
        }
        #endregion

        #region 色
        /// <summary>
        /// The selected and selecting colours both default to red, so those two states cannot be
        /// told apart on screen until one of them is changed. Both are forwarded to CadControl by
        /// the constructor bindings.
        /// </summary>
        public static readonly DependencyProperty ColorSelectedProperty =
                    DependencyProperty.Register("ColorSelected", typeof(Brush), typeof(DrawControl1), new FrameworkPropertyMetadata(Brushes.Red));
        public Brush ColorSelected
        {
            get { return (Brush)GetValue(ColorSelectedProperty); }
            set { SetValue(ColorSelectedProperty, value); }
        }
        public static readonly DependencyProperty ColorSelectingProperty =
                    DependencyProperty.Register("ColorSelecting", typeof(Brush), typeof(DrawControl1), new FrameworkPropertyMetadata(Brushes.Red));
        public Brush ColorSelecting
        {
            get { return (Brush)GetValue(ColorSelectingProperty); }
            set { SetValue(ColorSelectingProperty, value); }
        }
        #endregion

        #region ピック感度
        /// <summary>
        /// PickTol defaults to 10 and is neither bound nor read anywhere in this class.
        /// SelectedByPoint takes its own tolDot argument, so a caller that wants this tolerance
        /// passes PickTol in itself.
        /// </summary>
        public static readonly DependencyProperty
            PickTolProperty = DependencyProperty.Register("PickTol", typeof(double),
                typeof(DrawControl1), new FrameworkPropertyMetadata(10e0));
        public double PickTol
        {
            get { return (double)GetValue(PickTolProperty); }
            set { SetValue(PickTolProperty, value); }
        }
        #endregion

        #region 十字線表示
        public static readonly DependencyProperty
                    IsVisibleCrossCursorProperty = DependencyProperty.Register("IsVisibleCrossCursor",
                                typeof(bool), typeof(DrawControl1), new FrameworkPropertyMetadata(true, new PropertyChangedCallback(OnIsVisibleCrossCursorChangedCallBack)));
        public bool IsVisibleCrossCursor
        {
            get { return (bool)GetValue(IsVisibleCrossCursorProperty); }
            set { SetValue(IsVisibleCrossCursorProperty, value); }
        }
        /// <summary>
        /// Hides the system cursor while the crosshair is shown by using Cursors.None, and restores
        /// the arrow when it is hidden. The Name test only matters if this callback is ever
        /// attached to another property.
        /// </summary>
        private static void OnIsVisibleCrossCursorChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if ((sender is DrawControl1 ctrl) && (e.Property.Name == "IsVisibleCrossCursor"))
            {
                ctrl.Cursor = ctrl.IsVisibleCrossCursor ? System.Windows.Input.Cursors.None : System.Windows.Input.Cursors.Arrow;
            }
        }
        #endregion

        #region 十字線色
        /// <summary>
        /// CrossCursorBrush, the crosshair positions, RubberBandBrush, the three ToolTip brushes
        /// and Center all use the shared OnPropertyChangedCallBack. That callback repeats each
        /// change through INotifyPropertyChanged under the registered name.
        /// </summary>
        public static readonly DependencyProperty
                            CrossCursorBrushProperty = DependencyProperty.Register("CrossCursorBrush",
                                typeof(Brush), typeof(DrawControl1), new FrameworkPropertyMetadata(Brushes.Yellow, new PropertyChangedCallback(OnPropertyChangedCallBack)));
        public Brush CrossCursorBrush
        {
            get { return (Brush)GetValue(CrossCursorBrushProperty); }
            set { SetValue(CrossCursorBrushProperty, value); }
        }
        #endregion

        #region 十字線座標Y
        /// <summary>
        /// The crosshair position defaults to (100, 100) and is only a stored value. No mouse relay
        /// in this class writes CrossCursorPosX or CrossCursorPosY, so whatever moves the crosshair
        /// has to set them.
        /// </summary>
        public static readonly DependencyProperty
                            CrossCursorPosYProperty = DependencyProperty.Register("CrossCursorPosY",
                                typeof(double), typeof(DrawControl1), new FrameworkPropertyMetadata(100e0, new PropertyChangedCallback(OnPropertyChangedCallBack)));
        public double CrossCursorPosY
        {
            get { return (double)GetValue(CrossCursorPosYProperty); }
            set { SetValue(CrossCursorPosYProperty, value); }
        }
        #endregion
        #region 十字線座標X
        public static readonly DependencyProperty
                            CrossCursorPosXProperty = DependencyProperty.Register("CrossCursorPosX",
                                typeof(double), typeof(DrawControl1), new FrameworkPropertyMetadata(100e0, new PropertyChangedCallback(OnPropertyChangedCallBack)));
        public double CrossCursorPosX
        {
            get { return (double)GetValue(CrossCursorPosXProperty); }
            set { SetValue(CrossCursorPosXProperty, value); }
        }
        #endregion

        #region ラバーバンド
        /// <summary>
        /// Private copy of RubberBandType, written only by OnRubberBandTypeChangedCallBack. The
        /// IsVisible getters and the position callback read this field instead of calling GetValue.
        /// </summary>
        private ERubberBandType RubberBandType_;

        public static readonly DependencyProperty
            RubberBandTypeProperty = DependencyProperty.Register("RubberBandType",
              typeof(ERubberBandType), typeof(DrawControl1), new FrameworkPropertyMetadata(ERubberBandType.NONE, new PropertyChangedCallback(OnRubberBandTypeChangedCallBack)));
        /// <summary>
        /// With the default NONE, every IsVisibleRubberBand property is false, whatever points have
        /// been set.
        /// </summary>
        public ERubberBandType RubberBandType
        {
            get { return (ERubberBandType)GetValue(RubberBandTypeProperty); }
            set { SetValue(RubberBandTypeProperty, value); }
        }
        /// <summary>
        /// Acts only when the stored copy differs from the new value. The six IsVisible properties
        /// are computed rather than being dependency properties, so each one has to be announced
        /// here. Without these notifications, bindings on them would keep the visibility of the
        /// previous type.
        /// </summary>
        private static void OnRubberBandTypeChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if ((sender is DrawControl1 ctrl) && ctrl.RubberBandType_ != (ERubberBandType)e.NewValue)
            {
                ctrl.RubberBandType_ = (ERubberBandType)e.NewValue;
                ctrl.OnPropertyChanged("IsVisibleRubberBandLine");
                ctrl.OnPropertyChanged("IsVisibleRubberBandRectangle");
                ctrl.OnPropertyChanged("IsVisibleRubberBandCircle");
                ctrl.OnPropertyChanged("IsVisibleRubberBandPolyline");
                ctrl.OnPropertyChanged("IsVisibleRubberBandPolygon");
                ctrl.OnPropertyChanged("IsVisibleRubberBandSymbol1");
            }
        }
        /// <summary>
        /// Each overlay shows only when its type is selected and its geometry passes the matching
        /// IsValid test. Switching RubberBandType therefore hides the other overlays even though
        /// their points are still stored.
        /// </summary>
        public bool IsVisibleRubberBandLine { get { return RubberBandType_ == ERubberBandType.LINE && IsValidRubberBandPos(); } }
        public bool IsVisibleRubberBandRectangle { get { return RubberBandType_ == ERubberBandType.RECTANGLE && IsValidRubberBandRect(); } }
        public bool IsVisibleRubberBandCircle { get { return RubberBandType_ == ERubberBandType.CIRCLE && IsValidRubberBandPos(); } }
        public bool IsVisibleRubberBandPolyline { get { return RubberBandType_ == ERubberBandType.POLYLINE && IsValidRubberBandPolyline(); } }
        public bool IsVisibleRubberBandPolygon { get { return RubberBandType_ == ERubberBandType.POLYGON && IsValidRubberBandPolygon(); } }
        public bool IsVisibleRubberBandSymbol1 { get { return RubberBandType_ == ERubberBandType.SYMBOL1 && IsValidRubberBandSymbol1(); } }

        public static readonly DependencyProperty
                            RubberBandBrushProperty = DependencyProperty.Register("RubberBandBrush",
                                typeof(Brush), typeof(DrawControl1), new FrameworkPropertyMetadata(Brushes.Orange, new PropertyChangedCallback(OnPropertyChangedCallBack)));
        public Brush RubberBandBrush
        {
            get { return (Brush)GetValue(RubberBandBrushProperty); }
            set { SetValue(RubberBandBrushProperty, value); }
        }

        /// <summary>
        /// State shared by the line and circle bands. For LINE, PosX1/PosY1 and PosX2/PosY2 are the
        /// two end points. For CIRCLE, PosX1/PosY1 hold the top-left of the bounding square and
        /// PosX2/PosY2 hold the diameter rather than a point. CircleX and CircleY keep the centre
        /// taken from RubberBandPos1.
        /// </summary>
        private double RubberBandCircleX_;
        private double RubberBandCircleY_;
        private double RubberBandPosX1_;
        private double RubberBandPosY1_;
        private double RubberBandPosX2_;
        private double RubberBandPosY2_;
        /// <summary>
        /// Setting RubberBandPos1 starts a band and setting RubberBandPos2 moves its free end. Both
        /// share OnRubberBandPosCallBack, which tells them apart by e.Property.Name. WPF skips the
        /// callback when the new tuple equals the stored one, so setting the same point again
        /// recomputes nothing.
        /// </summary>
        public static readonly DependencyProperty
            RubberBandPos1Property = DependencyProperty.Register("RubberBandPos1", typeof((double, double)),
              typeof(DrawControl1), new FrameworkPropertyMetadata((0.0, 0.0),
              new PropertyChangedCallback(OnRubberBandPosCallBack)));
        public (double, double) RubberBandPos1
        {
            get { return ((double, double))GetValue(RubberBandPos1Property); }
            set { SetValue(RubberBandPos1Property, value); }
        }
        public static readonly DependencyProperty
            RubberBandPos2Property = DependencyProperty.Register("RubberBandPos2", typeof((double, double)),
              typeof(DrawControl1), new FrameworkPropertyMetadata((0.0, 0.0),
              new PropertyChangedCallback(OnRubberBandPosCallBack)));
        public (double, double) RubberBandPos2
        {
            get { return ((double, double))GetValue(RubberBandPos2Property); }
            set { SetValue(RubberBandPos2Property, value); }
        }
        private static void OnRubberBandPosCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is DrawControl1 ctrl)
            {
                // A new start point collapses the end point onto itself and becomes the circle
                // centre. The line and circle bands then fail the length test and stay hidden
                // until RubberBandPos2 is set. No PosX or PosY notifications are raised here, so
                // bindings on them show old values until the next Pos2 change.
                if (e.Property.Name == "RubberBandPos1")
                {
                    ctrl.RubberBandPosX1_ = (((double, double))e.NewValue).Item1;
                    ctrl.RubberBandPosY1_ = (((double, double))e.NewValue).Item2;
                    ctrl.RubberBandPosX2_ = ctrl.RubberBandPosX1_;
                    ctrl.RubberBandPosY2_ = ctrl.RubberBandPosY1_;
                    ctrl.RubberBandCircleX_ = ctrl.RubberBandPosX1_;
                    ctrl.RubberBandCircleY_ = ctrl.RubberBandPosY1_;
                }
                if (e.Property.Name == "RubberBandPos2")
                {
                    // LINE: the new point becomes the free end. Example: Pos1 (10, 10) followed by
                    // Pos2 (13, 10) gives a squared length of 9, which passes the test in
                    // IsValidRubberBandPos. Pos2 (11, 11) gives a squared length of 2, so the line
                    // stays hidden.
                    if (ctrl.RubberBandType_ == ERubberBandType.LINE)
                    {
                        ctrl.RubberBandPosX2_ = (((double, double))e.NewValue).Item1;
                        ctrl.RubberBandPosY2_ = (((double, double))e.NewValue).Item2;
                        ctrl.OnPropertyChanged("RubberBandPosX1");
                        ctrl.OnPropertyChanged("RubberBandPosY1");
                        ctrl.OnPropertyChanged("RubberBandPosX2");
                        ctrl.OnPropertyChanged("RubberBandPosY2");
                    }
                    // RECTANGLE: the corners are sorted so that (X, Y) is the minimum corner and W
                    // and H are never negative, whichever way the drag goes. Example: Pos1 (50,
                    // 40) and Pos2 (20, 70) swap only the x values, giving X 20, Y 40, W 30 and H
                    // 30.
                    if (ctrl.RubberBandType_ == ERubberBandType.RECTANGLE)
                    {
                        var x = ctrl.RubberBandPosX1_;
                        var y = ctrl.RubberBandPosY1_;
                        var w = (((double, double))e.NewValue).Item1;
                        var h = (((double, double))e.NewValue).Item2;
                        if (x > w)
                        {
                            Swap(ref x, ref w);
                        }
                        if (y > h)
                        {
                            Swap(ref y, ref h);
                        }
                        ctrl.RubberBandRectX_ = x;
                        ctrl.RubberBandRectY_ = y;
                        ctrl.RubberBandRectW_ = w - x;
                        ctrl.RubberBandRectH_ = h - y;
                        ctrl.OnPropertyChanged("RubberBandRectX");
                        ctrl.OnPropertyChanged("RubberBandRectY");
                        ctrl.OnPropertyChanged("RubberBandRectW");
                        ctrl.OnPropertyChanged("RubberBandRectH");
                    }
                    // CIRCLE: the distance dr from the stored centre to the new point is the
                    // radius. Example: centre (100, 100) and Pos2 (103, 104) give dr 5, so
                    // PosX1/PosY1 become (95, 95) and PosX2 and PosY2 both become 10. When dr is 2
                    // or less nothing is written and the previous circle stays.
                    if (ctrl.RubberBandType_ == ERubberBandType.CIRCLE)
                    {
                        var dx = (((double, double))e.NewValue).Item1 - ctrl.RubberBandCircleX_;
                        var dy = (((double, double))e.NewValue).Item2 - ctrl.RubberBandCircleY_;
                        var dr = Math.Sqrt(dx * dx + dy * dy);
                        if (dr > 2)
                        {
                            ctrl.RubberBandPosX1_ = ctrl.RubberBandCircleX_ - dr;
                            ctrl.RubberBandPosY1_ = ctrl.RubberBandCircleY_ - dr;
                            ctrl.RubberBandPosX2_ = dr * 2;
                            ctrl.RubberBandPosY2_ = dr * 2;
                            ctrl.OnPropertyChanged("RubberBandPosX1");
                            ctrl.OnPropertyChanged("RubberBandPosY1");
                            ctrl.OnPropertyChanged("RubberBandPosX2");
                            ctrl.OnPropertyChanged("RubberBandPosY2");
                        }
                    }
                }

                // Sent after every position change, including Pos1, because line, rectangle and
                // circle visibility depend on the values just written. Polyline, polygon and
                // symbol visibility are announced by their own callbacks instead.
                ctrl.OnPropertyChanged("IsVisibleRubberBandLine");
                ctrl.OnPropertyChanged("IsVisibleRubberBandRectangle");
                ctrl.OnPropertyChanged("IsVisibleRubberBandCircle");
            }
        }
        /// <summary>
        /// Swaps two value-type variables through refs. It is used to order corner coordinates
        /// before a width or height is taken as a difference.
        /// </summary>
        private static void Swap<T>(ref T a, ref T b) where T : struct
        {
            var temp = a;
            a = b;
            b = temp;
        }
        /// <summary>
        /// Read-only views of the fields written by OnRubberBandPosCallBack. They are plain CLR
        /// properties, so bindings learn of changes only through the PropertyChanged calls in that
        /// callback.
        /// </summary>
        public double RubberBandPosX1 { get { return RubberBandPosX1_; } }
        public double RubberBandPosY1 { get { return RubberBandPosY1_; } }
        public double RubberBandPosX2 { get { return RubberBandPosX2_; } }
        public double RubberBandPosY2 { get { return RubberBandPosY2_; } }

        public double RubberBandRectX { get { return RubberBandRectX_; } }
        public double RubberBandRectY { get { return RubberBandRectY_; } }
        public double RubberBandRectW { get { return RubberBandRectW_; } }
        public double RubberBandRectH { get { return RubberBandRectH_; } }
        private double RubberBandRectX_;
        private double RubberBandRectY_;
        private double RubberBandRectW_;
        private double RubberBandRectH_;

        /// <summary>
        /// True when the two stored points are more than 2 units apart. The test uses the squared
        /// distance against 4, which avoids a square root.
        /// </summary>
        private bool IsValidRubberBandPos()
        {
            double ww = RubberBandPosX2_ - RubberBandPosX1_;
            double hh = RubberBandPosY2_ - RubberBandPosY1_;
            return (ww * ww + hh * hh > 4);
        }
        /// <summary>
        /// Same squared test applied to the normalized width and height. Example: W 1 and H 1.5
        /// give 3.25, so the rectangle is hidden; W 2 and H 1 give 5, so it shows.
        /// </summary>
        private bool IsValidRubberBandRect()
        {
            double ww = RubberBandRectW_;
            double hh = RubberBandRectH_;
            return (ww * ww + hh * hh > 4);
        }

        /// <summary>
        /// Takes the polygon's vertices as tuples, which the callback turns into PolygonPoints. The
        /// default is one empty List instance, shared as the default of every DrawControl1. WPF
        /// compares a new value with the old one by reference here, so assigning the same list
        /// again after editing it does not run the callback; a new collection instance is needed.
        /// </summary>
        public static readonly DependencyProperty
            RubberBandPolygonProperty = DependencyProperty.Register("RubberBandPolygon", typeof(IEnumerable<(double, double)>),
              typeof(DrawControl1), new FrameworkPropertyMetadata(new List<(double, double)>(),
              new PropertyChangedCallback(OnRubberBandPolygonChangedCallBack)));
        public IEnumerable<(double, double)> RubberBandPolygon
        {
            get { return ((IEnumerable<(double, double)>)GetValue(RubberBandPolygonProperty)); }
            set { SetValue(RubberBandPolygonProperty, value); }
        }
        /// <summary>
        /// The value must not be null, because the foreach enumerates RubberBandPolygon directly.
        /// Shift is read from Keyboard at the moment the property is set. The constraint below
        /// therefore follows the key state at that call, not at the time the points were collected.
        /// </summary>
        private static void OnRubberBandPolygonChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is DrawControl1 ctrl)
            {
                var polygon = new PointCollection();
                foreach (var xy in ctrl.RubberBandPolygon) { polygon.Add(new Point(xy.Item1, xy.Item2)); }
                ctrl.PolygonPoints = polygon;

                // Exactly two points are treated as opposite corners and expanded to four, in the
                // order (minX, minY), (maxX, minY), (maxX, maxY), (minX, maxY). Example without
                // Shift: (40, 15) and (10, 10) become (10, 10), (40, 10), (40, 15), (10, 15).
                // PolygonPoints is assigned twice, so listeners see the raw pair first.
                if (ctrl.PolygonPoints.Count == 2)
                {
                    double xa = ctrl.PolygonPoints[0].X;
                    double ya = ctrl.PolygonPoints[0].Y;
                    double xb = ctrl.PolygonPoints[1].X;
                    double yb = ctrl.PolygonPoints[1].Y;
                    // With Shift held, the smaller of the two deltas is zeroed, which collapses
                    // the rectangle onto a horizontal or vertical line. Example: for (10, 10) and
                    // (40, 15) the x delta of 30 exceeds 5, so yb becomes 10 and all four corners
                    // lie on y = 10. Equal deltas take the else path and give a vertical line.
                    if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) ||
                        System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift))
                    {
                        if (Math.Abs(xa - xb) > Math.Abs(ya - yb)) { yb = ya; }
                        else { xb = xa; }
                    }
                    if (xa > xb) Swap(ref xa, ref xb);
                    if (ya > yb) Swap(ref ya, ref yb);
                    polygon = new PointCollection();
                    polygon.Add(new Point(xa, ya));
                    polygon.Add(new Point(xb, ya));
                    polygon.Add(new Point(xb, yb));
                    polygon.Add(new Point(xa, yb));
                    ctrl.PolygonPoints = polygon;
                }
                else if (ctrl.PolygonPoints.Count > 2)
                {
                    // With three or more points and Shift held, only the last point moves, so that
                    // the newest edge from b is horizontal or vertical. If edge a-b is exactly
                    // vertical, the new edge is forced horizontal. If a-b is exactly horizontal,
                    // it is forced vertical. Otherwise the larger delta from b decides, and equal
                    // deltas leave the point unchanged.
                    if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) ||
                        System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift))
                    {
                        double xa = ctrl.PolygonPoints[ctrl.PolygonPoints.Count - 3].X;
                        double ya = ctrl.PolygonPoints[ctrl.PolygonPoints.Count - 3].Y;
                        double xb = ctrl.PolygonPoints[ctrl.PolygonPoints.Count - 2].X;
                        double yb = ctrl.PolygonPoints[ctrl.PolygonPoints.Count - 2].Y;
                        double xc = ctrl.PolygonPoints[ctrl.PolygonPoints.Count - 1].X;
                        double yc = ctrl.PolygonPoints[ctrl.PolygonPoints.Count - 1].Y;
                        // Exact == comparison. An a-b edge that is only nearly vertical falls
                        // through to the delta rule. Example: a (0, 0), b (0, 50) and c (30, 47)
                        // hit this branch, and c becomes (30, 50).
                        if (xb == xa)
                        {
                            // The point is written into the collection that was already assigned
                            // and announced above, so the PolygonPoints setter does not run again
                            // for this edit.
                            ctrl.PolygonPoints[ctrl.PolygonPoints.Count - 1] = new Point(xc, yb);
                        }
                        else if (yb == ya)
                        {
                            ctrl.PolygonPoints[ctrl.PolygonPoints.Count - 1] = new Point(xb, yc);
                        }
                        else if (Math.Abs(xb - xc) > Math.Abs(yb - yc))
                        {
                            ctrl.PolygonPoints[ctrl.PolygonPoints.Count - 1] = new Point(xc, yb);
                        }
                        else
                        {
                            if (Math.Abs(yb - yc) > Math.Abs(xb - xc))
                            {
                                ctrl.PolygonPoints[ctrl.PolygonPoints.Count - 1] = new Point(xb, yc);
                            }
                        }
                    }
                }
                ctrl.OnPropertyChanged("IsVisibleRubberBandPolygon");
            }
        }
        /// <summary>
        /// Computed vertices for the polygon overlay. The public setter raises PropertyChanged, so
        /// a binding picks up each new collection instance.
        /// </summary>
        private PointCollection PolygonPoints_ = new PointCollection();
        public PointCollection PolygonPoints { get { return PolygonPoints_; } set { PolygonPoints_ = value; OnPropertyChanged("PolygonPoints"); } }
        /// <summary>
        /// Needs at least one point, so an empty RubberBandPolygon hides the polygon even when
        /// POLYGON is selected.
        /// </summary>
        private bool IsValidRubberBandPolygon()
        {
            return (PolygonPoints_ != null) && PolygonPoints_.Any();
        }

        public static readonly DependencyProperty
            RubberBandPolylineProperty = DependencyProperty.Register("RubberBandPolyline", typeof(IEnumerable<(double, double)>),
                        typeof(DrawControl1), new FrameworkPropertyMetadata(new List<(double, double)>(),
                        new PropertyChangedCallback(OnRubberBandPolylineChangedCallBack)));
        public IEnumerable<(double, double)> RubberBandPolyline
        {
            get { return ((IEnumerable<(double, double)>)GetValue(RubberBandPolylineProperty)); }
            set { SetValue(RubberBandPolylineProperty, value); }
        }
        /// <summary>
        /// Copies the tuples into a new PointCollection with none of the two-point or Shift
        /// handling that the polygon callback applies. A null value throws in the foreach, and an
        /// empty one hides the polyline.
        /// </summary>
        private static void OnRubberBandPolylineChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is DrawControl1 ctrl)
            {
                var polyline = new PointCollection();
                foreach (var xy in ctrl.RubberBandPolyline) { polyline.Add(new Point(xy.Item1, xy.Item2)); }
                ctrl.PolylinePoints = polyline;
                ctrl.OnPropertyChanged("IsVisibleRubberBandPolyline");
            }
        }
        private PointCollection PolylinePoints_ = new PointCollection();
        public PointCollection PolylinePoints { get { return PolylinePoints_; } set { PolylinePoints_ = value; OnPropertyChanged("PolylinePoints"); } }
        private bool IsValidRubberBandPolyline()
        {
            return (PolylinePoints_ != null) && PolylinePoints_.Any();
        }

        /// <summary>
        /// Supplies the points for a six-point bracket symbol. Only the first, second and last
        /// tuples are read, as p1, p2 and p3. With exactly two entries p3 equals p2, and with fewer
        /// entries FirstOrDefault and LastOrDefault return (0, 0).
        /// </summary>
        public static readonly DependencyProperty
                    RubberBandSymbol1Property = DependencyProperty.Register("RubberBandSymbol1", typeof(IEnumerable<(double, double)>),
                                typeof(DrawControl1), new FrameworkPropertyMetadata(new List<(double, double)>(),
                                new PropertyChangedCallback(OnRubberBandSymbol1ChangedCallBack)));
        public IEnumerable<(double, double)> RubberBandSymbol1
        {
            get { return ((IEnumerable<(double, double)>)GetValue(RubberBandSymbol1Property)); }
            set { SetValue(RubberBandSymbol1Property, value); }
        }
        private static void OnRubberBandSymbol1ChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is DrawControl1 ctrl)
            {
                // Each branch below adds exactly six points. Symbol1Points therefore always holds
                // six after this callback, and IsVisibleRubberBandSymbol1 depends only on
                // RubberBandType. Even an empty input gives six points: p1, p2 and p3 are all (0,
                // 0), s becomes 0 and the right-hand branch runs.
                var symbol1 = new PointCollection();

                var p1 = ctrl.RubberBandSymbol1.FirstOrDefault();
                var p2 = ctrl.RubberBandSymbol1.Skip(1).FirstOrDefault();
                var p3 = ctrl.RubberBandSymbol1.LastOrDefault();
                int s;
                // A p1-p2 segment counts as vertical or horizontal when its x or y values differ
                // by less than 0.001. The vertical test runs first, so identical p1 and p2 are
                // classed as vertical.
                if (Math.Abs(p1.Item1 - p2.Item1) < 0.001) s = 0;       // 縦線
                else if (Math.Abs(p1.Item2 - p2.Item2) < 0.001) s = 1;  // 横線
                else s = 2;                                             // 斜線
                // Vertical: a bracket made of two arms at p1's and p2's y. Each arm runs from 10
                // units beside p1 to 10 units beside p3, on p3's side, and the arms are joined at
                // p3.x ± 9. Example: p1 (0, 0), p2 (0, 100), p3 (40, 50) give (10,0), (50,0),
                // (49,0), (49,100), (50,100), (10,100).
                if (s == 0)                                             // 縦線
                {
                    if ((p3.Item1 - p1.Item1) < 0)
                    {
                        symbol1.Add(new Point(-10e0 + p1.Item1, 0e0 + p1.Item2));
                        symbol1.Add(new Point(-10e0 + p3.Item1, 0e0 + p1.Item2));
                        symbol1.Add(new Point(-9e0 + p3.Item1, 0e0 + p1.Item2));

                        symbol1.Add(new Point(-9e0 + p3.Item1, 0e0 + p2.Item2));
                        symbol1.Add(new Point(-10e0 + p3.Item1, 0e0 + p2.Item2));
                        symbol1.Add(new Point(-10e0 + p1.Item1, 0e0 + p2.Item2));
                    }
                    else
                    {
                        symbol1.Add(new Point(10e0 + p1.Item1, 0e0 + p1.Item2));
                        symbol1.Add(new Point(10e0 + p3.Item1, 0e0 + p1.Item2));
                        symbol1.Add(new Point(9e0 + p3.Item1, 0e0 + p1.Item2));

                        symbol1.Add(new Point(9e0 + p3.Item1, 0e0 + p2.Item2));
                        symbol1.Add(new Point(10e0 + p3.Item1, 0e0 + p2.Item2));
                        symbol1.Add(new Point(10e0 + p1.Item1, 0e0 + p2.Item2));
                    }
                }
                else if (s == 1)                                         // 横線
                {
                    // Horizontal: the same bracket with x and y exchanged. The arms sit at p1's
                    // and p2's x and run in y from 10 units off p1 to 10 units off p3. Example: p1
                    // (0, 0), p2 (100, 0), p3 (50, -30) take the first branch: (0,-10), (0,-40),
                    // (0,-39), (100,-39), (100,-40), (100,-10).
                    if ((p3.Item2 - p1.Item2) < 0)
                    {
                        symbol1.Add(new Point(0e0 + p1.Item1, -10e0 + p1.Item2));
                        symbol1.Add(new Point(0e0 + p1.Item1, -10e0 + p3.Item2));
                        symbol1.Add(new Point(0e0 + p1.Item1, -9e0 + p3.Item2));

                        symbol1.Add(new Point(0e0 + p2.Item1, -9e0 + p3.Item2));
                        symbol1.Add(new Point(0e0 + p2.Item1, -10e0 + p3.Item2));
                        symbol1.Add(new Point(0e0 + p2.Item1, -10e0 + p1.Item2));
                    }
                    else
                    {
                        symbol1.Add(new Point(0e0 + p1.Item1, 10e0 + p1.Item2));
                        symbol1.Add(new Point(0e0 + p1.Item1, 10e0 + p3.Item2));
                        symbol1.Add(new Point(0e0 + p1.Item1, 9e0 + p3.Item2));

                        symbol1.Add(new Point(0e0 + p2.Item1, 9e0 + p3.Item2));
                        symbol1.Add(new Point(0e0 + p2.Item1, 10e0 + p3.Item2));
                        symbol1.Add(new Point(0e0 + p2.Item1, 10e0 + p1.Item2));
                    }
                }
                else //斜線
                {
                    // Diagonal: p1 and p2 are reordered so that p1 has the smaller x. The y
                    // comparison below and the band picked from sita both rely on this ordering.
                    if (p1.Item1 > p2.Item1)
                    {
                        var tp = p2;
                        p2 = p1;
                        p1 = tp;
                    }
                    // Every coordinate is multiplied by 1e6 before it is passed to jalronix.G2, and
                    // every result is multiplied by 1e-6 on the way back. This keeps the symbol
                    // points in the same units as the input.
                    var cv0 = jalronix.G2.ppv(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), jalronix.G2.xy(p2.Item1 * 1e6, p2.Item2 * 1e6));
                    // sita is computed by jalronix.G2 from p1, p2 and p3 and then compared with
                    // 60, 120, 180, 240 and 300 to pick one of six bands. The first bound that is
                    // not exceeded wins, so a value exactly on a bound falls into the lower band.
                    // The shape drawn for a band also depends on the y comparison that follows.
                    var sita = jalronix.G2.rad2deg(jalronix.G2.radvv(jalronix.G2.ppv(jalronix.G2.ppm(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), jalronix.G2.xy(p2.Item1 * 1e6, p2.Item2 * 1e6)), jalronix.G2.xy(p3.Item1 * 1e6, p3.Item2 * 1e6)), cv0));
                    // Bands when p1.Item2 < p2.Item2: up to 60 a +x bracket, up to 120 a slant
                    // offset by (+10, -10), up to 180 a -y bracket, up to 240 a -x bracket, up to
                    // 300 a slant offset by (-10, +10), and above that a +y bracket. The axis
                    // brackets reach to p3 and, unlike the vertical case, close at p2 instead of
                    // p1.
                    if ((p1.Item2 < p2.Item2))                           // 始点より終点の方が上にある
                    {
                        if (sita <= 60)
                        {
                            symbol1.Add(new Point(10e0 + p1.Item1, 0e0 + p1.Item2));
                            symbol1.Add(new Point(10e0 + p3.Item1, 0e0 + p1.Item2));
                            symbol1.Add(new Point(9e0 + p3.Item1, 0e0 + p1.Item2));

                            symbol1.Add(new Point(9e0 + p3.Item1, 0e0 + p2.Item2));
                            symbol1.Add(new Point(10e0 + p3.Item1, 0e0 + p2.Item2));
                            symbol1.Add(new Point(10e0 + p2.Item1, 0e0 + p2.Item2));
                        }
                        else if (sita <= 120)
                        {
                            // In the bands up to 120 and up to 300 the symbol follows the slope of
                            // the segment. p11 and p22 come from jalronix.G2.pvt with the same vector
                            // cv1 and the same distance, and only the base point (p1 or p2)
                            // differs. dist1 and dist2 are equal because both are measured from p1
                            // to p3. The 120 band takes cv1 from jalronix.G2.cw and the 300 band from
                            // jalronix.G2.ccw.
                            var cv1 = jalronix.G2.cw(cv0);

                            var dist1 = jalronix.G2.ppd(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), jalronix.G2.xy(p3.Item1 * 1e6, p3.Item2 * 1e6));
                            var vv1 = jalronix.G2.pvt(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), cv1, dist1);
                            var p11 = (vv1.X * 1e-6, vv1.Y * 1e-6);

                            var dist2 = jalronix.G2.ppd(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), jalronix.G2.xy(p3.Item1 * 1e6, p3.Item2 * 1e6));
                            var vv2 = jalronix.G2.pvt(jalronix.G2.xy(p2.Item1 * 1e6, p2.Item2 * 1e6), cv1, dist2);
                            var p22 = (vv2.X * 1e-6, vv2.Y * 1e-6);

                            // Slanted bracket points in order: p1, p11, p11, p22, p22, p2. The
                            // outer four are offset by (+10, -10) and the inner two by (+9, -9).
                            // The 300 band in this branch uses the same order with both offsets
                            // negated.
                            symbol1.Add(new Point(10e0 + p1.Item1, -10e0 + p1.Item2));
                            symbol1.Add(new Point(10e0 + p11.Item1, -10e0 + p11.Item2));
                            symbol1.Add(new Point(9e0 + p11.Item1, -9e0 + p11.Item2));
                            symbol1.Add(new Point(9e0 + p22.Item1, -9e0 + p22.Item2));
                            symbol1.Add(new Point(10e0 + p22.Item1, -10e0 + p22.Item2));
                            symbol1.Add(new Point(10e0 + p2.Item1, -10e0 + p2.Item2));
                        }
                        else if (sita <= 180)
                        {
                            symbol1.Add(new Point(0e0 + p1.Item1, -10e0 + p1.Item2));
                            symbol1.Add(new Point(0e0 + p1.Item1, -10e0 + p3.Item2));
                            symbol1.Add(new Point(0e0 + p1.Item1, -9e0 + p3.Item2));

                            symbol1.Add(new Point(0e0 + p2.Item1, -9e0 + p3.Item2));
                            symbol1.Add(new Point(0e0 + p2.Item1, -10e0 + p3.Item2));
                            symbol1.Add(new Point(0e0 + p2.Item1, -10e0 + p2.Item2));
                        }
                        else if (sita <= 240)
                        {
                            symbol1.Add(new Point(-10e0 + p1.Item1, 0e0 + p1.Item2));
                            symbol1.Add(new Point(-10e0 + p3.Item1, 0e0 + p1.Item2));
                            symbol1.Add(new Point(-9e0 + p3.Item1, 0e0 + p1.Item2));

                            symbol1.Add(new Point(-9e0 + p3.Item1, 0e0 + p2.Item2));
                            symbol1.Add(new Point(-10e0 + p3.Item1, 0e0 + p2.Item2));
                            symbol1.Add(new Point(-10e0 + p2.Item1, 0e0 + p2.Item2));
                        }
                        else if (sita <= 300)
                        {
                            var cv1 = jalronix.G2.ccw(cv0);

                            var dist1 = jalronix.G2.ppd(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), jalronix.G2.xy(p3.Item1 * 1e6, p3.Item2 * 1e6));
                            var vv1 = jalronix.G2.pvt(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), cv1, dist1);
                            var p11 = (vv1.X * 1e-6, vv1.Y * 1e-6);

                            var dist2 = jalronix.G2.ppd(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), jalronix.G2.xy(p3.Item1 * 1e6, p3.Item2 * 1e6));
                            var vv2 = jalronix.G2.pvt(jalronix.G2.xy(p2.Item1 * 1e6, p2.Item2 * 1e6), cv1, dist2);
                            var p22 = (vv2.X * 1e-6, vv2.Y * 1e-6);

                            symbol1.Add(new Point(-10e0 + p1.Item1, 10e0 + p1.Item2));
                            symbol1.Add(new Point(-10e0 + p11.Item1, 10e0 + p11.Item2));
                            symbol1.Add(new Point(-9e0 + p11.Item1, 9e0 + p11.Item2));
                            symbol1.Add(new Point(-9e0 + p22.Item1, 9e0 + p22.Item2));
                            symbol1.Add(new Point(-10e0 + p22.Item1, 10e0 + p22.Item2));
                            symbol1.Add(new Point(-10e0 + p2.Item1, 10e0 + p2.Item2));
                        }
                        else
                        {
                            symbol1.Add(new Point(0e0 + p1.Item1, 10e0 + p1.Item2));
                            symbol1.Add(new Point(0e0 + p1.Item1, 10e0 + p3.Item2));
                            symbol1.Add(new Point(0e0 + p1.Item1, 9e0 + p3.Item2));

                            symbol1.Add(new Point(0e0 + p2.Item1, 9e0 + p3.Item2));
                            symbol1.Add(new Point(0e0 + p2.Item1, 10e0 + p3.Item2));
                            symbol1.Add(new Point(0e0 + p2.Item1, 10e0 + p2.Item2));
                        }
                    }
                    else                                              // 始点より終点の方が下にある
                    {
                        // Bands when p1.Item2 >= p2.Item2, where exactly equal y never arrives
                        // because it is classed as horizontal: up to 60 a -y bracket, up to 120 a
                        // slant offset by (-10, -10), up to 180 a -x bracket, up to 240 a +y
                        // bracket, up to 300 a slant offset by (+10, +10), and above that a +x
                        // bracket.
                        if (sita <= 60)
                        {
                            symbol1.Add(new Point(0e0 + p1.Item1, -10e0 + p1.Item2));
                            symbol1.Add(new Point(0e0 + p1.Item1, -10e0 + p3.Item2));
                            symbol1.Add(new Point(0e0 + p1.Item1, -9e0 + p3.Item2));

                            symbol1.Add(new Point(0e0 + p2.Item1, -9e0 + p3.Item2));
                            symbol1.Add(new Point(0e0 + p2.Item1, -10e0 + p3.Item2));
                            symbol1.Add(new Point(0e0 + p2.Item1, -10e0 + p2.Item2));
                        }
                        else if (sita <= 120)
                        {
                            var cv1 = jalronix.G2.cw(cv0);

                            var dist1 = jalronix.G2.ppd(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), jalronix.G2.xy(p3.Item1 * 1e6, p3.Item2 * 1e6));
                            var vv1 = jalronix.G2.pvt(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), cv1, dist1);
                            var p11 = (vv1.X * 1e-6, vv1.Y * 1e-6);

                            var dist2 = jalronix.G2.ppd(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), jalronix.G2.xy(p3.Item1 * 1e6, p3.Item2 * 1e6));
                            var vv2 = jalronix.G2.pvt(jalronix.G2.xy(p2.Item1 * 1e6, p2.Item2 * 1e6), cv1, dist2);
                            var p22 = (vv2.X * 1e-6, vv2.Y * 1e-6);

                            // Same six-point order as the slanted brackets in the other branch,
                            // here with outer offset (-10, -10) and inner (-9, -9). The 300 band
                            // below uses (+10, +10) and (+9, +9) with jalronix.G2.ccw instead of
                            // cw.
                            symbol1.Add(new Point(-10e0 + p1.Item1, -10e0 + p1.Item2));
                            symbol1.Add(new Point(-10e0 + p11.Item1, -10e0 + p11.Item2));
                            symbol1.Add(new Point(-9e0 + p11.Item1, -9e0 + p11.Item2));
                            symbol1.Add(new Point(-9e0 + p22.Item1, -9e0 + p22.Item2));
                            symbol1.Add(new Point(-10e0 + p22.Item1, -10e0 + p22.Item2));
                            symbol1.Add(new Point(-10e0 + p2.Item1, -10e0 + p2.Item2));
                        }
                        else if (sita <= 180)
                        {
                            symbol1.Add(new Point(-10e0 + p1.Item1, 0e0 + p1.Item2));
                            symbol1.Add(new Point(-10e0 + p3.Item1, 0e0 + p1.Item2));
                            symbol1.Add(new Point(-9e0 + p3.Item1, 0e0 + p1.Item2));

                            symbol1.Add(new Point(-9e0 + p3.Item1, 0e0 + p2.Item2));
                            symbol1.Add(new Point(-10e0 + p3.Item1, 0e0 + p2.Item2));
                            symbol1.Add(new Point(-10e0 + p2.Item1, 0e0 + p2.Item2));
                        }
                        else if (sita <= 240)
                        {
                            symbol1.Add(new Point(0e0 + p1.Item1, 10e0 + p1.Item2));
                            symbol1.Add(new Point(0e0 + p1.Item1, 10e0 + p3.Item2));
                            symbol1.Add(new Point(0e0 + p1.Item1, 9e0 + p3.Item2));

                            symbol1.Add(new Point(0e0 + p2.Item1, 9e0 + p3.Item2));
                            symbol1.Add(new Point(0e0 + p2.Item1, 10e0 + p3.Item2));
                            symbol1.Add(new Point(0e0 + p2.Item1, 10e0 + p2.Item2));
                        }
                        else if (sita <= 300)
                        {
                            var cv1 = jalronix.G2.ccw(cv0);

                            var dist1 = jalronix.G2.ppd(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), jalronix.G2.xy(p3.Item1 * 1e6, p3.Item2 * 1e6));
                            var vv1 = jalronix.G2.pvt(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), cv1, dist1);
                            var p11 = (vv1.X * 1e-6, vv1.Y * 1e-6);

                            var dist2 = jalronix.G2.ppd(jalronix.G2.xy(p1.Item1 * 1e6, p1.Item2 * 1e6), jalronix.G2.xy(p3.Item1 * 1e6, p3.Item2 * 1e6));
                            var vv2 = jalronix.G2.pvt(jalronix.G2.xy(p2.Item1 * 1e6, p2.Item2 * 1e6), cv1, dist2);
                            var p22 = (vv2.X * 1e-6, vv2.Y * 1e-6);

                            symbol1.Add(new Point(10e0 + p1.Item1, 10e0 + p1.Item2));
                            symbol1.Add(new Point(10e0 + p11.Item1, 10e0 + p11.Item2));
                            symbol1.Add(new Point(9e0 + p11.Item1, 9e0 + p11.Item2));
                            symbol1.Add(new Point(9e0 + p22.Item1, 9e0 + p22.Item2));
                            symbol1.Add(new Point(10e0 + p22.Item1, 10e0 + p22.Item2));
                            symbol1.Add(new Point(10e0 + p2.Item1, 10e0 + p2.Item2));
                        }
                        else
                        {
                            symbol1.Add(new Point(10e0 + p1.Item1, 0e0 + p1.Item2));
                            symbol1.Add(new Point(10e0 + p3.Item1, 0e0 + p1.Item2));
                            symbol1.Add(new Point(9e0 + p3.Item1, 0e0 + p1.Item2));

                            symbol1.Add(new Point(9e0 + p3.Item1, 0e0 + p2.Item2));
                            symbol1.Add(new Point(10e0 + p3.Item1, 0e0 + p2.Item2));
                            symbol1.Add(new Point(10e0 + p2.Item1, 0e0 + p2.Item2));
                        }
                    }
                }
                // The whole collection is replaced, which raises Symbol1Points, and only after
                // that is visibility announced.
                ctrl.Symbol1Points = symbol1;

                ctrl.OnPropertyChanged("IsVisibleRubberBandSymbol1");
            }
        }
        private PointCollection Symbol1Points_ = new PointCollection();
        public PointCollection Symbol1Points { get { return Symbol1Points_; } set { Symbol1Points_ = value; OnPropertyChanged("Symbol1Points"); } }
        /// <summary>
        /// Because the callback always stores six points, this test fails only before the first
        /// RubberBandSymbol1 assignment.
        /// </summary>
        private bool IsValidRubberBandSymbol1()
        {
            return (Symbol1Points_ != null) && Symbol1Points_.Any();
        }

        #endregion
        #region テンポラリ矩形
        /// <summary>
        /// The temporary rectangle does not depend on RubberBandType. Its visibility is this plain
        /// flag, with no size test, so a zero-sized rectangle still counts as visible.
        /// </summary>
        public static readonly DependencyProperty IsVisibleTempRectProperty = DependencyProperty.Register("IsVisibleTempRect", typeof(bool), typeof(DrawControl1), new FrameworkPropertyMetadata(false));
        public bool IsVisibleTempRect
        {
            get { return (bool)GetValue(IsVisibleTempRectProperty); }
            set { SetValue(IsVisibleTempRectProperty, value); }
        }

        public static readonly DependencyProperty TempRectBrushProperty = DependencyProperty.Register("TempRectBrush", typeof(Brush), typeof(DrawControl1), new FrameworkPropertyMetadata(Brushes.Blue));
        public Brush TempRectBrush
        {
            get { return (Brush)GetValue(TempRectBrushProperty); }
            set { SetValue(TempRectBrushProperty, value); }
        }

        public static readonly DependencyProperty TempRectPos1Property = DependencyProperty.Register("TempRectPos1", typeof((double, double)), typeof(DrawControl1), new FrameworkPropertyMetadata((0.0, 0.0), new PropertyChangedCallback(OnTempRectPosCallBack)));
        public (double, double) TempRectPos1
        {
            get { return ((double x, double y))GetValue(TempRectPos1Property); }
            set { SetValue(TempRectPos1Property, value); }
        }

        public static readonly DependencyProperty TempRectPos2Property = DependencyProperty.Register("TempRectPos2", typeof((double, double)), typeof(DrawControl1), new FrameworkPropertyMetadata((0.0, 0.0), new PropertyChangedCallback(OnTempRectPosCallBack)));
        public (double, double) TempRectPos2
        {
            get { return ((double x, double y))GetValue(TempRectPos2Property); }
            set { SetValue(TempRectPos2Property, value); }
        }
        /// <summary>
        /// A change to either corner recomputes from both current corners, read through the
        /// properties rather than from e.NewValue, so the corners can be set in either order.
        /// Example: Pos1 (30, 5) with Pos2 (10, 25) give X 10, Y 5, W 20 and H 20.
        /// </summary>
        private static void OnTempRectPosCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is DrawControl1 ctrl)
            {
                var x = ctrl.TempRectPos1.Item1;
                var y = ctrl.TempRectPos1.Item2;
                var w = ctrl.TempRectPos2.Item1;
                var h = ctrl.TempRectPos2.Item2;
                if (x > w)
                {
                    Swap(ref x, ref w);
                }
                if (y > h)
                {
                    Swap(ref y, ref h);
                }
                ctrl.TempRectX_ = x;
                ctrl.TempRectY_ = y;
                ctrl.TempRectW_ = w - x;
                ctrl.TempRectH_ = h - y;
                ctrl.OnPropertyChanged("TempRectX");
                ctrl.OnPropertyChanged("TempRectY");
                ctrl.OnPropertyChanged("TempRectW");
                ctrl.OnPropertyChanged("TempRectH");
            }
        }
        public double TempRectX { get { return TempRectX_; } }
        public double TempRectY { get { return TempRectY_; } }
        public double TempRectW { get { return TempRectW_; } }
        public double TempRectH { get { return TempRectH_; } }
        private double TempRectX_;
        private double TempRectY_;
        private double TempRectW_;
        private double TempRectH_;
        #endregion
        #region ツールチップ
        /// <summary>
        /// Raw tooltip anchor copied from TooltipPos. The public TooltipPosX and TooltipPosY add
        /// fixed offsets when they are read.
        /// </summary>
        private double TooltipPosX_;
        private double TooltipPosY_;
        public static readonly DependencyProperty
            IsVisibleTooltipProperty = DependencyProperty.Register("IsVisibleTooltip",
              typeof(bool), typeof(DrawControl1), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsVisibleTooltipCallBack)));
        public bool IsVisibleTooltip
        {
            get { return (bool)GetValue(IsVisibleTooltipProperty); }
            set { SetValue(IsVisibleTooltipProperty, value); }
        }
        /// <summary>
        /// Empty callback, as is the one for TooltipText. Changing either property does nothing in
        /// this class beyond storing the value.
        /// </summary>
        private static void OnIsVisibleTooltipCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty
            TooltipTextProperty = DependencyProperty.Register("TooltipText", typeof(string),
              typeof(DrawControl1), new FrameworkPropertyMetadata("コメント", new PropertyChangedCallback(OnTooltipTextCallBack)));
        public string TooltipText
        {
            get { return (string)GetValue(TooltipTextProperty); }
            set { SetValue(TooltipTextProperty, value); }
        }
        private static void OnTooltipTextCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty
                    ToolTipBorderProperty = DependencyProperty.Register("ToolTipBorder",
                                typeof(Brush), typeof(DrawControl1), new FrameworkPropertyMetadata(Brushes.Yellow, new PropertyChangedCallback(OnPropertyChangedCallBack)));
        public Brush ToolTipBorder
        {
            get { return (Brush)GetValue(ToolTipBorderProperty); }
            set { SetValue(ToolTipBorderProperty, value); }
        }

        public static readonly DependencyProperty
                    ToolTipBackgroundProperty = DependencyProperty.Register("ToolTipBackground",
                                typeof(Brush), typeof(DrawControl1), new FrameworkPropertyMetadata(Brushes.Yellow, new PropertyChangedCallback(OnPropertyChangedCallBack)));
        public Brush ToolTipBackground
        {
            get { return (Brush)GetValue(ToolTipBackgroundProperty); }
            set { SetValue(ToolTipBackgroundProperty, value); }
        }

        public static readonly DependencyProperty
                    ToolTipForegroundProperty = DependencyProperty.Register("ToolTipForeground",
                                typeof(Brush), typeof(DrawControl1), new FrameworkPropertyMetadata(Brushes.Red, new PropertyChangedCallback(OnPropertyChangedCallBack)));
        public Brush ToolTipForeground
        {
            get { return (Brush)GetValue(ToolTipForegroundProperty); }
            set { SetValue(ToolTipForegroundProperty, value); }
        }

        public static readonly DependencyProperty
            TooltipPosProperty = DependencyProperty.Register("TooltipPos", typeof((double, double)),
              typeof(DrawControl1), new FrameworkPropertyMetadata((0.0, 0.0), new PropertyChangedCallback(OnTooltipPosCallBack)));
        public (double, double) TooltipPos
        {
            get { return ((double x, double y))GetValue(TooltipPosProperty); }
            set { SetValue(TooltipPosProperty, value); }
        }
        /// <summary>
        /// Copies the tuple into the raw fields and announces only the derived TooltipPosX and
        /// TooltipPosY, since those are what bindings read.
        /// </summary>
        private static void OnTooltipPosCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is DrawControl1 ctrl)
            {
                ctrl.TooltipPosX_ = (((double, double))e.NewValue).Item1;
                ctrl.TooltipPosY_ = (((double, double))e.NewValue).Item2;
                ctrl.OnPropertyChanged("TooltipPosX");
                ctrl.OnPropertyChanged("TooltipPosY");
            }
        }
        /// <summary>
        /// X is shifted by +5 and Y by -34 in total (18 + 4 + 2 + 10). Example: TooltipPos (200,
        /// 100) gives (205, 66).
        /// </summary>
        public double TooltipPosX { get { return TooltipPosX_ + 5; } }
        public double TooltipPosY { get { return TooltipPosY_ - 18 - 4 - 2 - 10; } }
        #endregion

        #region コントロール中心
        /// <summary>
        /// Center is a (float, float) tuple that binds two-way by default, so a host binding
        /// without an explicit Mode also writes back into its source. Its changes are repeated
        /// through PropertyChanged under the name Center.
        /// </summary>
        public static readonly DependencyProperty
            CenterProperty = DependencyProperty.Register("Center", typeof((float, float)),
                typeof(DrawControl1), new FrameworkPropertyMetadata((0e0f, 0e0f),
                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnPropertyChangedCallBack)));
        public (float, float) Center
        {
            get { return ((float x, float y))GetValue(CenterProperty); }
            set { SetValue(CenterProperty, value); }
        }
        #endregion

        #region コントロール拡大率
        /// <summary>
        /// Binds two-way by default, like Center. The default value, 100000, lies outside the range
        /// that the CLR setter below accepts.
        /// </summary>
        public static readonly DependencyProperty
            ScaleDotPerMilliProperty = DependencyProperty.Register("ScaleDotPerMilli", typeof(float),
                typeof(DrawControl1), new FrameworkPropertyMetadata(100000.0f,
                        FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public float ScaleDotPerMilli
        {
            get { return (float)GetValue(ScaleDotPerMilliProperty); }
            // Stores only values from 1 up to but not including 1000 and drops anything else
            // without notice. For example, 0.5 and 1000 are ignored while 999.9 is stored.
            // Bindings, styles and direct SetValue calls do not go through this wrapper, so they
            // skip the check.
            set
            {
                if (value >= 1.0f)
                {
                    if (value < 1000.0f)
                    {
                        SetValue(ScaleDotPerMilliProperty, value);
                    }
                }
            }
        }
        #endregion

        #region 描画
        /// <summary>
        /// Asks CadControl to redraw without an argument. The parameterless DoDrawImidite passes
        /// true to the same call.
        /// </summary>
        public void DoDraw()
        {
            CadControl.DoDraw();
        }
        #endregion

        #region 描画中心、倍率
        /// <summary>
        /// Both forward the world-space box unchanged. Nothing here checks that min is below max,
        /// so any ordering rule is CadControl's.
        /// </summary>
        public void DoFit(float minX, float minY, float maxX, float maxY)
        {
            CadControl.DoFit(minX, minY, maxX, maxY);
        }
        public float GetFitScale(float minX, float minY, float maxX, float maxY)
        {
            return CadControl.GetFitScale(minX, minY, maxX, maxY);
        }
        #endregion

        #region 描画範囲
        public (float minX, float minY, float maxX, float maxY) DrawnMinMax
        {
            get
            {
                return CadControl.DrawnMinMax;
            }
        }
        #endregion

        #region 選択
        /// <summary>
        /// Drops hits whose UserObject is null or whose IsValid is false. The result is a lazy
        /// Where over CadControl's sequence and is not materialized. The filter runs each time the
        /// caller enumerates, reading the items' current UserObject and IsValid.
        /// </summary>
        public IEnumerable<(IDrawObject, double dist)> SelectedByPoint(ulong uiSelectMask, ulong uiDrawMask, double tolDot, (float x, float y) ptHit)
        {
            return CadControl.SelectedByPoint(uiSelectMask, uiDrawMask, tolDot, ptHit).Where(a => a.Item1.UserObject != null && a.Item1.IsValid);
        }
        /// <summary>
        /// Unfiltered variant that returns CadControl's hits as they come, including entries with a
        /// null UserObject or IsValid false.
        /// </summary>
        public IEnumerable<(IDrawObject, double dist)> SelectedAllByPoint(ulong uiSelectMask, ulong uiDrawMask, double tolDot, (float x, float y) ptHit)
        {
            return CadControl.SelectedByPoint(uiSelectMask, uiDrawMask, tolDot, ptHit);
        }
        /// <summary>
        /// Box selection with the same filter as SelectedByPoint, but copied into a new List at
        /// call time. Later changes to an item's UserObject or IsValid therefore do not change
        /// which items the list holds.
        /// </summary>
        public List<IDrawObject> SelectByBox(ulong uiSelectMask, ulong uiDrawMask, (float X, float Y) boxP1, (float X, float Y) boxP2)
        {
            return CadControl.SelectByBox(uiSelectMask, uiDrawMask, boxP1, boxP2).Where(a => a.UserObject != null && a.IsValid).ToList();
        }

        /// <summary>
        /// Same filter and copy as SelectByBox, applied to the result of
        /// CadControl.SelectTouchByBox.
        /// </summary>
        public List<IDrawObject> SelectTouchByBox(ulong uiSelectMask, ulong uiDrawMask, (float X, float Y) boxP1, (float X, float Y) boxP2)
        {
            return CadControl.SelectTouchByBox(uiSelectMask, uiDrawMask, boxP1, boxP2).Where(a => a.UserObject != null && a.IsValid).ToList();
        }
        #endregion

        #region 検索
        /// <summary>
        /// Unfiltered pass-through. Segments are returned even when their items would fail the
        /// UserObject and IsValid test used by the selection methods.
        /// </summary>
        public List<IDrawItemSegment> FindByUserObject(ulong uiSelectMask, ulong uiDrawMask, object obj)
        {
            return CadControl.FindByUserObject(uiSelectMask, uiDrawMask, obj);
        }
        #endregion

        #region ルートセグメント
        /// <summary>
        /// The root segment lives in CadControl, and this property only forwards get and set.
        /// </summary>
        public IDrawItemSegment RootSegment
        {
            get { return CadControl.RootSegment; }
            set { CadControl.RootSegment = value; }
        }
        #endregion

        #region アイテム生成
        /// <summary>
        /// Each factory forwards to CadControl and returns its item unchanged, with no further
        /// setup in this class.
        /// </summary>
        public IDrawItemSegment CreateSegment()
        {
            return CadControl.CreateSegment();
        }
        public IDrawItemLine CreateLine()
        {
            return CadControl.CreateLine();
        }
        public IDrawItemRect CreateRect()
        {
            return CadControl.CreateRect();
        }
        public IDrawItemCross CreateCross()
        {
            return CadControl.CreateCross();
        }
        public IDrawItemX CreateX()
        {
            return CadControl.CreateX();
        }
        public IDrawItemText CreateText()
        {
            return CadControl.CreateText();
        }
        public IDrawItemCircle CreateCircle()
        {
            return CadControl.CreateCircle();
        }
        public IDrawItemCircleByEccentricity CreateCircleByEccentricity()
        {
            return CadControl.CreateCircleByEccentricity();
        }
        #endregion

        #region グリッド
        /// <summary>
        /// Forwards the user object, argb value and both lists of grid values with labels to
        /// CadControl, and returns the IDrawObject it gives back.
        /// </summary>
        public IDrawObject SetAreadGrid(object objUser, uint argb, IEnumerable<(float, string)> gridX, IEnumerable<(float, string)> gridY)
        {
            return CadControl.SetAreadGrid(objUser, argb, gridX, gridY);
        }
        #endregion

        #region グリッド表示モード
        /// <summary>
        /// Grid display mode defaults to POINT, the grid is visible by default, and the grid colour
        /// defaults to a gray of (100, 100, 100). All three reach CadControl through the
        /// constructor bindings.
        /// </summary>
        public static readonly DependencyProperty GridDisplayModeProperty = DependencyProperty.Register("GridDisplayMode", typeof(EGridDisplayMode), typeof(DrawControl1), new FrameworkPropertyMetadata(EGridDisplayMode.POINT));
        public EGridDisplayMode GridDisplayMode
        {
            get { return (EGridDisplayMode)GetValue(GridDisplayModeProperty); }
            set { SetValue(GridDisplayModeProperty, value); }
        }
        #endregion

        #region グリッド表示/非表示
        public static readonly DependencyProperty IsVisibleGridProperty = DependencyProperty.Register("IsVisibleGrid", typeof(bool), typeof(DrawControl1), new FrameworkPropertyMetadata(true));
        public bool IsVisibleGrid
        {
            get { return (bool)GetValue(IsVisibleGridProperty); }
            set { SetValue(IsVisibleGridProperty, value); }
        }
        #endregion

        #region グリッド色
        public static readonly DependencyProperty GridColorProperty = DependencyProperty.Register("GridColor", typeof(Brush), typeof(DrawControl1), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(100, 100, 100))));
        public Brush GridColor
        {
            get { return (Brush)GetValue(GridColorProperty); }
            set { SetValue(GridColorProperty, value); }
        }
        #endregion

        #region コントロール拡大率/コントロール中心位置 変更イベント
        /// <summary>
        /// Registered only to stamp the relayed arguments. Handlers are kept in _evViewParamChanged
        /// and called directly by CadControl_ViewParamChanged, so they do not bubble, and a handler
        /// attached with AddHandler is never called by this class.
        /// </summary>
        public static readonly RoutedEvent ViewParamChangeEvent = EventManager.RegisterRoutedEvent(
                                        "ViewParamChanged", RoutingStrategy.Bubble, typeof(ViewParamChangedEventHndler), typeof(DrawControl1));
        public event ViewParamChangedEventHndler ViewParamChanged
        {
            // Insert at index 0 puts the newest handler first. Remove takes the first match, which
            // for a handler added twice is the more recent copy. Adding the same handler twice
            // makes it run twice.
            add { _evViewParamChanged.Insert(0, value); }
            remove { _evViewParamChanged.Remove(value); }
        }
        List<ViewParamChangedEventHndler> _evViewParamChanged = new List<ViewParamChangedEventHndler>();
        /// <summary>
        /// Builds a new argument with this control's event and the incoming source, centre and
        /// scale, then calls the handlers newest first and stops once one sets Handled. The loop
        /// enumerates the List itself, so a handler that adds or removes a handler for the same
        /// event during the call makes the enumeration throw InvalidOperationException.
        /// </summary>
        private void CadControl_ViewParamChanged(object sender, ViewParamChangedEventArgs e)
        {
            var arg = new ViewParamChangedEventArgs(ViewParamChangeEvent, e.OriginalSource, e.Center, e.Scale);

            foreach (var ev in _evViewParamChanged)
            {
                if (arg.Handled == true) { return; }
                ev(this, arg);
            }
        }
        #endregion

        #region 再描画イベント
        public static readonly RoutedEvent DrawnEvent = EventManager.RegisterRoutedEvent(
                                        "Drawn", RoutingStrategy.Bubble, typeof(DrawnEventHndler), typeof(DrawControl1));
        public event DrawnEventHndler Drawn
        {
            add { _evDrawn.Insert(0, value); }
            remove { _evDrawn.Remove(value); }
        }
        List<DrawnEventHndler> _evDrawn = new List<DrawnEventHndler>();
        /// <summary>
        /// Same newest-first dispatch as the view relay, with a plain RoutedEventArgs that carries
        /// only the original source.
        /// </summary>
        private void CadControl_Drawn(object sender, RoutedEventArgs e)
        {
            var arg = new RoutedEventArgs(DrawnEvent, e.OriginalSource);
            foreach (var ev in _evDrawn)
            {
                if (arg.Handled == true) { return; }
                ev(this, arg);
            }
        }
        #endregion

        #region ErrorView
        public static readonly RoutedEvent ErrorViewEvent = EventManager.RegisterRoutedEvent(
                                        "ErrorView", RoutingStrategy.Bubble, typeof(ObdaTro.ErrorViewEventHndler), typeof(DrawControl1));
        public event ObdaTro.ErrorViewEventHndler ErrorView
        {
            add { _evErrorView.Insert(0, value); }
            remove { _evErrorView.Remove(value); }
        }
        List<ObdaTro.ErrorViewEventHndler> _evErrorView = new List<ObdaTro.ErrorViewEventHndler>();
        /// <summary>
        /// Unlike the other relays, this one passes the incoming ErrorViewEventArgs itself rather
        /// than a copy. If Handled is already set on arrival, no handler runs, and a Handled flag
        /// set by a handler here is visible to the code that raised it.
        /// </summary>
        private void CadControl_ErrorView(object sender, ObdaTro.ErrorViewEventArgs e)
        {
            foreach (var ev in _evErrorView)
            {
                if (e.Handled == true) { return; }
                ev(this, e);
            }
        }
        #endregion

        #region MouseCapture
        /// <summary>
        /// Forwards the capture request, on or off, to CadControl.
        /// </summary>
        public void MouseCapture(bool fTrue)
        {
            CadControl.MouseCapture(fTrue);
        }
        #endregion

        #region マウスイベント
        #region CadMouseButtonDown
        /// <summary>
        /// Each mouse event below follows the same pattern: its own RoutedEvent id, a handler list
        /// with newest-first insertion, and a relay that copies scale, view position, world
        /// position and OrgArg into a new argument. Only the RoutedEvent changes, and Handled stops
        /// the loop.
        /// </summary>
        public static readonly RoutedEvent CadMouseButtonDownEvent = EventManager.RegisterRoutedEvent("CadMouseButtonDown", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl1));
        public event CadMouseButtonEventHndler CadMouseButtonDown
        {
            add { _evCadMouseButtonDown.Insert(0, value); }
            remove { _evCadMouseButtonDown.Remove(value); }
        }
        List<CadMouseButtonEventHndler> _evCadMouseButtonDown = new List<CadMouseButtonEventHndler>();
        /// <summary>
        /// Handles any button. The left- and right-button events are relayed separately with their
        /// own argument objects, so if CadControl raises both for one press, Handled set on one
        /// does not stop the other.
        /// </summary>
        private void CadControl_MouseButtonDown(object sender, CadMouseButtonEventArgs e)
        {
            var arg = new CadMouseButtonEventArgs(CadMouseButtonDownEvent, e.OriginalSource, e.ScaleDotPerMilli, e.ViewPosition, e.WorldPosition, e.OrgArg);

            foreach (var ev in _evCadMouseButtonDown)
            {
                if (arg.Handled == true) { return; }
                ev(this, arg);
            }
        }
        #endregion

        #region CadMouseButtonUp
        public static readonly RoutedEvent CadMouseButtonUpEvent = EventManager.RegisterRoutedEvent("CadMouseButtonUp", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl1));
        public event CadMouseButtonEventHndler CadMouseButtonUp
        {
            add { _evCadMouseButtonUp.Insert(0, value); }
            remove { _evCadMouseButtonUp.Remove(value); }
        }
        List<CadMouseButtonEventHndler> _evCadMouseButtonUp = new List<CadMouseButtonEventHndler>();
        private void CadControl_MouseButtonUp(object sender, CadMouseButtonEventArgs e)
        {
            var arg = new CadMouseButtonEventArgs(CadMouseButtonUpEvent, e.OriginalSource, e.ScaleDotPerMilli, e.ViewPosition, e.WorldPosition, e.OrgArg);

            foreach (var ev in _evCadMouseButtonUp)
            {
                if (arg.Handled == true) { return; }
                ev(this, arg);
            }
        }
        #endregion

        #region CadMouseMove
        public static readonly RoutedEvent CadMouseMoveEvent = EventManager.RegisterRoutedEvent("CadMouseMove", RoutingStrategy.Bubble, typeof(CadMouseEventHndler), typeof(DrawControl1));
        public event CadMouseEventHndler CadMouseMove
        {
            add { _evCadMouseMove.Insert(0, value); }
            remove { _evCadMouseMove.Remove(value); }
        }
        List<CadMouseEventHndler> _evCadMouseMove = new List<CadMouseEventHndler>();
        /// <summary>
        /// Moves are relayed unchanged. No code in this class updates CrossCursorPosX,
        /// CrossCursorPosY or the rubber-band points from the move.
        /// </summary>
        private void CadControl_CadMouseMove(object sender, CadMouseEventArgs e)
        {
            var arg = new CadMouseEventArgs(CadMouseMoveEvent, e.OriginalSource, e.ScaleDotPerMilli, e.ViewPosition, e.WorldPosition, e.OrgArg);
            foreach (var ev in _evCadMouseMove)
            {
                if (arg.Handled == true) { return; }
                ev(this, arg);
            }
        }
        #endregion

        #region CadMouseEnter
        public static readonly RoutedEvent CadMouseEnterEvent = EventManager.RegisterRoutedEvent("CadMouseEnter", RoutingStrategy.Bubble, typeof(CadMouseEventHndler), typeof(DrawControl1));
        public event CadMouseEventHndler CadMouseEnter
        {
            add { _evCadMouseEnter.Insert(0, value); }
            remove { _evCadMouseEnter.Remove(value); }
        }
        List<CadMouseEventHndler> _evCadMouseEnter = new List<CadMouseEventHndler>();
        private void CadControl_CadMouseEnter(object sender, CadMouseEventArgs e)
        {
            var arg = new CadMouseEventArgs(CadMouseEnterEvent, e.OriginalSource, e.ScaleDotPerMilli, e.ViewPosition, e.WorldPosition, e.OrgArg);

            foreach (var ev in _evCadMouseEnter)
            {
                if (arg.Handled == true) { return; }
                ev(this, arg);
            }
        }
        #endregion
        #region CadMouseLeave
        public static readonly RoutedEvent CadMouseLeaveEvent = EventManager.RegisterRoutedEvent("CadMouseLeave", RoutingStrategy.Bubble, typeof(CadMouseEventHndler), typeof(DrawControl1));
        public event CadMouseEventHndler CadMouseLeave
        {
            add { _evCadMouseLeave.Insert(0, value); }
            remove { _evCadMouseLeave.Remove(value); }
        }
        List<CadMouseEventHndler> _evCadMouseLeave = new List<CadMouseEventHndler>();
        private void CadControl_CadMouseLeave(object sender, CadMouseEventArgs e)
        {
            var arg = new CadMouseEventArgs(CadMouseLeaveEvent, e.OriginalSource, e.ScaleDotPerMilli, e.ViewPosition, e.WorldPosition, e.OrgArg);

            foreach (var ev in _evCadMouseLeave)
            {
                if (arg.Handled == true) { return; }
                ev(this, arg);
            }
        }
        #endregion
        #region CadMouseWheel
        public static readonly RoutedEvent CadMouseWheelEvent = EventManager.RegisterRoutedEvent("CadMouseWheel", RoutingStrategy.Bubble, typeof(CadMouseWheelEventHndler), typeof(DrawControl1));
        public event CadMouseWheelEventHndler CadMouseWheel
        {
            add { _evCadMouseWheel.Insert(0, value); }
            remove { _evCadMouseWheel.Remove(value); }
        }
        List<CadMouseWheelEventHndler> _evCadMouseWheel = new List<CadMouseWheelEventHndler>();
        private void CadControl_CadMouseWheel(object sender, CadMouseWheelEventArgs e)
        {
            // Built from the same six values as the other mouse events, with only the RoutedEvent
            // replaced.
            var arg = new CadMouseWheelEventArgs(CadMouseWheelEvent, e.OriginalSource, e.ScaleDotPerMilli, e.ViewPosition, e.WorldPosition, e.OrgArg);
            foreach (var ev in _evCadMouseWheel)
            {
                if (arg.Handled == true) { return; }
                ev(this, arg);
            }
        }
        #endregion

        #region CadMouseLeftButtonDown
        public static readonly RoutedEvent CadMouseLeftButtonDownEvent = EventManager.RegisterRoutedEvent("CadMouseLeftButtonDown", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl1));
        public event CadMouseButtonEventHndler CadMouseLeftButtonDown
        {
            add { _evCadMouseLeftButtonDown.Insert(0, value); }
            remove { _evCadMouseLeftButtonDown.Remove(value); }
        }
        List<CadMouseButtonEventHndler> _evCadMouseLeftButtonDown = new List<CadMouseButtonEventHndler>();
        private void CadControl_CadMouseLeftButtonDown(object sender, CadMouseButtonEventArgs e)
        {
            var arg = new CadMouseButtonEventArgs(CadMouseLeftButtonDownEvent, e.OriginalSource, e.ScaleDotPerMilli, e.ViewPosition, e.WorldPosition, e.OrgArg);

            foreach (var ev in _evCadMouseLeftButtonDown)
            {
                if (arg.Handled == true) { return; }
                ev(this, arg);
            }
        }
        #endregion
        #region CadMouseLeftButtonUp
        public static readonly RoutedEvent CadMouseLeftButtonUpEvent = EventManager.RegisterRoutedEvent("CadMouseLeftButtonUp", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl1));
        public event CadMouseButtonEventHndler CadMouseLeftButtonUp
        {
            add { _evCadMouseLeftButtonUp.Insert(0, value); }
            remove { _evCadMouseLeftButtonUp.Remove(value); }
        }
        List<CadMouseButtonEventHndler> _evCadMouseLeftButtonUp = new List<CadMouseButtonEventHndler>();
        private void CadControl_CadMouseLeftButtonUp(object sender, CadMouseButtonEventArgs e)
        {
            var arg = new CadMouseButtonEventArgs(CadMouseLeftButtonUpEvent, e.OriginalSource, e.ScaleDotPerMilli, e.ViewPosition, e.WorldPosition, e.OrgArg);
            foreach (var ev in _evCadMouseLeftButtonUp)
            {
                if (arg.Handled == true) { return; }
                ev(this, arg);
            }
        }
        #endregion
        #region CadMouseRightButtonDown
        public static readonly RoutedEvent CadMouseRightButtonDownEvent = EventManager.RegisterRoutedEvent("CadMouseRightButtonDown", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl1));
        public event CadMouseButtonEventHndler CadMouseRightButtonDown
        {
            add { _evCadMouseRightButtonDown.Insert(0, value); }
            remove { _evCadMouseRightButtonDown.Remove(value); }
        }
        List<CadMouseButtonEventHndler> _evCadMouseRightButtonDown = new List<CadMouseButtonEventHndler>();
        private void CadControl_CadMouseRightButtonDown(object sender, CadMouseButtonEventArgs e)
        {
            var arg = new CadMouseButtonEventArgs(CadMouseRightButtonDownEvent, e.OriginalSource, e.ScaleDotPerMilli, e.ViewPosition, e.WorldPosition, e.OrgArg);

            foreach (var ev in _evCadMouseRightButtonDown)
            {
                if (arg.Handled == true) { return; }
                ev(this, arg);
            }
        }
        #endregion
        #region CadMouseRightButtonUp
        public static readonly RoutedEvent CadMouseRightButtonUpEvent = EventManager.RegisterRoutedEvent("CadMouseRightButtonUp", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl1));
        public event CadMouseButtonEventHndler CadMouseRightButtonUp
        {
            add { _evCadMouseRightButtonUp.Insert(0, value); }
            remove { _evCadMouseRightButtonUp.Remove(value); }
        }
        List<CadMouseButtonEventHndler> _evCadMouseRightButtonUp = new List<CadMouseButtonEventHndler>();
        private void CadControl_CadMouseRightButtonUp(object sender, CadMouseButtonEventArgs e)
        {
            var arg = new CadMouseButtonEventArgs(CadMouseRightButtonUpEvent, e.OriginalSource, e.ScaleDotPerMilli, e.ViewPosition, e.WorldPosition, e.OrgArg);

            foreach (var ev in _evCadMouseRightButtonUp)
            {
                if (arg.Handled == true) { return; }
                ev(this, arg);
            }
        }
        #endregion
        #region CadMouseDoubleClick
        public static readonly RoutedEvent CadMouseDoubleClickEvent = EventManager.RegisterRoutedEvent("CadMouseDoubleClick", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl1));
        public event CadMouseButtonEventHndler CadMouseDoubleClick
        {
            add { _evCadMouseDoubleClick.Insert(0, value); }
            remove { _evCadMouseDoubleClick.Remove(value); }
        }
        List<CadMouseButtonEventHndler> _evCadMouseDoubleClick = new List<CadMouseButtonEventHndler>();
        private void CadControl_CadMouseDoubleClick(object sender, CadMouseButtonEventArgs e)
        {
            // Double clicks reuse CadMouseButtonEventArgs and the same newest-first dispatch, with
            // a handler list separate from the button-down relays.
            var arg = new CadMouseButtonEventArgs(CadMouseDoubleClickEvent, e.OriginalSource, e.ScaleDotPerMilli, e.ViewPosition, e.WorldPosition, e.OrgArg);

            foreach (var ev in _evCadMouseDoubleClick)
            {
                if (arg.Handled == true) { return; }
                ev(this, arg);
            }
        }
        #endregion
        #endregion

        #region 座標変換
        /// <summary>
        /// Conversions forward to CadControl, so their results follow the Center and
        /// ScaleDotPerMilli values that CadControl currently holds through the constructor
        /// bindings. The tuple overloads unpack p and call the two-argument form.
        /// </summary>
        public float WorldToViewX(float x_) { return CadControl.WorldToViewX(x_); }
        public float WorldToViewY(float y_) { return CadControl.WorldToViewY(y_); }
        public (float x, float y) WorldToView(float x_, float y_) { return CadControl.WorldToView(x_, y_); }
        public (float x, float y) WorldToView((float x, float y) p) { return CadControl.WorldToView(p.x, p.y); }

        /// <summary>
        /// Size conversions take a single length instead of an x, y pair, in float and double
        /// overloads.
        /// </summary>
        public float SizeWorldToView(float a) { return CadControl.SizeWorldToView(a); }
        public double SizeWorldToView(double a) { return CadControl.SizeWorldToView(a); }
        public float ViewToWorldX(float x_) { return CadControl.ViewToWorldX(x_); }
        public float ViewToWorldY(float y_) { return CadControl.ViewToWorldY(y_); }
        public (float x, float y) ViewToWorld(float x_, float y_) { return CadControl.ViewToWorld(x_, y_); }
        public (float x, float y) ViewToWorld((float x, float y) p) { return CadControl.ViewToWorld(p.x, p.y); }

        public float SizeViewToWorld(float a) { return CadControl.SizeViewToWorld(a); }
        public double SizeViewToWorld(double a) { return CadControl.SizeViewToWorld(a); }
        #endregion

        #region プロパティ変更通通知 コールバック
        /// <summary>
        /// Repeats a dependency property change through INotifyPropertyChanged under the registered
        /// name. Listeners that key on names therefore depend on each registered name matching its
        /// CLR property.
        /// </summary>
        private static void OnPropertyChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is DrawControl1 ctrl)
            {
                ctrl.OnPropertyChanged(e.Property.Name);
            }
        }
        #endregion

        #region プロパティ変更通知
        /// <summary>
        /// Stores the value and raises PropertyChanged only when EqualityComparer&lt;T&gt;.Default
        /// reports a difference, and returns whether it did. CallerMemberName fills in the name
        /// when it is called from a property setter.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call makes this a no-op when nothing is subscribed. Handlers
            // run synchronously, inside the callback that triggered the change.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    } // クラス
} // 名前空間
