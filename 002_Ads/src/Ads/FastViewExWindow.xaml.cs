/*
 * Runs a Revit external command that gathers every view and sheet in the active document and shows
 * them in a window as a tree grouped by view type. FastViewCmd passes a check on its own type
 * name, then builds a FastViewViewModel inside a transaction group, and the view model's
 * constructor does all the work. The constructor registers a FastViewHandler as an external event,
 * builds the tree, and then either raises an already open window or shows a new one. The tree is
 * made of FastViewExtension nodes: each view type gets a group node with a count and a colour, and
 * each view or sheet gets a leaf whose icon shows whether it is placed on a sheet.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Autodesk.Revit.UI.Selection;
using Ads;
using MaterialDesignThemes.Wpf;
using System.IO;
using Window = System.Windows.Window;
using System.Net.Http;
using Revit = Autodesk.Revit.UI;
using System.Windows.Interop;

namespace Ads
{
    [Transaction(TransactionMode.Manual)]
    public class FastViewCmd : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The loader is disposed when Execute returns, on both the cancelled path and the
            // success path.
            using (AssemblyLoader loader = new AssemblyLoader())
            {
                bool? flag = LicenseUtils.awx(this.GetType().Name);
                // A false result returns Cancelled before the document is touched or any window is
                // created.
                if (!flag.Value)
                {
                    return Result.Cancelled;
                }

                // Get the application
                UIApplication uiApp = commandData.Application;
                UIDocument uidoc = uiApp.ActiveUIDocument;

                // The group collects any transactions started while the view model is built, so
                // Assimilate merges them into one undo entry and RollBack discards them.
                using (TransactionGroup transactionGroup = new TransactionGroup(uidoc.Document))
                {
                    transactionGroup.Start();
                    try
                    {
                        // The constructor collects the data and opens the window, so the instance
                        // is not needed here. The window is opened with the non-blocking WPF Show,
                        // so control returns and the group is assimilated while the window stays
                        // open.
                        var folderViewModel = new FastViewViewModel(uidoc);
                    }
                    catch (Exception)
                    {
                        if (transactionGroup.HasStarted())
                        {
                            transactionGroup.RollBack();
                            return Result.Cancelled;
                        }
                    }
                    transactionGroup.Assimilate();
                }
                // This second call runs only on the success path, after the group has been
                // assimilated.
                LicenseUtils.awy(this.GetType().Name);
                return Result.Succeeded;
            }
        }
    }

    public class FastViewViewModel : ViewModelBase
    {
        public Document Doc;
        public UIDocument UiDoc;
        /// <summary>
        /// Starts empty and is passed to the utility queries with the "current selection" flag set
        /// to false, so those queries search the whole document instead.
        /// </summary>
        public System.Collections.Generic.List<View> SelectedViews = new System.Collections.Generic.List<View>();
        public ExternalEvent ExEvent { get; set; }

        /// <summary>
        /// SetPaperSheet replaces this collection with a new instance on each rebuild instead of
        /// clearing it.
        /// </summary>
        public ObservableCollection<FastViewExtension> AllViewsExtension { get; set; } = new ObservableCollection<FastViewExtension>();
        private bool _isEntireProject;
        private bool _isCurrentSelection;
        private bool _isEntireProjectSheet;
        private bool _isCurrentSelectionSheet;
        private string _searchView;
        private string _searchSheet;

        /// <summary>
        /// The order matters here. The handler gets its back-reference before anything can raise
        /// the event, and SetPaperSheet fills AllViewsExtension before Setup hands this view model
        /// to a new window.
        /// </summary>
        public FastViewViewModel(UIDocument uidoc)
        {
            DialogHost Dphost = new DialogHost();
            bool isDialogShown = Dphost.IsOpen;
            var vModelHandler = new FastViewHandler();
            ExEvent = ExternalEvent.Create(vModelHandler);
            vModelHandler.ViewModel = this;
            Doc = uidoc.Document;
            UiDoc = uidoc;
            SetPaperSheet();
            Setup();
        }

        /// <summary>
        /// Scans the main window titles of all running processes. If one matches the tool's title,
        /// that window is brought forward and no second window is created, although the tree data
        /// has already been rebuilt by then.
        /// </summary>
        internal void Setup()
        {
            Process[] processes = Process.GetProcesses();

            foreach (var item in processes)
            {
                if (item.MainWindowTitle.Equals(new AConstraint().FastViewTitle))
                {
                    WindowHelperUtils.BringProcessToFront(new AConstraint().FastViewTitle);
                    return;
                }
            }
            var receiptWindow = new FastViewWindow(this);
            receiptWindow.Show();
        }

        /// <summary>
        /// Produces one entry per placement: one for each schedule instance on a sheet, plus one
        /// for each view placed on each sheet. A schedule placed on two sheets therefore appears
        /// twice, which is harmless because callers only test for membership.
        /// </summary>
        internal List<ViewOnSheetExt> GetAllView()
        {
            List<ViewOnSheetExt> myViewOnSheetExts = new List<ViewOnSheetExt> ();
            // get all schedule
            myViewOnSheetExts.AddRange(Doc.GetAllScheduleOnSheets());

            // get all view
            foreach (var sheet in SheetUtilsAv.GetAllSheetsAv(this.Doc))
            {
                myViewOnSheetExts.AddRange(sheet.GetAllPlacedViews().Select(v => new ViewOnSheetExt(Doc, v, sheet.Id)).ToList());
            }

            return myViewOnSheetExts;
        }

        /// <summary>
        /// Builds one group per view type found in the whole document, then one final "Sheet"
        /// group. For example, if FloorPlan has 3 views and 2 of them are placed, the group reads "
        /// Floor Plan" with count "     3)" in Red, and two children use ava.png while one uses
        /// ava_unck.png.
        /// </summary>
        internal void SetPaperSheet()
        {
            try
            {
                var viewOnSheets = GetAllView();
                AllViewsExtension = new ObservableCollection<FastViewExtension>();
                var viewtypelist = ViewUtilsAv.GetAllViewsTypeAv(Doc, false, SelectedViews);
                foreach (var item in viewtypelist)
                {
                    var viewtypeList = ViewUtilsAv.GetAllViewsWithViewTypeAv(Doc, item, false, SelectedViews);
                    var viewtypeExtension = new FastViewExtension(item, viewtypeList.Count);

                    foreach (var view in viewtypeList)
                    {
                        // This is a linear search over all placements for each view, so the cost
                        // grows with views × placements.
                        if (viewOnSheets.Any(v => v.ViewId.Equals(view.Id)))
                        {
                            var viewItem = new FastViewExtension(view, true);
                            viewtypeExtension.ViewItems.Add(viewItem);
                        }
                        else
                        {
                            var viewItem = new FastViewExtension(view, false);
                            viewtypeExtension.ViewItems.Add(viewItem);
                        }
                    }
                    AllViewsExtension.Add(viewtypeExtension);
                }

                var sheets = SheetUtilsAv.GetAllSheetsAv(Doc);
                var sheetExtension = new FastViewExtension(ViewType.DrawingSheet, sheets.Count);
                foreach (var item in sheets)
                {
                    var viewItem = new FastViewExtension(item);
                    sheetExtension.ViewItems.Add(viewItem);
                }
                AllViewsExtension.Add(sheetExtension);
                // Raised after the collection is replaced so that bindings pick up the new
                // instance.
                OnPropertyChanged();
            }
            catch
            {
            }

        }
    }


    /// <summary>
    /// Serves as the external event handler created by FastViewViewModel. ViewModel is assigned
    /// right after ExternalEvent.Create, and GetName supplies the event's name from AConstraint.
    /// </summary>
    public class FastViewHandler : IExternalEventHandler
    {
        public FastViewViewModel ViewModel;
        public void Execute(UIApplication app)
        {
            try
            {

            }
            catch (Exception ex)
            {
                _ = MessageBox.Show(new AConstraint().Error + ex.ToString(), "ATOOL_DEV", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public string GetName()
        {
            return new AConstraint().FastViewName;
        }
    }

    /// <summary>
    /// A single node type serves for group nodes and leaves, built by three constructors: a view
    /// leaf, a sheet leaf, and a view-type group with a count. ViewItems is created in every
    /// constructor, so it is never null.
    /// </summary>
    public class FastViewExtension : ViewModelBase
    {
        public View View { get; set; }
        public ViewType ViewType { get; set; }
        private bool _isSelected;
        private string _name;
        private string _color;
        private string _viewCount;
        private string _imagePath;

        public ObservableCollection<FastViewExtension> ViewItems { get; set; }
        public ElementId Id { get; set; }
        public string Name { get => _name; set { _name = value; OnPropertyChanged(); } }
        public string Color { get => _color; set { _color = value; OnPropertyChanged(); } }
        public string ViewCount { get => _viewCount; set { _viewCount = value; OnPropertyChanged(); } }
        public string ImagePath { get => _imagePath; set { _imagePath = value; OnPropertyChanged(); } }

        public FastViewExtension(View view, bool onSheet)
        {
            var constraint = new AConstraint(null);
            ViewItems = new ObservableCollection<FastViewExtension>();
            View = view;
            Id = view.Id;
            // The leaf label is the VIEW_NAME parameter prefixed with two spaces, which indents it
            // under the group names that use three spaces.
            Name = "  " + view.get_Parameter(BuiltInParameter.VIEW_NAME).AsString();
            ViewType = view.ViewType;
            // The flag, computed by SetPaperSheet from the placement list, picks a placed
            // (ava.png) or unplaced (ava_unck.png) icon.
            if (onSheet)
            {
                ImagePath = System.IO.Path.Combine(constraint.ImageFolder, "ava.png");
            }
            else
            {
                ImagePath = System.IO.Path.Combine(constraint.ImageFolder, "ava_unck.png");
            }
        }

        public FastViewExtension(ViewSheet sheet)
        {
            var constraint = new AConstraint(null);
            ViewItems = new ObservableCollection<FastViewExtension>();
            View = sheet;
            Id = sheet.Id;
            // A sheet numbered A101 and named Plan is labelled "  A101 - Plan".
            Name = "  " + sheet.SheetNumber + " - " + sheet.Name;
            ImagePath = System.IO.Path.Combine(constraint.ImageFolder, "sheet", "icons8-sheet-65.png");
        }

        /// <summary>
        /// Known view types get a readable label with three leading spaces. Any other type falls
        /// back to its enum name with two spaces, for example "  AreaPlan".
        /// </summary>
        public FastViewExtension(ViewType viewType, int count)
        {
            var constraint = new AConstraint(null);
            ViewItems = new ObservableCollection<FastViewExtension>();
            if (viewType == ViewType.ThreeD)
            {
                Name = "   3D View";
            }
            else if (viewType == ViewType.CeilingPlan)
            {
                Name = "   Ceiling Plan";
            }
            else if (viewType == ViewType.FloorPlan)
            {
                Name = "   Floor Plan";
            }
            else if (viewType == ViewType.Elevation)
            {
                Name = "   Elevation";
            }
            else if (viewType == ViewType.Section)
            {
                Name = "   Section";
            }
            else if (viewType == ViewType.Detail)
            {
                Name = "   Detail View";
            }
            else if (viewType == ViewType.DraftingView)
            {
                Name = "   Drafting View";
            }
            else if (viewType == ViewType.EngineeringPlan)
            {
                Name = "   Engineering Plan";
            }
            else if (viewType == ViewType.Legend)
            {
                Name = "   Legend";
            }
            else if (viewType == ViewType.Schedule)
            {
                Name = "   Schedule";
            }
            else if (viewType == ViewType.DrawingSheet)
            {
                Name = "   Sheet";
            }
            else
            {
                Name = "  " + viewType.ToString();
            }
            ViewType = viewType;
            
            // The icon is looked up as viewType/<enum name>.png, for example
            // viewType/FloorPlan.png. If that file is absent, viewType/default.png is used
            // instead.
            ImagePath = System.IO.Path.Combine(constraint.ImageFolder, "viewType", viewType.ToString() + ".png");
            if (!System.IO.File.Exists(ImagePath))
            {
                ImagePath = System.IO.Path.Combine(constraint.ImageFolder, "viewType", "default.png");
            }

            // A count of 3 gives "     3)". A zero count is shown LightGray and any other count
            // Red.
            ViewCount = "     " + count.ToString() + ")";
            if (count == 0)
            {
                Color = "LightGray";
            }
            else
            {
                Color = "Red";
            }
        }
    }
}
