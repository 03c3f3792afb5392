/*
 * Declares an internal static helper that takes the Revit UI application; its method body is
 * empty, so a call has no effect.
 */
using Autodesk.Revit.UI;
using Autodesk.Windows;

namespace Ads
{
    internal static class RibbonTabColorLib
    {
        public static void ChangeRibbonTabColor(UIApplication uiApp)
        {
        }
    }
}
