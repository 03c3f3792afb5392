/*
 * Runs a modeless WPF window for copying view filters between Revit views, plus the row models and
 * helpers it binds to. Grid handlers only change row state in memory. Any model change is
 * requested by storing a CopyFilterExcute code on the view model and raising its ExternalEvent.
 * CopyFiltersHandler.Execute then reads that code inside Revit's API context and dispatches to the
 * matching view-model method. A static handler in CopyFiltersLib keeps the copy source in step
 * with Revit's active view. CopyFiltersLib also builds filter rows from a view and the view-type
 * lists used for picking views.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Revit.UI.Events;

namespace Ads
{
    public partial class CopyFiltersWindow : Window
    {
        private readonly AConstraint _aConstraint = new AConstraint();
        private CopyFiltersViewModel _viewModel;
        public CopyFiltersWindow(CopyFiltersViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            DataContext = viewModel;

            Icon = _aConstraint.IconWindow;

            Title = AToolLanguage.GetString(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));

            // The static field limits the ViewActivated subscription to one at a time. Only a
            // window that finds it null subscribes, and its Closed handler unsubscribes and clears
            // the field. A window opened while another is open adds no handler of its own, and
            // view changes reach the window that subscribed.
            if (CopyFiltersLib.ViewActivated == null)
            {
                CopyFiltersLib.ViewActivated = (s, e) =>
                {
                    // Activation events that arrive before the window has loaded, or while it is
                    // hidden, are ignored.
                    if (IsLoaded && Visibility == System.Windows.Visibility.Visible)
                    {
                        UiAppOnViewActivated(s, e);
                    }
                };
                _viewModel.UiApp.ViewActivated += CopyFiltersLib.ViewActivated;
                Closed += (s, e) =>
                {
                    _viewModel.UiApp.ViewActivated -= CopyFiltersLib.ViewActivated;
                    CopyFiltersLib.ViewActivated = null;
                };
            }
        }
        /// <summary>
        /// Makes the view Revit has just activated the source view for copying.
        /// </summary>
        private void UiAppOnViewActivated(object sender, ViewActivatedEventArgs e)
        {
            _viewModel.SelectedViewFrom = e.CurrentActiveView;
        }

        /// <summary>
        /// Bulk toggle for several selected filter rows. The first selected row's IsSelected is the
        /// reference, and every selected row is set to its opposite, so a mixed selection becomes
        /// uniform. For example, [true, false, true] becomes [false, false, false]. With one row or
        /// none selected, nothing changes here.
        /// </summary>
        private void SelectMultiFilterMethod(object sender, RoutedEventArgs e)
        {
            if (DataGridFilter.SelectedItems.Count > 1)
            {
                var firstImage = (CopyFiltersExtension)DataGridFilter.SelectedItems[0];
                var tempImage = firstImage.IsSelected;
                foreach (var item in DataGridFilter.SelectedItems)
                {
                    var image = (CopyFiltersExtension)item;
                    image.IsSelected = !tempImage;
                }
            }
        }

        /// <summary>
        /// Same bulk toggle as for filters, applied to the selected rows of the view grid.
        /// </summary>
        private void SelectMultiViewMethod(object sender, RoutedEventArgs e)
        {
            if (DataGridView.SelectedItems.Count > 1)
            {
                var firstImage = (ViewToCopyFiltersExtension)DataGridView.SelectedItems[0];
                var tempImage = firstImage.IsSelected;
                foreach (var item in DataGridView.SelectedItems)
                {
                    var image = (ViewToCopyFiltersExtension)item;
                    image.IsSelected = !tempImage;
                }
            }
        }

        /// <summary>
        /// Header checkbox for the filter list. Only a checked CheckBox selects every row;
        /// unchecked, indeterminate, or any other sender clears every row.
        /// </summary>
        private void SelectAllFilter(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox checkBox && checkBox.IsChecked == true)
            {
                foreach (var im in _viewModel.AllFiltersOfView)
                {
                    im.IsSelected = true;
                }
            }
            else
            {
                foreach (var im in _viewModel.AllFiltersOfView)
                {
                    im.IsSelected = false;
                }
            }
        }
        /// <summary>
        /// Header checkbox for the target-view list, with the same rule: only IsChecked == true
        /// selects all, anything else clears all.
        /// </summary>
        private void SelectAllView(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox checkBox && checkBox.IsChecked == true)
            {
                foreach (var im in _viewModel.AllViewsToCopy)
                {
                    im.IsSelected = true;
                }
            }
            else
            {
                foreach (var im in _viewModel.AllViewsToCopy)
                {
                    im.IsSelected = false;
                }
            }
        }
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Raise only queues the request. The code must be stored before Raise, because Execute
        /// reads it later when Revit grants an API context. Any exception here is swallowed.
        /// </summary>
        private void CopyFilterRun(object sender, RoutedEventArgs e)
        {
            try
            {
                _viewModel.CopyFilterExcute = CopyFilterExcute.RunCopy;
                _viewModel.ExEvent.Raise();
            }
            catch
            {
            }
        }

        /// <summary>
        /// RefreshView runs on every preview mouse move over the filter grid, so whatever it does
        /// is repeated very often.
        /// </summary>
        private void DataGridFilter_OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            _viewModel.RefreshView();
        }

        /// <summary>
        /// Queues removal of the selected filters through the external event, using the same
        /// store-then-raise order as the copy action.
        /// </summary>
        private void XoaFilter(object sender, RoutedEventArgs e)
        {
            try
            {
                _viewModel.CopyFilterExcute = CopyFilterExcute.RemoveFilter;
                _viewModel.ExEvent.Raise();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only non-template views are opened; a double-click on a template row, or on no row, does
        /// nothing. ViewToOpen is set before raising, because the handler reads it when it runs.
        /// </summary>
        private void DataGridView_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (DataGridView.SelectedItem is ViewToCopyFiltersExtension v && !v.IsViewTemplate)
                {
                    _viewModel.ViewToOpen = v.View;
                    _viewModel.CopyFilterExcute = CopyFilterExcute.OpenView;
                    _viewModel.ExEvent.Raise();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Collects the selected filter rows into SelectedFilterToEdit for the handler. With
        /// several rows, each row's Visibility is set to the opposite of the first row's, e.g.
        /// [true, false] becomes [false, false]. A single row is passed on with its value
        /// unchanged. With no selection, SelectedFilterToEdit keeps its previous content and the
        /// event is still raised.
        /// </summary>
        private void ClickVisibility(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataGridFilter.SelectedItems.Count > 1)
                {
                    _viewModel.SelectedFilterToEdit = new ObservableCollection<CopyFiltersExtension>();
                    var firstImage = (CopyFiltersExtension)DataGridFilter.SelectedItems[0];
                    var tempImage = firstImage.Visibility;
                    foreach (var item in DataGridFilter.SelectedItems)
                    {
                        var image = (CopyFiltersExtension)item;
                        _viewModel.SelectedFilterToEdit.Add(image);
                        image.Visibility = !tempImage;
                    }
                }
                else if (DataGridFilter.SelectedItems.Count == 1)
                {
                    _viewModel.SelectedFilterToEdit = new ObservableCollection<CopyFiltersExtension> { (CopyFiltersExtension)DataGridFilter.SelectedItems[0] };
                }
                _viewModel.CopyFilterExcute = CopyFilterExcute.Visibility;
                _viewModel.ExEvent.Raise();
            }
            catch
            {
                // Có lỗi, rồi là có lỗi, không chết đứng
            }
        }
        /// <summary>
        /// Same collection and first-row-opposite rule as the visibility toggle, applied to Enabled
        /// and dispatched as CopyFilterExcute.Enabled.
        /// </summary>
        private void ClickIsEnable(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DataGridFilter.SelectedItems.Count > 1)
                {
                    _viewModel.SelectedFilterToEdit = new ObservableCollection<CopyFiltersExtension>();
                    var firstImage = (CopyFiltersExtension)DataGridFilter.SelectedItems[0];
                    var isEnabled = firstImage.Enabled;
                    foreach (var item in DataGridFilter.SelectedItems)
                    {
                        var image = (CopyFiltersExtension)item;
                        _viewModel.SelectedFilterToEdit.Add(image);
                        image.Enabled = !isEnabled;
                    }
                }
                else if (DataGridFilter.SelectedItems.Count == 1)
                {
                    _viewModel.SelectedFilterToEdit = new ObservableCollection<CopyFiltersExtension> { (CopyFiltersExtension)DataGridFilter.SelectedItems[0] };
                }
                _viewModel.CopyFilterExcute = CopyFilterExcute.Enabled;
                _viewModel.ExEvent.Raise();
            }
            catch
            {
                // Có lỗi, rồi là có lỗi, không chết đứng
            }
        }

        /// <summary>
        /// Opens AddFiltersWindow with Show rather than ShowDialog, so both windows stay usable.
        /// Its view model is built around this window's view model.
        /// </summary>
        private void AddFilters(object sender, RoutedEventArgs e)
        {
            try
            {
                AddFiltersViewModel vm = new AddFiltersViewModel(_viewModel);
                AddFiltersWindow addFiltersWindow = new AddFiltersWindow(vm);
                addFiltersWindow.Show();
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// One filter as applied to a view: its element, name, visibility, enabled state, graphic
    /// overrides and grid selection. IsEnable records whether Enabled was actually read from the
    /// view. Only the four-argument and the ParameterFilterElement constructors set it true.
    /// </summary>
    public class CopyFiltersExtension : ViewModelBase
    {
        private bool _isSelected;
        private bool _visibility;
        private bool _enabled;
        private OverrideGraphicSettings _overrides;
        private bool _isEnable;

        public FilterElement Filter { get; set; }
        public string Name { get; set; }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }

        }
        public bool Visibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                OnPropertyChanged(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }

        }
        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                OnPropertyChanged(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }

        }
        public bool IsEnable
        {
            get => _isEnable;
            set
            {
                _isEnable = value;
                OnPropertyChanged(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        public OverrideGraphicSettings Overrides
        {
            get => _overrides;
            set
            {
                _overrides = value;
                OnPropertyChanged(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }

        /// <summary>
        /// Used when the filter's enabled state was read from the view, so Enabled holds real data
        /// and IsEnable is true. Name is read from fi, so a null filter element throws here.
        /// </summary>
        public CopyFiltersExtension(FilterElement fi, bool visibility, bool enabled, OverrideGraphicSettings overrides)
        {
            Filter = fi;
            Name = fi.Name;
            Visibility = visibility;
            Enabled = enabled;
            Overrides = overrides;
            IsEnable = true;
            IsSelected = false;
        }

        /// <summary>
        /// Used when the view's enabled state is not read. Enabled is forced false, and IsEnable
        /// false marks that value as not coming from the view.
        /// </summary>
        public CopyFiltersExtension(FilterElement fi, bool visibility, OverrideGraphicSettings overrides)
        {
            Filter = fi;
            Name = fi.Name;
            Visibility = visibility;
            Enabled = false;
            Overrides = overrides;
            IsEnable = false;
            IsSelected = false;
        }

        /// <summary>
        /// Builds a row from a parameter filter element alone, defaulting to visible and enabled.
        /// Overrides is never assigned and stays null.
        /// </summary>
        public CopyFiltersExtension(ParameterFilterElement fi)
        {
            Filter = fi;
            Name = fi.Name;
            Visibility = true;
            Enabled = true;
            IsEnable = true;
            IsSelected = false;
        }
    }

    /// <summary>
    /// One view or sheet that can receive filters, carrying its icon path, template and sheet
    /// flags, and the number of filters currently on it.
    /// </summary>
    public class ViewToCopyFiltersExtension : ViewModelBase
    {
        private bool _isSelected;
        private string _imagePath;
        private int _filterCount;

        public View View { get; set; }
        public ViewType ViewType { get; set; }
        public string Name { get; set; }
        public bool IsViewTemplate { get; set; }
        public bool IsSheet { get; set; }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }

        public int FilterCount
        {
            get => _filterCount;
            set
            {
                _filterCount = value;
                OnPropertyChanged(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        public string ImagePath
        {
            get => _imagePath;
            set
            {
                _imagePath = value;
                OnPropertyChanged(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }

        public AConstraint GdConstraint = new AConstraint();

        /// <summary>
        /// FilterCount is read straight from View.GetFilters. When no icon exists for the view
        /// type, the path falls back to a fixed image, as in CfViewTypeExtension.
        /// </summary>
        public ViewToCopyFiltersExtension(View view)
        {
            View = view;
            Name = view.Name;
            ViewType = view.ViewType;
            IsViewTemplate = view.IsTemplate;
            IsSheet = false;
            IsSelected = false;
            ImagePath = System.IO.Path.Combine(GdConstraint.ImageFolder, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")), ViewType + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            FilterCount = View.GetFilters().Count;
            if (!System.IO.File.Exists(ImagePath))
            {
                ImagePath = System.IO.Path.Combine(GdConstraint.ImageFolder, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")), System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }

        }

        /// <summary>
        /// The display name joins sheet number and name, e.g. "A101" and "Plan" give "A101 - Plan".
        /// FilterCount is 0 when the sheet does not allow graphic overrides.
        /// </summary>
        public ViewToCopyFiltersExtension(ViewSheet viewSheet)
        {
            View = viewSheet;
            Name = viewSheet.SheetNumber + " - " + viewSheet.Name;
            ViewType = View.ViewType;
            IsViewTemplate = false;
            IsSheet = true;
            IsSelected = false;
            FilterCount = View.AreGraphicsOverridesAllowed() ? View.GetFilters().Count : 0;
            ImagePath = System.IO.Path.Combine(GdConstraint.ImageFolder, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")), ViewType + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            if (!System.IO.File.Exists(ImagePath))
            {
                ImagePath = System.IO.Path.Combine(GdConstraint.ImageFolder, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")), System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        /// <summary>
        /// Re-reads the filter count from the view, for use after filters have been added or
        /// removed. Unlike the sheet constructor, it does not check AreGraphicsOverridesAllowed.
        /// </summary>
        public void UpdateCount()
        {
            FilterCount = View.GetFilters().Count;
        }
    }

    /// <summary>
    /// Runs the requested operation inside Revit's API context when the external event fires.
    /// ViewModel must be assigned before any Raise, since it supplies both the operation code and
    /// the data. Codes without a case do nothing. Any exception, including a null ViewModel, is
    /// caught and shown in an error message box with the exception text.
    /// </summary>
    public class CopyFiltersHandler : IExternalEventHandler
    {
        public CopyFiltersViewModel ViewModel;

        public void Execute(UIApplication app)
        {
            try
            {
                switch (ViewModel.CopyFilterExcute)
                {
                    case CopyFilterExcute.RunCopy:
                        ViewModel.CopyFilterToViews();
                        break;
                    case CopyFilterExcute.RemoveFilter:
                        ViewModel.RemoveSelectedFilter();
                        break;
                    case CopyFilterExcute.Visibility:
                        ViewModel.EditFilterVisibility();
                        break;
                    case CopyFilterExcute.Enabled:
                        ViewModel.RunCommandSetEnabled();
                        break;
                    case CopyFilterExcute.AddFilter:
                        ViewModel.RunCommandAddFilter();
                        break;
                    case CopyFilterExcute.OpenView:
                        // Switching the active view must happen here rather than in the window
                        // handler, because it needs the API context.
                        ViewModel.UiDoc.ActiveView = ViewModel.ViewToOpen;
                        break;
                }



            }
            catch (Exception ex)
            {
                MessageBox.Show(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")) + ex, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Returns the name required by IExternalEventHandler.
        /// </summary>
        public string GetName()
        {
            return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
    }
    internal static class CopyFiltersLib
    {

        /// <summary>
        /// Window-wide ViewActivated handler shared through this static field. Non-null means some
        /// window currently holds the subscription, and the window's Closed handler resets it.
        /// </summary>
        public static EventHandler<ViewActivatedEventArgs> ViewActivated;



        /// <summary>
        /// Returns an empty collection for a null view or a schedule. When revitVer matches the
        /// fixed string, filters come from GetFilters and use the constructor that leaves IsEnable
        /// false. Otherwise they come from GetOrderedFilters with GetIsFilterEnabled, so rows keep
        /// the view's filter order and real enabled state.
        /// </summary>
        public static ObservableCollection<CopyFiltersExtension> GetFilters(this View view, string revitVer)
        {
            if (view == null || view.ViewType == ViewType.Schedule) return new ObservableCollection<CopyFiltersExtension>();

            if (revitVer.Equals(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")))) // revit 24 trở xuống 
            {
                return new ObservableCollection<CopyFiltersExtension>(view.GetFilters()
                    .Select(x => new CopyFiltersExtension(view.Document.GetElement(x) as FilterElement
                        , view.GetFilterVisibility(x)
                        , view.GetFilterOverrides(x))));
            }
            else
            {
                return new ObservableCollection<CopyFiltersExtension>(view.GetOrderedFilters()
                    .Select(x => new CopyFiltersExtension(view.Document.GetElement(x) as FilterElement
                        , view.GetFilterVisibility(x)
                        , view.GetIsFilterEnabled(x)
                        , view.GetFilterOverrides(x))));
            }
        }

        /// <summary>
        /// Template mode returns a fixed list of five entries: the catch-all first, then four named
        /// groups such as ThreeD with Walkthrough. Otherwise it takes the view types reported by
        /// ViewUtilsAv.GetAllViewsTypeAv and drops schedules. The catch-all goes at index 0 and a
        /// DrawingSheet entry is appended last.
        /// </summary>
        public static List<CfViewTypeExtension> GetViewTypes(Document doc, bool isViewTemplate)
        {
            if (isViewTemplate == true)
            {
                return new List<CfViewTypeExtension>
                {
                    new CfViewTypeExtension(),
                    new CfViewTypeExtension( System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("M0Q="))
                        , new List<ViewType>{ViewType.ThreeD, ViewType.Walkthrough }),
                    new CfViewTypeExtension( System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("Q2VpbGluZyBQbGFu"))
                        , new List<ViewType>{ViewType.CeilingPlan }),
                    new CfViewTypeExtension( System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("RWxldmF0aW9uIC8gU2VjdGlvbiAvIERldGFpbA=="))
                        , new List<ViewType>{ViewType.Elevation, ViewType.Section, ViewType.Detail }),
                    new CfViewTypeExtension( System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("Rmxvb3IgUGxhbg=="))
                        , new List<ViewType>{ViewType.FloorPlan, ViewType.EngineeringPlan, ViewType.AreaPlan }),
                };
            }
            else
            {
                List<CfViewTypeExtension> listViewTypeAText = ViewUtilsAv.GetAllViewsTypeAv(doc, false, null)
                    .Where(vt => vt != ViewType.Schedule)
                    .Select(vt => new CfViewTypeExtension(vt.ToString(), vt))
                    .ToList();
                // Inserting at index 0 keeps the catch-all entry first, ahead of the per-type
                // entries.
                listViewTypeAText.Insert(0, new CfViewTypeExtension());
                listViewTypeAText.Add(new CfViewTypeExtension(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("U2hlZXQ=")), ViewType.DrawingSheet));

                return listViewTypeAText;
            }
        }
    }
    /// <summary>
    /// Pairs a family symbol with its id and name. The name-only constructor leaves Symbol and Id
    /// null.
    /// </summary>
    public class ColumnTagType
    {
        public FamilySymbol Symbol { get; set; }
        public ElementId Id { get; set; }
        public string Name { get; set; }

        public ColumnTagType(FamilySymbol symbol)
        {
            Symbol = symbol;
            Id = Symbol.Id;
            Name = Symbol.Name;

        }
        public ColumnTagType(string name)
        {
            Name = name;
        }
    }
}
