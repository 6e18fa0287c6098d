/*
 * Declares the handler signature for view-parameter change events, taking a sender and
 * ViewParamChangedEventArgs.
 */
using System.Windows;

namespace CadDrawControl
{
    public delegate void ViewParamChangedEventHndler(object sender, ViewParamChangedEventArgs e);

}
