/*
 * Hosts Direct3D 11 rendering inside a WPF D3D11Image. The constructor stores the callbacks,
 * creates the image and builds the device at 8×8. Device setup fills the shared CallbackParam3D
 * with device, context, effect and constant buffer, calls the create callback, then hooks the
 * image's OnRender. When WPF asks for a frame, onRender wraps a new shared surface as the render
 * target and rebuilds the depth buffer if needed. On every frame it binds the targets, clears
 * depth, runs the render callback and flushes.
 */
using System;
using SharpDX.DXGI;
using SharpDX.Direct3D11;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.D3DCompiler;
using Microsoft.Wpf.Interop.DirectX;
using System.Windows.Media;
using System.Windows;

using System.Windows.Interop;

namespace ObdaTro
{
    public class UCD3DImage3D_Type1 : IDisposable, IUCD3DImage
    {
        private int width;
        private int height;
        /// <summary>
        /// Built from the device-error callback; it takes debug traces and receives the exceptions
        /// caught here instead of rethrowing them.
        /// </summary>
        private Log debugLog;
        /// <summary>
        /// Every write to it goes through a cast to CallbackParam3D, so any other ICallbackParam3D
        /// implementation makes device setup throw InvalidCastException.
        /// </summary>
        private ICallbackParam3D paramCallback;

        private DriverType _driverType;
        private SharpDX.Direct3D11.Device _device;

        /// <summary>
        /// Rebuilt in onRender whenever the image reports a new surface, at the width and height
        /// stored at that moment.
        /// </summary>
        internal Texture2D depthBuffer;
        internal DepthStencilView depthView;


        /// <summary>
        /// Given to the D3D11Image as its WindowOwner.
        /// </summary>
        private IntPtr _Handle = System.IntPtr.Zero;
        public ImageSource d3D11Image { get; set; }
        public CBD3DRender D3DRender { get; set; }
        public CBD3DDeviceCreate D3DDeviceCreate { get; set; }
        public CBD3DDeviceDestroy D3DDeviceDestroy { get; set; }
        public SharpDX.Direct3D11.Device Device { get { return _device; } }


        protected IntPtr DisplayHandle { get { return _Handle; } }

        /// <summary>
        /// The delegates are stored before Initialize because device setup calls the destroy and
        /// create callbacks straight away without a null check, so both must be non-null.
        /// </summary>
        public UCD3DImage3D_Type1(ICallbackParam3D paramCallback,
            IntPtr _DisplayHandle,
            CBD3DDeviceCreate cbD3DDeviceCreate,
            CBD3DDeviceDestroy cbD3DDeviceDestroy,
            CBDeviceError cbD3DDeviceError,
            CBD3DRender d3DRender)
        {
            this.paramCallback = paramCallback;
            debugLog = new Log(cbD3DDeviceError);

            _Handle = _DisplayHandle;
            D3DDeviceCreate = (cbD3DDeviceCreate);
            D3DDeviceDestroy = (cbD3DDeviceDestroy);
            D3DRender = (d3DRender);

            Initialize();
        }

        private void Initialize()
        {
            // The image must exist before device setup, because that step sets its WindowOwner and
            // OnRender.
            d3D11Image = new D3D11Image();
            // The 8×8 start size is replaced by whatever SetPixelSize later receives.
            CreateDeviceAndResources(8, 8);
        }

