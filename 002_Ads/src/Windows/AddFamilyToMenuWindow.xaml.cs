using System.Windows;

namespace Ads
{
    public partial class AddFamilyToMenuWindow : Window
    {
        private readonly AddFamilyToMenuViewModel _viewModel;

        public AddFamilyToMenuWindow(AddFamilyToMenuViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.AddFamilyToMenu();
            Close();
        }
    }
}
