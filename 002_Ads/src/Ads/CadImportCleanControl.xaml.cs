/*
 * Code-behind for a WPF control that filters, checks and deletes CAD imports through _viewModel,
 * which is taken from the DataContext each time that changes. Every handler uses _viewModel, so
 * the DataContext must be set before any event fires. Enter in the search box refreshes the list,
 * the delete button hands off to the view model, and a tree click flips the checked state of the
 * whole current selection as one group.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Ads
{
    /// <summary>
    /// Interaction logic for CadImportCleanControl.xaml
    /// </summary>
    public partial class CadImportCleanControl : UserControl
    {
        public CadImportCleanViewModel _viewModel;
        public CadImportCleanControl()
        {
            InitializeComponent();
            // define local theme
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        }

        private void SearchView_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (SearchImport != null)
            {
                if (e.Key == Key.Enter)
                {
                    _viewModel.RefreshImports();
                }

            }
        }

        private void TreeView_OnClickRNV(object sender, RoutedEventArgs e)
        {
            if (_viewModel.SelectedImportedsExtension != null)
            {
                var itemTarget = _viewModel.SelectedImportedsExtension.FirstOrDefault();
                if (itemTarget != null)
                {
                    // Every selected item gets the opposite of the first item's state; e.g. if the
                    // first of three selected items is checked, all three become unchecked.
                    var checkedState = itemTarget.IsSelected;
                    foreach (var selected in _viewModel.SelectedImportedsExtension)
                    {
                        try
                        {
                            selected.IsSelected = !checkedState;
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
            }
        }


        private void XoaClick(object sender, RoutedEventArgs e)
        {
            _viewModel.DeleteSelectedImports();
        }

        /// <summary>
        /// Fires when the DataContext is assigned; the cast throws if it is not a
        /// CadImportCleanViewModel.
        /// </summary>
        private void ViewCleanControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _viewModel = (CadImportCleanViewModel)DataContext;
        }
    }
}
