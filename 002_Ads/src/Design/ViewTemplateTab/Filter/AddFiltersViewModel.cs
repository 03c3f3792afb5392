using System.Collections.ObjectModel;
using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>The project's filters not yet on the source view (or its template); the chosen ones go to
    /// CopyFiltersViewModel.FilterToAdd and its external event adds them.</summary>
    public class AddFiltersViewModel : ViewModelBase
    {
        private readonly CopyFiltersViewModel _copyFilters;

        public ObservableCollection<CopyFiltersExtension> AllFilters { get; }

        public AddFiltersViewModel(CopyFiltersViewModel copyFilters)
        {
            _copyFilters = copyFilters;
            var view = copyFilters.SelectedViewTemplateFrom ?? copyFilters.SelectedViewFrom;
            AllFilters = new ObservableCollection<CopyFiltersExtension>(new FilteredElementCollector(copyFilters.Doc)
                .OfClass(typeof(ParameterFilterElement)).Cast<ParameterFilterElement>()
                .Where(f => !view.IsFilterApplied(f.Id)).OrderBy(f => f.Name).Select(f => new CopyFiltersExtension(f)));
        }

        public void AddSelected()
        {
            _copyFilters.FilterToAdd = AllFilters.Where(f => f.IsSelected).ToList();
            _copyFilters.CopyFilterExcute = CopyFilterExcute.AddFilter;
            _copyFilters.ExEvent.Raise();
        }
    }
}
