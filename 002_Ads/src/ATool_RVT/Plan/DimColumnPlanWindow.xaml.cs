using System.Windows;

namespace Ads
{
    public partial class DimColumnPlanWindow : Window
    {
        private readonly DimColumnPlanViewModel _viewModel;

        public DimColumnPlanWindow(DimColumnPlanViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.Run();
            DialogResult = true;
        }
    }
}
