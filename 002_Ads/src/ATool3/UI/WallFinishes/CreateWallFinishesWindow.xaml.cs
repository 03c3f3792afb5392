/*
 * Code-behind for the wall finish dialog. It applies the theme, icon and localized title, binds
 * the view model, and forwards grid, radio button, checkbox and text box events to it. Create
 * saves the settings, hides the window, picks rooms in pick mode and opens the progress window.
 * Closing the window saves the settings again through the Closed handler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using Ads;

namespace ATool3.UI.WallFinishes
{
    public partial class CreateWallFinishesWindow
    {
        private readonly AConstraint _aConstraint = new AConstraint(null);
        private CreateWallFinishesViewModel _viewModel;
        public CreateWallFinishesWindow(CreateWallFinishesViewModel viewModel)
        {
            InitializeComponent();
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            DataContext = viewModel;
            
            Icon = _aConstraint.IconWindow;
            Title = AToolLanguage.GetString("WallFinishes:Title");
        }

        private void CreateWallFinishes_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Setting DialogResult only works on a window opened with ShowDialog; WPF throws
                // otherwise.
                DialogResult = true;
                Close();
            }
        }

        private void CreateWallFinishesWindow_OnClosed(object sender, EventArgs e)
        {
            
            try
            {
                // A save error is swallowed so that it does not interrupt closing; WriteInit
                // already reports its own errors in a message box.
                _viewModel.WriteInit();
            }
            catch 
            {
            }
        }

        private void Cb_OnClick(object sender, RoutedEventArgs e)
        {
            // Keep only the clicked wall type selected
            var checkBox = sender as CheckBox;
            // Clearing every IsSelected and then forcing the clicked box to checked gives single
            // selection. Clicking the box that is already checked leaves it checked instead of
            // clearing it.
            foreach (var wallFinishWallTypeExtension in _viewModel.AllWallType)
            {
                wallFinishWallTypeExtension.IsSelected = false;
            }

            if (checkBox is {IsChecked : false})
            {
                checkBox.IsChecked = true;
            }
        }

        /// <summary>
        /// Marks typed text as handled, which rejects it, unless it is a single digit or a minus
        /// sign. A minus sign is accepted at any position, and decimal points are rejected.
        /// </summary>
        private void OnlyNumberEvent(object sender, TextCompositionEventArgs e)
        {
            // Chi cho nhap so
            if (sender is TextBox textBox)
            {
                // Lấy giá trị hiện tại của TextBox
                string currentText = textBox.Text;

                // Giả sử ký tự mới là e.Text
                string futureText = currentText.Insert(textBox.SelectionStart, e.Text);

                // Tạo danh sách chứa '-' và các chữ số
                var allowedChars = new List<string>
                {
                    "-",
                    "0", "1", "2", "3", "4", "5", "6", "7", "8", "9"
                };

                // Kiểm tra nếu ký tự trong định dạng cho phép và là một trong các ký tự cho phép
                e.Handled = !allowedChars.Contains(e.Text);
            }
        }

        private void RdClickEvent(object sender, RoutedEventArgs e)
        {
            // The grid selection is cleared in pick or all mode so that no parameter row stays
            // selected while the fields show the Backup values.
            if (_viewModel.RadioButtonPick || _viewModel.RadioButtonAll)
            {
                DtParameter.UnselectAll();
            }
            _viewModel.RadioBtClick();
            
        }
        
        private void RemoveRow(object sender, RoutedEventArgs e)
        {
            // At least one row is kept, since AddNewRow and RadioBtClick read Last and First of
            // the collection.
            if (_viewModel.AllParameterTypeExtensions.Count >1)
            {
                if (DtParameter.SelectedItem is WallFinishParameterExtension selectedRow)
                {
                    _viewModel.AllParameterTypeExtensions.Remove(selectedRow);
                }
            }
        }

        private void AddNewRow(object sender, RoutedEventArgs e)
        {
            _viewModel.AddNewRow();
        }

        private void DeleteAllRow(object sender, RoutedEventArgs e)
        {
            // Resets to one fresh row and selects it, so the collection never becomes empty.
            _viewModel.AllParameterTypeExtensions.Clear();
            _viewModel.AllParameterTypeExtensions.Add(new WallFinishParameterExtension(_viewModel.Doc));
            _viewModel.SelectedParameterExtension = _viewModel.AllParameterTypeExtensions.First();
        }

        private void DtParameter_OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            _viewModel.ParameterSelectionChanged();
        }

        private void TbWWallBase_OnKeyDown(object sender, KeyEventArgs e)
        {
            _viewModel.TextBoxKeyDown();
        }

        private void Create_OnClick(object sender, RoutedEventArgs e)
        {
            _viewModel.WriteInit();
            Hide();
            // Only pick mode asks for rooms. The window stays hidden when the pick returns no
            // rooms or is cancelled.
            if (_viewModel.RadioButtonPick)
            {
                _viewModel.OkBt_Click();

                if (_viewModel.AllRoomsToPick.Count == 0)
                {
                    return;
                }
            }
            // The progress window shares this view model and runs modally.
            new ProgressCreateWallFinishesWindow(_viewModel).ShowDialog();
        }
    }
}
