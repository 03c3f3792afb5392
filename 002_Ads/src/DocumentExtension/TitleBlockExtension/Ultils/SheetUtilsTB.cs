/*
 * Collects non-template sheets, either from the document or from a caller-given selection, and
 * returns them as a list of view types or as the sheets of one view type. In both methods the
 * iscurentSelected flag picks the source: when it is true, the document is not queried and
 * selectedSheets is used instead.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BuiltInCategory = Autodesk.Revit.DB.BuiltInCategory;

namespace Ads;

public static class SheetUtilsTB
{
    public static List<ViewSheet> GetAllSheetsTB(this Document doc)
    {
        return new FilteredElementCollector(doc)
            .OfCategory(BuiltInCategory.OST_Sheets).Cast<ViewSheet>()
            .Where(sheet => !sheet.IsTemplate).ToList();
    }
    public static List<ViewType> GetAllSheetsTypeTB(Document doc, bool iscurentSelected, List<ViewSheet> selectedSheets)
    {
        List<ViewType> viewTypes;
        if (iscurentSelected)
        {
            viewTypes = selectedSheets
                .Where(sheet => !sheet.IsTemplate)
                .Select(sheet => sheet.ViewType) // Lấy ViewType ban đầu
                .ToList();
        }
        else
        {
            viewTypes = new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_Sheets)
                .Cast<ViewSheet>()
                .Where(sheet => !sheet.IsTemplate) // Chỉ lấy các sheet không phải là template
                .Select(sheet => sheet.ViewType) // Lấy ViewType ban đầu
                .ToList();
        }
        // Duplicates, as judged by EqualityComparerTB, are removed before sorting with
        // DzcComparerNameTB.
        viewTypes = viewTypes.Distinct(new EqualityComparerTB()).ToList();
        viewTypes.Sort(new DzcComparerNameTB());
        return viewTypes;
    }

    public static List<ViewSheet> GetAllSheetsWithSheetTypeTB(Document doc, ViewType sheetTypes, bool iscurentSelected, List<ViewSheet> selectedSheets)
    {
        List<ViewSheet> viewSheets;
        if (iscurentSelected)
        {
            // The selection is taken as given here, with no template check, and a sheet matches
            // when the string form of its ViewType equals that of sheetTypes.
            viewSheets = selectedSheets.Where(sheet => sheet.ViewType.ToString().Equals(sheetTypes.ToString())).ToList();


        }
        else
        {
            // This branch reuses GetAllSheetsTB, so templates are already excluded before the type
            // match.
            viewSheets = doc.GetAllSheetsTB().Where(sheet => sheet.ViewType.ToString().Equals(sheetTypes.ToString()))
                  .ToList();
        }
        viewSheets.Sort(new DzcComparerNameTB());
        return viewSheets;

    }
}
