/*
 * Code-behind for the add-view dialog. It binds the window to an AddViewViewModel, forwards button
 * clicks and key presses to that model, and drives two tree views: one of views and one of sheets.
 * Adding and removing do not touch the Revit document here. Each sets the model's KeyCommand and
 * then raises its ExEvent, so the model's state is the only channel to the code that makes the
 * change. The search boxes, the reset button and Ctrl/Shift presses refresh or toggle the model's
 * collections, while a right-click makes the selected tree node the active Revit view.
 */
using System;

using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using ComboBox = System.Windows.Controls.ComboBox;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = System.Windows.Controls.TextBox;

namespace Ads
{
    /// <summary>
    /// Interaction logic for AddViewWindow.xaml
    /// </summary>
    public partial class AddViewWindow
    {
        /// <summary>
        /// Set once in the constructor and shared by every handler; it is also the DataContext, so
        /// the bindings and the code-behind read the same state.
        /// </summary>
        private AddViewViewModel _viewModel;

        public AddViewWindow(AddViewViewModel viewModel)
        {
            InitializeComponent();
            // Theme brushes are applied after InitializeComponent so that the loaded controls and
            // resources exist to receive them.
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            DataContext = _viewModel;
            // A new AConstraint built with a null argument is used here only to supply the window
            // icon.
            var ic = new AConstraint(null);
            Icon = ic.IconWindow;

            Title = AToolLanguage.GetString("WPF_Window_Title");
        }

        #region event

