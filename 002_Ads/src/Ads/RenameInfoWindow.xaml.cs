using System.Windows;
using System.Windows.Input;

namespace Ads
{
    public partial class RenameInfoWindow
    {
        private readonly RenameInfoViewModel _viewModel;

        public RenameInfoWindow(RenameInfoViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void UIElement_OnKeyUp(object sender, KeyEventArgs e) => _viewModel.UpdateNewNames();

        private void Save_OnClick(object sender, RoutedEventArgs e) => _viewModel.Save();
    }
}
