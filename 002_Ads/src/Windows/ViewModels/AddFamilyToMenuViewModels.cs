/*
 * Backs a dialog where the user ticks the menus a family should belong to, and saves the result to
 * the menus table. The constructor takes the supplied menus, leaves out the all, favorite and
 * admin menus, and pre-ticks each remaining menu whose IdFamilies already holds the family Id.
 * AddFamilyToMenu adds or removes that Id according to each tick and rebuilds one concatenated
 * string per menu. It updates the IP column by menu ID over a single connection, then copies the
 * new lists onto the parent view model's matching menus before queuing a snackbar message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using MySql.Data.MySqlClient;
using static System.Collections.Specialized.BitVector32;

namespace Ads
{
    public class AddFamilyToMenuViewModel : ViewModelBase
    {
        #region Properties
        public OnlineFamilyHubViewModel ViewModel { get; set; }
        public FamilyExtension Family;
        public ObservableCollection<FamilyMenuExtension> AllMenues { get; set; } = new ObservableCollection<FamilyMenuExtension>();
        public ObservableCollection<FamilyMenuExtension> AllMenuesShow { get; set; } = new ObservableCollection<FamilyMenuExtension>();
        public Snackbar Message01 { get; set; }
        #endregion

        #region Constructors
        public AddFamilyToMenuViewModel(FamilyExtension family, ObservableCollection<FamilyMenuExtension> allMenus, OnlineFamilyHubViewModel viewModel, Snackbar message01)
        {
            Family = family;
            ViewModel = viewModel;
            Message01 = message01;
            AllMenues = allMenus;
            // ToList keeps references to the same menu objects as allMenus, so IsChecked and
            // IdFamilies changes made here are visible through allMenus as well.
            AllMenuesShow = new ObservableCollection<FamilyMenuExtension>(AllMenues.Where(m => (!m.Id.Equals(OnlineFamilyLib.MenuAll) && !m.Id.Equals(OnlineFamilyLib.MenuFavorite) && !m.Id.Equals(OnlineFamilyLib.MenuAdmin))).ToList());
            foreach (FamilyMenuExtension menu in AllMenuesShow)
            {
                // The empty catch skips any menu whose check throws, for example one with a null
                // IdFamilies, and leaves its IsChecked as it was.
                try
                {
                    if (menu.IdFamilies.Any(f => Family.Id.Equals(f)))
                    {
                        menu.IsChecked = true;
                    }
                    else
                    {
                        menu.IsChecked = false;
                    }
                }
                catch { }
            }
        }
        #endregion
        internal void AddFamilyToMenu()
        {
            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySqlAccLib.conncecting))
                {
                    conn.Open();
                    foreach (FamilyMenuExtension menu in AllMenuesShow)
                    {
                        try
                        {
                            if (menu.IsChecked)
                            {
                                // The Contains guard stops the family Id from being added twice
                                // when the menu was already ticked.
                                if (!menu.IdFamilies.Contains(Family.Id))
                                {
                                    menu.IdFamilies.Add(Family.Id);
                                }
                            }
                            else
                            {
                                if (menu.IdFamilies.Any(i => i.Equals(Family.Id)))
                                {
                                    menu.IdFamilies.Remove(Family.Id);
                                }
                            }
                            // The stored value starts from a decoded literal, and a second decoded
                            // literal is placed before every Id; for Ids a and b this gives start,
                            // literal, a, literal, b.
                            string idFamilies = Encoding.UTF8.GetString(Convert.FromBase64String(""));
                            foreach (var id in menu.IdFamilies)
                            {
                                idFamilies += Encoding.UTF8.GetString(Convert.FromBase64String("fA==")) + id;
                            }
                            // Each menu gets its own parameterized UPDATE, and the affected-row
                            // count in result is not checked.
                            string query = "UPDATE menus SET IP = @ip WHERE ID = @id";
                            using (MySqlCommand cmd = new MySqlCommand(query, conn))
                            {
                                cmd.Parameters.AddWithValue("@ip", idFamilies);
                                cmd.Parameters.AddWithValue("@id", menu.Id);
                                int result = cmd.ExecuteNonQuery();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Rethrowing ends the loop at the first failing menu. Updates already
                            // executed stay applied because no database transaction wraps them,
                            // and the outer catch shows the error instead of the snackbar.
                            throw;
                        }
                    }
                    conn.Close();
                }
                // Matching is by Id, and the parent menu receives the same list reference, so
                // afterwards both objects share one IdFamilies instance.
                foreach (FamilyMenuExtension menu2 in AllMenuesShow)
                {
                    foreach(FamilyMenuExtension menu  in ViewModel.AllMenus)
                    {
                        if(menu.Id.Equals(menu2.Id))
                        {
                            menu.IdFamilies = menu2.IdFamilies;
                        }
                    }
                }
                Message01.MessageQueue.Enqueue(Encoding.UTF8.GetString(Convert.FromBase64String("")) + Family.Name + Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString(), AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String(""))), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
    }
}
