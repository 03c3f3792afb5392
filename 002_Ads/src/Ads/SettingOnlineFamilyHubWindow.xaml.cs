/*
 * Settings window for admin emails and tags, held in the view model's AllAdminEmail and AllTags
 * collections, which the window binds through its DataContext. The add handlers check text-box
 * input before appending, the remove handlers drop every checked item, and the toggle handlers set
 * all items at once or invert a multi-row selection. These edits stay in memory until Save joins
 * each collection into one string and sends both in a single database update. AddMenu_OnClick
 * leaves this window for a menu manager window built from the nested view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ads;

public partial class SettingOnlineFamilyHubWindow : Window
{
    /// <summary>
    /// Kept alongside DataContext so handlers can reach the collections without casting.
    /// </summary>
    public SettingOnlineFamilyHubViewModel ViewModel;

    public SettingOnlineFamilyHubWindow(SettingOnlineFamilyHubViewModel viewModel)
    {
        InitializeComponent();
        // Gán màu theme
        ChangeColorTheme.UpdateLocalThemeBrushes(this, SettingBusiness.Color);
        DataContext = viewModel;
        ViewModel = viewModel;
        this.Title = AToolLanguage.GetString("61311");
        // Load image for window
        AConstraint aconstant = new AConstraint();
        this.Icon = aconstant.IconWindow;
    }

    private void Save_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // Each value gets a leading pipe, so tags "red" and "blue" become "|red|blue"; an
            // empty collection gives an empty string.
            var emails = "";
            var tags = "";
            foreach (var email in ViewModel.AllAdminEmail)
            {
                emails += "|" + email.Email;
            }

            foreach (var tag in ViewModel.AllTags)
            {
                tags += "|" + tag.Tag;
            }

            // Emails are passed with the "ID" name and tags with the "Tag" name; how they are
            // stored is up to UpdateOnlineFamilyHubAdminTags.
            var result = MySqlConnectionLib.UpdateOnlineFamilyHubAdminTags(MySqlAccLib.conncecting, "ID", emails, "Tag", tags);
            if (result)
            {
                MessageBox.Show("Save settings successfully..!", AToolLanguage.GetString("people_000091"),
                    MessageBoxButton.OK, MessageBoxImage.Information);
                // A true DialogResult closes a modally shown window; a false result leaves the
                // window open with no message.
                DialogResult = true;
            }
        }
        catch (Exception exception)
        {
            MessageBox.Show(exception.Message, AToolLanguage.GetString("people_000091"),
                MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    /// <summary>
    /// Checking the header toggle marks every email row; unchecking it clears them all.
    /// </summary>
    private void ToggleButton_OnChecked(object sender, RoutedEventArgs e)
    {
        try
        {
            foreach (var item in ViewModel.AllAdminEmail)
            {
                item.IsChecked = true;
            }
        }
        catch
        {
        }
    }

    private void ToggleButton_OnUnchecked(object sender, RoutedEventArgs e)
    {
        try
        {
            foreach (var item in ViewModel.AllAdminEmail)
            {
                item.IsChecked = false;
            }
        }
        catch
        {
        }
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // Acts only with two or more rows selected: each selected row takes the inverse of the
            // first selected row's state, so if the first is checked, all become unchecked, even
            // rows that were already unchecked.
            if (DataGridEmails.SelectedItems.Count > 1)
            {
                var item0 = (EmailAdminExtension)DataGridEmails.SelectedItems[0];
                var state = item0.IsChecked;
                foreach (var item in DataGridEmails.SelectedItems)
                {
                    var itemEx = (EmailAdminExtension)item;
                    itemEx.IsChecked = !state;
                }
            }
        }
        catch
        {
        }
    }

    private void ToggleButtonTags_OnChecked(object sender, RoutedEventArgs e)
    {
        try
        {
            foreach (var item in ViewModel.AllTags)
            {
                item.IsChecked = true;
            }
        }
        catch
        {
        }
    }

    private void ToggleButtonTags_OnUnchecked(object sender, RoutedEventArgs e)
    {
        try
        {
            foreach (var item in ViewModel.AllTags)
            {
                item.IsChecked = false;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Same multi-row inversion as for emails, applied to the tag grid's selection.
    /// </summary>
    private void ButtonTags_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            if (DataGridTags.SelectedItems.Count > 1)
            {
                var item0 = (TagsSettingExtension)DataGridTags.SelectedItems[0];
                var state = item0.IsChecked;
                foreach (var item in DataGridTags.SelectedItems)
                {
                    var itemEx = (TagsSettingExtension)item;
                    itemEx.IsChecked = !state;
                }
            }
        }
        catch
        {
        }
    }

    private void ButtonDeleteTag_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            if (ViewModel.AllTags.Any(t => t.IsChecked))
            {
                // Checked tags are copied into a list before removal so the collection is not
                // changed while the query is still reading it.
                var tagsWantDelete = ViewModel.AllTags.Where(t => t.IsChecked).ToList();
                foreach (var tagWantDelete in tagsWantDelete)
                {
                    ViewModel.AllTags.Remove(tagWantDelete);
                }
            }
            else
            {
                // With no tag checked, a warning is shown and nothing is removed.
                MessageBox.Show("不正なメールアドレスを入力してください・Please enter a valid email address.", AToolLanguage.GetString("people_000091"),
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }
        catch (Exception)
        {
        }
    }

    private void AddTag()
    {
        try
        {
            // Checks run in order: empty text, then an exact case-sensitive match with an existing
            // tag; only new text is added, after which the box is cleared for the next entry.
            if (string.IsNullOrEmpty(tbTag.Text))
            {
                MessageBox.Show("Nhập tag trước khi lưu.", AToolLanguage.GetString("people_000091"), MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
            else 
            if (ViewModel.AllTags.Any(e => e.Tag.Equals(tbTag.Text)))
            {
                MessageBox.Show("Tag đã tồn tại.", AToolLanguage.GetString("people_000091"), MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
            else
            {
                ViewModel.AllTags.Add(new TagsSettingExtension(tbTag.Text));
                tbTag.Text = "";
            }
        }
        catch (Exception)
        {
        }
    }

    private void ButtonAddTag_OnClick(object sender, RoutedEventArgs e)
    {
        AddTag();
    }

    /// <summary>
    /// Enter in the tag box adds the tag just as the button does.
    /// </summary>
    private void TbTag_OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            AddTag();
        }
    }

    private void ButtonRemoveEmail_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // With no email checked, the warning below is shown and the list is left unchanged.
            if (ViewModel.AllAdminEmail.Any(email => email.IsChecked))
            {
                var emailsWantDelete = ViewModel.AllAdminEmail.Where(t => t.IsChecked).ToList();
                foreach (var emailWantDelete in emailsWantDelete)
                {
                    ViewModel.AllAdminEmail.Remove(emailWantDelete);
                }
            }
            else
            {
                MessageBox.Show("不正なメールアドレスを入力してください・Please enter a valid email address.", AToolLanguage.GetString("people_000091"),
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
        }
        catch (Exception)
        {
        }
    }

    private void AddEmail()
    {
        try
        {
            // Checks run in order: empty text, format through MailUtils.IsValidEmail, account
            // lookup, then an exact duplicate match. The lookup blocks only on AccNotExisted, so
            // any other result from CheckUserExist lets the email through.
            if (string.IsNullOrEmpty(tbEmail.Text))
            {
                MessageBox.Show("Nhập email trước khi lưu.", AToolLanguage.GetString("people_000091"), MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
            else if (!MailUtils.IsValidEmail(tbEmail.Text))
            {
                MessageBox.Show("Sai email : " + tbEmail.Text, AToolLanguage.GetString("people_000091"), MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            else if (MySqlAccLib.CheckUserExist(tbEmail.Text) == SignInEnum.AccNotExisted)
            {
                MessageBox.Show("アカウントがありません: " + tbEmail.Text, AToolLanguage.GetString("people_000091"),
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (ViewModel.AllAdminEmail.Any(e => e.Email.Equals(tbEmail.Text)))
            {
                MessageBox.Show("Email đã tồn tại.", AToolLanguage.GetString("people_000091"), MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
            else
            {
                ViewModel.AllAdminEmail.Add(new EmailAdminExtension(tbEmail.Text));
                tbEmail.Text = "";
            }
        }
        catch (Exception exception)
        {
            // Unlike the other handlers, this one shows the whole exception text rather than
            // ignoring it.
            MessageBox.Show(exception.ToString());
        }
    }

    private void ButtonAddEmail_OnClick(object sender, RoutedEventArgs e)
    {
        AddEmail();
    }

    private void TbEmail_OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            AddEmail();
        }
    }

    private void AddMenu_OnClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // The manager's view model is built from the ViewModel property of this window's view
            // model. This window closes right after the non-modal manager is shown, so list edits
            // made here are not sent to the database unless Save ran first.
            var viewModel = new MenuManagerViewModel(ViewModel.ViewModel);
            var window = new MenuManagerWindow(viewModel);
            window.Show();
            this.Close();
        }
        catch (Exception)
        {
        }
    }
}
