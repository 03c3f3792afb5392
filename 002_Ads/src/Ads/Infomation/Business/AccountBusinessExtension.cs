/*
 * Represents one account row for a data-bound view. Each property setter stores the value and then
 * raises a change notification through ViewModelBase, so bound controls refresh. The constructor
 * picks one of two fixed sets of Color and visibility strings, depending on whether the account is
 * an admin. Count and StringCount start at their defaults; ScheduleUserViewModel fills them in
 * later from a usage lookup.
 */
using System;
using System.Text;
using System.Windows;

namespace Ads;

public class AccountBusinessExtension : ViewModelBase
{
    private bool _isChecked;

    private string _email;

    private string _color;

    private string _isVisible;

    private string _isVisible2;

    private int _count;

    private string _stringcCount;

    public bool IsChecked
    {
        get => _isChecked;
        set
        {
            _isChecked = value;
            base.OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
    }

    public string Email
    {
        get => _email;
        set
        {
            _email = value;
            base.OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
    }

    public string Color
    {
        get => _color;
        set
        {
            _color = value;
            base.OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
    }

    public string IsVisible
    {
        get => _isVisible;
        set
        {
            _isVisible = value;
            base.OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
    }

    public string IsVisible2
    {
        get => _isVisible2;
        set
        {
            _isVisible2 = value;
            base.OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
    }

    /// <summary>
    /// Total usage, which ScheduleUserViewModel.SumUsageCount computes as the sum of the third
    /// fields in StringCount.
    /// </summary>
    public int Count
    {
        get => _count;
        set
        {
            _count = value;
            base.OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
    }

    /// <summary>
    /// Raw usage text as returned by the account lookup; ScheduleUserViewModel parses it again to
    /// build the per-tool rows.
    /// </summary>
    public string StringCount
    {
        get => _stringcCount;
        set
        {
            _stringcCount = value;
            base.OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
    }

    public AccountBusinessExtension(string email, bool isAdmin = false)
    {
        Email = email;
        // Assigned through the property so that the notification fires too, even though false is
        // already the default.
        IsChecked = false;
        // Admin and non-admin rows differ only in these three strings; both branches set the same
        // three properties.
        if (isAdmin)
        {
            Color = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            IsVisible = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            IsVisible2 = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
        else
        {
            Color = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            IsVisible = Encoding.UTF8.GetString(Convert.FromBase64String(""));
            IsVisible2 = Encoding.UTF8.GetString(Convert.FromBase64String(""));
        }
    }
}
