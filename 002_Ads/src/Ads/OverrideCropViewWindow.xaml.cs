using System.Windows;
using System.Windows.Input;
using Autodesk.Revit.UI;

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

        // Revit's colour picker; the chosen colour goes to the view model's colour members as GetSettingOverride sets them.
        private void BtnColor_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new ColorSelectionDialog { OriginalColor = _viewModel.Color };
            if (dialog.Show() != ItemSelectionDialogResult.Confirmed) return;
            var c = _viewModel.Color = dialog.SelectedColor;
            _viewModel.ContentColor = $"#{c.Red:X2}{c.Green:X2}{c.Blue:X2}";
            _viewModel.ForgeroundColor = (c.Red + c.Green + c.Blue) / 3 > 210 ? "#898F92" : "#C2C7CA";
            _viewModel.ContentColorText = $"{c.Red}-{c.Green}-{c.Blue}";
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            Hide();
            OverrideCropViewLib.Apply(_viewModel);
            Close();
        }
    }
}
