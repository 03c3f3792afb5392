using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ads
{
    /// <summary>The settings of the floor finishes; Create starts ProgressCreateFloorFinishesWindow.</summary>
    public partial class CreateFloorFinishesWindow : Window
    {
        private readonly CreateFloorFinishesViewModel _viewModel;

        public CreateFloorFinishesWindow(CreateFloorFinishesViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            Icon = new AConstraint().IconWindow;
        }

        private void Window_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape) Close();
        }

        private void Cb_OnClick(object sender, RoutedEventArgs e)
        {
            foreach (var floorType in _viewModel.AllFloorType) floorType.IsSelected = false;
            ((CheckBox)sender).IsChecked = true;
        }

        private void AddNewRow(object sender, RoutedEventArgs e) => _viewModel.AddNewRow();

        private void Create_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.WriteInit();
            Hide();
            if (_viewModel.RadioButtonPick)
            {
                _viewModel.OkBt_Click();
                if (_viewModel.AllRoomsToPick.Count == 0)
                {
                    Close();
                    return;
                }
            }
            new ProgressCreateFloorFinishesWindow(_viewModel).ShowDialog();
            Close();
        }
    }
}
