/*
 * SheetExtensionAv is a bindable tree node for the sheet list: each settable display property
 * raises a change notification, and SheetItems holds the child nodes. A node either wraps a Revit
 * ViewSheet, taking its name, number and id from the sheet, or is a name-only node whose ViewSheet
 * stays null. The window's right-click handler resolves name-only nodes by name. Selecting or
 * clearing a node pushes the same state down through every descendant.
 */
using System.Collections.ObjectModel;
using System.IO;

using Autodesk.Revit.DB;

namespace Ads
{
    public class SheetExtensionAv : ViewModelBase
    {
        private bool _isSelected;
        private string _name;
        private string _number;
        private string _newName;
        private string _newNumber;
        private string _viewportCount;
        /// <summary>
        /// Null for nodes built from a name, so code that reads it must check for null first.
        /// </summary>
        public ViewSheet ViewSheet { get; set; }
        private string _color;
        private string _imagePath;
        
        private string _fontWeight;
        private string _colorName;
        public ObservableCollection<SheetExtensionAv> SheetItems { get; set; }
        public ElementId Id { get; set; }
        public ViewType SheetType { get; set; }
        public string ImagePath
        {
            get => _imagePath;
            set
            {
                _imagePath = value;
                OnPropertyChanged(nameof(ImagePath));
            }
        }

        public string Number
        {
            get => _number;
            set
            {
                _number = value;
                OnPropertyChanged(nameof(Number));
            }
        }

        public string NewNumber
        {
            get => _newNumber;
            set
            {
                _newNumber = value;
                OnPropertyChanged(nameof(NewNumber));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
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

        public string ColorName
        {
            get => _colorName;
            set
            {
                _colorName = value;
                OnPropertyChanged(nameof(ColorName));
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
        public string ViewportCount
        {
            get => _viewportCount;
            set
            {
                _viewportCount = value;
                OnPropertyChanged(nameof(ViewportCount));
            }
        }


        /// <summary>
        /// Setting the value recurses into every child, so selecting a parent selects the whole
        /// subtree and raises one notification per node changed.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                foreach (SheetExtensionAv lv in SheetItems)
                {
                    lv.IsSelected = value;
                }
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Set only by the three-argument constructor; it is 0 otherwise.
        /// </summary>
        public int Key { get; set; }
        public SheetExtensionAv(ViewSheet sheet, bool isView)
        {
            var c = new AConstraint(null);
            SheetItems = new ObservableCollection<SheetExtensionAv>();
            ViewSheet = sheet;
            // Name and number come from the sheet's built-in parameters.
            Name = sheet.get_Parameter(BuiltInParameter.SHEET_NAME).AsString();
            Number = sheet.get_Parameter(BuiltInParameter.SHEET_NUMBER).AsString();
            // Proposed number for a copy; for example, sheet A101 gives A101-CP.
            NewNumber = Number + "-CP";
            // In this constructor isView true selects sheet.png, whereas both name-based
            // constructors map true to view.png.
            if (isView)
            {
                ImagePath = Path.Combine(c.ImageFolder,"sheet.png");
            }
            else
            {
                ImagePath = Path.Combine(c.ImageFolder, "view.png");
            }
            Id = sheet.Id;
            // Assigned last, after SheetItems exists, because the IsSelected setter walks
            // SheetItems.
            IsSelected = false;
           
        }

        /// <summary>
        /// Builds a name-only node with no ViewSheet or Id; isView true also sets ColorName to
        /// Blue.
        /// </summary>
        public SheetExtensionAv(string name, bool isView)
        {
            var c = new AConstraint(null);
            SheetItems = new ObservableCollection<SheetExtensionAv>();
            Name = name;
            if (isView)
            {
                ImagePath = Path.Combine(c.ImageFolder, "view.png");
                ColorName = "Blue";
            }
            else
            {
                ImagePath = Path.Combine(c.ImageFolder, "sheet.png");
            }
            
            IsSelected = false;
        }

        /// <summary>
        /// Same as the name-only constructor, but also stores an integer Key.
        /// </summary>
        public SheetExtensionAv(string name, bool isView, int key)
        {
            var c = new AConstraint(null);
            SheetItems = new ObservableCollection<SheetExtensionAv>();
            Name = name;
            Key = key;
            if (isView)
            {
                ImagePath = Path.Combine(c.ImageFolder, "view.png");
                ColorName = "Blue";
            }
            else
            {
                ImagePath = Path.Combine(c.ImageFolder, "sheet.png");
            }
            IsSelected = false;
        }
        
    }
}
