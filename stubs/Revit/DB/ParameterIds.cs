// Revit stand-in (not Revit): a parameter's id, as Revit gives it: the BuiltInParameter's value for a built-in
// parameter, else the id of the document's parameter element of that name (invalid when there is none).
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Parameter
    {
        public ElementId Id => BuiltInParameter != BuiltInParameter.INVALID ? new ElementId(BuiltInParameter)
            : Element?.Document == null ? ElementId.InvalidElementId
            : new FilteredElementCollector(Element.Document).OfClass(typeof(ParameterElement))
                .FirstOrDefault(p => p.Name == Definition.Name)?.Id ?? ElementId.InvalidElementId;
    }
}
