
/*
 * Represents one Revit version filter option with its item count, and each option starts checked.
 * IsChecked and Count raise change notifications, while Revit is set only at construction and
 * raises none.
 */
namespace Ads
{
    public class RevitVersionExtension : ViewModelBase
    {
        public string Revit { get; set; }

        private bool _isChecked;
        public bool IsChecked { get => _isChecked; set { _isChecked = value; OnPropertyChanged("IsChecked"); } }

        private int _count;
        public int Count { get => _count; set { _count = value; OnPropertyChanged("Count"); } }

        public RevitVersionExtension(string revit, int count)
        {
            Revit = revit;
            Count = count;
            IsChecked = true;
        }
    }
}
