using System.Windows.Media;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Ads
{
    public static class InteropUtils
    {
        /// <summary>A point the user picks in the active view (the marker colour is the brush's).</summary>
        public static XYZ CustomPickPoint(UIApplication uiApp, Brush brush, ObjectSnapTypes snapTypes, string prompt) =>
            uiApp.ActiveUIDocument.Selection.PickPoint(snapTypes, prompt);
    }
}
