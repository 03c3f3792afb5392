
/*
 * Represents one selectable tag in the tag settings, which starts unchecked. Both Tag and
 * IsChecked raise change notifications for bound views.
 */
namespace Ads
{
    public class TagsSettingExtension : ViewModelBase
    {
        private string _tag;
        public string Tag { get => _tag; set { _tag = value; OnPropertyChanged("Tag"); } }

        private bool _isChecked;
        public bool IsChecked { get => _isChecked; set { _isChecked = value; OnPropertyChanged("IsChecked"); } }

        public TagsSettingExtension(string tag)
        {
            Tag = tag;
            IsChecked = false;
        }
    }
}
