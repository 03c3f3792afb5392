/*
 * Code-behind for a WPF user control that lets the user mark filter entries held by a
 * FilterCleanViewModel and then pass them to that view model's PurgeNCommand. The view model is
 * taken from DataContext whenever it changes, and every other handler reads it through the
 * ViewModel field, so a DataContext of that type must be set before any of them runs. The handlers
 * only flip IsSelected flags on the view model's items or ask it to reload or purge, while the
 * list contents come from the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ChangeColorTheme = Ads.ChangeColorTheme;

namespace Ads
{
    /// <summary>
    /// Interaction logic for FilterCleanControl.xaml
    /// </summary>
    public partial class FilterCleanControl : UserControl
    {
        /// <summary>
        /// Cached cast of DataContext, which stays null until the first DataContext change.
        /// </summary>
        public FilterCleanViewModel ViewModel;
        
        public FilterCleanControl()
        {
            InitializeComponent();
            // Applies the brushes for the current SettingBusiness.Color setting after
            // InitializeComponent has built the control's content.
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        }
        
        private void XoaClick(object sender, RoutedEventArgs e)
        {
            ViewModel.PurgeNCommand();
        }
        
        private void ViewCleanControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A direct cast, so a non-null DataContext of another type throws InvalidCastException
            // here.
            ViewModel = (FilterCleanViewModel)this.DataContext;
        }

        /// <summary>
        /// Checked or Unchecked all filter selected 
        /// </summary>
        /// <param name="sender">ToggleButton</param>
        /// <param name="e">EventArgs</param>
        private void CbFilter_OnClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so an indeterminate (null) state falls into the else
            // branch and clears every item.
            if (CbFilter.IsChecked == true)
            {

                foreach (var item in ViewModel.AllFiltersExtension)
                {
                    item.IsSelected = true;
                }
            }
            else
            {

                foreach (var item in ViewModel.AllFiltersExtension)
                {
                    item.IsSelected = false;
                }
            }
        }


        /// <summary>
        /// Search all filter properties in ViewFilters
        /// </summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">Event KeyUp</param>
        private void SearchFilter_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Resets the select-all box to unchecked before asking the view model to rebuild
                // its filter list.
                CbFilter.IsChecked = false;
                if (SearchFilter != null)
                {
                    ViewModel.GetAllFilters();
                }
            }
        }



        /// <summary>
        ///  Select and Checked or UnChecked Filter 
        /// </summary>
        /// <param name="sender">ListBox</param>
        /// <param name="e">Event KeyUp</param>
        private void FilterCheckedEvent(object sender, KeyEventArgs e)
        {
            // With two or more rows highlighted, a key press toggles them as a group, and the
            // first highlighted item's flag decides the new value for all of them. For example,
            // flags true, false, true give bol = true, so all three become false. With a single
            // row, nothing happens here.
            if (FilterListBox.SelectedItems.Count > 1)
            {
                FilterExtensionPurge itemIsSelected = (FilterExtensionPurge)FilterListBox.SelectedItems[0];
                var bol = itemIsSelected.IsSelected;
                foreach (var item in FilterListBox.SelectedItems)
                {
                    FilterExtensionPurge filter = (FilterExtensionPurge)item;
                    filter.IsSelected = !bol;
                }
            }
        }
    }
}
