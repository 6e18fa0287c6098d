/*
 * Renders Direct3D 11 into an offscreen texture and gives WPF a bitmap copy of each frame. Device
 * setup creates a device with a swap chain on the window handle, a B8G8R8A8 render target texture
 * with a CPU-readable staging twin, a depth buffer and a GDI+ bitmap. It puts the shared objects
 * into CallbackParam3D, binds the targets and calls the create callback. RequestRender runs
 * onRender synchronously: clear depth, call the render callback, then, if a rendered callback is
 * set, read the texture back into the bitmap and pass it on as a BitmapSource. SetPixelSize
 * rebuilds everything at the new size and renders.
 */
using System;
using System.Runtime.InteropServices;
using SharpDX.DXGI;
using SharpDX.Direct3D11;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.D3DCompiler;
using System.Windows.Media;
using System.Windows;

using System.Windows.Interop;
using System.Drawing;
using System.Windows.Media.Imaging;

namespace ObdaTro
{
    public class UCD3DImage3D_Type2 : IDisposable, IUCD3DImage
    {
        private int width;
        private int height;
        private Log debugLog;
        /// <summary>
        /// Cast once in the constructor; passing any other ICallbackParam3D implementation throws
        /// InvalidCastException there.
        /// </summary>
        private CallbackParam3D paramCallback;

        private DriverType _driverType;
        private SharpDX.Direct3D11.Device _device;

        internal CompilationResult effectShderByteCode;

        internal Texture2D depthBuffer;
        internal DepthStencilView depthView;

        /// <summary>
        /// Created together with the device. Frames are drawn to renderTargetTexture, not to this
        /// swap chain.
        /// </summary>
        internal SwapChain _swapChain;
        internal Texture2D renderTargetTexture;
        /// <summary>
        /// A staging copy of renderTargetTexture that the CPU can map for reading.
        /// </summary>
        internal Texture2D renderStagingTexture;
        /// <summary>
        /// A 32bpp ARGB GDI+ bitmap with the same size as the textures; onRender copies each frame
        /// into it.
        /// </summary>
        internal Bitmap bitmap;

        private IntPtr _Handle = System.IntPtr.Zero;

        /// <summary>
        /// Frees the HBITMAP that Bitmap.GetHbitmap creates in onRender.
        /// </summary>
        [DllImport("gdi32.dll", CharSet = CharSet.Auto)]
        public static extern bool DeleteObject(IntPtr hObject);

        public CBD3DRender cbD3DRender { get; set; }
        public CBD3DDeviceCreate cbD3DDeviceCreate { get; set; }
        public CBD3DDeviceDestroy cbD3DDeviceDestroy { get; set; }
        public CBD3DRendered cbD3DRendered { get; set; }

        public SharpDX.Direct3D11.Device Device { get { return _device; } }


        protected IntPtr DisplayHandle { get { return _Handle; } }

        /// <summary>
        /// Callbacks are stored before Initialize, which builds the device and calls the create
        /// callback.
        /// </summary>
        public UCD3DImage3D_Type2(ICallbackParam3D paramCallback, 
            IntPtr _DisplayHandle, 
            CBD3DDeviceCreate cbD3DDeviceCreate, 
            CBD3DDeviceDestroy cbD3DDeviceDestroy,
            CBDeviceError cbD3DDeviceError, 
            CBD3DRender cbD3DRender,
            CBD3DRendered cbD3DRendered)
        {
            this.paramCallback = (CallbackParam3D)paramCallback;
            debugLog = new Log(cbD3DDeviceError);

            _Handle = _DisplayHandle;
            this.cbD3DDeviceCreate = (cbD3DDeviceCreate);
            this.cbD3DDeviceDestroy = (cbD3DDeviceDestroy);
            this.cbD3DRender = (cbD3DRender);
            this.cbD3DRendered = (cbD3DRendered);

            Initialize();
        }

        private void Initialize()
        {
            // Starts at 8×8, the same minimum that SetPixelSize enforces.
            CreateDeviceAndResources(8, 8);
        }

