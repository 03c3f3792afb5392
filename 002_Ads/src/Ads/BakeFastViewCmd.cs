/*
 * Shows a tool window in the bottom-right corner of the screen work area, bound to a view model
 * whose tree lists views. Picking a tree entry that carries a view makes that view active in the
 * Revit UI document held by the view model. At construction the window takes the shared theme
 * colours, the AConstraint icon and a title from AToolLanguage.GetString.
 */
using System.Windows;
using Ads;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ComboBox = System.Windows.Forms.ComboBox;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Ads
{
    public partial class FastViewWindow : Window
    {
        private readonly FastViewViewModel _viewModel;
        public FastViewWindow(FastViewViewModel viewModel)
        {
            InitializeComponent();
            //============Change Color============
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            //============Change position============
            var workingArea = SystemParameters.WorkArea;
            // Subtracting the window size puts its bottom-right corner on the work area's
            // bottom-right corner, and the work area excludes the taskbar.
            Left = workingArea.Right - Width;
            Top = workingArea.Bottom - Height;
            //============Initialize============
            _viewModel = viewModel;

            DataContext = _viewModel;
            var aFirmConstraint = new AConstraint();
            Icon = aFirmConstraint.IconWindow;
            Title = AToolLanguage.GetString(AuthorInfoDll.GetAuthorName());

        }

        private void TreeView_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Entries that carry no view leave the active view unchanged, and any exception while
            // switching views is swallowed so the tree stays usable.
            try
            {
                var view = (TreeView.SelectedItem as FastViewExtension)?.View;
                if (view != null)
                    _viewModel.UiDoc.ActiveView = view;
            }
            catch
            {
                // ignored
            }
        }
    }
}
