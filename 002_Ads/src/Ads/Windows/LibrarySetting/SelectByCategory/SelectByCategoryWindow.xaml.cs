/*
 * Code-behind for the select-by-category dialog: it binds to the view model it receives and
 * forwards its buttons to it. Both selection buttons call a select method and then HandleClose.
 * The Closing handler also calls HandleClose, so closing by Enter or from the title bar reaches it
 * as well.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Ads
{
    public partial class SelectByCategoryWindow : Window
    {
        private readonly AConstraint _aToolConstraint = new AConstraint();
        private SelectByCategoryViewModel _viewModel;

        public SelectByCategoryWindow(SelectByCategoryViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            this.DataContext = viewModel;
            this.Icon = _aToolConstraint.IconWindow;
        }

        private void SelectByCategory_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter closes with DialogResult true without calling a select method, and
                // HandleClose still runs through the Closing handler.
                this.DialogResult = true;
                this.Close();
            }
        }

        private void ChonTheoView(object sender, RoutedEventArgs e)
        {
            _viewModel.SelectViewObjs();
            _viewModel.HandleClose();
        }
        private void ChonTrongToanDuAn(object sender, RoutedEventArgs e)
        {
            _viewModel.SelectDocObjs();
            _viewModel.HandleClose();
        }

        private void SelectByCategoryWindow_OnClosing(object sender, CancelEventArgs e)
        {
            _viewModel.HandleClose();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // This button runs no selection and only calls HandleClose.
            _viewModel.HandleClose();
        }
    }
}
