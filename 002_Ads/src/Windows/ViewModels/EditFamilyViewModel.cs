/*
 * Holds an editable snapshot of the family currently selected in the parent
 * OnlineFamilyHubViewModel. The constructor reads SelectedFamily once and copies its image link,
 * its three counters and its descriptive text fields into separate notifying properties. Edits
 * made through these properties do not reach Family until other code writes them back, while
 * Family and ViewModel keep references to the originals. When AddTagsViewModel is opened with this
 * object, it reads Tag and appends tags to it.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using Autodesk.Revit.UI;
using Encoding = System.Text.Encoding;

namespace Ads
{
    public class EditFamilyViewModel : ViewModelBase
    {
        #region Properties
        public OnlineFamilyHubViewModel ViewModel { get; set; }
        public FamilyExtension Family { get; set; }
        private string _linkImage;
        public string LinkImage
        {
            get => _linkImage; set
            {
                _linkImage = value;
                // Each setter raises OnPropertyChanged with a name decoded from a literal, so a
                // bound control updates only if that name matches the property it is bound to.
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private int _countLike;
        /// <summary>
        /// The three counters are copied once as plain ints, so later changes on Family are not
        /// reflected here.
        /// </summary>
        public int CountLike
        {
            get => _countLike; set
            {
                _countLike = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private int _countDown;
        public int CountDown
        {
            get => _countDown; set
            {
                _countDown = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private int _countShare;
        public int CountShare
        {
            get => _countShare; set
            {
                _countShare = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private string _id;
        /// <summary>
        /// Changing Id here only changes this copy; Family still holds its own Id.
        /// </summary>
        public string Id
        {
            get => _id; set
            {
                _id = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("SWQ=")));
            }
        }
        private string _name;
        public string Name
        {
            get => _name; set
            {
                _name = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private string _owner;
        public string Owner
        {
            get => _owner; set
            {
                _owner = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private string _size;
        public string Size
        {
            get => _size; set
            {
                _size = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private string _category;
        public string Category
        {
            get => _category; set
            {
                _category = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private string _revitVersion;
        public string RevitVersion
        {
            get => _revitVersion; set
            {
                _revitVersion = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private string _copyright;
        public string Copyright
        {
            get => _copyright; set
            {
                _copyright = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        private string _tag;
        public string Tag
        {
            get => _tag; set
            {
                _tag = value;
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        #endregion

        #region Constructor
        public EditFamilyViewModel(OnlineFamilyHubViewModel viewModel)
        {
            ViewModel = viewModel;
            // SelectedFamily must not be null; otherwise reading LinkImage throws and construction
            // fails.
            Family = ViewModel.SelectedFamily;
            LinkImage = Family.LinkImage;
            CountLike = Family.CountLike;
            CountShare = Family.CountShare;
            CountDown = Family.CountDown;
            Id = Family.Id;
            Name = Family.Name;
            Category = Family.Category;
            Owner = Family.Owner;
            Copyright = Family.Copyright;
            Tag = Family.Tag;
            RevitVersion = Family.RevitVersion;
            Size = Family.Size;
        }
        #endregion
    }
}
