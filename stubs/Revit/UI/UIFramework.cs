// Revit stand-in (not Revit): UIFramework's main window, the root of Revit's visual tree.
using System.Windows;
using System.Windows.Media;

namespace UIFramework
{
    public partial class MainWindow : Window
    {
        /// <summary>The first element of type T below parent in the visual tree, depth first.</summary>
        public static T FindFirstChild<T>(DependencyObject parent) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as T ?? FindFirstChild<T>(child);
                if (found != null) return found;
            }
            return null;
        }
    }
}
