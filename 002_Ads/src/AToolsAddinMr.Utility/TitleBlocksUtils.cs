/*
 * Finds the title block family types loaded in a Revit document, either all of them or the first
 * one with a given name.
 */
using Autodesk.Revit.DB;

namespace Ads;

public static class TitleBlocksUtils
    {
        /// <summary>
        /// 获取项目中所有的标题栏族
        /// </summary>
        public static List<FamilySymbol> GetAllTitleBlocks(this Document doc)
        {
            return new FilteredElementCollector(doc)
                .OfClass(typeof(FamilySymbol))
                .OfCategory(BuiltInCategory.OST_TitleBlocks)
                .Cast<FamilySymbol>()
                .ToList();
        }

        public static FamilySymbol GetTitleBlocksByName(this Document doc, string name)
        {
            // The name match is exact and case-sensitive; when nothing matches, FirstOrDefault
            // returns null even though the return type is not marked nullable.
            return new FilteredElementCollector(doc)
                .OfClass(typeof(FamilySymbol))
                .OfCategory(BuiltInCategory.OST_TitleBlocks)
                .Cast<FamilySymbol>().FirstOrDefault(t => t.Name.Equals(name));
        }
    }
