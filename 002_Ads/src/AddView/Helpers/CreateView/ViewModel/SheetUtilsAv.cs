/*
 * SheetUtilsAv gathers the document's sheets for the sheet tree. Each query works either on the
 * caller's selected sheets or on every non-template sheet found by a category collector, then
 * sorts with AToolComparerAv. Sheet lists therefore come back in ordinal sheet-number order and
 * type lists in enum-name order.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Ads
{
    public static class SheetUtilsAv
    {
        public static List<ViewSheet> GetAllSheetsAv(this Document doc)
        {
            return new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Sheets).Cast<ViewSheet>().Where((ViewSheet view) => !view.IsTemplate).ToList();
        }
        public static List<ViewSheet> GetAllSheetsAv(Document doc, bool iscurentSelected, List<ViewSheet> selectedSheets)
        {
            List<ViewSheet> sheets;
            if (iscurentSelected)
            {
                // ToList copies the selection so that sorting does not reorder the caller's list;
                // templates are not filtered out in this branch.
                sheets = selectedSheets.ToList();
            }
            else
            {
                sheets = doc.GetAllSheetsAv().ToList();
            }
            // Sorts by SheetNumber through the comparer's ViewSheet overload.
            sheets.Sort(new AToolComparerAv());
            return sheets;
        }
        public static List<ViewType> GetAllSheetsTypeAv(Document doc, bool iscurentSelected, List<ViewSheet> selectedSheets)
        {
            List<ViewType> sheets;
            if (iscurentSelected)
            {
                sheets = selectedSheets.Where((ViewSheet view) => !view.IsTemplate).Select((ViewSheet view) => view.ViewType).ToList();
            }
            else
            {
                sheets = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Sheets).Cast<ViewSheet>()
                    .Where((ViewSheet view) => !view.IsTemplate).Select((ViewSheet view) => view.ViewType).ToList();
            }
            // EqualityComparerAv matches view types by name, leaving one entry per type.
            sheets = sheets.Distinct(new EqualityComparerAv()).ToList();
            sheets.Sort(new AToolComparerAv());
            return sheets;
        }

        public static List<ViewSheet> GetAllSheetsWithSheetTypeAv(Document doc, ViewType sheetTypes,bool iscurentSelected, List<ViewSheet> selectedSheets)
        {
            List<ViewSheet> sheets;
            if (iscurentSelected)
            {
                // Types are matched by enum name. This selected branch keeps templates, while the
                // document branch drops them by going through GetAllSheetsAv.
                sheets = selectedSheets.Where(view => view.ViewType.ToString().Equals(sheetTypes.ToString())).ToList();
            }
            else
            {
                sheets = doc.GetAllSheetsAv().Where(view => view.ViewType.ToString().Equals(sheetTypes.ToString())).ToList();
            }
            sheets.Sort(new AToolComparerAv());
            return sheets;
        }
    }
}
