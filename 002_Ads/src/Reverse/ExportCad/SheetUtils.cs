using Autodesk.Revit.DB;

namespace Ads;

public static class SheetUtils
{
    /// <summary>The sheet listed as "Number - Name".</summary>
    public static ViewSheet GetSheetByFullName(Document doc, string fullName) =>
        SheetUtilsAv.GetAllSheetsAv(doc).FirstOrDefault(s => s.SheetNumber + " - " + s.Name == fullName);

    public static IEnumerable<ViewSheetSet> GetAllSheetSets(Document doc) =>
        new FilteredElementCollector(doc).OfClass(typeof(ViewSheetSet)).Cast<ViewSheetSet>();
}
