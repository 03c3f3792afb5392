using Autodesk.Revit.DB;

namespace Ads;

public static class SheetUtils
{
    public static List<ViewSheet> GetAllSheets(Document doc) =>
        new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().Where(s => !s.IsTemplate).ToList();

    public static IEnumerable<ViewSheetSet> GetAllSheetSets(Document doc) =>
        new FilteredElementCollector(doc).OfClass(typeof(ViewSheetSet)).Cast<ViewSheetSet>();
}
