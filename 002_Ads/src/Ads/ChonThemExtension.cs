/*
 * A bindable list item pairing a text name with a check flag. Each setter stores the value and
 * then raises a property-change notification so a bound view refreshes. The constructor starts
 * every item unchecked.
 */
using Autodesk.Revit.DB;

namespace Ads
{
    public class ChonThemExtension : ViewModelBase
    {
        #region"Khởi tạo fuild"
        public string _name;

        public bool _checked;
        #endregion

        #region"Khởi tạo property"

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public bool Checked
        {
            get => _checked;
            set
            {
                _checked = value;
                OnPropertyChanged(nameof(Checked));
            }
        }
        #endregion

        #region"Hàm tạo của class"
        public ChonThemExtension(string parameterName)
        {
            Name = parameterName;
            Checked = false;
        }
        #endregion

    }
}
