// Revit stand-in (not Revit): rooms. Revit computes a room's boundary from the walls around it; here the boundary
// loops are data set on the room (outer loop counter-clockwise, inner loops clockwise, as Revit gives them).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class SpatialElementBoundaryOptions
    {
    }

    public partial class BoundarySegment
    {
        private readonly Curve _curve;

        public BoundarySegment(Curve curve, ElementId elementId = null)
        {
            _curve = curve;
            ElementId = elementId ?? ElementId.InvalidElementId;
        }

        /// <summary>The element (a wall…) that bounds the room along this segment.</summary>
        public ElementId ElementId { get; }
        public Curve GetCurve() => _curve;
    }

    public partial class SpatialElement : Element
    {
        /// <summary>Stand-in: the boundary loops Revit would compute; empty for an unplaced or unbounded room.</summary>
        public List<List<BoundarySegment>> Boundary { get; } = new List<List<BoundarySegment>>();

        public Level Level => Document?.GetElement(LevelId) as Level;

        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options) =>
            Boundary.Select(loop => (IList<BoundarySegment>)loop.ToList()).ToList();
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public partial class Room : SpatialElement
    {
        public Room() => Category = Category.GetCategory(null, BuiltInCategory.OST_Rooms);

        /// <summary>Height from the room's level to its upper limit; 0 for a room that is not placed.</summary>
        public double UnboundedHeight { get; set; }
    }
}
