/*
 * Draws 2D content off screen and gives WPF a finished bitmap. Direct2D renders into a GPU
 * texture; the pixels are copied through a CPU-readable staging texture into a System.Drawing
 * bitmap, which is converted to a WPF ImageSource and passed to cbD2DRendered.
 * CreateDeviceAndResources builds the device, both textures, the render target and the bitmap at
 * one size. SetPixelSize rebuilds all of them at the new size and renders at once. RequestRender
 * calls onRender synchronously and passes isNewSurface as true only for the first render after
 * each rebuild. The shared CallbackParam2D is refilled on every rebuild so callbacks see the
 * current objects.
 */
using System;
using System.Drawing.Imaging;
using System.Windows;

using Microsoft.Wpf.Interop.DirectX;

using SharpDX.D3DCompiler;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using SharpDX.DXGI;

namespace ObdaTro
{
   public class UCD3DImage2D_Type2 : IUCD3DImage, IDisposable
   {
      /// <summary>
      /// Size of the current textures and bitmap; onRender copies exactly height rows of width
      /// times 4 bytes from the texture into the bitmap.
      /// </summary>
      private int width = 0;
      private int height = 0;

      Log debugLog;
      CallbackParam2D paramCallback;

      #region 変数

      DriverType _driverType;

      SharpDX.Direct3D11.Device _device;
      RenderTarget _RenderTarget2D = null;
      SharpDX.Direct2D1.Factory _Factory2D = null;
      SharpDX.DirectWrite.Factory _FactoryDWrite = null;

      IntPtr _Handle;
      protected SwapChain _SwapChain;

      /// <summary>
      /// Render target texture for Direct2D, a staging copy the CPU can map, and the bitmap that
      /// receives the pixels; all three share width and height and are replaced together.
      /// </summary>
      internal Texture2D renderTargetTexture = null;
      internal Texture2D renderStagingTexture = null;
      internal System.Drawing.Bitmap bitmap = null;


      #endregion

      #region プロパティ

      #region コールバック
      public CBD2DDeviceCreate cbD2DDeviceCreate
      {
         get;
         set;
      }
      public CBD2DDeviceDestroy cbD2DDeviceDestroy
      {
         get;
         set;
      }
      public CBD2DRendered cbD2DRendered
      {
         get;
         set;
      }
      public CBD2DRender cbD2DRender
      {
         get;
         set;
      }
      public CBDeviceError cbD2DDeviceError
      {
         get;
         set;
      }

      #endregion

      public SharpDX.Direct3D11.Device Device
      {
         get
         {
            return _device;
         }
      }      
      public RenderTarget RenderTarget2D
      {
         get
         {
            return _RenderTarget2D;
         }
      }
      public SharpDX.Direct2D1.Factory Factory2D
      {
         get
         {
            return _Factory2D;
         }
      }
      public SharpDX.DirectWrite.Factory FactoryDWrite
      {
         get
         {
            return _FactoryDWrite;
         }
      }
 
      protected IntPtr DisplayHandle
      {
         get
         {
            return _Handle;
         }
      }

      #endregion

      /// <summary>
      /// True until the first render after a rebuild, so cbD2DRender is told it is drawing on fresh
      /// resources.
      /// </summary>
      bool isNewSurface = true;

      // マネージドコードのビットマップはGDI操作のイベントを取得出来ない様なので
      // アンマネージドを使用して削除する
      [System.Runtime.InteropServices.DllImport("gdi32.dll")]
      private static extern bool DeleteObject(IntPtr hObject);

