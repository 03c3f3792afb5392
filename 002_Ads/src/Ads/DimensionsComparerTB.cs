/*
 * Orders views by name and sheets by sheet number using ordinal, case-sensitive character-code
 * comparison; view types compare by their enum name text.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Ads
{
    public class DzcComparerNameTB : IComparer<View>, IComparer<ViewType>, IComparer<ViewSheet>,IComparer<SheetExtensiondkg>
    {
        public int Compare(View x, View y)
        {
            return string.Compare(x.Name, y.Name, System.StringComparison.Ordinal);
        }

        public int Compare(ViewSheet x, ViewSheet y)
        {
            // Ordinal order is not numeric: "A10" sorts before "A2" because '1' precedes '2'.
            return string.Compare(x.SheetNumber, y.SheetNumber, System.StringComparison.Ordinal);
        }

        public int Compare(ViewType x, ViewType y)
        {
            return string.Compare(x.ToString(), y.ToString(), System.StringComparison.Ordinal);
        }

        public int Compare(SheetExtensiondkg x, SheetExtensiondkg y)
        {
            return string.Compare(x.ViewSheet.SheetNumber, y.ViewSheet.SheetNumber, System.StringComparison.Ordinal);
        }
    }
}
