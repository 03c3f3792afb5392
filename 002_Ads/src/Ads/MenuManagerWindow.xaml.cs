using System.Windows;

namespace Ads
{
    public partial class MenuManagerWindow : Window
    {
        private readonly MenuManagerViewModel _viewModel;

        public MenuManagerWindow(MenuManagerViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void ButtonAdd_OnClick(object sender, RoutedEventArgs e) => _viewModel.AddNew();

        private void ButtonRemove_OnClick(object sender, RoutedEventArgs e) => _viewModel.Remove();

        private void Search_OnTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) => _viewModel.Filter();

        private void ButtonUserCount_OnClick(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)sender).DataContext is FamilyMenuExtension menu)
            {
                new RenameUserCountWindow(_viewModel, menu).ShowDialog();
            }
        }
    }
}
