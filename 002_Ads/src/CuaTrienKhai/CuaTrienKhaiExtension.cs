/*
 * Wraps one door FamilyInstance as a bindable row, and every setter raises a change notification.
 * The constructor fills the row from the model: type name and type mark, sill height, door height
 * and width, host wall, a detail flag from the instance comments, and a preview image cached per
 * level. ViewToAddSheetExtension pairs a created View with the AssemblyViewToCreateExtension it
 * came from. It turns that item's ViewType key into a single category flag.
 */
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;
using System.IO;

namespace Ads
{
    public class CuaTrienKhaiExtension : ViewModelBase
    {
        public FamilyInstance Door
        {
            get => _door;
            set
            {
                _door = value;
                OnPropertyChanged("Door");
            }
        }
        public string ElementCategory
        {
            get => _elementCategory;
            set
            {
                _elementCategory = value;
                OnPropertyChanged("ElementCategory");
            }
        }
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public string TypeMark
        {
            get => _typeMark;
            set
            {
                _typeMark = value;
                OnPropertyChanged("TypeMark");
            }
        }
        public ElementId Id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged("Id");
            }
        }
        /// <summary>
        /// Raw AsDouble value of an instance parameter, so it is in Revit internal units. It is 0
        /// when the read fails.
        /// </summary>
        public double SillHeight
        {
            get => _sillHeight;
            set
            {
                _sillHeight = value;
                OnPropertyChanged("SillHeight");
            }
        }
        public double Height
        {
            get => _height;
            set
            {
                _height = value;
                OnPropertyChanged("Height");
            }
        }
        public double Width
        {
            get => _width;
            set
            {
                _width = value;
                OnPropertyChanged("Width");
            }
        }
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
        public Wall Host
        {
            get => _host;
            set
            {
                _host = value;
                OnPropertyChanged("Host");
            }
        }
        public FamilySymbol FamilySymbol
        {
            get => _familySymbol;
            set
            {
                _familySymbol = value;
                OnPropertyChanged("FamilySymbol");
            }
        }
        /// <summary>
        /// True only when the instance Comments parameter equals "Có" exactly.
        /// </summary>
        public bool Detail
        {
            get => _detail;
            set
            {
                _detail = value;
                OnPropertyChanged("Detail");
            }
        }
        public BitmapFrame BitmapImage
        {
            get => _bitmapImage;
            set
            {
                _bitmapImage = value;
                OnPropertyChanged("BitmapImage");
            }
        }

        /// <summary>
        /// elm must be a FamilyInstance: Door is dereferenced for GetTypeId without a null check.
        /// The type must also have a "Type Mark" parameter, because that read sits outside any try.
        /// The three dimension reads are wrapped, so a missing parameter (LookupParameter giving
        /// null) falls back to 0 instead of aborting the row.
        /// </summary>
        public CuaTrienKhaiExtension(Document doc, Element elm)
        {
            Door = elm as FamilyInstance;
            ElementCategory = Door?.Category.Name;
            Element symbol = doc.GetElement(Door.GetTypeId());
            Name = symbol.Name;
            TypeMark = symbol.LookupParameter("Type Mark").AsString();
            Id = Door.Id;
            try
            {
                SillHeight = Door.LookupParameter("Cao độ hoàn thiện").AsDouble();
            }
            catch
            {
                SillHeight = 0;
            }

            try
            {
                // Height and width come from the type (symbol), while the sill value comes from
                // the instance, so all doors of one type share these two values.
                Height = symbol.LookupParameter("Chiều cao cửa").AsDouble();
            }
            catch
            {
                Height = 0;
            }

            try
            {
                Width = symbol.LookupParameter("Chiều rộng cửa").AsDouble();
            }
            catch
            {
                Width = 0;
            }
            IsSelected = true;
            // A door without a host gives InvalidElementId, and GetElement returns null for it. A
            // host that is not a Wall also ends as null through the as cast.
            ElementId hostId = Door.Host?.Id ?? ElementId.InvalidElementId;
            Host = doc.GetElement(hostId) as Wall;

            FamilySymbol = symbol as FamilySymbol;

            // Detail starts false and is switched on only by a matching comment; any other
            // non-empty comment leaves it false.
            Detail = false;
            string detail = Door.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).AsString();
            if (string.IsNullOrEmpty(detail))
            {
                Detail = false;
            }
            else
            {
                if (detail.Equals("Có"))
                {
                    Detail = true;
                }
            }

            try
            {
                // The image folder is keyed by the active view's level name. For a view with no
                // associated level, GenLevel is null, the Name access throws, and the catch leaves
                // BitmapImage null.
                Autodesk.Revit.DB.Level level = doc.ActiveView.GenLevel;
                var levelName = $"{level.Name}";

                //get bitmap
                string path = Path.Combine(new AConstraint().SettingFolder, levelName);
                // The level folder is created before its CuaTrienKhaiImage subfolder, so the whole
                // nested path exists before it is handed to the preview loader.
                CreateIfDoesntExist.Folder(path);
                string pathImage = Path.Combine(new AConstraint().SettingFolder, levelName, "CuaTrienKhaiImage");
                CreateIfDoesntExist.Folder(pathImage);
                BitmapFrame image = GetImageFamilyType.LoadImagePreviewBitmapFrame(doc, symbol as ElementType, 60, pathImage);

                // A null result leaves BitmapImage at its default of null.
                if (image != null)
                {
                    BitmapImage = image;
                }
            }
            catch
            {
                BitmapImage = null;
            }

        }

        private string _name;
        private string _typeMark;
        private ElementId _id;
        private double _sillHeight;
        private double _height;
        private double _width;
        private bool _isSelected;
        private FamilyInstance _door;
        private string _elementCategory;
        private Wall _host;
        private FamilySymbol _familySymbol;
        private bool _detail;
        private BitmapFrame _bitmapImage;

    }

    /// <summary>
    /// Pairs a created view with its source item and classifies the item's ViewType key. Exactly
    /// one flag ends true, because the final else branch catches every key that matches nothing
    /// earlier.
    /// </summary>
    public class ViewToAddSheetExtension
    {
        public View View { get; set; }
        public AssemblyViewToCreateExtension Item { get; set; }
        public bool IsPlan { get; set; }
        public bool IsElevationSection { get; set; }
        public bool Is3dOrtho { get; set; }
        public bool IsSchedule { get; set; }
        public bool IsTopBottom { get; set; }
        public bool IsLeftRightSectionB { get; set; }
        public bool IsBack { get; set; }
        public bool IsSectionB { get; set; }
        public ViewToAddSheetExtension(View view, AssemblyViewToCreateExtension item)
        {
            View = view;
            Item = item;
            // Every flag is reset first, so the chain below only has to set the one that applies.
            Is3dOrtho = false;
            IsPlan = false;
            IsElevationSection = false;
            IsLeftRightSectionB = false;
            IsTopBottom = false;
            IsSchedule = false;
            IsBack = false;
            IsSectionB = false;
            if (Item.ViewType.Equals("3d ortho"))
            {
                Is3dOrtho = true;
            }
            else if (Item.ViewType.Equals("mặt bằng sàn"))
            {
                IsPlan = true;
            }
            else if (Item.ViewType.Equals("schedule") || Item.ViewType.Equals("scheduleType2") || Item.ViewType.Equals("scheduleType3"))
            {
                IsSchedule = true;
            }
            else if (Item.ViewType.Equals("Phối cảnh tổng quan") || Item.ViewType.Equals("Trắc diện ngang tổng quan"))
            {
                IsLeftRightSectionB = true;
            }
            else if (Item.ViewType.Equals("A-11") || Item.ViewType.Equals("Trắc diện lớn tổng quan"))
            {
                IsTopBottom = true;
            }
            else if (Item.ViewType.Equals("backGround"))
            {
                IsBack = true;
            }
            else if (Item.ViewType.Equals("trắc diện dọc"))
            {
                IsSectionB = true;
            }
            else
            {
                // Any key not listed above, including section-style keys such as "trắc diện
                // ngang", is treated as an elevation or section.
                IsElevationSection = true;
            }
        }
    }
}
