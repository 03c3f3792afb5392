/*
 * Holds the default settings for placing door and window legends: upper and lower family types,
 * three header parameters with prefixes, header image paths, view toggles and a dimension type. It
 * is built from the two other view models; the constructor stores them and then calls
 * SetViewModel, which fills every default in one pass. The parameter choices come from
 * SelectedParaViewModel.AllParameterFull, so that view model must be fully constructed first. The
 * dimension type list is read from the Revit document.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Visibility = System.Windows.Visibility;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.IO;

namespace Ads
{
    public class SettingDeploymentViewModel : ViewModelBase
    {
        public UIDocument UiDoc;
        public Document Doc;

        /// <summary>
        /// Must be non-null before SetViewModel runs, because that method reads its
        /// AllParameterFull.
        /// </summary>
        public SelectedParaViewModel SelectedParaViewModel { get; set; }
        public SelectedElmViewModel SelectedElmViewModel { get; set; }

        public List<DimensionType> AllDimTypes { get; set; }
        private DimensionType _selectedType;

        public DimensionType SelectedType
        {
            get => _selectedType;
            set
            {
                _selectedType = value;
                OnPropertyChanged(nameof(SelectedType));
            }
        }

        /// <summary>
        /// Index 0 holds an empty FamilyTypeExtension added by SetViewModel, so real entries start
        /// at index 1.
        /// </summary>
        public List<FamilyTypeExtension> ListUpper { get; set; }

        public FamilyTypeExtension SelectedUpper { get; set; }

        public List<FamilyTypeExtension> ListLower { get; set; }

        public FamilyTypeExtension SelectedLower { get; set; }

        #region Parameters Properties

        private DoorWinParaExtension _parameter1;

        public DoorWinParaExtension Parameter1
        {
            get => _parameter1;
            set
            {
                _parameter1 = value;
                OnPropertyChanged(nameof(Parameter1));
            }
        }

        private string _image1;

        public string Image1
        {
            get => _image1;
            set
            {
                _image1 = value;
                OnPropertyChanged(nameof(Image1));
            }
        }

        private string _image2;

        public string Image2
        {
            get => _image2;
            set
            {
                _image2 = value;
                OnPropertyChanged(nameof(Image2));
            }
        }

        private string _image3;

        public string Image3
        {
            get => _image3;
            set
            {
                _image3 = value;
                OnPropertyChanged(nameof(Image3));
            }
        }

        private bool _enableP1;

        public bool EnableP1
        {
            get => _enableP1;
            set
            {
                _enableP1 = value;
                OnPropertyChanged(nameof(EnableP1));
            }
        }

        private string _prefix1;

        public string Prefix1
        {
            get => _prefix1;
            set
            {
                _prefix1 = value;
                OnPropertyChanged(nameof(Prefix1));
            }
        }

        private DoorWinParaExtension _parameter2;

        public DoorWinParaExtension Parameter2
        {
            get => _parameter2;
            set
            {
                _parameter2 = value;
                OnPropertyChanged(nameof(Parameter2));
            }
        }

        private bool _enableP2;

        public bool EnableP2
        {
            get => _enableP2;
            set
            {
                _enableP2 = value;
                OnPropertyChanged(nameof(EnableP2));
            }
        }

        private string _prefix2;

        public string Prefix2
        {
            get => _prefix2;
            set
            {
                _prefix2 = value;
                OnPropertyChanged(nameof(Prefix2));
            }
        }
        

        private DoorWinParaExtension _parameter3;

        public DoorWinParaExtension Parameter3
        {
            get => _parameter3;
            set
            {
                _parameter3 = value;
                OnPropertyChanged(nameof(Parameter3));
            }
        }

        private bool _enableP3;

        public bool EnableP3
        {
            get => _enableP3;
            set
            {
                _enableP3 = value;
                OnPropertyChanged(nameof(EnableP3));
            }
        }

        private string _prefix3;

        public string Prefix3
        {
            get => _prefix3;
            set
            {
                _prefix3 = value;
                OnPropertyChanged(nameof(Prefix3));
            }
        }

        /// <summary>
        /// Created with a null argument; SetViewModel uses its ImageFolder as the base for the
        /// header image paths.
        /// </summary>
        public AConstraint GdConstraint { get; set; } = new AConstraint(null);

        public bool IsFront { get; set; }

        public bool IsBack { get; set; }

        public bool IsFloor { get; set; }

        public bool IsDim { get; set; }

        public bool IsFrame { get; set; }

        /// <summary>
        /// Derived from IsFrame only once in SetViewModel; changing IsFrame later does not update
        /// it.
        /// </summary>
        private Visibility _frameVisibility;

        public Visibility FrameVisibility
        {
            get => _frameVisibility;
            set
            {
                _frameVisibility = value;
                OnPropertyChanged(nameof(FrameVisibility));
            }
        }

        #endregion

        /// <summary>
        /// SetViewModel replaces this empty list with the same list object as
        /// SelectedParaViewModel.AllParameterFull, so the two share their contents.
        /// </summary>
        public List<DoorWinParaExtension> AllParameter { get; set; } = new List<DoorWinParaExtension>();

        public SettingDeploymentViewModel(UIDocument uiDoc, SelectedElmViewModel selectedElmViewModel, SelectedParaViewModel selectedParaViewModel)
        {
            this.UiDoc = uiDoc;
            this.Doc = this.UiDoc.Document;
            this.SelectedParaViewModel = selectedParaViewModel;
            this.SelectedElmViewModel = selectedElmViewModel;
            SetViewModel();
        }

        internal void SetViewModel()
        {
            // A blank entry is put first and the first real entry is selected, so
            // LegendUtils.ListUpper needs at least one item or ListUpper[1] throws
            // ArgumentOutOfRangeException.
            ListUpper = LegendUtils.ListUpper.Select(u => new FamilyTypeExtension(u)).ToList();
            ListUpper.Insert(0, new FamilyTypeExtension());
            SelectedUpper = ListUpper[1];
            // Same pattern as the upper list, with the same need for at least one item.
            ListLower = LegendUtils.ListLower.Select(u => new FamilyTypeExtension(u)).ToList();
            ListLower.Insert(0, new FamilyTypeExtension());
            SelectedLower = ListLower[1];
            //Parameter
            AllParameter = SelectedParaViewModel.AllParameterFull;
            // Type Mark and Family Name are always in the list because the parameter view model
            // adds them as fixed names; the match here is exact and case-sensitive.
            Parameter1 = AllParameter.FirstOrDefault(p => p.Name.Equals("Type Mark"));
            Parameter2 = AllParameter.FirstOrDefault(p => p.Name.Equals("Family Name"));
            // Count is not among those fixed names, so Parameter3 is null when no door or window
            // type has such a parameter.
            Parameter3 = AllParameter.FirstOrDefault(p => p.Name.Equals("Count"));
            // With Parameter3 null, the ?. yields null and the concatenation gives the prefix ":
            // "; otherwise the prefix is VnName followed by ": ".
            Prefix3 = Parameter3?.VnName + ": ";
            // These auto-properties raise no change notification, so the view sees these values
            // only when it reads them.
            IsFront = true;
            IsBack = false;
            IsFloor = true;
            IsDim = true;
            IsFrame = false;
            //FrameVisibility
            if (IsFrame)
            {
                FrameVisibility = Visibility.Visible;
            }
            else
            {
                // Hidden keeps the frame's space in the layout, unlike Collapsed.
                FrameVisibility = Visibility.Hidden;
            }
            
            // Each header image path is the constraint's image folder plus LegendHeader and a
            // header name; Image2 and Image3 get the same path.
            Image1 = Path.Combine(GdConstraint.ImageFolder, "LegendHeader", "Header Text");
            Image2 = Path.Combine(GdConstraint.ImageFolder, "LegendHeader", "Header Image");
            Image3 = Path.Combine(GdConstraint.ImageFolder, "LegendHeader", "Header Image");

            //Default Type
            AllDimTypes=DimensionsUtils.GetAllDimType(Doc);
            // Left null when no dimension type has exactly this name.
            SelectedType = AllDimTypes.FirstOrDefault(t=>t.Name.Equals("GDT - DIM2.0MM"));
        }
    }
}
