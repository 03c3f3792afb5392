using System.Windows;
using Autodesk.Windows;

namespace Ads
{
    /// <summary>
    /// The options of a running command, shown while it runs in a small modeless window owned by Revit's main window
    /// (the window that holds the ribbon); the stand-in holds no options bar to put them in.
    /// </summary>
    public static class RibbonController
    {
        private static Window _optionsBar;

        public static void ShowOptionsBar(FrameworkElement control)
        {
            _optionsBar = new Window { Content = control, Owner = Window.GetWindow(ComponentManager.Ribbon), Title = "Options",
                SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize, WindowStyle = WindowStyle.ToolWindow, ShowInTaskbar = false };
            _optionsBar.Show();
        }

        public static void HideOptionsBar()
        {
            _optionsBar?.Close();
            _optionsBar = null;
        }
    }
}
