using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>View queries of the add-in (the Av/Rnv copies hold the tree queries).</summary>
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

        public static List<View> GetAllViewTemplates(Document doc) =>
            new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>().Where(v => v.IsTemplate).ToList();

        public static View GetViewByName(Document doc, string name) =>
            new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .FirstOrDefault(v => !v.IsTemplate && !(v is ViewSchedule) && v.Name == name);

        public static ViewSchedule GetViewScheduleByName(Document doc, string name) =>
            new FilteredElementCollector(doc).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>()
                .FirstOrDefault(v => !v.IsTemplate && v.Name == name);
    
        /// <summary>The crop region of the view: the viewer element that bears the view's name; null when none.</summary>
        public static ElementId GetCropBox(View view) =>
            new FilteredElementCollector(view.Document).OfCategory(BuiltInCategory.OST_Viewers)
                .FirstOrDefault(e => e.Name == view.Name)?.Id;
    }
}
