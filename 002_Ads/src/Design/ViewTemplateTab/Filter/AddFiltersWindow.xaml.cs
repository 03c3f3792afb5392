using System.Windows;

namespace Ads
{
    public partial class AddFiltersWindow : Window
    {
        private readonly AddFiltersViewModel _viewModel;

        public AddFiltersWindow(AddFiltersViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void AddClick(object sender, RoutedEventArgs e)
        {
            _viewModel.AddSelected();
            Close();
        }
    }
}
