/*
 * Returns the root WPF visual of Revit's main window, or null when the handle cannot be read, is
 * zero, or has no HwndSource.
 */
using System;
using System.Windows.Media;
using Autodesk.Revit.UI;

namespace Ads
{
    public class UiAppEventUtils
    {
        public static Visual GetWindowRoot(UIApplication uiApp)
        {
            var hWnd = IntPtr.Zero;
            try
            {
                hWnd = uiApp.MainWindowHandle;
            }
            catch
            {

            }

            return hWnd != IntPtr.Zero ? System.Windows.Interop.HwndSource.FromHwnd(hWnd)?.RootVisual : null;
        }
    }
}
