/*
 * A bindable row model for a tool palette list, where every property except IsPanel raises change
 * notification through ViewModelBase so a bound view refreshes when a value is replaced. The two
 * constructors build the two kinds of row. One makes a group header row with IsPanel true and an
 * opaque amber background. The other makes a tool row with IsPanel false, a transparent
 * background, an icon path under the constraint's image folder, and a guide label chosen by
 * whether a url was given.
 */
using System.IO;
using System.Windows.Media;

namespace Ads;

public class AllToolExtension : ViewModelBase
{
    private string _name;
    private string _iconPath;
    private string _id;
    private string _licenseType;
    private string _stt;
    private string _urlGuid;
    private string _color;
    private string _colorLicenseType;
    private string _description;
    private string _longDescription;
    private string _colorUrl;
    private string _textDecorations;

    private string _urlGuidName;
    private string _fontWeight;
    private string _btVisible;
    private SolidColorBrush _rowBackground;
    public string Name
    {
        get => _name;
        set
        {
            _name = value;
            OnPropertyChanged(nameof(Name));
        }
    }

    public string Description
    {
        get => _description;
        set
        {
            _description = value;
            OnPropertyChanged(nameof(Description));
        }

    }

    public string TextDecorations
    {
        get => _textDecorations;
        set
        {
            _textDecorations = value;
            OnPropertyChanged(nameof(TextDecorations));
        }
    }

    public string LongDescription
    {
        get => _longDescription;
        set
        {
            _longDescription = value;
            OnPropertyChanged(nameof(LongDescription));
        }

    }

    public string IconPath
    {
        get => _iconPath;
        set
        {
            _iconPath = value;
            OnPropertyChanged(nameof(IconPath));
        }
    }

    public string Id
    {
        get => _id;
        set
        {
            _id = value;
            // The name is a string literal rather than nameof, so renaming the property will not
            // update the notification and the bound view would stop refreshing Id.
            OnPropertyChanged("Id");
        }
    }

    public string Stt
    {
        get => _stt;
        set
        {
            _stt = value;
            OnPropertyChanged(nameof(Stt));
        }
    }

    /// <summary>
    /// Separates header rows from tool rows; it raises no change notification, so a value changed
    /// after binding will not reach the view, and here it is only set in the constructors.
    /// </summary>
    public bool IsPanel { get; set; }
    public string LicenseType
    {
        get => _licenseType;
        set
        {
            _licenseType = value;
            OnPropertyChanged(nameof(LicenseType));
        }
    }
    public string UrlGuid
    {
        get => _urlGuid;
        set
        {
            _urlGuid = value;
            OnPropertyChanged(nameof(UrlGuid));
        }
    }
    public string UrlGuidName
    {
        get => _urlGuidName;
        set
        {
            _urlGuidName = value;
            OnPropertyChanged(nameof(UrlGuidName));
        }
    }
    public string Color
    {
        get => _color;
        set
        {
            _color = value;
            OnPropertyChanged(nameof(Color));
        }
    }

    public string ColorLicenseType
    {
        get => _colorLicenseType;
        set
        {
            _colorLicenseType = value;
            OnPropertyChanged(nameof(ColorLicenseType));
        }
    }
    public string ColorUrl
    {
        get => _colorUrl;
        set
        {
            _colorUrl = value;
            OnPropertyChanged(nameof(ColorUrl));
        }
    }

    public string FontWeight
    {
        get => _fontWeight;
        set
        {
            _fontWeight = value;
            OnPropertyChanged(nameof(FontWeight));
        }
    }

    public string BtVisible
    {
        get => _btVisible;
        set
        {
            _btVisible = value;
            OnPropertyChanged(nameof(BtVisible));
        }

    }

    public SolidColorBrush RowBackground
    {
        get
        {
            return _rowBackground;
        }
        set
        {
            // This is a reference comparison, so a new SolidColorBrush with the same color still
            // counts as a change and raises the notification.
            if (_rowBackground == value)
                return;

            _rowBackground = value;
            OnPropertyChanged(nameof(RowBackground));
        }
    }

    /// <summary>
    /// Header-row constructor: Description, LongDescription, UrlGuidName, ColorLicenseType,
    /// ColorUrl and TextDecorations are never assigned here and stay null.
    /// </summary>
    public AllToolExtension(string stt, string name, AConstraint aConstraint)
    {
        Stt = stt;
        Name = name;
        IconPath = Path.Combine(aConstraint.ImageFolder, "");
        IsPanel = true;
        // FromRgb sets alpha to 255, so the header background is fully opaque with red 255, green
        // 201, blue 0.
        RowBackground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 201, 0));
        Id = "";
        UrlGuid = "";
        Color = "";
        LicenseType = "";
        FontWeight = "";
        BtVisible = "";
    }
    /// <summary>
    /// Tool-row constructor: iconName is joined to aConstraint.ImageFolder with Path.Combine, so a
    /// folder "C:\img" and icon "a.png" give "C:\img\a.png".
    /// </summary>
    public AllToolExtension(string stt, string id, string name, string description, string lonAdsescription, string iconName, AConstraint aConstraint, bool licenseType, string url)
    {
        Stt = stt;
        Id = id;
        Name = name;
        Description = description;
        LongDescription = lonAdsescription;
        IconPath = Path.Combine(aConstraint.ImageFolder, iconName);
        IsPanel = false;
        // Alpha 0 makes this brush fully transparent, so tool rows show whatever lies behind them
        // while header rows stand out.
        RowBackground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
        Color = "";
        FontWeight = "";
        if (licenseType)
        {
            LicenseType = "";
            ColorLicenseType = "";
        }
        else
        {
            LicenseType = "";
            ColorLicenseType = "";
        }
        UrlGuid = url;
        // A null or empty url picks the "not yet feature" text, and any other url picks the guide
        // text; both are looked up from AToolLanguage by key.
        if (string.IsNullOrEmpty(UrlGuid))
        {
            UrlGuidName = AToolLanguage.GetString(ALanguageKey.ToolPalette_Tab_AButton_NotYetFeature);
            ColorUrl = "";
            TextDecorations = "";
        }
        else
        {
            UrlGuidName = AToolLanguage.GetString(ALanguageKey.ToolPalette_Tab_AButton_Guide);
            ColorUrl = "";
            TextDecorations = "";
        }
        BtVisible = "";
    }
}
