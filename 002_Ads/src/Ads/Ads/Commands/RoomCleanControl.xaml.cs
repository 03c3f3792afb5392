/*
 * Code-behind for a WPF user control that works on room entries exposed by a RoomCleanViewModel,
 * reloading them through UpdateLists and purging through PurgeNCommand. The view model is cached
 * from DataContext on each change. Both the unused checkbox and Enter in the search box rebuild
 * the lists with the current IsUnUsed flag. Group toggling works on the view model's
 * SelectedRoomsExtension rather than on a list box's selection.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ChangeColorTheme = Ads.ChangeColorTheme;

namespace Ads
{
    /// <summary>
    /// Interaction logic for RoomCleanControl.xaml
    /// </summary>
    public partial class RoomCleanControl : UserControl
    {
        public RoomCleanViewModel ViewModel;
        
        public RoomCleanControl()
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        }
        
        private void XoaClick(object sender, RoutedEventArgs e)
        {
            ViewModel.PurgeNCommand();
        }
        
        private void ViewCleanControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Direct cast, so a non-null DataContext of another type throws InvalidCastException.
            ViewModel = (RoomCleanViewModel)this.DataContext;
        }

        private void UnUsedCb_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.UpdateLists(ViewModel.IsUnUsed);
        }

        private void SearchRoom_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (SearchRoom != null)
            {
                if (e.Key == Key.Enter)
                {
                    ViewModel.UpdateLists(ViewModel.IsUnUsed);
                }
            }
        }

        /// <summary>
        /// Flips every entry in SelectedRoomsExtension to the inverse of the first entry's flag,
        /// and a null or empty collection changes nothing. An exception from one item's setter is
        /// caught and ignored, so the remaining items are still set.
        /// </summary>
        private void TreeViewRoom_OnClick(object sender, KeyEventArgs e)
        {
            if (ViewModel.SelectedRoomsExtension != null)
            {
                var itemIsSelected = ViewModel.SelectedRoomsExtension.FirstOrDefault();

                if (itemIsSelected != null)
                {
                    var bol = itemIsSelected.IsSelected;

                    foreach (var item in ViewModel.SelectedRoomsExtension)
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
