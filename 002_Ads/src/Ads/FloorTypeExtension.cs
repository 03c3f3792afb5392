/*
 * Wraps a Revit FloorType for binding in a WPF list, exposing its name, family name, a selection
 * flag and a preview image. Every setter stores the value and raises PropertyChanged through
 * ViewModelBase. The constructor copies the names from the type and clears the selection. It then
 * tries to load a preview image through GetImageFamilyType, using a folder under the settings
 * folder. Any exception during that load leaves BitmapImage null.
 */
using System;
using System.IO;
using System.Text;
using Autodesk.Revit.DB;
using System.Windows.Media.Imaging;

namespace Ads;

public class FloorTypeExtension : ViewModelBase
{
    private string _name;
    private bool _isSelected;
    private FloorType _floorType;
    private BitmapFrame _bitmapImage;

    private string _familyName;

    public FloorType FloorType
    {
        get => _floorType;
        set
        {
            _floorType = value;
            // The decoded text is the name raised in PropertyChanged; bindings refresh only when
            // it matches the bound property's name.
            OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("Rmxvb3JUeXBl")));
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

    public FloorTypeExtension(Document doc, FloorType floorType)
    {
        // FloorType is assigned first because Name and FamilyName are read back through that
        // property.
        FloorType = floorType;
        Name = FloorType.Name;
        FamilyName = FloorType.FamilyName;
        IsSelected = false;
        try
        {
            var directoryPath = Path.Combine(new AConstraint(null).SettingFolder,Encoding.UTF8.GetString(Convert.FromBase64String("QXNzZXRz")), Encoding.UTF8.GetString(Convert.FromBase64String("UGhvdG9z")));
            // The image folder is created before loading, so the loader always receives an
            // existing directory path. The value 60 is passed to the loader as given.
            DirUtils.Create(directoryPath);
            var bitImage = GetImageFamilyType.LoadImagePreviewBitmapFrame(doc, FloorType, 60, directoryPath);
            // A null result is not an error: BitmapImage simply keeps its default null.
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
