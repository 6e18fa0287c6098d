/*
 * Hosts a Direct3D 11 surface (through SharpDX) inside a WPF user control and draws a node tree
 * rooted at RootNode with an orthographic camera. The constructor creates the shared callback
 * parameter and the root node. Once both DoPrepare and the host's Loaded handler have run,
 * InitializeD3D builds a Type1 or Type2 image object chosen by DirectXMode. That object calls back
 * into this class to create and destroy device resources, render frames and report errors. Draw
 * requests pass through a nestable Suspend/Resume counter and a readiness check, and cbD3DRender
 * builds the camera from the dependency properties on every frame. DoFit and DoCenter move the
 * camera and the scale so that a bounding box fills about 90% of the control, and errors reach the
 * ErrorView event and the bound error panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Threading;
using System.IO;
using CadDrawControl3D;
using System.Runtime.CompilerServices;
using DXGI = SharpDX.DXGI;
using D3D11 = SharpDX.Direct3D11;
using SharpDX.Mathematics.Interop;
using static ObdaTro.Common;
using ObdaTro;

namespace CadDrawControl
{
    public partial class CadDrawControl3D0 : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Callback parameter shared with every image, node and geometry this control creates; the
        /// render callback reads the device context, render target and matrices from it.
        /// </summary>
        private ICallbackParam3D paramDX;
        /// <summary>
        /// Active image object, null until the InitializeD3D timer fires; SizeChanged and Draw_
        /// return early while it is null.
        /// </summary>
        private IUCD3DImage? D3D11Img;
        /// <summary>
        /// Type1 image: its d3D11Image is set as the control's Source once, at creation.
        /// </summary>
        private UCD3DImage3D_Type1? D3D11Img1;
        /// <summary>
        /// Type2 image: it hands over a new ImageSource after rendering through cbD3DRendered.
        /// </summary>
        private UCD3DImage3D_Type2? D3D11Img2;

        /// <summary>
        /// Backing field for visibleErrorPanel; both error paths set it true.
        /// </summary>
        private bool visibleErrorPanel_ = false;
        private string deviceErrorMessage_ = "";

        /// <summary>
        /// Static, so one value is shared by every instance; the setter only stores into
        /// DeviceLevel_, which starts at 1.
        /// </summary>
        static public int DeviceLevel { 
            get => DeviceLevel_; 
            set 
            { 
                DeviceLevel_ = value; 
            }
        }
        /// <summary>
        /// Read when the init timer fires: 0 or 1 builds a Type1 image, 2 builds a Type2 image.
        /// </summary>
        static public int DirectXMode { get; set; } = 1;


        public CadDrawControl3D0()
        {
            // Bindings in the XAML resolve against this control, which is how visibleErrorPanel
            // and deviceErrorMessage reach the error panel.
            this.DataContext = this;

            // Created outside the try so paramDX is non-null even when the rest of construction
            // fails.
            paramDX = CallbackParam3D.Create();

            try
            {
                // Retry timer used by Draw while the device is not ready; one second between
                // ticks.
                timerDelayDraw.Tick += TimerDelayDraw_Tick;
                timerDelayDraw.Interval = new TimeSpan(0, 0, 1);

                InitializeComponent();

                // The root is only created here if InitializeComponent has not already assigned
                // one.
                if (RootNode == null)
                {
                    RootNode = new RootNode(paramDX, this);
                    RootNode.Name = "_ROOT";
                }
            }
            catch (Exception e) { cbDeviceError(this, e, "DrawControl3D0_Construct");  }
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Used only by the two plain CLR properties below, which are not dependency properties and
        /// need explicit change notification for their bindings.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public delegate void ReadyEventHndler(object sender,RoutedEventArgs e);
        /// <summary>
        /// Bubbling routed event raised from the IsReady setter each time true is assigned.
        /// </summary>
        public static readonly RoutedEvent ReadyEvent = EventManager.RegisterRoutedEvent("Ready", RoutingStrategy.Bubble, typeof(ReadyEventHndler), typeof(CadDrawControl3D0));
        public event ReadyEventHndler Ready
        {
            add { AddHandler(ReadyEvent, value); }
            remove { RemoveHandler(ReadyEvent, value); }
        }
        void RaiseReady()
        {
            RaiseEvent(new RoutedEventArgs(CadDrawControl3D0.ReadyEvent));
        }
        /// <summary>
        /// Raised through ObdaTro.Common.RaiseViewErrorView by both RaiseViewErrorView (first
        /// argument true) and cbDeviceError (first argument false).
        /// </summary>
        public static readonly RoutedEvent ErrorViewEvent = EventManager.RegisterRoutedEvent("ErrorView", RoutingStrategy.Bubble, typeof(ErrorViewEventHndler), typeof(CadDrawControl3D0));
        public event ErrorViewEventHndler ErrorView
        {
            add { AddHandler(ErrorViewEvent, value); }
            remove { RemoveHandler(ErrorViewEvent, value); }
        }
        /// <summary>
        /// Used for failures inside the render callback; it also fills the error text and shows the
        /// panel.
        /// </summary>
        void RaiseViewErrorView(string strStage,Exception ex)
        {
            ObdaTro.Common.RaiseViewErrorView(true, strStage, this, ErrorViewEvent, ex);
            // Message is the stage name, a colon, and the SharpDX descriptor when there is one;
            // for any other exception the text ends at the colon, for example "OnRender:".
            deviceErrorMessage = strStage + ":" + (ex is SharpDX.SharpDXException sexe ? sexe.Descriptor.ToString() : "");
            visibleErrorPanel = true;
        }

        /// <summary>
        /// Notifies bindings by name, so renaming the property also requires changing the string
        /// passed to OnPropertyChanged.
        /// </summary>
        public bool visibleErrorPanel
        {
            get { return visibleErrorPanel_; }
            set
            {
                visibleErrorPanel_ = value;
                OnPropertyChanged("visibleErrorPanel");
            }
        }
        public string deviceErrorMessage
        {
            get { return deviceErrorMessage_; }
            set
            {
                deviceErrorMessage_ = value;
                OnPropertyChanged("deviceErrorMessage");
            }
        }

        #region プロパティ 3Dオブジェクト
        /// <summary>
        /// Backing store for the static DeviceLevel.
        /// </summary>
        static int DeviceLevel_ = 1;
        /// <summary>
        /// The setter stores the value as DrawNode, so any IDrawNode that is not a DrawNode is
        /// stored as null.
        /// </summary>
        public IDrawNode RootNode { get => RootNode_; set => RootNode_ = value as DrawNode; }
        DrawNode? RootNode_ = null;
        #endregion

        #region プロパティ/コントロール初期化

        // 初期化
        private void InitializeD3D()
        {
            // The image is created at most once; later calls do nothing once D3D11Img is set.
            if (D3D11Img == null)
            {
                // Creation is deferred to the first tick of a 0.5 s timer. The tick stops the
                // timer so it runs once, and if the control has no HwndSource at that moment it
                // returns without creating anything; nothing retries.
                DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromSeconds(0.50);
                timer.Tick += (object? sender, EventArgs e) =>
                {
                    DispatcherTimer? t = sender as DispatcherTimer;
                    t?.Stop();
                    HwndSource? src = (HwndSource)PresentationSource.FromVisual(this);
                    if (src == null) { return; }

                    // The window handle from the HwndSource and the five or six callbacks are
                    // handed to the image object, which calls them back on device creation,
                    // destruction, errors and each render.
                    if (DirectXMode == 0 || DirectXMode == 1)
                    {
                        D3D11Img1 = new UCD3DImage3D_Type1(paramDX, src.Handle, cbD3DDeviceCreate, cbD3DDeviceDestroy, cbDeviceError, cbD3DRender);
                        ControlD3D11Image.Source = D3D11Img1.d3D11Image;
                        D3D11Img = D3D11Img1;
                    }
                    if (DirectXMode == 2)
                    {
                        D3D11Img2 = new UCD3DImage3D_Type2(paramDX, src.Handle, cbD3DDeviceCreate, cbD3DDeviceDestroy, cbDeviceError, cbD3DRender, cbD3DRendered);
                        D3D11Img = D3D11Img2;
                    }
                    // The initial size is the host's truncated ActualWidth/ActualHeight, without
                    // the 8-pixel floor that SizeChanged applies; the first render is requested
                    // right after.
                    D3D11Img.SetPixelSize((int)D3D11ImgHost.ActualWidth, (int)D3D11ImgHost.ActualHeight);
                    D3D11Img.RequestRender();
                };
                timer.Start();
            }
        }
        /// <summary>
        /// Geometry classes are initialized against the shared device and effect only when a device
        /// exists. IsReady follows whether there is a device, and setting it true raises Ready. The
        /// first init panel is swapped for the second in either case.
        /// </summary>
        private void cbD3DDeviceCreate(object? sender, ICallbackParam3D param)
        {
            if (param.Device != null)
            {
                DrawGeoCube.Init(paramDX.Device, paramDX.effect);
                DrawGeoTextSeal.Init(paramDX.Device, paramDX.effect);
            }

            IsReady = param.Device != null;
            initPanel.Visibility = Visibility.Hidden;
            initPanel2.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Releases device-bound data in three places: the root node's render resources, the text
        /// seal cache and the cube geometry.
        /// </summary>
        private void cbD3DDeviceDestroy(object? sender, ICallbackParam3D param)
        {
            RootNode.ClearRenderResource();
            DrawGeoTextSeal.CacheClear();
            DrawGeoCube.Fin();
        }
        /// <summary>
        /// Only wired up for Type2 images: each finished frame replaces the control's Source.
        /// </summary>
        private void cbD3DRendered(object? sender, ICallbackParam3D param,ImageSource img)
        {
            ControlD3D11Image.Source = img;
        }

        /// <summary>
        /// Passed to the image objects and used by the constructor's catch; it builds the same
        /// message and panel state as RaiseViewErrorView but passes false as the first argument.
        /// </summary>
        private void cbDeviceError(object? sender, System.Exception ex, string strMsg)
        {
            ObdaTro.Common.RaiseViewErrorView(false, strMsg, this, ErrorViewEvent, ex);
            deviceErrorMessage = strMsg + ":" + (ex is SharpDX.SharpDXException sexe ? sexe.Descriptor.ToString() : "");
            visibleErrorPanel = true;
        }

        /// <summary>
        /// Runs when the host window closes. Clearing IsReady first makes later Draw calls start
        /// the delay timer instead of requesting a render.
        /// </summary>
        private void FinalizeD3D()
        {
            IsReady = false;

            DrawGeoTextSeal.CacheClear();
            DrawGeoTextSeal.Fin();
            DrawGeoCube.Fin();
        }
        /// <summary>
        /// Ensures the window's Closed handler is attached only once, even if Loaded fires several
        /// times.
        /// </summary>
        bool fFirstLoad = true;
        /// <summary>
        /// Together with isDoneLoad, this gates InitializeD3D until both DoPrepare and the Loaded
        /// handler have run, in either order.
        /// </summary>
        private bool isDonePrepare = false;
        private bool isDoneLoad = false;
        /// <summary>
        /// Whichever of DoPrepare and the Loaded handler runs second triggers initialization. The
        /// Suspend/Resume bracket collapses any Draw calls made meanwhile into one draw at Resume.
        /// </summary>
        public void DoPrepare()
        {
            isDonePrepare = true;
            if (isDonePrepare && isDoneLoad)
            {
                Suspend();
                InitializeD3D();
                Resume();
            }
            isDoneLoad = true;
        }
        /// <summary>
        /// Besides the init gate, the first load hooks window closing to FinalizeD3D.
        /// </summary>
        private void D3D11ImgHost_Loaded(object sender, RoutedEventArgs e)
        {
            if (fFirstLoad)
            {
                fFirstLoad = false;
                var window = Window.GetWindow(this);
                window.Closed+= (object? a, EventArgs e1) =>
                {
                    FinalizeD3D();
                };
            }

            isDoneLoad = true;
            if (isDonePrepare && isDoneLoad)
            {
                Suspend();
                InitializeD3D();
                Resume();
            }
        }
        /// <summary>
        /// Ignored before the image exists. Each side is floored at 8 pixels, so a 5×300 host gives
        /// 8×300, and the stored size becomes the viewport used by ScreenToWorld and DoCenter.
        /// </summary>
        private void D3D11ImgHost_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (D3D11Img == null) { return; }

            rWidth = (int)D3D11ImgHost.ActualWidth;
            if (rWidth < 8) { rWidth = 8; }
            rHeight = (int)D3D11ImgHost.ActualHeight;
            if (rHeight < 8) { rHeight = 8; }
            D3D11Img.SetPixelSize((int)rWidth, (int)rHeight);
        }
        #endregion

        #region プロパティ/レンダリング関連
        /// <summary>
        /// Viewport size in pixels; it stays 400×400 until a SizeChanged event arrives after the
        /// image exists.
        /// </summary>
        private float rWidth = 400;
        private float rHeight = 400;
        /// <summary>
        /// Only the text seal cache is cleared; the cube geometry and node resources are kept.
        /// </summary>
        public  void ClearCache()
        {
            DrawGeoTextSeal.CacheClear();
        }

        /// <summary>
        /// Clear color for every frame. It only changes when CadBackground changes between two
        /// SolidColorBrushes; the property's default brush is never copied here.
        /// </summary>
        SharpDX.Color clrBackground = new SharpDX.Color(0.0f, 0.0f, 0.6f);
        /// <summary>
        /// Updated from ColorSelected through OnBackgroundChangedCallBack, with alpha forced to 1.
        /// </summary>
        public SharpDX.Vector4 clrSelected = new SharpDX.Vector4(1.0f, 0.0f, 0.0f, 1.0f);
        /// <summary>
        /// These three masks mirror their dependency properties through DisplayMaskCallBack; the
        /// render callback itself reads the DisplayMask property directly.
        /// </summary>
        public ulong uiDispMask = ulong.MaxValue;
        public ulong uiSelectMask = ulong.MaxValue;
        public ulong uiDispTextMask = 0;
        /// <summary>
        /// The Z axis is treated as up for every LookAtRH call.
        /// </summary>
        SharpDX.Vector3 vUP = SharpDX.Vector3.UnitZ;

        /// <summary>
        /// Camera vectors kept in step with PosFixation/PosEye by their callbacks. The eye starts
        /// at (40,-40,25), not at the PosEye default, until PosEye is first set.
        /// </summary>
        SharpDX.Vector3 posFixation_ = new SharpDX.Vector3(0, 0, 0);
        SharpDX.Vector3 posEye_ = new SharpDX.Vector3(40f, -40f, 25f);
        SharpDX.Matrix viewMatrix;
        SharpDX.Matrix projMatrix;
        /// <summary>
        /// Recomputed on each render and by DoFit/DoCenter; ScreenToWorld uses whichever value was
        /// written last.
        /// </summary>
        public SharpDX.Matrix wvpMatrix;

        /// <summary>
        /// Nesting depth of Suspend calls; IsSuspend is true while it is above zero.
        /// </summary>
        private int iCntSuspend = 0;
        private bool isNeedDraw = false;
        /// <summary>
        /// Nestable: only the first call flips IsSuspend, and the new depth is returned, so two
        /// calls return 1 then 2.
        /// </summary>
        public int Suspend()
        {
            if (iCntSuspend == 0)
            {
                IsSuspend = true;
            }
            iCntSuspend++;
            return iCntSuspend;
        }
        /// <summary>
        /// At depth 2 one Resume returns 1 and changes nothing; the next one reaches 0, clears
        /// IsSuspend and performs the single draw that was deferred. fReset releases all levels at
        /// once, and an unmatched Resume also ends at 0.
        /// </summary>
        public int Resume(bool fReset=false)
        {
            iCntSuspend--;
            if( iCntSuspend < 1 || fReset)
            {
                iCntSuspend = 0;
                IsSuspend = false;
                if (isNeedDraw)
                {
                    Draw();
                }
            }
            return iCntSuspend;
        }
        private bool IsReady_ = false;
        public void Draw()
        {
            // While suspended, the request is only remembered, so many property changes inside a
            // Suspend/Resume bracket cost one draw.
            if (IsSuspend) { isNeedDraw = true; return; }
            if (IsReady)
            {
                Draw_();
                isNeedDraw = false;
            }
            else
            {
                // Without a device, the one-second timer is started and its tick calls Draw again
                // when isNeedDraw is set.
                timerDelayDraw.Start();
            }
        }
        DispatcherTimer timerDelayDraw = new DispatcherTimer();
        private void TimerDelayDraw_Tick(object? sender, EventArgs e)
        {
            timerDelayDraw.Stop();
            if (isNeedDraw)
            {
                Draw();
            }
        }
        /// <summary>
        /// Only requests a frame; the actual drawing happens later in cbD3DRender when the image
        /// object calls back.
        /// </summary>
        private void Draw_()
        {
            if (D3D11Img == null) { return; }
            D3D11Img.RequestRender();
        }
        public (SharpDX.Vector3,SharpDX.Vector3) ScreenToWorld((float,float) p)
        {
            // Unprojecting at depth 0 and 1 over the rWidth×rHeight viewport gives the near and
            // far ends of the pick ray through the screen point.
            SharpDX.Vector3 near = SharpDX.Vector3.Unproject(new SharpDX.Vector3(p.Item1,p.Item2,0),0,0,rWidth,rHeight,0,1.0f,wvpMatrix);
            SharpDX.Vector3 far = SharpDX.Vector3.Unproject(new SharpDX.Vector3(p.Item1,p.Item2, 1), 0, 0, rWidth, rHeight, 0, 1.0f, wvpMatrix);
            return (near, far);
        }
        internal List<D3D11.ShaderResourceView> lstTextureView = new List<D3D11.ShaderResourceView>();
        /// <summary>
        /// Like DoFit, but for a caller-supplied box and without the readiness check. The viewing
        /// direction is kept and the eye is moved onto the box centre; the whole update runs inside
        /// Suspend/Resume so only one redraw follows.
        /// </summary>
        public void DoCenter((float, float, float) min, (float, float, float) max)
        {
            // コントロールサイズ取得
            int w = (int)D3D11ImgHost.ActualWidth;
            if (w < 8) { return; }
            int h = (int)D3D11ImgHost.ActualHeight;
            if (h < 8) { return; }

            Suspend();

            SharpDX.Vector3 bmin = new SharpDX.Vector3(min.Item1,min.Item2,min.Item3);
            SharpDX.Vector3 bmax = new SharpDX.Vector3(max.Item1, max.Item2, max.Item3);
            SharpDX.Vector3 bcenter = (bmin + bmax) * 0.5f;
            // The distance is the half diagonal times 10.2. For the box (0,0,0)-(2,2,1), the
            // centre is (1,1,0.5) and the half diagonal 1.5, so the eye sits 15.3 away and the far
            // clip becomes 30.6.
            float dist = SharpDX.Vector3.Distance(bcenter, bmin) * 10.2f;
            SharpDX.Vector3 viewVec = SharpDX.Vector3.Normalize(posEye - posFixation);
            // 注視点はバウンディングの中央に移動
            SharpDX.Vector3 newfix = bcenter;
            SharpDX.Vector3 neweye = newfix + viewVec * dist;
            PosFixation = (newfix.X, newfix.Y, newfix.Z);
            PosEye = (neweye.X, neweye.Y, neweye.Z);
            ClipNear = 0.0001f;
            ClipFar = dist * 2;

            // 注視変換
            viewMatrix = SharpDX.Matrix.LookAtRH(posEye, posFixation, vUP);
            // 射影変換
            projMatrix = SharpDX.Matrix.OrthoRH(w, h, ClipNear, ClipFar);

            // This projection is unscaled, so one world unit maps to one pixel; it is used only to
            // measure the box on screen.
            wvpMatrix = SharpDX.Matrix.Multiply(viewMatrix, projMatrix);

            // バウンディングボックスの画面範囲算定
            SharpDX.Vector3 sMin=new SharpDX.Vector3(float.MaxValue,float.MaxValue,0);
            SharpDX.Vector3 sMax=new SharpDX.Vector3(float.MinValue,float.MinValue,0);
            // All eight corners of the box are projected and folded into min/max, giving the box's
            // screen rectangle under the temporary projection.
            SharpDX.Vector3 projected = SharpDX.Vector3.Project(new SharpDX.Vector3(bmin.X,bmin.Y,bmin.Z), 0, 0, rWidth, rHeight, 0f, 1f, wvpMatrix);
            sMin = SharpDX.Vector3.Min(sMin, projected);
            sMax = SharpDX.Vector3.Max(sMax, projected);
            projected = SharpDX.Vector3.Project(new SharpDX.Vector3(bmax.X, bmin.Y, bmin.Z), 0, 0, rWidth, rHeight, 0f, 1f, wvpMatrix);
            sMin = SharpDX.Vector3.Min(sMin, projected);
            sMax = SharpDX.Vector3.Max(sMax, projected);
            projected = SharpDX.Vector3.Project(new SharpDX.Vector3(bmax.X, bmax.Y, bmin.Z), 0, 0, rWidth, rHeight, 0f, 1f, wvpMatrix);
            sMin = SharpDX.Vector3.Min(sMin, projected);
            sMax = SharpDX.Vector3.Max(sMax, projected);
            projected = SharpDX.Vector3.Project(new SharpDX.Vector3(bmin.X, bmax.Y, bmin.Z), 0, 0, rWidth, rHeight, 0f, 1f, wvpMatrix);
            sMin = SharpDX.Vector3.Min(sMin, projected);
            sMax = SharpDX.Vector3.Max(sMax, projected);

            projected = SharpDX.Vector3.Project(new SharpDX.Vector3(bmin.X, bmin.Y, bmax.Z), 0, 0, rWidth, rHeight, 0f, 1f, wvpMatrix);
            sMin = SharpDX.Vector3.Min(sMin, projected);
            sMax = SharpDX.Vector3.Max(sMax, projected);
            projected = SharpDX.Vector3.Project(new SharpDX.Vector3(bmax.X, bmin.Y, bmax.Z), 0, 0, rWidth, rHeight, 0f, 1f, wvpMatrix);
            sMin = SharpDX.Vector3.Min(sMin, projected);
            sMax = SharpDX.Vector3.Max(sMax, projected);
            projected = SharpDX.Vector3.Project(new SharpDX.Vector3(bmax.X, bmax.Y, bmax.Z), 0, 0, rWidth, rHeight, 0f, 1f, wvpMatrix);
            sMin = SharpDX.Vector3.Min(sMin, projected);
            sMax = SharpDX.Vector3.Max(sMax, projected);
            projected = SharpDX.Vector3.Project(new SharpDX.Vector3(bmin.X, bmax.Y, bmax.Z), 0, 0, rWidth, rHeight, 0f, 1f, wvpMatrix);
            sMin = SharpDX.Vector3.Min(sMin, projected);
            sMax = SharpDX.Vector3.Max(sMax, projected);

            // スクリーンサイズからスケール算出
            float sWidth = sMax.X - sMin.X;
            float sHeight = sMax.Y - sMin.Y;
            // A box seen edge-on has one zero extent; the other one is reused, so a width of 0
            // with a height of 50 becomes 50×50.
            if( sWidth == 0 )
            {
                sWidth = sHeight;
            }
            if( sHeight == 0 )
            {
                sHeight = sWidth;
            }
            // The scale is the screen extent over 90% of the control, and the larger ratio wins so
            // both axes fit. With an 800×600 control and an extent of 720×270, the ratios are 1.0
            // and 0.5, so the scale becomes 1.0.
            float newscaleWidth = sWidth / (w * 0.9f);
            float newscaleHeight = sHeight / (h * 0.9f);
            // A box that projects to a single point leaves the scale unchanged.
            if ( newscaleWidth != 0 || newscaleHeight != 0)
            {
                // 範囲外がはみ出さない方のスケールを選ぶ
                ScaleDotPerMilli = newscaleWidth > newscaleHeight ? newscaleWidth : newscaleHeight;
            }

            Resume();
        }
        // フィット(等倍)
        public void DoFit()
        {
            // Fits the whole tree: it needs a ready device, a host of at least 8×8 pixels and a
            // root node.
            if (!IsReady) { return; }

            // コントロールサイズ取得
            int w = (int)D3D11ImgHost.ActualWidth;
            if (w < 8) { return; }
            int h = (int)D3D11ImgHost.ActualHeight;
            if (h < 8) { return; }

            if (RootNode_ == null)
            {
                return;
            }

            // バウンディングボックスを取得
            (SharpDX.Vector3 min, SharpDX.Vector3 max) bounding = RootNode_.WorldMinMax(SharpDX.Matrix.Identity);
            float bw = bounding.max.X - bounding.min.X;
            float bh = bounding.max.Y - bounding.min.Y;
            float bd = bounding.max.Z - bounding.min.Z;
            // A box with zero or negative extent on any axis is not fitted, so a model that is
            // flat in Z leaves the camera unchanged.
            if (bw <= 0 || bh <= 0 || bd <= 0)
            {
                return;
            }

            Suspend();
            SharpDX.Vector3 bcenter = (bounding.min + bounding.max) * 0.5f;
            float dist = SharpDX.Vector3.Distance(bcenter, bounding.min) * 10.2f;
            SharpDX.Vector3 viewVec = SharpDX.Vector3.Normalize(posEye - posFixation);
            // When eye and fixation coincide the direction is zero, so a default diagonal view
            // along (1,-1,1) is used instead.
            if (viewVec.IsZero)
            {
                viewVec = SharpDX.Vector3.Normalize(new SharpDX.Vector3(1f, -1f, 1f));
            }
            // 注視点はバウンディングの中央に移動
            SharpDX.Vector3 newfix = bcenter;
            SharpDX.Vector3 neweye = newfix + viewVec * dist;
            PosFixation = (newfix.X, newfix.Y, newfix.Z);
            PosEye = (neweye.X, neweye.Y, neweye.Z);
            ClipNear = 0.0001f;
            ClipFar = dist * 2;

            // 注視変換
            viewMatrix = SharpDX.Matrix.LookAtRH(posEye, posFixation, vUP);
            // 射影変換
            projMatrix = SharpDX.Matrix.OrthoRH(w, h, ClipNear, ClipFar);

            wvpMatrix = SharpDX.Matrix.Multiply(viewMatrix, projMatrix);

            (SharpDX.Vector3 min, SharpDX.Vector3 max) minmax = DrawObject.MinMax(DrawObject.DefaultMinMax3D, DrawObject.CubeMinMax(ref wvpMatrix, w, h, bounding));
            // These locals shadow the rWidth/rHeight fields, so the stored viewport size is not
            // changed here.
            float rWidth = minmax.max.X - minmax.min.X;
            float rHeight = minmax.max.Y - minmax.min.Y;
            // The scale is only updated when both screen extents are positive; the rule that picks
            // the larger ratio is the same as in DoCenter.
            if (rWidth > 0 && rHeight > 0)
            {
                float newscaleWidth = rWidth / (w * 0.9f);
                float newscaleHeight = rHeight / (h * 0.9f);
                if (newscaleWidth != 0 || newscaleHeight != 0)
                {
                    // 範囲外がはみ出さない方のスケールを選ぶ
                    ScaleDotPerMilli = newscaleWidth > newscaleHeight ? newscaleWidth : newscaleHeight;
                }
            }

            Resume();
        }
        /// <summary>
        /// レンダリングイベントハンドラ
        /// </summary>
        private void cbD3DRender(object? sender, ICallbackParam3D param, bool isNewSurface)
        {
            // Called by the image object for each requested frame; nothing is drawn while the host
            // is under 8 pixels on either side.
            D3D11.DeviceContext context = param.context;
            
            int w = (int)D3D11ImgHost.ActualWidth;
            if (w < 8) { return; }
            int h = (int)D3D11ImgHost.ActualHeight;
            if (h < 8) { return; }

            try
            {
                // The first rendered frame hides both init panels.
                initPanel.Visibility = Visibility.Hidden;
                initPanel2.Visibility = Visibility.Hidden;

                RawColor4 color = clrBackground;
                context.ClearRenderTargetView(param.rt, color);

                // 注視変換
                viewMatrix = SharpDX.Matrix.LookAtRH(posEye, posFixation, vUP);
                // 射影変換
                projMatrix = SharpDX.Matrix.OrthoRH((float)w* ScaleDotPerMilli, (float)h* ScaleDotPerMilli, ClipNear, ClipFar);

                wvpMatrix = SharpDX.Matrix.Multiply(viewMatrix, projMatrix);
                // The nodes read these camera matrices from the shared parameter while they draw.
                param.matrixRHProj = projMatrix;
                param.matrixRHView = viewMatrix;

                // The light points from the eye toward the fixation point, so lighting follows the
                // camera; multiplying by (1,1,1) leaves the normalized vector as it is.
                SharpDX.Vector3 vLightVec = posFixation - posEye; // ライト方向ベクトル
                param.vLHLight= new SharpDX.Vector4(SharpDX.Vector3.Normalize(vLightVec) * new SharpDX.Vector3(1, 1, 1), 1.0f); // 太陽光線方向ベクトル

                // Resets to the default blend state with all sample-mask bits set before the
                // opaque pass.
                param.context.OutputMerger.SetBlendState(null, null, -1);

                // 透過物体は別途まとめて描画する。
                List<(DrawGNode gnode, SharpDX.Vector3 eyevec, SharpDX.Vector4 color, SharpDX.Matrix matrix)> lstBlend = new List<(DrawGNode gnode, SharpDX.Vector3 eyevec, SharpDX.Vector4 color, SharpDX.Matrix matrix)>();
                // 不透過部分を描画する
                param.Flush();
                // Pass 1 draws opaque geometry and fills lstBlend with the transparent items,
                // together with their color and accumulated matrix, for the second pass.
                RootNode_.Draw( 1, DisplayMask, new SharpDX.Vector4(0, 0, 0, 0), false, SharpDX.Matrix.Identity,lstBlend);

                // 透過部分を描画する
                if ( lstBlend.Any() )
                {
                    // Transparent items are drawn back to front, ordered by squared distance from
                    // the eye: an item at distance 10 is drawn before one at distance 5.
                    foreach( var v in lstBlend.Select(a=> (SharpDX.Vector3.DistanceSquared(posEye,a.eyevec),a)).OrderByDescending(a=>a.Item1) )
                    {
                        var item = v.Item2;
                        // Pass 2 draws each stored item with its own color and matrix and no
                        // collection list.
                        item.gnode.Draw(2, DisplayMask, item.color, true, item.matrix, null);   // 透過物体を一気に描画
                    }
                }

                param.context.Flush();
            }
            catch (Exception ex) 
            {
                // Render failures are reported under the stage "OnRender" and the error panel is
                // shown; the exception is not rethrown to the image object.
                RaiseViewErrorView("OnRender", ex);
            }
        }
        #endregion

        #region プロパティ オブジェクト配置関連
        /// <summary>
        /// Each factory binds the new object to this control and its shared paramDX.
        /// </summary>
        public IDrawNode CreateNode()
        {
            return new DrawNode(paramDX, this);
        }
        public IDrawGNode CreateGNode()
        {
            return new DrawGNode(paramDX, this);
        }
        public IDrawGeoCube CreateDrawGeoCube()
        {
            return new DrawGeoCube(paramDX, this);
        }
        public IDrawGeoTextSeal CreateDrawGeoTextSeal()
        {
            return new DrawGeoTextSeal(paramDX, this);
        }
        #endregion

        #region DP
            /// <summary>
            /// The private setter raises Ready on every assignment of true, not only when the value
            /// changes.
            /// </summary>
            public bool IsReady
        {
            get => (bool)GetValue(IsReadyProperty);
            private set 
            { 
                SetValue(IsReadyProperty, value); 
                if( value == true) { RaiseReady(); }
            }
        }
        public static readonly DependencyProperty IsReadyProperty =
            DependencyProperty.Register("IsReady", typeof(bool), typeof(CadDrawControl3D0), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Mirrors whether the Suspend counter is above zero; only Suspend and Resume set it.
        /// </summary>
        public bool IsSuspend
        {
            get => (bool)GetValue(IsSuspendProperty);
            private set 
            { 
                SetValue(IsSuspendProperty, value); 
            }
        }
        public static readonly DependencyProperty IsSuspendProperty =
            DependencyProperty.Register("IsSuspend", typeof(bool), typeof(CadDrawControl3D0), new FrameworkPropertyMetadata(false));

        public Brush CadBackground
        {
            get => (Brush)GetValue(CadBackgroundProperty);
            set => SetValue(CadBackgroundProperty, value);
        }
        public static readonly DependencyProperty CadBackgroundProperty =
            DependencyProperty.Register("CadBackground", typeof(Brush), typeof(CadDrawControl3D0), new FrameworkPropertyMetadata(Brushes.DarkBlue,new PropertyChangedCallback(OnBackgroundChangedCallBack)));
        /// <summary>
        /// Shared by CadBackground and ColorSelected and told apart by property name. It acts only
        /// when both the old and the new value are SolidColorBrushes with different colors; alpha
        /// is dropped.
        /// </summary>
        private static void OnBackgroundChangedCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {

            var d = sender as CadDrawControl3D0;
            if (d != null)
            {
                SolidColorBrush? bNew = e.NewValue as SolidColorBrush;
                SolidColorBrush? bOld = e.OldValue as SolidColorBrush;
                if (bNew != null && bOld != null && !Color.Equals(bNew.Color, bOld.Color))
                {
                    // Byte channels become 0..1 floats, so R=51 gives 0.2.
                    float r = (float)bNew.Color.R / 255;
                    float g = (float)bNew.Color.G / 255;
                    float b = (float)bNew.Color.B / 255;
                    if (e.Property.Name == "CadBackground")
                    {
                        d.clrBackground = new SharpDX.Color(r, g, b);
                    }
                    if (e.Property.Name == "ColorSelected")
                    {
                        d.clrSelected = new SharpDX.Vector4(r, g, b, 1.0f);
                    }
                    d.Draw();
                }
            }
        }

        /// <summary>
        /// Its DarkBlue default is never copied into clrSelected, which stays red until this
        /// property changes.
        /// </summary>
        public Brush ColorSelected
        {
            get => (Brush)GetValue(ColorSelectedProperty);
            set => SetValue(ColorSelectedProperty, value);
        }
        public static readonly DependencyProperty ColorSelectedProperty =
            DependencyProperty.Register("ColorSelected", typeof(Brush), typeof(CadDrawControl3D0), new FrameworkPropertyMetadata(Brushes.DarkBlue,new PropertyChangedCallback(OnBackgroundChangedCallBack)));

        public ulong DisplayMask
        {
            get => (ulong)GetValue(DisplayMaskProperty);
            set => SetValue(DisplayMaskProperty, value);
        }
        /// <summary>
        /// Shared by three mask properties: the two display masks redraw, while SelectMask is only
        /// stored.
        /// </summary>
        private static void DisplayMaskCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {

            var d = sender as CadDrawControl3D0;
            if (d != null)
            {
                if (e.Property.Name == "DisplayMask")
                {
                    d.uiDispMask = (ulong) e.NewValue;
                    d.Draw();
                }
                if (e.Property.Name == "DisplayTextMask")
                {
                    d.uiDispTextMask = (ulong)e.NewValue;
                    d.Draw();
                }
                if (e.Property.Name == "SelectMask")
                {
                    d.uiSelectMask = (ulong)e.NewValue;
                }
            }
        }
        /// <summary>
        /// All bits set by default, so every layer is shown.
        /// </summary>
        public static readonly DependencyProperty DisplayMaskProperty =
            DependencyProperty.Register("DisplayMask", typeof(ulong), typeof(CadDrawControl3D0), new FrameworkPropertyMetadata(ulong.MaxValue, new PropertyChangedCallback(DisplayMaskCallBack)));

        public ulong DisplayTextMask
        {
            get => (ulong)GetValue(DisplayTextMaskProperty);
            set => SetValue(DisplayTextMaskProperty, value);
        }
        /// <summary>
        /// Zero by default, so no text layer is shown until bits are set.
        /// </summary>
        public static readonly DependencyProperty DisplayTextMaskProperty =
            DependencyProperty.Register("DisplayTextMask", typeof(ulong), typeof(CadDrawControl3D0), new FrameworkPropertyMetadata(ulong.MinValue, new PropertyChangedCallback(DisplayMaskCallBack)));

        public ulong SelectMask
        {
            get => (ulong)GetValue(SelectMaskProperty);
            set => SetValue(SelectMaskProperty, value);
        }
        public static readonly DependencyProperty SelectMaskProperty =
            DependencyProperty.Register("SelectMask", typeof(ulong), typeof(CadDrawControl3D0), new FrameworkPropertyMetadata(ulong.MaxValue, new PropertyChangedCallback(DisplayMaskCallBack)));

        /// <summary>
        /// Stored as a float tuple; the callback copies it into posFixation_ and redraws, and
        /// posFixation is the read-only vector form.
        /// </summary>
        public (float,float,float) PosFixation
        {
            get => ((float, float, float))GetValue(PosFixationProperty);
            set => SetValue(PosFixationProperty, value);
        }
        public SharpDX.Vector3 posFixation
        {
            get => posFixation_;
        }
        public static readonly DependencyProperty PosFixationProperty =
            DependencyProperty.Register("PosFixation", typeof((float,float,float)), typeof(CadDrawControl3D0), new FrameworkPropertyMetadata((0f,0f, 0f), (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
            {
                CadDrawControl3D0? c = sender as CadDrawControl3D0;
                c.posFixation_.X = (((float, float, float))e.NewValue).Item1;
                c.posFixation_.Y = (((float, float, float))e.NewValue).Item2;
                c.posFixation_.Z = (((float, float, float))e.NewValue).Item3;
                c.Draw();
            }));

        public (float, float, float) PosEye
        {
            get => ((float, float, float))GetValue(PosEyeProperty);
            set => SetValue(PosEyeProperty, value);
        }
        public SharpDX.Vector3 posEye
        {
            get=>posEye_;
        }

        /// <summary>
        /// The (100,100,100) default does not trigger the callback, so posEye_ keeps its own
        /// initial value until PosEye is set.
        /// </summary>
        public static readonly DependencyProperty PosEyeProperty =
            DependencyProperty.Register("PosEye", typeof((float, float, float)), typeof(CadDrawControl3D0), new FrameworkPropertyMetadata((100f, 100f, 100f), (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
            {
                CadDrawControl3D0? c = sender as CadDrawControl3D0;
                c.posEye_.X = (((float, float, float))e.NewValue).Item1;
                c.posEye_.Y = (((float, float, float))e.NewValue).Item2;
                c.posEye_.Z = (((float, float, float))e.NewValue).Item3;
                c.Draw();
            }));
        /// <summary>
        /// Changing either clip plane only triggers a redraw; cbD3DRender reads the values when it
        /// builds the projection.
        /// </summary>
        public float ClipNear
        {
            get => (float)GetValue(ClipNearProperty);
            set => SetValue(ClipNearProperty, value);
        }
        public static readonly DependencyProperty ClipNearProperty =
            DependencyProperty.Register("ClipNear", typeof(float), typeof(CadDrawControl3D0), new FrameworkPropertyMetadata(0.001f, (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
            {
                CadDrawControl3D0? c = sender as CadDrawControl3D0;
                c.Draw();
            }));

        public float ClipFar
        {
            get => (float)GetValue(ClipFarProperty);
            set => SetValue(ClipFarProperty, value);
        }
        public static readonly DependencyProperty ClipFarProperty =
            DependencyProperty.Register("ClipFar", typeof(float), typeof(CadDrawControl3D0), new FrameworkPropertyMetadata(100f, (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
            {
                CadDrawControl3D0? c = sender as CadDrawControl3D0;
                c.Draw();
            }));

        /// <summary>
        /// World units per pixel in the orthographic projection, 1 by default. DoFit and DoCenter
        /// set it, and every change redraws.
        /// </summary>
        public float ScaleDotPerMilli
        {
            get => (float)GetValue(ScaleDotPerMilliProperty);
            set => SetValue(ScaleDotPerMilliProperty, value);
        }
        public static readonly DependencyProperty ScaleDotPerMilliProperty =
            DependencyProperty.Register("ScaleDotPerMilli", typeof(float), typeof(CadDrawControl3D0), new FrameworkPropertyMetadata(1f, (DependencyObject sender, DependencyPropertyChangedEventArgs e) =>
            {
                CadDrawControl3D0? c = sender as CadDrawControl3D0;
                c.Draw();
            }));
        #endregion
    }
}
