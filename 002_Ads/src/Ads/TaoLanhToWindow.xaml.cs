using System.Windows;

namespace Ads
{
    public partial class TaoLanhToWindow : Window
    {
        private readonly TaoLanhToViewModel _viewModel;

        public TaoLanhToWindow(TaoLanhToViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            Close();
            _viewModel.Run();
        }
    }
}
