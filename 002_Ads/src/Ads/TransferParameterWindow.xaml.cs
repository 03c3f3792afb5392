using System.Windows;

namespace Ads
{
    public partial class TransferParameterWindow : Window
    {
        private readonly TransferParameterViewModel _viewModel;

        public TransferParameterWindow(TransferParameterViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.TransferParameter();
            Close();
        }
    }
}
