/*
 * Code-behind for a WPF user control over a SchedulesCleanViewModel. Enter in the search box and
 * the unused checkbox both reload through GetSchedules with IsUnUsed, PurgeNCommand runs the
 * purge, and a click toggles the entries in SelectedSchedulesExtension. The view model field is
 * set from DataContext on each change and read by all handlers.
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
    /// Interaction logic for SchedulesCleanControl.xaml
    /// </summary>
    public partial class SchedulesCleanControl : UserControl
    {
        /// <summary>
        /// Null until the first DataContext change.
        /// </summary>
        public SchedulesCleanViewModel ViewModel;

        public SchedulesCleanControl()
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        }
        private void SearchView_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (SearchView != null)
            {
                if (e.Key == Key.Enter)
                {
                    ViewModel.GetSchedules(ViewModel.IsUnUsed);
                }
            }
        }
        /// <summary>
        /// Sets each entry in SelectedSchedulesExtension to the inverse of the first entry's flag,
        /// so if the first is true, all become false. FirstOrDefault returns null for an empty
        /// collection, so nothing changes in that case. Setter exceptions are swallowed item by
        /// item, so the loop continues.
        /// </summary>
        private void TreeView_OnClickRNV(object sender, RoutedEventArgs e)
        {
            if (ViewModel.SelectedSchedulesExtension != null)
            {
                var itemIsSelected = ViewModel.SelectedSchedulesExtension.FirstOrDefault();
                if (itemIsSelected != null)
                {
                    var bol = itemIsSelected.IsSelected;

                    foreach (var item in ViewModel.SelectedSchedulesExtension)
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
        private void XoaClick(object sender, RoutedEventArgs e)
        {
            ViewModel.PurgeNCommand();
        }

        private void ViewCleanControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Direct cast, so a non-null DataContext of another type throws here.
            ViewModel = (SchedulesCleanViewModel)this.DataContext;
        }

        private void UnUsedCb_OnClick(object sender, RoutedEventArgs e)
        {
            // Reloads the schedules with the current IsUnUsed value each time the checkbox is
            // clicked.
            ViewModel.GetSchedules(ViewModel.IsUnUsed);
        }
    }
}
