using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    /// <summary>A category of the project's elements, checked to be selected.</summary>
    public class CategoryChoice(Category category) : ViewModelBase
    {
        private bool _isChecked;

        public Category Category { get; } = category;
        public string Name => Category.Name;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>The categories checked last time, kept in the settings folder.</summary>
    public class SettingSelectByCategory
    {
        public List<string> CategoryNames { get; set; } = new List<string>();
    }

    /// <summary>Selects the elements of the checked categories in the active view or in the whole project.</summary>
    public class SelectByCategoryViewModel : ViewModelBase
    {
        private readonly UIDocument _uiDoc;
        private readonly SettingRepository<SettingSelectByCategory> _repository = new();
        private readonly string _settingPath = Path.Combine(new AConstraint().SettingFolder, "SelectByCategory.json");

        public SelectByCategoryViewModel(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            var chosen = _repository.GetSetting(_settingPath).CategoryNames;
            Categories = new FilteredElementCollector(uiDoc.Document).WhereElementIsNotElementType()
                .Select(e => e.Category).Where(c => c != null).Distinct().OrderBy(c => c.Name)
                .Select(c => new CategoryChoice(c) { IsChecked = chosen.Contains(c.Name) }).ToList();
        }

        public List<CategoryChoice> Categories { get; }

        public void SelectViewObjs() => Select(new FilteredElementCollector(_uiDoc.Document, _uiDoc.ActiveView.Id));
        public void SelectDocObjs() => Select(new FilteredElementCollector(_uiDoc.Document));

        /// <summary>The selection becomes the elements of the checked categories (empty when none is found).</summary>
        private void Select(FilteredElementCollector collector)
        {
            var chosen = Categories.Where(c => c.IsChecked).Select(c => c.Category.Id).ToList();
            _uiDoc.Selection.SetElementIds(collector.WhereElementIsNotElementType()
                .Where(e => e.Category != null && chosen.Contains(e.Category.Id)).Select(e => e.Id).ToList());
        }

        public void HandleClose() =>
            _repository.SaveSetting(new SettingSelectByCategory
                { CategoryNames = Categories.Where(c => c.IsChecked).Select(c => c.Name).ToList() }, _settingPath);
    }
}
