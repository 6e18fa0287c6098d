/*
 * Draws 2D content for WPF through D3D11Image: Direct2D renders directly into the shared surface
 * that D3D11Image supplies, so no pixels are read back to the CPU. The constructor stores the
 * callbacks and creates the D3D11Image and a Direct3D device. SetPixelSize and RequestRender are
 * passed on to the D3D11Image, which then calls onRender. On a new surface, onRender wraps it in a
 * fresh Direct2D render target; every call brackets cbD2DRender with BeginDraw and EndDraw. The
 * same CallbackParam2D instance is refreshed at each step so callbacks see the current device,
 * factories and render target.
 */
using System;
using System.Windows;

using Microsoft.Wpf.Interop.DirectX;

using SharpDX.D3DCompiler;
using SharpDX.Direct2D1;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;
using SharpDX.DirectWrite;
using SharpDX.DXGI;
using SharpDX.IO;

namespace ObdaTro
{
   public class UCD3DImage2D_Type1 : IDisposable, IUCD3DImage
   {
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
      #endregion

      #region プロパティ
      /// <summary>
      /// Holds the D3D11Image created in Initialize; the members below cast it back to that type.
      /// </summary>
      public System.Windows.Media.ImageSource d3D11Image
      {
         get;
         set;
      } 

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

      #endregion
      public CBDeviceError cbD2DDeviceError
      {
         get;
         set;
      }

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


      public UCD3DImage2D_Type1( ICallbackParam2D paramCallback,
                            IntPtr _DisplayHandle,
                            CBD2DDeviceCreate cbD2DDeviceCreate,
                            CBD2DDeviceDestroy cbD2DDeviceDestroy,
                            CBDeviceError cbD2DDeviceError,
                            CBD2DRender cbD2DRender,
                            CBD2DRendered cbD2DRendered
      )
      {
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
         d3D11Image = new D3D11Image();

         // The device is created with an 8 by 8 swap chain; drawing does not go to this chain but
         // to the shared surfaces opened in onRender.
         CreateDeviceAndResources( 8, 8);
      }

      // デバイスとリソースを（再）初期化
      private void CreateDeviceAndResources( int width, int height)
      {
         debugLog.DebugLog("CreateDeviceAndResources Enter\n");

         // Releases any earlier device first, which also fires cbD2DDeviceDestroy, even on the
         // first call when nothing exists yet.
         DisposeResources();

         try
         {
            SwapChainDescription desc = new SwapChainDescription()
            {
               BufferCount = 1,
               ModeDescription = new ModeDescription(width, height,
                                       new Rational(60, 1), SharpDX.DXGI.Format.B8G8R8A8_UNorm),
               IsWindowed = true,
               OutputHandle = DisplayHandle,
               SampleDescription = new SampleDescription(1, 0),
               SwapEffect = SwapEffect.Discard,
               Usage = Usage.RenderTargetOutput
            };

            // Driver types are tried in the order of Common.driverTypes and the first that creates
            // a device wins. exException is reset on each attempt, so after the loop it holds only
            // the last failure, which is rethrown when no device was made and handled by the catch
            // below.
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

                  _driverType = driverType;
                  break;

               }
               catch(Exception ex)
               {
                  exException = ex;
               }
            }

            if( exException != null && _device == null)
            {
               throw exException;
            }

            // IgnoreAll stops DXGI from watching the window's messages, so keys such as Alt+Enter
            // do not switch it to full screen.
            _SwapChain.GetParent<SharpDX.DXGI.Factory>().MakeWindowAssociation(DisplayHandle, WindowAssociationFlags.IgnoreAll);


            _Factory2D = new SharpDX.Direct2D1.Factory();
            _FactoryDWrite = new SharpDX.DirectWrite.Factory();

            // Ties the image to the same window as the device and installs onRender so the image
            // calls back into this class.
            if ( d3D11Image != null )
            {
               ((D3D11Image)d3D11Image).WindowOwner = DisplayHandle;

               // OnRenderをセット
               ((D3D11Image)d3D11Image).OnRender = onRender;
            }

            // No render target exists yet; it is created for each surface in onRender.
            paramCallback.Factory2D = _Factory2D;
            paramCallback.FactoryDWrite = _FactoryDWrite;
            paramCallback.Device = Device;
            paramCallback.context = Device.ImmediateContext;