        // DirectX初期化
        private void CreateDeviceAndResources(int width, int height)
        {
            debugLog.DebugLog("CreateDeviceAndResources Enter" + "\n");

            // Runs before the new size is stored, so the destroy callback sees the old resources.
            DisposeResources();
            this.width = width;
            this.height = height;

            try
            {
                SharpDX.Configuration.EnableObjectTracking = true;
                // One windowed buffer of width × height in R8G8B8A8, discarded on present, bound
                // to DisplayHandle.
                SwapChainDescription desc = new SwapChainDescription
                {
                    BufferCount = 1,
                    ModeDescription = new ModeDescription(width, height, new Rational(60, 1), Format.R8G8B8A8_UNorm),
                    IsWindowed = true,
                    OutputHandle = DisplayHandle,
                    SampleDescription = new SampleDescription(1, 0),
                    SwapEffect = SwapEffect.Discard,
                    Usage = Usage.RenderTargetOutput
                };

                System.Exception lastError = null;

                _driverType = DriverType.Unknown;
                // Each pass calls CreateWithSwapChain with the arguments shown; on success it
                // records the loop's driverType and stops. A failure keeps only the latest
                // exception.
                foreach(DriverType driverType in Common.driverTypes)
                {
                    lastError = null;
                    try
                    {
                        // The next call associates the window with IgnoreAll, so DXGI does not act
                        // on that window's messages such as Alt+Enter.
                        SharpDX.Direct3D11.Device.CreateWithSwapChain(DriverType.Hardware, DeviceCreationFlags.BgraSupport, Common.featureLevels, desc, out _device, out _swapChain);
                        ((SharpDX.DXGI.DXGIObject)_swapChain).GetParent<Factory>().MakeWindowAssociation(DisplayHandle, WindowAssociationFlags.IgnoreAll);
                        _driverType = driverType;
                        break;
                    }
                    catch(System.Exception ex)
                    {
                        lastError = ex;
                    }
                }
                // Rethrown only if no pass produced a device, and then reported by the outer
                // catch.
                if (lastError != null && _device == null)
                    throw lastError;

                paramCallback.Device = Device;
                paramCallback.context = Device.ImmediateContext;
                paramCallback.context.InputAssembler.PrimitiveTopology = PrimitiveTopology.TriangleList;


                // onRender binds the constant buffer to this effect's "ConstantBuffer" each frame;
                // the buffer is 352 bytes, the size of STConstantBuffer3D.
                CompilationResult bytecode = Common.CompleShader();
                paramCallback.effect = new SharpDX.Direct3D11.Effect(Device, bytecode);

                paramCallback.contantBuffer = new SharpDX.Direct3D11.Buffer(Device, Utilities.SizeOf<STConstantBuffer3D>(), ResourceUsage.Default, BindFlags.ConstantBuffer, CpuAccessFlags.None, ResourceOptionFlags.None, 0);

                // B8G8R8A8 has the same byte order as GDI+ Format32bppArgb in memory (B, G, R, A),
                // so rows can be copied to the bitmap unchanged.
                Texture2DDescription resDesc = new Texture2DDescription()
                {
                    Width = width,
                    Height = height,
                    MipLevels = 1,
                    ArraySize = 1,
                    Format = SharpDX.DXGI.Format.B8G8R8A8_UNorm,
                    Usage = ResourceUsage.Default,
                    SampleDescription = new SampleDescription(1, 0),
                    BindFlags = BindFlags.RenderTarget | BindFlags.ShaderResource,
                    CpuAccessFlags = CpuAccessFlags.None,
                    OptionFlags = ResourceOptionFlags.None
                };

                renderTargetTexture = new Texture2D(Device, resDesc);
                // The callbacks draw through this view; it is stored on the shared parameter so
                // that they can reach it.
                paramCallback.rt = new RenderTargetView(_device, renderTargetTexture);


                // StagingTexture
                resDesc.Usage = ResourceUsage.Staging;
                // The same description is reused for the staging copy; with no bind flags and CPU
                // read access, it can be mapped after CopyResource.
                resDesc.BindFlags = BindFlags.None;
                resDesc.CpuAccessFlags = CpuAccessFlags.Read;
                renderStagingTexture = new Texture2D(Device, resDesc);


                // Setup targets and viewport for rendering
                Device.ImmediateContext.Rasterizer.SetViewport(new Viewport(0, 0, width, height, 0.0f, 1.0f));

                // Sized and sampled like the render target, because a depth-stencil view bound
                // beside it must match it.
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

                // Targets are bound here only. onRender does not set them again, so each frame
                // draws to whatever is bound when it runs.
                Device.ImmediateContext.OutputMerger.SetTargets(depthView, paramCallback.rt);

                // Sized once per device setup, so it always matches the staging texture that the
                // row copy reads.
                bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                // Called last, so the callback sees every resource built above.
                if (this.cbD3DDeviceCreate != null)
                {
                    // デバイス作成初期化処理
                    this.cbD3DDeviceCreate(this, paramCallback);
                }

                debugLog.DebugLog("CreateDeviceAndResources Exit" + "\n");
            }
            catch (System.Exception ex)
            {
                // Reported, not rethrown; a failure partway leaves some fields null for later
                // calls.
                debugLog.RaiseViewErrorView("デバイス初期化", ex);
            }

        }

