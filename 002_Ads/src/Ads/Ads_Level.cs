/*
 * Document extensions for levels: find the level tied to the active plan view, find one by name,
 * list all levels or level types, and list levels from highest to lowest elevation. Lookups match
 * on exact, case-sensitive names and return null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Ads
{
    public static class LevelUtils
    {

        public static Level GetActiveViewLevel(this Document doc)
        {
            BuiltInParameter builtInParameter = BuiltInParameter.PLAN_VIEW_LEVEL;
            const BuiltInCategory builtInCategory = BuiltInCategory.OST_Levels;
            // The plan view's associated level is read as text and matched to level names, so the
            // result depends on the active view carrying this parameter.
            string levelName = doc.ActiveView.get_Parameter(builtInParameter).AsString();
            return new FilteredElementCollector(doc)
                .WhereElementIsNotElementType()
                .OfCategory(builtInCategory).Cast<Level>().FirstOrDefault(l => l.Name.Equals(levelName));
        }

        public static Level GetLevelByName(this Document doc, string name)
        {
            const BuiltInCategory builtInCategory = BuiltInCategory.OST_Levels;
            return new FilteredElementCollector(doc)
                .WhereElementIsNotElementType()
                .OfCategory(builtInCategory).Cast<Level>().FirstOrDefault(l => l.Name.Equals(name));
        }

        public static List<Level> GetAllLevel(this Document doc)
        {
            const BuiltInCategory builtInCategory = BuiltInCategory.OST_Levels;
            return new FilteredElementCollector(doc).WhereElementIsNotElementType().OfCategory(builtInCategory).Cast<Level>().ToList();
        }

        public static List<LevelType> GetAllLevelTypes(this Document doc)
        {
            const BuiltInCategory builtInCategory = BuiltInCategory.OST_Levels;
            return new FilteredElementCollector(doc).WhereElementIsElementType().OfCategory(builtInCategory).Cast<LevelType>().ToList();
        }

        public static List<Level> GetAllLevelSortWithElevation(this Document doc)
        {
            const BuiltInCategory builtInCategory = BuiltInCategory.OST_Levels;
            List<Level> result= new FilteredElementCollector(doc).WhereElementIsNotElementType().OfCategory(builtInCategory).Cast<Level>().ToList();
            // Sorting ascending and then reversing puts the highest level first: elevations 0,
            // 3000 and -1500 become 3000, 0, -1500. List.Sort is not stable, so levels with equal
            // elevation have no fixed order.
            result.Sort((e1, e2) => e1.Elevation.CompareTo(e2.Elevation));
            result.Reverse();
            return result;
        }
    }
}
