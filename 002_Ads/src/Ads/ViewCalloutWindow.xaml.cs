using System.Windows;

namespace Ads
{
    /// <summary>Settings of the picked callout's views (ViewCalloutViewModel); OK hands them to the callout, Cancel creates nothing.</summary>
    public partial class ViewCalloutWindow : Window
    {
        private readonly ViewCalloutViewModel _viewModel;

        public ViewCalloutWindow(ViewCalloutViewModel viewModel)
        {
            InitializeComponent();
            DataContext = _viewModel = viewModel;
        }

        private void BtnPickPoint_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ViewCalloutSelectionChanged();
            Hide();
            _viewModel.PickPoint();
            _viewModel.AddPropertyUI();
            ShowDialog();
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ViewCalloutSelectionChanged();
            DialogResult = true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
