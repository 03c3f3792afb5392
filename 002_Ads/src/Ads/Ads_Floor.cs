/*
 * Extension methods on a Revit Document that query floors through FilteredElementCollector: floor
 * types without foundation slabs, one type by exact name, and floor instances from the whole model
 * or only the active view. Each call runs a fresh collector, so results reflect the document at
 * call time.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Ads
{
    public static class FloorUtils
    {
        public static List<FloorType> GetAllFloorType(this Document doc)
        {
            // Foundation slab types are dropped, and the list is ordered by Name with the default
            // string comparer.
            List<FloorType> floors = new FilteredElementCollector(doc)
                .WhereElementIsElementType()
                .OfClass(typeof(FloorType))
                .Cast<FloorType>()
                .Where(f => f.IsFoundationSlab == false)
                .OrderBy(f => f.Name)
                .ToList();
            return floors;
        }

        public static FloorType GetFloorTypeByName(this Document doc, string name)
        {
            try
            {
                // The name match is exact and case-sensitive; no match gives null, and any
                // exception thrown while collecting is also turned into null.
                return new FilteredElementCollector(doc).WhereElementIsElementType().OfClass(typeof(FloorType))
                    .Cast<FloorType>().Where(f => f.IsFoundationSlab == false).FirstOrDefault(f => f.Name.Equals(name));
            }
            catch
            {
                return null;
            }
        }

        public static List<Floor> GetAllFloor(this Document doc, bool isActiveView)
        {
            if (isActiveView)
            {
                // The view-scoped collector relies on doc.ActiveView; OfType keeps only elements
                // that are Floor instances and skips any others in the category.
                return new FilteredElementCollector(doc, doc.ActiveView.Id)
                    .OfCategory(BuiltInCategory.OST_Floors)
                    .WhereElementIsNotElementType()
                    .OfType<Floor>().ToList();
            }
            else
            {
                return new FilteredElementCollector(doc)
                    .OfCategory(BuiltInCategory.OST_Floors)
                    .WhereElementIsNotElementType()
                    .OfType<Floor>().ToList();
            }
        }

        public static List<Element> GetAllFloor(this Document doc)
        {
            // Unlike the overload above, this returns every non-type element in the floor category
            // as Element, without narrowing to Floor.
            return new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_Floors)
                .WhereElementIsNotElementType()
                .Cast<Element>().ToList();
        }

        public static List<Floor> GetAllFloorOnActiveView(this Document doc)
        {
            return new FilteredElementCollector(doc, doc.ActiveView.Id)
                   .OfCategory(BuiltInCategory.OST_Floors)
                   .WhereElementIsNotElementType()
                   .OfType<Floor>().ToList();
        }
    }
}
