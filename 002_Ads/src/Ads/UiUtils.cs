using System.Windows;
using System.Windows.Media;
using Autodesk.Revit.UI;
using UIFramework;
using Xceed.Wpf.AvalonDock;

namespace Ads
{
    internal static class UiUtils
    {
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            // Get the parent element of the current child element
            var parentObject = VisualTreeHelper.GetParent(child);

            // If there is no parent, return null
            if (parentObject == null) return null;

            // Check if the parent element is of the target type
            if (parentObject is T parent)
            {
                return parent;
            }
            else
            {
                // Recursively traverse up the tree to find the target parent
                return FindParent<T>(parentObject);
            }
        }
        public static DockingManager GetDockingManager(UIApplication uiApp)
        {
            var mainWindow = (MainWindow)UiAppEventUtils.GetWindowRoot(uiApp);
            return mainWindow != null ? MainWindow.FindFirstChild<DockingManager>(mainWindow) : null;
        }
        public static void ShowAllItems(DependencyObject parent, int indent = 0)
        {
            if (parent != null)
            {
                int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < childrenCount; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(parent, i);


                    string indentation = new string(' ', indent * 2);
                    var log = $"//{indentation}Element: {child.GetType().Name} - Name: {(child as FrameworkElement)?.Name}";
                    ShowAllItems(child, indent + 1);
                }
            }
        }
    }

}
