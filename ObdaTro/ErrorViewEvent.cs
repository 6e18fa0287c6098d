/*
 * Delegates for error reporting; CBDeviceError receives both the exception and a message.
 */
using System;

namespace ObdaTro
{
    public delegate void ErrorViewEventHndler(object sender, ErrorViewEventArgs e);

    // デバイスエラー時
    public delegate void CBDeviceError(object sender, System.Exception ex, string strMsg);
}
