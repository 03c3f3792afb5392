/*
 * AToolComparerAv supplies ordinal string ordering for List.Sort. Views and ViewExtensionAv items
 * sort by view name, sheets by sheet number, SheetExtensionAv items by the wrapped sheet's name,
 * and view types by enum name. Ordinal comparison is case-sensitive and goes character by
 * character, so "A10" sorts before "A2".
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Ads
{
    public  class AToolComparerAv : IComparer<View>, 
        IComparer<ViewType>, IComparer<ViewSheet>,
        IComparer<ViewExtensionAv>, IComparer<SheetExtensionAv>
    {
        public int Compare(View x, View y)
        {
            return string.Compare(x.Name, y.Name, System.StringComparison.Ordinal);
        }

        public int Compare(ViewSheet x, ViewSheet y)
        {
            return string.Compare(x.SheetNumber, y.SheetNumber, System.StringComparison.Ordinal);
        }

        public int Compare(ViewType x, ViewType y)
        {
            return string.Compare(x.ToString(), y.ToString(), System.StringComparison.Ordinal);
        }

        public int Compare(ViewExtensionAv x, ViewExtensionAv y)
        {
            return string.Compare(x.View.Name, y.View.Name, System.StringComparison.Ordinal);
        }

        public int Compare(SheetExtensionAv x, SheetExtensionAv y)
        {
            // Needs a non-null ViewSheet on both items, which only the ViewSheet constructor of
            // SheetExtensionAv sets.
            return string.Compare(x.ViewSheet.Name, y.ViewSheet.Name, System.StringComparison.Ordinal);
        }
    }
}
