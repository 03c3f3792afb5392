/*
 * Backs the member editor of a shared menu. AllEmails starts with a new entry built from
 * menu.Owner, followed by the menu's existing entries, all unticked. AddEmail appends a blank
 * entry while the count stays under Menu.MaxUser, and DeleteEmail removes ticked entries except
 * those whose Permission equals one decoded value. SaveUser validates the list, joins every entry
 * whose email is not Menu.Owner into one string, writes it through MySqlConnectionLib.UpdateAdmin
 * and reloads the menu's emails from that string. Validation fully completes before the write is
 * attempted.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;

namespace Ads
{
    public class EditUserMenuViewModels : ViewModelBase
    {
        #region Properties
        public FamilyMenuExtension Menu { get; set; }
        public ObservableCollection<UserPermissionExtension> AllEmails { get; set; } = new ObservableCollection<UserPermissionExtension>();
        #endregion

        #region Constructors
        public EditUserMenuViewModels(FamilyMenuExtension menu)
        {
            Menu = menu;
            // The collection copies menu.AllEmail into a new list, so additions and removals here
            // leave the menu's own list alone; the item objects are shared, so clearing IsChecked
            // below affects them.
            AllEmails = new ObservableCollection<UserPermissionExtension>(menu.AllEmail);
            // The owner entry at index 0 counts toward MaxUser like any other entry.
            AllEmails.Insert(0, new UserPermissionExtension(menu.Owner));
            foreach (var item in AllEmails)
            {
                item.IsChecked = false;
            }
        }
        #endregion
        public void AddEmail()
        {
            try
            {
                int count = AllEmails.Count;
                int countMax = Menu.MaxUser;
                // Example: with MaxUser 3 and the owner plus two members, count 3 is not below 3,
                // so the warning is shown and nothing is added.
                if (count < countMax)
                {
                    AllEmails.Add(new UserPermissionExtension(Encoding.UTF8.GetString(Convert.FromBase64String("")), Encoding.UTF8.GetString(Convert.FromBase64String(""))));
                    OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
                }
                else
                {
                    MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("")) + Menu.Name + Encoding.UTF8.GetString(Convert.FromBase64String("")) + Menu.MaxUser.ToString() + Encoding.UTF8.GetString(Convert.FromBase64String("")), AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String(""))), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            catch { }
        }
        public void DeleteEmail()
        {
            try
            {
                if (AllEmails.Any(e => e.IsChecked))
                {
                    List<UserPermissionExtension> itemRemove = new List<UserPermissionExtension>();
                    foreach(var email in AllEmails)
                    {
                        if(email.IsChecked)
                        {
                            // A null Permission makes Equals throw, and the catch swallows it;
                            // because removal happens afterwards, nothing is removed in that case.
                            if(!email.Permission.Equals(Encoding.UTF8.GetString(Convert.FromBase64String(""))))
                            {
                                itemRemove.Add(email);
                            }
                        }
                    }
                    // Removal runs in a second loop because removing from AllEmails while
                    // enumerating it would throw.
                    foreach (var item in itemRemove)
                    {
                        AllEmails.Remove(item);
                    }
                }
                else
                {
                    MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("")), AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String(""))), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            catch (Exception ex)
            {

            }
        }
        public void SaveUser()
        {
            try
            {
                bool isCorrectInfo = true;
                string listEmailNotRegister = Encoding.UTF8.GetString(Convert.FromBase64String(""));
                // When the admin check fails, no email is validated and only the admin message is
                // shown.
                if (!OnlineFamilyLib.CheckExistedAdmin(AllEmails.ToList()))
                {
                    isCorrectInfo = false;
                    MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("")), AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String(""))), MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    foreach (var item in AllEmails)
                    {
                        // The first invalid address stops the loop with its own message.
                        // Unregistered addresses are not shown one by one; each is appended to
                        // listEmailNotRegister with a decoded prefix, and every entry is checked
                        // against the database, including the owner.
                        if (MailUtils.IsValidEmail(item.UserEmail) != true)
                        {
                            isCorrectInfo = false;
                            MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("")) + item.UserEmail + Encoding.UTF8.GetString(Convert.FromBase64String("")), AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String(""))), MessageBoxButton.OK, MessageBoxImage.Error);
                            break;
                        }
                        else
                        {
                            if (MySqlAccLib.CheckUserExist(item.UserEmail) == SignInEnum.AccNotExisted)
                            {
                                isCorrectInfo = false;
                                listEmailNotRegister += Encoding.UTF8.GetString(Convert.FromBase64String("Cg==")) + item.UserEmail;
                            }
                        }
                    }
                }
                if (isCorrectInfo)
                {
                    string users = Encoding.UTF8.GetString(Convert.FromBase64String(""));
                    foreach (var item in AllEmails)
                    {
                        // The owner is left out of the stored string; the comparison is ordinal
                        // and case-sensitive.
                        if (!item.UserEmail.Equals(Menu.Owner))
                        {
                            // Each kept entry is written as a prefix, the email, a decoded
                            // separator and the permission, in AllEmails order.
                            users += Encoding.UTF8.GetString(Convert.FromBase64String("fA==")) + item.UserEmail + Encoding.UTF8.GetString(Convert.FromBase64String("Ow==")) + item.Permission;
                        }
                    }
                    bool isUpdateAdmin = MySqlConnectionLib.UpdateAdmin("menus", Encoding.UTF8.GetString(Convert.FromBase64String("SUQ=")), Menu.Id, "Domain", users);
                    // Menu.ReloadEmails runs only when UpdateAdmin reports success; otherwise the
                    // menu keeps its old list while AllEmails still shows the edits.
                    if (isUpdateAdmin)
                    {
                        MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("")), AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String(""))), MessageBoxButton.OK, MessageBoxImage.Information);
                        Menu.ReloadEmails(users);
                    }
                    else
                    {
                        MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("")), AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String(""))), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    // Whatever made validation fail, any collected unregistered addresses are also
                    // reported together in one message.
                    if (!string.IsNullOrEmpty(listEmailNotRegister))
                    {
                        MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("")) + listEmailNotRegister, AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String(""))), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("")) + e.ToString(), AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String(""))), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
