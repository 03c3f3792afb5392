/*
 * Builds a two-level tree of the active Revit document's views, with one root, a node per view
 * type and the views of that type beneath it, and deletes the views the user checked. LoadViews
 * fills AllViewsExtension using the SearchView text, the unused-only flag and the names in
 * AllViewsToDelete, then raises a change notification so the bound tree redraws.
 * DeleteSelectedViews walks that same tree inside one transaction, prunes deleted nodes and
 * emptied type groups, rebuilds the tree through LoadViews before committing, and reports the
 * counts in a message box.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;

namespace Ads;

public class ViewCleanViewModel : ViewModelBase
{
    /// <summary>
    /// Document of the active UI document when the view model was built; every query and deletion
    /// runs against it.
    /// </summary>
    private readonly Document Doc;


    private string _searchView = "";
    private bool _isUnUsed;

    public string SearchView
    {
        get => _searchView;
        set
        {
            _searchView = value;
            OnPropertyChanged(nameof(SearchView));
        }
    }

    public bool IsUnUsed
    {
        get => _isUnUsed;
        set
        {
            _isUnUsed = value;
            OnPropertyChanged(nameof(IsUnUsed));
        }
    }

    public List<View> SelectedViews = [];
    public ObservableCollection<ViewExtensionRnv> AllViewsExtension { get; set; } = [];
    public ObservableCollection<ViewExtensionRnv> SelectedViewsExtension { get; set; } = [];
    /// <summary>
    /// Views whose names appear here are kept out of the tree on every load; matching is by name,
    /// not element id.
    /// </summary>
    public ObservableCollection<ViewExtensionRnv> AllViewsToDelete { get; set; } = [];

    public ViewCleanViewModel(UIApplication uiApplication)
    {
        Doc = uiApplication.ActiveUIDocument.Document;
        IsUnUsed = false;
        LoadViews(IsUnUsed);
    }

    internal void LoadViews(bool unUsed)
    {
        // Any exception leaves AllViewsExtension unchanged and shows nothing to the user.
        try
        {
            // Root node; each child is one view type, and each grandchild is one view of that
            // type.
            var itemRoot = new ViewExtensionRnv("Views");
            var types = ViewUtilsRnv.GetAllViewsTypeRnv(Doc, false, SelectedViews);
            foreach (var t in types)
            {
                itemRoot.ViewItems.Add(new ViewExtensionRnv(t));
            }
            foreach (var item in itemRoot.ViewItems)
            {
                var views = ViewUtilsRnv.GetAllViewsWithViewTypeRnv(Doc, item.ViewType, false, SelectedViews);
                var listViews = new List<View>();
                // Gathers every view placed on any sheet; only the unUsed check below reads this
                // list.
                foreach (var sheet in SheetUtilsAv.GetAllSheetsAv(Doc))
                {
                    foreach (var id in sheet.GetAllPlacedViews())
                    {
                        var view = Doc.GetElement(id) as View;
                        listViews.Add(view!);
                    }
                }
                foreach (var view in views)
                {
                    // With unUsed set, a view whose id matches any sheet-placed view is skipped,
                    // so only views on no sheet remain.
                    if (unUsed)
                    {
                        //Check view don't exit in sheet.
                        if (listViews.Count(v => v.Id == view.Id) > 0)
                        {
                            continue;
                        }
                    }

                    var itemView = new ViewExtensionRnv(view);
                    // A view is added by the first branch that matches: empty search text, or a
                    // name that contains the text ignoring case (e.g. "lev" matches "Level 1");
                    // the later branches test upper- and lower-cased forms of the text. In every
                    // branch, a name already in AllViewsToDelete keeps the view out.
                    if (string.IsNullOrEmpty(SearchView) && !AllViewsToDelete.Select(v => v.Name).Contains(itemView.Name))
                    {
                        item.ViewItems.Add(itemView);
                    }
                    else if (view.Name.IndexOf(SearchView, StringComparison.OrdinalIgnoreCase) >= 0 && !AllViewsToDelete.Select(v => v.Name).Contains(itemView.Name))
                    {
                        item.ViewItems.Add(itemView);
                    }
                    else if (view.Name.Contains(SearchView.ToUpper()) && !AllViewsToDelete.Select(v => v.Name).Contains(itemView.Name))
                    {
                        item.ViewItems.Add(itemView);
                    }
                    else if (view.Name.Contains(SearchView.ToLower()) && !AllViewsToDelete.Select(v => v.Name).Contains(itemView.Name))
                    {
                        item.ViewItems.Add(itemView);
                    }
                    else if (view.Name.Contains(SearchView.ToUpperInvariant()) && !AllViewsToDelete.Select(v => v.Name).Contains(itemView.Name))
                    {
                        item.ViewItems.Add(itemView);
                    }
                    else if (view.Name.Contains(SearchView.ToLowerInvariant()) && !AllViewsToDelete.Select(v => v.Name).Contains(itemView.Name))
                    {
                        item.ViewItems.Add(itemView);
                    }
                }
            }
            // Loops over a copy because empty type groups are removed from itemRoot.ViewItems
            // inside the loop.
            var list = new List<ViewExtensionRnv>(itemRoot.ViewItems);
            foreach (var item in list)
            {
                if (!item.ViewItems.Any()) itemRoot.ViewItems.Remove(item);
            }
            // The collection is replaced rather than changed in place, so the explicit
            // notification is what makes the binding pick up the new tree.
            AllViewsExtension = [itemRoot];
            OnPropertyChanged(nameof(AllViewsExtension));
        }
        catch
        {
            // ignored
        }
    }

    internal void DeleteSelectedViews()
    {
        try
        {
            var countSuccess = 0;
            var countError = 0;
            var mesError = "Errors:\r\n";
            // All deletions share one transaction; the DeleteWarningSuperTB preprocessor is
            // attached before any Delete call so it receives failures raised during the batch.
            var tran = new Transaction(Doc);
            tran.Start("Delete_Progressing");
            var fho = tran.GetFailureHandlingOptions();
            fho.SetFailuresPreprocessor(new DeleteWarningSuperTB());
            tran.SetFailureHandlingOptions(fho);
            foreach (var views in AllViewsExtension)
            {
                var itemView = views;
                // Both levels are copied to lists so nodes can be removed from the live
                // collections during iteration.
                var listChildren = itemView.ViewItems.ToList();
                foreach (var children in listChildren)
                {
                    var listChildren1 = new List<ViewExtensionRnv>(children.ViewItems);
                    foreach (var view in listChildren1)
                    {
                        if (view.IsSelected)
                        {
                            try
                            {
                                Doc.Delete(view.View.Id);
                                children.ViewItems.Remove(view);
                                countSuccess += 1;
                            }
                            catch (Exception exception)
                            {
                                // An exception whose message is exactly "CantDeleteViewType"
                                // counts as a success, and any other message counts as an error
                                // and is added to the report; in both cases the node stays in the
                                // tree.
                                if (!exception.Message.Equals("CantDeleteViewType"))
                                {
                                    countError += 1;
                                    mesError += "\r\n" + exception.Message + "\n";
                                }
                                else
                                {
                                    countSuccess += 1;
                                }
                            }
                        }

                    }
                    // A type group left with no views is dropped from the root.
                    if (!children.ViewItems.Any())
                    {
                        itemView.ViewItems.Remove(children);
                    }
                }
            }
            // refresh
            LoadViews(IsUnUsed);
            // Reached only after the reload; an exception before this point skips Commit and goes
            // to the outer catch.
            tran.Commit();
            if (countSuccess == 0 && countError == 0)
            {
                return;
            }
            string mes;
            if (countError > 0)
            {
                // Counts are joined directly to the key strings; e.g. 3 deleted and 1 failed gives
                // "Delete_SuccessCount3Delete_FailedCount1" followed by the collected errors.
                mes = "Delete_SuccessCount" + countSuccess + "Delete_FailedCount" + countError + "\r\n" + mesError;
            }
            else
            {
                mes = "Delete_SuccessCount" + countSuccess + "Delete_FailedCount";
            }
            MessageBox.Show(mes, AToolLanguage.GetString("Delete_Result"), MessageBoxButton.OK, MessageBoxImage.Information);
        }
        catch (Exception ex)
        {
            MessageBox.Show("Delete_FailedCount" + ex.Message, AToolLanguage.GetString("Delete_Result"), MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