        /// <summary>
        /// Escape closes the dialog with DialogResult set to true rather than cancelling it.
        /// </summary>
        private void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Runs the three model validations in order and stops at the first one that fails, showing
        /// the same warning for each; only when all pass is the add requested.
        /// </summary>
        private void AddView()
        {
            if (!_viewModel.IsValidationSearch())
            {
                MessageBox.Show("Please enter the accessories",
                    "Add View", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!_viewModel.IsValidationClassify())
            {
                MessageBox.Show("Please enter the accessories",
                   "Add View", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!_viewModel.IsValidationSheetClassify())
            {
                MessageBox.Show("Please enter the accessories",
                    "Add View", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // KeyCommand is written before Raise so the value is already in place when the raised
            // event is handled; 0 is used here for adding and 1 in btnRemoveViews_Click for
            // removing.
            _viewModel.KeyCommand = 0;
            _viewModel.ExEvent.Raise();
        }
        /// <summary>
        /// For ADD
        /// </summary>
        private void btnAddViews_Click(object sender, RoutedEventArgs e)
        {
            AddView();
        }

        /// <summary>
        /// Recursively sets IsExpanded on a tree. The TreeViewItem test must come first because a
        /// TreeViewItem is also an ItemsControl. For the root control, each data item is mapped to
        /// its generated container, and an item whose container has not been generated yet comes
        /// back null and matches neither branch.
        /// </summary>
        private void SetTreeViewItems(object obj, bool expand)
        {
            if (obj is TreeViewItem)
            {
                ((TreeViewItem)obj).IsExpanded = expand;

                // Inside a TreeViewItem the recursion walks Items directly, so it only goes deeper
                // when those items are themselves TreeViewItem objects; bound data objects end the
                // descent here.
                foreach (var child in ((TreeViewItem)obj).Items)
                    SetTreeViewItems(child, expand);
            }
            else if (obj is ItemsControl)
            {
                foreach (var child in ((ItemsControl)obj).Items)
                {
                    if (child == null) continue;
                    SetTreeViewItems(((ItemsControl)obj).ItemContainerGenerator.ContainerFromItem(child), expand);
                    // Covers items declared directly as TreeViewItem, where the item is its own
                    // container.
                    if (child is TreeViewItem treeViewItem ) treeViewItem.IsExpanded = expand;
                }
            }
        }

        private void ExpandView_Click(object sender, RoutedEventArgs e) => SetTreeViewItems(TvView, true);
        private void CollapseView_Click(object sender, RoutedEventArgs e) => SetTreeViewItems(TvView, false);
        private void ExpandSheet_Click(object sender, RoutedEventArgs e) => SetTreeViewItems(TvSheet, true);
        private void CollapseSheet_Click(object sender, RoutedEventArgs e) => SetTreeViewItems(TvSheet, false);

        /// <summary>Reset: lists the document's views and sheets again (after a change in Revit).</summary>
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            // Both searches run again so that the two trees reflect the document as it is now.
            _viewModel.SearchViews();
            _viewModel.SearchViewsSheets();
        }

        private void btnRemoveViews_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same request path as AddView with command 1, but runs no validation first.
            _viewModel.KeyCommand = 1;
            _viewModel.ExEvent.Raise();
        }

        /// <summary>
        /// Despite its name, this runs on a key press. Pressing Ctrl or Shift flips every item in
        /// SelectedViewsExtension to the opposite of the first item's state, so a mixed set becomes
        /// uniform. Example: if the first item is selected and the rest are mixed, all become
        /// unselected. Any exception is swallowed.
        /// </summary>
        private void TreeView_OnClick(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.LeftCtrl
                    || e.Key == Key.LeftShift
                    || e.Key == Key.RightCtrl
                    || e.Key == Key.RightShift)
                {
                    if (_viewModel.SelectedViewsExtension != null)
                    {
                        var first = _viewModel.SelectedViewsExtension.FirstOrDefault();
                        if (first != null)
                        {
                            var isSelected = first.IsSelected;

                            foreach (var view in _viewModel.SelectedViewsExtension)
                                view.IsSelected = !isSelected;
                        }
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Same toggle as TreeView_OnClick, applied to SelectedSheetsExtension.
        /// </summary>
        private void TreeViewSheet_OnClick(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.LeftCtrl
                    || e.Key == Key.LeftShift
                    || e.Key == Key.RightCtrl
                    || e.Key == Key.RightShift)
                {
                    if (_viewModel.SelectedSheetsExtension != null)
                    {
                        var first = _viewModel.SelectedSheetsExtension.FirstOrDefault();
                        if (first != null)
                        {
                            var isSelected = first.IsSelected;

                            foreach (var view in _viewModel.SelectedSheetsExtension)
                                view.IsSelected = !isSelected;
                        }
                    }
                }
            }
            catch {
            }
        }
        private void SearchSheet_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Searching runs only on Enter; the null test skips events raised before the named
            // text box exists.
            if (e.Key == Key.Enter)
            {
                if (TbSearchSheet != null)
                {
                    _viewModel.SearchViewsSheets();
                }
            }
        }
        private void SearchView_OnKeyUp(object sender, KeyEventArgs e)
        {
            // Same Enter-only rule as the sheet search, here refreshing the view tree.
            if (e.Key == Key.Enter)
            {
                if (TbSearchView != null)
                {
                    _viewModel.SearchViews();
                }
            }
        }

        /// <summary>
        /// Reads the tree's SelectedItem rather than the node under the pointer and makes it the
        /// active Revit view; any exception, such as a view that cannot be activated, is silently
        /// ignored.
        /// </summary>
        private void TreeViewSheet_OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var sheet = TvSheet.SelectedItem as SheetExtensionAv;
                var revSheet = sheet?.ViewSheet;

                if (revSheet != null)
                {
                    _viewModel.UiDoc.ActiveView = revSheet;
                }
                else
                {
                    // Nodes without a ViewSheet are matched by name: first against a view, then
                    // against a schedule. Nodes named Untitled are skipped, and so is any match
                    // that is already active.
                    if (sheet != null && !sheet.Name.Equals("Untitled"))
                    {
                        var e11 = ViewUtils.GetViewByName(_viewModel.Doc, sheet.Name);
                        if (e11 != null && e11 != _viewModel.Doc.ActiveView)
                            _viewModel.UiDoc.ActiveView = e11;
                        else
                        {
                            var e12 = ViewUtils.GetViewScheduleByName(_viewModel.Doc, sheet.Name);
                            if (e12 != null && e12 != _viewModel.Doc.ActiveView)
                                _viewModel.UiDoc.ActiveView = e12;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        private void TreeView_OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var view = TvView.SelectedItem as ViewExtensionAv;
                var rvView = view?.View;
                // Activation is skipped when the view is already active.
                if (rvView != null && rvView != _viewModel.Doc.ActiveView)
                {
                    _viewModel.UiDoc.ActiveView = rvView;
                }
            }
            catch {
            }
        }
        #endregion event
    }
}
