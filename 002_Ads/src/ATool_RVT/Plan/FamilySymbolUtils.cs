using Autodesk.Revit.DB;

namespace Ads
{
    public static class FamilySymbolUtils
    {
        /// <summary>The elements (not types) of the document, or of its active view, that pass any of the filters.</summary>
        public static List<Element> GetAllElementsByCategories(Document doc, List<ElementFilter> filters, bool activeView)
        {
            var collector = activeView ? new FilteredElementCollector(doc, doc.ActiveView.Id) : new FilteredElementCollector(doc);
            return collector.WhereElementIsNotElementType().WherePasses(new LogicalOrFilter(filters)).ToList();
        }

        public static IEnumerable<TextNoteType> GetAllTextNoteTypes(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(TextNoteType)).Cast<TextNoteType>();
    }
}
