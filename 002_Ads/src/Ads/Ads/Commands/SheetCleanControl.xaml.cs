/*
 * Code-behind for a WPF user control over a SheetCleanViewModel. Enter in the search box calls
 * UpdateLists, the purge button calls PurgeNCommand, and a key press toggles
 * SelectedSheetsExtension as a group. Each DataContext change stores the view model that all
 * handlers use.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ChangeColorTheme = Ads.ChangeColorTheme;
using UserControl = System.Windows.Controls.UserControl;

namespace Ads
{
    /// <summary>
    /// Interaction logic for SheetCleanControl.xaml
    /// </summary>
    public partial class SheetCleanControl : UserControl
    {
        public SheetCleanViewModel ViewModel;
        public SheetCleanControl()
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        }
        private void SearchSheet_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter reloads the lists, and UpdateLists takes no flag here.
            if (SearchView != null)
            {
                if (e.Key == Key.Enter)
                {
                    ViewModel.UpdateLists();
                }
            }
        }

        

        private void XoaClick(object sender, RoutedEventArgs e)
        {
            ViewModel.PurgeNCommand();
        }
        
        private void SheetCleanControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Direct cast, so a non-null DataContext of another type throws InvalidCastException.
            ViewModel = (SheetCleanViewModel)this.DataContext;
        }
        
        /// <summary>
        /// Each entry in SelectedSheetsExtension gets the inverse of the first entry's flag, so
        /// flags true, false become false, false. A null or empty collection leaves everything as
        /// it is, and an exception from one setter does not stop the loop.
        /// </summary>
        private void TreeView_OnClick(object sender, KeyEventArgs e)
        {
            if (ViewModel.SelectedSheetsExtension != null)
            {
                var itemIsSelected = ViewModel.SelectedSheetsExtension.FirstOrDefault();

                if (itemIsSelected != null)
                {
                    var bol = itemIsSelected.IsSelected;

                    foreach (var item in ViewModel.SelectedSheetsExtension)
                    {
                        try
                        {
                            item.IsSelected = !bol;
                        }
                        catch
                        {
                        }
                    }
                }

            }
        }
    }
}
