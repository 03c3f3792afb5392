using System.Windows;

namespace Ads
{
    public partial class BuyMenuWindow : Window
    {
        public BuyMenuWindow(BuyMenuViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void ButtonClose_OnClick(object sender, RoutedEventArgs e) => Close();
    }
}
