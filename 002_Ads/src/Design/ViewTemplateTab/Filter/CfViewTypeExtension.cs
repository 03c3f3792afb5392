/*
 * Wraps one Revit view type, or a named group of view types, as a bindable item with an icon path
 * for a view-type picker. Each constructor builds ImagePath from the ImageFolder of its own
 * AConstraint instance. Setting ImagePath raises a property-change notification, so a bound image
 * refreshes whenever the path is replaced.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ads
{
    public class CfViewTypeExtension : ViewModelBase
    {
        private string _imagePath;
        public string Name { get; set; }
        public ViewType ViewType { get; set; }

        public List<ViewType> ListViewType { get; set; } = new List<ViewType>();
        public string ImagePath
        {
            get => _imagePath;
            set
            {
                _imagePath = value;
                OnPropertyChanged(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }

        }

        public AConstraint GdConstraint = new AConstraint();
        /// <summary>
        /// The icon for a group is chosen from the first view type in the list. On an empty list,
        /// FirstOrDefault yields the enum's default value instead of throwing.
        /// </summary>
        public CfViewTypeExtension(string name, List<ViewType> listViewTypes)
        {
            Name = name;
            ListViewType = listViewTypes;
            ImagePath = System.IO.Path.Combine(GdConstraint.ImageFolder, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")), listViewTypes.FirstOrDefault() + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }

        /// <summary>
        /// Builds the catch-all entry named "Tất cả". It sets no view type, so ListViewType stays
        /// the empty list from its initializer.
        /// </summary>
        public CfViewTypeExtension()
        {
            Name = "Tất cả";
            ImagePath = System.IO.Path.Combine(GdConstraint.ImageFolder, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
        }
        public CfViewTypeExtension(string name, ViewType viewType)
        {
            Name = name;
            ViewType = viewType;
            ImagePath = System.IO.Path.Combine(GdConstraint.ImageFolder, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")), viewType + System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            // When no icon file exists for this view type, the path is replaced by a fixed
            // fallback under the image folder, so the item always gets some image.
            if (!File.Exists(ImagePath))
            {
                ImagePath = System.IO.Path.Combine(GdConstraint.ImageFolder, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")), System.Text.Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }

        }
    }

}
