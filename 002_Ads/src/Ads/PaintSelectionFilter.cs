/*
 * Lets the user pick any element, but accepts only references to its surfaces, so every pick
 * resolves to a face.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Ads;

public class PaintSelectionFilter : ISelectionFilter
{
    public bool AllowElement(Element element)
    {
        return true;
    }

    public bool AllowReference(Reference refer, XYZ point)
    {
        return refer.ElementReferenceType == ElementReferenceType.REFERENCE_TYPE_SURFACE;
    }
}
