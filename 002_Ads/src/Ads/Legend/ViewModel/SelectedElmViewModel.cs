/*
 * Builds the list of door and window legend entries that a view binds to, taken either from the
 * doors and windows in the user's current Revit selection or from the whole project. The
 * constructor calls GetAllDataSelection, which collects the selected doors and windows hosted in
 * basic or stacked walls and then turns on one of the two mode flags. Each flag setter calls
 * RefreshUi, which rebuilds AllDoorWinLegend for the active mode, removes duplicates and sorts the
 * entries by TypeMark. DoorAndWindowsSelection must be filled before a flag is set, because
 * RefreshUi reads it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    public class SelectedElmViewModel : ViewModelBase
    {
        public UIDocument UiDoc;
        public Document Doc;

        #region Properties

        public ObservableCollection<DoorWinLegendExtension>
            AllDoorWinLegend { get; set; } = new ObservableCollection<DoorWinLegendExtension>();

        public ObservableCollection<DoorWinLegendExtension>
            SelectedDoorWinLegend { get; set; } = new ObservableCollection<DoorWinLegendExtension>();

        private bool _isEntireProject;

        /// <summary>
        /// Every set, true or false, triggers a full RefreshUi; when both flags are true the
        /// project list replaces the selection list, because that branch runs last.
        /// </summary>
        public bool IsEntireProject
        {
            get{ return _isEntireProject;}
            set
            {
                _isEntireProject = value;
                RefreshUi();
            }
        }

        private bool _isCurrentSelection;
        

        public bool IsCurrentSelection
        {
            get{ return _isCurrentSelection;}
            set
            {
                _isCurrentSelection = value;
                RefreshUi();
            }
        }
        
        private List<DoorWinLegendExtension>
            _doorAndWWindowSelection;

        public List<DoorWinLegendExtension> DoorAndWindowsSelection
        {
            get { return _doorAndWWindowSelection; }
            set
            {
                _doorAndWWindowSelection = value;
                OnPropertyChanged(nameof(AllDoorWinLegend));
            }
        }
        public SelectedElmViewModel(UIDocument uiDoc)
        {
            UiDoc = uiDoc;
            Doc = UiDoc.Document;
            GetAllDataSelection();
        }

        #endregion

        #region Methods

        internal void GetAllDataSelection()
        {
            // Starts empty so that with nothing selected the method falls through to
            // entire-project mode.
            DoorAndWindowsSelection = new List<DoorWinLegendExtension>();
            if (UiDoc.Selection.GetElementIds().Count > 0)
            {
                var doorWinCats = new List<BuiltInCategory>();
                doorWinCats.Add(BuiltInCategory.OST_Windows);
                doorWinCats.Add(BuiltInCategory.OST_Doors);
                var doorWinCatFilter = new ElementMulticategoryFilter(doorWinCats);
                ICollection<ElementId> allSelectIds = UiDoc.Selection.GetElementIds();
                // The collector is limited to the selected ids, so only selected family instances
                // in the door or window categories remain; the Where then drops those whose host
                // is null or whose wall kind is neither Basic nor Stacked, so curtain walls are
                // excluded.
                DoorAndWindowsSelection = new FilteredElementCollector(Doc, allSelectIds)
                    .OfClass(typeof(FamilyInstance))
                    .WherePasses(doorWinCatFilter).Select(e => new DoorWinLegendExtension(Doc, e))
                    .Where(e => e.Host != null && (e.Host.WallType.Kind == WallKind.Basic ||
                                                   e.Host.WallType.Kind == WallKind.Stacked)).ToList();
            }

            // Example: selecting only a door hosted in a curtain wall leaves the list empty, so
            // project mode is chosen instead of selection mode.
            if (!DoorAndWindowsSelection.Any())
            {
                IsEntireProject = true;
            }
            else
            {
                IsCurrentSelection = true;
            }

        }

        internal void RefreshUi()
        {
            if (IsCurrentSelection)
            {
                // Repeats are dropped first by the class's own equality, then Distinct with
                // DoorWinLegendEqualityComparer collapses entries that comparer treats as equal,
                // so one row remains per group.
                List<DoorWinLegendExtension> allDoorWins = new List<DoorWinLegendExtension>();
                foreach (DoorWinLegendExtension doorWinLegendExtension in DoorAndWindowsSelection)
                {
                    if (!allDoorWins.Contains(doorWinLegendExtension))
                    {
                        allDoorWins.Add(doorWinLegendExtension);
                    }
                }

                AllDoorWinLegend = new ObservableCollection<DoorWinLegendExtension>(allDoorWins
                   .Distinct(new DoorWinLegendEqualityComparer()).OrderBy(d=>d.TypeMark).ToList());
            }

            if (IsEntireProject)
            {
                // The project list uses the same host rule as the selection branch, so both modes
                // show only doors and windows in basic or stacked walls.
                List<DoorWinLegendExtension> eleLink= DoorsAndWindowsUtils.GetAllDoorAndWindows(Doc,false).Select(e => new DoorWinLegendExtension(Doc, e))
                       .Where(e => e.Host != null && (e.Host.WallType.Kind == WallKind.Basic ||
                                                      e.Host.WallType.Kind == WallKind.Stacked)).ToList();
                List<DoorWinLegendExtension> clearList=new List<DoorWinLegendExtension>();
                foreach (var ele in eleLink)
                {
                    if (!clearList.Contains(ele))
                    {
                        clearList.Add(ele);
                    }
                }
                AllDoorWinLegend =
                    new ObservableCollection<DoorWinLegendExtension>(clearList
                       .Distinct(new DoorWinLegendEqualityComparer()).OrderBy(d=>d.TypeMark).ToList());
            }
            // A new collection is assigned on each refresh, so this notification is what makes the
            // bound view pick it up.
            OnPropertyChanged(nameof(AllDoorWinLegend));
        }

        #endregion
    }
}
