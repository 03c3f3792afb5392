/*
 * Code-behind for a WPF user control that lets the user mark parameter entries of a
 * ParameterCleanViewModel and send them to its PurgeNCommand. The view model is cached from
 * DataContext on each change and used by every handler. Searching reloads through GetAllParameters
 * with the view model's IsUnUsed flag, while select-all and group toggling only change IsSelected
 * on its items.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ChangeColorTheme = Ads.ChangeColorTheme;

namespace Ads
{
    /// <summary>
    /// Interaction logic for ParameterCleanControl.xaml
    /// </summary>
    public partial class ParameterCleanControl : UserControl
    {
        /// <summary>
        /// Null until the DataContext first changes, so handlers depend on a DataContext having
        /// been assigned.
        /// </summary>
        public ParameterCleanViewModel ViewModel;

        public ParameterCleanControl()
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        }
        private void SearchView_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (SearchView != null)
            {
                // Only Enter triggers the reload, and passing IsUnUsed keeps the current
                // unused-only choice.
                if (e.Key == Key.Enter)
                {
                    ViewModel.GetAllParameters(ViewModel.IsUnUsed);
                }
            }
        }
        

        private void CbParameter_OnClick(object sender, RoutedEventArgs e)
        {

            // A null IsChecked clears all items, the same as unchecked.
            if (CbParameter.IsChecked == true)
            {

                foreach (var item in ViewModel.AllParametersExtension)
                {
                    item.IsSelected = true;
                }
            }
            else
            {

                foreach (var item in ViewModel.AllParametersExtension)
                {
                    item.IsSelected = false;
                }
            }
        }
        

        private void ParameterCheckedEvent(object sender, KeyEventArgs e)
        {
            // With more than one row highlighted, all of them take the inverse of the first one's
            // flag, so true, true, false becomes false, false, false.
            if (ParameterListBox.SelectedItems.Count > 1)
            {
                ParameterExtensionPurge itemIsSelected = (ParameterExtensionPurge)ParameterListBox.SelectedItems[0];
                var bol = itemIsSelected.IsSelected;
                foreach (var item in ParameterListBox.SelectedItems)
                {
                    ParameterExtensionPurge parameter = (ParameterExtensionPurge)item;
                    parameter.IsSelected = !bol;
                }
            }

        }
        
        private void XoaClick(object sender, RoutedEventArgs e)
        {
            ViewModel.PurgeNCommand();
        }
        
        private void ViewCleanControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Direct cast, so a non-null DataContext of another type throws here.
            ViewModel = (ParameterCleanViewModel)this.DataContext;
        }
    }
}
