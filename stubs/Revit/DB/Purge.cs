// Revit stand-in (not Revit): what the purge panes read: view templates in use, filters, parameter elements,
// rooms (a room's area is data: 0 for a room that is not placed), and the failure options of a transaction.
namespace Autodesk.Revit.DB
{
    public partial class View
    {
        public string Title => Name;
    }

    public partial class FilterElement : Element
    {
    }

    public partial class ParameterFilterElement : FilterElement
    {
    }

    public partial class SelectionFilterElement : FilterElement
    {
    }

    public partial class ParameterElement : Element
    {
    }

    public partial class SpatialElement : Element
    {
        public double Area { get; set; }
    }

}

namespace Autodesk.Revit.DB.Architecture
{
    public partial class Room : SpatialElement
    {
    }
}
