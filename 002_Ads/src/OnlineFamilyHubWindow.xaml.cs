/*
 * Code-behind for a WPF window that lists online Revit family entries and sends each user action
 * to a shared OnlineFamilyHubViewModel, which is also the window's DataContext. Nearly every
 * family action first stores the clicked item in SelectedFamily and then calls a view-model
 * method, so the view model always acts on SelectedFamily rather than on an argument. Search runs
 * on Enter, on the search button, or one second after typing stops, using a one-shot timer.
 * Right-click handlers pick a context menu from the selected menu's Id and the user's role. The
 * paging buttons move the single checked entry in AllPages.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MaterialDesignThemes.Wpf;
using AForms = System.Windows.Forms;
using ListBox = System.Windows.Controls.ListBox;

namespace Ads
{
    public partial class OnlineFamilyHubWindow : Window
    {
        /// <summary>
        /// Shared with every handler; set once in the constructor and also used as the DataContext,
        /// so bindings and code-behind see the same state.
        /// </summary>
        private OnlineFamilyHubViewModel _viewModel;
        /// <summary>
        /// Built with a null argument and read only for the window icon in the shown code.
        /// </summary>
        private AConstraint _aConstraint;
        private BackgroundWorker bw;
        /// <summary>
        /// One-shot debounce timer for the search box: created stopped, and re-armed on every text
        /// change.
        /// </summary>
        private Timer timer;

        public OnlineFamilyHubWindow(OnlineFamilyHubViewModel viewModel)
        {
            // InitializeComponent must run first because the next lines and LoadFamilyBD use the
            // named controls (ListViewFamilies, LoadingProgressBar) that it creates.
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            // DataContext is set before the first load so that bindings are in place when
            // LoadFamilyBD fills the list.
            DataContext = _viewModel;
            _aConstraint = new AConstraint(null);
            Icon = _aConstraint.IconWindow;
            Title = AToolLanguage.GetString(Constant.AMEP);
            _viewModel.LoadFamilyBD(ListViewFamilies, LoadingProgressBar);
            // Infinite due time and infinite period create the timer without starting it;
            // TextBoxSearch_OnTextChanged is what arms it.
            timer = new Timer(TimerElapsed, null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Runs on a thread-pool thread. Dispatcher.Invoke moves the work onto the UI thread, which
        /// is needed because TextBoxSearch and the view model's bound collections belong to that
        /// thread.
        /// </summary>
        private void TimerElapsed(object state)
        {
            Dispatcher.Invoke(() =>
            {
                // Any exception thrown here would otherwise end up on a thread-pool thread, so the
                // search is wrapped and failures are dropped.
                try
                {
                    // The text is read from the box at fire time, so the search uses the latest
                    // input and not the text from the keystroke that armed the timer.
                    _viewModel.SearchText = TextBoxSearch.Text;
                    _viewModel.Search();
                }
                catch
                {
                    // ignored
                }
            });
        }

        private void SearchText_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Enter searches at once. The timer armed by the same typing is still pending, so a
            // second, identical search follows about a second later.
            if (e.Key == Key.Enter)
            {
                _viewModel.SearchText = TextBoxSearch.Text;
                _viewModel.Search();
            }
        }

        private void SearchFamily_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.SearchText = TextBoxSearch.Text;
            _viewModel.Search();
        }

        private void TextBoxSearch_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Each change resets the due time to 1000 ms with no repeat. For example, typing "abc"
            // with gaps under a second runs only one search, one second after the "c".
            timer.Change(1000, Timeout.Infinite);
        }

        /// <summary>
        /// Checks that the open document's Revit version is not older than the family's before
        /// raising the external event that loads it. A null extension does nothing.
        /// </summary>
        private void LoadFamily(FamilyExtension extension)
        {
            if (extension != null)
            {
                _viewModel.ShowLoading();
                // EventRaise is set before Raise so that the external-event handler knows which
                // action to perform for SelectedFamily.
                _viewModel.EventRaise = RaiseEnum.LoadFamily;
                _viewModel.SelectedFamily = extension;
                // Both versions go through Convert.ToInt32, so a version string that is not an
                // integer throws FormatException here. No handler in this method catches it.
                var doc = Convert.ToInt32(_viewModel.Doc.Application.VersionNumber);
                var select = Convert.ToInt32(_viewModel.SelectedFamily.RevitVersion);
                // Example: a document at 2020 and a family marked 2022 gives 2020 < 2022, so a
                // warning is shown and loading is hidden. Equal or newer documents proceed to
                // Raise.
                if (doc < select)
                {
                    AForms.MessageBox.Show("Mời bạn sử dụng phiên bản Autodesk Revit Architecture "+select+" trở lên, \r\n"+
                            "Phiên bản Autodesk Revit Architecture "+doc,
                        AToolLanguage.GetString("ACon"), AForms.MessageBoxButtons.OK, AForms.MessageBoxIcon.Warning);
                    // The loading indicator shown above must be hidden on this branch, because the
                    // external event, which would otherwise finish the load, is never raised.
                    _viewModel.HideLoading();


                }
                else _viewModel.ExEvent.Raise();
            }
        }

        private void ListViewFamilies_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // SelectedItem is cast with "as", so a double-click with no item selected passes null
            // and LoadFamily ignores it.
            LoadFamily(ListViewFamilies.SelectedItem as FamilyExtension);
        }

        private void ButtonReload_OnClick(object sender, RoutedEventArgs e)
        {
            // Reloads the list from the server into the same ListView and progress bar used at
            // start-up.
            _viewModel.LoadFamilyBD(ListViewFamilies, LoadingProgressBar);
        }

        private void ShareLink_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button sits inside an item template, so its DataContext is the
                // FamilyExtension of that row. A failed cast lands in the catch and the click does
                // nothing.
                var context = ((Button)sender).DataContext;
                var ex = (FamilyExtension)context;
                // SelectedFamily has to be set before Share, because Share reads the family from
                // the view model and not from a parameter.
                _viewModel.SelectedFamily = ex;
                _viewModel.Share(SnackbarMessage);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void ShareLinkMenu_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same pattern as ShareLink_OnClick, but for a context-menu item whose DataContext
                // is the row's family.
                var context = ((MenuItem)sender).DataContext;
                var ex = (FamilyExtension)context;
                _viewModel.SelectedFamily = ex;
                _viewModel.Share(SnackbarMessage);
            }
            catch (Exception)
            {
                // ignored
            }
        }


        private void Favorite_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Row button variant: the button's DataContext is the family, stored before
                // Favorite reports to the snackbar.
                var context = ((Button)sender).DataContext;
                var ex = (FamilyExtension)context;
                _viewModel.SelectedFamily = ex;
                _viewModel.Favorite(SnackbarMessage);
            }
            catch
            {
                // ignored
            }
        }

        private void FavoriteMenu_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Context-menu variant of Favorite_OnClick, with the same SelectedFamily-then-call
                // order.
                var context = ((MenuItem)sender).DataContext;
                var ex = (FamilyExtension)context;
                _viewModel.SelectedFamily = ex;
                _viewModel.Favorite(SnackbarMessage);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void Download_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The family is taken from the row button and stored first, so Download works on
                // the clicked row even when another row is selected.
                var context = ((Button)sender).DataContext;
                var ex = (FamilyExtension)context;
                _viewModel.SelectedFamily = ex;
                _viewModel.Download(SnackbarMessage);
            }
            catch
            {
                // ignored
            }
        }

        private async void ButtonSetting_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The settings view model receives the hub view model together with its admin
                // emails and tags.
                var viewModel = new SettingOnlineFamilyHubViewModel(_viewModel, _viewModel.AllAdminEmails, _viewModel.AllTags);
                var window = new SettingOnlineFamilyHubWindow(viewModel);
                // ShowDialog blocks until the settings window closes. The list is reloaded only
                // when the dialog returns true, and not for false or null.
                if (window.ShowDialog() == true)
                {
                    _viewModel.LoadFamilyBD(ListViewFamilies, LoadingProgressBar);
                }
            }
            catch (Exception exception)
            {
                AForms.MessageBox.Show(exception.ToString(), "Lỗi!!!", AForms.MessageBoxButtons.OK, AForms.MessageBoxIcon.Error);
            }
        }

        private void Order_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The ComboBox items are strings, so SelectedItem is cast straight to string before
            // re-sorting.
            _viewModel.OrderBy = (string)((ComboBox)sender).SelectedItem;
            // Order changes pass true, while the version filter, CheckAll and similar handlers
            // call OrderByFamilies with false.
            _viewModel.OrderByFamilies(true);
            // Scroll is reset after each re-sort or filter so that the user sees the new first
            // results.
            Scroll.ScrollToTop();
        }

        private void RevitVersion_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.OrderByFamilies(false);
            Scroll.ScrollToTop();
        }

        /// <summary>
        /// Handles right-click on the menu list: it selects the item under the cursor and opens the
        /// CombinedMenu only for menus other than the four system menus.
        /// </summary>
        private void MyListBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var listBox = sender as ListBox;
                // OriginalSource is usually a visual inside the item template (text, image,
                // border), not the ListBoxItem itself, so the loop walks up the visual tree to
                // find it.
                DependencyObject dep = (DependencyObject)e.OriginalSource;


                while (dep != null && !(dep is ListBoxItem))
                {
                    dep = VisualTreeHelper.GetParent(dep);
                }

                // A click on empty space or a scrollbar never reaches a ListBoxItem, so nothing is
                // selected and no menu opens.
                if (dep == null) return;

                ListBoxItem item = dep as ListBoxItem;
                // Selecting the item first is meant to make SelectedMenu, which the check below
                // reads, refer to the menu that was right-clicked.
                item.IsSelected = true;

                var contextMenu = listBox?.FindResource("CombinedMenu") as ContextMenu;
                if (contextMenu != null &&
                    !_viewModel.SelectedMenu.Id.Equals(OnlineFamilyLib.MenuAll) &&
                    !_viewModel.SelectedMenu.Id.Equals(OnlineFamilyLib.MenuAdmin) &&
                    !_viewModel.SelectedMenu.Id.Equals("menu_favorite") &&
                    !_viewModel.SelectedMenu.Id.Equals("menu_personal"))
                {
                    // PlacementTarget ties the opened menu to the clicked item, so it appears
                    // there and takes that item as its target.
                    contextMenu.PlacementTarget = item;
                    contextMenu.IsOpen = true;
                }
            }
            catch
            {
                // ignored
            }
        }

        private void MenuRename_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Renaming is allowed for the menu's owner or for any member entry with the user's
                // email and the "Management" permission; everyone else gets the error message.
                if (_viewModel.UserInfo.Email.Equals(_viewModel.SelectedMenu.Owner) || _viewModel.SelectedMenu.AllEmail.Exists(a => a.UserEmail.Equals(_viewModel.UserInfo.Email) && a.Permission.Equals("Management")))
                {
                    var window = new RenameMenuWindow(_viewModel.SelectedMenu);
                    window.ShowDialog();
                }
                else
                {
                    AForms.MessageBox.Show("Nhóm đã được người dùng khác đổi tên.\nVui lòng không sử dụng quyền quản trị trái phép, chức năng này đã được lưu lại thông tin!",
                        AToolLanguage.GetString("mst"), AForms.MessageBoxButtons.OK, AForms.MessageBoxIcon.Error);

                }
            }
            catch
            {
                // ignored
            }
        }

        private void MenuUser_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the same owner-or-Management test as MenuRename_OnClick before opening the
                // member editor for the selected menu.
                if (_viewModel.UserInfo.Email.Equals(_viewModel.SelectedMenu.Owner) ||
                    _viewModel.SelectedMenu.AllEmail.Exists(a => a.UserEmail.Equals(_viewModel.UserInfo.Email) && a.Permission.Equals("Management")))
                {
                    var viewModel = new EditUserMenuViewModels(_viewModel.SelectedMenu);
                    var window = new EditUserMenuWindow(viewModel);
                    window.ShowDialog();
                }
                else
                {
                    AForms.MessageBox.Show("Nhóm đã được người dùng khác đổi tên.\nVui lòng không sử dụng quyền quản trị trái phép, chức năng này đã được lưu lại thông tin!",
                      AToolLanguage.GetString("mst"), AForms.MessageBoxButtons.OK, AForms.MessageBoxIcon.Error);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Selects the family row under the cursor, then chooses one of four context menus from the
        /// selected menu's Id and the user's role. If no menu fits, none opens.
        /// </summary>
        private void ListViewFamilies_OnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var listBox = sender as ListView;
                DependencyObject dep = (DependencyObject)e.OriginalSource;
                while (dep != null && !(dep is ListViewItem))
                {
                    dep = VisualTreeHelper.GetParent(dep);
                }
                if (dep == null) return;
                ListViewItem item = dep as ListViewItem;
                item.IsSelected = true;
                ContextMenu contextMenu = null;
                // The four system menus (all, admin, favorite, personal) use the admin/user split.
                // Every other menu is user-owned and uses the owner/manager/editor split below.
                if (_viewModel.SelectedMenu.Id.Equals(OnlineFamilyLib.MenuAll) ||
                    _viewModel.SelectedMenu.Id.Equals(OnlineFamilyLib.MenuAdmin) ||
                    _viewModel.SelectedMenu.Id.Equals("menu_favorite") ||
                    _viewModel.SelectedMenu.Id.Equals("menu_personal"))
                {
                    //cac menu system hoac cua admin
                    if (_viewModel.AllAdminEmails.Contains(_viewModel.UserInfo.Email) ||
                        _viewModel.UserInfo.Email.Equals("hub.owner@mail.example"))
                    {
                        //Administrator
                        contextMenu = listBox?.FindResource("AdminContextMenu") as ContextMenu;
                    }
                    else
                    {
                        //user
                        contextMenu = listBox?.FindResource("UserContextMenu") as ContextMenu;
                    }
                }
                else
                {
                    // Owner, or a member with "Management", gets OwnerContextMenu. The member
                    // entry is found with FirstOrDefault on the user's email, so only the first
                    // matching entry counts.
                    if (_viewModel.SelectedMenu.Owner.Equals(_viewModel.UserInfo.Email) || _viewModel.SelectedMenu.AllEmail.FirstOrDefault(f => f.UserEmail.Equals(_viewModel.UserInfo.Email)).Permission.Equals("Management"))
                    {
                        //Owner and Manager
                        contextMenu = listBox?.FindResource("OwnerContextMenu") as ContextMenu;
                    }
                    else if (_viewModel.SelectedMenu.AllEmail.FirstOrDefault(g => g.UserEmail.Equals(_viewModel.UserInfo.Email)).Permission.Equals("Edit"))
                    {
                        //Editor
                        contextMenu = listBox?.FindResource("EditContextMenu") as ContextMenu;
                    }
                }

                // Members with any other permission leave contextMenu null, so no menu opens for
                // them.
                if (contextMenu != null)
                {
                    contextMenu.PlacementTarget = item;
                    contextMenu.IsOpen = true;
                }
            }
            catch
            {
                // ignored
            }
        }

        private void MenuInfo_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Shows details for the currently selected menu, passing the view model's Today
                // value along with it.
                var window = new MenuInfoWindow(_viewModel.SelectedMenu, _viewModel.Today);
                window.ShowDialog();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void EditFamily_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Context-menu items in the family list take the row's FamilyExtension as their
                // DataContext; the same cast-and-store pattern appears in the handlers below.
                var context = ((MenuItem)sender).DataContext;
                var ex = (FamilyExtension)context;
                _viewModel.SelectedFamily = ex;
                // UnLockFamily works on SelectedFamily, which is why it is assigned on the line
                // before.
                _viewModel.UnLockFamily();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void AddFamilyToMenu_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var context = ((MenuItem)sender).DataContext;
                var ex = (FamilyExtension)context;
                _viewModel.SelectedFamily = ex;
                // Adds the clicked family to a menu, with results reported through the snackbar.
                _viewModel.AddFamilyToMenu(SnackbarMessage);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void DeleteFamily_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var context = ((MenuItem)sender).DataContext;
                var ex = (FamilyExtension)context;
                _viewModel.SelectedFamily = ex;
                // Removal targets SelectedFamily. A failed cast or removal error is dropped
                // silently.
                _viewModel.RemoveFamily(SnackbarMessage);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void ApprovedFamily_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var context = ((MenuItem)sender).DataContext;
                var ex = (FamilyExtension)context;
                _viewModel.SelectedFamily = ex;
                // Approval runs on the row that was right-clicked, stored in SelectedFamily first.
                _viewModel.ApprovedFamily(SnackbarMessage);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void RemoveFamilyToMenu_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var context = ((MenuItem)sender).DataContext;
                var ex = (FamilyExtension)context;
                _viewModel.SelectedFamily = ex;
                // Unlike the other menu handlers, failures here are shown to the user with the
                // exception message instead of being dropped.
                _viewModel.RemoveFamilyFromMenu(SnackbarMessage);
            }
            catch (Exception exception)
            {
                AForms.MessageBox.Show(exception.Message, AToolLanguage.GetString("mst"), AForms.MessageBoxButtons.OK, AForms.MessageBoxIcon.Error);
            }
        }

        private void ButtonBuy_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The purchase window gets only the current user's info, not the hub view model.
                var viewModel = new BuyMenuViewModel(_viewModel.UserInfo);
                var window = new BuyMenuWindow(viewModel);
                window.ShowDialog();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void ButtonClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private async void ButtonUpload_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                SnackbarMessage.MessageQueue?.Enqueue(AToolLanguage.GetString("FamilyOnlineWaiting"));
                // Fetches the server's current total disk figure and compares it with the stored
                // UploadFamilyUtils.TotalDisk.
                double totalDisk = await UploadFamilyUtils.GetTotalDiskSpace();
                double totalDisk2 = UploadFamilyUtils.TotalDisk;
                // Upload is blocked when the fresh figure is zero or differs from the stored one
                // by less than 0.001. For example, 500.0 against 500.0 shows the warning and
                // returns.
                if (Math.Abs(totalDisk - totalDisk2) < 0.001 || totalDisk == 0)
                {
                    AForms.MessageBox.Show("Dung lượng máy chủ đang được nâng cấp!\nVui lòng thử lại sau.", AToolLanguage.GetString("mst"), AForms.MessageBoxButtons.OK, AForms.MessageBoxIcon.Warning);
                    return;
                }
                // The hub is minimized and left loading while the upload window is open. The
                // upload window is shown non-modally and gets this window as a reference.
                WindowState = WindowState.Minimized;
                _viewModel.ShowLoading();
                var viewModel = new UploadFamilyViewModel(_viewModel);
                var window = new UploadFamilyWindow(viewModel, this);
                window.Show();
            }
            catch (Exception exception)
            {
                AForms.MessageBox.Show(exception.Message, AToolLanguage.GetString("mst"), AForms.MessageBoxButtons.OK, AForms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets every Revit version's IsChecked to match the CheckAll box, then re-filters. An
        /// unchecked or indeterminate box (not exactly true) clears them all.
        /// </summary>
        private void CheckAll_OnClick(object? sender, RoutedEventArgs? e)
        {
            try
            {
                if (CheckAll.IsChecked == true)
                {
                    foreach (var item in _viewModel.AllRevitVersions)
                    {
                        item.IsChecked = true;
                    }
                }
                else
                {
                    foreach (var item in _viewModel.AllRevitVersions)
                    {
                        item.IsChecked = false;
                    }
                }
                _viewModel.OrderByFamilies(false);
                Scroll.ScrollToTop();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The tag filter is rebuilt from scratch from the ListBox's current selection.
                // Clearing first prevents tags that were deselected from staying in CheckedTags.
                _viewModel.CheckedTags.Clear();
                _viewModel.CheckedTags.AddRange(((ListBox)sender).SelectedItems.Cast<string>());
                _viewModel.Search();
                Scroll.ScrollToTop();
            }
            catch
            {
                //ignore
            }
        }

        private void CheckedPage_OnChecked(object sender, RoutedEventArgs e)
        {
            // Runs when a page entry becomes checked; the view model reads the new page from
            // AllPages.
            _viewModel.CheckedPage();
            Scroll.ScrollToTop();
        }

        /// <summary>
        /// Moves the single checked page forward by one. For example, with 3 pages and index 1
        /// checked, index 1 is unchecked and index 2 is checked. If the last page is already
        /// checked, nothing changes.
        /// </summary>
        private void ButtonRightOnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_viewModel.AllPages.Count > 1)
                {
                    var last = _viewModel.AllPages.Count - 1;
                    foreach (var item in _viewModel.AllPages)
                    {
                        // IndexOf returns the first equal element, so the positions found assume
                        // that the page entries in AllPages are distinct.
                        var index = _viewModel.AllPages.IndexOf(item);
                        if (index < last && item.IsChecked)
                        {
                            index++;
                            item.IsChecked = false;
                            _viewModel.AllPages[index].IsChecked = true;
                            // The loop stops right after the move. Without the break, the newly
                            // checked next page would be found and the selection would run to the
                            // end. Only IsChecked changes, so the collection being enumerated is
                            // not modified.
                            break;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Moves the checked page back by one. When index 0 is checked, the index &gt; 0 test fails
        /// for every page and nothing happens.
        /// </summary>
        private void ButtonLeft_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_viewModel.AllPages.Count > 1)
                {
                    foreach (var item in _viewModel.AllPages)
                    {
                        var index = _viewModel.AllPages.IndexOf(item);
                        if (index > 0 && item.IsChecked)
                        {
                            index--;
                            item.IsChecked = false;
                            _viewModel.AllPages[index].IsChecked = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Jumps from any checked page before the last straight to the last page. For example, with
        /// 5 pages and index 1 checked, index 1 is unchecked and index 4 is checked.
        /// </summary>
        private void ButtonRightEndOnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_viewModel.AllPages.Count > 1)
                {
                    var last = _viewModel.AllPages.Count - 1;
                    foreach (var item in _viewModel.AllPages)
                    {
                        var index = _viewModel.AllPages.IndexOf(item);
                        if (index < last && item.IsChecked)
                        {
                            item.IsChecked = false;
                            _viewModel.AllPages[last].IsChecked = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Jumps from any checked page after the first back to index 0; when the first page is
        /// already checked, nothing changes.
        /// </summary>
        private void ButtonLeftStart_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_viewModel.AllPages.Count > 1)
                {
                    foreach (var item in _viewModel.AllPages)
                    {
                        var index = _viewModel.AllPages.IndexOf(item);
                        if (index > 0 && item.IsChecked)
                        {
                            item.IsChecked = false;
                            _viewModel.AllPages[0].IsChecked = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        private void ButtonRemoveAll_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Takes a copy of the multi-selection as a list, so the later removal works on a
                // fixed set even if the ListView selection changes.
                var selectedFamilyInListBox = ListViewFamilies.SelectedItems.Cast<FamilyExtension>().ToList();
                if (selectedFamilyInListBox.Any())
                {
                    // The confirmation includes the selected count and explains that admins delete
                    // families from the server while other users remove them only from the current
                    // menu.
                    var dialogResult = AForms.MessageBox.Show("Bạn có thực sự muốn xóa " + selectedFamilyInListBox.Count + " Loại Gia đình (Family) này khỏi Menu? Lưu ý: Nếu bạn là quản trị hệ thống, thì các Family này sẽ bị xóa hoàn toàn khỏi máy chủ (bao gồm cả Family trong các Menu khác), ngược lại nếu bạn là người dùng thường, thì chúng sẽ bị xóa trong menu mà đang selected.", AToolLanguage.GetString("mst"), AForms.MessageBoxButtons.YesNo, AForms.MessageBoxIcon.Question);
                    if (dialogResult == AForms.DialogResult.Yes)
                    {
                        // The returned task is stored but not awaited, so the handler returns at
                        // once and the view model reports progress through the snackbar.
                        Task task = _viewModel.RemoveAllFamilyAsync(SnackbarMessage, selectedFamilyInListBox);
                    }
                }
            }
            catch (Exception exception)
            {
                AForms.MessageBox.Show(exception.Message);
            }
        }

        private void ButtonDuyetAll_OnClick(object? sender,RoutedEventArgs? e)
        {
            try
            {
                // Same selection copy as ButtonRemoveAll_OnClick. With nothing selected, no dialog
                // is shown.
                var selectedFamilyInListBox = ListViewFamilies.SelectedItems.Cast<FamilyExtension>().ToList();
                if (selectedFamilyInListBox.Any())
                {
                    // Per the confirmation text, families the user may not approve are skipped by
                    // the bulk approval rather than stopping it.
                    var dialogResult = AForms.MessageBox.Show("Bạn có thực sự muốn duyệt " + selectedFamilyInListBox.Count + " Family này? (Những family nào bạn không có quyền duyệt thì sẽ bị bỏ qua)", AToolLanguage.GetString("mst"), AForms.MessageBoxButtons.YesNo, AForms.MessageBoxIcon.Question);
                    if (dialogResult == AForms.DialogResult.Yes)
                    {
                        // Started without await, like the bulk removal; exceptions thrown inside
                        // the task do not reach this catch.
                        Task task = _viewModel.ApprovedAllFamilyAsync(SnackbarMessage, selectedFamilyInListBox);
                    }
                }
            }
            catch (Exception exception)
            {
                AForms.MessageBox.Show(exception.Message);
            }
        }
    }
}
