// Revit stand-in (not Revit): the filters applied to a view, in order, each with its overrides, visibility and
// enabled state; Revit refuses a filter that is not applied (or applied twice) to the view.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class View
    {
        private class AppliedFilter
        {
            public ElementId Id;
            public OverrideGraphicSettings Overrides = new OverrideGraphicSettings();
            public bool Visible = true;
            public bool Enabled = true;
        }

        private readonly List<AppliedFilter> _filters = new List<AppliedFilter>();

        private AppliedFilter Applied(ElementId filterId) =>
            _filters.FirstOrDefault(f => f.Id == filterId)
            ?? throw new Exceptions.ArgumentException("The filter is not applied to this view.");

        // A sheet takes no visibility/graphics overrides, so it has no filters to read.
        public bool AreGraphicsOverridesAllowed() => !(this is ViewSheet);
        public ICollection<ElementId> GetFilters() => AreGraphicsOverridesAllowed() ? _filters.Select(f => f.Id).ToList()
            : throw new Exceptions.InvalidOperationException("The view type does not support Visibility/Graphics Overrides.");
        public IList<ElementId> GetOrderedFilters() => _filters.Select(f => f.Id).ToList();
        public bool IsFilterApplied(ElementId filterId) => _filters.Any(f => f.Id == filterId);

        public void AddFilter(ElementId filterId)
        {
            Document.EnsureModifiable();
            if (!(Document.GetElement(filterId) is FilterElement) || IsFilterApplied(filterId))
                throw new Exceptions.ArgumentException("The filter cannot be added to this view.");
            _filters.Add(new AppliedFilter { Id = filterId });
        }

        public void RemoveFilter(ElementId filterId)
        {
            Document.EnsureModifiable();
            _filters.Remove(Applied(filterId));
        }

        public OverrideGraphicSettings GetFilterOverrides(ElementId filterId) => Applied(filterId).Overrides;
        public bool GetFilterVisibility(ElementId filterId) => Applied(filterId).Visible;
        public bool GetIsFilterEnabled(ElementId filterId) => Applied(filterId).Enabled;

        public void SetFilterOverrides(ElementId filterId, OverrideGraphicSettings overrides)
        {
            Document.EnsureModifiable();
            Applied(filterId).Overrides = overrides;
        }

        public void SetFilterVisibility(ElementId filterId, bool visible)
        {
            Document.EnsureModifiable();
            Applied(filterId).Visible = visible;
        }

        public void SetIsFilterEnabled(ElementId filterId, bool enabled)
        {
            Document.EnsureModifiable();
            Applied(filterId).Enabled = enabled;
        }
    }
}

namespace Autodesk.Revit.UI
{
    public partial class UIApplication
    {
        public event EventHandler<Events.ViewActivatedEventArgs> ViewActivated;
    }
}