            if( cbD2DDeviceCreate != null )
            {
               cbD2DDeviceCreate(this, paramCallback);
            }
            debugLog.DebugLog("CreateDeviceAndResources Exit\n");

         }
         catch (Exception ex)
         {
            // Device failures are passed to cbD2DDeviceError directly and also to the log, which
            // invokes the same callback with the stage text.
            cbD2DDeviceError(this, ex, "デバイス初期化\n");
            debugLog.RaiseViewErrorView("デバイス初期化\n", ex);
         }
      }

      // デバイスとリソースを解放する
      private void DisposeResources()
      {
         // Notifies the client first, while the device and factories still exist, so it can free
         // objects it built from them.
         if( cbD2DDeviceDestroy != null )
         {
            cbD2DDeviceDestroy(this, paramCallback);
         }
         
         // Released in dependency order (render target, factories, swap chain, then device), and
         // each field is nulled, so a repeated call does nothing beyond the callback.
         _RenderTarget2D?.Dispose();
         _RenderTarget2D = null;

         _Factory2D?.Dispose();
         _Factory2D = null;

         _FactoryDWrite?.Dispose();
         _FactoryDWrite = null;

         _SwapChain?.Dispose();
         _SwapChain = null;

         _device?.Dispose();
         _device = null;
      }

      // サイズを変更
      public void SetPixelSize(int width, int height)
      {
         ((D3D11Image)d3D11Image)?.SetPixelSize(width, height);
      }

      //  レンダリング要求    リソース
      public void RequestRender()
      {
         ((D3D11Image)d3D11Image)?.RequestRender();
      }

      // 描画時の挙動をカスタマイズ
      private void onRender(IntPtr pIUnknown, bool isNewSurface)
      {
         // D3D11Image calls this with a pointer to its surface; isNewSurface is true when the
         // image has created or replaced that surface, for example after a size change, and the
         // render target must then be rebuilt.
         debugLog.DebugLog("onRender Enter\n");
         try
         {
            // The old render target points at the previous surface, so it is dropped before
            // anything else.
            if (isNewSurface)
            {
               // レンダーターゲットを一旦解放
               _RenderTarget2D?.Dispose();
               _RenderTarget2D = null;

               // レンダーターゲットビューをバックバッファに設定
               // 描画先が切り替わったので再作成
               SharpDX.DXGI.Resource resource = SharpDX.ComObject.As<SharpDX.DXGI.Resource>(pIUnknown);

               // If the pointer cannot be viewed as a DXGI resource, the method returns with
               // RenderTarget2D left null.
               if (resource == null)
               {
                  return;
               }

               // 2Dレンダーターゲットを作成
               // HardWareのみ
               using (SharpDX.Direct3D11.Resource sharedResource = Device.OpenSharedResource<SharpDX.Direct3D11.Resource>(resource.SharedHandle))
               using (Texture2D texture = sharedResource.QueryInterface<Texture2D>())
               using (SharpDX.DXGI.Surface surface = texture.QueryInterface<SharpDX.DXGI.Surface>())
               {
                  // The surface is opened on this device through its shared handle; the using
                  // blocks release the intermediate references once the render target has been
                  // built over the surface.
                  _RenderTarget2D = new RenderTarget(Factory2D, surface,
                        new RenderTargetProperties(new PixelFormat(Format.B8G8R8A8_UNorm, SharpDX.Direct2D1.AlphaMode.Ignore)));
               }

               // Aliased mode is set for both shapes and text.
               RenderTarget2D.AntialiasMode = AntialiasMode.Aliased;
               RenderTarget2D.TextAntialiasMode = SharpDX.Direct2D1.TextAntialiasMode.Aliased;

               // Refreshed here because callbacks read the render target from paramCallback.
               paramCallback.RenderTarget2D = RenderTarget2D;
            }

            try
            {
               // cbD2DRender receives the new-surface flag so clients can rebuild size-dependent
               // resources; Flush submits the queued work to the GPU.
               RenderTarget2D.BeginDraw();
               cbD2DRender(this, paramCallback, isNewSurface);
               RenderTarget2D.EndDraw();

               _device.ImmediateContext.Flush();
               debugLog.DebugLog("onRender Exit\n");

            }
            catch (Exception ex)
            {
               // Drawing errors are caught here, apart from the surface-setup errors caught by the
               // outer handler, and both report the same stage text.
               cbD2DDeviceError(this, ex, "OnRender\n");
               debugLog.RaiseViewErrorView("OnRender\n", ex);
            }
         }
         catch (Exception ex)
         {
            cbD2DDeviceError(this, ex, "OnRender\n");
            debugLog.RaiseViewErrorView("OnRender\n", ex);
         }
      }
      /// <summary>
      /// Releases everything CreateDeviceAndResources made, notifying cbD2DDeviceDestroy first.
      /// </summary>
      public void Dispose()
      {
         DisposeResources();
      }

   }
}
