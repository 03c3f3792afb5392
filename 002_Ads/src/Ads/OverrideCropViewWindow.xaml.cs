using System.Windows;
using System.Windows.Input;

namespace Ads
{
    public partial class OverrideCropViewWindow : Window
    {
        private readonly OverrideCropViewViewModel _viewModel;

        public OverrideCropViewWindow(OverrideCropViewViewModel viewModel)
        {
            InitializeComponent();
            DataContext = _viewModel = viewModel;
        }

        private void TbSearch_KeyUp(object sender, KeyEventArgs e) => _viewModel.SelectedViewChanged();

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            Hide();
            OverrideCropViewLib.Apply(_viewModel);
            Close();
        }
    }
}
