/*
 * Code-behind for a window that shows a searchable list of accounts and a tools list, with its
 * behaviour handled by the view model it receives. The constructor sets the view model as
 * DataContext and fills in the localized title, column headers and search hint. Typing in the
 * search box filters accounts in the view model. Selecting in the business grid starts loading
 * tool extensions for PersonalKeyUser, and selecting in the tool grid clears PersonalKeyUser's
 * selection.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;

namespace Ads
{
    public partial class ScheduleUserWindow : Window
    {
        private ScheduleUserViewModel _viewModel;
        private readonly AConstraint _aConstraint = new AConstraint(null);
        
        public ScheduleUserWindow(ScheduleUserViewModel viewModel)
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so that the window's elements exist when the theme
            // brushes are applied.
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            _viewModel = viewModel;
            DataContext = viewModel;
            Icon = _aConstraint.IconWindow;
            Title = AToolLanguage.GetString("7g+x5Y+z5YyR");
            BusinessColumn.Header = AToolLanguage.GetString("5YyR");
            ToolColumn.Header = AToolLanguage.GetString("7bqK");
            StatusColumn.Header = AToolLanguage.GetString("7bqK");
            HintAssist.SetHint(TextBoxSearch, AToolLanguage.GetString("47uG46Kf"));
        }
        
        private void TextBoxSearch_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // If the sender is not a TextBox, FilterAccounts receives null.
            _viewModel.FilterAccounts(textBox?.Text);
        }
        
        private void BusinessDataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The returned task is not awaited, so the catch only sees exceptions thrown
                // before the method's first await.
                Task task = _viewModel.LoadToolExtensionsAsync(PersonalKeyUser);
            }
            catch (Exception)
            {
            }
        }
        
        private void ToolDataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Any exception from clearing the selection is swallowed, and the user is not
                // told.
                PersonalKeyUser.SelectedItems.Clear();
            }
            catch (Exception)
            {
            }
        }
    }
}
