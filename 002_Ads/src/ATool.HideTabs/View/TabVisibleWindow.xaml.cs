using System.Windows;

namespace Ads
{
    public partial class TabVisibleWindow
    {
        private readonly TabVisibleViewModel _viewModel;

        public TabVisibleWindow(TabVisibleViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.Apply();
            Close();
        }
    }
}
