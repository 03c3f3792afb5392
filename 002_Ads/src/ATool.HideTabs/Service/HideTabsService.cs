/*
 * A lazily created singleton that decides which ribbon tabs the tab-hiding feature may touch. It
 * excludes a fixed set of built-in tab ids and any tab whose id mentions MEP.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;

namespace Ads;

public class HideTabsService
{
  private static HideTabsService _instance;
        private UIApplication _uiApplication;
        private List<string> _toHide;

        public static HideTabsService Instance 
        {
            get
            {
                // The instance is built on first access and reused afterwards; no locking guards
                // the creation.
                return _instance ?? (_instance = new HideTabsService());
            }
        }

        public bool CanProcessed(Autodesk.Windows.RibbonTab ribbonTab)
        {
            // The ignore check is an exact, case-sensitive match, so "Home" is skipped but "home"
            // is not; the second check lowercases first, so "MEPTab" and "SystemsMep" are both
            // excluded. A null Id throws in ToLower.
            return !_ignore.Contains(ribbonTab.Id) 
                && !ribbonTab.Id.ToLower().Contains("mep");
        }

        readonly string[] _ignore = new string[] 
            { 
                "Ribbon Tabs",
                "Home",
                "Modify",
                "View",
                "Collaborate",
                "Manage",
                "View"
            };

        private int _currentDocHash = -1;

        internal static readonly string[] KnownTabs = new string[]
            {
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                "",
                ""
            };
}
