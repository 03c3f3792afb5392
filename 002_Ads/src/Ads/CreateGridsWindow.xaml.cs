using System.Windows;

namespace Ads
{
    public partial class CreateGridsWindow : Window
    {
        private readonly CreateGridsViewModel _viewModel;

        public CreateGridsWindow(CreateGridsViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void AddX_OnClick(object sender, RoutedEventArgs e) => _viewModel.AddLastXExtensions();

        private void AddY_OnClick(object sender, RoutedEventArgs e) => _viewModel.AddLastYExtensions();

        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            if (!_viewModel.CheckGridName())
            {
                MessageBox.Show("Tên lưới đã tồn tại", SolvoRoLanguage.GetString("notification"));
                return;
            }
            Hide();
            _viewModel.CreateGrids();
            Close();
        }
    }
}
