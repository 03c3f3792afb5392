/*
 * Collects sheets for the rename tool, either from the whole document or from a caller-supplied
 * selection, skipping templates whenever it reads the whole document. GetAllSheetsTypeRns reduces
 * the sheets to distinct view types sorted by enum name. GetAllSheetsWithSheetTypeRns returns the
 * sheets of one view type sorted by sheet number. Both use the comparers for deduplication and
 * ordering.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Ads
{
    public static class SheetUtilsRns
    {
        public static List<ViewSheet> GetAllSheetsRns(this Document doc)
        {
            return new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_Sheets)
                .Cast<ViewSheet>()
                .Where(view => !view.IsTemplate).ToList();
        }
        
        public static List<ViewType> GetAllSheetsTypeRns(Document doc, bool iscurentSelected,List<ViewSheet> selectedSheets)
        {
            var viewTypes = new List<ViewType>();

            if (iscurentSelected)
            {
                viewTypes = selectedSheets
                    .Where(view => view.IsTemplate == false)
                    .Select(view => view.ViewType)
                    .ToList();
            }
            else
            {
                viewTypes = new FilteredElementCollector(doc)
                    .OfCategory(BuiltInCategory.OST_Sheets)
                    .Cast<ViewSheet>()
                    .Where(view => !view.IsTemplate)
                    .Select(view => view.ViewType)
                    .ToList();
            }

            // Distinct relies on the enum-name Equals because every hash is 0; for example, three
            // sheets of type DrawingSheet collapse to one entry.
            viewTypes = viewTypes
                .Distinct(new EqualityComparerRns())
                .ToList();

            viewTypes.Sort(new AToolComparerNameRns());

            return viewTypes;
        }

        public static List<ViewSheet> GetAllSheetsWithSheetTypeRns(Document doc, ViewType sheetTypes, bool iscurentSelected,List<ViewSheet> selectedSheets)
        {
            List<ViewSheet> sheets;
            if (iscurentSelected)
            {
                // Unlike in GetAllSheetsTypeRns, the selected sheets are not filtered for
                // templates here.
                sheets = selectedSheets
                    .Where(view => view.ViewType.ToString().Equals(sheetTypes.ToString()))
                    .ToList();
            }
            else
            {
                sheets = GetAllSheetsRns(doc).Where(view => view.ViewType.ToString().Equals(sheetTypes.ToString())).ToList();
            }
            sheets.Sort(new AToolComparerNameRns());

            return sheets;
        }
        
        
    }
}
