using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;
using System.Text;

namespace Ads
{
    public class RevitLinkExtension : ViewModelBase
    {
        private string _name;
        private bool _isSelected;
        private RevitLinkInstance _revitLinkInstance;


        public RevitLinkExtension(string name, RevitLinkInstance revitLinkInstance, bool b)
        {
            RevitLinkInstance = revitLinkInstance;
            Name = name;
            IsSelected = b;

        }

        public RevitLinkInstance RevitLinkInstance
        {
            get => _revitLinkInstance; set
            {
                this._revitLinkInstance = value; OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }

        public string Name
        {
            get => _name; set
            {
                this._name = value; OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }

        public bool IsSelected
        {
            get => _isSelected; set
            {
                this._isSelected = value; OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
    }
}
