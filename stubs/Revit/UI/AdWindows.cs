// Revit stand-in (not Revit): AdWindows' ribbon (Autodesk.Windows), a plain list of tabs that Revit and the
// add-ins fill; the host or a test adds the tabs. The ribbon is a DependencyObject (WindowsBase, which Mono has),
// the tab bar (Autodesk.Private.Windows.RibbonTabList) a WPF control.
using System.Collections.Generic;

namespace Autodesk.Windows
{
    public static partial class ComponentManager
    {
        public static RibbonControl Ribbon { get; set; } = new RibbonControl();
    }

    public partial class RibbonControl : System.Windows.DependencyObject
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
    }

    public partial class RibbonTab
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public bool IsVisible { get; set; } = true;
    }
}

namespace Autodesk.Private.Windows
{
    public partial class RibbonTabList : System.Windows.Controls.Control
    {
    }
}
