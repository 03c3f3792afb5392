using System.Windows;

namespace Ads
{
    public partial class ExportCadWindow : Window
    {
        public ExportCadWindow(ExportCadViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        public void SetProgressValue(int value) => Progress.Value = value;
        public void SetProgressText(string text) => ProgressText.Text = text;
    }
}
