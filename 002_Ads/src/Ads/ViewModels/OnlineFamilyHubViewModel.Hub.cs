using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MaterialDesignThemes.Wpf;

namespace Ads
{
    /// <summary>
    /// The hub window's view model: menus, families of the selected menu filtered by version, tag and search,
    /// ordered and paged; download, favourite, share, load into the project. The data is MySQL's
    /// (MySqlConnectionLib), the rules OnlineFamilyLib's.
    /// </summary>
    public class OnlineFamilyHubViewModel : ViewModelBase
    {
        public Document Doc { get; }
        public UserInfoExtension UserInfo { get; } = new UserInfoExtension();
        public DateTime Today => DateTimeUtils.Today;
        public RaiseEnum EventRaise { get; set; }
        public ExternalEvent ExEvent { get; }
        public ExternalEvent ExEventService { get; }
        public ExternalEvent ExEventUpload { get; }
        internal UploadFamilyHubHandler UploadHandler { get; } = new UploadFamilyHubHandler();
        public List<string> AllAdminEmails => MySqlAccLib.AllAdminEmails;
        public List<string> AllTags => MySqlAccLib.AllTags;
        public List<string> CheckedTags { get; } = new List<string>();
        public string SearchText { get; set; } = "";
        public string OrderBy { get; set; } = "Name";
        public ObservableCollection<FamilyMenuExtension> AllMenus { get; } = new ObservableCollection<FamilyMenuExtension>();
        public ObservableCollection<RevitVersionExtension> AllRevitVersions { get; } = new ObservableCollection<RevitVersionExtension>();
        public ObservableCollection<PageExtension> AllPages { get; } = new ObservableCollection<PageExtension>();
        public FamilyExtension SelectedFamily { get; set; }

        private FamilyMenuExtension _selectedMenu;
        public FamilyMenuExtension SelectedMenu
        {
            get => _selectedMenu;
            set { _selectedMenu = value; OnPropertyChanged(nameof(SelectedMenu)); Search(); }
        }

        private DataTable _menus = new DataTable();
        private DataTable _families = new DataTable();
        private List<string> _favoriteIds = new List<string>();
        private List<DataRow> _shown = new List<DataRow>();
        private ListView _listView;
        private ProgressBar _progressBar;

        public OnlineFamilyHubViewModel(UIApplication uiapp)
        {
            Doc = uiapp.ActiveUIDocument.Document;
            ExEvent = ExternalEvent.Create(new LoadFamilyHandler { ViewModel = this });
            ExEventService = ExternalEvent.Create(new OnlineFamilyHubHandler { ViewModel = this });
            ExEventUpload = ExternalEvent.Create(UploadHandler);
        }

        private bool IsAdmin => OnlineFamilyLib.IsAdmin(UserInfo.Email, AllAdminEmails);

        /// <summary>Shows the families in the list given and refreshes them from the service.</summary>
        public void LoadFamilyBD(ListView listView, ProgressBar progressBar)
        {
            _listView = listView;
            _progressBar = progressBar;
            ShowLoading();
            ExEventService.Raise();
        }

        public void ShowLoading()
        {
            if (_progressBar != null) _progressBar.IsIndeterminate = true;
        }

        public void HideLoading()
        {
            if (_progressBar != null) _progressBar.IsIndeterminate = false;
        }

