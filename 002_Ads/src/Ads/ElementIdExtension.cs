/*
 * Wraps a Revit element's id and its category name as a bindable item derived from ViewModelBase.
 */
using Autodesk.Revit.DB;

namespace Ads;

public class ElementIdExtension : ViewModelBase
{
    public ElementId ElementId { get; set; }

    public ElementIdExtension(Element element)
    {
        ElementId = element.Id;
        Category = element.Category.Name;
    }

    public string Category { get; set; }
}