        // DirectX初期化
        private void CreateDeviceAndResources(int width, int height)
        {
            this.width = width;
            this.height = height;

            debugLog.DebugLog("CreateDeviceAndResources Enter" + "\n");

            // Runs before the new device is made, so calling this again releases the previous
            // device; the destroy callback fires even on the first call, when nothing has been
            // created yet.
            DisposeResources();
            try
            {
                // Turns on SharpDX's tracking of live COM objects.
                SharpDX.Configuration.EnableObjectTracking = true;
                System.Exception lastError = null;

                _driverType = DriverType.Unknown;
                // Driver types are tried in Common.driverTypes order, and the first that yields a
                // device stops the loop. lastError is reset on each pass, so it only holds the
                // latest failure.
                foreach (DriverType driverType in Common.driverTypes)
                {
                    lastError = null;
                    try
                    {
                        _device = new SharpDX.Direct3D11.Device(driverType, DeviceCreationFlags.None, Common.featureLevels);
                        _driverType = driverType;
                        break;
                    }
                    catch (System.Exception ex)
                    {
                        lastError = ex;
                    }
                }
                // Thrown only when every driver type failed; the outer catch reports it.
                if (lastError != null && _device == null)
                    throw lastError;

                ((CallbackParam3D)paramCallback).Device = Device;
                ((CallbackParam3D)paramCallback).context = Device.ImmediateContext;
                // Set once on the immediate context, so callbacks draw triangle lists unless they
                // change the topology themselves.
                paramCallback.context.InputAssembler.PrimitiveTopology = PrimitiveTopology.TriangleList;

                // onRender looks up "ConstantBuffer" in the effect built from this bytecode. The
                // constant buffer created next is sized by STConstantBuffer3D: 5 × 64 + 2 × 16 =
                // 352 bytes.
                CompilationResult bytecode = Common.CompleShader();
                ((CallbackParam3D)paramCallback).effect = new SharpDX.Direct3D11.Effect(Device, bytecode);

                ((CallbackParam3D)paramCallback).contantBuffer = new SharpDX.Direct3D11.Buffer(Device, Utilities.SizeOf<STConstantBuffer3D>(), ResourceUsage.Default, BindFlags.ConstantBuffer, CpuAccessFlags.None, ResourceOptionFlags.None, 0);


                // デバイス作成初期化処理
                D3DDeviceCreate(this, paramCallback);

                // The image is hooked after the create callback, so frames only arrive once the
                // callback's resources exist.
                if (d3D11Image != null)
                {
                    ((D3D11Image)d3D11Image).WindowOwner = (DisplayHandle);
                    ((D3D11Image)d3D11Image).OnRender = new Action<IntPtr, bool>(onRender);
                }

                // Passes the stored size to the image and asks for a frame, which reaches onRender
                // through the image.
                SetPixelSize(width, height);
                RequestRender();

                debugLog.DebugLog("CreateDeviceAndResources Exit" + "\n");
            }
            catch (System.Exception ex)
            {
                // Any failure here is reported rather than rethrown, which can leave the object
                // partly built, with _device possibly null.
                debugLog.RaiseViewErrorView("デバイス初期化", ex);
            }
        }

        /// <summary>
        /// The destroy callback runs first, while the device and shared resources are still alive.
        /// After that each object is disposed and its field nulled, so a second call skips those
        /// disposals, though the callback still runs.
        /// </summary>
        private void DisposeResources()
        {
            // デバイスリソース解放前の処理
            D3DDeviceDestroy(this, paramCallback);

            if (paramCallback.contantBuffer != null)
                paramCallback.contantBuffer.Dispose();
            paramCallback.contantBuffer = null;

            if (depthBuffer != null)
                Utilities.Dispose<Texture2D>(ref depthBuffer);
            depthBuffer = null;
            if (depthView != null)
                Utilities.Dispose<DepthStencilView>(ref depthView);
            depthView = null;

            // The view is created in onRender and owned by this class, even though it is stored on
            // the shared parameter.
            if (paramCallback.rt != null)
                paramCallback.rt.Dispose();
            ((CallbackParam3D)paramCallback).rt = null;

            if (paramCallback.effect != null)
                paramCallback.effect.Dispose();
            ((CallbackParam3D)paramCallback).effect = null;

            // The device is released last, after the objects created from it.
            if (Device != null)
                Utilities.Dispose<SharpDX.Direct3D11.Device>(ref _device);
            _device = null;
        }


        /// <summary>
        /// Only stores the size and forwards it to the image. The viewport and depth buffer take
        /// the new size when the image next calls onRender with isNewSurface set.
        /// </summary>
        public void SetPixelSize(int width, int height)
        {
            this.width = width;
            this.height = height;

            ((D3D11Image)d3D11Image)?.SetPixelSize(width, height);
        }

