using System.Windows;

namespace Ads
{
    public partial class EditFamilyWindow : Window
    {
        private readonly EditFamilyViewModel _viewModel;

        public EditFamilyWindow(EditFamilyViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
        }

        private void ButtonAddTag_OnClick(object sender, RoutedEventArgs e)
        {
            new AddTagsWindow(new AddTagsViewModel(_viewModel, _viewModel.ViewModel.AllTags)).ShowDialog();
        }

        private void ButtonSave_OnClick(object sender, RoutedEventArgs e)
        {
            if (!MySqlConnectionLib.UpdateFamily(_viewModel.Id, _viewModel.Name, _viewModel.Copyright, _viewModel.Tag)) return;
            _viewModel.Family.Name = _viewModel.Name;
            _viewModel.Family.Copyright = _viewModel.Copyright;
            _viewModel.Family.Tag = _viewModel.Tag;
            Close();
        }
    }
}