        /// <summary>Reads menus, families and the user's favourites, and lists the menus the user sees.</summary>
        public void LoadAToolService()
        {
            _menus = MySqlConnectionLib.GetTable("menus");
            _families = MySqlConnectionLib.GetTable("families");
            _favoriteIds = MySqlConnectionLib.GetFavoriteIds(UserInfo.Email);
            var selectedId = SelectedMenu?.Id ?? OnlineFamilyLib.MenuAll;
            AllMenus.Clear();
            AllMenus.Add(new FamilyMenuExtension(FamilyMenuIcon.AllFamily) { Id = OnlineFamilyLib.MenuAll });
            AllMenus.Add(new FamilyMenuExtension(FamilyMenuIcon.Favorite) { Id = OnlineFamilyLib.MenuFavorite });
            AllMenus.Add(new FamilyMenuExtension(FamilyMenuIcon.User) { Id = OnlineFamilyLib.MenuPersonal, Name = UserInfo.Name });
            if (IsAdmin) AllMenus.Add(new FamilyMenuExtension(FamilyMenuIcon.Admin) { Id = OnlineFamilyLib.MenuAdmin });
            foreach (var m in OnlineFamilyLib.MenusOfUser(_menus, UserInfo.Email))
            {
                AllMenus.Add(new FamilyMenuExtension(m["ID"].ToString(), m["Name"].ToString(), m["Owner"].ToString(),
                    m["Domain"].ToString(), m["IP"].ToString(), m["CountUser"].ToString(), m["Date"].ToString()));
            }
            AllRevitVersions.Clear();
            foreach (var version in _families.Rows.Cast<DataRow>().GroupBy(f => f["RevitVersion"].ToString()).OrderBy(g => g.Key))
            {
                AllRevitVersions.Add(new RevitVersionExtension(version.Key, version.Count()));
            }
            SelectedMenu = AllMenus.FirstOrDefault(m => m.Id == selectedId) ?? AllMenus[0];
            HideLoading();
        }

        /// <summary>Filters the selected menu's families and shows the first page.</summary>
        public void Search()
        {
            OrderByFamilies(false);
        }

        public void OrderByFamilies(bool order)
        {
            if (SelectedMenu == null) return;
            var rows = OnlineFamilyLib.FamiliesOfMenu(_families, SelectedMenu.Id, _menus, UserInfo.Email, UserInfo.Name, _favoriteIds, IsAdmin, Today);
            rows = OnlineFamilyLib.Filter(rows, AllRevitVersions.Where(v => v.IsChecked).Select(v => v.Revit).ToList(), CheckedTags, SearchText);
            _shown = OnlineFamilyLib.Order(rows, OrderBy);
            AllPages.Clear();
            for (int page = 1; page <= OnlineFamilyLib.PageCount(_shown.Count); page++)
            {
                AllPages.Add(new PageExtension(page));
            }
            CheckedPage();
        }

        public void CheckedPage()
        {
            var page = AllPages.FirstOrDefault(p => p.IsChecked) ?? AllPages.FirstOrDefault();
            if (_listView == null || page == null) return;
            _listView.ItemsSource = OnlineFamilyLib.Page(_shown, page).Select(f => new FamilyExtension(f["ID"].ToString(), f["Name"].ToString(),
                f["Owner"].ToString(), f["Size"].ToString(), f["Category"].ToString(), f["RevitVersion"].ToString(), f["Copyright"].ToString(),
                f["Tag"].ToString(), f["MenuIds"].ToString(), f["CountShare"].ToString(), f["CountDown"].ToString(), f["CountLike"].ToString(),
                f["IsApproved"].ToString())).Select(f => { f.SetFavourite(_favoriteIds.Contains(f.Id)); return f; }).ToList();
        }

        /// <summary>Loads the selected family into the project (LoadFamilyHandler, in Revit's context).</summary>
        public void LoadFamilySelected()
        {
            OnlineFamilyLib.LoadIntoProject(Doc, SelectedFamily.Id, SelectedFamily.Name);
            SelectedFamily.CountDown++;
            HideLoading();
        }

        /// <summary>The upload window's add button: shows the hub loading while the families are read.</summary>
        public void PrepareAddFamily()
        {
            ShowLoading();
        }

        /// <summary>Opens the selected family for editing (name, copyright, tags).</summary>
        public void UnLockFamily()
        {
            new EditFamilyWindow(new EditFamilyViewModel(this)).ShowDialog();
        }

        /// <summary>Chooses the user menus that hold the selected family.</summary>
        public void AddFamilyToMenu(Snackbar snackbar)
        {
            new AddFamilyToMenuWindow(new AddFamilyToMenuViewModel(SelectedFamily, AllMenus, this, snackbar)).ShowDialog();
            Search();
        }