        /// <summary>
        /// The destroy callback runs first, while resources still exist. Each object is then
        /// disposed and its field nulled, so repeating this skips disposals already done.
        /// </summary>
        private void DisposeResources()
        {
            if (cbD3DDeviceDestroy != null)
                // デバイスリソース解放前の処理
                cbD3DDeviceDestroy(this, paramCallback);

            if (paramCallback.contantBuffer != null)
                paramCallback.contantBuffer.Dispose();
            paramCallback.contantBuffer = null;

            if (depthBuffer != null)
                Utilities.Dispose<Texture2D>(ref depthBuffer);
            depthBuffer = null;
            if (depthView != null)
                Utilities.Dispose<DepthStencilView>(ref depthView);
            depthView = null;

            if (paramCallback.rt != null)
                paramCallback.rt.Dispose();
            paramCallback.rt = null;

            if (paramCallback.effect != null)
                paramCallback.effect.Dispose();
            paramCallback.effect = null;


            if (Device != null)
                Utilities.Dispose<SharpDX.Direct3D11.Device>(ref _device);
            _device = null;


            if (bitmap != null)
                Utilities.Dispose<Bitmap>(ref bitmap);
            bitmap = null;

            if (renderTargetTexture != null)
                Utilities.Dispose<Texture2D>(ref renderTargetTexture);
            renderTargetTexture = null;
            if (renderStagingTexture != null)
                Utilities.Dispose<Texture2D>(ref renderStagingTexture);
            renderStagingTexture = null;

            if (_swapChain != null)
                Utilities.Dispose<SwapChain>(ref _swapChain);
            _swapChain = null;


            if (depthBuffer != null)
                Utilities.Dispose<Texture2D>(ref depthBuffer);
            depthBuffer = null;
            if (depthView != null)
                Utilities.Dispose<DepthStencilView>(ref depthView);
            depthView = null;


            if (depthBuffer != null)
                Utilities.Dispose<Texture2D>(ref depthBuffer);
            depthBuffer = null;
            if (depthView != null)
                Utilities.Dispose<DepthStencilView>(ref depthView);
            depthView = null;

        }

        /// <summary>
        /// Renders synchronously, always passing isNewSurface as true and no surface pointer.
        /// </summary>
        public void RequestRender()
        {
            onRender(IntPtr.Zero, true);
        }

