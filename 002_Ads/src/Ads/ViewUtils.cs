/*
 * Queries a document for the views and view types that feed the rename tree. GetAllViewsTypeRnv
 * gives the list of groups and GetAllViewsWithViewTypeRnv gives the members of one group, each
 * taken from either the given selection or the whole document. GetAllViewsRnv supplies the
 * whole-document list of non-template views and schedules.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Ads;
//find all views by enumerating the FilteredElementCollector
public static class ViewUtilsRnv
{
    /// <summary>
    /// Returns non-template views of the Views category, followed by non-template schedules whose
    /// name does not contain a fixed text. Schedules are collected from their own category.
    /// </summary>
    public static List<View> GetAllViewsRnv(this Document doc)
    {
        var checkViews = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Views)
                                            .Cast<View>()
                                            .Where(x => !x.IsTemplate).ToList();

        var views = new List<View>(checkViews);

        //get all viewSchedule
        var viewSchedules = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Schedules)
                                                .Cast<ViewSchedule>()
                                                .Where(x => !x.IsTemplate)
                                                .Where(v => !v.Name.Contains(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("PFJldmlzaW9uIFNjaGVkdWxlPg=="))))
                                                .ToList();
        var viewlitss = new List<View>();

        foreach (var view in views)
        {
            viewlitss.Add(view);
        }
        foreach (var view in viewSchedules)
        {
            viewlitss.Add(view);
        }
        return viewlitss;
    }


    public static List<ViewType> GetAllViewsTypeRnv(Document doc, bool iscurentSelected, List<View> selectedViews)
    {
        List<ViewType> viewTypes;

        viewTypes = iscurentSelected ? selectedViews.Where(view => !view.IsTemplate).Select(view => view.ViewType).ToList() :
            new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Views).Cast<View>().Where(x => !x.IsTemplate)
                .Select(view => view.ViewType).ToList();

        // Schedule is added unconditionally, so schedules, which GetAllViewsRnv collects
        // separately, still get a group even when no view in the Views category has that type.
        viewTypes.Add(ViewType.Schedule);

        // Duplicates are removed by enum name, with the comparer's constant hash making Distinct
        // decide by Equals. The types are then sorted by name, for example FloorPlan before
        // Section.
        viewTypes = viewTypes.Distinct(new EqualityComparerRnv()).ToList();
        viewTypes.Sort(new SolvoRoComparerNameRnv());
        return viewTypes;
    }

    public static List<View> GetAllViewsWithViewTypeRnv(Document doc, ViewType viewType, bool iscurentSelected,
        List<View> selectedViews)
    {
        List<View> filteredViews;

        if (iscurentSelected)
        {
            // Lọc ra các View có ViewType bằng với viewType truyền vào
            filteredViews = selectedViews.Where(view => view.ViewType.ToString().Equals(viewType.ToString())).ToList();
        }
        else
        {
            // In the whole-document case the model is queried again on every call, and
            // UpdateAllViewsExtensions makes one such call per group.
            var viewCldr = doc.GetAllViewsRnv();

            // Lọc ra các View có ViewType bằng với viewType truyền vào
            filteredViews = viewCldr.Where(view => view.ViewType.ToString().Equals(viewType.ToString())).ToList();
        }

        // Sắp xếp danh sách các View theo thứ tự tăng dần của tên
        filteredViews.Sort(new SolvoRoComparerNameRnv());

        return filteredViews;
    }
}
