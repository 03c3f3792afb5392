using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>Wall collectors (FloorUtils is the floor twin).</summary>
    public static class AWallUtils
    {
        /// <summary>The basic wall types, by name.</summary>
        public static List<WallType> GetAllWallType(this Document doc)
        {
            return new FilteredElementCollector(doc)
                .WhereElementIsElementType()
                .OfClass(typeof(WallType))
                .Cast<WallType>()
                .Where(w => w.Kind == WallKind.Basic)
                .OrderBy(w => w.Name)
                .ToList();
        }

        public static List<Element> GetAllWall(this Document doc)
        {
            return new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_Walls)
                .WhereElementIsNotElementType()
                .ToList();
        }
    }
}
