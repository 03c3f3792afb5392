/*
 * Backs a schedule view that lists accounts with their usage totals and, for the selected account,
 * its per-tool usage rows. The constructor starts LoadDataAsync without awaiting it, so accounts
 * appear one by one as each remote lookup completes, and the first one added becomes the
 * selection. LoadToolExtensionsAsync then parses the selected account's StringCount into
 * ToolExtension rows on the grid's dispatcher. FilterAccounts narrows the account list by email
 * prefix. The usage text is a set of semicolon-separated triples split on '|', with the count in
 * the third field.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms;

namespace Ads;

public class ScheduleUserViewModel : ViewModelBase
{
    private AccountBusinessExtension _selectedAccountBusinessExtensions;

    public System.Collections.ObjectModel.ObservableCollection<ToolExtension> AllToolExtensions
    {
        get;
        set;
    }

    public System.Collections.ObjectModel.ObservableCollection<AccountBusinessExtension> AllAccountBusinessExtensions
    {
        get;
        set;
    }

    public AccountBusinessExtension SelectedAccountBusinessExtensions
    {
        get => _selectedAccountBusinessExtensions;
        set
        {
            _selectedAccountBusinessExtensions = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
    }

    public ScheduleUserViewModel(System.Collections.ObjectModel.ObservableCollection<Ads.AccountBusinessExtension> allAccountBusinessExtensions)
    {
        // The task is kept in a local and not awaited, so the constructor returns at once. An
        // async method runs synchronously up to its first await, so AllAccountBusinessExtensions
        // already holds a new, empty collection by then.
        Task loadTask = LoadDataAsync(allAccountBusinessExtensions);
    }

    private async Task LoadDataAsync(System.Collections.ObjectModel.ObservableCollection<Ads.AccountBusinessExtension> allAccountBusinessExtensions)
    {
        AllAccountBusinessExtensions = new System.Collections.ObjectModel.ObservableCollection<AccountBusinessExtension>();
        foreach (AccountBusinessExtension account in allAccountBusinessExtensions)
        {
            try
            {
                // The lookup runs on the thread pool; the code after the await resumes in the
                // captured context, so the bound collection is changed there.
                string numberString = await Task.Run(() => HttpAccUtils.GetAccountInfo(account.Email, InfoEnum.NumberOfUsed));
                account.StringCount = numberString;
                // If the usage text has a non-numeric third field, int.Parse throws, the empty
                // catch below swallows it, and this account is left out of the list.
                account.Count = SumUsageCount(numberString);
                AllAccountBusinessExtensions.Add(account);
                // Selecting only when the count reaches one makes the first successfully loaded
                // account the default, without overriding a selection made later.
                if (AllAccountBusinessExtensions.Count == 1)
                {
                    SelectedAccountBusinessExtensions = AllAccountBusinessExtensions.FirstOrDefault();
                }
            }
            catch
            {
            }
        }
    }

    internal async Task LoadToolExtensionsAsync(System.Windows.Controls.DataGrid dataGrid)
    {
        // A fresh collection replaces the old one, so the grid only rebinds through the
        // AllToolExtensions notification raised below. If no row is added, that notification never
        // fires.
        AllToolExtensions = new System.Collections.ObjectModel.ObservableCollection<ToolExtension>();
        // This line is outside the try, so SelectedAccountBusinessExtensions must be set; a null
        // selection throws to the caller.
        string text = SelectedAccountBusinessExtensions.StringCount;
        if (!string.IsNullOrEmpty(text))
        {
            // Unlike SumUsageCount, this checks for a literal '|', so usage text without one adds
            // no rows.
            if (text.Contains("|"))
            {
                string[] array = text.Split('|');
                foreach (string text2 in array)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(text2))
                        {
                            string[] array2 = text2.Split(';');
                            if (array2.Length == 3)
                            {
                                // Example: the segment "ToolA;x;4" gives num 4 and looks up ToolA.
                                // A segment with two or four fields is skipped.
                                int num = int.Parse(array2[2]);
                                ItemRibbonExtension itemRibbonExtension = AToolAllItems.SelectTool(RibbonMethod.DllName, array2[0]);
                                // Tools that SelectTool does not find are skipped without notice.
                                if (itemRibbonExtension != null)
                                {
                                    ToolExtension toolExtension = new ToolExtension(itemRibbonExtension, num);
                                    // Adding through the grid's Dispatcher keeps collection
                                    // changes on the thread that owns the grid.
                                    await dataGrid.Dispatcher.InvokeAsync(delegate
                                    {
                                        AllToolExtensions.Add(toolExtension);
                                        OnPropertyChanged("AllToolExtensions");
                                    });
                                }
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        // A bad segment, such as one with a non-numeric count, shows the exception
                        // text, and the loop moves on to the next segment.
                        System.Windows.Forms.MessageBox.Show(ex2.ToString());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds up the third field of every three-field segment. Once the marker check passes,
    /// "A;x;2|B;y;5|" splits into "A;x;2", "B;y;5" and an empty tail, giving 2 + 5 = 7. Input
    /// without the encoded marker returns 0, and a non-numeric count throws to the caller.
    /// </summary>
    internal int SumUsageCount(string input)
    {
        int num = 0;
        if (string.IsNullOrEmpty(input))
        {
            return num;
        }
        if (input.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("fA=="))))
        {
            string[] array = input.Split('|');
            for (int i = 0; i < array.Length; i++)
            {
                string text = array[i];
                if (!string.IsNullOrEmpty(text))
                {
                    string[] array2 = text.Split(';');
                    if (array2.Length == 3)
                    {
                        int num2 = int.Parse(array2[2]);
                        num += num2;
                    }
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Applies a case-insensitive prefix match on Email to the default collection view, so every
    /// control bound to that view sees the same filter. An empty search shows every account, and
    /// any exception is swallowed.
    /// </summary>
    internal void FilterAccounts(string textBoxSearch)
    {
        try
        {
            ICollectionView defaultView = CollectionViewSource.GetDefaultView(AllAccountBusinessExtensions);
            defaultView.Filter = delegate (object item)
            {
                AccountBusinessExtension accountBusinessExtension = item as AccountBusinessExtension;
                
                // Items that are not AccountBusinessExtension are hidden whenever the search text
                // is non-empty.
                return string.IsNullOrEmpty(textBoxSearch) || (accountBusinessExtension != null && accountBusinessExtension.Email.ToLowerInvariant().StartsWith(textBoxSearch.ToLowerInvariant()));
            };
            defaultView.Refresh();
        }
        catch
        {
        }
    }
}
