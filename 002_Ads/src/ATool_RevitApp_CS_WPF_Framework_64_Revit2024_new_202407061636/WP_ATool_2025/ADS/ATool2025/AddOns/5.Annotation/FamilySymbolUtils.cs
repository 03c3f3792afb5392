using Autodesk.Revit.DB;

namespace Ads
{
    public static class FamilySymbolUtils
    {
        public static IEnumerable<TextNoteType> GetAllTextNoteTypes(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(TextNoteType)).Cast<TextNoteType>();
    }
}