        /// <summary>
        /// Needs a built device and effect. cbD3DRender is called without a null check, so it must
        /// be set.
        /// </summary>
        private void onRender(IntPtr pIUnknown, bool isNewSurface)
        {
            debugLog.DebugLog("onRender Enter" + "\n");

            // Rebinds the shared constant buffer to the effect's "ConstantBuffer" before every
            // frame.
            paramCallback.effect.GetConstantBufferByName("ConstantBuffer").SetConstantBuffer(paramCallback.contantBuffer);

            // 前の情報をクリア
            Device.ImmediateContext.ClearDepthStencilView(depthView, DepthStencilClearFlags.Depth, 1.0f, 0);

            // 描画処理
            cbD3DRender(this, paramCallback, isNewSurface);

            // The GPU read-back and the bitmap conversion happen only when someone receives the
            // result.
            if (cbD3DRendered != null)
            {
                // CPU側で見れるように
                Device.ImmediateContext.CopyResource(renderTargetTexture, renderStagingTexture);
                // CopyResource queues a GPU copy into the staging texture; mapping it for reading
                // then gives the CPU the finished pixels.
                DataBox mapSource = Device.ImmediateContext.MapSubresource(renderStagingTexture, 0, MapMode.Read, SharpDX.Direct3D11.MapFlags.None);

                // ビットマップ作成
                var boundsRect = new System.Drawing.Rectangle(0, 0, width, height);
                // Locks the whole bitmap for writing in its own pixel format.
                System.Drawing.Imaging.BitmapData mapDest = bitmap.LockBits(boundsRect, System.Drawing.Imaging.ImageLockMode.WriteOnly, bitmap.PixelFormat);

                // Copy pixels from staging texture to GDI bitmap
                IntPtr sourcePtr = mapSource.DataPointer;
                IntPtr destPtr = mapDest.Scan0;
                // Rows are copied one at a time because RowPitch may include padding past width ×
                // 4. At width 100, each row copies 400 bytes; the source pointer then moves by
                // RowPitch and the destination by Stride, which is 400 for this format.
                for (int y = 0; y < height; y++)
                {
                    // Copy a single line 
                    Utilities.CopyMemory(destPtr, sourcePtr, width * 4);
                    // Advance pointers
                    sourcePtr = IntPtr.Add(sourcePtr, mapSource.RowPitch);
                    destPtr = IntPtr.Add(destPtr, mapDest.Stride);
                }

                // Release source and dest locks
                bitmap.UnlockBits(mapDest);
                // Unmapped only after every row is copied, since the data pointer is valid only
                // while mapped.
                Device.ImmediateContext.UnmapSubresource(renderStagingTexture, 0);

                // ビットマップを表示用のフォーマットに変換
                ImageSource source = null;
                // GetHbitmap creates a GDI object that the finally block deletes once the
                // BitmapSource is made, even if the conversion throws.
                IntPtr hBitmap = IntPtr.Zero;
                try
                {
                    hBitmap = bitmap.GetHbitmap();
                    // Int32Rect.Empty takes the whole bitmap.
                    source = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    if (hBitmap != IntPtr.Zero) DeleteObject(hBitmap);
                }

                // Called only after a successful conversion.
                if (source != null)
                {
                    // 描画
                    cbD3DRendered(this, paramCallback, source);
                }
            }
        }

        /// <summary>
        /// Sizes are clamped to at least 8, so (0, 300) becomes 8×300. Each call then rebuilds the
        /// device and all resources, running the destroy and create callbacks, and renders one
        /// frame.
        /// </summary>
        public void SetPixelSize(int width, int height)
        {
            const int MIN_IMAGE_SIZE = 8;
            if (width < MIN_IMAGE_SIZE)
                width = MIN_IMAGE_SIZE;
            if (height < MIN_IMAGE_SIZE)
                height = MIN_IMAGE_SIZE;
            this.width = width;
            this.height = height;

            // A new device is made on every resize, so callbacks must recreate anything they built
            // on the old one.
            CreateDeviceAndResources(width, height);

            RequestRender();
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

        /// <summary>
        /// Same field layout as STConstantBuffer3D: 352 bytes.
        /// </summary>
        public struct STConstantBuffer
        {
            public SharpDX.Matrix matrixScale;      // スケール用行列
            public SharpDX.Matrix matrixRotate;      // 回転用行列
            public SharpDX.Matrix matrixWorld;      // ワールド行列
            public SharpDX.Matrix matrixRHProj;
            public SharpDX.Matrix matrixRHView;

            public Vector4 col;
            public Vector4 vLHLight;
        }
    }
}
