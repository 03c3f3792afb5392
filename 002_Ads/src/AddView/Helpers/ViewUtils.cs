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

        /// <summary>The names of the view templates of one view type, with "" (no template) first when withNone.</summary>
        public static List<string> GetAllViewTemplatesWithViewType(Document doc, ViewType viewType, bool withNone)
        {
            var names = GetAllViewTemplatesWithViewType(doc, viewType, false, null).Select(v => v.Name).ToList();
            if (withNone) names.Insert(0, "");
            return names;
        }

        public static View GetViewTemplateByName(Document doc, string name) =>
            GetAllViewTemplates(doc).FirstOrDefault(v => v.Name == name);

        /// <summary>A new isometric 3D view of the first 3D view type, named, with the template of that name when one is given.</summary>
        public static View3D CreateNew3DView(Document doc, string name, string templateName)
        {
            var type = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .First(t => t.ViewFamily == ViewFamily.ThreeDimensional);
            var view = View3D.CreateIsometric(doc, type.Id);
            view.Name = name;
            if (!string.IsNullOrEmpty(templateName)) view.ViewTemplateId = GetViewTemplateByName(doc, templateName).Id;
            return view;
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
