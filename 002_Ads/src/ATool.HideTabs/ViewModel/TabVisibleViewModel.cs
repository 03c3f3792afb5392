using System.Collections.ObjectModel;
using Autodesk.Revit.UI;
using Autodesk.Windows;

namespace Ads
{
    /// <summary>The add-ins' ribbon tabs (Ribbon.GetRibbonTab) with a hide box each; Apply shows or hides them.</summary>
    public class TabVisibleViewModel : ViewModelBase
    {
        private readonly List<RibbonTab> _ribbonTabs;

        public TabVisibleViewModel(UIApplication uiApp)
        {
            _ribbonTabs = Ribbon.GetRibbonTab();
            Tabs = new ObservableCollection<TabVisibleExtension>(_ribbonTabs.Select(t => new TabVisibleExtension(t, !t.IsVisible)));
        }

        public ObservableCollection<TabVisibleExtension> Tabs { get; }

        public void Apply()
        {
            foreach (var tab in Tabs)
                _ribbonTabs.First(t => t.Id == tab.Id).IsVisible = !tab.IsHide;
        }
    }
}
