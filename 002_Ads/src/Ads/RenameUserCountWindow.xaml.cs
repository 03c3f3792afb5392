/*
 * Dialog that changes a menu's maximum user count; it keeps both the view model and the menu
 * passed in and shows the current MaxUser. On a button click or Enter, the text must parse as an
 * int above zero. The matching menu is then found by Id in the view model's AllMenuesShow list and
 * its database row is updated. Only when that update succeeds does the found object get the new
 * MaxUser and a call to UpdateCountUser.
 */
using System.Windows;
using System.Windows.Input;

namespace Ads
{
    public partial class RenameUserCountWindow : Window
    {
        private FamilyMenuExtension _menu;
        private MenuManagerViewModel _viewModel;
        public RenameUserCountWindow(MenuManagerViewModel menuManagerViewModel, FamilyMenuExtension menu)
        {
            InitializeComponent();
            // Gán màu theme
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            // Load image for window
            AConstraint aconstant = new AConstraint();
            this.Icon = aconstant.IconWindow;
            this.Title = AToolLanguage.GetString("1946");
            _menu = menu;
            _viewModel = menuManagerViewModel;
            TextBoxCount.Text = _menu.MaxUser.ToString();
        }

        private void ChangeUserCount()
        {
            var number = TextBoxCount.Text;
            var check = int.TryParse(number, out int value);
            // TryParse also fails on empty text; "0", "-3" and "abc" are rejected, while "12"
            // passes with value 12.
            if (string.IsNullOrEmpty(number) || check == false || value <= 0)
            {
                MessageBox.Show("Please enter count > 0", AToolLanguage.GetString("people_000091"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                // The object to change is the one held in AllMenuesShow with the same Id, so the
                // displayed list gets the new value.
                FamilyMenuExtension menuWantChange = null;
                foreach (var menu in _viewModel.AllMenuesShow)
                {
                    if (menu.Id.Equals(_menu.Id))
                    {
                        menuWantChange = menu;
                        break;
                    }
                }
                // If no menu with that Id is in the list, no database update is attempted.
                if (menuWantChange != null && MySqlConnectionLib.UpdateAdmin("menus", "ID", menuWantChange.Id, "CountUser", value.ToString()))
                {
                    menuWantChange.MaxUser = value;
                    menuWantChange.UpdateCountUser();
                }
                // The window closes after any valid number, whether or not the update succeeded.
                this.Close();
            }
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            ChangeUserCount();
        }

        private void TextBoxCount_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ChangeUserCount();
            }
        }
    }
}
