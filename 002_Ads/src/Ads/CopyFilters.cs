/*
 * Backs a Revit window that copies view filters from one source view to other views or view
 * templates, and adds, removes, shows or hides, and enables or disables filters on that source.
 * The constructor takes the active document, then Run loads the view-type lists and sets the
 * active view as the source. Setting the source loads its filter list. Setting template mode picks
 * a view type, and that setter fills the list of target views. Every edit acts on the source's
 * template when it has one and on the view itself otherwise. Each public action opens its own
 * transaction, except CopySelectedFilters, which runs inside the caller's transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using MessageBox = System.Windows.Forms.MessageBox;
using View = Autodesk.Revit.DB.View;

namespace Ads
{
    /// <summary>
    /// Bound to the window: the property setters trigger each other (source view → template →
    /// filter list, mode → view type → target list), so setting one property can rebuild several
    /// collections.
    /// </summary>
    public class CopyFiltersViewModel : ViewModelBase
    {
        /// <summary>
        /// Set in the constructor from the active UI document; every query and transaction below
        /// uses Doc.
        /// </summary>
        public UIApplication UiApp;
        public UIDocument UiDoc;
        public Document Doc;

        /// <summary>
        /// Passed to CopyFiltersLib.GetFilters; Run sets it before the first source assignment,
        /// which needs it.
        /// </summary>
        public string RevitVer { get; set; }

        private View _sSelectedViewFrom;
        /// <summary>
        /// The source view; assigning it reloads everything that depends on it.
        /// </summary>
        public View SelectedViewFrom 
        { 
            get => _sSelectedViewFrom; 
            set 
            { 
                _sSelectedViewFrom = value; 
                try
                {
                    // A null assignment, as RefreshView does, only stores the null and raises the
                    // notification, with no lookups.
                    if (SelectedViewFrom != null)
                    {
                        SelectedViewFromString = SelectedViewFrom.Title;
                    }
                    if (SelectedViewFrom != null)
                    {
                        ElementId v = SelectedViewFrom.ViewTemplateId;
                        if (v != null)
                        {
                            // The template is found from the view's template id;
                            // CopySelectedFilters, RemoveSelectedFilter and the edit methods all
                            // prefer this template over the view.
                            SelectedViewTemplateFrom = Doc.GetElement(v) as View;
                        }
                        AllFiltersOfView = new ObservableCollection<CopyFiltersExtension>();
                        // Filters come from the template when there is one, because that is where
                        // the view's filter settings are read and written.
                        if (SelectedViewTemplateFrom != null) 
                            AllFiltersOfView = CopyFiltersLib.GetFilters(SelectedViewTemplateFrom, RevitVer);
                        else AllFiltersOfView = CopyFiltersLib.GetFilters(SelectedViewFrom, RevitVer);
                        // An empty property name tells WPF that all properties changed, so every
                        // binding on the window refreshes.
                        OnPropertyChanged("");
                    }
                }
                catch { }
                OnPropertyChanged("");
            } 
        }

        private string _sSelectedViewFromString;
        public string SelectedViewFromString 
        { 
            get => _sSelectedViewFromString; 
            set 
            { 
                _sSelectedViewFromString = value; 
                OnPropertyChanged("");
            } 
        }

        private View _sSelectedViewTemplateFrom;
        /// <summary>
        /// Keeps the display string in step with the template: an empty string when there is none,
        /// otherwise its title.
        /// </summary>
        public View SelectedViewTemplateFrom 
        { 
            get => _sSelectedViewTemplateFrom; 
            set 
            { 
                _sSelectedViewTemplateFrom = value; 
                if (SelectedViewTemplateFrom == null)
                {
                    SelectedViewTemplateFromString = "";
                }
                else
                {
                    SelectedViewTemplateFromString = SelectedViewTemplateFrom.Title;
                }
                OnPropertyChanged("");
            } 
        }

        private string _sSelectedViewTemplateFromString;
        public string SelectedViewTemplateFromString 
        { 
            get => _sSelectedViewTemplateFromString; 
            set 
            { 
                _sSelectedViewTemplateFromString = value; 
                OnPropertyChanged("");
            } 
        }

        private bool _isViewTemplate;
        /// <summary>
        /// Switches the target list between template types and view/sheet types, then selects the
        /// first entry, and that setter fills AllViewsToCopy. ListViewTemplates and ListViewSheets
        /// must already be loaded, as Run ensures.
        /// </summary>
        public bool IsViewTemplate 
        { 
            get => _isViewTemplate; 
            set 
            { 
                _isViewTemplate = value;
                AllViewTypes = new List<CfViewTypeExtension>();
                AllViewTypes = IsViewTemplate ? ListViewTemplates : ListViewSheets;
                if (AllViewTypes.Any()) 
                    SelectedViewType = AllViewTypes.FirstOrDefault();
                OnPropertyChanged("");
            } 
        }

        private List<CfViewTypeExtension> _allViewTypes;
        public List<CfViewTypeExtension> AllViewTypes
        {
            get => _allViewTypes;
            set { _allViewTypes = value; OnPropertyChanged(""); }
        }

        /// <summary>
        /// Built once in Run by GetViewTypes, with true for templates and false for views and
        /// sheets.
        /// </summary>
        public List<CfViewTypeExtension> ListViewTemplates;
        public List<CfViewTypeExtension> ListViewSheets;

        private CfViewTypeExtension _selectedViewType;
        /// <summary>
        /// Rebuilds AllViewsToCopy from the document each time a type is picked; a null selection
        /// only raises the notification.
        /// </summary>
        public CfViewTypeExtension SelectedViewType
        {
            get => _selectedViewType;
            set
            {
                _selectedViewType = value;
                if (SelectedViewType != null)
                {
                    if (IsViewTemplate)
                    {
                        var views = ViewUtils.GetAllViewTemplates(Doc);
                        if (views.Any())
                        {
                            // The entry named "Tất cả" lists every template, sorted by name, with
                            // no type filter.
                            if (SelectedViewType.Name.Equals("Tất cả"))
                            {
                                AllViewsToCopy = new ObservableCollection<ViewToCopyFiltersExtension>(views.OrderBy(v => v.Name).Select(vt => new ViewToCopyFiltersExtension(vt)));
                            }
                            else
                            {
                                var viewFiltered = new List<ViewToCopyFiltersExtension>();
                                // An entry can cover several ViewTypes: the templates are added
                                // type by type, each group sorted by name, so {FloorPlan, Section}
                                // gives the floor-plan templates A–Z and then the section
                                // templates A–Z.
                                foreach (var vt in SelectedViewType.ListViewType)
                                {
                                    try
                                    {
                                        viewFiltered.AddRange(views.Where(v => v.ViewType.Equals(vt)).OrderBy(v => v.Name).Select(v => new ViewToCopyFiltersExtension(v)));
                                    }
                                    catch { }
                                }
                                // When no template matches, AllViewsToCopy keeps its previous
                                // contents instead of becoming empty.
                                if (viewFiltered.Any())
                                {
                                    AllViewsToCopy = new ObservableCollection<ViewToCopyFiltersExtension>(viewFiltered);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Views come first, sorted by name, then sheets sorted by sheet number. A
                        // type entry keeps only the items whose ViewType equals its single
                        // ViewType.
                        var plans = ViewUtilsAv.GetAllViewsAv(Doc).OrderBy(v => v.Name).Select(vt => new ViewToCopyFiltersExtension(vt)).ToList();
                        var sheets = SheetUtilsAv.GetAllSheetsAv(Doc).OrderBy(s => s.SheetNumber).Select(sh => new ViewToCopyFiltersExtension(sh)).ToList();
                        var all = new List<ViewToCopyFiltersExtension>();
                        all.AddRange(plans);
                        all.AddRange(sheets);
                        if (all.Any())
                        {
                            AllViewsToCopy = SelectedViewType.Name.Equals("Tất cả") ? new ObservableCollection<ViewToCopyFiltersExtension>(all) :
                                new ObservableCollection<ViewToCopyFiltersExtension>(all.Where(v => v.ViewType.Equals(SelectedViewType.ViewType)));
                        }
                    }
                    OnPropertyChanged("");
                }
                OnPropertyChanged("");
            }
        }

        /// <summary>
        /// The source's filters. Each IsSelected flag marks a filter for copy or removal.
        /// </summary>
        public ObservableCollection<CopyFiltersExtension> AllFiltersOfView { get; set; }
            = new ObservableCollection<CopyFiltersExtension>();
        /// <summary>
        /// The edit methods read each item's Visibility and Enabled values and write them to the
        /// source.
        /// </summary>
        public ObservableCollection<CopyFiltersExtension> SelectedFilterToEdit { get; set; }
            = new ObservableCollection<CopyFiltersExtension>();
        public ObservableCollection<ViewToCopyFiltersExtension> AllViewsToCopy { get; set; }
            = new ObservableCollection<ViewToCopyFiltersExtension>();
        public CopyFilterExcute CopyFilterExcute { get; set; }
        public View ViewToOpen { get; set; }
        public ExternalEvent ExEvent { get; set; }
        public string Language { get; set; } = AToolLanguage.GetString("Ads.CopyFilters");
        /// <summary>
        /// The filters RunCommandAddFilter applies to the source; the ones that succeed are also
        /// added to AllFiltersOfView.
        /// </summary>
        public List<CopyFiltersExtension> FilterToAdd { get; set; }
            = new List<CopyFiltersExtension>();

        /// <summary>
        /// Needs an open active document: ActiveUIDocument and its Document are used at once.
        /// </summary>
        public CopyFiltersViewModel(UIApplication uiApp)
        {
            MaterialDesignThemes.Wpf.DialogHost dialog = new MaterialDesignThemes.Wpf.DialogHost();
            bool isOpen = dialog.IsOpen; 
            UiApp = uiApp;
            UiDoc = uiApp.ActiveUIDocument;
            Doc = UiDoc.Document;
            Run();
        }

        /// <summary>
        /// The order matters: RevitVer and both type lists must exist before the SelectedViewFrom
        /// and IsViewTemplate setters read them.
        /// </summary>
        internal void Run()
        {
            var handler = new CopyFiltersHandler();
            // An ExternalEvent lets a modeless window run Revit API code in a valid context. The
            // handler gets a back-reference so that raising the event can call methods here.
            ExEvent = ExternalEvent.Create(handler);
            handler.ViewModel = this;
            RevitVer = UiApp.Application.VersionNumber;
            ListViewTemplates = CopyFiltersLib.GetViewTypes(Doc, true);
            ListViewSheets = CopyFiltersLib.GetViewTypes(Doc, false);
            SelectedViewFrom = Doc.ActiveView;
            IsViewTemplate = true;
        }

        /// <summary>
        /// Needs at least one selected filter and one selected target, and shows a warning
        /// otherwise. It then copies inside one transaction and clears the target selection;
        /// CopySelectedFilters clears each filter's selection.
        /// </summary>
        internal void CopyFilterToViews()
        {
            if (!AllFiltersOfView.Any(f => f.IsSelected == true))
                MessageBox.Show("Vui lòng chọn filters", AToolLanguage.GetString("A.Warn"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else if (!AllViewsToCopy.Any(f => f.IsSelected == true))
                MessageBox.Show("Vui lòng chọn views muốn copy vào", AToolLanguage.GetString("A.Warn"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else
            {
                Transaction t = new Transaction(Doc);
                t.Start("Copy filters to views");
                CopySelectedFilters();
                
                foreach (var f in AllViewsToCopy)
                {
                    f.IsSelected = false;
                }

                MessageBox.Show("Hoàn tất copy", AToolLanguage.GetString("A.Warn"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                t.Commit();
            }
        }

        // The copy itself, inside the caller's transaction: the selected filters with the source's overrides,
        // visibility and enabled state (read from its template when it has one) to each selected view.
        internal void CopySelectedFilters()
        {
            foreach (var f in AllFiltersOfView)
            {
                if (f.IsSelected)
                {
                    try
                    {
                        var filter = f.Filter;
                        // The source settings are read once per filter and reused for every
                        // target, so all targets get identical overrides, visibility and enabled
                        // state.
                        var overrideGraphicSettings = (SelectedViewTemplateFrom ?? SelectedViewFrom).GetFilterOverrides(filter.Id);
                        var visible = (SelectedViewTemplateFrom ?? SelectedViewFrom).GetFilterVisibility(filter.Id);
                        var enabled = (SelectedViewTemplateFrom ?? SelectedViewFrom).GetIsFilterEnabled(filter.Id);

                        foreach (var v in AllViewsToCopy)
                        {
                            if (v.IsSelected)
                            {
                                try
                                {
                                    // The filter is added only when missing, so copying again to a
                                    // view that already has it just overwrites that view's
                                    // settings.
                                    if (!v.View.IsFilterApplied(filter.Id))
                                        v.View.AddFilter(filter.Id);
                                    v.View.SetFilterOverrides(filter.Id, overrideGraphicSettings);
                                    v.View.SetFilterVisibility(filter.Id, visible);
                                    v.View.SetIsFilterEnabled(filter.Id, enabled);
                                    v.UpdateCount();
                                }
                                catch (Exception) { }
                            }
                        }
                        // The filter is deselected even if some targets failed. An exception while
                        // reading the source leaves it selected.
                        f.IsSelected = false;
                    }
                    catch (Exception) { }
                }
            }
        }
        internal void RefreshView()
        {
            // Compares a fresh read of the source's filters with the shown list. For example, 5
            // shown against 6 in the view reloads the source from the active view. Assigning null
            // first and then the view makes the setter run its reload from a clean state.
            if (CopyFiltersLib.GetFilters(SelectedViewFrom, RevitVer).Count != AllFiltersOfView.Count)
            {
                SelectedViewFrom = null;
                SelectedViewFrom = Doc.ActiveView;
            }
        }

        /// <summary>
        /// After confirmation, removes the selected filters from the template if present, else from
        /// the view. Each success and failure is counted: 4 selected with 1 throwing reports 3
        /// removed and 1 failed.
        /// </summary>
        internal void RemoveSelectedFilter()
        {
            if (!AllFiltersOfView.Any(f => f.IsSelected == true))
                MessageBox.Show("Vui lòng chọn filters", AToolLanguage.GetString("A.Warn"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else
            {
                var res = MessageBox.Show("Xác nhận muốn xoá " + AllFiltersOfView.Where(f => f.IsSelected).Count().ToString() + " filter đã chọn?",
                    AToolLanguage.GetString("A.Warn"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == System.Windows.Forms.DialogResult.Yes)
                {
                    Transaction t = new Transaction(Doc);
                    t.Start("Remove filters");
                    int done = 0;
                    int failed = 0;
                    var list = new List<CopyFiltersExtension>();
                    foreach (var f in AllFiltersOfView)
                    {
                        if (f.IsSelected)
                        {
                            try
                            {
                                if (SelectedViewTemplateFrom == null)
                                    SelectedViewFrom.RemoveFilter(f.Filter.Id);
                                else
                                    SelectedViewTemplateFrom.RemoveFilter(f.Filter.Id);
                                // Removed items are collected and dropped from AllFiltersOfView
                                // after the loop, because removing from an ObservableCollection
                                // while enumerating it throws InvalidOperationException.
                                list.Add(f);
                                done++;
                            }
                            catch (Exception)
                            {
                                failed++;
                            }
                        }
                    }

                    if (list.Any())
                    {
                        foreach (var item in list)
                        {
                            AllFiltersOfView.Remove(item);
                        }
                        OnPropertyChanged("");
                        // The source may also be listed among the targets, so its entry's count is
                        // refreshed after its filters change.
                        RefreshViewToCopyCount();
                    }
                    t.Commit();
                    MessageBox.Show("Đã xoá thành công " + done + " filter, thất bại " + failed,
                        AToolLanguage.GetString("A.Warn"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Looks for the source view (views mode) or its template (template mode) among the targets
        /// and calls UpdateCount on it. If there is no match, nothing happens. A null template in
        /// template mode throws and is swallowed.
        /// </summary>
        internal void RefreshViewToCopyCount()
        {
            try
            {
                if (!IsViewTemplate)
                    AllViewsToCopy.FirstOrDefault(v => v.View.Id.Equals(SelectedViewFrom.Id))?.UpdateCount();
                else
                    AllViewsToCopy.FirstOrDefault(v => v.View.Id.Equals(SelectedViewTemplateFrom.Id))?.UpdateCount();
            }
            catch { }
        }

        /// <summary>
        /// Writes each edited item's Visibility to the source in one transaction. Any value other
        /// than true hides the filter. An item that fails is skipped.
        /// </summary>
        internal void EditFilterVisibility()
        {
            Transaction t = new Transaction(Doc);
            t.Start("Edit visibility");
            foreach (var item in SelectedFilterToEdit)
            {
                try
                {
                    if (item.Visibility == true)
                    {
                        if (SelectedViewTemplateFrom != null)
                            SelectedViewTemplateFrom.SetFilterVisibility(item.Filter.Id, true);
                        else SelectedViewFrom.SetFilterVisibility(item.Filter.Id, true);
                    }
                    else
                    {
                        if (SelectedViewTemplateFrom != null)
                            SelectedViewTemplateFrom.SetFilterVisibility(item.Filter.Id, false);
                        else SelectedViewFrom.SetFilterVisibility(item.Filter.Id, false);
                    }
                }
                catch { }
            }
            t.Commit();
        }
        /// <summary>
        /// Same pattern as EditFilterVisibility, but writes the Enabled value with
        /// SetIsFilterEnabled.
        /// </summary>
        public void RunCommandSetEnabled()
        {
            Transaction t = new Transaction(Doc);
            t.Start("Edit enabled");
            foreach (var item in SelectedFilterToEdit)
            {
                try
                {
                    if (item.Enabled == true)
                    {
                        if (SelectedViewTemplateFrom != null)
                            SelectedViewTemplateFrom.SetIsFilterEnabled(item.Filter.Id, true);
                        else SelectedViewFrom.SetIsFilterEnabled(item.Filter.Id, true);
                    }
                    else
                    {
                        if (SelectedViewTemplateFrom != null)
                            SelectedViewTemplateFrom.SetIsFilterEnabled(item.Filter.Id, false);
                        else SelectedViewFrom.SetIsFilterEnabled(item.Filter.Id, false);
                    }
                }
                catch { }
            }
            t.Commit();
        }

        /// <summary>
        /// Adds each queued filter to the template if present, else to the view. A filter is
        /// appended to AllFiltersOfView only when AddFilter succeeds, so the list grows only by the
        /// filters actually applied.
        /// </summary>
        public void RunCommandAddFilter()
        {
            Transaction t = new Transaction(Doc);
            t.Start("Edit visibility");
            foreach (var item in FilterToAdd)
            {
                try
                {
                    if (SelectedViewTemplateFrom == null)
                        SelectedViewFrom.AddFilter(item.Filter.Id);
                    else 
                        SelectedViewTemplateFrom.AddFilter(item.Filter.Id);
                    AllFiltersOfView.Add(item);
                }
                catch { }
            }
            // The notification and the count refresh run before Commit, inside the open
            // transaction.
            OnPropertyChanged("");
            RefreshViewToCopyCount();
            t.Commit();
        }
    }
}
