/*
 * Backs a WPF screen for creating ceiling finishes from rooms. Each parameter row holds a room
 * parameter name, a value to match, a base offset and the document's ceiling types. Each ceiling
 * type is wrapped with its name, family name, a preview image and a selection flag. The progress
 * window later reads the first selected type and converts the offset from millimetres to feet.
 * Every setter except CeilingType's calls OnPropertyChanged with an empty name instead of its own
 * property name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;
using System.IO;

namespace Ads
{
    /// <summary>
    /// One row of the parameter mode: rooms whose SelectedParameter value equals ParameterValue get
    /// a ceiling of the selected type at CeilingBaseOffsetValue.
    /// </summary>
    public class CeilingFinishParameterExtension : ViewModelBase
    {
        /// <summary>
        /// Builds a first row with fixed defaults; the parameter list is the same in both
        /// constructors and must be kept in step by hand.
        /// </summary>
        public CeilingFinishParameterExtension(Document Doc)
        {
            AllParameter = new ObservableCollection<string>
            {
                "Regional Maintenance Zones",
                "Regional Maintenance Zones Code",
                "Building",
                "Level",
                "Personal Function Type",
                "Occupation Type",
                "Occupation Sub Type",
                "Specialist Function Type",
                "Number",
                "Name",
                "Category",
            };
            SelectedParameter = "Number";
            ParameterValue = "YH-7.07R-120";
            // Read as millimetres: the progress window passes it through AUnitUtils.MmToFeet
            // before setting the ceiling height.
            CeilingBaseOffsetValue = 2700;
            AllCeilingType =
                SimpleUtils.GetElements(Doc, typeof(CeilingType), true, false).Cast<CeilingType>().
                    Select(f => new CeilingFinishCeilingTypeExtension(Doc, f))
                    .ToList();
            // Preselects the first ceiling type; First throws InvalidOperationException when the
            // document has no ceiling types, so the row cannot be built then.
            AllCeilingType.First().IsSelected = true;
            OnPropertyChanged("");
        }

        /// <summary>
        /// Builds a further row from an existing one, copying only its SelectedParameter; last must
        /// not be null.
        /// </summary>
        public CeilingFinishParameterExtension(Document Doc, CeilingFinishParameterExtension last)
        {
            AllParameter = new ObservableCollection<string>
            {
                "Regional Maintenance Zones",
                "Regional Maintenance Zones Code",
                "Building",
                "Level",
                "Personal Function Type",
                "Occupation Type",
                "Occupation Sub Type",
                "Specialist Function Type",
                "Number",
                "Name",
                "Category",
            };
            SelectedParameter = last.SelectedParameter;
            // The offset is reset to 2700 rather than copied from last, ParameterValue is left
            // null, and the type selection goes back to the first type.
            CeilingBaseOffsetValue = 2700;
            AllCeilingType =
                SimpleUtils.GetElements(Doc, typeof(CeilingType), true, false).Cast<CeilingType>().
                    Select(f => new CeilingFinishCeilingTypeExtension(Doc, f))
                    .ToList();
            AllCeilingType.First().IsSelected = true;
            OnPropertyChanged("");
        }

        public ObservableCollection<string> AllParameter { get; set; }

        public string _selectedParameter;

        public string SelectedParameter
        {
            get => _selectedParameter;
            set
            {
                _selectedParameter = value;
                OnPropertyChanged("");
            }
        }

        public string _parameterValue;

        public string ParameterValue
        {
            get => _parameterValue;
            set
            {
                _parameterValue = value;
                OnPropertyChanged("");
            }
        }

        public double _ceilingBaseOffsetValue;

        public double CeilingBaseOffsetValue
        {
            get => _ceilingBaseOffsetValue;
            set
            {
                _ceilingBaseOffsetValue = value;
                OnPropertyChanged("");
            }
        }

        private List<CeilingFinishCeilingTypeExtension> _allCeilingType;

        public List<CeilingFinishCeilingTypeExtension> AllCeilingType
        {
            get => _allCeilingType;
            set
            {
                _allCeilingType = value;
                OnPropertyChanged("");
            }
        }
    }

    public class CeilingFinishCeilingTypeExtension : ViewModelBase
    {
        /// <summary>
        /// Wraps one ceiling type and tries to load its preview image into a CeilingTypeImages
        /// folder under the settings folder, creating that folder first.
        /// </summary>
        public CeilingFinishCeilingTypeExtension(Document doc, CeilingType ceilingType)
        {
            CeilingType = ceilingType;
            Name = CeilingType.Name;
            FamilyName = CeilingType.FamilyName;
            IsSelected = false;
            try
            {
                var fileFolder = new AConstraint().SettingFolder;
                var subPath = Path.Combine(fileFolder, "CeilingTypeImages");
                DirUtils.CreateIfNotExists(subPath);
                // The 60 is passed on as given; a null result leaves BitmapImage at its default
                // null.
                var image = GetImageFamilyType.LoadImagePreviewBitmapFrame(doc, CeilingType, 60, subPath);
                if (image != null)
                {
                    BitmapImage = image;
                }
            }
            catch
            {
                // Any failure while creating the folder or loading the preview only leaves the
                // item without an image, so building the list never fails here.
                BitmapImage = null;
            }
        }

        public CeilingType CeilingType
        {
            get => _CeilingType;
            set
            {
                _CeilingType = value;
                OnPropertyChanged("CeilingType");
            }
        }

        private string _name;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged("");
            }
        }

        private string _familyName;

        public string FamilyName
        {
            get => _familyName;
            set
            {
                _familyName = value;
                OnPropertyChanged("");
            }
        }

        private bool _isSelected;

        /// <summary>
        /// The progress window uses the first item with this flag set, so several selected items
        /// still yield one ceiling type.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged("");
            }
        }

        private CeilingType _CeilingType;

        private BitmapFrame _bitmapImage;

        public BitmapFrame BitmapImage
        {
            get => _bitmapImage;
            set
            {
                _bitmapImage = value;
                OnPropertyChanged("");
            }
        }
    }
}
