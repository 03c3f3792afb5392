/*
 * Document extensions that collect grid instances, either model-wide or limited to the active
 * view, and all grid types, each by category filter.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Ads
{
    public static class GridUltil
    {
        public static List<Grid> GetAllActiveViewGrids(this Document doc, bool activeView = false)
        {
            // With the default false, grids come from the whole document; only true limits
            // collection to the active view.
            if (activeView)
            {
                return new FilteredElementCollector(doc, doc.ActiveView.Id)
                    .WhereElementIsNotElementType()
                    .OfCategory(BuiltInCategory.OST_Grids).Cast<Grid>().ToList();
            }
            else
            {
                return new FilteredElementCollector(doc)
                    .WhereElementIsNotElementType()
                    .OfCategory(BuiltInCategory.OST_Grids).Cast<Grid>().ToList();
            }
        }

        public static List<GridType> GetAllGridTypes(this Document doc)
        {
            return new FilteredElementCollector(doc)
                .WhereElementIsElementType()
                .OfCategory(BuiltInCategory.OST_Grids)
                .Cast<GridType>().ToList();
        }

    }
}