        public void RequestRender()
        {
            ((D3D11Image)d3D11Image)?.RequestRender();
        }

        /// <summary>
        /// WPF側からD3D11Imageの中間サーフェイスを取得してレンダーターゲットを作成する
        /// </summary>
        /// <param name="pIUnknown"></param>
        /// <param name="isNewSurface"></param>
        private void onRender(IntPtr pIUnknown, bool isNewSurface)
        {
            debugLog.DebugLog("onRender Enter" + "\n");

            if (isNewSurface)
            {
                // 新規サーフェス作成
                try
                {
                    // Old depth resources are dropped so they can be rebuilt at the current size.
                    Utilities.Dispose<Texture2D>(ref depthBuffer);
                    Utilities.Dispose<DepthStencilView>(ref depthView);

                    // Queries the surface as a DXGI resource; if that yields null, the frame is
                    // skipped.
                    SharpDX.DXGI.Resource resSurface_ = ComObject.As<SharpDX.DXGI.Resource>(pIUnknown);
                    if (resSurface_ == null)
                        return;

                    // The surface is opened on this device through its shared handle.
                    SharpDX.Direct3D11.Resource resSurface = Device.OpenSharedResource<SharpDX.Direct3D11.Resource>(resSurface_.SharedHandle);

                    // 上記で取得したサーフェイスを ID3D11RenderTargetView として作成する
                    if (paramCallback.rt != null)
                        paramCallback.rt.Dispose();
                    ((CallbackParam3D)paramCallback).rt = new RenderTargetView(Device, resSurface);
                    // The render target view keeps its own COM reference to the resource, so the
                    // local reference can be released here.
                    resSurface.Dispose();

                    // Setup targets and viewport for rendering
                    Device.ImmediateContext.Rasterizer.SetViewport(new Viewport(0, 0, width, height, 0.0f, 1.0f));

                    // Matches the viewport size; after SetPixelSize(640, 480) it is a 640×480 D32
                    // float depth buffer with stencil, single-sampled.
                    depthBuffer = new Texture2D(Device, new Texture2DDescription
                    {
                        Format = SharpDX.DXGI.Format.D32_Float_S8X24_UInt,
                        ArraySize = 1,
                        MipLevels = 1,
                        Width = width,
                        Height = height,
                        SampleDescription = new SampleDescription(1, 0),
                        Usage = ResourceUsage.Default,
                        BindFlags = BindFlags.DepthStencil,
                        CpuAccessFlags = CpuAccessFlags.None,
                        OptionFlags = ResourceOptionFlags.None
                    });
                    depthView = new DepthStencilView(Device, depthBuffer);
                }
                catch(System.Exception ex)
                {
                    // The frame is abandoned so that drawing never uses half-rebuilt targets.
                    debugLog.RaiseViewErrorView("onRender(isNewSurface)", ex);
                    return;
                }
            }

            // Runs on every frame, whether or not the surface is new.
            try
            {
                // 3D画面初期化処理
                paramCallback.effect.GetConstantBufferByName("ConstantBuffer").SetConstantBuffer(paramCallback.contantBuffer);

                // Draw object
                Device.ImmediateContext.OutputMerger.SetTargets(depthView, ((CallbackParam3D)paramCallback).rt);
                // Only depth is reset, to 1.0; the render target's colour is not cleared here.
                Device.ImmediateContext.ClearDepthStencilView(depthView, DepthStencilClearFlags.Depth, 1, 0);

                // 画面描画処理
                // レンダリング
                if (D3DRender != null)
                    D3DRender(this, paramCallback, isNewSurface);

                // Submits the queued commands before control returns to the image.
                Device.ImmediateContext.Flush();
            }
            catch (System.Exception ex)
            {
                debugLog.RaiseViewErrorView("onRender()", ex);
            }

        }
        #region IDisposable Support
        /// <summary>
        /// Goes through DisposeResources, so the destroy callback runs here too.
        /// </summary>
        public void Dispose()
        {
            DisposeResources();
        }
        #endregion
    }
}