      public UCD3DImage2D_Type2(
                            ICallbackParam2D paramCallback,
                            IntPtr _DisplayHandle,
                               CBD2DDeviceCreate cbD2DDeviceCreate,
                            CBD2DDeviceDestroy cbD2DDeviceDestroy,
                            CBDeviceError cbD2DDeviceError,
                            CBD2DRender cbD2DRender,
                            CBD2DRendered cbD2DRendered
      )
      {
         // The cast means the caller must pass a CallbackParam2D; any other ICallbackParam2D makes
         // the constructor throw InvalidCastException.
         this.paramCallback = (CallbackParam2D)paramCallback;

         debugLog = new Log(cbD2DDeviceError);

         _Handle = _DisplayHandle;

         this.cbD2DDeviceCreate = cbD2DDeviceCreate;
         this.cbD2DDeviceDestroy = cbD2DDeviceDestroy;
         this.cbD2DDeviceError = cbD2DDeviceError;
         this.cbD2DRender = cbD2DRender;
         this.cbD2DRendered = cbD2DRendered;

         Initialize();
      }

      private void Initialize()
      {
         // Starts at 8 by 8; SetPixelSize later rebuilds everything at the real size.
         CreateDeviceAndResources(8, 8);
      }

      // デバイスとリソースを（再）初期化
      private void CreateDeviceAndResources(int width, int height)
      {
         debugLog.DebugLog("CreateDeviceAndResources Enter\n");

         // Everything is released first, and cbD2DDeviceDestroy fires, even on the first call.
         DisposeResources();

         // Stored before the try, so the fields hold the new size even when creation fails below.
         this.width = width;
         this.height = height;

         try
         {
            SwapChainDescription desc = new SwapChainDescription()
            {
               BufferCount = 1,
               ModeDescription = new ModeDescription(width, height,
                                       new Rational(60, 1), Format.R8G8B8A8_UNorm),
               IsWindowed = true,
               OutputHandle = DisplayHandle,
               SampleDescription = new SampleDescription(1, 0),
               SwapEffect = SwapEffect.Discard,
               Usage = Usage.RenderTargetOutput
            };

            // Driver types are tried in the order of Common.driverTypes. The window association
            // sits inside the try, so a failure there also counts as a failed attempt for that
            // driver type. Only the last exception is kept, and it is rethrown when no device
            // exists.
            Exception exException = null;
            _driverType = DriverType.Unknown;

            // HardWareを試して、駄目ならWrapを試す
            foreach (DriverType driverType in Common.driverTypes)
            {
               exException = null;
               try
               {
                  SharpDX.Direct3D11.Device.CreateWithSwapChain( driverType,
                                           SharpDX.Direct3D11.DeviceCreationFlags.BgraSupport, Common.featureLevels, desc,
                            out _device, out _SwapChain);

                  _SwapChain.GetParent<SharpDX.DXGI.Factory>().MakeWindowAssociation(DisplayHandle, WindowAssociationFlags.IgnoreAll);

                  _driverType = driverType;
                  break;

               }
               catch (Exception ex)
               {
                  exException = ex;
               }
            }

            if( exException != null && _device == null)
            {
               throw exException;
            }

            _Factory2D = new SharpDX.Direct2D1.Factory();
            _FactoryDWrite = new SharpDX.DirectWrite.Factory();

            // 2Dの描画に使うテクスチャを作る
            Texture2DDescription reagentDesc = new Texture2DDescription();
            // Default usage with render-target and shader-resource binding lets Direct2D draw into
            // this texture. B8G8R8A8 is the byte order of the Direct2D pixel format below and also
            // the in-memory order of a GDI 32bpp ARGB bitmap, so rows can later be copied byte for
            // byte.
            reagentDesc.Width = width;
            reagentDesc.Height = height;
            reagentDesc.MipLevels = 1;
            reagentDesc.ArraySize = 1;
            reagentDesc.Format = Format.B8G8R8A8_UNorm;
            reagentDesc.Usage = ResourceUsage.Default;
            reagentDesc.SampleDescription = new SampleDescription(1, 0);
            reagentDesc.BindFlags = BindFlags.RenderTarget | BindFlags.ShaderResource;
            reagentDesc.CpuAccessFlags = CpuAccessFlags.None;
            reagentDesc.OptionFlags = ResourceOptionFlags.None;
            renderTargetTexture = new Texture2D(Device, reagentDesc);

            // The same description is reused for the staging copy with staging usage, CPU read
            // access and no binding, which is what mapping it for reading in onRender requires.
            reagentDesc.Usage = ResourceUsage.Staging;
            reagentDesc.BindFlags = BindFlags.None;
            reagentDesc.CpuAccessFlags = CpuAccessFlags.Read;
            renderStagingTexture = new Texture2D(Device, reagentDesc);

            // This surface reference is needed only to build the render target over the texture
            // and is released right after.
            Surface surface = renderTargetTexture.QueryInterface<Surface>();

            // 2Dレンダーターゲットを作成
            _RenderTarget2D = new RenderTarget(Factory2D, surface,
                  new RenderTargetProperties(new SharpDX.Direct2D1.PixelFormat(Format.B8G8R8A8_UNorm, SharpDX.Direct2D1.AlphaMode.Ignore)));
            surface.Dispose();

            RenderTarget2D.AntialiasMode = AntialiasMode.Aliased;
            RenderTarget2D.TextAntialiasMode = SharpDX.Direct2D1.TextAntialiasMode.Aliased;

            // 32bpp ARGB uses 4 bytes per pixel, the same as a texture row.
            bitmap = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            paramCallback.RenderTarget2D = RenderTarget2D;
            paramCallback.Factory2D = Factory2D;
            paramCallback.FactoryDWrite = FactoryDWrite;
            paramCallback.Device = Device;
            paramCallback.context = Device.ImmediateContext;

            if( cbD2DDeviceCreate != null )
            {
               cbD2DDeviceCreate(this, paramCallback);
            }
            // Marks the next render as the first one on these resources.
            isNewSurface = true;
            debugLog.DebugLog("CreateDeviceAndResources Exit\n");

         }
         catch (Exception ex)
         {
            // Any failure while building lands here; resources created after the failing step stay
            // null, and RequestRender then does nothing while the render target is null.
            cbD2DDeviceError(this, ex, "デバイス初期化\n");
            debugLog.RaiseViewErrorView("デバイス初期化\n", ex);
         }
      }

