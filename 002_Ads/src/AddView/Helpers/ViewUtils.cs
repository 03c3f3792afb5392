using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>View queries of the add-in (the Av/Rnv copies hold the tree queries).</summary>
    public static class ViewUtils
    {
        public static View GetViewByName(Document doc, string name) =>
            new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .FirstOrDefault(v => !v.IsTemplate && !(v is ViewSchedule) && v.Name == name);

        public static ViewSchedule GetViewScheduleByName(Document doc, string name) =>
            new FilteredElementCollector(doc).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>()
                .FirstOrDefault(v => !v.IsTemplate && v.Name == name);
    }
}
