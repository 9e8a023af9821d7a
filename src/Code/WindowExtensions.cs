using System;
using System.Windows;
using System.Windows.Interop;

namespace ExcelAddIn1.Code
{
    public static class WindowExtensions
    {
        /// <summary>
        /// Makes Excel's main window the owner of a WPF window, so that it opens centred over Excel.
        /// </summary>
        public static void CenterWpfWindowInExcel(this Window window)
        {
            new WindowInteropHelper(window).Owner = new IntPtr(Globals.ExDEGAAddIn.Application.Hwnd);
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
