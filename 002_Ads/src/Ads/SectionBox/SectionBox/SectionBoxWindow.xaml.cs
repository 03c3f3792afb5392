using System.Windows;

namespace Ads
{
    public partial class SectionBoxWindow : Window
    {
        private readonly SectionBoxViewModel _viewModel;

        public SectionBoxWindow(SectionBoxViewModel viewModel)
        {
            InitializeComponent();
            DataContext = _viewModel = viewModel;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.CreateSectionBoxes();
            Close();
        }
    }
}
