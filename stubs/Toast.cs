// Stand-in for the device's toast plug-in (not the plug-in itself): a toast is written as a line.
using System;

namespace ToastPlugin
{
    public static class ToastHelper
    {
        public static void ShowToast(string message, bool isLong) => Console.WriteLine("[toast] " + message);
    }
}
