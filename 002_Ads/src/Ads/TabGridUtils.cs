/*
 * Walks WPF visual trees of the Revit window. GetTabNeed descends from a ribbon tab list to the
 * Grid inside each tab's ContentPresenter. GetTabList gathers the TabItems of every document tab
 * panel under an AvalonDock DockingManager, which ColorTabFilesEvent then matches and colors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Private.Windows;
using Autodesk.Revit.UI;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Controls;

namespace Ads
{
    internal static class TabUtils
    {
        public static List<Grid> GetTabNeed(RibbonTabList ribbonTabList)
        {
            var listGridRibbonTab = new List<Grid>();
            if (ribbonTabList != null)
            {
                // Now you can access the properties of the RibbonTabList == DockPanel
                var dockPanel = VisualTreeHelper.GetChild(ribbonTabList, 0) as DockPanel;
                // The descent assumes a fixed layout: the list's first visual child is a
                // DockPanel, and the first Border among that panel's children holds the tab
                // presenters under its own first child.
                var count = VisualTreeHelper.GetChildrenCount(dockPanel);
                Border border = null;
                for (int i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(dockPanel, i);
                    if (child is Border)
                    {
                        border = child as Border;
                        break;
                    }
                }

                var borderChild0 = VisualTreeHelper.GetChild(border, 0);
                var childrenPresentters = borderChild0.FindVisualChildren<ContentPresenter>().ToList();
                foreach (var item in childrenPresentters)
                {
                    // Only the first Grid under each presenter is kept, and presenters without one
                    // are skipped; a null ribbonTabList yields an empty list.
                    var grid = item.FindVisualChildren<Grid>().FirstOrDefault();
                    if (grid != null)
                    {
                        listGridRibbonTab.Add(grid);
                    }
                }
            }
            return listGridRibbonTab;
        }

        public static List<TabItem> GetTabList(DockingManager dockingManager)
        {
            var tabItems = new List<TabItem>();
            var children = dockingManager.FindVisualChildren<DocumentPaneTabPanel>().ToList();
            foreach (var child in children)
            {
                foreach (TabItem item in child.Children)
                {
                    if (item != null)
                    {
                        tabItems.Add(item);
                    }
                }
            }

            return tabItems;
        }

    }
}
