/*
 * Carries a license option's name, month count and cost, which are set once in the constructor.
 * These properties raise no change notification, so later edits do not reach bound views.
 */
using System.Windows;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Drawing.Imaging;
using System.Data.Common;
using System.Windows.Controls;

namespace Ads
{
    public class LicenseExtension : ViewModelBase
    {
        public string Name { get; set; }

        public int Month { get; set; }

        public int Cost { get; set; }

        public LicenseExtension(string name, int month, int cost) 
        {
            Name = name;
            Month = month;
            Cost = cost;
        }

    }
}
