/*
 * A bindable row for one ribbon tab in the visibility list. It holds the tab's Id, its Title and
 * whether it should be hidden, and raises change notification for each. It can be built from a
 * live ribbon tab, copied from another row, or read from stored strings.
 */
using Autodesk.Windows;

namespace Ads
{
    public class TabVisibleExtension : ViewModelBase
    {
        private string _title;

        private string _id;

        private bool _isHide;

        public string Id
        {
            get => _id;
            set
            {
                _id = value;
                // The name is a string literal, so renaming the property would silently break this
                // notification.
                OnPropertyChanged("Id");
            }
        }
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }

        }
        public bool IsHide
        {
            get => _isHide;
            set
            {
                _isHide = value;
                OnPropertyChanged(nameof(IsHide));
            }

        }

        public TabVisibleExtension(RibbonTab tab, bool isHide = false)
        {
            Id = tab.Id;
            Title = tab.Title;
            IsHide = isHide;
        }

        /// <summary>
        /// Copies only Id and Title; IsHide comes from the argument, which defaults to false, not
        /// from the source row.
        /// </summary>
        public TabVisibleExtension(TabVisibleExtension tabExtension, bool isHide = false)
        {
            Id = tabExtension.Id;
            Title = tabExtension.Title;
            IsHide = isHide;
        }

        public TabVisibleExtension(string id, string title, string isHide)
        {
            Id = id;
            Title = title;
            // Only the exact string "1" means hidden, while "0", "true" or anything else gives
            // false; a null isHide throws NullReferenceException here.
            if (isHide.Equals("1"))
            {
                IsHide = true;
            }
            else
            {
                IsHide = false;
            }
            
        }

    }
}