        /// <summary>Deletes the selected family from the hub (its row, favourites and files).</summary>
        public void RemoveFamily(Snackbar snackbar)
        {
            if (!MySqlConnectionLib.RemoveFamily(SelectedFamily.Id)) return;
            DirUtils.DeleteDirectory(Path.Combine(OnlineFamilyLib.FamilyStore, SelectedFamily.Id));
            snackbar.MessageQueue?.Enqueue(SelectedFamily.Name);
            LoadAToolService();
        }

        public void ApprovedFamily(Snackbar snackbar)
        {
            if (!MySqlConnectionLib.ApproveFamily(SelectedFamily.Id)) return;
            snackbar.MessageQueue?.Enqueue(SelectedFamily.Name);
            LoadAToolService();
        }

        /// <summary>Takes the selected family out of the selected user menu.</summary>
        public void RemoveFamilyFromMenu(Snackbar snackbar)
        {
            SelectedMenu.IdFamilies.Remove(SelectedFamily.Id);
            MySqlConnectionLib.UpdateMenuFamilies(SelectedMenu.Id, SelectedMenu.IdFamilies);
            snackbar.MessageQueue?.Enqueue(SelectedFamily.Name);
            LoadAToolService();
        }

        /// <summary>Admins delete the families from the hub; other users take them out of the selected menu.</summary>
        public async Task RemoveAllFamilyAsync(Snackbar snackbar, List<FamilyExtension> families)
        {
            bool admin = IsAdmin;
            await Task.Run(() =>
            {
                foreach (var family in families)
                {
                    if (admin)
                    {
                        if (MySqlConnectionLib.RemoveFamily(family.Id))
                            DirUtils.DeleteDirectory(Path.Combine(OnlineFamilyLib.FamilyStore, family.Id));
                    }
                    else SelectedMenu.IdFamilies.Remove(family.Id);
                }
                if (!admin) MySqlConnectionLib.UpdateMenuFamilies(SelectedMenu.Id, SelectedMenu.IdFamilies);
            });
            snackbar.MessageQueue?.Enqueue(families.Count.ToString());
            LoadAToolService();
        }

        /// <summary>Admins approve the families; the others are left as they are.</summary>
        public async Task ApprovedAllFamilyAsync(Snackbar snackbar, List<FamilyExtension> families)
        {
            if (!IsAdmin) return;
            await Task.Run(() => families.ForEach(f => MySqlConnectionLib.ApproveFamily(f.Id)));
            snackbar.MessageQueue?.Enqueue(families.Count.ToString());
            LoadAToolService();
        }

        public void Download(Snackbar snackbar)
        {
            var dialog = new System.Windows.Forms.SaveFileDialog
            {
                Filter = "Revit Family Files (*.rfa)|*.rfa",
                FileName = SelectedFamily.Name + ".rfa"
            };
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            OnlineFamilyLib.SaveFamily(SelectedFamily.Id, dialog.FileName);
            SelectedFamily.CountDown++;
            snackbar.MessageQueue?.Enqueue(dialog.FileName);
        }

        public void Favorite(Snackbar snackbar)
        {
            bool favorite = MySqlConnectionLib.ToggleFavorite(UserInfo.Email, SelectedFamily.Id);
            SelectedFamily.SetFavourite(favorite);
            SelectedFamily.CountLike += favorite ? 1 : -1;
            _favoriteIds = MySqlConnectionLib.GetFavoriteIds(UserInfo.Email);
        }

        public void Share(Snackbar snackbar)
        {
            System.Windows.Clipboard.SetText(SelectedFamily.LinkDown);
            MySqlConnectionLib.AddCount(SelectedFamily.Id, "CountShare");
            SelectedFamily.CountShare++;
            snackbar.MessageQueue?.Enqueue(SelectedFamily.LinkDown);
        }
    }
}
