using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Ads
{
    /// <summary>Lets only viewers (callouts, sections, elevations) be picked.</summary>
    public class ViewCalloutSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem) => elem.Category?.BuiltInCategory == BuiltInCategory.OST_Viewers;

        public bool AllowReference(Reference reference, XYZ position) => false;
    }
}
