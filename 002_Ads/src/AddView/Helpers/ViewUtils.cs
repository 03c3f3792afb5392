using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>View queries of the add-in (the Av/Rnv copies hold the tree queries).</summary>
    public static class ViewUtils
    {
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
