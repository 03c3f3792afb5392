/*
 * Manages the parameter picker for door and window legends: a sorted list of available parameters,
 * a search filter on it, and a second list of parameters chosen to add. The constructor reads the
 * type parameters of every door and window in the project, adds five fixed names, removes
 * duplicates and sorts by name. AddToAddBar and RemoveFromAddBar move the items in
 * SelectedParameter or SelectedParameterToAdd between AllParameter and AllParameterToAdd.
 * AllParameterFull keeps the starting list so other view models can read every parameter however
 * the two lists have changed.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    public class SelectedParaViewModel : ViewModelBase
    {
        public UIDocument UiDoc;
        public Document Doc;

        #region Properties

        /// <summary>
        /// Filled once in the constructor as its own list, so later adds and removes on
        /// AllParameter do not change it.
        /// </summary>
        public List<DoorWinParaExtension>
            AllParameterFull { get; set; } //Parameter not change

        public ObservableCollection<DoorWinParaExtension>
            AllParameter { get; set; } = new ObservableCollection<DoorWinParaExtension>();

        public ObservableCollection<DoorWinParaExtension>
            SelectedParameter { get; set; } = new ObservableCollection<DoorWinParaExtension>();

        public ObservableCollection<DoorWinParaExtension>
            AllParameterToAdd { get; set; } = new ObservableCollection<DoorWinParaExtension>();

        public ObservableCollection<DoorWinParaExtension>
            SelectedParameterToAdd { get; set; } = new ObservableCollection<DoorWinParaExtension>();

        private string _searchText;

        /// <summary>
        /// Setting the text reapplies the filter before raising the change.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                _searchText = value;
                FilteredList();
                OnPropertyChanged("SearchText");
            }
        }

        #endregion

        #region Constructors

        internal SelectedParaViewModel(UIDocument uiDoc)
        {
            this.UiDoc = uiDoc;
            this.Doc = this.UiDoc.Document;
            List<Element> allSelectedElement = DoorsAndWindowsUtils.GetAllDoorAndWindows(Doc, false);
            List<DoorWinParaExtension> allParams = new List<DoorWinParaExtension>();
            foreach (Element element in allSelectedElement)
            {
                // Parameters are read from each instance's type element, not from the instance
                // itself.
                Element eleType = Doc.GetElement(element.GetTypeId());
                List<Parameter> allParameters = ParameterUtils.GetElementParameters(eleType, false);
                foreach (Parameter parameter in allParameters)
                {
                    DoorWinParaExtension paraExtension = new DoorWinParaExtension(parameter);
                    // This check relies on DoorWinParaExtension.Equals; the comparer-based
                    // Distinct below catches anything it lets through, including the fixed names
                    // added next.
                    if (!allParams.Any(p => p.Equals(paraExtension)))
                    {
                        allParams.Add(paraExtension);
                    }
                }
            }

            
            //Add first add params
            allParams.Add(new DoorWinParaExtension("Type Mark"));
            allParams.Add(new DoorWinParaExtension("Family Name"));
            allParams.Add(new DoorWinParaExtension("Code"));
            allParams.Add(new DoorWinParaExtension("Height"));
            allParams.Add(new DoorWinParaExtension("Width"));

            // Distinct removes a fixed name that was already gathered from a type, and sorting by
            // Name places the fixed names among the rest rather than first.
            allParams = allParams.Distinct(new DoorWinParaEqualityComparer()).OrderBy(p => p.Name).ToList();
            AllParameter = new ObservableCollection<DoorWinParaExtension>(allParams);
            AllParameterFull = AllParameter.Select(p => p).ToList();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Moves the selected parameters to the add list, up to 15 items in total there. Example:
        /// with 13 already added and 4 selected, the first 2 in SelectedParameter order move and
        /// the other 2 stay in AllParameter.
        /// </summary>
        internal void AddToAddBar()
        {
            //DIsplay selected to Other bar
            List<DoorWinParaExtension> displayed = new List<DoorWinParaExtension>();
            foreach (DoorWinParaExtension para in SelectedParameter)
            {
                if (AllParameterToAdd.Count < 15)
                {
                    AllParameterToAdd.Add(para);
                    displayed.Add(para);
                }
                else
                {
                    break;
                }
            }

            //Remove Added element
            if (displayed.Any())
            {
                // Removal happens after the loop over SelectedParameter and only for the items
                // actually moved.
                foreach (DoorWinParaExtension para in displayed)
                {
                    try
                    {
                        AllParameter.Remove(para);
                    }
                    catch
                    {}
                }
            }

        }

        /// <summary>
        /// Moves every selected item back with no cap, then re-sorts AllParameter by name.
        /// </summary>
        internal void RemoveFromAddBar()
        {
            //DIsplay selected to Other bar
            List<DoorWinParaExtension> temp = new List<DoorWinParaExtension>();
            foreach (DoorWinParaExtension para in SelectedParameterToAdd)
            {
                AllParameter.Add(para);
                temp.Add(para);
            }

            //Remove Added element
            if (temp.Any())
            {
                foreach (DoorWinParaExtension para in temp)
                {
                    try
                    {
                        AllParameterToAdd.Remove(para);
                    }
                    catch
                    { }
                }
            }

            List<DoorWinParaExtension> sortList =
                AllParameter.OrderBy(p => p.Name).ToList();
            // Replacing the collection gives it a new default collection view, so a search filter
            // set by FilteredList on the old one no longer applies until FilteredList runs again.
            AllParameter = new ObservableCollection<DoorWinParaExtension>(sortList);

            OnPropertyChanged(nameof(AllParameter));

        }

        /// <summary>
        /// The filter keeps a parameter when its normalized, lower-cased name begins with the
        /// normalized, lower-cased search text, so this is a prefix match, not a contains match.
        /// </summary>
        internal void FilteredList()
        {
            try
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(AllParameter);
                view.Filter = item =>
                {
                    DoorWinParaExtension p = item as DoorWinParaExtension;
                    return p != null && OnlineFamilyLib.NormalizeText(p.Name).ToLowerInvariant()
                        .StartsWith(OnlineFamilyLib.NormalizeText(SearchText).ToLowerInvariant());
                };
                view.Refresh();
            }
            catch (Exception ex)
            {
                // Any error while building the filter is shown in a message box instead of being
                // thrown.
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }

        }

        #endregion
    }
}
