/*
 * Hosts a Direct2D drawing surface inside a WPF control, keeps the world-to-view mapping (a world
 * center and a scale in dots per world unit), and turns property changes and mouse input into
 * redraws and routed events. Most dependency properties copy their new value into a private field
 * that the render path reads, then request a draw. Draw requests go through a nesting suspend
 * counter, an optional delay timer and a readiness check before the image wrapper is asked to
 * render. The wrapper calls back into cbD2DRender, which rebuilds cached brushes and draws the
 * grid, two single-color background passes and the normal passes. Mouse handlers convert the
 * pointer to world coordinates and re-raise it as Cad* routed events.
 */
using ObdaTro;
using SharpDX.Mathematics.Interop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

using Point = System.Windows.Point;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using PixelFormat = SharpDX.Direct2D1.PixelFormat;

using D2D = SharpDX.Direct2D1;

#pragma warning disable
namespace CadDrawControl
{
    /// <summary>
    /// DrawControl0.xaml の相互作用ロジック
    /// </summary>
    public partial class DrawControl0 : UserControl, System.ComponentModel.INotifyPropertyChanged
    {

        // プロパティが変更されたときに発生するイベント
        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters of
        /// visibleErrorPanel and deviceErrorMessage notify bindings without passing a string.
        /// </summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The common interface through which rendering and resizing are requested. It is null
        /// until the Loaded timer tick creates a wrapper, and the draw and resize methods return
        /// early while it is null.
        /// </summary>
        private ObdaTro.IUCD3DImage? D3D11Img;
        /// <summary>
        /// With Type1 the wrapper's own d3D11Image becomes the image Source when it is created;
        /// with Type2 the source arrives only through cbD2DRendered.
        /// </summary>
        private ObdaTro.UCD3DImage2D_Type1? D3D11Img1;
        private ObdaTro.UCD3DImage2D_Type2? D3D11Img2;

        /// <summary>
        /// Created once in the constructor and handed to whichever wrapper is built on load.
        /// </summary>
        private ObdaTro.ICallbackParam2D paramDX;
        /// <summary>
        /// Read only when a control's Loaded timer fires: 0 and 1 select the Type1 wrapper and 2
        /// the Type2 wrapper. Changing it later does not affect controls that already built their
        /// wrapper.
        /// </summary>
        public static int DirectXMode { get; set; } = 2;

        /// <summary>
        /// Exists only while cbD2DRender runs OnRenderD2D and is disposed and nulled afterwards;
        /// the size-change handler calls Cancel on it when it is set.
        /// </summary>
        volatile CancellationTokenSource? _cancellationTokenSource;
        bool visibleErrorPanel_ = false;
        bool IsReady_ = false;
        /// <summary>
        /// Mirror of the DelayMilliSec dependency property, kept in step by OnDelayCallBack.
        /// </summary>
        int DelayMilliSec_ = 0;
        /// <summary>
        /// Debounce timer for deferred draws: each DoDraw restarts it, so several requests within
        /// DelayMilliSec_ end in a single render.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _timer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// One-shot retry timer with a one-second interval, started when a draw is requested before
        /// the device is ready.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timerDelayDraw = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Pending-draw flag. Only the parameterless DoDraw sets it and DoDrawImidiate renders only
        /// while it is set, clearing it; calls to DoDraw(bool) with no pending request do not
        /// render.
        /// </summary>
        bool isDrawReq = false;
        /// <summary>
        /// Makes the next render call ReAttachScale on the root segment; set on load, on scale
        /// change and on resize.
        /// </summary>
        bool fInvalidScale = false;
        string? deviceErrorMessage_ = "";
        /// <summary>
        /// Starts true while the IsSuspend property starts false, so deferred draws are held until
        /// a Suspend/Resume pair flips the property; Center changes and DoFit both do this.
        /// </summary>
        bool IsSuspend_ = true;
        /// <summary>
        /// Nesting depth of Suspend calls; drawing resumes only when it returns to zero.
        /// </summary>
        int iCntSuspend = 0;
        /// <summary>
        /// Masks for the two background passes; a value of zero skips that pass.
        /// </summary>
        public UInt64 uiDisplayMaskBackDraw1 = 0x0;
        public UInt64 uiDisplayMaskBackDraw2 = 0x0;
        /// <summary>
        /// Direct2D copies of the brush properties, with components in 0..1 and alpha always 1.
        /// </summary>
        RawColor4 clrBackground = new RawColor4(1, 1, 1, 1);
        RawColor4 clrBackDraw1 = new RawColor4(128 / 255f, 128 / 255f, 128 / 255f, 1);
        RawColor4 clrBackDraw2 = new RawColor4(128 / 255f, 128 / 255f, 128 / 255f, 1);
        /// <summary>
        /// Default covers only the low 32 bits; the top four status bits are stripped before
        /// drawing.
        /// </summary>
        public UInt64 uiDispMask = 0xFFFFFFFF;
        public UInt64 uiDispTextMask = 0xFFFFFFFFFFFFFFFF;
        /// <summary>
        /// Both this and isValidScale must be true before OnRenderD2D draws anything, and they turn
        /// true only when Center or ScaleDotPerMilli change through their properties.
        /// </summary>
        bool isValidCenter = false;
        /// <summary>
        /// World coordinates shown at the middle of the host area.
        /// </summary>
        ValueTuple<float, float> Center_ = new ValueTuple<float, float>(0, 0);
        /// <summary>
        /// Cached world corners of the visible area, invalidated by center, scale and size changes
        /// and recomputed on the next read.
        /// </summary>
        ValueTuple<float, float> ViewPortWorldMin_ = new ValueTuple<float, float>(0, 0);
        ValueTuple<float, float> ViewPortWorldMax_ = new ValueTuple<float, float>(0, 0);
        bool validViewPortWorld_ = false;

        /// <summary>
        /// Pixels per world unit actually used for drawing. It stays at 1 until the
        /// ScaleDotPerMilli property changes, even though that property's default is 100000.
        /// </summary>
        float ScaleDotPerMilli__ = 1;
        bool isValidScale = false;
        /// <summary>
        /// Kept equal to 1 divided by the scale by the ScaleDotPerMilli_ setter, so conversions to
        /// world units multiply instead of divide.
        /// </summary>
        protected internal float ScaleDotPerMilliReciprocal_ = 1;
        /// <summary>
        /// Brushes keyed by ARGB value and fonts keyed by UInt32; both are emptied when the device
        /// is destroyed or a new surface is created, and the font map also on scale change.
        /// </summary>
        public Dictionary<UInt32, SharpDX.Direct2D1.SolidColorBrush> mapBrush = new Dictionary<UInt32, SharpDX.Direct2D1.SolidColorBrush>();
        public Dictionary<UInt32, SharpDX.DirectWrite.TextFormat> mapFont = new Dictionary<UInt32, SharpDX.DirectWrite.TextFormat>();
        /// <summary>
        /// The top four bits of a 64-bit mask carry selection status. _NOT equals
        /// 0x0FFF_FFFF_FFFF_FFFF, the same value OnRenderD2D uses to strip those bits from display
        /// masks.
        /// </summary>
        public enum BitMaskStatus : UInt64
        {
            NORMAL = 0x1000_0000_0000_0000,
            SELECTED = 0x2000_0000_0000_0000,
            SELECTING = 0x4000_0000_0000_0000,
            _ALL = 0x7000_0000_0000_0000,
            _MASK = 0xF000_0000_0000_0000,
            _NOT = ~_MASK,
        }
        /// <summary>
        /// Typed copy of the RootSegment property, kept by RootSegmentCallBack; every render, hit
        /// test and search goes through it.
        /// </summary>
        public DrawItemSegment rootSegment;
        /// <summary>
        /// Set by SetAreadGrid and drawn beneath everything else while IsVisibleGrid_ is true.
        /// </summary>
        private DrawItemAreadGrid? grid = null;
        /// <summary>
        /// Filled only for the duration of DoDrawImidite's RequestRender call and cleared right
        /// after it returns. While it holds items, cbD2DRender skips clearing and OnRenderD2D draws
        /// only these segments.
        /// </summary>
        List<IDrawItemSegment> ImidiateSegment = new List<IDrawItemSegment>();
        bool IsVisibleGrid_ = true;
        EGridDisplayMode GridDisplayMode_ = EGridDisplayMode.POINT;
        protected internal RawColor4 colorGrid = new RawColor4(0.4f, 0.4f, 0.4f, 1.0f);
        /// <summary>
        /// Brushes for selected and selecting items, looked up in mapBrush by the matching ARGB
        /// value at the start of each render.
        /// </summary>
        SharpDX.Direct2D1.SolidColorBrush brushSelected;
        SharpDX.Direct2D1.SolidColorBrush brushSelecting;
        UInt32 rgbSelected = (UInt32)0xFFFF0000;
        UInt32 rgbSelecting = (UInt32)0xFFFF8080;
        /// <summary>
        /// Builds the timers and render parameters, loads the XAML and gives the control its own
        /// root segment. Assigning RootSegment here matters because the registered default is one
        /// segment created with no owner; the callback sets rootSegment and its Owner. Any
        /// exception is shown through the error panel instead of escaping the constructor.
        /// </summary>
        public DrawControl0()
        {
            timerDelayDraw.Tick += timerDelayDraw_Tick;
            timerDelayDraw.Interval = new TimeSpan(0, 0, 1);

            paramDX = ObdaTro.CallbackParam2D.Create();
            try
            {
                InitializeComponent();
                D3D11Image.Loaded += ImageHost_Loaded;
                D3D11ImgHost.Unloaded += (a, x) =>
                {
                };
                // Resizing is handled by ImageHost_SizeChangedEventHandler, which also re-centers
                // the view.
                D3D11ImgHost.SizeChanged += new SizeChangedEventHandler(ImageHost_SizeChangedEventHandler);
                _timer.Tick += new EventHandler(_timer_Tick);
                RootSegment = new DrawItemSegment(this, null, 0, "rootSegment", false);
            }
            catch (Exception ex)
            {
                cbD2DDeviceError(this, ex, "DrawControl0_Construct");
            }
        }

