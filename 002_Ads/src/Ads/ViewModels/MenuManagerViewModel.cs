/*
 * Backs a screen that lists records read from a MySQL table, adds new ones and deletes checked
 * ones. The constructor loads every row into AllMenuesShow, which the view binds to. Pasting text
 * into Info fills Id, Name, Owner, DateExpired and UserCount through ReadInfo, and AddNew writes
 * those values to the database and then to the list. Remove deletes checked rows from the database
 * and then from the list, while Filter narrows the collection's default view using SearchText.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Ads
{
    public class MenuManagerViewModel : ViewModelBase
    {
        public OnlineFamilyHubViewModel ViewModel { get; set; }
        private string _searchText;
        public string SearchText
        {
            get => _searchText;
            set { _searchText = value; OnPropertyChanged("SearchText"); }
        }
        private string _info;
        /// <summary>
        /// Setting this runs ReadInfo before the change notice, so the parsed fields are already
        /// updated when Info is announced.
        /// </summary>
        public string Info
        { 
            get => _info;
            set
            {
                _info = value;
                ReadInfo();
                OnPropertyChanged("Info");
            }
        }
        private string _id;
        public string Id
        { 
            get => _id; 
            set
            {
                _id = value; 
                OnPropertyChanged(nameof(Id));
            }
        }
        private string _name;
        public string Name
        { 
            get => _name; 
            set
            {
                _name = value; 
                OnPropertyChanged(nameof(Name));
            }
        }
        private string _owner;
        public string Owner
        {
            get => _owner;
            set
            {
                _owner = value;
                OnPropertyChanged(nameof(Owner));
            }
        }
        private int _userCount;
        public int UserCount
        {
            get => _userCount;
            set 
            { 
                _userCount = value;
                OnPropertyChanged(nameof(UserCount));
            }
        }
        private string _dateExpired;
        public string DateExpired
        {
            get => _dateExpired;
            set
            {
                _dateExpired = value;
                OnPropertyChanged(nameof(DateExpired));
            }
        }
        private DateTime _date;
        /// <summary>
        /// Has no notifying setter, so any code that swaps in a new collection must raise the
        /// property change itself, as GetAllMenues does.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<FamilyMenuExtension> AllMenuesShow { get; set; } = new System.Collections.ObjectModel.ObservableCollection<FamilyMenuExtension>();

        /// Constructor
        public MenuManagerViewModel(OnlineFamilyHubViewModel viewModel)
        {
            ViewModel = viewModel;
            // Starts at 1 because AddNew rejects a count of 0; AddNew also resets it to 1 after
            // each successful insert.
            UserCount = 1;
            GetAllMenues();
        }

        /// <summary>
        /// Get each info and show on the form
        /// </summary>
        internal void GetAllMenues()
        {
            try
            {
                using (var connection = new MySql.Data.MySqlClient.MySqlConnection(MySqlAccLib.conncecting))
                {
                    connection.Open();

                    // Menu
                    MySqlConnectionLib.CreateMenuTable(connection, AllMenuesShow);

                    // Lấy toàn bộ dữ liệu
                    AllMenuesShow = new System.Collections.ObjectModel.ObservableCollection<FamilyMenuExtension>();
                    using (var cmd = new MySql.Data.MySqlClient.MySqlCommand(MySqlConnectionLib.queryall, connection))
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader != null)
                                while (reader.Read())
                                {
                                    string id = reader["ID"].ToString();

                                    string name = reader["Name"].ToString();

                                    string owner = reader["Owner"].ToString();

                                    string domain = reader["Domain"].ToString();

                                    string ip = reader["IP"].ToString();

                                    string count = reader["CountUser"].ToString();

                                    string date = reader["Date"].ToString();

                                    // Each row becomes one item with all seven column values kept
                                    // as strings, including CountUser and Date.
                                    AllMenuesShow.Add(new FamilyMenuExtension(id, name, owner, domain, ip, count, date));
                                }
                        }
                    }
                    connection.Close();
                }
                // Raised after the connection block so the view rebinds to the new collection in a
                // single step.
                OnPropertyChanged(nameof(AllMenuesShow));
            }
            catch (Exception ex)
            {
                // Any connection or query failure shows the full exception text and leaves
                // AllMenuesShow as it was at the point of failure.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Read text and get info
        /// </summary>
        internal void ReadInfo()
        {
            try
            {
                if (!string.IsNullOrEmpty(Info))
                {
                    var splitInfos = Info.Split('\n').ToList();
                    // Only text that splits into exactly eight lines on '\n' is parsed; any other
                    // line count leaves every field unchanged.
                    if (splitInfos.Count == 8)
                    {
                        // Each field skips a fixed number of leading characters on its line and
                        // keeps the rest, including any trailing '\r' when the text used CRLF line
                        // endings.
                        Name = splitInfos[1].Substring(15, splitInfos[1].Length - 15);
                        Id = splitInfos[2].Substring(14, splitInfos[2].Length - 14);
                        Owner = splitInfos[3].Substring(12, splitInfos[3].Length - 12);
                        DateExpired = splitInfos[4].Substring(13, splitInfos[4].Length - 13);
                        int begin = splitInfos[6].IndexOf('(') - 1;
                        // The count starts at index 11 and stops just before the character that
                        // precedes '('. For example, with '(' at index 15, begin is 14 and the
                        // length is 3, so characters 11 to 13 are taken.
                        var count = splitInfos[6].Substring(13 - 2, begin - 11);
                        // UserCount changes only when that slice parses as an integer; otherwise
                        // it keeps its previous value.
                        bool ok = int.TryParse(count, out int number);
                        if (ok)
                            UserCount = number;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Check info
        /// </summary>
        internal void AddNew()
        {
            // Check if any nessessaries are lack
            if (string.IsNullOrEmpty(Id) || string.IsNullOrEmpty(Name) || string.IsNullOrEmpty(Owner) || UserCount == 0 || string.IsNullOrEmpty(DateExpired))
            {
                MessageBox.Show("1 trong các thông tin bạn cung cấp bị thiếu. Vui lòng nhập đầy đủ! Xin cám ơn!!!", AToolLanguage.GetString("Notificaton"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Add new info
            bool check = MySqlConnectionLib.AddMenu(Id, Name, Owner, "", "", UserCount, DateExpired);
            if (check)
            {
                // The row is added to the list only after the database reports success, so the
                // list stays in step with what was stored.
                FamilyMenuExtension userNew = new FamilyMenuExtension(Id, Name, Owner, "", "", UserCount.ToString(), DateExpired);
                AllMenuesShow.Add(userNew);
                Id = "";
                Name = "";
                Owner = "";
                UserCount = 1;
                DateExpired = "";
                // Clearing Info last triggers ReadInfo on an empty string, which returns at once
                // and leaves the reset fields alone.
                Info = "";
            }
            else
            {
                MessageBox.Show("Không thể thêm vào cơ sở dữ liệu bởi lỗi nào đó. Vui lòng kiểm tra lại thông tin và thử lại sau!", AToolLanguage.GetString("Notificaton"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Remove selected item(s)
        /// </summary>
        internal void Remove()
        {
            // Check item(s) you selected
            if (!AllMenuesShow.Any(m => m.IsChecked))
            {
                MessageBox.Show("Bạn chưa chọn id nào để xóa cả!", AToolLanguage.GetString("Notificaton"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }    

            // Confrim again
            var confirm = MessageBox.Show("Bạn có chắc muốn xóa các id đã chọn?", AToolLanguage.GetString("Notificaton"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (confirm == DialogResult.Yes)
            {
                // Delete from cloud
                bool check = MySqlConnectionLib.RemoveMenu(AllMenuesShow.Where(m => m.IsChecked));
                if (check)
                {
                    // Delete from screen
                    var removelist = AllMenuesShow.Where(m => m.IsChecked).ToList();
                    foreach (var item in removelist)
                    {
                        try
                        {
                            AllMenuesShow.Remove(item);
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filter data
        /// </summary>
        internal void Filter()
        {
            try
            {
                var view = System.Windows.Data.CollectionViewSource.GetDefaultView(AllMenuesShow);
                // The predicate reads SearchText each time it runs, so each Refresh applies the
                // current text. Both sides have accents removed and are lowercased, so matching
                // ignores case and diacritics.
                view.Filter = item =>
                {
                    if (item is FamilyMenuExtension c)
                        return OnlineFamilyLib.RemoveAccents(c.Name).ToLowerInvariant().StartsWith(OnlineFamilyLib.RemoveAccents(SearchText).ToLowerInvariant()) ||
                            OnlineFamilyLib.RemoveAccents(c.Id).ToLowerInvariant().Contains(OnlineFamilyLib.RemoveAccents(SearchText).ToLowerInvariant()) ||
                            OnlineFamilyLib.RemoveAccents(c.Owner).ToLowerInvariant().Contains(OnlineFamilyLib.RemoveAccents(SearchText).ToLowerInvariant()) ||
                            OnlineFamilyLib.RemoveAccents(c.CountUser).ToLowerInvariant().Contains(OnlineFamilyLib.RemoveAccents(SearchText).ToLowerInvariant()) ||
                            OnlineFamilyLib.RemoveAccents(c.Date).ToLowerInvariant().Contains(OnlineFamilyLib.RemoveAccents(SearchText).ToLowerInvariant());
                    // Any item that is not a FamilyMenuExtension is hidden.
                    return false;
                };

                // Forces the predicate to be evaluated again for every item. Any exception while
                // setting or running the filter is swallowed, and the view stays as it was.
                view.Refresh();
            }
            catch
            {

            }
        }

    }
}
