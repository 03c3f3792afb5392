// Stand-in for Xceed AvalonDock (not AvalonDock): Revit's document docking manager, its document tab panel and
// the visual-tree walk ATool calls.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Xceed.Wpf.AvalonDock
{
    public class DockingManager : Control
    {
    }
}

namespace Xceed.Wpf.AvalonDock.Controls
{
    public class DocumentPaneTabPanel : Panel
    {
    }

    public static class Extentions
    {
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj == null) yield break;
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                var child = VisualTreeHelper.GetChild(depObj, i);
                if (child is T found) yield return found;
                foreach (var childOfChild in FindVisualChildren<T>(child)) yield return childOfChild;
            }
        }
    }
}
