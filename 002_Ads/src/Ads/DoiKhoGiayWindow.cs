/*
 * Dialog for the title-block swap, bound to the view model that its handlers drive. OK queues the
 * checked sheets and runs the swap, Enter in the search box rebuilds the filtered tree, a tree
 * click toggles the highlighted entries together, and Escape closes the dialog.
 */
using System.Windows;
using MessageBox = System.Windows.MessageBox;
using System.Windows.Input;
using System.Linq;
using System.Data.Common;
using System.Reflection.Emit;
using System.Windows.Controls;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using TextBox = System.Windows.Controls.TextBox;

namespace Ads
{
    public partial class DoiKhoGiayWindow : Window
    {
        private DoiKhoGiayViewModel _viewModel;
        private readonly AConstraint _aConstraint = new AConstraint();
        public DoiKhoGiayWindow(DoiKhoGiayViewModel viewModel)
        {
            InitializeComponent();
            //============Change Color============
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            //============Initialize============
            _viewModel = viewModel;
            this.DataContext = viewModel;
            Icon = _aConstraint.IconWindow;
            Title = AToolLanguage.GetString(AuthorInfoDll.GetAuthorName());
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _viewModel.AddSheets();
                // An empty queue after AddSheets means no sheet was checked or queued, so the swap
                // is not attempted.
                if (_viewModel.AllSheetsToAdd.Count == 0)
                {
                    MessageBox.Show(@"请选择要替换的新图框", @"消息", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                _viewModel.ChangeTitleBlock();
            }
            catch
            {
                MessageBox.Show(@"请选择要替换的新图框", @"消息", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Sets every highlighted entry to the opposite of the first one's state: if the first is
        /// checked, all highlighted entries become unchecked, whatever their own states.
        /// </summary>
        private void TreeView_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_viewModel.SelectedSheetsExtension != null)
                {
                    var selectedFirst = _viewModel.SelectedSheetsExtension.FirstOrDefault();
                    if (selectedFirst != null)
                    {
                        var valueSelect = selectedFirst.IsSelected;
                        foreach (var rSelected in _viewModel.SelectedSheetsExtension)
                            rSelected.IsSelected = !valueSelect;
                    }
                }
            }
            catch
            {
                //ignore
            }
        }

        private void SearchSheet_OnKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // TextBox is the named search box control; the rebuild reads the search text from
                // the view model's SearchSheet.
                if (TextBox != null)
                {
                    _viewModel.UpdateAllSheetsExtensions();
                }
            }
        }

        private void DZC_TitleBlocksWindow_OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // DialogResult can be set because the command opens this window with ShowDialog,
                // and setting it already closes the window.
                DialogResult = true;
                Close();
            }
        }
    }
}