      // デバイスとリソースを解放する
      private void DisposeResources()
      {
         if( cbD2DDeviceDestroy != null )
         {
            cbD2DDeviceDestroy(this, paramCallback);
         }

         // Utilities.Dispose also nulls the reference. GPU textures and the bitmap go first, then
         // the render target, factories, swap chain and device.
         if (bitmap != null)
         {
            SharpDX.Utilities.Dispose(ref bitmap);

         }
         bitmap = null;

         if (renderTargetTexture != null)
         {
            SharpDX.Utilities.Dispose(ref renderTargetTexture);
         }
         renderTargetTexture = null;

         if (renderStagingTexture != null)
         {
            SharpDX.Utilities.Dispose(ref renderStagingTexture);
         }
         renderStagingTexture = null;
         
         _RenderTarget2D?.Dispose();
         _RenderTarget2D = null;

         _FactoryDWrite?.Dispose();
         _FactoryDWrite = null;

         _Factory2D?.Dispose();
         _Factory2D = null;

         _SwapChain?.Dispose();
         _SwapChain = null;

         _device?.Dispose();
         _device = null;
      }

      // サイズを変更
      public void SetPixelSize(int width, int height)
      {
         // Rebuilds the device and every resource at the new size and renders immediately, so each
         // size change re-creates the whole device.
         CreateDeviceAndResources(width, height);
         RequestRender();
      }

      //  レンダリング要求    リソース
      public void RequestRender()
      {
         // Does nothing when no render target exists. Otherwise it renders synchronously and
         // clears the flag whether or not drawing succeeded.
         if (RenderTarget2D != null)
         {
            onRender(IntPtr.Zero, isNewSurface);
            isNewSurface =  false;
         }
      }

