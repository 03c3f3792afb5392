// Revit stand-in (not Revit): what the room-finish tools create: walls along a curve, floors and ceilings from curve loops, with
// their types and locations; a transaction's failure handling.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum WallKind { Unknown = -1, Basic, Curtain, Stacked }

    public partial class WallType
    {
        public WallKind Kind { get; set; } = WallKind.Basic;
        public double Width { get; set; }
    }

    public abstract partial class Curve
    {
        /// <summary>A straight curve moved to its right (tangent × reference vector) by the distance.</summary>
        public Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            XYZ start = GetEndPoint(0), end = GetEndPoint(1);
            var right = (end - start).Normalize().CrossProduct(referenceVector).Normalize() * offsetDist;
            return Line.CreateBound(start + right, end + right);
        }
    }

    public partial class Wall
    {
        public static Wall Create(Document document, Curve curve, ElementId wallTypeId, ElementId levelId,
            double height, double offset, bool flip, bool structural)
        {
            document.EnsureModifiable();
            if (!(document.GetElement(wallTypeId) is WallType) || !(document.GetElement(levelId) is Level))
                throw new System.ArgumentException("The wall type or the level is not valid.");
            var wall = document.AddElement(new Wall { TypeId = wallTypeId, LevelId = levelId, Location = new LocationCurve(curve) });
            wall.AddParameter("Base Constraint", StorageType.ElementId, levelId, BuiltInParameter.WALL_BASE_CONSTRAINT);
            wall.AddParameter("Unconnected Height", StorageType.Double, height, BuiltInParameter.WALL_USER_HEIGHT_PARAM);
            wall.AddParameter("Base Offset", StorageType.Double, offset, BuiltInParameter.WALL_BASE_OFFSET);
            return wall;
        }
    }

    public partial class ElementType
    {
    }

    public partial class CurveArray : IEnumerable<Curve>
    {
        private readonly List<Curve> _curves = new List<Curve>();
        public void Append(Curve curve) => _curves.Add(curve);
        public int Size => _curves.Count;
        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class CeilingType : ElementType
    {
        public CeilingType() => Category = Category.GetCategory(null, BuiltInCategory.OST_Ceilings);
    }

    public partial class Ceiling : HostObject
    {
        public Ceiling() => Category = Category.GetCategory(null, BuiltInCategory.OST_Ceilings);

        /// <summary>Stand-in: the outline loops the ceiling was sketched with.</summary>
        public IList<CurveLoop> Profile { get; private set; }

        public static Ceiling Create(Document document, IList<CurveLoop> profile, ElementId ceilingTypeId, ElementId levelId)
        {
            document.EnsureModifiable();
            if (profile.Count == 0 || profile.Any(loop => !loop.Any()))
                throw new System.ArgumentException("The profile has no curve loop.");
            if (!(document.GetElement(ceilingTypeId) is CeilingType) || !(document.GetElement(levelId) is Level))
                throw new System.ArgumentException("The ceiling type or the level is not valid.");
            var ceiling = document.AddElement(new Ceiling { TypeId = ceilingTypeId, LevelId = levelId, Profile = profile.ToList() });
            ceiling.AddParameter("Height Offset From Level", StorageType.Double, 0.0, BuiltInParameter.CEILING_HEIGHTABOVELEVEL_PARAM);
            return ceiling;
        }
    }
}

namespace Autodesk.Revit.DB
{
    public partial class Opening : Element
    {
        public Element Host { get; set; }
        public CurveArray BoundaryCurves { get; set; }
    }

    public partial class Document
    {
    }
}

namespace Autodesk.Revit.Creation
{
    public partial class Document
    {
        /// <summary>An opening cut through a floor, ceiling or roof along the profile.</summary>
        public DB.Opening NewOpening(DB.Element hostElement, DB.CurveArray profile, bool bPerpendicularFace)
        {
            _document.EnsureModifiable();
            return _document.AddElement(new DB.Opening { Host = hostElement, BoundaryCurves = profile });
        }
    }
}
