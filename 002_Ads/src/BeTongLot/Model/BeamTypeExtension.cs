/*
 * Wraps a FamilySymbol with a display name and a selection flag for data binding. Each setter
 * stores the value and raises a change notification under the property's name, so bound controls
 * refresh. The constructor assigns all three through the properties, so it raises those
 * notifications too.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Ads
{
    public class BeamTypeExtension : ViewModelBase
    {
        public BeamTypeExtension(string sybName, FamilySymbol syb, bool b)
        {
            FamilySymbol = syb;
            Name = sybName;
            IsSelected = b;
        }

        private string _name;
        private bool _isSelected;
        private FamilySymbol _familySymbol;
        public FamilySymbol FamilySymbol
        {
            get => _familySymbol;

            set
            {
                _familySymbol = value;
                OnPropertyChanged("FamilySymbol");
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
        public bool IsSelected
        {
            get => _isSelected;

            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }
}
