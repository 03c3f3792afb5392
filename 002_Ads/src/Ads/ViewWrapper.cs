/*
 * Provides tree-node wrappers for views and Revit API query helpers for collecting views, view
 * types and schedules placed on sheets. ViewExtensionAv is a bindable node whose selection
 * cascades down to all of its children. ViewOnSheetExt records one placement of a view or schedule
 * on a sheet. ViewUtilsAv collects non-template views and excludes revision schedules by name,
 * either from a supplied selection or from the whole document, and it finds schedule instances on
 * a single sheet or across the document.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Ads
{
    public class ViewExtensionAv : ViewModelBase
    {
        public View View { get; set; }
        public ViewType ViewType { get; set; }
        public ObservableCollection<ViewExtensionAv> ViewItems { get; set; }
        public ElementId Id { get; set; }
        private bool _isSelected;
        private string _name;
        private string _newName;
        private int _num;
        private string _color;
        private string _viewCount;
        private string _imagePath;

        public string Name { get => _name; set { _name = value; OnPropertyChanged(); } }
        public string Color { get => _color; set { _color = value; OnPropertyChanged(); } }
        public string ViewCount { get => _viewCount; set { _viewCount = value; OnPropertyChanged(); } }
        /// <summary>
        /// Setting IsSelected pushes the same value to every child recursively, so selecting a
        /// group selects its whole subtree. ViewItems must therefore exist before the first
        /// assignment.
        /// </summary>
        public bool IsSelected { get => _isSelected; set { _isSelected = value; foreach (var v in ViewItems) { v.IsSelected = value; } OnPropertyChanged(); } }
        public string ImagePath { get => _imagePath; set { _imagePath = value; OnPropertyChanged(); } }

        /// <summary>
        /// Each constructor creates ViewItems before setting IsSelected = false, because the setter
        /// iterates ViewItems and would throw on null. The isView flag picks ava.png over
        /// sheet.png.
        /// </summary>
        public ViewExtensionAv(View view, bool isView)
        {
            AConstraint a = new AConstraint(null);
            ViewItems = new ObservableCollection<ViewExtensionAv>();
            View = view;
            Id = view.Id;
            Name = view.get_Parameter(BuiltInParameter.VIEW_NAME).AsString();
            ViewType = view.ViewType;
            if (isView)
            {
                ImagePath = System.IO.Path.Combine(a.ImageFolder, "ava.png");
            }
            else
            {
                ImagePath = System.IO.Path.Combine(a.ImageFolder, "sheet.png");
            }
            IsSelected = false;
        }

        /// <summary>
        /// A name-only node, with View and Id left null and ViewType left at its default.
        /// </summary>
        public ViewExtensionAv(string name, bool isView)
        {
            AConstraint a = new AConstraint(null);
            ViewItems = new ObservableCollection<ViewExtensionAv>();
            Name = name;
            if (isView)
            {
                ImagePath = System.IO.Path.Combine(a.ImageFolder, "ava.png");
            }
            else
            {
                ImagePath = System.IO.Path.Combine(a.ImageFolder, "sheet.png");
            }
            IsSelected = false;
        }

        /// <summary>
        /// A group node labelled with the raw enum name, with no View or Id.
        /// </summary>
        public ViewExtensionAv(ViewType viewType, bool isView)
        {
            AConstraint a = new AConstraint(null);
            ViewItems = new ObservableCollection<ViewExtensionAv>();
            Name = viewType.ToString();
            ViewType = viewType;
            if (isView)
            {
                ImagePath = System.IO.Path.Combine(a.ImageFolder, "ava.png");
            }
            else
            {
                ImagePath = System.IO.Path.Combine(a.ImageFolder, "sheet.png");
            }
            IsSelected = false;
        }
    }

    public class ViewOnSheetExt
    {
        public ElementId ViewId { get; set; }
        /// <summary>
        /// Resolved once with doc.GetElement at construction and kept as a plain Element.
        /// </summary>
        public Element View { get; set; }
        public ElementId SheetId { get; set; }

        public ViewOnSheetExt(Document doc, ElementId viewId, ElementId sheetId)
        {
            ViewId = viewId;
            View = doc.GetElement(viewId);
            SheetId = sheetId;
        }
    }

    public static class ViewUtilsAv
    {
        /// <summary>
        /// Casts every element in the Views and Schedules categories to View. It drops templates
        /// and any element whose name contains "&lt;Revision Schedule&gt;".
        /// </summary>
        public static List<View> GetAllViewsAv(this Document doc)
        {
            List<BuiltInCategory> listBuiltInCategory = new List<BuiltInCategory>();
            listBuiltInCategory.Add(BuiltInCategory.OST_Views);
            listBuiltInCategory.Add(BuiltInCategory.OST_Schedules);
            ElementMulticategoryFilter multicategoryFilter = new ElementMulticategoryFilter(listBuiltInCategory);
            return new FilteredElementCollector(doc)
              .WherePasses(multicategoryFilter)
              .Cast<View>()
              .Where(view => !view.IsTemplate)
              .Where(v => !v.Name.Contains("<Revision Schedule>"))
              .ToList();
        }

        /// <summary>
        /// The selection path reads types straight from selectedViews with no category filter. The
        /// document path only queries OST_Views, so Schedule is added explicitly because schedules
        /// live in OST_Schedules. Duplicates are removed with EqualityComparerAv before sorting
        /// with AToolComparerAv.
        /// </summary>
        public static List<ViewType> GetAllViewsTypeAv(Document doc, bool iscurentSelected, List<View> selectedViews)
        {
            List<ViewType> viewTypes;
            if (iscurentSelected)
            {
                viewTypes = selectedViews
                             .Where(view => !view.IsTemplate)
                             .Select(view => view.ViewType)
                             .ToList();
            }
            else
            {
                viewTypes = new FilteredElementCollector(doc)
                                   .OfCategory(BuiltInCategory.OST_Views)
                                   .Cast<View>()
                                   .Where(view => !view.IsTemplate)
                                   .Select(view => view.ViewType)
                                   .ToList();
            }

            viewTypes.Add(ViewType.Schedule);
            viewTypes = viewTypes.Distinct(new EqualityComparerAv()).ToList();
            viewTypes.Sort(new AToolComparerAv());
            return viewTypes;
        }

        /// <summary>
        /// Types are compared through their enum strings, which matches on the same enum value. The
        /// document path uses GetAllViewsAv, which includes schedules, so the Schedule group added
        /// by GetAllViewsTypeAv receives its views here.
        /// </summary>
        public static List<View> GetAllViewsWithViewTypeAv(Document doc, ViewType viewType, bool iscurentSelected, List<View> selectedViews)
        {
            List<View> viewtypeList;
            if (iscurentSelected)
            {
                viewtypeList = selectedViews
                .Where(view => view.ViewType.ToString().Equals(viewType.ToString()))
                .ToList();
            }
            else
            {
                viewtypeList = GetAllViewsAv(doc)
                   .Where(view => view.ViewType.ToString().Equals(viewType.ToString()))
                   .ToList();
            }

            viewtypeList.Sort(new AToolComparerAv());
            return viewtypeList;
        }

        /// <summary>
        /// A collector scoped to the sheet's Id returns only the elements owned by that sheet view.
        /// Instances with an invalid ScheduleId, or ids that do not resolve to a ViewSchedule, are
        /// skipped.
        /// </summary>
        public static List<ViewSchedule> GetSchedulesOnSheet(this ViewSheet viewSheet)
        {
            Document doc = viewSheet.Document;

            FilteredElementCollector collector = new FilteredElementCollector(doc, viewSheet.Id);
            var scheduleInstances = collector
                .OfClass(typeof(ScheduleSheetInstance))
                .ToElements()
                .OfType<ScheduleSheetInstance>()
                .Where(s => !s.Name.Contains("<Revision Schedule>"));

            var schedules = new List<ViewSchedule>();
            foreach (var instance in scheduleInstances)
            {
                var scheduleId = instance.ScheduleId;
                if (scheduleId == ElementId.InvalidElementId) continue;

                var schedule = doc.GetElement(scheduleId) as ViewSchedule;
                if (schedule != null)
                    schedules.Add(schedule);
            }

            return schedules;
        }

        /// <summary>
        /// Uses the same sheet-scoped query and revision-schedule exclusion as GetSchedulesOnSheet,
        /// but returns the placement instances themselves rather than the schedules.
        /// </summary>
        public static List<ScheduleSheetInstance> GetScheduleSheetInstancesOnSheet(this ViewSheet viewSheet)
        {
            Document doc = viewSheet.Document;

            FilteredElementCollector collector = new FilteredElementCollector(doc, viewSheet.Id);
            var scheduleInstances = collector
                .OfClass(typeof(ScheduleSheetInstance))
                .ToElements()
                .OfType<ScheduleSheetInstance>()
                .Where(s => !s.Name.Contains("<Revision Schedule>"))
                .ToList();

            return scheduleInstances;
        }

        /// <summary>
        /// Scans the whole document, and each instance's OwnerViewId becomes the SheetId. A
        /// schedule placed on N sheets yields N entries.
        /// </summary>
        public static List<ViewOnSheetExt> GetAllScheduleOnSheets(this Document doc)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            var scheduleInstances = collector
                .OfClass(typeof(ScheduleSheetInstance))
                .ToElements()
                .OfType<ScheduleSheetInstance>()
                .Where(s => !s.Name.Contains("<Revision Schedule>"));

            List<ViewOnSheetExt> myViewOnSheetExt = new List<ViewOnSheetExt>();
            foreach (var instance in scheduleInstances)
            {
                var scheduleId = instance.ScheduleId;
                if (scheduleId == ElementId.InvalidElementId) continue;

                var schedule = doc.GetElement(scheduleId) as ViewSchedule;
                if (schedule != null)
                    myViewOnSheetExt.Add(new ViewOnSheetExt(doc, schedule.Id, instance.OwnerViewId));
            }

            return myViewOnSheetExt;
        }
    }


}
