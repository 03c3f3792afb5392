using System.Collections.ObjectModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Input;

namespace Ads
{
    /// <summary>The two trees of AddViewWindow: views by view type, sheets by sheet type.</summary>
    public class AddViewViewModel : ViewModelBase
    {
        public UIDocument UiDoc;
        public Document Doc;
        public ExternalEvent ExEvent { get; set; }
        /// <summary>0: place the checked views on the checked sheets; 1: take them off.</summary>
        public int KeyCommand { get; set; }

        public ObservableCollection<ViewExtensionAv> ViewsExtension { get; set; } = new ObservableCollection<ViewExtensionAv>();
        public ObservableCollection<SheetExtensionAv> SheetsExtension { get; set; } = new ObservableCollection<SheetExtensionAv>();
        public string SearchView { get; set; } = "";
        public string SearchSheets { get; set; } = "";
        public bool IsGetAllViews { get; set; } = true;
        private bool _isGetSelectedView, _isGetSelectSheets;
        public bool IsGetSelectedView { get => _isGetSelectedView; set { _isGetSelectedView = value; SearchViews(); } }
        public bool IsGetAllSheets { get; set; } = true;
        public bool IsGetSelectSheets { get => _isGetSelectSheets; set { _isGetSelectSheets = value; SearchViewsSheets(); } }
        private double _progressValue;
        public double ProgressValue { get => _progressValue; set { _progressValue = value; OnPropertyChanged(); } }

        public IEnumerable<ViewExtensionAv> SelectedViewsExtension =>
            ViewsExtension.SelectMany(t => t.ViewItems).Where(v => v.IsSelected).ToList();

        public IEnumerable<SheetExtensionAv> SelectedSheetsExtension =>
            SheetsExtension.SelectMany(t => t.SheetItems).Where(s => s.IsSelected).ToList();

        public AddViewViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = uiDoc.Document;
            ExEvent = ExternalEvent.Create(new AddViewHandler { ViewModel = this });
            SearchViews();
            SearchViewsSheets();
        }

        private List<T> Picked<T>() where T : Element =>
            UiDoc.Selection.GetElementIds().Select(Doc.GetElement).OfType<T>().ToList();

        public void SearchViews()
        {
            var selected = Picked<View>();
            ViewsExtension.Clear();
            foreach (var viewType in ViewUtilsAv.GetAllViewsTypeAv(Doc, IsGetSelectedView, selected))
            {
                var typeItem = new ViewExtensionAv(viewType, true);
                foreach (var view in ViewUtilsAv.GetAllViewsWithViewTypeAv(Doc, viewType, IsGetSelectedView, selected)
                             .Where(v => v.Name.IndexOf(SearchView ?? "", StringComparison.OrdinalIgnoreCase) >= 0))
                    typeItem.ViewItems.Add(new ViewExtensionAv(view, true));
                if (typeItem.ViewItems.Any()) ViewsExtension.Add(typeItem);
            }
        }

        public void SearchViewsSheets()
        {
            var selected = Picked<ViewSheet>();
            SheetsExtension.Clear();
            foreach (var sheetType in SheetUtilsAv.GetAllSheetsTypeAv(Doc, IsGetSelectSheets, selected))
            {
                var typeItem = new SheetExtensionAv(sheetType.ToString(), false);
                foreach (var sheet in SheetUtilsAv.GetAllSheetsWithSheetTypeAv(Doc, sheetType, IsGetSelectSheets, selected)
                             .Where(s => (s.SheetNumber + " - " + s.Name).IndexOf(SearchSheets ?? "", StringComparison.OrdinalIgnoreCase) >= 0))
                    typeItem.SheetItems.Add(new SheetExtensionAv(sheet, true));
                if (typeItem.SheetItems.Any()) SheetsExtension.Add(typeItem);
            }
        }

        public bool IsValidationSearch() => ViewsExtension.Any() && SheetsExtension.Any();
        public bool IsValidationClassify() => SelectedViewsExtension.Any();
        public bool IsValidationSheetClassify() => SelectedSheetsExtension.Any();

        /// <summary>"Go to" buttons: the views tree keeps only the views placed on a sheet, or only those on none.</summary>
        public ICommand GetIdByViewCommand => new RelayCommand<object>(_ => KeepViewsOnSheets(true), _ => true);
        public ICommand GetIdByViewNoInSheetCommand => new RelayCommand<object>(_ => KeepViewsOnSheets(false), _ => true);

        public void KeepViewsOnSheets(bool onSheets)
        {
            SearchViews();
            var placed = SheetUtilsAv.GetAllSheetsAv(Doc).SelectMany(s => s.GetAllPlacedViews()).ToList();
            foreach (var typeItem in ViewsExtension.ToList())
            {
                foreach (var item in typeItem.ViewItems.Where(v => placed.Contains(v.View.Id) != onSheets).ToList()) typeItem.ViewItems.Remove(item);
                if (!typeItem.ViewItems.Any()) ViewsExtension.Remove(typeItem);
            }
        }
    }

    /// <summary>Places the checked views on the checked sheets (KeyCommand 0) or takes them off (1).</summary>
    public class AddViewHandler : IExternalEventHandler
    {
        public AddViewViewModel ViewModel;

        public void Execute(UIApplication app)
        {
            var doc = ViewModel.Doc;
            var views = ViewModel.SelectedViewsExtension.Select(v => v.View).ToList();
            var sheets = ViewModel.SelectedSheetsExtension.Select(s => s.ViewSheet).ToList();
            using (var t = new Transaction(doc, "Add View"))
            {
                t.Start();
                var done = 0;
                foreach (var sheet in sheets)
                {
                    foreach (var view in views)
                    {
                        if (ViewModel.KeyCommand == 0)
                            AddToSheet(doc, sheet, view);
                        else
                            RemoveFromSheet(doc, sheet, view);
                        ViewModel.ProgressValue = 100.0 * ++done / (sheets.Count * views.Count);
                    }
                }
                t.Commit();
            }
            ViewModel.SearchViews();
            ViewModel.SearchViewsSheets();
        }

        private static void AddToSheet(Document doc, ViewSheet sheet, View view)
        {
            var centre = new XYZ();
            if (view is ViewSchedule)
                ScheduleSheetInstance.Create(doc, sheet.Id, view.Id, centre);
            else if (Viewport.CanAddViewToSheet(doc, sheet.Id, view.Id))
                Viewport.Create(doc, sheet.Id, view.Id, centre);
        }

        private static void RemoveFromSheet(Document doc, ViewSheet sheet, View view)
        {
            var placed = new FilteredElementCollector(doc, sheet.Id).WhereElementIsNotElementType()
                .Where(e => e is Viewport vp && vp.ViewId == view.Id || e is ScheduleSheetInstance si && si.ScheduleId == view.Id)
                .Select(e => e.Id).ToList();
            foreach (var id in placed) doc.Delete(id);
        }

        public string GetName() => "Add View";
    }
}
