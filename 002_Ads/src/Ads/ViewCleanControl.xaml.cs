/*
 * Code-behind for a view-cleaning panel that passes user actions to a ViewCleanViewModel. Pressing
 * Enter in SearchView or clicking UnUsedCb reloads views using the model's IsUnUsed flag, XoaClick
 * deletes the selected views, and a tree click toggles selection. ViewModel is set only when
 * DataContext changes, so every handler needs a DataContext of that type to have been assigned
 * first.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Ads
{
    /// <summary>
    /// Interaction logic for ViewCleanControl.xaml
    /// </summary>
    public partial class ViewCleanControl : UserControl
    {
        public ViewCleanViewModel ViewModel;
        public ViewCleanControl()
        {
            InitializeComponent();
            // Theme brushes are applied once, at construction, from SettingBusiness.Color.
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        }

        private void SearchView_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (SearchView != null)
            {
                if (e.Key == Key.Return)
                {
                    ViewModel.LoadViews(ViewModel.IsUnUsed);
                }
            }
        }

        /// <summary>
        /// Toggles the selection as a group: every item takes the opposite of the first item's
        /// current state, so a mixed selection becomes uniform. For example, if the first item is
        /// selected and the second is not, both end up unselected.
        /// </summary>
        private void TreeView_OnClickRNV(object sender, RoutedEventArgs e)
        {
            if (ViewModel.SelectedViewsExtension != null)
            {
                var firstItem = ViewModel.SelectedViewsExtension.FirstOrDefault();
                if (firstItem != null)
                {
                    bool isSelect = firstItem.IsSelected;
                    foreach (var item in ViewModel.SelectedViewsExtension)
                    {
                        // An exception from one item's setter is ignored so the remaining items
                        // are still toggled.
                        try
                        {
                            item.IsSelected = !isSelect;
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        private void XoaClick(object sender, RoutedEventArgs e)
        {
            ViewModel.DeleteSelectedViews();
        }

        private void ViewCleanControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This is a direct cast, so a DataContext of another type throws, while a null
            // DataContext leaves ViewModel null.
            ViewModel = (ViewCleanViewModel) DataContext;
        }

        private void UnUsedCb_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.LoadViews(ViewModel.IsUnUsed);
        }
    }
}
