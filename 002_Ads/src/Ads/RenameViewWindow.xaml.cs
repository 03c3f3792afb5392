#region Namespaces
// Import necessary namespaces at the top of the file
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Revit.DB;
#endregion

namespace Ads
{
    public partial class RenameViewWindow : Window
    {
        /// <summary>
        /// Also set as the DataContext for the bindings; every button handler below forwards to it.
        /// </summary>
        private RenameViewViewModel _renameViewModel;

        // Constructor for initializing the RenameViewWindow with RenameViewModel
        public RenameViewWindow(RenameViewViewModel renameViewModel)
        {
            InitializeComponent();
            // Applies the saved theme color to this window's brushes before the view model is
            // bound.
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            this._renameViewModel = renameViewModel;
            this.DataContext = _renameViewModel;
            AConstraint icon = new AConstraint(null);
            this.Icon = icon.IconWindow;
            // The title comes from the language lookup, keyed by an encoded constant.
            this.Title = AToolLanguage.GetString(Base64Encoding._RenameViewWindow);
        }

        /// <summary>
        /// Space or Enter accepts and Escape cancels; setting DialogResult only works when the
        /// window was opened with ShowDialog, otherwise WPF throws InvalidOperationException.
        /// </summary>
        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.Enter)
            {
                DialogResult = true;
                Close();
            }

            if (e.Key == Key.Escape) // Check for Escape key
            {
                DialogResult = false;
                Close();
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            ShowActivated = true;
            _renameViewModel.evs();
        }
        
        private void btnRun_Click(object sender, RoutedEventArgs e)
        {
            _renameViewModel.evt();
        }
        
        private void btnAddViews_Click(object sender, RoutedEventArgs e)
        {
            _renameViewModel.AddViews();
        }

        private void btnRemoveViews_Click(object sender, RoutedEventArgs e)
        {
            _renameViewModel.RemoveViews();
        }

        /// <summary>
        /// Keeps SelectedViewsToRename in step with the list selection. Removals are applied before
        /// additions, so an item dropped and re-added in one event stays in the list. Every changed
        /// item is cast to ViewExtensionRnv.
        /// </summary>
        private void ViewsToRename_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (ViewExtensionRnv item in e.RemovedItems) _renameViewModel.SelectedViewsToRename.Remove(item);
            foreach (ViewExtensionRnv item in e.AddedItems) _renameViewModel.SelectedViewsToRename.Add(item);
        }

        /// <summary>
        /// Sets every entry in SelectedViewsExtension to the opposite of the first entry's state:
        /// if the first is selected, all become unselected, and the reverse. An exception from one
        /// setter is skipped so the remaining entries are still set.
        /// </summary>
        private void TreeView_OnClickRNV(object sender, RoutedEventArgs e)
        {
            if (_renameViewModel.SelectedViewsExtension != null)
            {
                var stopel = _renameViewModel.SelectedViewsExtension.FirstOrDefault();
                if (stopel != null)
                {
                    var isex = stopel.IsSelected;
                    foreach (var select in _renameViewModel.SelectedViewsExtension)
                    {
                        try
                        {
                            select.IsSelected = !isex;
                        }
                        catch
                        {
                            continue;
                        }
                    }
                }
            }
        }

        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Passes the link's absolute URI to AProcess.CallLink.
            AProcess.CallLink(e.Uri.AbsoluteUri);
        }

        private void SearchView_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Refreshes the view list only when Enter is released, not on each keystroke.
            if (e.Key == Key.Enter)
            {
                if (txtSearchView != null)
                {
                    _renameViewModel.UpdateAllViewsExtensions();
                }
            }
        }

        private void ViewRenameWindowRNV_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Unlike MainWindow_KeyDown, Escape here closes with DialogResult true.
            if (e.Key == Key.Escape)
            {
                DialogResult = true;
                Close();
            } 
        }

        private void btnDuplicateViews_Click(object sender, RoutedEventArgs e)
        {
            _renameViewModel.DuplicateViews();
        }
    }
}
