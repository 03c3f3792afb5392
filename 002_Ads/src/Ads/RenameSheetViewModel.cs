/*
 * Backs a Revit window for renaming sheets. The constructor picks the scope: the selected sheets,
 * or the whole project when none are selected. Setting either scope flag rebuilds one group of
 * listed sheets through AllSheetView, which filters by SearchSheet and leaves out sheets already
 * in AllSheetsToAdd. Checked sheets then move from that group into AllSheetsToAdd, or back again,
 * and DuplicateSheets copies checked sheets inside one transaction and adds the copies to
 * AllSheetsToAdd. Prefix, suffix and find/replace text are only stored and announced here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads
{
    public class RenameSheetViewModel : ViewModelBase
    {
        /// <summary>
        /// Set once in the constructor; AllSheetView passes Doc to SheetUtilsRns, and
        /// DuplicateSheets opens its transaction on it.
        /// </summary>
        public Document Doc;
        public UIDocument UiDoc;
        private bool _isEntireProjectSheet;
        private bool _isCurrentSelectionSheet;

        private string _searchSheet;
        private string _prefix;
        private string _suffix;
        private string _findValue;
        private string _replaceValue;
        private string _titleMessage;
        /// <summary>
        /// Setting either scope flag rebuilds the sheet list at once through AllSheetView instead
        /// of raising a change notice for the flag, and assigning the same value again still
        /// rebuilds.
        /// </summary>
        public bool IsEntireProjectSheet
        {
            get => _isEntireProjectSheet;
            set
            {
                _isEntireProjectSheet = value;
                AllSheetView();
            }
        }

        public bool IsCurrentSelectionSheet
        {
            get => _isCurrentSelectionSheet;
            set
            {
                _isCurrentSelectionSheet = value;
                AllSheetView();
            }
        }
        /// <summary>
        /// Only raises a notice; the filter takes effect the next time AllSheetView runs.
        /// </summary>
        public string SearchSheet
        {
            get => _searchSheet;
            set
            {
                _searchSheet = value;
                OnPropertyChanged("SearchSheet");
            }
        }
        /// <summary>
        /// DuplicateSheets also uses this as progress text and clears it when done.
        /// </summary>
        public string TitleMessage
        {
            get => _titleMessage;
            set
            {
                _titleMessage = value;
                OnPropertyChanged("TitleMessage");
            }
        }
        /// <summary>
        /// Plain auto-properties, so unlike the string properties here they raise no change notice
        /// when code assigns them.
        /// </summary>
        public bool IsSelectedNumber { get; set; }
        public bool IsSelectedName { get; set; }
        public string Prefix
        {
            get => _prefix;
            set
            {
                _prefix = value;
                OnPropertyChanged("Prefix");
            }
        }
        public string Suffix
        {
            get => _suffix;
            set
            {
                _suffix = value;
                OnPropertyChanged("Suffix");
            }
        }
        public string FindValue
        {
            get => _findValue;
            set
            {
                _findValue = value;
                OnPropertyChanged("FindValue");
            }
        }
        public string ReplaceValue
        {
            get => _replaceValue;
            set
            {
                _replaceValue = value;
                OnPropertyChanged("ReplaceValue");
            }
        }
        public List<View> SelectedViews = new List<View>();
        /// <summary>
        /// Filled by the constructor from the current selection and passed to SheetUtilsRns so that
        /// selection scope can limit the listed sheets.
        /// </summary>
        public List<ViewSheet> SelectedSheets = new List<ViewSheet>();
        /// <summary>
        /// Replaced, not cleared, by each AllSheetView run, after which it holds one group item
        /// whose SheetItems are the listed sheets.
        /// </summary>
        public ObservableCollection<SheetExtensionRns> AllSheetsExtension { get; set; } = new ObservableCollection<SheetExtensionRns>();
        public ObservableCollection<SheetExtensionRns> AllSheetsToAdd { get; set; } = new ObservableCollection<SheetExtensionRns>();
        public ObservableCollection<SheetExtensionRns> SelectedSheetsExtension { get; set; } = new ObservableCollection<SheetExtensionRns>();
        public ObservableCollection<SheetExtensionRns> SelectedSheetsToRename { get; set; } = new ObservableCollection<SheetExtensionRns>();

        /// <summary>
        /// Doc and SelectedSheets must be set before a scope flag, because that flag's setter runs
        /// AllSheetView, which reads both.
        /// </summary>
        public RenameSheetViewModel(UIDocument uidoc)
        {
            Doc = uidoc.Document;
            UiDoc = uidoc;
            TitleMessage = AToolLanguage.GetString("RenameSheetView_TitleMessage");
            // The collector keeps only the selected elements that are ViewSheets, so a selection
            // with no sheets leaves SelectedSheets empty and falls back to whole-project scope.
            if (UiDoc.Selection.GetElementIds().Count > 0)
            {
                SelectedSheets = new FilteredElementCollector(Doc, UiDoc.Selection.GetElementIds())
                    .OfClass(typeof(ViewSheet)).Cast<ViewSheet>().ToList();

            }
            if (!SelectedSheets.Any())
            {
                IsEntireProjectSheet = true;
            }
            else
            {
                IsCurrentSelectionSheet = true;
            }

            IsSelectedName = true;
        }

        /// <summary>
        /// Builds one group item and fills its SheetItems with the sheets of every sheet type that
        /// SheetUtilsRns returns for the current scope, then publishes it as the only entry of
        /// AllSheetsExtension.
        /// </summary>
        internal void AllSheetView()
        {
            var sheetExtensionTypeNameRns = new SheetExtensionRns("AToolRns_");
            var lstViewSheetTypes = SheetUtilsRns.GetAllSheetsTypeRns(Doc, IsCurrentSelectionSheet, SelectedSheets);
            foreach (var type in lstViewSheetTypes)
            {
                var sheetsWithSheetType = SheetUtilsRns.GetAllSheetsWithSheetTypeRns(Doc, type, IsCurrentSelectionSheet, SelectedSheets);

                if (!sheetsWithSheetType.Any())
                {
                    continue;
                }

                foreach (var viewSheet in sheetsWithSheetType)
                {
                    var sheetItem = new SheetExtensionRns(viewSheet);
                    // With no search text, every sheet whose name is not already in AllSheetsToAdd
                    // is listed. Otherwise a sheet is listed when its name or number contains the
                    // text, ignoring case; for example "a1" matches number "A101". A name match is
                    // rejected if that name is already in AllSheetsToAdd, and a number match if
                    // that number is.
                    if (string.IsNullOrEmpty(SearchSheet) && !AllSheetsToAdd.Select(v => v.Name).Contains(sheetItem.Name))
                    {
                        sheetExtensionTypeNameRns.SheetItems.Add(sheetItem);
                    }
                    else if (SearchSheet == null)
                    {
                        // Reached only when SearchSheet is null and the sheet's name is already in
                        // AllSheetsToAdd.
                        continue;
                    }
                    else if (viewSheet.Name.IndexOf(SearchSheet, StringComparison.OrdinalIgnoreCase) >= 0 && !AllSheetsToAdd.Select(v => v.Name).Contains(sheetItem.Name))
                    {
                        sheetExtensionTypeNameRns.SheetItems.Add(sheetItem);
                    }
                    else if (viewSheet.SheetNumber.IndexOf(SearchSheet, StringComparison.OrdinalIgnoreCase) >= 0 && !AllSheetsToAdd.Select(v => v.Number).Contains(sheetItem.Number))
                    {
                        sheetExtensionTypeNameRns.SheetItems.Add(sheetItem);
                    }
                    else if (viewSheet.Name.Contains(SearchSheet.ToLower()) && !AllSheetsToAdd.Select(v => v.Name).Contains(sheetItem.Name))
                    {
                        sheetExtensionTypeNameRns.SheetItems.Add(sheetItem);
                    }
                    else if (viewSheet.SheetNumber.Contains(SearchSheet.ToLower()) && !AllSheetsToAdd.Select(v => v.Number).Contains(sheetItem.Number))
                    {
                        sheetExtensionTypeNameRns.SheetItems.Add(sheetItem);
                    }
                    else if (viewSheet.Name.Contains(SearchSheet.ToLowerInvariant()) && !AllSheetsToAdd.Select(v => v.Name).Contains(sheetItem.Name))
                    {
                        sheetExtensionTypeNameRns.SheetItems.Add(sheetItem);
                    }
                    else if (viewSheet.SheetNumber.Contains(SearchSheet.ToLowerInvariant()) && !AllSheetsToAdd.Select(v => v.Number).Contains(sheetItem.Number))
                    {
                        sheetExtensionTypeNameRns.SheetItems.Add(sheetItem);
                    }
                    else if (viewSheet.Name.Contains(SearchSheet.ToUpper()) && !AllSheetsToAdd.Select(v => v.Name).Contains(sheetItem.Name))
                    {
                        sheetExtensionTypeNameRns.SheetItems.Add(sheetItem);
                    }
                    else if (viewSheet.SheetNumber.Contains(SearchSheet.ToUpper()) && !AllSheetsToAdd.Select(v => v.Number).Contains(sheetItem.Number))
                    {
                        sheetExtensionTypeNameRns.SheetItems.Add(sheetItem);
                    }
                    else if (viewSheet.Name.Contains(SearchSheet.ToUpperInvariant()) && !AllSheetsToAdd.Select(v => v.Name).Contains(sheetItem.Name))
                    {
                        sheetExtensionTypeNameRns.SheetItems.Add(sheetItem);
                    }
                    else if (viewSheet.SheetNumber.Contains(SearchSheet.ToUpperInvariant()) && !AllSheetsToAdd.Select(v => v.Number).Contains(sheetItem.Number))
                    {
                        sheetExtensionTypeNameRns.SheetItems.Add(sheetItem);
                    }
                }
            }
            // A new collection plus the notice lets a bound list pick up the rebuild;
            // AddToPrintsSelected and DuplicateSheets read this single group by position.
            AllSheetsExtension = new ObservableCollection<SheetExtensionRns>();
            AllSheetsExtension.Add(sheetExtensionTypeNameRns);
            OnPropertyChanged("AllSheetsExtension");
        }

        /// <summary>
        /// Moves every checked sheet from the listed group into AllSheetsToAdd.
        /// </summary>
        internal void AddToPrintsAll()
        {
            foreach (var sheetExtensionTypeNameRns in AllSheetsExtension)
            {
                // Iterating a copy lets items be removed from SheetItems inside the loop.
                var IteamDeletes = new List<SheetExtensionRns>(sheetExtensionTypeNameRns.SheetItems);
                foreach (var sheet in IteamDeletes)
                {
                    if (sheet.IsSelected)
                    {
                        AllSheetsToAdd.Add(sheet);
                        sheetExtensionTypeNameRns.SheetItems.Remove(sheet);
                    }
                }
                if (!sheetExtensionTypeNameRns.SheetItems.Any())
                {
                    sheetExtensionTypeNameRns.SheetItems.Remove(sheetExtensionTypeNameRns);
                }
            }
        }

        /// <summary>
        /// Moves the sheets chosen in the rename list back into the listed group, then unchecks the
        /// whole group.
        /// </summary>
        internal void AddToPrintsSelected()
        {
            // Relies on AllSheetView having run, which the constructor ensures through the scope
            // flag.
            var sheetExtensionTypeNameRns = AllSheetsExtension[0];
            var delItemSelectAdd = new List<SheetExtensionRns>(SelectedSheetsToRename);
            foreach (var item in delItemSelectAdd)
            {
                // Any exception is swallowed, so an item that fails to move is skipped and the
                // rest still move.
                try
                {
                    AllSheetsToAdd.Remove(item);
                    sheetExtensionTypeNameRns.SheetItems.Add(item);
                }
                  catch (Exception) { }
            }
            foreach (var sheet in sheetExtensionTypeNameRns.SheetItems.ToList())
            {
                // Unchecks every listed sheet, including ones that were already there.
                sheet.IsSelected = false;
            }
            SelectedSheetsExtension.Clear();
        }

        /// <summary>
        /// Copies each checked sheet with its views and detailing inside one transaction and adds
        /// each copy to AllSheetsToAdd, while the source sheets stay listed but unchecked.
        /// </summary>
        public void DuplicateSheets()
        {
            var transaction = new Transaction(Doc, "Duplicate Sheet");
            transaction.Start("Duplicate Sheet");

            // Counted once, before any copying, from the first group only, for use as the progress
            // denominator.
            var amountTotal = AllSheetsExtension.First().SheetItems.Count(s => s.IsSelected);
            var amount = 0;
            foreach (var sheetExtensionTypeNameRns in AllSheetsExtension)
            {
                var IteamDeletes = new List<SheetExtensionRns>(sheetExtensionTypeNameRns.SheetItems);
                foreach (var sheetExtensionRns in IteamDeletes)
                {
                    if (sheetExtensionRns.IsSelected)
                    {
                        try
                        {
                            var newViewSheet = sheetExtensionRns.ViewSheet.Duplicate(SheetDuplicateOption.DuplicateSheetWithViewsAndDetailing);
                            var viewSheet = (ViewSheet)Doc.GetElement(newViewSheet);
                            if (viewSheet != null)
                            {
                                AllSheetsToAdd.Add(new SheetExtensionRns(viewSheet));
                            }
                            // Unchecking after a successful copy keeps a later run from
                            // duplicating the same sheet again.
                            sheetExtensionRns.IsSelected = false;

                        }
                        catch
                        {
                            // A failed copy is skipped without counting, so with three checked
                            // sheets and one failure the progress ends at 2/3.
                            continue;
                        }
                        amount++;
                        TitleMessage = $"RenameSheetView_DuplicateInfoMessage {amount}/{amountTotal})";
                    }

                }
                if (!sheetExtensionTypeNameRns.SheetItems.Any())
                {
                    sheetExtensionTypeNameRns.SheetItems.Remove(sheetExtensionTypeNameRns);
                }
            }
            // All copies are committed together when the loop ends, after which the progress text
            // is cleared.
            transaction.Commit();
            TitleMessage = "";
        }
    }
}
