using System.Windows;

namespace Ads
{
    /// <summary>Revit's options bar: the strip under the ribbon where a running command shows its options.</summary>
    public static class RibbonController
    {
        /// <summary>The control the options bar shows while a command runs; null when it shows Revit's own.</summary>
        public static FrameworkElement OptionsBarContent { get; private set; }

        public static void ShowOptionsBar(FrameworkElement control) => OptionsBarContent = control;

        public static void HideOptionsBar() => OptionsBarContent = null;
    }
}
