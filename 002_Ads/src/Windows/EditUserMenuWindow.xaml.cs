using System.Windows;

namespace Ads
{
    public partial class EditUserMenuWindow : Window
    {
        private readonly EditUserMenuViewModels _viewModel;

        public EditUserMenuWindow(EditUserMenuViewModels viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void ButtonAdd_OnClick(object sender, RoutedEventArgs e) => _viewModel.AddEmail();

        private void ButtonDelete_OnClick(object sender, RoutedEventArgs e) => _viewModel.DeleteEmail();

        private void ButtonSave_OnClick(object sender, RoutedEventArgs e) => _viewModel.SaveUser();
    }
}
