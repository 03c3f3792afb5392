/*
 * Code-behind for the ceiling creation window. It themes and titles the window, binds it to a
 * CreateCeilingFinishesViewModel and passes user actions to that view model. The radio buttons,
 * the parameter grid and the offset text box call view-model methods that switch between shared
 * backup values and per-row values. Create saves the settings, hides the window, optionally asks
 * the user to pick rooms, then opens a modal progress window over the same view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MaterialDesignThemes.Wpf;

namespace Ads
{
    /// <summary>
    /// Interaction logic for CreateCeilingFinishesWindow.xaml
    /// </summary>
    public partial class CreateCeilingFinishesWindow : Window
    {
        private CreateCeilingFinishesViewModel _viewModel;
        private readonly AConstraint _aConstraint = new AConstraint(null);

        public CreateCeilingFinishesWindow(CreateCeilingFinishesViewModel viewModel)
        {
            InitializeComponent();
            // thay đổi màu theo setting files trên local
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);

            _viewModel = viewModel;
            DataContext = viewModel;

            Icon = _aConstraint.IconWindow;

            Title = AToolLanguage.GetString("Ceiling_Creation_Tool");
        }

        private void Window_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape) return;
            // Escape closes the window and reports a true dialog result to whoever showed it.
            DialogResult = true;
            Close();
        }

        private void UIElement2_OnMouseMove(object sender, MouseEventArgs e)
        {
            var icon = sender as PackIcon;
            // Only attach this handler to PackIcon elements, because the cast result is used
            // without a null check.
            icon.Foreground = new SolidColorBrush(Color.FromRgb(59,59,59));
        }

        private void UIElement2_OnMouseLeave(object sender, MouseEventArgs e)
        {
            var icon = sender as PackIcon;
            icon.Foreground = new SolidColorBrush(Color.FromRgb(255,201,0));
        }

        private void CreateFloorFinishesWindow_OnClosed(object sender, EventArgs e)
        {
            // SaveSetting already reports its own errors in a message box, and anything else
            // thrown here is ignored so closing the window never fails.
            try
            {
                _viewModel.SaveSetting();

            }
            catch
            {
                // none
            }
        }

        private void Cb_OnClick(object sender, RoutedEventArgs e)
        {
            var cb = sender as System.Windows.Controls.CheckBox;

            // Every ceiling type is deselected, then the clicked box is forced back to checked, so
            // clicking an already checked box leaves it checked.
            foreach (var ceilingFinishCeilingTypeExtension in _viewModel.AllCeilingType)
            {
                ceilingFinishCeilingTypeExtension.IsSelected = false;
            }

            if (cb?.IsChecked == false)
            {
                cb.IsChecked = true;
            }
        }

        private void OnlyNumberEvent(object sender, TextCompositionEventArgs e)
        {
            if (!(sender is System.Windows.Controls.TextBox tb)) return;
            var txt = tb.Text.Insert(tb.SelectionStart, e.Text);
            var validList = new System.Collections.Generic.List<string>
            {
                "-", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9"
            };
            // Only the single characters "-" and 0–9 pass: "7" is accepted, while "." or "a" is
            // swallowed, so a decimal point cannot be typed.
            e.Handled = !validList.Contains(e.Text);
        }

        private void RdClickEvent(object sender, RoutedEventArgs e)
        {
            // Leaving Parameter mode clears the grid selection before the view model swaps the
            // displayed values back to the backups.
            if (_viewModel.RadioButtonPick || _viewModel.RadioButtonAll)
            {
                DtParameter.UnselectAll();
            }

            _viewModel.SettingParameterActive();
        }

        private void RemoveRow(object sender, RoutedEventArgs e)
        {
            // At least one row is always kept, because AddParameter and SettingParameterActive
            // read the last or first row.
            if (_viewModel.AllParameterTypeExtensions.Count <= 1) return;
            if (DtParameter.SelectedItem is CeilingFinishParameterExtension selectedRow)
                _viewModel.AllParameterTypeExtensions.Remove(selectedRow);
        }

        private void AddNewRow(object sender, RoutedEventArgs e)
        {
            _viewModel.AddParameter();
        }

        private void DeleteAllRow(object sender, RoutedEventArgs e)
        {
            _viewModel.AllParameterTypeExtensions.Clear();
            _viewModel.AllParameterTypeExtensions.Add(new CeilingFinishParameterExtension(_viewModel.Doc));
            _viewModel.SelectedParameterExtension = _viewModel.AllParameterTypeExtensions.First();
        }

        private void DtParameter_OnSelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            _viewModel.GetValueOnSelectedCeilingFinishParameter();
        }

        private void TbWFloorBase_OnKeyDown(object sender, KeyEventArgs e)
        {
            _viewModel.TextBoxKeyDown();
        }

        private void Create_OnClick(object sender, RoutedEventArgs obj)
        {
            _viewModel.SaveSetting();

            // The window is hidden so the user can pick rooms in the model. If nothing is picked,
            // including a cancelled pick, the run stops here.
            Hide();
            if (_viewModel.RadioButtonPick)
            {
                _viewModel.SelectRoom();

                if (_viewModel.AllRoomsToPick.Count == 0) return;
            }

            // tiến trình
            var progress = new ProgressCeilingFinishesWindow(_viewModel);
            progress.ShowDialog();
        }
    }
}
