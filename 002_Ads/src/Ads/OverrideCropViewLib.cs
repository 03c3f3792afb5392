using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Ads
{
    /// <summary>The options of OverrideCropViewCmd, saved to SettingOverrideLNW.ini.</summary>
    public class OverrideSetting
    {
        public bool AllViews { get; set; }
        public bool CurentView { get; set; }
        public bool SelectedViews { get; set; }
        public bool PickViews { get; set; }
        public string SelectedPattern { get; set; }
        public Color Color { get; set; }
        public int Weight { get; set; }
        public bool Halftone { get; set; }
    }

    /// <summary>Overrides the crop-region line of the chosen views with the pattern, colour, weight and halftone.</summary>
    public static class OverrideCropViewLib
    {
        public static List<View> Apply(OverrideCropViewViewModel viewModel)
        {
            var doc = viewModel.Doc;
            List<View> views;
            if (viewModel.IsActiveView)
                views = new List<View> { doc.ActiveView };
            else if (viewModel.IsPickViewport)
            {
                try
                {
                    views = viewModel.UiDoc.Selection.PickObjects(ObjectType.Element, "Pick viewports")
                        .Select(r => doc.GetElement(r) as Viewport).Where(v => v != null)
                        .Select(v => (View)doc.GetElement(v.ViewId)).ToList();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    return new List<View>();
                }
            }
            else
                views = viewModel.AllViewsExtension.SelectMany(g => g.ViewItems).SelectMany(t => t.ViewItems)
                    .Where(v => v.IsSelected).Select(v => v.View).ToList();
            var pattern = new FilteredElementCollector(doc).OfClass(typeof(LinePatternElement))
                .FirstOrDefault(p => p.Name == viewModel.SelectedPattern);
            var settings = new OverrideGraphicSettings()
                .SetProjectionLinePatternId(pattern?.Id ?? ElementId.InvalidElementId)
                .SetProjectionLineColor(viewModel.Color)
                .SetProjectionLineWeight(viewModel.Weight)
                .SetHalftone(viewModel.Halftone);
            var done = new List<View>();
            using (var t = new Transaction(doc, "Override Crop View"))
            {
                t.Start();
                foreach (var view in views)
                {
                    var cropBox = ViewUtils.GetCropBox(view);
                    if (cropBox == null) continue;
                    view.SetElementOverrides(cropBox, settings);
                    done.Add(view);
                }
                t.Commit();
            }
            viewModel.GetSettingPath();
            return done;
        }
    }
}
