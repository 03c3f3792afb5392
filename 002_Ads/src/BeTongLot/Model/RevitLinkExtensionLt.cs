/*
 * Wraps a RevitLinkInstance with a display name and a selection flag for data binding. Each setter
 * stores its value and raises a change notification under the property's name. The constructor
 * assigns through those setters, so building an instance raises all three notifications as well.
 */
using Autodesk.Revit.DB;

namespace Ads
{
    public class RevitLinkExtensionLt : ViewModelBase
    {
        public RevitLinkExtensionLt(string name, RevitLinkInstance revitLinkInstance, bool b)
        {
            RevitLinkInstance = revitLinkInstance;
            Name = name;
            IsSelected = b;
        }

        private string _name;
        private bool _isSelected;
        private RevitLinkInstance _revitLinkInstance;
        public RevitLinkInstance RevitLinkInstance
        {
            get => _revitLinkInstance;

            set
            {
                _revitLinkInstance = value;
                OnPropertyChanged("RevitLinkInstance");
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
