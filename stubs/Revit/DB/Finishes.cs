// Revit stand-in (not Revit): what the room-finish tools create: walls along a curve, with their type and location.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum WallKind { Unknown = -1, Basic, Curtain, Stacked }

    public partial class WallType : ElementType
    {
        public WallType() => Category = Category.GetCategory(null, BuiltInCategory.OST_Walls);
        public WallKind Kind { get; set; } = WallKind.Basic;
        public double Width { get; set; }
    }

    public partial class Location
    {
    }

    public partial class LocationCurve : Location
    {
        public LocationCurve(Curve curve) => Curve = curve;
        public Curve Curve { get; set; }
    }

    public partial class Element
    {
        public Location Location { get; set; }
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
        public WallType WallType => Document?.GetElement(TypeId) as WallType;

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
}
