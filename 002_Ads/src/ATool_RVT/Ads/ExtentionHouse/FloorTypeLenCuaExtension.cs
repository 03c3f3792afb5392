using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>A floor type row of the door-sill window.</summary>
    public class FloorTypeLenCuaExtension
    {
        public FloorTypeLenCuaExtension(Document doc, FloorType floorType)
        {
            FloorType = floorType;
            Name = floorType.Name;
        }

        public string Name { get; set; }
        public FloorType FloorType { get; set; }
    }
}
