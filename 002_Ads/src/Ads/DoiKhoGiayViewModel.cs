/*
 * Backs the title-block swap dialog. The constructor reads the selected sheets and the names of
 * all title block types, and each change of a scope flag rebuilds a one-root tree of sheets.
 * AddSheets moves checked sheets from that tree into the AllSheetsToAdd queue. ChangeTitleBlock
 * then sets every queued sheet's title block to the type named by SelectedTitleBlock in one
 * transaction, reports the counts and moves the queue back under the tree root.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Windows.Forms;
using System.Linq;
using Parameter = Autodesk.Revit.DB.Parameter;
using MessageBox = System.Windows.Forms.MessageBox;
using FamilySymbol = Autodesk.Revit.DB.FamilySymbol;
using FilteredElementCollector = Autodesk.Revit.DB.FilteredElementCollector;
using ViewSheet = Autodesk.Revit.DB.ViewSheet;
using Transaction = Autodesk.Revit.DB.Transaction;


namespace Ads
{
    public partial class DoiKhoGiayViewModel : ViewModelBase
    {
        public Autodesk.Revit.DB.Document Doc;
        public UIDocument UiDoc;
        /// <summary>
        /// Sheets found in the Revit selection when the dialog opened; they limit the tree whenever
        /// IsCurrentSelectionSheet is true.
        /// </summary>
        public List<ViewSheet> SelectedSheets = new List<ViewSheet>();
        public ObservableCollection<SheetExtensiondkg> AllSheetsExtension { get; set; } =
            new ObservableCollection<SheetExtensiondkg>();

        public ObservableCollection<SheetExtensiondkg> AllSheetsToAdd { get; set; } =
            new ObservableCollection<SheetExtensiondkg>();

        public List<SheetExtensiondkg> SelectedSheetsExtension { get; set; } = new List<SheetExtensiondkg>();
        public List<SheetExtensiondkg> SelectedSheetsToAdd { get; set; } = new List<SheetExtensiondkg>();

        public DoiKhoGiayViewModel(UIDocument uidoc)
        {
            Doc = uidoc.Document;
            UiDoc = uidoc;
            // The guard avoids building the collector over an empty id collection, which the Revit
            // API rejects; OfClass then keeps only sheets, so selected views or model elements are
            // dropped.
            if (UiDoc.Selection.GetElementIds().Count > 0)
            {
                SelectedSheets = new FilteredElementCollector(Doc, UiDoc.Selection.GetElementIds())
                    .OfClass(typeof(ViewSheet)).Cast<ViewSheet>().ToList();
            }

            // Each flag setter rebuilds the tree, so construction runs UpdateAllSheetsExtensions
            // twice.
            if (!SelectedSheets.Any()) IsEntireProjectSheet = true;
            else IsCurrentSelectionSheet = true;
            IsEntireProjectSheet = true;


            try
            {
                // Collects title block types (FamilySymbol), not placed instances, so the list
                // offers every loaded title block type by name.
                var allTitleBlocks = new FilteredElementCollector(Doc)
                             .OfClass(typeof(FamilySymbol))
                             .OfCategory(BuiltInCategory.OST_TitleBlocks)
                             .Cast<FamilySymbol>()
                             .ToList();
                AllTitleBlocksSource = new List<string>();
                foreach (var titleBlock in allTitleBlocks)
                {
                    AllTitleBlocksSource.Add(titleBlock.Name);
                }
                // Defaults to the first name; with no title block types, indexing the empty list
                // throws and the catch shows an error message instead.
                SelectedTitleBlock = AllTitleBlocksSource[0];
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("您的项目中不存在图框族构建，请先导入图框族构件",@"提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #region CurrentEntrie
        private bool _isEntireProjectSheet;
        /// <summary>
        /// Setting either scope flag rebuilds the tree at once; the setter raises no change
        /// notification for the flag itself.
        /// </summary>
        public bool IsEntireProjectSheet
        {
            get => _isEntireProjectSheet;
            set
            {
                _isEntireProjectSheet = value;
                UpdateAllSheetsExtensions();
            }
        }
        #endregion
        #region CurrentSelect
        private bool _isCurrentSelectionSheet;
        public bool IsCurrentSelectionSheet
        {
            get => _isCurrentSelectionSheet;
            set
            {
                _isCurrentSelectionSheet = value;
                UpdateAllSheetsExtensions();
            }
        }
        #endregion
        #region SearchSheet
        private string _searchSheet = "";
        /// <summary>
        /// Changing the text only re-notifies the tree binding; the filter itself is applied when
        /// UpdateAllSheetsExtensions runs, as on Enter in the window.
        /// </summary>
        public string SearchSheet
        {
            get => _searchSheet;
            set
            {
                _searchSheet = value;
                OnPropertyChanged(nameof(AllSheetsExtension));
            }
        }
        #endregion
        #region Pop  Title Block
        private string _currentTitleBlock;
        public string CurrentTitleBlock
        {
            get => _currentTitleBlock;
            set
            {
                _currentTitleBlock = value;
                OnPropertyChanged(nameof(CurrentTitleBlock));
            }
        }
        /// <summary>
        /// Names of all title block types; a name shared across families appears more than once,
        /// and ChangeTitleBlock takes the first type whose name matches.
        /// </summary>
        public List<string> AllTitleBlocksSource { get; set; }
        public string SelectedTitleBlock { get; set; }
        #endregion

    }
    public partial class DoiKhoGiayViewModel
    {
        
        /// <summary>
        /// Rebuilds the tree from scratch. For each sheet type the helper returns, it lists that
        /// type's sheets, limited to SelectedSheets when IsCurrentSelectionSheet is true, and keeps
        /// those that pass the search and are not already queued.
        /// </summary>
        public void UpdateAllSheetsExtensions()
        {

            var threadParent = new SheetExtensiondkg("Sheet");
            var results = SheetUtilsTB.GetAllSheetsTypeTB(Doc, IsCurrentSelectionSheet, SelectedSheets);
            foreach (var allSheetsType in results)
            {
                var result2 = SheetUtilsTB.GetAllSheetsWithSheetTypeTB(Doc, allSheetsType, IsCurrentSelectionSheet, SelectedSheets);
                if (!result2.Any()) continue;

                foreach (var viewSheet in result2)
                {
                    var item = new SheetExtensiondkg(viewSheet);
                    // An empty search keeps every sheet not yet queued. Otherwise the
                    // case-insensitive ordinal IndexOf checks match name or number anywhere, e.g.
                    // search "a1" matches number "A101" at index 0; later branches test the text
                    // lowered and raised. Name matches check the queue by name, number matches by
                    // number.
                    if (string.IsNullOrEmpty(SearchSheet) && !AllSheetsToAdd.Select(v => v.Name).Contains(item.Name))
                        threadParent.SheetItems.Add(item);
                    else if (viewSheet.Name.IndexOf(SearchSheet, StringComparison.OrdinalIgnoreCase) >= 0 && !AllSheetsToAdd.Select(v => v.Name).Contains(item.Name))
                        threadParent.SheetItems.Add(item);
                    else if (viewSheet.SheetNumber.IndexOf(SearchSheet, StringComparison.OrdinalIgnoreCase) >= 0 && !AllSheetsToAdd.Select(v => v.Number).Contains(item.Number))
                        threadParent.SheetItems.Add(item);
                    else if (viewSheet.Name.Contains(SearchSheet.ToLower()) && !AllSheetsToAdd.Select(v => v.Name).Contains(item.Name))
                        threadParent.SheetItems.Add(item);
                    else if (viewSheet.SheetNumber.Contains(SearchSheet.ToLower()) && !AllSheetsToAdd.Select(v => v.Number).Contains(item.Number))
                        threadParent.SheetItems.Add(item);
                    else if (viewSheet.Name.Contains(SearchSheet.ToLowerInvariant()) && !AllSheetsToAdd.Select(v => v.Name).Contains(item.Name))
                        threadParent.SheetItems.Add(item);
                    else if (viewSheet.SheetNumber.Contains(SearchSheet.ToLowerInvariant()) && !AllSheetsToAdd.Select(v => v.Number).Contains(item.Number))
                        threadParent.SheetItems.Add(item);
                    else if (viewSheet.Name.Contains(SearchSheet.ToUpperInvariant()) && !AllSheetsToAdd.Select(v => v.Name).Contains(item.Name))
                        threadParent.SheetItems.Add(item);
                    else if (viewSheet.SheetNumber.Contains(SearchSheet.ToUpperInvariant()) && !AllSheetsToAdd.Select(v => v.Number).Contains(item.Number))
                        threadParent.SheetItems.Add(item);
                    else if (viewSheet.Name.Contains(SearchSheet.ToUpper()) && !AllSheetsToAdd.Select(v => v.Name).Contains(item.Name))
                        threadParent.SheetItems.Add(item);
                    else if (viewSheet.SheetNumber.Contains(SearchSheet.ToUpper()) && !AllSheetsToAdd.Select(v => v.Number).Contains(item.Number))
                        threadParent.SheetItems.Add(item);
                }
            }
            // Replacing the collection needs the property change so the bound tree picks up the
            // new instance.
            AllSheetsExtension = new ObservableCollection<SheetExtensiondkg>();
            AllSheetsExtension.Add(threadParent);
            OnPropertyChanged(nameof(AllSheetsExtension));
        }

        /// <summary>
        /// Moves each checked entry from every tree root into the queue.
        /// </summary>
        public void AddSheets()
        {
            foreach (var parent in AllSheetsExtension)
            {
                // Iterates over a copy because entries are removed from SheetItems inside the
                // loop, and enumerating the live collection while removing from it would throw.
                var items = new List<SheetExtensiondkg>(parent.SheetItems);
                foreach (var v in items)
                {
                    if (!v.IsSelected) continue;
                    AllSheetsToAdd.Add(v);
                    parent.SheetItems.Remove(v);
                }

                if (!parent.SheetItems.Any())
                {
                    {
                        parent.SheetItems.Remove(parent);
                    }
                }
            }
        }


        /// <summary>
        /// Looks up the target type by name, then in one transaction sets the type of the first
        /// title block instance found on each queued sheet.
        /// </summary>
        public void ChangeTitleBlock()
        {
            int successCount = 0;
            int failCount = 0;
            var newTitleBlock = new FilteredElementCollector(Doc)
                .OfClass(typeof(FamilySymbol))
                .OfCategory(BuiltInCategory.OST_TitleBlocks)
                .FirstOrDefault(q => q.Name == SelectedTitleBlock) as FamilySymbol;
            using (Transaction t = new Transaction(Doc, "Update Titleblocks"))
            {
                t.Start();
                foreach (var v in AllSheetsToAdd)
                {
                    // Scoped to the sheet view, the collector finds title block instances placed
                    // on that sheet; sheets with none are skipped without being counted.
                    var titleBlock = new FilteredElementCollector(Doc, v.Id)
                        .OfClass(typeof(FamilyInstance))
                        .OfCategory(BuiltInCategory.OST_TitleBlocks)
                        .FirstOrDefault() as FamilyInstance;
                    try
                    {
                        // The preprocessor is attached before Commit, where Revit runs it, so
                        // warnings and errors from the type change do not stop the commit for
                        // dialogs.
                        DeleteWarningSuperTB preproccessor = new DeleteWarningSuperTB();
                        FailureHandlingOptions failureHandlingOptions = t.GetFailureHandlingOptions();
                        failureHandlingOptions.SetFailuresPreprocessor(preproccessor);
                        t.SetFailureHandlingOptions(failureHandlingOptions);
                        // Only a real change counts: three queued sheets, one already on the
                        // chosen type, give 2 successes and 0 failures; a missing target type
                        // leaves both counts at 0.
                        if (titleBlock != null && newTitleBlock != null && titleBlock.Symbol!=newTitleBlock)
                        {
                            titleBlock.Symbol = newTitleBlock;
                            successCount++;
                        }
                    }
                    catch (Exception ex)
                    {

                        failCount++;

                    }
                }

                t.Commit();
            }


            try
            {
                // Moves the processed sheets back under the first tree root; an empty tree throws
                // at the index, and the catch leaves the queue as it is.
                var sheetteam=AllSheetsExtension[0];
                var currentAllSheetsToAdd = new List<SheetExtensiondkg>(AllSheetsToAdd);
                foreach (var v in currentAllSheetsToAdd)
                {
                    AllSheetsToAdd.Remove(v);
                    sheetteam.SheetItems.Add(v);
                }
           
            }
            catch
            {
                //ignore
            }


            foreach (var parent in AllSheetsExtension)
            {
                parent.IsSelected =false;
            }
            System.Windows.Forms.MessageBox.Show(@$"完成替换{successCount}个" + "\n"+ $"失败{failCount}个", AToolLanguage.GetString(@"提示"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
