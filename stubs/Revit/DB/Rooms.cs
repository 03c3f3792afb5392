// Revit stand-in (not Revit): rooms with the boundary they were given, phases, edges and face projection (tiles),
// model curves and the layer of CAD geometry (floors from CAD). Plain data; no geometry is computed beyond what the data holds.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Architecture;

namespace Autodesk.Revit.DB
{
    public partial class Phase : Element
    {
    }

    public partial class FamilyInstance
    {
        public ElementId CreatedPhaseId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Stand-in: the room Revit would find at the instance in the phase.</summary>
        public Room Room { get; set; }
        public Room get_Room(Phase phase) => Room;
    }

    public abstract partial class GeometryObject
    {
        /// <summary>The graphics style (for a CAD import: the layer) of the object.</summary>
        public ElementId GraphicsStyleId { get; set; } = ElementId.InvalidElementId;
    }

    public partial class ModelCurve : Element
    {
        public Curve GeometryCurve { get; set; }
        public SketchPlane SketchPlane { get; set; }
    }

    /// <summary>Stand-in: an edge is the curve it lies on.</summary>
    public partial class Edge : Curve
    {
        private readonly Curve _curve;
        public Edge(Curve curve) => _curve = curve;
        public Curve AsCurve() => _curve;
        public override XYZ GetEndPoint(int index) => _curve.GetEndPoint(index);
        public override double Length => _curve.Length;
    }

    public partial class Face
    {
        /// <summary>The point's projection onto a planar face's plane.</summary>
        public IntersectionResult Project(XYZ point)
        {
            if (!(this is PlanarFace planar)) return null;
            var n = planar.FaceNormal.Normalize();
            return new IntersectionResult { XYZPoint = point - n * (point - planar.Origin).DotProduct(n) };
        }
    }
}

namespace Autodesk.Revit.Creation
{
    public partial class Document
    {
        public DB.ModelCurve NewModelCurve(DB.Curve curve, DB.SketchPlane sketchPlane)
        {
            _document.EnsureModifiable();
            return _document.AddElement(new DB.ModelCurve { GeometryCurve = curve, SketchPlane = sketchPlane,
                Category = DB.Category.GetCategory(_document, DB.BuiltInCategory.OST_Lines) });
        }
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public partial class Room
    {
        public double BaseOffset { get; set; }
        public double LimitOffset { get; set; }
    }
}
