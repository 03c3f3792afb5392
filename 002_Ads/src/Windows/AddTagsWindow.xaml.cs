using System.Windows;

namespace Ads
{
    public partial class AddTagsWindow : Window
    {
        private readonly AddTagsViewModel _viewModel;

        public AddTagsWindow(AddTagsViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.AddTags();
            Close();
        }
    }
}
