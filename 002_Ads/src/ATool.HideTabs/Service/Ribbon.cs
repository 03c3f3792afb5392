/*
 * Builds the list of current ribbon tabs that HideTabsService accepts for processing. It keeps the
 * tabs in the ribbon's own order.
 */
using System.Collections.Generic;
using Autodesk.Windows;

namespace Ads
{
    public static class Ribbon
    {
        internal static List<RibbonTab> GetRibbonTab()
        {
            List<RibbonTab> hideTabs = new List<RibbonTab>();
            var ribbonControl = ComponentManager.Ribbon;
            foreach (RibbonTab ribbonTab in ribbonControl.Tabs)
            {
                // An exception while checking one tab, such as a null Id failing in ToLower, is
                // swallowed and only that tab is left out of the list.
                try
                {
                    bool canProcessed = HideTabsService.Instance.CanProcessed(ribbonTab);
                    if (canProcessed)
                    {
                        hideTabs.Add(ribbonTab);
                    }

                }
                catch { }
            }

            return hideTabs;
        }
    }
}