      // 描画時の挙動をカスタマイズ
      private void onRender(IntPtr pIUnknown, bool isNewSurface)
      {
         debugLog.DebugLog("onRender Enter\n");
         try
         {
            try
            {
               // Drawing errors are caught on their own, so the readback below still runs and
               // delivers whatever the texture holds.
               RenderTarget2D.BeginDraw();
               cbD2DRender(this, paramCallback, isNewSurface);
               RenderTarget2D.EndDraw();

               _device.ImmediateContext.Flush();
               debugLog.DebugLog("onRender Exit\n");
            }
            catch (Exception ex)
            {
               cbD2DDeviceError(this, ex, "OnRender\n");
               debugLog.RaiseViewErrorView("OnRender\n", ex);
            }
            // 描画が変更された時呼ばれる 

            // テクスチャをステージングリソースにコピー
            if (cbD2DRendered != null)
            {
               // Readback runs only when cbD2DRendered is set; without it the frame is drawn but
               // never copied. CopyResource needs matching size and format, which holds because
               // both textures come from one description. Mapping with no flags waits for the GPU
               // copy to finish and then gives a data pointer and RowPitch for subresource 0.
               Device.ImmediateContext.CopyResource(renderTargetTexture, renderStagingTexture);

               // マッピングするデバイスを取得
               SharpDX.DataBox mapSource = Device.ImmediateContext.MapSubresource(renderStagingTexture, 0, MapMode.Read, SharpDX.Direct3D11.MapFlags.None);

               // 実際にimageへ表示するビットマップデータ
               System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bitmap.PixelFormat);

               // 先頭アドレス
               IntPtr sourceData = mapSource.DataPointer;

               // マッピングに使用するビットマップのアドレスの初期化
               IntPtr targetData = bitmapData.Scan0;

               System.Windows.Media.ImageSource imageSource;

               // Copies row by row because the texture's RowPitch and the bitmap's Stride can each
               // exceed width * 4; for width 100, 400 bytes are copied per row, then each pointer
               // advances by its own pitch.
               for (int i = 0; i < height; i++)
               {
                  // Direct2Dで生成するビットマップのデータのサイズ
                  SharpDX.Utilities.CopyMemory(targetData, sourceData, width * 4);

                  // テクスチャ / ビットマップの次の行のデータへ
                  sourceData = IntPtr.Add(sourceData, mapSource.RowPitch);
                  targetData = IntPtr.Add(targetData, bitmapData.Stride);
               }

               // ビットマップのマッピング終了
               bitmap.UnlockBits(bitmapData);

               // ステージングリソースのマッピングを解除
               Device.ImmediateContext.UnmapSubresource(renderStagingTexture, 0);

               // The bitmap is unlocked and the staging texture unmapped before conversion, which
               // returns the staging texture to the GPU.
               imageSource = null;
               IntPtr hBitmap = IntPtr.Zero;
               // GetHbitmap makes a new GDI bitmap that the managed Bitmap does not track, so it
               // is deleted through gdi32 in finally, even when the conversion throws.
               try
               {
                  // GDIのビットマップをWPFのビットマップへ
                  hBitmap = bitmap.GetHbitmap();
                  imageSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero
                           , System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
               }
               finally
               {
                  // GDIビットマップを削除
                  if (hBitmap != IntPtr.Zero)
                  {
                     DeleteObject(hBitmap);
                  }
               }
               // Only a successful conversion is passed to the client.
               if (imageSource != null)
               {
                  cbD2DRendered(this, paramCallback, imageSource);
               }
            }
         }
         catch (Exception ex)
         {
            // Catches readback failures, such as a failed map or lock, and reports them with the
            // same stage text as drawing errors.
            cbD2DDeviceError(this, ex, "OnRender\n");
            debugLog.RaiseViewErrorView("OnRender\n", ex);
         }
      }

      // 終了処理
      public void Dispose()
      {
         // Releases everything CreateDeviceAndResources made, notifying cbD2DDeviceDestroy first.
         DisposeResources();
      }
   }
}