        /// <summary>
        /// Device creation waits for a 50 ms one-shot timer, because the wrapper needs the window
        /// handle from PresentationSource. The timer stops on its first tick, so each Loaded event
        /// builds one wrapper; if no HwndSource exists at that moment nothing is created and there
        /// is no retry.
        /// </summary>
        private void ImageHost_Loaded(object sender, RoutedEventArgs e)
        {

            var t = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(0.05) };
            t.Tick += (a, b) =>
            {
                DispatcherTimer self = ((DispatcherTimer)a);
                self.Stop();
                // Forces the first render to reattach the scale to the segments.
                fInvalidScale = true;
                var source = (HwndSource?)PresentationSource.FromVisual(this.D3D11Image);
                if (source != null)
                {
                    switch (DrawControl0.DirectXMode)
                    {
                        case 0:
                        case 1:
                            D3D11Img1 = new UCD3DImage2D_Type1(paramDX, source.Handle,
                                  new CBD2DDeviceCreate(cbD2DDeviceCreate), new CBD2DDeviceDestroy(cbD2DDeviceDestroy),
                                  new CBDeviceError(cbD2DDeviceError), new CBD2DRender(cbD2DRender), new CBD2DRendered(cbD2DRendered));
                            D3D11Image.Source = D3D11Img1.d3D11Image;
                            D3D11Img = D3D11Img1;
                            break;
                        case 2:
                            D3D11Img2 = new UCD3DImage2D_Type2(paramDX, source.Handle,
                                   new CBD2DDeviceCreate(cbD2DDeviceCreate), new CBD2DDeviceDestroy(cbD2DDeviceDestroy),
                                   new CBDeviceError(cbD2DDeviceError), new CBD2DRender(cbD2DRender), new CBD2DRendered(cbD2DRendered));
                            D3D11Img = D3D11Img2;
                            break;
                    }

                    // Sizes the surface to the host before the first render; the device-create
                    // callback then sets IsReady.
                    D3D11Img.SetPixelSize((int)D3D11ImgHost.ActualWidth, (int)D3D11ImgHost.ActualHeight);
                    D3D11Img.RequestRender();
                }
            };
            t.Start();
        }
        /// <summary>
        /// Kept as a handler so RootSegmentCallBack can subscribe and later unsubscribe it.
        /// </summary>
        private void RootSegment_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }
        public bool visibleErrorPanel
        {
            get { return visibleErrorPanel_; }
            // Raises PropertyChanged on every set, even when the value does not change.
            set
            {
                {
                    visibleErrorPanel_ = value;
                    OnPropertyChanged();
                }
            }
        }
        public string deviceErrorMessage
        {
            get { return deviceErrorMessage_; }
            set
            {
                {
                    deviceErrorMessage_ = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Ready is raised whenever IsReady is set to true, which happens in cbD2DDeviceCreate.
        /// </summary>
        public static readonly RoutedEvent ReadyEvent =
            EventManager.RegisterRoutedEvent("Ready", RoutingStrategy.Bubble, typeof(ReadyEventHndler), typeof(DrawControl0));
        public event ReadyEventHndler Ready
        {
            add { this.AddHandler(ReadyEvent, value); }
            remove { this.RemoveHandler(ReadyEvent, value); }
        }
        private void RaiseReady()
        {
            this.RaiseEvent(new RoutedEventArgs(ReadyEvent, null));
        }
        public static readonly RoutedEvent ErrorViewEvent =
            EventManager.RegisterRoutedEvent("ErrorView", RoutingStrategy.Bubble, typeof(ObdaTro.ErrorViewEventHndler), typeof(DrawControl0));
        public event ObdaTro.ErrorViewEventHndler ErrorView
        {
            add { this.AddHandler(ErrorViewEvent, value); }
            remove { this.RemoveHandler(ErrorViewEvent, value); }
        }
        /// <summary>
        /// Reports through the shared helper and fills the error text as "stage:descriptor" for
        /// SharpDX exceptions, or "stage:" for any other exception, then shows the panel.
        /// </summary>
        private void RaiseViewErrorView(String strStage, Exception ex)
        {
            ObdaTro.Common.RaiseViewErrorView(true, strStage, this, ErrorViewEvent, ex);
            deviceErrorMessage = strStage + ":" + (ex is SharpDX.SharpDXException ? ((SharpDX.SharpDXException)ex).Descriptor.ToString() : "");
            visibleErrorPanel = true;
        }
        /// <summary>
        /// Does nothing for success codes; for a failure code, CheckError throws a
        /// SharpDXException, which is caught and reported through the exception overload.
        /// </summary>
        private void RaiseViewErrorView(String strStage, SharpDX.Result result)
        {
            if (result.Success)
                return;
            try
            {
                result.CheckError();
            }
            catch (SharpDX.SharpDXException ex)
            {
                RaiseViewErrorView(strStage, ex);
            }
        }
        private void RaiseViewErrorView(String strStage)
        {
        }
        /// <summary>
        /// Static, so a value set here applies to every control; it is also forwarded to
        /// ObdaTro.Common.SetDeviceLevel.
        /// </summary>
        private static int DeviceLevel_ = 1;
        public static int DeviceLevel
        {
            get { return DeviceLevel_; }
            set
            {
                {
                    DeviceLevel_ = value;
                    ObdaTro.Common.SetDeviceLevel(value);
                }
            }
        }
        public static readonly RoutedEvent ViewParamChangeEvent =
            EventManager.RegisterRoutedEvent("ViewParamChanged", RoutingStrategy.Bubble, typeof(ViewParamChangedEventHndler), typeof(DrawControl0));
        public event ViewParamChangedEventHndler ViewParamChanged
        {
            add { this.AddHandler(ViewParamChangeEvent, value); }
            remove { this.RemoveHandler(ViewParamChangeEvent, value); }
        }
        /// <summary>
        /// Passes only what changed and null for the rest: a center change sends (Center_, null), a
        /// scale change sends (null, ScaleDotPerMilli_).
        /// </summary>
        private void RaiseViewParamChanged(bool fChangeCenter, bool fChangeScale)
        {
            ValueTuple<float, float>? ct = null;
            if (fChangeCenter) ct = Center_;
            float? sc = null;
            if (fChangeScale) sc = ScaleDotPerMilli_;

            this.RaiseEvent(new ViewParamChangedEventArgs(ViewParamChangeEvent, null, ct, sc));
        }
        /// <summary>
        /// Raised by DoDrawImidiate after it requests a full render; DoDrawImidite does not raise
        /// it.
        /// </summary>
        public static readonly RoutedEvent DrawnEvent =
           EventManager.RegisterRoutedEvent("Drawn", RoutingStrategy.Bubble, typeof(DrawnEventHndler), typeof(DrawControl0));
        public event DrawnEventHndler Drawn
        {
            add { this.AddHandler(DrawnEvent, value); }
            remove { this.RemoveHandler(DrawnEvent, value); }
        }
        private void RaiseDrawn()
        {
            this.RaiseEvent(new RoutedEventArgs(DrawnEvent, null));
        }
        public delegate void ReadyEventHndler(object sender, RoutedEventArgs e);
        public static readonly DependencyProperty IsReadyProperty = DependencyProperty.Register("IsReady", typeof(bool), typeof(DrawControl0), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// The setter calls RaiseReady each time it is set to true, even when the value was already
        /// true.
        /// </summary>
        public bool IsReady { get { return (bool)GetValue(IsReadyProperty); } private set { SetValue(IsReadyProperty, value); if (value) RaiseReady(); } }
        public bool IsValidViewParam { get { return isValidCenter && isValidScale; } }
        /// <summary>
        /// The validator rejects negative delays; zero means deferred draws render at once.
        /// </summary>
        public static readonly DependencyProperty DelayMilliSecProperty = DependencyProperty.Register("DelayMilliSec", typeof(int), typeof(DrawControl0), new FrameworkPropertyMetadata(0, new PropertyChangedCallback(OnDelayCallBack)), new ValidateValueCallback(IsValidDelay));
        public int DelayMilliSec { get { return (int)GetValue(DelayMilliSecProperty); } set { SetValue(DelayMilliSecProperty, value); } }
        private static void OnDelayCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DrawControl0? self = sender as DrawControl0;
            if (self is not null)
            {
                self.DelayMilliSec_ = (int)e.NewValue;
            }
        }
        private static bool IsValidDelay(Object value) { return (int)value >= 0; }
        /// <summary>
        /// Private: Suspend and Resume are the only writers, and the callback mirrors it into
        /// IsSuspend_.
        /// </summary>
        public static readonly DependencyProperty IsSuspendProperty = DependencyProperty.Register("IsSuspend", typeof(bool), typeof(DrawControl0), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsSusupendCallBack)));
        private bool IsSuspend { get { return (bool)GetValue(IsSuspendProperty); } set { SetValue(IsSuspendProperty, value); } }
        /// <summary>
        /// Dispatcher.Invoke with this no-op at Render priority returns only after queued work at
        /// that priority or higher has run, so the new frame is put on screen before the caller
        /// continues.
        /// </summary>
        private static Action EmptyDelegate = delegate () { };
        /// <summary>
        /// On resume it calls DoDraw(true), which renders only if a draw was requested while
        /// suspended.
        /// </summary>
        private static void OnIsSusupendCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DrawControl0? self = sender as DrawControl0;
            if (self is not null)
            {
                self.IsSuspend_ = (bool)e.NewValue;
                if (!self.IsSuspend_)
                    self.DoDraw(true);
            }
        }
        /// <summary>
        /// Nestable: only the first call sets IsSuspend. Example: Suspend, Suspend gives 2; Resume
        /// gives 1 and stays suspended; a second Resume gives 0 and draws. Extra Resume calls clamp
        /// the count at 0.
        /// </summary>
        public int Suspend()  //        描画を一時停止し、描画を行わない。
        {
            if (iCntSuspend == 0)
                IsSuspend = true;
            iCntSuspend++;
            return iCntSuspend;
        }
        public int Resume()//       Suspendを戻す。
        {
            iCntSuspend--;
            if (iCntSuspend < 1)
            {
                iCntSuspend = 0;
                IsSuspend = false;
            }
            return iCntSuspend;
        }
        /// <summary>
        /// Marks a draw as pending and takes the deferred path, so the delay timer and suspend
        /// state both apply.
        /// </summary>
        public void DoDraw()
        {
            isDrawReq = true;
            DoDraw(false);
        }
        /// <summary>
        /// When not suspended, a deferred request restarts the delay timer if DelayMilliSec_ is
        /// positive, otherwise renders now; an immediate request skips the delay. Either way,
        /// before IsReady the one-second retry timer is started. While suspended, only an immediate
        /// request on a ready control renders, and it also flushes the dispatcher. A deferred
        /// request leaves isDrawReq set for the Resume that ends the suspension.
        /// </summary>
        public void DoDraw(bool fDoImidiate)
        {
            if (!IsSuspend_)
            {
                if (!fDoImidiate)
                {
                    if (DelayMilliSec_ > 0)
                    {
                        _timer.Stop();
                        _timer.Interval = new TimeSpan(0, 0, 0, 0, DelayMilliSec_);
                        _timer.Start();
                    }
                    else
                    {
                        if (IsReady)
                            DoDrawImidiate();
                        else
                            timerDelayDraw.Start();
                    }
                }
                else
                {
                    if (IsReady)
                        DoDrawImidiate();
                    else
                        timerDelayDraw.Start();
                }
            }
            else
            {
                if (fDoImidiate && IsReady)
                {
                    DoDrawImidiate();
                    D3D11Image.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
                }
            }
        }
        /// <summary>
        /// Wraps a single segment in a list for the overload below.
        /// </summary>
        public void DoDrawImidite(IDrawItemSegment seg)
        {
            DoDrawImidite(new List<IDrawItemSegment> { seg });

        }
        /// <summary>
        /// Draws only the given segments over the current image without clearing it. This path
        /// bypasses the suspend state and isDrawReq and does not raise Drawn.
        /// </summary>
        public void DoDrawImidite(IEnumerable<IDrawItemSegment> segs)
        {
            if (D3D11Img is null) return;
            ImidiateSegment.AddRange(segs);
            D3D11Img.RequestRender();
            ImidiateSegment.Clear();
            D3D11Image.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
        /// <summary>
        /// One-shot: it re-enters DoDraw, which starts the timer again while the device is still
        /// not ready, so pending draws are retried every second until IsReady.
        /// </summary>
        private void timerDelayDraw_Tick(object? sender, EventArgs e)
        {
            timerDelayDraw.Stop();
            if (isDrawReq)
                DoDraw();
        }
        /// <summary>
        /// Stops the debounce timer so a queued tick does not render a second time. Renders and
        /// raises Drawn only when a request is pending.
        /// </summary>
        private void DoDrawImidiate()
        {
            if (D3D11Img is null) return;
            _timer.Stop();
            if (isDrawReq)
            {
                isDrawReq = false;
                D3D11Img.RequestRender();
                RaiseDrawn();
            }
        }
        private void _timer_Tick(object? sender, EventArgs e)
        {
            _timer.Stop();
            DoDrawImidiate();
        }
        /// <summary>
        /// Extents of 0.0001 or less on either axis are ignored. Suspending first makes the scale
        /// and center changes end in one render at Resume. Example: extents 0..1000 by 0..500 in an
        /// 800x600 host give min(0.8, 1.2) = 0.8, divided by 1.15 about 0.696, with center (500,
        /// 250).
        /// </summary>
        public void DoFit(float minX, float minY, float maxX, float maxY)
        {
            if (maxX - minX <= 0.0001 || maxY - minY <= 0.0001)
                return;//正常値がとれていない。
            Suspend();
            for (int i = 0; i < 5; i++)
            {
                var s = GetFitScale(minX, minY, maxX, maxY);
                s = s / 1.15f;
                ScaleDotPerMilli = s;
                Center = new ValueTuple<float, float>((minX + maxX) * 0.5f, (minY + maxY) * 0.5f);
            }
            Resume();
        }

        /// <summary>
        /// All three brush properties share OnBackgroundChangedCallBack, which tells them apart by
        /// property name.
        /// </summary>
        public static readonly DependencyProperty CadBackgroundProperty = DependencyProperty.Register("CadBackground", typeof(SolidColorBrush), typeof(DrawControl0), new FrameworkPropertyMetadata(Brushes.White, new PropertyChangedCallback(OnBackgroundChangedCallBack)));
        public static readonly DependencyProperty CadColorBackDraw1Property = DependencyProperty.Register("CadColorBackDraw1", typeof(SolidColorBrush), typeof(DrawControl0), new FrameworkPropertyMetadata(Brushes.Gray, new PropertyChangedCallback(OnBackgroundChangedCallBack)));
        public static readonly DependencyProperty CadColorBackDraw2Property = DependencyProperty.Register("CadColorBackDraw2", typeof(SolidColorBrush), typeof(DrawControl0), new FrameworkPropertyMetadata(Brushes.Gray, new PropertyChangedCallback(OnBackgroundChangedCallBack)));
        public SolidColorBrush CadBackground { get { return (SolidColorBrush)GetValue(CadBackgroundProperty); } set { SetValue(CadBackgroundProperty, value); } }

        /// <summary>
        /// Acts only when both the old and new values are SolidColorBrush and the colors differ, so
        /// a new brush with the same color does nothing. Bytes become 0..1 floats and the brush's
        /// alpha is ignored. Example: (255, 128, 0) becomes (1, 0.502, 0, 1).
        /// </summary>
        private static void OnBackgroundChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DrawControl0? self = sender as DrawControl0;
            if (self is not null)
            {
                SolidColorBrush? newBrush = e.NewValue as SolidColorBrush;
                SolidColorBrush? oldBrush = e.OldValue as SolidColorBrush;
                if (newBrush is not null && oldBrush is not null && !Color.Equals(newBrush.Color, oldBrush.Color))
                {
                    var R = (float)newBrush.Color.R / 255.0f;
                    var G = (float)newBrush.Color.G / 255.0f;
                    var B = (float)newBrush.Color.B / 255.0f;
                    if (e.Property.Name == "CadBackground")
                    {
                        self.clrBackground = new RawColor4(R, G, B, 1);
                    }
                    if (e.Property.Name == "CadColorBackDraw1")
                    {
                        self.clrBackDraw1 = new RawColor4(R, G, B, 1);
                    }
                    if (e.Property.Name == "CadColorBackDraw2")
                    {
                        self.clrBackDraw2 = new RawColor4(R, G, B, 1);
                    }
                    self.DoDraw();
                }
            }
        }
        public SolidColorBrush CadColorBackDraw1 { get => (SolidColorBrush)GetValue(CadColorBackDraw1Property); set => SetValue(CadColorBackDraw1Property, value); }
        public SolidColorBrush CadColorBackDraw2 { get => (SolidColorBrush)GetValue(CadColorBackDraw2Property); set => SetValue(CadColorBackDraw2Property, value); }
        /// <summary>
        /// Defaults match the initial values of the fields the callback mirrors into.
        /// </summary>
        public static readonly DependencyProperty DisplayMaskProperty = DependencyProperty.Register("DisplayMask", typeof(UInt64), typeof(DrawControl0), new FrameworkPropertyMetadata((UInt64)0xFFFF_FFFF, new PropertyChangedCallback(DisplayMaskCallBack)));
        public static readonly DependencyProperty DisplayTextMaskProperty = DependencyProperty.Register("DisplayTextMask", typeof(UInt64), typeof(DrawControl0), new FrameworkPropertyMetadata((UInt64)0xFFFF_FFFF_FFFF_FFFF, new PropertyChangedCallback(DisplayMaskCallBack)));
        public static readonly DependencyProperty DisplayMaskBackDraw1Property = DependencyProperty.Register("DisplayMaskBackDraw1", typeof(UInt64), typeof(DrawControl0), new FrameworkPropertyMetadata((UInt64)0, new PropertyChangedCallback(DisplayMaskCallBack)));
        public static readonly DependencyProperty DisplayMaskBackDraw2Property = DependencyProperty.Register("DisplayMaskBackDraw2", typeof(UInt64), typeof(DrawControl0), new FrameworkPropertyMetadata((UInt64)0, new PropertyChangedCallback(DisplayMaskCallBack)));
        public UInt64 DisplayMask { get { return (UInt64)GetValue(DisplayMaskProperty); } set { SetValue(DisplayMaskProperty, value); } }
        /// <summary>
        /// One callback serves all four mask properties, choosing the field by property name, and
        /// then requests a redraw.
        /// </summary>
        private static void DisplayMaskCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DrawControl0? self = sender as DrawControl0;
            if (self is not null)
            {
                if (e.Property.Name == "DisplayMask")
                {
                    self.uiDispMask = (UInt64)e.NewValue;
                }
                if (e.Property.Name == "DisplayTextMask")
                {
                    self.uiDispTextMask = (UInt64)e.NewValue;
                }
                if (e.Property.Name == "DisplayMaskBackDraw1")
                {
                    self.uiDisplayMaskBackDraw1 = (UInt64)e.NewValue;
                }
                if (e.Property.Name == "DisplayMaskBackDraw2")
                {
                    self.uiDisplayMaskBackDraw2 = (UInt64)e.NewValue;
                }
                self.DoDraw();
            }
        }
        public UInt64 DisplayTextMask { get { return (UInt64)GetValue(DisplayTextMaskProperty); } set { SetValue(DisplayTextMaskProperty, value); } }
        public UInt64 DisplayMaskBackDraw1 { get { return (UInt64)GetValue(DisplayMaskBackDraw1Property); } set { SetValue(DisplayMaskBackDraw1Property, value); } }
        public UInt64 DisplayMaskBackDraw2 { get { return (UInt64)GetValue(DisplayMaskBackDraw2Property); } set { SetValue(DisplayMaskBackDraw2Property, value); } }
        /// <summary>
        /// Binds two-way by default, so a bound source follows center changes made inside the
        /// control, such as DoFit and resizing.
        /// </summary>
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register("Center", typeof(ValueTuple<float, float>), typeof(DrawControl0), new FrameworkPropertyMetadata(new ValueTuple<float, float>(0, 0), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnCenterChangedCallBack)));
        public ValueTuple<float, float> Center { get { return (ValueTuple<float, float>)GetValue(CenterProperty); } set { SetValue(CenterProperty, value); } }
        /// <summary>
        /// Wrapped in Suspend/Resume so the draw request and the change event end in one render
        /// when the count returns to zero. Inside an outer Suspend, such as DoFit, the render waits
        /// for the outer Resume. The viewport cache is invalidated as well.
        /// </summary>
        private static void OnCenterChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DrawControl0? self = sender as DrawControl0;
            if (self is not null)
            {
                if (e.Property.Name == "Center")
                {
                    self.Suspend();
                    self.Center_ = (ValueTuple<float, float>)e.NewValue;
                    self.isValidCenter = true;
                    self.DoDraw();
                    self.validViewPortWorld_ = false;
                    self.RaiseViewParamChanged(true, false);

                    self.Resume();
                }
            }
        }
        /// <summary>
        /// Recomputed on read after any center, scale or size change.
        /// </summary>
        public ValueTuple<float, float> ViewPortWorldMin
        {
            get
            {
                if (!validViewPortWorld_)
                    DoValidViewPortWorld();
                return ViewPortWorldMin_;
            }
        }
        public ValueTuple<float, float> ViewPortWorldMax
        {
            get
            {
                if (!validViewPortWorld_)
                    DoValidViewPortWorld();
                return ViewPortWorldMax_;
            }
        }
        /// <summary>
        /// View y grows downward, so the bottom-left pixel (0, h) maps to the world minimum and the
        /// top-right (w, 0) to the maximum. Example: an 800x600 host, center (0, 0) and scale 2
        /// give min (-200, -150) and max (200, 150).
        /// </summary>
        void DoValidViewPortWorld()
        {
            float w = (float)D3D11ImgHost.ActualWidth;
            float h = (float)D3D11ImgHost.ActualHeight;
            ViewPortWorldMin_ = ViewToWorld(0, h);
            ViewPortWorldMax_ = ViewToWorld(w, 0);
            validViewPortWorld_ = true;
        }
        /// <summary>
        /// Width and height of the visible world area; in the example above, 400 by 300.
        /// </summary>
        public ValueTuple<float, float> ViewPortWorldLength
        {
            get
            {
                if (!validViewPortWorld_)
                    DoValidViewPortWorld();
                return new ValueTuple<float, float>(ViewPortWorldMax_.Item1 - ViewPortWorldMin_.Item1, ViewPortWorldMax_.Item2 - ViewPortWorldMin_.Item2);
            }
        }

        /// <summary>
        /// The setter ignores zero and unchanged values and updates the reciprocal together with
        /// the scale.
        /// </summary>
        protected internal float ScaleDotPerMilli_
        {
            get
            {
                return ScaleDotPerMilli__;
            }
            set
            {
                if (ScaleDotPerMilli__ != value)
                {
                    if (value != 0)
                    {
                        ScaleDotPerMilli__ = value;
                        ScaleDotPerMilliReciprocal_ = 1 / ScaleDotPerMilli__;
                    }
                }
            }
        }

        /// <summary>
        /// The validator rejects values of 0.000001 or below, so WPF refuses zero and negative
        /// scales before the callback runs.
        /// </summary>
        public static readonly DependencyProperty ScaleDotPerMilliProperty = DependencyProperty.Register("ScaleDotPerMilli", typeof(float), typeof(DrawControl0), new FrameworkPropertyMetadata((float)100000, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnScaleDotPerMilliChangedCallBack)), new ValidateValueCallback(IsValidScale));
        public float ScaleDotPerMilli { get { return (float)GetValue(ScaleDotPerMilliProperty); } set { SetValue(ScaleDotPerMilliProperty, value); } }
        private static bool IsValidScale(Object value) { return (float)value > 0.000001f; }

        /// <summary>
        /// Applies the new scale, invalidates the viewport cache, marks the scale valid, reports
        /// it, empties the font cache and sets fInvalidScale so the next render reattaches the
        /// scale.
        /// </summary>
        private static void OnScaleDotPerMilliChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DrawControl0? self = sender as DrawControl0;
            if (self is not null)
            {
                if (e.Property.Name == "ScaleDotPerMilli")
                {
                    if (Math.Abs((float)e.NewValue) > 0.000001)
                    {
                        self.ScaleDotPerMilli_ = (float)e.NewValue;
                        self.validViewPortWorld_ = false;
                        self.isValidScale = true;
                        self.RaiseViewParamChanged(false, true);
                        self.mapFont.Clear();

                        self.fInvalidScale = true;
                        self.DoDraw();

                    }
                }
            }
        }
        /// <summary>
        /// Example: host width 800, center x 0, scale 2: world x 100 maps to 100*2 + 400 = 600. The
        /// host width is truncated to an integer first.
        /// </summary>
        public float WorldToViewX(float x_)
        {
            int ww = (int)D3D11ImgHost.ActualWidth;
            return (float)((x_ - Center_.Item1) * ScaleDotPerMilli_ + ww * 0.5f);
        }
        /// <summary>
        /// Flips y because view y grows downward. Example: host height 600, center y 0, scale 2:
        /// world y 100 gives 600 - (200 + 300) = 100.
        /// </summary>
        public float WorldToViewY(float y_)
        {
            int hh = (int)D3D11ImgHost.ActualHeight;
            return (float)(hh - ((y_ - Center_.Item2) * ScaleDotPerMilli_ + hh * 0.5f));
        }
        /// <summary>
        /// Returns (0, 0) before the device is ready; the single-axis methods do not make this
        /// check.
        /// </summary>
        public ValueTuple<float, float> WorldToView(float x_, float y_)
        {
            if (!IsReady)
                return new ValueTuple<float, float>(0, 0);
            var x = WorldToViewX(x_);
            var y = WorldToViewY(y_);

            return new ValueTuple<float, float>(x, y);
        }
        /// <summary>
        /// Converts a length, not a position, so the center offset is not applied.
        /// </summary>
        public float SizeWorldToView(float a)
        {
            a *= ScaleDotPerMilli_;
            return a;
        }
        public double SizeWorldToView(double a)
        {
            a *= ScaleDotPerMilli_;
            return a;
        }

        /// <summary>
        /// Inverse of WorldToViewX; a zero reciprocal falls back to 1. Example: view x 600 at width
        /// 800 and scale 2 gives (600 - 400) * 0.5 + 0 = 100.
        /// </summary>
        public float ViewToWorldX(float x_)
        {
            var w = (int)D3D11ImgHost.ActualWidth;
            var d = x_ - w * 0.5f;
            var reci = ScaleDotPerMilliReciprocal_;
            if (reci == 0) reci = 1;
            var x = d * reci + Center_.Item1;
            return x;
        }
        /// <summary>
        /// Inverse of WorldToViewY. Example: view y 100 at height 600 and scale 2 gives (600 - 100
        /// - 300) * 0.5 = 100.
        /// </summary>
        public float ViewToWorldY(float y_)
        {
            var h = (int)D3D11ImgHost.ActualHeight;
            var d = h - y_ - h * 0.5f;
            var reci = ScaleDotPerMilliReciprocal_;
            if (reci == 0) reci = 1;
            var y = d * reci + Center_.Item2;
            return y;
        }
        public ValueTuple<float, float> ViewToWorld(float x_, float y_) { return new ValueTuple<float, float>(ViewToWorldX(x_), ViewToWorldY(y_)); }

        /// <summary>
        /// Length conversion from pixels to world units, with the same fallback to 1 for a zero
        /// reciprocal.
        /// </summary>
        public float SizeViewToWorld(float a)
        {
            var reci = ScaleDotPerMilliReciprocal_;
            if (reci == 0) reci = 1;
            a *= reci;
            return a;
        }
        public double SizeViewToWorld(double a)
        {
            var reci = ScaleDotPerMilliReciprocal_;
            if (reci == 0) reci = 1;
            a *= reci;
            return a;
        }
        /// <summary>
        /// Returns the smaller of the two axis ratios so both axes fit. Extents below 1 count as 1
        /// and host sizes below 8 count as 8, which keeps the division finite.
        /// </summary>
        public float GetFitScale(float minX, float minY, float maxX, float maxY)
        {
            var w = Math.Abs(maxX - minX);
            if (w < 1) w = 1;
            var h = Math.Abs(maxY - minY);
            if (h < 1) h = 1;
            int ww = (int)D3D11ImgHost.ActualWidth;
            if (ww < 8) ww = 8;
            int hh = (int)D3D11ImgHost.ActualHeight;
            if (hh < 8) hh = 8;
            float scaleW = (ww) / w;
            float scaleH = (hh) / h;
            return scaleW < scaleH ? scaleW : scaleH;
        }

        /// <summary>
        /// Declared as IDrawItemSegment, but the validator accepts only DrawItemSegment. The
        /// default is one segment shared by every control and created with no owner.
        /// </summary>
        public static readonly DependencyProperty RootSegmentProperty = DependencyProperty.Register("RootSegment", typeof(IDrawItemSegment), typeof(DrawControl0), new FrameworkPropertyMetadata(new DrawItemSegment(null, null, 0, "rootSegment", false), new PropertyChangedCallback(RootSegmentCallBack)), new ValidateValueCallback(IsValidRootSegment));
        public IDrawItemSegment RootSegment { get { return (IDrawItemSegment)GetValue(RootSegmentProperty); } set { SetValue(RootSegmentProperty, value); } }
        private static bool IsValidRootSegment(Object value) { return value is DrawItemSegment; }
        /// <summary>
        /// Unsubscribes the old root and clears its Owner before attaching the new one, so an old
        /// root keeps no link to this control. No redraw is requested.
        /// </summary>
        private static void RootSegmentCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DrawControl0? self = sender as DrawControl0;
            if (self is not null && e.NewValue is DrawItemSegment)
            {
                if (self.rootSegment is not null)
                {
                    self.rootSegment.PropertyChanged -= self.RootSegment_PropertyChanged;
                    self.rootSegment.Owner = null;
                }
                self.rootSegment = (e.NewValue as DrawItemSegment)!;
                self.rootSegment.Owner = self;
                self.rootSegment.PropertyChanged += self.RootSegment_PropertyChanged;
            }
        }
        /// <summary>
        /// Drops the leading bool returned by GetDrawnMinMax and passes uiDispMask without
        /// stripping the status bits.
        /// </summary>
        public (float, float, float, float) DrawnMinMax
        {
            get
            {
               (bool,float, float, float, float) dt =rootSegment.GetDrawnMinMax(uiDispMask);
                return (dt.Item2, dt.Item3, dt.Item4, dt.Item5);
            }
        }
        /// <summary>
        /// Each factory passes this control to the new item's constructor.
        /// </summary>
        public IDrawItemSegment CreateSegment() { return new DrawItemSegment(this); }
        public IDrawItemLine CreateLine() { return new DrawItemLine(this); }
        public IDrawItemRect CreateRect() { return new DrawItemRect(this); }
        public IDrawItemCross CreateCross() { return new DrawItemCross(this); }
        public IDrawItemX CreateX() { return new DrawItemX(this); }
        public IDrawItemText CreateText() { return new DrawItemText(this); }
        public IDrawItemCircle CreateCircle() { return new DrawItemCircle(this); }
        public IDrawItemCircleByEccentricity CreateCircleByEccentricity() { return new DrawItemCircleByEccentricity(this); }
        /// <summary>
        /// Replaces any earlier grid and does not request a redraw.
        /// </summary>
        public IDrawObject SetAreadGrid(object? objUser, UInt32 argb, IEnumerable<ValueTuple<float, String>> gridX, IEnumerable<ValueTuple<float, String>> gridY)
        {
            DrawItemAreadGrid ret = new DrawItemAreadGrid(this, objUser, argb, gridX, gridY);
            this.grid = ret;
            return ret;
        }
        public static readonly DependencyProperty GridDisplayModeProperty = DependencyProperty.Register("GridDisplayMode", typeof(EGridDisplayMode), typeof(DrawControl0), new FrameworkPropertyMetadata(EGridDisplayMode.POINT, new PropertyChangedCallback(OnGridDisplayModeCallBack)));
        public EGridDisplayMode GridDisplayMode { get { return (EGridDisplayMode)GetValue(GridDisplayModeProperty); } set { SetValue(GridDisplayModeProperty, value); } }
        /// <summary>
        /// Only stores the mode; the change shows at the next render.
        /// </summary>
        private static void OnGridDisplayModeCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DrawControl0? self = sender as DrawControl0;
            if (self is not null)
            {
                self.GridDisplayMode_ = (EGridDisplayMode)e.NewValue;
            }
        }
        public static readonly DependencyProperty IsVisibleGridProperty = DependencyProperty.Register("IsVisibleGrid", typeof(bool), typeof(DrawControl0), new FrameworkPropertyMetadata(true, new PropertyChangedCallback(OnIsVisibleGridCallBack)));
        public bool IsVisibleGrid { get { return (bool)GetValue(IsVisibleGridProperty); } set { SetValue(IsVisibleGridProperty, value); } }
        /// <summary>
        /// Only stores the flag; the change shows at the next render.
        /// </summary>
        private static void OnIsVisibleGridCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DrawControl0? self = sender as DrawControl0;
            if (self is not null)
            {
                self.IsVisibleGrid_ = (bool)e.NewValue;
            }
        }
        public static readonly DependencyProperty GridColorProperty = DependencyProperty.Register("GridColor", typeof(Brush), typeof(DrawControl0), new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(100, 100, 100)), new PropertyChangedCallback(OnGridColorChangedCallBack)));
        public Brush GridColor { get { return (Brush)GetValue(GridColorProperty); } set { SetValue(GridColorProperty, value); } }
        /// <summary>
        /// Acts only when both old and new values are SolidColorBrush with different colors; alpha
        /// is forced to 1 and a redraw is requested.
        /// </summary>
        private static void OnGridColorChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DrawControl0? self = sender as DrawControl0;
            if (self is not null)
            {
                if (e.Property.Name == "GridColor")
                {
                    SolidColorBrush? newBrush = e.NewValue as SolidColorBrush;
                    SolidColorBrush? oldBrush = e.OldValue as SolidColorBrush;
                    if (newBrush is not null && oldBrush is not null && !Color.Equals(newBrush.Color, oldBrush.Color))
                    {
                        var R = (float)newBrush.Color.R / 255.0f;
                        var G = (float)newBrush.Color.G / 255.0f;
                        var B = (float)newBrush.Color.B / 255.0f;
                        self.colorGrid = new RawColor4(R, G, B, 1);
                        self.DoDraw();
                    }
                }
            }
        }
        public static readonly DependencyProperty ColorSelectedProperty = DependencyProperty.Register("ColorSelected", typeof(SolidColorBrush), typeof(DrawControl0), new FrameworkPropertyMetadata(Brushes.Red, new PropertyChangedCallback(OnColorSelectedChangedCallBack)));
        public SolidColorBrush ColorSelected { get { return (SolidColorBrush)GetValue(ColorSelectedProperty); } set { SetValue(ColorSelectedProperty, value); } }
        /// <summary>
        /// Packs the color as ARGB with alpha forced to 0xFF, e.g. (255, 0, 0) becomes 0xFFFF0000.
        /// No redraw is requested; the next render creates the brush because the new key is missing
        /// from mapBrush.
        /// </summary>
        private static void OnColorSelectedChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DrawControl0? self = sender as DrawControl0;
            if (self is not null)
            {
                if (e.Property.Name == "ColorSelected")
                {
                    SolidColorBrush? newBrush = e.NewValue as SolidColorBrush;
                    SolidColorBrush? oldBrush = e.OldValue as SolidColorBrush;
                    if (newBrush is not null && oldBrush is not null && !Color.Equals(newBrush.Color, oldBrush.Color))
                    {
                        self.rgbSelected = (UInt32)(0xFF00_0000 | (newBrush.Color.R << 16) | (newBrush.Color.G << 8) | (newBrush.Color.B << 0));
                    }
                }
            }
        }
        /// <summary>
        /// The callback runs only on a change, so until then the field's initial 0xFFFF8080 is used
        /// rather than the property's default brush.
        /// </summary>
        public static readonly DependencyProperty ColorSelectingProperty = DependencyProperty.Register("ColorSelecting", typeof(SolidColorBrush), typeof(DrawControl0), new FrameworkPropertyMetadata(Brushes.Pink, new PropertyChangedCallback(OnColorSelectingChangedCallBack)));
        public SolidColorBrush ColorSelecting { get { return (SolidColorBrush)GetValue(ColorSelectingProperty); } set { SetValue(ColorSelectingProperty, value); } }
        private static void OnColorSelectingChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DrawControl0? self = sender as DrawControl0;
            if (self is not null)
            {
                if (e.Property.Name == "ColorSelecting")
                {
                    SolidColorBrush? newBrush = e.NewValue as SolidColorBrush;
                    SolidColorBrush? oldBrush = e.OldValue as SolidColorBrush;
                    if (newBrush is not null && oldBrush is not null && !Color.Equals(newBrush.Color, oldBrush.Color))
                    {
                        self.rgbSelecting = (UInt32)(0xFF00_0000 | (newBrush.Color.R << 16) | (newBrush.Color.G << 8) | (newBrush.Color.B << 0));
                    }
                }
            }
        }
        /// <summary>
        /// A zero uiDrawMask means the current DisplayMask. The pixel tolerance is converted to
        /// world units, e.g. 5 px at scale 2 is 2.5. Hit distances are converted back to pixels and
        /// sorted nearest first; this conversion and sort run when the result is enumerated, using
        /// the scale at that time.
        /// </summary>
        public IEnumerable<(IDrawObject, double)> SelectedByPoint(UInt64 uiSelectMask, UInt64 uiDrawMask, double tolDot, ValueTuple<float, float> ptHit)
        {
            List<(IDrawObject, double)> ret = new List<(IDrawObject, double)>();

           if (uiDrawMask == 0) uiDrawMask = DisplayMask;

            IEnumerable<(DrawItem, double)> itmd0 = rootSegment.SelectedByPoint(uiSelectMask, uiDrawMask, SizeViewToWorld(tolDot), ptHit);
            IEnumerable<(IDrawObject, double)> itmd1 = itmd0.Select((a) => (a.Item1 as IDrawObject, a.Item2)).ToList();
            IEnumerable<(IDrawObject, double)> itm2 = itmd1.Select((a) => (a.Item1, SizeWorldToView(a.Item2)));
            IEnumerable<(IDrawObject, double)> itm = itm2.OrderBy((a) => a.Item2);
            return itm;
        }
        /// <summary>
        /// Normalizes the corners so either diagonal works, e.g. (10, 5) and (2, 8) give min (2, 5)
        /// and max (10, 8). Unlike SelectedByPoint, a zero uiDrawMask is passed through unchanged.
        /// </summary>
        public List<IDrawObject> SelectByBox(UInt64 uiSelectMask, UInt64 uiDrawMask, ValueTuple<float, float> boxP1, ValueTuple<float, float> boxP2)
        {
            ValueTuple<float, float> boxPMin = new ValueTuple<float, float>(boxP1.Item1 < boxP2.Item1 ? boxP1.Item1 : boxP2.Item1, boxP1.Item2 < boxP2.Item2 ? boxP1.Item2 : boxP2.Item2);
            ValueTuple<float, float> boxPMax = new ValueTuple<float, float>(boxP1.Item1 > boxP2.Item1 ? boxP1.Item1 : boxP2.Item1, boxP1.Item2 > boxP2.Item2 ? boxP1.Item2 : boxP2.Item2);
            return rootSegment.SelectedByBox(uiSelectMask, uiDrawMask, boxPMin, boxPMax);
        }
        /// <summary>
        /// Same corner normalization as SelectByBox, passed to the root segment's touch test.
        /// </summary>
        public List<IDrawObject> SelectTouchByBox(UInt64 uiSelectMask, UInt64 uiDrawMask, ValueTuple<float, float> boxP1, ValueTuple<float, float> boxP2)
        {
            ValueTuple<float, float> boxPMin = new ValueTuple<float, float>(boxP1.Item1 < boxP2.Item1 ? boxP1.Item1 : boxP2.Item1, boxP1.Item2 < boxP2.Item2 ? boxP1.Item2 : boxP2.Item2);
            ValueTuple<float, float> boxPMax = new ValueTuple<float, float>(boxP1.Item1 > boxP2.Item1 ? boxP1.Item1 : boxP2.Item1, boxP1.Item2 > boxP2.Item2 ? boxP1.Item2 : boxP2.Item2);
            return rootSegment.SelectTouchByBox(uiSelectMask, uiDrawMask, boxPMin, boxPMax);
        }
        /// <summary>
        /// Keeps matches whose draw mask and select mask each share at least one bit with the given
        /// masks.
        /// </summary>
        public List<IDrawItemSegment> FindByUserObject(UInt64 uiSelectMask, UInt64 uiDrawMask, object? obj)
        {
            return rootSegment.GetItemsByUserObject(obj).Where((a) => ((a.DrawBitMask & uiDrawMask) != 0 && (a.SelectBitMask & uiSelectMask) != 0)).ToList();
        }
        private static void OnPropertyChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Swaps the init panels and sets IsReady, which raises Ready, only when the device exists.
        /// </summary>
        private void cbD2DDeviceCreate(object sender, ObdaTro.ICallbackParam2D param)
        {
            initPanel.Visibility = Visibility.Hidden;
            initPanel2.Visibility = Visibility.Visible;
            IsReady = param.Device is not null;
        }
        /// <summary>
        /// Drops every cached device resource so the next device starts with empty caches.
        /// </summary>
        private void cbD2DDeviceDestroy(object sender, ObdaTro.ICallbackParam2D param)
        {
            rootSegment.ClearRenderResource();
            mapBrush.Clear();
            mapFont.Clear();
        }
        private void ImageHost_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (D3D11Img is null) return;
            // Only resizes the surface; unlike ImageHost_SizeChangedEventHandler it does not move
            // the center or request a draw.
            D3D11Img?.SetPixelSize((int)D3D11ImgHost.ActualWidth, (int)D3D11ImgHost.ActualHeight);
        }
        /// <summary>
        /// Sets the image source to the frame the wrapper produced and flushes the dispatcher so it
        /// is displayed.
        /// </summary>
        private void cbD2DRendered(object sender, ICallbackParam2D param, ImageSource? img)
        {
            D3D11Image.Source = img;
            D3D11Image.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }
        private void cbD2DDeviceError(object sender, Exception ex, string strMsg)
        {
            // Same reporting as RaiseViewErrorView for an exception, used as the wrapper's error
            // callback and by the constructor.
            ObdaTro.Common.RaiseViewErrorView(true, strMsg, this, ErrorViewEvent, ex);
            deviceErrorMessage = strMsg + ":" + (ex is SharpDX.SharpDXException ? ((SharpDX.SharpDXException)ex).Descriptor.ToString() : "");
            visibleErrorPanel = true;
        }

        // Rendering

        private void ImageHost_SizeChangedEventHandler(object sender, SizeChangedEventArgs e)
        {
            // Keeps the bottom-left corner at the same world point while resizing. Example: width
            // 800 to 1000 at scale 2 gives wd = 100 px, 50 world units, so center x grows by 50
            // and the left edge stays at center - 200. Sizes below 8 px are clamped. Setting
            // Center last triggers its callback, which redraws with the new center.
            if (D3D11Img is null) return;

            fInvalidScale = true;
            if (_cancellationTokenSource is not null)
                _cancellationTokenSource.Cancel();
            double wd = (e.NewSize.Width - e.PreviousSize.Width) * 0.5;
            double hg = (e.NewSize.Height - e.PreviousSize.Height) * 0.5;
            var wcX = Center.Item1 + SizeViewToWorld((float)wd);
            var wcY = Center.Item2 + SizeViewToWorld((float)hg);

            int ww = (int)D3D11ImgHost.ActualWidth;
            if (ww < 8) ww = 8;
            int hh = (int)D3D11ImgHost.ActualHeight;
            if (hh < 8) hh = 8;
            D3D11Img.SetPixelSize(ww, hh);
            validViewPortWorld_ = false;
            DoDraw();
            Center = new ValueTuple<float, float>(wcX, wcY);

        }



        /// <summary>
        /// Callback from the wrapper for each frame. On a new surface every cached resource is
        /// dropped and rebuilt; a scale change reattaches the scale; draw order and brushes are
        /// fixed only when marked invalid. Selection brushes are rebuilt from their ARGB key, e.g.
        /// 0xFFFF8080 gives (1, 0.502, 0.502, 1). Only SharpDX exceptions are caught and reported.
        /// </summary>
        private void cbD2DRender(object sender, ObdaTro.ICallbackParam2D paramDX, bool isNewSurface)
        {

            if (isNewSurface)
            {
                mapBrush.Clear();
                rootSegment.ClearRenderResource();
                mapFont.Clear();
            }
            // Draw something using Direct2D
            try
            {

                if (isNewSurface || fInvalidScale)
                {
                    rootSegment.ReAttachScale();
                }
                fInvalidScale = false;
                if (rootSegment.fInvalidDrawOrder)
                {
                    rootSegment.DoFixDrawOrder();
                }
                if (isNewSurface || rootSegment.fInvalidBrush)
                {
                    rootSegment.DoFixBrush(new DrawParam() { paramDX = paramDX }, isNewSurface);
                }
                if (!mapBrush.ContainsKey(rgbSelected))
                {
                    var col = new RawColor4((float)((rgbSelected >> 16) & 0xFF) / 255f, (float)((rgbSelected >> 8) & 0xFF) / 255f, (float)((rgbSelected >> 0) & 0xFF) / 255f, (float)((rgbSelected >> 24) & 0xFF) / 255f);
                    var brush = new SharpDX.Direct2D1.SolidColorBrush(paramDX.RenderTarget2D, col);
                    mapBrush[rgbSelected] = brush;
                }
                brushSelected = mapBrush[rgbSelected];
                if (!mapBrush.ContainsKey(rgbSelecting))
                {
                    var col = new RawColor4((float)((rgbSelecting >> 16) & 0xFF) / 255f, (float)((rgbSelecting >> 8) & 0xFF) / 255f, (float)((rgbSelecting >> 0) & 0xFF) / 255f, (float)((rgbSelecting >> 24) & 0xFF) / 255f);
                    var brush = new SharpDX.Direct2D1.SolidColorBrush(paramDX.RenderTarget2D, col);
                    mapBrush[rgbSelecting] = brush;
                }
                brushSelecting = mapBrush[rgbSelecting];
                _cancellationTokenSource = new System.Threading.CancellationTokenSource();
                // An immediate-segment render draws over the existing image, so the background is
                // not cleared.
                if (!ImidiateSegment.Any())
                    paramDX.RenderTarget2D.Clear(clrBackground);
                OnRenderD2D(paramDX, _cancellationTokenSource.Token);
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            catch (SharpDX.SharpDXException ex)
            {
                RaiseViewErrorView("OnRender", ex);
            }
        }
        /// <summary>
        /// Does nothing until both center and scale are valid. The transform maps world (x, y) to
        /// (s*x + w/2 - cx*s, -s*y + h/2 + cy*s), matching WorldToView. Example: scale 2, host
        /// 800x600, center (0, 0): world (100, 50) maps to (600, 200).
        /// </summary>
        bool OnRenderD2D(ICallbackParam2D paramDX, System.Threading.CancellationToken token)
        {
            if (!IsValidViewParam) return false;
            var w = (double)D3D11ImgHost.ActualWidth;
            var h = (double)D3D11ImgHost.ActualHeight;
            var sc = paramDX.RenderTarget2D.Transform;
            var mx = paramDX.RenderTarget2D.Transform;
            mx.M11 = this.ScaleDotPerMilli_;
            mx.M22 = -this.ScaleDotPerMilli_;
            mx.M31 = (float)w * 0.5f - Center_.Item1 * ScaleDotPerMilli_;
            mx.M32 = (float)h * 0.5f - Center_.Item2 * -ScaleDotPerMilli_;
            paramDX.RenderTarget2D.Transform = mx;
            float scW = ScaleDotPerMilli_;
            if (scW == 0) scW = 1;
            var ScaleDotPerMilliReci = 1 / scW;

            using SharpDX.Direct2D1.SolidColorBrush brushBack = new SharpDX.Direct2D1.SolidColorBrush(paramDX.RenderTarget2D, clrBackground);
            uint ulExtMaskNormal = 0xE;

            // Strips the four status bits so the passes test only the ordinary mask bits.
            UInt64 uiDispMask3 = uiDispMask & 0x0FFF_FFFF_FFFF_FFFFUL;
            UInt64 uiDispMaskBackDraw1 = uiDisplayMaskBackDraw1 & 0x0FFF_FFFF_FFFF_FFFFUL;
            UInt64 uiDispMaskBackDraw2 = uiDisplayMaskBackDraw2 & 0x0FFF_FFFF_FFFF_FFFFUL;
            // In immediate mode only the listed DrawItemSegment instances are drawn; grid and
            // background passes are skipped.
            if (ImidiateSegment.Any())
            {
                DrawParam drawParam = new DrawParam()
                {
                    paramDX = paramDX,
                    ulDispTextMask = this.uiDispTextMask,
                    ScaleDotPerMilli = ScaleDotPerMilli_,
                    brushSelected = brushSelected,
                    brushSelecting = brushSelecting,
                    brushBackground = brushBack
                };
                foreach (var s in ImidiateSegment.OfType<DrawItemSegment>())
                    s.DoDraw(drawParam, uiDispMask3, null, false, false);

                return false;
            }

            // Drawn first so every other pass lies on top of it, bounded by the cached viewport
            // corners.
            if (this.grid is not null && this.IsVisibleGrid_)
            {
                this.grid.DoDraw(paramDX.context, paramDX.RenderTarget2D, GridDisplayMode_, colorGrid, ViewPortWorldMin, ViewPortWorldMax, ScaleDotPerMilli_);
                paramDX.context.Flush();
            }
            // forceBrush draws every item matching this mask in the single back-draw color.
            if (uiDispMaskBackDraw1 != 0)
            {
                DrawParam drawParam = new DrawParam()
                {
                    paramDX = paramDX,
                    forceBrush = true,
                    ScaleDotPerMilli = ScaleDotPerMilli_,
                    brushSelected = brushSelected,
                    brushSelecting = brushSelecting,
                    brushBackground = brushBack
                };
                using var brushBackDraw1 = new SharpDX.Direct2D1.SolidColorBrush(paramDX.RenderTarget2D, clrBackDraw1);
                rootSegment.DoDraw(drawParam, uiDispMaskBackDraw1, brushBackDraw1, false, false);
                paramDX.context.Flush();
            }
            // Second single-color pass, drawn over the first.
            if (uiDispMaskBackDraw2 != 0)
            {
                DrawParam drawParam = new DrawParam()
                {
                    paramDX = paramDX,
                    forceBrush = true,
                    ScaleDotPerMilli = ScaleDotPerMilli_,
                    brushSelected = brushSelected,
                    brushSelecting = brushSelecting,
                    brushBackground = brushBack
                };
                using var brushBackDraw2 = new SharpDX.Direct2D1.SolidColorBrush(paramDX.RenderTarget2D, clrBackDraw2);
                rootSegment.DoDraw(drawParam, uiDispMaskBackDraw2, brushBackDraw2, false, false);
            }
            {
                // Normal content is drawn three times: with uiExtMask set, then with text
                // disabled, then with text enabled, so text ends up above everything else.
                DrawParam drawParam = new DrawParam()
                {
                    paramDX = paramDX,
                    uiExtMask = ulExtMaskNormal,
                    ulDispTextMask = this.uiDispTextMask,
                    ScaleDotPerMilli = ScaleDotPerMilli_,
                    brushSelected = brushSelected,
                    brushSelecting = brushSelecting,
                    brushBackground = brushBack
                };
                rootSegment.DoDraw(drawParam, uiDispMask3, null, false, false);
                paramDX.context.Flush();

                DrawParam drawParam2 = new DrawParam()
                {
                    paramDX = paramDX,
                    ulDispTextMask = this.uiDispTextMask,
                    ScaleDotPerMilli = ScaleDotPerMilli_,
                    brushSelected = brushSelected,
                    brushSelecting = brushSelecting,
                    brushBackground = brushBack,
                    IsEnableDrawText = false
                };
                rootSegment.DoDraw(drawParam2, uiDispMask3, null, false, false);

                DrawParam drawParam3 = new DrawParam()
                {
                    paramDX = paramDX,
                    ulDispTextMask = this.uiDispTextMask,
                    ScaleDotPerMilli = ScaleDotPerMilli_,
                    brushSelected = brushSelected,
                    brushSelecting = brushSelecting,
                    brushBackground = brushBack,
                    IsEnableDrawText = true
                };
                rootSegment.DoDraw(drawParam3, uiDispMask3, null, false, false);
                paramDX.context.Flush();
            }
            return false;
        }

        /// <summary>
        /// Capturing to the image keeps mouse events coming while the pointer is outside the
        /// control, until capture is released with false.
        /// </summary>
        public void MouseCapture(bool fTrue)
        {
            if (fTrue)
                Mouse.Capture(this.D3D11Image);
            else
                Mouse.Capture(null);
        }
        public static readonly RoutedEvent CadMouseButtonDownEvent = EventManager.RegisterRoutedEvent("CadMouseButtonDown", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl0));
        public event CadMouseButtonEventHndler CadMouseButtonDown { add { this.AddHandler(CadMouseButtonDownEvent, value); } remove { this.RemoveHandler(CadMouseButtonDownEvent, value); } }
        /// <summary>
        /// Like the other mouse handlers, it sends the position relative to this control, its world
        /// coordinates, the current scale and the original event args.
        /// </summary>
        private void Image_MouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pt = e.GetPosition(this);
            var ptWorldXY = ViewToWorld((float)pt.X, (float)pt.Y);
            this.RaiseEvent(new CadMouseButtonEventArgs(CadMouseButtonDownEvent, null, ScaleDotPerMilli_, new ValueTuple<float, float>((float)pt.X, (float)pt.Y), ptWorldXY, e));
        }
        public static readonly RoutedEvent CadMouseButtonUpEvent = EventManager.RegisterRoutedEvent("CadMouseButtonUp", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl0));
        public event CadMouseButtonEventHndler CadMouseButtonUp { add { this.AddHandler(CadMouseButtonUpEvent, value); } remove { this.RemoveHandler(CadMouseButtonUpEvent, value); } }
        private void Image_MouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A button-up right after a double click is not reported; the flag is cleared by move,
            // enter, leave and wheel events.
            if (!fIsLastMouseDoubleClick)
            {
                Point pt = e.GetPosition(this);
                var ptWorldXY = ViewToWorld((float)pt.X, (float)pt.Y);
                this.RaiseEvent(new CadMouseButtonEventArgs(CadMouseButtonUpEvent, null, ScaleDotPerMilli_, new ValueTuple<float, float>((float)pt.X, (float)pt.Y), ptWorldXY, e));
            }
        }
        public static readonly RoutedEvent CadMouseMoveEvent = EventManager.RegisterRoutedEvent("CadMouseMove", RoutingStrategy.Bubble, typeof(CadMouseEventHndler), typeof(DrawControl0));
        public event CadMouseEventHndler CadMouseMove { add { this.AddHandler(CadMouseMoveEvent, value); } remove { this.RemoveHandler(CadMouseMoveEvent, value); } }
        private void Image_MouseMove(object sender, MouseEventArgs e)
        {
            Point pt = e.GetPosition(this);
            var ptWorldXY = ViewToWorld((float)pt.X, (float)pt.Y);
            this.RaiseEvent(new CadMouseEventArgs(CadMouseMoveEvent, null, ScaleDotPerMilli_, new ValueTuple<float, float>((float)pt.X, (float)pt.Y), ptWorldXY, e));
            fIsLastMouseDoubleClick = false;
        }
        public static readonly RoutedEvent CadMouseEnterEvent = EventManager.RegisterRoutedEvent("CadMouseEnter", RoutingStrategy.Bubble, typeof(CadMouseEventHndler), typeof(DrawControl0));
        public event CadMouseEventHndler CadMouseEnter { add { this.AddHandler(CadMouseEnterEvent, value); } remove { this.RemoveHandler(CadMouseEnterEvent, value); } }
        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            Point pt = e.GetPosition(this);
            var ptWorldXY = ViewToWorld((float)pt.X, (float)pt.Y);
            this.RaiseEvent(new CadMouseEventArgs(CadMouseEnterEvent, null, ScaleDotPerMilli_, new ValueTuple<float, float>((float)pt.X, (float)pt.Y), ptWorldXY, e));
            fIsLastMouseDoubleClick = false;
        }
        public static readonly RoutedEvent CadMouseLeaveEvent = EventManager.RegisterRoutedEvent("CadMouseLeave", RoutingStrategy.Bubble, typeof(CadMouseEventHndler), typeof(DrawControl0));
        public event CadMouseEventHndler CadMouseLeave { add { this.AddHandler(CadMouseLeaveEvent, value); } remove { this.RemoveHandler(CadMouseLeaveEvent, value); } }
        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            Point pt = e.GetPosition(this);
            var ptWorldXY = ViewToWorld((float)pt.X, (float)pt.Y);
            this.RaiseEvent(new CadMouseEventArgs(CadMouseLeaveEvent, null, ScaleDotPerMilli_, new ValueTuple<float, float>((float)pt.X, (float)pt.Y), ptWorldXY, e));
            fIsLastMouseDoubleClick = false;
        }
        public static readonly RoutedEvent CadMouseWheelEvent = EventManager.RegisterRoutedEvent("CadMouseWheel", RoutingStrategy.Bubble, typeof(CadMouseWheelEventHndler), typeof(DrawControl0));
        public event CadMouseWheelEventHndler CadMouseWheel { add { this.AddHandler(CadMouseWheelEvent, value); } remove { this.RemoveHandler(CadMouseWheelEvent, value); } }
        private void Image_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Point pt = e.GetPosition(this);
            var ptWorldXY = ViewToWorld((float)pt.X, (float)pt.Y);
            this.RaiseEvent(new CadMouseWheelEventArgs(CadMouseWheelEvent, null, ScaleDotPerMilli_, new ValueTuple<float, float>((float)pt.X, (float)pt.Y), ptWorldXY, e));
            fIsLastMouseDoubleClick = false;
        }
        public static readonly RoutedEvent CadMouseLeftButtonDownEvent = EventManager.RegisterRoutedEvent("CadMouseLeftButtonDown", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl0));
        public event CadMouseButtonEventHndler CadMouseLeftButtonDown { add { this.AddHandler(CadMouseLeftButtonDownEvent, value); } remove { this.RemoveHandler(CadMouseLeftButtonDownEvent, value); } }
        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pt = e.GetPosition(this);
            var ptWorldXY = ViewToWorld((float)pt.X, (float)pt.Y);
            this.RaiseEvent(new CadMouseButtonEventArgs(CadMouseLeftButtonDownEvent, null, ScaleDotPerMilli_, new ValueTuple<float, float>((float)pt.X, (float)pt.Y), ptWorldXY, e));
        }
        public static readonly RoutedEvent CadMouseLeftButtonUpEvent = EventManager.RegisterRoutedEvent("CadMouseLeftButtonUp", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl0));
        public event CadMouseButtonEventHndler CadMouseLeftButtonUp { add { this.AddHandler(CadMouseLeftButtonUpEvent, value); } remove { this.RemoveHandler(CadMouseLeftButtonUpEvent, value); } }
        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point pt = e.GetPosition(this);
            var ptWorldXY = ViewToWorld((float)pt.X, (float)pt.Y);
            this.RaiseEvent(new CadMouseButtonEventArgs(CadMouseLeftButtonUpEvent, null, ScaleDotPerMilli_, new ValueTuple<float, float>((float)pt.X, (float)pt.Y), ptWorldXY, e));
        }
        public static readonly RoutedEvent CadMouseRightButtonDownEvent = EventManager.RegisterRoutedEvent("CadMouseRightButtonDown", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl0));
        public event CadMouseButtonEventHndler CadMouseRightButtonDown { add { this.AddHandler(CadMouseRightButtonDownEvent, value); } remove { this.RemoveHandler(CadMouseRightButtonDownEvent, value); } }
        private void Image_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Point pt = e.GetPosition(this);
            var ptWorldXY = ViewToWorld((float)pt.X, (float)pt.Y);
            this.RaiseEvent(new CadMouseButtonEventArgs(CadMouseRightButtonDownEvent, null, ScaleDotPerMilli_, new ValueTuple<float, float>((float)pt.X, (float)pt.Y), ptWorldXY, e));
        }
        public static readonly RoutedEvent CadMouseRightButtonUpEvent = EventManager.RegisterRoutedEvent("CadMouseRightButtonUp", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl0));
        public event CadMouseButtonEventHndler CadMouseRightButtonUp { add { this.AddHandler(CadMouseRightButtonUpEvent, value); } remove { this.RemoveHandler(CadMouseRightButtonUpEvent, value); } }
        private void Image_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            Point pt = e.GetPosition(this);
            var ptWorldXY = ViewToWorld((float)pt.X, (float)pt.Y);
            this.RaiseEvent(new CadMouseButtonEventArgs(CadMouseRightButtonUpEvent, null, ScaleDotPerMilli_, new ValueTuple<float, float>((float)pt.X, (float)pt.Y), ptWorldXY, e));
        }
        public static readonly RoutedEvent CadMouseDoubleClickEvent =
            EventManager.RegisterRoutedEvent("CadMouseDoubleClick", RoutingStrategy.Bubble, typeof(CadMouseButtonEventHndler), typeof(DrawControl0));
        public event CadMouseButtonEventHndler CadMouseDoubleClick { add { this.AddHandler(CadMouseDoubleClickEvent, value); } remove { this.RemoveHandler(CadMouseDoubleClickEvent, value); } }
        /// <summary>
        /// Set by a double click to suppress the following CadMouseButtonUp.
        /// </summary>
        bool fIsLastMouseDoubleClick = false;
        private void Image_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Unlike the other handlers, this one measures the position relative to the image
            // rather than this control.
            Point pt = e.GetPosition(D3D11Image);
            var ptWorldXY = ViewToWorld((float)pt.X, (float)pt.Y);
            this.RaiseEvent(new CadMouseButtonEventArgs(CadMouseDoubleClickEvent, null, ScaleDotPerMilli_, new ValueTuple<float, float>((float)pt.X, (float)pt.Y), ptWorldXY, e));
            fIsLastMouseDoubleClick = true;
        }

 
    }
}
