/*
 * Builds a bindable WPF list entry for a Revit material, or a placeholder entry when no material
 * is given. Every setter raises OnPropertyChanged. Setting Color, Transparency or IsSelected also
 * rewrites the display properties derived from it, so the view refreshes both. The material
 * constructor copies the material's values, resolves the shared-materials folders into static
 * fields, then calls GetPreviewMaterial. That method reads the appearance asset through
 * GetThumbnailPath and maps the path it finds to an image file, falling back to GenericImage and
 * showing Warning. The folder and image fields are static, so each constructor call overwrites
 * them for every instance.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Visual;
using Color = Autodesk.Revit.DB.Color;
using Visibility = System.Windows.Visibility;

namespace Ads;

public class MaterialExtension : ViewModelBase
{
    /// <summary>
    /// The common program files folders resolved once per process; they are the bases for
    /// FolderMtX86 and FolderMt.
    /// </summary>
    public static string FolderPd = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
    public static string FolderPdX86 = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86);
    /// <summary>
    /// Assigned only by the material constructor, so they are null until the first such entry is
    /// built.
    /// </summary>
    public static string FolderMt;
    public static string FolderMtX86;
    /// <summary>
    /// Joined by plain string concatenation rather than Path.Combine, so the decoded suffix must
    /// supply its own separator.
    /// </summary>
    public static string FolderTemp = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                                      + Encoding.UTF8.GetString(Convert.FromBase64String("L0FpTWF0LzIwMTgvQURlZmF1bHREYXJrLnBuZw=="));

    private string _name;

    /// <summary>
    /// Static and reassigned by every constructor; GetPreviewMaterial uses it as both the starting
    /// path and the fallback path.
    /// </summary>
    public static string GenericImage;

    public string Name
    {
        get => _name;
        set
        {
            _name = value;
            // The notification name is a Base64 string decoded at runtime on every set.
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TmFtZQ==")));
        }
    }

    private bool _isSelected;

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            _isSelected = value;
            // ColorSelected is assigned before this property's own notification, so listeners see
            // the colour change first.
            if (IsSelected)
                ColorSelected = Encoding.UTF8.GetString(Convert.FromBase64String("RDNENUVGQ0M="));
            else
                ColorSelected = Encoding.UTF8.GetString(Convert.FromBase64String("VHJhbnNwYXJlbnQ="));

            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("SXNTZWxlY3RlZA==")));
        }
    }

    private string _colorSelected;

    public string ColorSelected
    {
        get => _colorSelected;
        set
        {
            _colorSelected = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Q29sb3JTZWxlY3RlZA==")));
        }
    }

    private BitmapImage _image;

    public BitmapImage Image
    {
        get => _image;
        set
        {
            _image = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("SW1hZ2U=")));
        }
    }

    /// <summary>
    /// Uses the 0.299, 0.587 and 0.114 luma weights and inverts the result into a 0 to 1 darkness.
    /// Pure red (255,0,0) gives 1 − 76.2/255 = 0.701, which counts as dark. Grey (128,128,128)
    /// gives 1 − 128/255 ≈ 0.498, which does not. Black gives 1 and white gives 0.
    /// </summary>
    public static bool IsColorDark(Color color)
    {
        var d = 1 - (0.299 * color.Red + 0.587 * color.Green + 0.114 * color.Blue) / 255;
        return d > 0.5;
    }

    private Color _color;

    /// <summary>
    /// A null or invalid colour is still stored and notified, but ColorName, ColorBiding and
    /// ForegroundContent keep their previous values because the pattern check fails.
    /// </summary>
    public Color Color
    {
        get => _color;
        set
        {
            _color = value;
            if (Color is { IsValid: true })
            {
                ColorName = Encoding.UTF8.GetString(Convert.FromBase64String("UjogIA==")) + Color.Red + Encoding.UTF8.GetString(Convert.FromBase64String("LA==")) + Color.Green
                                                   + Encoding.UTF8.GetString(Convert.FromBase64String("LA==")) +
                                                   Color.Blue + Encoding.UTF8.GetString(Convert.FromBase64String("KQ=="));
                // FromRgb creates a fully opaque colour, so the material's transparency never
                // affects this brush.
                ColorBiding = new SolidColorBrush(System.Windows.Media.Color.FromRgb(Color.Red, Color.Green, Color.Blue));
                // Picks the foreground text from the darkness test, so labels drawn on the brush
                // stay readable.
                if (IsColorDark(Color))
                    ForegroundContent = Encoding.UTF8.GetString(Convert.FromBase64String("V2hpdGU="));
                else
                    ForegroundContent = Encoding.UTF8.GetString(Convert.FromBase64String("QnJhY2tncm91bmQ="));
            }

            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Q29sb3I=")));
        }
    }

    /// <summary>
    /// Backing field for Transparency, declared here beside the other colour-related fields.
    /// </summary>
    private int _transparency;
    private string _colorName;

    public string ColorName
    {
        get => _colorName;
        set
        {
            _colorName = value;
            OnPropertyChanged("ColorName");
        }
    }

    private string _foregroundContent;

    public string ForegroundContent
    {
        get => _foregroundContent;
        set
        {
            _foregroundContent = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Rm9yZWdyb3VuZENvbnRlbnQ=")));
        }
    }

    private SolidColorBrush _colorBiding;

    public SolidColorBrush ColorBiding
    {
        get => _colorBiding;
        set
        {
            _colorBiding = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Q29sb3JCaWRpbmc=")));
        }
    }

    /// <summary>
    /// The value is not range-checked; TransparencyText is rebuilt and notified before
    /// Transparency's own notification.
    /// </summary>
    public int Transparency
    {
        get => _transparency;
        set
        {
            _transparency = value;
            TransparencyText = Encoding.UTF8.GetString(Convert.FromBase64String("VHJhbnNwYXJlbmN5OiA=")) + Transparency + Encoding.UTF8.GetString(Convert.FromBase64String("JQ=="));
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("VHJhbnNwYXJlbmN5")));
        }
    }

    private string _transparencyText;

    public string TransparencyText
    {
        get => _transparencyText;
        set
        {
            _transparencyText = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("VHJhbnNwYXJlbmN5VGV4dA==")));
        }
    }

    /// <summary>
    /// The placeholder constructors set this to Visible. The material constructor sets it to
    /// Hidden, and GetPreviewMaterial turns it back to Visible whenever it falls back to the
    /// generic image.
    /// </summary>
    private Visibility _warning;

    public Visibility Warning
    {
        get => _warning;
        set
        {
            _warning = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("V2FybmluZw==")));
        }
    }

    /// <summary>
    /// Id and Material are set only by the material constructor and stay null on placeholder
    /// entries.
    /// </summary>
    public ElementId Id { get; set; }

    public Material Material { get; set; }

    private string _class;

    public string Class
    {
        get => _class;
        set
        {
            _class = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Q2xhc3M=")));
        }
    }

    private bool _isUsed;

    public bool IsUsed
    {
        get => _isUsed;
        set
        {
            _isUsed = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("SXNVc2Vk")));
        }
    }

    private bool _isEnable;

    public bool IsEnable
    {
        get => _isEnable;
        set
        {
            _isEnable = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("SXNFbmFibGU=")));
        }
    }

    /// <summary>
    /// Placeholder entry. Transparency is never assigned here, so it stays 0 and TransparencyText
    /// stays null. Setting Color to black still fills ColorName, ColorBiding and ForegroundContent.
    /// </summary>
    public MaterialExtension()
    {
        Name = Encoding.UTF8.GetString(Convert.FromBase64String("R2VuZXJpYyBPdGhlcnM="));
        Color = new Color(0, 0, 0);
        Warning = Visibility.Visible;
        IsEnable = false;
        // A throwaway AConstraint is created only to read its ImageFolder.
        GenericImage = Path.Combine(new AConstraint(null).ImageFolder, Encoding.UTF8.GetString(Convert.FromBase64String("RGVmYXVsdE1hdC5wbmc=")));
        Image = new BitmapImage(new Uri(GenericImage, UriKind.RelativeOrAbsolute));
    }

    /// <summary>
    /// Differs from the parameterless constructor by its decoded name and by assigning
    /// Transparency, which also fills TransparencyText.
    /// </summary>
    public MaterialExtension(bool newMaterial)
    {
        Name = Encoding.UTF8.GetString(Convert.FromBase64String("Tm9uZQ=="));
        Color = new Color(0, 0, 0);
        Transparency = 0;
        Warning = Visibility.Visible;
        IsEnable = false;
        GenericImage = Path.Combine(new AConstraint(null).ImageFolder, Encoding.UTF8.GetString(Convert.FromBase64String("RGVmYXVsdE1hdC5wbmc=")));
        Image = new BitmapImage(new Uri(GenericImage, UriKind.RelativeOrAbsolute));
    }

    /// <summary>
    /// dictionary maps a thumbnail file name to a local image path. allMaterialIdsUsed is searched
    /// linearly to set IsUsed.
    /// </summary>
    public MaterialExtension(Material material, Dictionary<string, string> dictionary, List<ElementId> allMaterialIdsUsed)
    {
        IsEnable = true;
        IsSelected = false;
        Material = material;
        IsUsed = false;

        if (allMaterialIdsUsed.Contains(Material.Id))
        {
            IsUsed = true;
        }

        Class = Material.MaterialClass;
        Id = Material.Id;
        Name = Material.Name;
        Color = Material.Color;
        Transparency = Material.Transparency;
        // Hidden must be set before GetPreviewMaterial runs, because that call may switch Warning
        // back to Visible.
        Warning = Visibility.Hidden;

        // Tự tìm đường dẫn do hiện tại trên win 10 bị lỗi đường dẫn
        var version = Material.Document.Application.VersionNumber;
        // Built from the decoded prefix, the running Revit version number and a decoded suffix
        // under the x86 common files folder.
        FolderMtX86 = Path.Combine(FolderPdX86, Encoding.UTF8.GetString(Convert.FromBase64String("QXV0b2Rlc2sgU2hhcmVkIE1hdGVyaWFscyBcQXNwZWN0cyAyMDE=")) + version + Encoding.UTF8.GetString(Convert.FromBase64String("XA==")));
        // Prefers the non-x86 folder and falls back to FolderMtX86 when that directory is missing
        // or the lookup throws.
        try
        {
            FolderMt = Path.Combine(FolderPd, Encoding.UTF8.GetString(Convert.FromBase64String("QXV0b2Rlc2sgU2hhcmVkIE1hdGVyaWFsc1xBc3BlY3Rz")));
            if (!Directory.Exists(FolderMt)) FolderMt = FolderMtX86;
        }
        catch
        {
            FolderMt = FolderMtX86;
        }

        // Must be assigned before GetPreviewMaterial, which reads GenericImage as its default and
        // fallback.
        GenericImage = Path.Combine(new AConstraint(null).ImageFolder, Encoding.UTF8.GetString(Convert.FromBase64String("RGVmYXVsdE1hdC5wbmc=")));
        Image = GetPreviewMaterial(Material, dictionary);
    }

    /// <summary>
    /// Looks up one asset property by its decoded name, then reads a public, non-indexed property
    /// of it by reflection, so it works for whichever AssetProperty subtype comes back. It returns
    /// an empty string when that property is absent. A null lookup or null value throws here, and
    /// GetPreviewMaterial's catch then shows the generic image with the warning.
    /// </summary>
    public string GetThumbnailPath(Asset asset)
    {
        var imagePath = string.Empty;
        var assetProperty = asset.FindByName(Encoding.UTF8.GetString(Convert.FromBase64String("VW5pZm9ybWF0QnVtcE1hcA==")));
        var type = assetProperty.GetType();
        var property = type.GetProperty(Encoding.UTF8.GetString(Convert.FromBase64String("VmFsdWU=")));
        if (property != null && property.GetIndexParameters().Length == 0)
            imagePath = property.GetValue(assetProperty).ToString();
        return imagePath;
    }

    /// <summary>
    /// Sets Warning as a side effect as well as returning the image. A material with no appearance
    /// asset keeps GenericImage without turning Warning on.
    /// </summary>
    public BitmapImage GetPreviewMaterial(Material material, Dictionary<string, string> dictionary)
    {
        BitmapImage bitmapImage = null;
        try
        {
            var document = material.Document;
            var id = material.AppearanceAssetId;
            var appearanceAssetElement = document.GetElement(id) as AppearanceAssetElement;
            var asset = appearanceAssetElement?.GetRenderingAsset();
            var imagePath = GenericImage;
            if (asset != null)
            {
                var thumbnailPath = GetThumbnailPath(asset);
                // Only paths that pass the decoded pattern are mapped; anything else, including an
                // empty path, falls to the generic image with the warning.
                if (!string.IsNullOrEmpty(thumbnailPath) &&
                    Regex.IsMatch(thumbnailPath, Encoding.UTF8.GetString(Convert.FromBase64String("XC53cyQ="))))
                {
                    // Separators are normalised before the prefix tests below, so both slash
                    // styles match the same branches.
                    if (thumbnailPath.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("Lw=="))))
                        thumbnailPath = thumbnailPath.Replace(Encoding.UTF8.GetString(Convert.FromBase64String("Lw==")), Encoding.UTF8.GetString(Convert.FromBase64String("XA==")));
                    var fileNameMaterial = Path.GetFileName(thumbnailPath);
                    if (thumbnailPath.StartsWith(Encoding.UTF8.GetString(Convert.FromBase64String("Li5cUmVhbGlzbVxDb3JlXFJlbmRlcmluZ3M="))) ||
                        thumbnailPath.StartsWith(Encoding.UTF8.GetString(Convert.FromBase64String("XFJlYWxpc21cQ29yZVxSZW5kZXJpbmdz"))) ||
                        thumbnailPath.StartsWith(Encoding.UTF8.GetString(Convert.FromBase64String("QzpcUHJvZ3JhbSBGaWxlc1xDb21tb24gRmlsZXNcQXV0b2Rlc2sgU2hhcmVkIE1hdGVyaWFscw==")))
                       )
                    {
                        // This branch looks up the bare file name in the caller's dictionary
                        // instead of the file system.
                        if (dictionary.ContainsKey(fileNameMaterial))
                        {
                            imagePath = dictionary[fileNameMaterial];
                        }
                        else
                        {
                            imagePath = GenericImage;
                            Warning = Visibility.Visible;
                        }
                    }
                    else if (thumbnailPath.StartsWith(Encoding.UTF8.GetString(Convert.FromBase64String("IkFzcGVjdHM="))) ||
                             thumbnailPath.StartsWith(Encoding.UTF8.GetString(Convert.FromBase64String("IkFzcGVjdH0=")))
                            )
                    {
                        // This branch resolves the path under the x86 materials folder and checks
                        // that the file exists.
                        imagePath = Path.Combine(FolderMtX86, thumbnailPath);
                        if (!File.Exists(imagePath))
                        {
                            imagePath = GenericImage;
                            Warning = Visibility.Visible;
                        }
                    }
                    else if (thumbnailPath.StartsWith(Encoding.UTF8.GetString(Convert.FromBase64String("Q1xQcm9ncmFtIEZpbGVzKFg4Nil8Wg==")))
                            )
                    {
                        // This branch swaps a decoded prefix for another one, then resolves the
                        // result under FolderMt.
                        imagePath = Path.Combine(FolderMt, thumbnailPath.Replace(Encoding.UTF8.GetString(Convert.FromBase64String("Q1xQcm9ncmFtIEZpbGVzKFg4Nil8Wg==")), Encoding.UTF8.GetString(Convert.FromBase64String("QzpcUHJvZ3JhbSBGaWxlcw=="))));
                        if (!File.Exists(imagePath))
                        {
                            imagePath = GenericImage;
                            Warning = Visibility.Visible;
                        }
                    }
                    else
                    {
                        // Any path with an unrecognised prefix ends with the generic image.
                        imagePath = GenericImage;
                        Warning = Visibility.Visible;
                    }
                }
                else
                {
                    imagePath = GenericImage;
                    Warning = Visibility.Visible;
                }
            }

            // The UriKind.RelativeOrAbsolute option accepts both the dictionary's values and the
            // combined file paths.
            bitmapImage = new BitmapImage(new Uri(imagePath, UriKind.RelativeOrAbsolute));
            bitmapImage.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            return bitmapImage;
        }
        catch
        {
            // Any exception during lookup or image creation ends here. If building the generic
            // image also throws, the exception leaves the constructor.
            bitmapImage = new BitmapImage(new Uri(GenericImage, UriKind.RelativeOrAbsolute));
            Warning = Visibility.Visible;
        }

        return bitmapImage;
    }
}
