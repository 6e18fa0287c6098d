/*
 * Reports SharpDX failures by raising an ErrorViewEventArgs routed event on the given UIElement.
 * The Result overload turns a failed code into a SharpDXException through CheckError and passes it
 * to the exception overload. The Device overload sends the device-removed reason down that same
 * path, so a success code raises nothing.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using SharpDX;
using SharpDX.Direct3D;
using SharpDX.Direct3D11;


namespace CadDrawControl
{
    /// <summary>
    ///  共通になる処理
    /// </summary>
    public class Common
    {
        public static void RaiseViewErrorView(bool is2D, string strStage, UIElement wnd,RoutedEvent ErrorViewEvent, SharpDXException ex)
        {
           ResultDescriptor r= ex.Descriptor;
            // The message is the stage label, a colon and the descriptor text; it stays empty when
            // the exception has no descriptor.
            string strMsg = "";
            if (r != null)
            {
                strMsg = strStage + ":" + (r).ToString();
            }

            wnd.RaiseEvent(
                    new ErrorViewEventArgs(ErrorViewEvent, null, is2D, ex.Descriptor.Code, strMsg));
        }

        public static void RaiseViewErrorView(bool is2D, string strStage, UIElement wnd, RoutedEvent ErrorViewEvent, Result result)
        {
            if(result.Success)
            {
                return;
            }
            try
            {
                // CheckError throws only for a failure code, and that code then reaches the
                // exception overload.
                result.CheckError();    
            }
            catch (SharpDXException ex)
            {
                RaiseViewErrorView(is2D, strStage, wnd, ErrorViewEvent,ex);
            }
        }

        public static void RaiseViewErrorView(bool is2D, string strStage, UIElement wnd, RoutedEvent ErrorViewEvent, SharpDX.Direct3D11.Device _Device3D11)
        {
           
            // A device that has not been removed reports a success reason, so no event is raised.
            RaiseViewErrorView(is2D, strStage, wnd, ErrorViewEvent,_Device3D11.DeviceRemovedReason);
        }

    }
}
