/*
 * Provides the shared pieces for the DirectX drawing controls: a routed-event argument type,
 * helpers that turn SharpDX exceptions into error messages, an effect shader compiled once from an
 * embedded resource, and property bags that hand devices and factories to client callbacks, plus
 * an optional file log. CallbackParam2D only carries references that a renderer sets.
 * CallbackParam3D keeps a CPU copy of a shader constant buffer: callers edit it through
 * properties, save and restore it with Push and Pop, and upload it with Flush. Log holds one
 * static writer that every instance shares, so the log file is opened at most once per process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;

using Microsoft.Wpf.Interop.DirectX;

using SharpDX.Direct3D;
using SharpDX.Direct2D1;
using SharpDX.D3DCompiler;
using SharpDX.Direct3D11;
using SharpDX.DXGI;
using SharpDX.DirectWrite;


namespace ObdaTro
{
   /// <summary>
   /// Carries an error raised through a routed event; every value is fixed by the constructor,
   /// which replaces the initial values of Is2D and ErrorMessage.
   /// </summary>
   public class ErrorViewEventArgs : RoutedEventArgs
   {
      public bool Is2D
      {
         get;
      } = true;
      public string ErrorMessage
      {
         get;
      } = "";

      public ErrorViewEventArgs(RoutedEvent id, object source, bool Is2D, int ErrorCode, string ErrorMessage):
             base(id, source)
      {
         this.Is2D = Is2D;
         this.ErrorCode = ErrorCode;
         this.ErrorMessage = ErrorMessage;
      }
      public int ErrorCode
      {
         get;
      }
   }

   public partial class Common
   {
      static CompilationResult CompleShader_;                 // シェーダーオブジェクト

      public static List<DriverType> driverTypes;
      public static SharpDX.Direct3D.FeatureLevel[] featureLevels;
       
      /// <summary>
      /// Raises ErrorViewEvent on wnd with no explicit source. For a SharpDXException the code is
      /// the descriptor's result code and the message is strStage, a colon and the descriptor text.
      /// For any other exception, or for null, the code is -1 and the message is empty.
      /// </summary>
      public static void RaiseViewErrorView(
         bool is2D,
         string strStage,
         UIElement wnd,
         RoutedEvent ErrorViewEvent,
         Exception ex)
      {
         SharpDX.ResultDescriptor rdError = null;

         if (ex is SharpDX.SharpDXException dEx)
         {
            rdError = dEx.Descriptor;
         }
         string strMessage = "";
         if(rdError != null)
         {
            strMessage = strStage + ":" + rdError.ToString();
         }

         wnd.RaiseEvent(new ErrorViewEventArgs(ErrorViewEvent, null, is2D, (ex as SharpDX.SharpDXException) != null ? (ex as SharpDX.SharpDXException).Descriptor.Code : -1, strMessage));
      }

      /// <summary>
      /// Reads the embedded shader source "ObdaTro.Shader.fx" from this assembly. If the resource
      /// name does not match, this returns an empty string and throws nothing.
      /// </summary>
      public static string ShaderFx()
      {
         Assembly myAssembly = Assembly.GetExecutingAssembly();
         string strExe = "ObdaTro.Shader.fx";
         string strCode = "";
         using (Stream stream = myAssembly.GetManifestResourceStream(strExe)) 
         {
            if( stream != null )
            {
               using (StreamReader reader = new StreamReader(stream))
               {
                  strCode = reader.ReadToEnd();
               }
            }
         }

         return strCode;
      }

      /// <summary>
      /// Compiles the embedded effect source with the "fx_5_0" profile on the first call and
      /// returns the cached result afterwards; the cache is static, so every renderer in the
      /// process shares one compilation. If Compile throws, the field stays null and the next call
      /// compiles again.
      /// </summary>
      public static CompilationResult CompleShader()
      {
         if (CompleShader_ == null)
         {
            CompleShader_ = ShaderBytecode.Compile(Common.ShaderFx(), "fx_5_0");
         }
         return CompleShader_;
      }
   }

   /// <summary>
   /// Plain holder that a 2D renderer fills with its device, immediate context, render target and
   /// factories before passing it to client callbacks; it neither creates nor disposes any of them.
   /// </summary>
   public class CallbackParam2D : ICallbackParam2D
   {
      public static ICallbackParam2D Create()
      {
         return new CallbackParam2D();
      }
      public SharpDX.Direct3D11.Device Device
      {
         get;
         set;
      }      
      public SharpDX.Direct3D11.DeviceContext context
      {
         get;
         set;
      }
      public RenderTarget RenderTarget2D
      {
         get;
         set;
      }
      public SharpDX.Direct2D1.Factory Factory2D
      {
         get;
         set;
      }
      public SharpDX.DirectWrite.Factory FactoryDWrite
      {
         get;
         set;
      }
   }

   public class CallbackParam3D : ICallbackParam3D
   {
      /// <summary>
      /// CPU-side copy of the constant buffer. It is a value type, so Push stores a snapshot and
      /// Flush can transpose a copy without changing it.
      /// </summary>
      STConstantBuffer3D stBuff;

      public static ICallbackParam3D Create()
      {
         return new CallbackParam3D();
      }
      Stack<STConstantBuffer3D> stackBuff = new Stack<STConstantBuffer3D>();

      /// <summary>
      /// Starts with identity matrices, white colour and a light direction of (-1, 1, -1)
      /// normalized, which gives components of about -0.577, 0.577 and -0.577, with w set to 1.
      /// </summary>
      public CallbackParam3D()
      {
         ResetMatrix();

         stBuff.col = new SharpDX.Vector4(1.0f, 1.0f, 1.0f, 1.0f);
         stBuff.vLHLight = new SharpDX.Vector4(SharpDX.Vector3.Normalize(new SharpDX.Vector3(-1.0f, 1.0f, -1.0f)), 1.0f);  // ライト
      }


      public SharpDX.Direct3D11.Device Device
      {
         get;
         set;
      }
      public SharpDX.Direct3D11.RenderTargetView rt
      {
         get;
         set;
      }
      public SharpDX.Direct3D11.DeviceContext context
      {
         get;
         set;
      }
      public SharpDX.Direct3D11.Effect effect
      {
         get;
         set;
      }      
      public SharpDX.Direct3D11.Buffer contantBuffer
      {
         get;
         set;
      }
 
      public SharpDX.Matrix matrixScale
      {
         get
         {
            return stBuff.matrixScale;
         }
         set
         {
            stBuff.matrixScale = value;
         }
      }
      public SharpDX.Matrix matrixRotate
      {
         get
         {
            return stBuff.matrixRotate;
         }
         set
         {
            stBuff.matrixRotate = value;
         }
      }
      public SharpDX.Matrix matrixWorld
      {
         get
         {
            return stBuff.matrixWorld;
         }
         set
         {
            stBuff.matrixWorld = value;
         }
      }
      
      public SharpDX.Matrix matrixRHProj
      {
         get
         {
            return stBuff.matrixRHProj;
         }
         set
         {
            stBuff.matrixRHProj = value;
         }
      }
      public SharpDX.Matrix matrixRHView
      {
         get
         {
            return stBuff.matrixRHView;
         }
         set
         {
            stBuff.matrixRHView = value;
         }
      }
      public SharpDX.Vector4 col
      {
         get
         {
            return stBuff.col;
         }
         set
         {
            stBuff.col = value;
         }
      }
      public SharpDX.Vector4 vLHLight
      {
         get
         {
            return stBuff.vLHLight;
         }
         set
         {
            stBuff.vLHLight = value;
         }
      }


      /// <summary>
      /// Saves the whole current buffer (matrices, colour and light), so a later Pop restores all
      /// of them together.
      /// </summary>
      public void Push()
      {
         stackBuff.Push(stBuff);
      }
      /// <summary>
      /// Restores the last pushed state; on an empty stack the current values are kept instead of
      /// throwing.
      /// </summary>
      public void Pop()
      {
         if( stackBuff.Any())
         {
            stBuff = stackBuff.Pop();
         }
      }

      /// <summary>
      /// Copies the buffer, transposes the five matrices in the copy and uploads it to
      /// contantBuffer through context, so both must be set before calling. The transpose matches
      /// HLSL's default column-major packing of constant-buffer matrices, while stBuff stays in
      /// SharpDX's row-major form for further edits.
      /// </summary>
      public void Flush()
      {
         STConstantBuffer3D sTConstantBuffer = stBuff;
         sTConstantBuffer.matrixScale.Transpose();
         sTConstantBuffer.matrixRotate.Transpose();
         sTConstantBuffer.matrixWorld.Transpose();
         sTConstantBuffer.matrixRHProj.Transpose();
         sTConstantBuffer.matrixRHView.Transpose();

         // シェーダーに転送
         context.UpdateSubresource(ref sTConstantBuffer, contantBuffer);
      }
      /// <summary>
      /// Only the five matrices go back to identity; col and vLHLight keep their values.
      /// </summary>
      public void ResetMatrix()
      {
         // 行列を初期化
         stBuff.matrixScale = SharpDX.Matrix.Identity;
         stBuff.matrixRotate = SharpDX.Matrix.Identity;
         stBuff.matrixWorld = SharpDX.Matrix.Identity;
         stBuff.matrixRHProj = SharpDX.Matrix.Identity;
         stBuff.matrixRHView = SharpDX.Matrix.Identity;
      }
   }

   /// <summary>
   /// Optional diagnostic log that also forwards errors to the client's error callback.
   /// </summary>
   internal class Log
   {
      /// <summary>
      /// Shared by all Log instances. It stays null, and every DebugLog call does nothing, unless a
      /// file named "_DrawControl.log" exists in the working directory when a Log is created.
      /// </summary>
      static StreamWriter debugLog;

      public CBDeviceError cbD2DDeviceError
      {
         get;
         set;
      }

      public Log(CBDeviceError cbD2DDeviceError_)
      {
         cbD2DDeviceError = cbD2DDeviceError_;

         // The marker file only switches logging on. Output goes to a separate file with ".txt"
         // appended and is overwritten each time it is opened; a failure to open it leaves logging
         // off.
         if (debugLog == null && File.Exists(".\\_DrawControl.log"))
         {
            try
            {
               debugLog = new StreamWriter(".\\_DrawControl.log.txt", false, Encoding.GetEncoding("Shift_JIS"));
               DebugLog(String.Format("UCD3DImage Constract {0}\n", DateTime.Now));
            }
            catch
            {
               debugLog = null;
            }
         }
      }

      /// <summary>
      /// Builds the message as Common.RaiseViewErrorView does, but keeps the bare stage text when
      /// the exception is not a SharpDXException. It logs the message, passes it to the callback
      /// with this Log as sender, and then logs the stack trace when there is an exception.
      /// </summary>
      public void RaiseViewErrorView(string strStage, Exception ex)
      {
         string strMessage = "";
         if (ex is SharpDX.SharpDXException dEx)
         {
            strMessage = strStage + ":" + dEx.Descriptor.ToString();
         }
         else
         {
            strMessage = strStage;
         }

         DebugLog(strMessage);

         if (cbD2DDeviceError != null )
         {
            cbD2DDeviceError.Invoke(this, ex, strMessage);
         }
         if (ex != null)
         {
            DebugLog("--- StackTrace ---\n");
            DebugLog(ex.StackTrace);
            DebugLog("\n");
         }
      }

      /// <summary>
      /// Flushes after each write so the file holds everything written so far even if the process
      /// stops abruptly.
      /// </summary>
      public void DebugLog(string text)
      {
         if (debugLog != null)
         {
            debugLog.Write(text);
            debugLog.Flush();
         }
      }
   }
}
