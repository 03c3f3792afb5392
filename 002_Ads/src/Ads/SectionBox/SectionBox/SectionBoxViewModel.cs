using System.Collections.ObjectModel;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>One 3D view a chosen level, its section box from the level (+ base offset) to the level above (+ top offset).</summary>
    public class SectionBoxViewModel : ViewModelBase
    {
        private readonly Document _doc;
        private readonly string _settingPath = Path.Combine(new AConstraint().SettingFolder, "Default", "SettingSectionBox.json");

        public ObservableCollection<LevelExtension> Levels { get; } = new ObservableCollection<LevelExtension>();
        public List<string> ViewTemplates { get; }
        public string ViewTemplate { get; set; }
        public string TienTo { get; set; }
        public string HauTo { get; set; }
        public double BaseOffset { get; set; }
        public double TopOffset { get; set; }

        public SectionBoxViewModel(UIDocument uiDoc)
        {
            _doc = uiDoc.Document;
            var all = new LevelExtension("All levels");
            foreach (var level in AllLevels()) all.LevelItems.Add(new LevelExtension(level));
            Levels.Add(all);
            ViewTemplates = new FilteredElementCollector(_doc).OfClass(typeof(View)).Cast<View>()
                .Where(v => v.IsTemplate && v.ViewType == ViewType.ThreeD).Select(v => v.Name).ToList();
            var setting = new SettingRepository<SettingSectionBox>().GetSetting(_settingPath);
            TienTo = setting.TienTo ?? "3D - ";
            HauTo = setting.HauTo ?? "";
            ViewTemplate = setting.ViewTemplate;
            BaseOffset = double.TryParse(setting.BaseOffset, out var b) ? b : 0;
            TopOffset = double.TryParse(setting.TopOffset, out var t) ? t : 0;
        }

        private List<Level> AllLevels() =>
            new FilteredElementCollector(_doc).OfClass(typeof(Level)).Cast<Level>().OrderBy(l => l.Elevation).ToList();

        public List<View3D> CreateSectionBoxes()
        {
            new SettingRepository<SettingSectionBox>().SaveSetting(new SettingSectionBox
            {
                TienTo = TienTo, HauTo = HauTo, ViewTemplate = ViewTemplate,
                BaseOffset = BaseOffset.ToString(), TopOffset = TopOffset.ToString()
            }, _settingPath);
            var levels = AllLevels();
            var chosen = Levels.SelectMany(l => l.LevelItems).Where(l => l.IsSelected).Select(l => l.Level).ToList();
            var models = new FilteredElementCollector(_doc).WhereElementIsNotElementType()
                .Where(e => e.get_BoundingBox(null) != null && !(e is View) && !e.ViewSpecific).Select(e => e.get_BoundingBox(null)).ToList();
            var typeId = new FilteredElementCollector(_doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .First(v => v.ViewFamily == ViewFamily.ThreeDimensional).Id;
            var template = new FilteredElementCollector(_doc).OfClass(typeof(View)).Cast<View>()
                .FirstOrDefault(v => v.IsTemplate && v.ViewType == ViewType.ThreeD && v.Name == ViewTemplate);
            var views = new List<View3D>();
            using (var t = new Transaction(_doc, "Section Box"))
            {
                t.Start();
                foreach (var level in chosen)
                {
                    var above = levels.FirstOrDefault(l => l.Elevation > level.Elevation) ?? level;
                    var view = View3D.CreateIsometric(_doc, typeId);
                    view.Name = TienTo + level.Name + HauTo;
                    if (template != null) view.ViewTemplateId = template.Id;
                    view.SetSectionBox(new BoundingBoxXYZ(
                        new XYZ(models.Min(b => b.Min.X), models.Min(b => b.Min.Y), level.Elevation + BaseOffset.MmToFeet()),
                        new XYZ(models.Max(b => b.Max.X), models.Max(b => b.Max.Y), above.Elevation + TopOffset.MmToFeet())));
                    views.Add(view);
                }
                t.Commit();
            }
            return views;
        }
    }
}
