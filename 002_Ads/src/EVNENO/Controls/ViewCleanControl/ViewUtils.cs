using Autodesk.Revit.DB;

namespace Ads;

public static class ViewUtils
{
    /// <summary>The view templates of one view type (among the selected views when iscurentSelected), by name.</summary>
    public static List<View> GetAllViewTemplatesWithViewType(Document doc, ViewType viewType, bool iscurentSelected,
        List<View> selectedViews)
    {
        var views = iscurentSelected ? selectedViews : new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>().ToList();
        var templates = views.Where(v => v.IsTemplate && v.ViewType == viewType).ToList();
        templates.Sort(new SolvoRoComparerNameRnv());
        return templates;
    }
}
