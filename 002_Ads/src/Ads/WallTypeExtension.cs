/*
 * Wraps a Revit WallType for binding in a WPF list, in the same way FloorTypeExtension wraps floor
 * types. It exposes the name, family name, selection flag and preview image, and each setter
 * raises PropertyChanged through ViewModelBase. The constructor copies the names from the type,
 * clears the selection, and loads a preview from a folder under the settings folder, leaving
 * BitmapImage null if the loader returns nothing or throws.
 */
using System;
using System.IO;
using System.Text;
using Autodesk.Revit.DB;
using System.Windows.Media.Imaging;

namespace Ads;

public class WallTypeExtension : ViewModelBase
{
    private string _name;
    private bool _isSelected;
    private WallType _wallType;
    private BitmapFrame _bitmapImage;
    private string _familyName;

    public WallType WallType
    {
        get => _wallType;
        set
        {
            _wallType = value;
            // The decoded text is the PropertyChanged name; it must equal the bound property's
            // name for the binding to update.
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("V2FsbFR5cGU=")));
        }
    }

    public string Name
    {
        get => _name;
        set
        {
            _name = value; 
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("TmFtZQ==")));
        }
    }

    public string FamilyName
    {
        get => _familyName;
        set
        {
            _familyName = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("RmFtaWx5TmFtZQ==")));
        }
    }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            _isSelected = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("SXNTZWxlY3RlZA==")));
        }
    }

    public BitmapFrame BitmapImage
    {
        get => _bitmapImage;
        set
        {
            _bitmapImage = value;
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Qml0bWFwSW1hZ2U=")));
        }
    }

    public WallTypeExtension(Document doc, WallType wallType)
    {
        // WallType is assigned first because Name and FamilyName are read through it.
        WallType = wallType;
        Name = WallType.Name;
        FamilyName = WallType.FamilyName;
        IsSelected = false;
        try
        {
            var directoryPath = Path.Combine(new AConstraint(null).SettingFolder,Encoding.UTF8.GetString(Convert.FromBase64String("QXNzZXRz")) , Encoding.UTF8.GetString(Convert.FromBase64String("UGhvdG9z")));
            // The folder is created before loading; the value 60 is passed to the loader as given.
            DirUtils.Create(directoryPath);
            var bitImage = GetImageFamilyType.LoadImagePreviewBitmapFrame(doc, WallType, 60, directoryPath);
            if (bitImage is not null)
            {
                BitmapImage = bitImage;
                return;
            }
        }
        catch
        {
            BitmapImage = null;
        }
    }
}
