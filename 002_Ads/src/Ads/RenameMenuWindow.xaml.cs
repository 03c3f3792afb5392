/*
 * Dialog for renaming a folder entry: the constructor themes the window, sets its icon and
 * localized title, and pre-fills the text box with the menu's current name. The button and the
 * Enter key both run RenameFolder, which checks the name, writes it to the database and, only when
 * that write reports success, copies it into the passed-in menu object and closes the window.
 */
using System.Windows;
using System.Windows.Input;

namespace Ads
{
    public partial class RenameMenuWindow : Window
    {
        private FamilyMenuExtension _menu;
        public RenameMenuWindow(FamilyMenuExtension menu)
        {
            InitializeComponent();
            // Gán màu theme
            ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
            // Load image for window
            AConstraint aconstant = new AConstraint();
            this.Icon = aconstant.IconWindow;
            this.Title = AToolLanguage.GetString("2179");
            _menu = menu;
            // The box starts with the current name, so pressing Enter without editing submits that
            // same name again.
            TextBoxName.Text = _menu.Name;
        }

        private void RenameFolder()
        {
            var name = TextBoxName.Text;
            if (string.IsNullOrEmpty(name))
            {
                MessageBox.Show("Please enter name of folder", AToolLanguage.GetString("people_000091"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                // Length is counted in UTF-16 characters: a 16-character name stops here, before
                // any database call, and leaves the window open.
                if (name.Length > 15)
                {
                    MessageBox.Show("Nhập tên không dài hơn 15 ký tự", AToolLanguage.GetString("people_000091"), MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                var edited = MySqlConnectionLib.EditFolderName(MySqlAccLib.conncecting, "ID", _menu.Id, "Name", TextBoxName.Text);
                if (edited == true)
                {
                    // The caller's menu object changes only after the database write succeeds, so
                    // the shown name and the stored name match.
                    _menu.Name = TextBoxName.Text;
                    this.Close();
                }
                else
                {
                    // Any false result from EditFolderName leads here and keeps the window open so
                    // another name can be tried.
                    MessageBox.Show("Tên bị trùng với 1 folder đã tồn tại", AToolLanguage.GetString("people_000091"), MessageBoxButton.OK, MessageBoxImage.Error);
                }

            }
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            RenameFolder();
        }

        private void TextBoxName_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                RenameFolder();
            }
        }
    }
}
