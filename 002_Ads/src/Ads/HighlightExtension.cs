/*
 * Groups an element, an optional face and a material into one record with plain settable
 * properties and no change notification.
 */
using Autodesk.Revit.DB;

namespace Ads;

public class HighlightExtension
{
    public HighlightExtension(Element element, Face? face, Material material)
    {
        Element = element;
        Face = face;
        Material = material;
    }

    public Element Element { get; set; }
    public Face? Face { get; set; }
    public Material Material { get; set; }
}
