// Revit stand-in (not Revit): sheets, schedules, viewports and multi-category filters as plain data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class View
    {
        public View()
        {
            Category = Category.GetCategory(null, BuiltInCategory.OST_Views);
            AddParameter("View Name", StorageType.String, "", BuiltInParameter.VIEW_NAME);
        }

        /// <summary>A view's name is its VIEW_NAME parameter.</summary>
        public override string Name
        {
            get => get_Parameter(BuiltInParameter.VIEW_NAME).AsString();
            set => get_Parameter(BuiltInParameter.VIEW_NAME).Set(value);
        }
    }

    public partial class ViewSheet : View
    {
        public ViewSheet()
        {
            Category = Category.GetCategory(null, BuiltInCategory.OST_Sheets);
            ViewType = ViewType.DrawingSheet;
            AddParameter("Sheet Number", StorageType.String, "", BuiltInParameter.SHEET_NUMBER);
            AddParameter("Sheet Name", StorageType.String, "Unnamed", BuiltInParameter.SHEET_NAME);
        }

        public override string Name
        {
            get => get_Parameter(BuiltInParameter.SHEET_NAME)?.AsString();
            set => get_Parameter(BuiltInParameter.SHEET_NAME)?.Set(value);
        }

        public string SheetNumber
        {
            get => get_Parameter(BuiltInParameter.SHEET_NUMBER).AsString();
            set => get_Parameter(BuiltInParameter.SHEET_NUMBER).Set(value);
        }

        public static ViewSheet Create(Document document, ElementId titleBlockTypeId)
        {
            document.EnsureModifiable();
            var sheet = document.AddElement(new ViewSheet());
            sheet.SheetNumber = "A" + sheet.Id;
            return sheet;
        }

        private IEnumerable<Viewport> Viewports =>
            new FilteredElementCollector(Document).OfType<Viewport>().Where(v => v.SheetId == Id);

        public ISet<ElementId> GetAllPlacedViews() => new HashSet<ElementId>(Viewports.Select(v => v.ViewId));
        public ISet<ElementId> GetAllViewports() => new HashSet<ElementId>(Viewports.Select(v => v.Id));
    }

    public partial class ViewSchedule : View
    {
        public ViewSchedule()
        {
            Category = Category.GetCategory(null, BuiltInCategory.OST_Schedules);
            ViewType = ViewType.Schedule;
        }
    }

    public partial class Viewport : Element
    {
        public ElementId SheetId => OwnerViewId;
        public ElementId ViewId { get; private set; }

        /// <summary>A view goes on one sheet only; templates, sheets and schedules never go through a viewport.</summary>
        public static bool CanAddViewToSheet(Document document, ElementId viewSheetId, ElementId viewId) =>
            document.GetElement(viewId) is View view && !view.IsTemplate && !(view is ViewSheet) && !(view is ViewSchedule)
            && document.GetElement(viewSheetId) is ViewSheet
            && !new FilteredElementCollector(document).OfType<Viewport>().Any(v => v.ViewId == viewId);

        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point)
        {
            document.EnsureModifiable();
            if (!CanAddViewToSheet(document, viewSheetId, viewId))
                throw new Exceptions.ArgumentException("The view cannot be added to the sheet.");
            return document.AddElement(new Viewport { OwnerViewId = viewSheetId, ViewId = viewId });
        }
    }

    public partial class ScheduleSheetInstance : Element
    {
        public ElementId ScheduleId { get; private set; }

        public static ScheduleSheetInstance Create(Document document, ElementId viewSheetId, ElementId scheduleId, XYZ origin)
        {
            document.EnsureModifiable();
            var schedule = document.GetElement(scheduleId);
            return document.AddElement(new ScheduleSheetInstance
                { OwnerViewId = viewSheetId, ScheduleId = scheduleId, Name = schedule?.Name ?? "" });
        }
    }

    public abstract partial class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
    }

    public partial class ElementMulticategoryFilter : ElementFilter
    {
        private readonly ICollection<BuiltInCategory> _categories;
        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories) => _categories = categories;
        public override bool PassesFilter(Element element) =>
            element.Category != null && _categories.Contains(element.Category.BuiltInCategory);
    }

    public partial class FilteredElementCollector
    {
        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.PassesFilter);
    }
}

namespace Autodesk.Revit.Exceptions
{
    public partial class ArgumentException : ApplicationException
    {
        public ArgumentException(string message) : base(message) { }
    }
}
