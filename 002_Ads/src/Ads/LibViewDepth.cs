using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;

namespace Ads
{
    /// <summary>Depth geometry for ViewDepthRoom / ViewDepthSelected: rooms, their elements, distances to the view plane.</summary>
    public static class LibViewDepth
    {
        public static List<Room> GetAllRooms(Document doc) =>
            new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Rooms).WhereElementIsNotElementType()
                .OfType<Room>().ToList();

        /// <summary>The elements of the active view whose box overlaps the room's box.</summary>
        public static List<Element> GetElementsInRoom(Document doc, Room room)
        {
            var roomBox = room.get_BoundingBox(null);
            return new FilteredElementCollector(doc, doc.ActiveView.Id).WhereElementIsNotElementType()
                .Where(e => e.Id != room.Id && e.get_BoundingBox(doc.ActiveView) is BoundingBoxXYZ box &&
                            box.Min.X <= roomBox.Max.X && box.Max.X >= roomBox.Min.X &&
                            box.Min.Y <= roomBox.Max.Y && box.Max.Y >= roomBox.Min.Y &&
                            box.Min.Z <= roomBox.Max.Z && box.Max.Z >= roomBox.Min.Z)
                .ToList();
        }

        public static List<int> GetAnnotationCategories() => new List<int>
        {
            (int)BuiltInCategory.OST_TextNotes, (int)BuiltInCategory.OST_Dimensions,
            (int)BuiltInCategory.OST_GenericAnnotation, (int)BuiltInCategory.OST_Grids, (int)BuiltInCategory.OST_Levels
        };

        public static XYZ GetMidPoint(BoundingBoxXYZ box) => (box.Min + box.Max) / 2;

        /// <summary>Signed distance from point to the plane through origin with the given normal.</summary>
        public static double LengthToPlane(XYZ origin, XYZ normal, XYZ point) => normal.Normalize().DotProduct(point - origin);
    }
}
