/*
 * Backs a tag picker for either a family being uploaded or one being edited; the constructor that
 * runs decides which, and IsEditFamily records the choice. Both constructors offer only those
 * names in allTags that are not already in the target's comma-separated Tag string, comparing
 * trimmed parts. Setting SearchText refilters the default collection view over AllTags. AddTags
 * appends every ticked tag to the target's Tag string and picks the joining text from how that
 * string currently ends.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;

using UIFramework;
using MaterialDesignThemes.Wpf;

namespace Ads
{
    public class AddTagsViewModel : ViewModelBase
    {
        #region Properties
        public FamilyUploadExtension Family { get; set; }
        public EditFamilyViewModel ViewModelEdit { get; set; }
        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // The filter is installed and refreshed before the change notification is raised,
                // so the list is already filtered when bindings react.
                _searchText = value;
                SelectTag();
                OnPropertyChanged(Encoding.UTF8.GetString(Convert.FromBase64String("")));
            }
        }
        public ObservableCollection<TagsExtension> AllTags { get; set; }
        public bool IsEditFamily { get; set; } = false;
        #endregion
        #region Constructor
        public AddTagsViewModel(FamilyUploadExtension extension,List<String> allTags)
        {
            IsEditFamily = false;
            Family = extension;
            // Example: with Tag "Door, Window" and allTags Door and Wall, only Wall is offered; a
            // null Tag is treated as an empty string, so every non-empty name is offered.
            AllTags = new ObservableCollection<TagsExtension>(allTags.Where(t => (Family.Tag ?? "").Split(',').Select(x => x.Trim()).Contains(t) == false).Select(t => new TagsExtension(t)).ToList());
        }
        public AddTagsViewModel(EditFamilyViewModel viewModelEdit, List<String> allTags)
        {
            IsEditFamily = true;
            ViewModelEdit = viewModelEdit;
            AllTags = new ObservableCollection<TagsExtension>(allTags.Where(t => (ViewModelEdit.Tag ?? "").Split(',').Select(x => x.Trim()).Contains(t) == false).Select(t => new TagsExtension(t)).ToList());
        }
        #endregion
        internal void SelectTag()
        {
            try
            {
                // The default view is shared by every binding to AllTags, so this filter applies
                // wherever that collection is displayed.
                var view = CollectionViewSource.GetDefaultView(AllTags);
                view.Filter = (item) =>
                {
                    TagsExtension tag = item as TagsExtension;
                    // Both names are accent-stripped and lower-cased before comparing; any match
                    // found by StartsWith is also found by Contains, so the result is a plain
                    // substring match.
                    return ((tag != null) && ((OnlineFamilyLib.RemoveAccents(tag.TagName).ToLowerInvariant().StartsWith(OnlineFamilyLib.RemoveAccents(SearchText).ToLowerInvariant())) || 
                    (OnlineFamilyLib.RemoveAccents(tag.TagName).ToLowerInvariant().Contains(OnlineFamilyLib.RemoveAccents(SearchText).ToLowerInvariant()))));
                };
                // Refresh evaluates the filter, so an exception thrown inside it is also swallowed
                // by the empty catch below.
                view.Refresh();
            }
            catch { }
        }
        /// <summary>
        /// Ticked tags are appended in AllTags order. No duplicate check is made here; this relies
        /// on the constructor having excluded tags already present when the dialog opened.
        /// </summary>
        public void AddTags()
        {
            if (IsEditFamily)
            {
                foreach (TagsExtension tag in AllTags)
                {
                    if (tag.IsChecked)
                    {
                        // A null or empty Tag simply becomes the first ticked name, with no joiner
                        // added.
                        if (string.IsNullOrEmpty(ViewModelEdit.Tag))
                        {
                            ViewModelEdit.Tag = tag.TagName;
                        }
                        else
                        {
                            // The endings are tested in this order and the first match wins; each
                            // branch adds only as much joining text as the current ending still
                            // needs.
                            if (ViewModelEdit.Tag.EndsWith(Encoding.UTF8.GetString(Convert.FromBase64String("LA=="))))
                            {
                                ViewModelEdit.Tag = ViewModelEdit.Tag + Encoding.UTF8.GetString(Convert.FromBase64String("IA==")) + tag.TagName;
                            }
                            else if (ViewModelEdit.Tag.EndsWith(Encoding.UTF8.GetString(Convert.FromBase64String("LCA="))))
                            {
                                ViewModelEdit.Tag = ViewModelEdit.Tag + tag.TagName;
                            }
                            else if (ViewModelEdit.Tag.EndsWith(Encoding.UTF8.GetString(Convert.FromBase64String("IA=="))))
                            {
                                // TrimEnd strips all trailing whitespace, not just one character,
                                // before the joiner and the new name are appended.
                                ViewModelEdit.Tag = ViewModelEdit.Tag.TrimEnd() + Encoding.UTF8.GetString(Convert.FromBase64String("LCA=")) + tag.TagName;
                            }
                            else
                            {
                                ViewModelEdit.Tag = ViewModelEdit.Tag + Encoding.UTF8.GetString(Convert.FromBase64String("LCA=")) + tag.TagName;
                            }
                        }
                    }
                }
            }
            else
            {
                // Same joining rules as the edit branch, applied to the upload Family's Tag
                // instead of ViewModelEdit.Tag.
                foreach (TagsExtension tag in AllTags)
                {
                    if (tag.IsChecked)
                    {
                        if (string.IsNullOrEmpty(Family.Tag))
                        {
                            Family.Tag = tag.TagName;
                        }
                        else
                        {
                            if (Family.Tag.EndsWith(Encoding.UTF8.GetString(Convert.FromBase64String("LA=="))))
                            {
                                Family.Tag = Family.Tag + Encoding.UTF8.GetString(Convert.FromBase64String("IA==")) + tag.TagName;
                            }
                            else if (Family.Tag.EndsWith(Encoding.UTF8.GetString(Convert.FromBase64String("LCA="))))
                            {
                                Family.Tag = Family.Tag + tag.TagName;
                            }
                            else if (Family.Tag.EndsWith(Encoding.UTF8.GetString(Convert.FromBase64String("IA=="))))
                            {
                                Family.Tag = Family.Tag.TrimEnd() + Encoding.UTF8.GetString(Convert.FromBase64String("LCA=")) + tag.TagName;
                            }
                            else
                            {
                                Family.Tag = Family.Tag + Encoding.UTF8.GetString(Convert.FromBase64String("LCA=")) + tag.TagName;
                            }
                        }
                    }
                }
            }
        }
    }
}
