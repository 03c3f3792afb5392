/*
 * Code-behind for a WPF user control that lets the user mark line pattern entries of a
 * LineCleanViewModel and pass them to its PurgeNCommand. Each DataContext change stores the view
 * model in the ViewModel field, which all other handlers use, so it must be set first. Searching
 * and the import checkbox both rebuild the list through GetAllLinePatterns, passing the view
 * model's IsImport flag so both paths apply the same filter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ChangeColorTheme = Ads.ChangeColorTheme;

namespace Ads
{
    /// <summary>
    /// Interaction logic for LineCleanControl.xaml
    /// </summary>
    public partial class LineCleanControl : UserControl
    {
        /// <summary>
        /// Holds the DataContext cast, which is null until the first DataContext change.
        /// </summary>
        public LineCleanViewModel ViewModel;
        
        public LineCleanControl()
        {
            InitializeComponent();
            // Colors come from SettingBusiness.Color and are applied once, after
            // InitializeComponent has created the named elements.
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        }
        
        private void XoaClick(object sender, RoutedEventArgs e)
        {
            ViewModel.PurgeNCommand();
        }
        
        private void SheetCleanControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Direct cast, so any non-null DataContext of another type throws
            // InvalidCastException.
            ViewModel = (LineCleanViewModel)this.DataContext;
        }
        
        /// <summary>
        /// Checked or Unchecked all LinePatterns selected 
        /// </summary>
        /// <param name="sender">ToggleButton</param>
        /// <param name="e">EventArgs</param>
        private void CbLinePattern_OnClick(object sender, RoutedEventArgs e)
        {
            // A null IsChecked goes to the else branch and deselects all items, the same as
            // unchecked.
            if (CbLinePattern.IsChecked == true)
            {

                foreach (var item in ViewModel.AllLinePatternsExtension)
                {
                    item.IsSelected = true;
                }
            }
            else
            {

                foreach (var item in ViewModel.AllLinePatternsExtension)
                {
                    item.IsSelected = false;
                }
            }
        }


        /// <summary>
        /// Search all LinePattern properties in ViewLinePatterns
        /// </summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">Event KeyUp</param>
        private void SearchLinePattern_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter reloads the list, and other keys in the search box are ignored.
            if (e.Key == Key.Enter)
            {
                // Clears the select-all box before the list is rebuilt from the search.
                CbLinePattern.IsChecked = false;
                if (SearchLinePattern != null)
                {
                    // Passes the current IsImport value so a search keeps the same import filter
                    // that IsImportCb_OnClick uses.
                    ViewModel.GetAllLinePatterns(ViewModel.IsImport);
                }
            }
        }



        /// <summary>
        ///  Select and Checked or UnChecked LinePattern 
        /// </summary>
        /// <param name="sender">ListBox</param>
        /// <param name="e">Event KeyUp</param>
        private void LinePatternCheckedEvent(object sender, RoutedEventArgs e)
        {
            // Toggles a multi-row selection as a group, giving every row the inverse of the first
            // selected item's flag. For example, flags false, false, true give bol = false, so all
            // three become true. A single-row selection is left unchanged.
            if (LinePatternListBox.SelectedItems.Count > 1)
            {
                LinePatternExtensionPurge itemIsSelected = (LinePatternExtensionPurge)LinePatternListBox.SelectedItems[0];
                var bol = itemIsSelected.IsSelected;
                foreach (var item in LinePatternListBox.SelectedItems)
                {
                    LinePatternExtensionPurge LinePattern = (LinePatternExtensionPurge)item;
                    LinePattern.IsSelected = !bol;
                }
            }
        }

        private void IsImportCb_OnClick(object sender, RoutedEventArgs e)
        {
            // Rebuilds the list with the view model's IsImport flag whenever the import checkbox
            // is clicked.
            ViewModel.GetAllLinePatterns(ViewModel.IsImport);
        }
    }
}
