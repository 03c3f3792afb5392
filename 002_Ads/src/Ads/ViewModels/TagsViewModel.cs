
/*
 * Represents a tag filter entry with its usage count and check state, all of which raise change
 * notifications. Every entry starts unchecked, whichever constructor builds it.
 */
namespace Ads
{
    public class TagsExtension : ViewModelBase
    {
        private string _tagName;
        public string TagName { get => _tagName; set { _tagName = value; OnPropertyChanged("TagName"); } }

        private int _count;
        public int Count { get => _count; set { _count = value; OnPropertyChanged("Count"); } }

        private bool _isChecked;
        public bool IsChecked { get => _isChecked; set { _isChecked = value; OnPropertyChanged("IsChecked"); } }

        public TagsExtension(string tagName, int count)
        {
            TagName = tagName;
            Count = count;
            IsChecked = false;
        }

        /// <summary>
        /// When only the name is known, Count stays at its default of 0.
        /// </summary>
        public TagsExtension(string tagName)
        {
            TagName = tagName;
            IsChecked = false;
        }
    }
}
