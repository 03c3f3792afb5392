/*
 * Holds the state behind the rename dialog: a tree of views grouped by view type, and a flat queue
 * of views to rename. The constructor picks the scope from the current selection, and each scope
 * flag change rebuilds the tree through UpdateAllViewsExtensions. AddViews and DuplicateViews move
 * checked leaves into AllViewsToRename, and RemoveViews sends picked ones back. evt computes
 * NewName from the text fields, and evs writes the names to the model and returns every queued
 * view to the tree. RemoveViews and evs expect AllViewsExtension to hold its single root node.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Ads;

public class RenameViewViewModel : ViewModelBase
{
    private bool _isEntireProject;
    private bool _isCurrentSelection;
    private string _searchView;

    public Document Doc;
    /// <summary>
    /// Views found in the selection at construction. This list is empty when no view was selected,
    /// and in that case the whole-project scope is chosen.
    /// </summary>
    public List<View> SelectedViews = new List<View>();
    public UIDocument UiDoc;
    private string _prefix;
    private string _suffix;
    private string _findValue;
    private string _replaceValue;
    /// <summary>
    /// Bound tree: one root node whose children are view-type groups, whose children in turn are
    /// view leaves. Each rebuild replaces the collection rather than clearing it.
    /// </summary>
    public ObservableCollection<ViewExtensionRnv> AllViewsExtension { get; set; } =
        new ObservableCollection<ViewExtensionRnv>();

    public ObservableCollection<ViewExtensionRnv> SelectedViewsExtension { get; set; } =
        new ObservableCollection<ViewExtensionRnv>();

    /// <summary>
    /// Queue of leaves waiting to be renamed. A tree rebuild hides any view whose Name appears
    /// here, and evs empties the queue.
    /// </summary>
    public ObservableCollection<ViewExtensionRnv> AllViewsToRename { get; set; } =
        new ObservableCollection<ViewExtensionRnv>();
    /// <summary>
    /// RemoveViews moves the items held here back into the tree.
    /// </summary>
    public ObservableCollection<ViewExtensionRnv> SelectedViewsToRename { get; set; } =
        new ObservableCollection<ViewExtensionRnv>();

    public RenameViewViewModel(UIDocument uidoc)
    {
        Doc = uidoc.Document;
        UiDoc = uidoc;

        // Only view elements of the selection are kept; the OfClass filter drops any other
        // selected elements.
        if (UiDoc.Selection.GetElementIds().Count > 0)
        {
            SelectedViews = new FilteredElementCollector(Doc, UiDoc.Selection.GetElementIds())
                .OfClass(typeof(View)).Cast<View>().ToList();
        }

        // Setting either flag runs UpdateAllViewsExtensions, so the tree is already built when the
        // constructor returns. Only the chosen flag becomes true.
        if (!SelectedViews.Any()) IsEntireProject = true;
        else IsCurrentSelection = true;
    }
    public bool IsEntireProject
    {
        get => _isEntireProject;
        // Rebuilds the tree on every assignment, whether true or false. The scope of that rebuild
        // is decided by IsCurrentSelection alone.
        set
        {
            _isEntireProject = value;
            UpdateAllViewsExtensions();
        }
    }

    public bool IsCurrentSelection
    {
        get => _isCurrentSelection;
        set
        {
            _isCurrentSelection = value;
            UpdateAllViewsExtensions();
        }
    }

    public string SearchView
    {
        get => _searchView;
        // Does not rebuild the tree; new search text takes effect on the next
        // UpdateAllViewsExtensions call.
        set
        {
            _searchView = value;
            OnPropertyChanged(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("U2VhcmNoVmlldw==")));
        }
    }
    public string Prefix
    {
        get => _prefix;
        set
        {
            _prefix = value;
            OnPropertyChanged(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("UHJlZml4")));
        }
    }

    public string Suffix
    {
        get => _suffix;
        set
        {
            _suffix = value;
            OnPropertyChanged(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("U3VmZml4")));
        }
    }

    public string FindValue
    {
        get => _findValue;
        set
        {
            _findValue = value;
            OnPropertyChanged(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("RmluZFZhbHVl")));
        }
    }

    public string ReplaceValue
    {
        get => _replaceValue;
        set
        {
            _replaceValue = value;
            OnPropertyChanged(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("UmVwbGFjZVZhbHVl")));
        }
    }

    /// <summary>
    /// Builds a fresh tree: a root, one group per view type from ViewUtilsRnv, and under each group
    /// the views of that type that pass the search filter and are not already queued (compared by
    /// Name). Groups left empty are then dropped, so the Schedule group appears only when there are
    /// schedules.
    /// </summary>
    public void UpdateAllViewsExtensions()
    {
        var root = new ViewExtensionRnv(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("")));

        var viewtypes = ViewUtilsRnv.GetAllViewsTypeRnv(Doc, IsCurrentSelection, SelectedViews);

        foreach (var viewType in viewtypes)
            root.ViewItems.Add(new ViewExtensionRnv(viewType));

        foreach (var item in root.ViewItems)
        {
            var views = ViewUtilsRnv.GetAllViewsWithViewTypeRnv(Doc, item.ViewType, IsCurrentSelection, SelectedViews);
            foreach (var view in views)
            {
                var viewItem = new ViewExtensionRnv(view);
                // With no search text, every unqueued view is listed. Otherwise the
                // case-insensitive match below decides; for example, search "lev" keeps "Level 1".
                if (string.IsNullOrEmpty(SearchView))
                {
                    if (!AllViewsToRename.Select(v => v.Name).Contains(viewItem.Name))
                        item.ViewItems.Add(viewItem);
                    continue;
                }
                if (view.Name.IndexOf(SearchView, StringComparison.OrdinalIgnoreCase) >= 0 && !AllViewsToRename.Select(v => v.Name).Contains(viewItem.Name)) item.ViewItems.Add(viewItem);
                else if (view.Name.Contains(SearchView.ToUpper()) && !AllViewsToRename.Select(v => v.Name).Contains(viewItem.Name)) item.ViewItems.Add(viewItem);
                else if (view.Name.Contains(SearchView.ToLower()) && !AllViewsToRename.Select(v => v.Name).Contains(viewItem.Name)) item.ViewItems.Add(viewItem);
                else if (view.Name.Contains(SearchView.ToUpperInvariant()) && !AllViewsToRename.Select(v => v.Name).Contains(viewItem.Name)) item.ViewItems.Add(viewItem);
                else if (view.Name.Contains(SearchView.ToLowerInvariant()) && !AllViewsToRename.Select(v => v.Name).Contains(viewItem.Name)) item.ViewItems.Add(viewItem);
            }
        }
        // Iterates over a copy, because removing from root.ViewItems while enumerating it would
        // throw.
        var removeView = new List<ViewExtensionRnv>(root.ViewItems);
        foreach (var item in removeView)
        {
            if (!item.ViewItems.Any()) root.ViewItems.Remove(item);
        }
        // A new collection instance is assigned and then announced, so bindings switch to the
        // rebuilt tree.
        AllViewsExtension = new ObservableCollection<ViewExtensionRnv>();
        AllViewsExtension.Add(root);
        OnPropertyChanged(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("QWxsVmlld3NFeHRlbnNpb24=")));
    }

    /// <summary>
    /// Moves every checked leaf into the rename queue and removes it from its group; a group that
    /// becomes empty is removed from the root. The loops walk copies of the child lists so the
    /// originals can be changed during the loop.
    /// </summary>
    public void AddViews()
    {
        foreach (var root in AllViewsExtension)
        {
            var listItem = root.ViewItems.ToList();

            foreach (var item in listItem)
            {
                var viewsList = new List<ViewExtensionRnv>(item.ViewItems);
                foreach (var view in viewsList)
                {
                    if (!view.IsSelected) continue;
                    AllViewsToRename.Add(view);
                    item.ViewItems.Remove(view);
                }
                if (!item.ViewItems.Any()) root.ViewItems.Remove(item);
            }
        }
    }


    /// <summary>
    /// Duplicates each checked view with its detailing inside one transaction and queues the copy
    /// for renaming. The original is unchecked and stays in the tree. A view that fails to
    /// duplicate is skipped without notice.
    /// </summary>
    public void DuplicateViews()
    {
        Transaction transaction = new Transaction(Doc, System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("RHVwbGljYXRlVmlld3M=")));
        transaction.Start(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("RHVwbGljYXRlVmlld3M=")));
        foreach (var root in AllViewsExtension)
        {
            var listItem = root.ViewItems.ToList();
            foreach (var item in listItem)
            {
                var viewsList = new List<ViewExtensionRnv>(item.ViewItems);
                foreach (var view in viewsList)
                {
                    if (!view.IsSelected) continue;
                    try
                    {
                        var eledulpicate = Doc.GetElement(view.View.Duplicate(ViewDuplicateOption.WithDetailing)) as View;
                        AllViewsToRename.Add(new ViewExtensionRnv(eledulpicate));
                        view.IsSelected = false;
                    }
                    catch { }
                }
                if (!item.ViewItems.Any()) root.ViewItems.Remove(item);
                item.IsSelected = false;
            }
            transaction.Commit();
            
        }
    }
    
    /// <summary>
    /// Sends the items picked in the queue back to the tree. Any view type with no group left in
    /// the root first gets a new empty group, deduplicated by view type. Each item is then appended
    /// to the group whose Name equals its view type text. The same item objects are reused, so
    /// their Name is the one read when they were created.
    /// </summary>
    public void RemoveViews()
    {
        var allViewRoot = AllViewsExtension[0];
        var allViewRootList = allViewRoot.ViewItems.ToList();

        var currentView = new List<ViewExtensionRnv>(SelectedViewsToRename);
        var deletedItem = new List<ViewExtensionRnv>();
        foreach (var item in currentView)
        {
            AllViewsToRename.Remove(item);
            var flag = false;
            foreach (var item2 in allViewRootList)
            {
                if (item2.ViewType.ToString().Equals(item.ViewType.ToString()))
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                var _item = new ViewExtensionRnv(item.ViewType);
                deletedItem.Add(_item);
            }
        }
        // Two returned views of the same type would each create a group; Distinct keeps one of
        // them, comparing by view type text.
        var _deletedItem = deletedItem.Distinct(new EqualityComparerRnv()).ToList();
        foreach (var item in _deletedItem)
        {
            allViewRoot.ViewItems.Add(item);
        }

        // This snapshot is taken after the new groups were added, so every returned item now has a
        // matching group.
        var allViewRoot1 = AllViewsExtension[0];
        var allViewRootList1 = allViewRoot1.ViewItems.ToList();
        foreach (var item in currentView)
        {
            foreach (var item2 in allViewRootList1)
            {
                if (item2.Name.Equals(item.ViewType.ToString()))
                {
                    item2.ViewItems.Add(item);
                    item.IsSelected = false;
                    break;
                }
            }
        }
        foreach (var item in allViewRootList1)
        {
            item.IsSelected = false;
        }
        SelectedViewsExtension.Clear();
    }

    /// <summary>
    /// Applies NewName to every queued view in two transactions, then empties the queue back into
    /// the tree and clears the text fields. An item with no NewName is written back with its
    /// current Name. Errors from individual views are swallowed, so one failure does not stop the
    /// rest.
    /// </summary>
    internal void evs()
    {
            using Transaction transaction = new Transaction(Doc);
            transaction.Start(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("eDE=")));
            foreach (var item in AllViewsToRename)
            {
                try
                {
                    if (!string.IsNullOrEmpty(item.NewName))
                    {
                        // The first pass gives each renamed view a temporary name: NewName plus a
                        // number from 111 to 998. This frees every old name, so in the second pass
                        // a view can take a name that another queued view held before.
                        Random random = new Random();
                        var taochuoirandom = random.Next(111, 999).ToString();
                        item.View.get_Parameter(BuiltInParameter.VIEW_NAME).Set(
                           $"{item.NewName}{taochuoirandom}");
                    }
                    else
                    {
                        item.View.get_Parameter(BuiltInParameter.VIEW_NAME).Set(item.Name);
                    }
                }
                catch
                {
                    // ignored
                }
            }
            transaction.Commit();
            // The second pass writes the final names. For example, views "A" and "B" being swapped
            // become "B123" and "A456" after the first pass, then "B" and "A" here.
            using var transaction2 = new Transaction(Doc);
            transaction2.Start(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("eDI=")));
            foreach (var item in AllViewsToRename)
            {
                try
                {
                    if (!string.IsNullOrEmpty(item.NewName))
                    {
                        item.View.get_Parameter(BuiltInParameter.VIEW_NAME).Set(item.NewName);
                    }
                    else
                    {
                        item.View.get_Parameter(BuiltInParameter.VIEW_NAME).Set(item.Name);
                    }
                }
                catch
                {
                    // ignored
                }
            }
            transaction2.Commit();
        // Same regrouping as RemoveViews, applied to the whole queue. Groups are matched by Name,
        // which equals the view type text for group nodes.
        var allViewRoot = AllViewsExtension[0];
        var allViewRootList = allViewRoot.ViewItems.ToList();

        var currentView = new List<ViewExtensionRnv>(AllViewsToRename);
        var deletedItem = new List<ViewExtensionRnv>();
        foreach (var item in currentView)
        {
            AllViewsToRename.Remove(item);
            var flag = false;
            foreach (var item2 in allViewRootList)
            {
                if (item2.Name.Equals(item.ViewType.ToString()))
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                var _item = new ViewExtensionRnv(item.ViewType);
                deletedItem.Add(_item);
            }
        }
        var _deletedItem = deletedItem.Distinct(new EqualityComparerRnv()).ToList();
        foreach (var item in _deletedItem)
        {
            allViewRoot.ViewItems.Add(item);
        }


        var allViewRoot1 = AllViewsExtension[0];
        var allViewRootList1 = allViewRoot1.ViewItems.ToList();
        foreach (var item in currentView)
        {
            foreach (var item2 in allViewRootList1)
            {
                if (item2.Name.Equals(item.ViewType.ToString()))
                {
                    // A new node is built from the view so its Name shows the renamed value rather
                    // than the old text held by the queued item.
                    ViewExtensionRnv view = new ViewExtensionRnv(item.View);
                    item2.ViewItems.Add(view);
                    view.IsSelected = false;
                    break;
                }
            }
        }
        foreach (var item in AllViewsExtension)
        {
            item.IsSelected = false;
        }
        // Resets the four text fields after the rename.
        FindValue = ReplaceValue = Suffix = Prefix =System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(""));
    }

    /// <summary>
    /// Computes the preview NewName for each queued view by joining prefix, current name and
    /// suffix, then replacing every FindValue occurrence with ReplaceValue. For example, Name
    /// "Level 1", Prefix "A-", no suffix, Find "Level" and Replace "L" give "A-L 1". The
    /// replacement runs over the joined text, so it can also change the prefix or suffix. Nothing
    /// is written to the model here; evs does that.
    /// </summary>
    internal void evt()
    {
        foreach (var item in AllViewsToRename)
        {
            try
            {
                // A null prefix or suffix concatenates as empty, so with both unset NewName equals
                // Name.
                item.NewName = Prefix + item.Name + Suffix;
                if(!string.IsNullOrEmpty(FindValue))
                {
                    if(item.NewName == item.Name)
                    {
                        item.NewName = item.Name.Replace(FindValue, ReplaceValue); 
                    }
                    else
                    {
                        item.NewName = item.NewName.Replace(FindValue, ReplaceValue);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
