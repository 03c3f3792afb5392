using System.Collections.ObjectModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;

namespace Ads;

/// <summary>A row of a purge pane: one element, checked to be deleted.</summary>
public class ElementExtensionPurge : ViewModelBase
{
    private bool _isSelected;

    public ElementExtensionPurge(Element element)
    {
        Element = element;
        Name = element.Name;
    }

    public Element Element { get; }
    public string Name { get; }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            _isSelected = value;
            OnPropertyChanged(nameof(IsSelected));
        }
    }
}

public class FilterExtensionPurge(Element element) : ElementExtensionPurge(element);

public class LinePatternExtensionPurge(Element element) : ElementExtensionPurge(element);

public class ParameterExtensionPurge(Element element) : ElementExtensionPurge(element);

/// <summary>
/// What the purge panes share (twins of ViewCleanViewModel): the listed elements of one kind, "unused only",
/// and the deletion of the checked ones in one transaction that deletes the warnings, then a fresh list.
/// </summary>
public abstract class PurgeViewModel<T> : ViewModelBase where T : ElementExtensionPurge
{
    protected readonly Document Doc;
    private bool _isUnUsed;

    protected PurgeViewModel(UIApplication uiApplication) => Doc = uiApplication.ActiveUIDocument.Document;

    public bool IsUnUsed
    {
        get => _isUnUsed;
        set
        {
            _isUnUsed = value;
            OnPropertyChanged(nameof(IsUnUsed));
        }
    }

    /// <summary>The pane's search box: a reload lists only the names that hold it.</summary>
    public string SearchView { get; set; } = "";

    protected ObservableCollection<T> Items { get; private set; } = [];

    protected abstract IEnumerable<Element> GetElements(bool unUsed);
    protected abstract T NewItem(Element element);
    protected abstract void Refresh();

    protected void Load(bool unUsed)
    {
        Items = new ObservableCollection<T>(GetElements(unUsed)
            .Where(e => e.Name.IndexOf(SearchView ?? "", StringComparison.OrdinalIgnoreCase) >= 0).OrderBy(e => e.Name).Select(NewItem));
        OnPropertyChanged("");
    }

    public void PurgeNCommand()
    {
        using (var tran = new Transaction(Doc))
        {
            tran.Start("Delete_Progressing");
            var fho = tran.GetFailureHandlingOptions();
            fho.SetFailuresPreprocessor(new DeleteWarningSuperTB());
            tran.SetFailureHandlingOptions(fho);
            foreach (var item in Items.Where(i => i.IsSelected).ToList())
            {
                try
                {
                    Doc.Delete(item.Element.Id);
                }
                catch
                {
                    // an element Revit refuses to delete stays listed
                }
            }
            tran.Commit();
        }
        Refresh();
    }
}

public class FilterCleanViewModel : PurgeViewModel<FilterExtensionPurge>
{
    public FilterCleanViewModel(UIApplication uiApplication) : base(uiApplication) => GetAllFilters();

    public IEnumerable<FilterExtensionPurge> AllFiltersExtension => Items;
    public void GetAllFilters() => Load(false);

    protected override IEnumerable<Element> GetElements(bool unUsed) =>
        new FilteredElementCollector(Doc).OfClass(typeof(ParameterFilterElement));

    protected override FilterExtensionPurge NewItem(Element element) => new(element);
    protected override void Refresh() => GetAllFilters();
}

public class LineCleanViewModel : PurgeViewModel<LinePatternExtensionPurge>
{
    private bool _isImport;

    public LineCleanViewModel(UIApplication uiApplication) : base(uiApplication) => GetAllLinePatterns(IsImport);

    public bool IsImport
    {
        get => _isImport;
        set
        {
            _isImport = value;
            OnPropertyChanged(nameof(IsImport));
        }
    }

    public IEnumerable<LinePatternExtensionPurge> AllLinePatternsExtension => Items;

    /// <summary>All line patterns, or only those imported from CAD files ("IMPORT-…").</summary>
    public void GetAllLinePatterns(bool isImport) => Load(isImport);

    protected override IEnumerable<Element> GetElements(bool importOnly) =>
        Doc.GetAllLinePatterns().Select(Doc.GetElement)
            .Where(e => !importOnly || e.Name.StartsWith("IMPORT", StringComparison.OrdinalIgnoreCase));

    protected override LinePatternExtensionPurge NewItem(Element element) => new(element);
    protected override void Refresh() => GetAllLinePatterns(IsImport);
}

public class ParameterCleanViewModel : PurgeViewModel<ParameterExtensionPurge>
{
    public ParameterCleanViewModel(UIApplication uiApplication) : base(uiApplication) => GetAllParameters(IsUnUsed);

    public IEnumerable<ParameterExtensionPurge> AllParametersExtension => Items;
    public void GetAllParameters(bool unUsed) => Load(unUsed);

    /// <summary>Unused: no element of the project holds a value of the parameter.</summary>
    protected override IEnumerable<Element> GetElements(bool unUsed)
    {
        var parameters = new FilteredElementCollector(Doc).OfClass(typeof(ParameterElement)).ToList();
        if (!unUsed) return parameters;
        var others = new FilteredElementCollector(Doc)
            .WherePasses(new LogicalOrFilter(new ElementIsElementTypeFilter(false), new ElementIsElementTypeFilter(true)))
            .Where(e => !(e is ParameterElement)).ToList();
        return parameters.Where(p => !others.Any(e => e.LookupParameter(p.Name)?.HasValue == true));
    }

    protected override ParameterExtensionPurge NewItem(Element element) => new(element);
    protected override void Refresh() => GetAllParameters(IsUnUsed);
}

public class RoomCleanViewModel : PurgeViewModel<ElementExtensionPurge>
{
    public RoomCleanViewModel(UIApplication uiApplication) : base(uiApplication) => UpdateLists(IsUnUsed);

    public IEnumerable<ElementExtensionPurge> AllRoomsExtension => Items;
    public ObservableCollection<ElementExtensionPurge> SelectedRoomsExtension { get; set; } = [];
    public void UpdateLists(bool unUsed) => Load(unUsed);

    /// <summary>Unused: rooms that are not placed (no area).</summary>
    protected override IEnumerable<Element> GetElements(bool unUsed) =>
        new FilteredElementCollector(Doc).OfClass(typeof(SpatialElement)).OfType<Room>().Where(r => !unUsed || r.Area == 0);

    protected override ElementExtensionPurge NewItem(Element element) => new(element);
    protected override void Refresh() => UpdateLists(IsUnUsed);
}

public class SchedulesCleanViewModel : PurgeViewModel<ElementExtensionPurge>
{
    public SchedulesCleanViewModel(UIApplication uiApplication) : base(uiApplication) => GetSchedules(IsUnUsed);

    public IEnumerable<ElementExtensionPurge> AllSchedulesExtension => Items;
    public ObservableCollection<ElementExtensionPurge> SelectedSchedulesExtension { get; set; } = [];
    public void GetSchedules(bool unUsed) => Load(unUsed);

    /// <summary>Unused: schedules placed on no sheet.</summary>
    protected override IEnumerable<Element> GetElements(bool unUsed)
    {
        var placed = new FilteredElementCollector(Doc).OfClass(typeof(ScheduleSheetInstance))
            .Cast<ScheduleSheetInstance>().Select(s => s.ScheduleId).ToList();
        return new FilteredElementCollector(Doc).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>()
            .Where(s => !s.IsTemplate && (!unUsed || !placed.Contains(s.Id)));
    }

    protected override ElementExtensionPurge NewItem(Element element) => new(element);
    protected override void Refresh() => GetSchedules(IsUnUsed);
}

public class SheetCleanViewModel : PurgeViewModel<ElementExtensionPurge>
{
    public SheetCleanViewModel(UIApplication uiApplication) : base(uiApplication) => UpdateLists();

    public IEnumerable<ElementExtensionPurge> AllSheetsExtension => Items;
    public ObservableCollection<ElementExtensionPurge> SelectedSheetsExtension { get; set; } = [];
    public void UpdateLists() => Load(false);

    protected override IEnumerable<Element> GetElements(bool unUsed) => SheetUtilsAv.GetAllSheetsAv(Doc);
    protected override ElementExtensionPurge NewItem(Element element) => new(element);
    protected override void Refresh() => UpdateLists();
}

public class CadImportCleanViewModel : PurgeViewModel<ElementExtensionPurge>
{
    public CadImportCleanViewModel(UIApplication uiApplication) : base(uiApplication) => RefreshImports();

    public IEnumerable<ElementExtensionPurge> AllImportedsExtension => Items;
    public ObservableCollection<ElementExtensionPurge> SelectedImportedsExtension { get; set; } = [];
    public void RefreshImports() => Load(false);
    public void DeleteSelectedImports() => PurgeNCommand();

    protected override IEnumerable<Element> GetElements(bool unUsed) =>
        new FilteredElementCollector(Doc).OfClass(typeof(ImportInstance));

    protected override ElementExtensionPurge NewItem(Element element) => new(element);
    protected override void Refresh() => RefreshImports();
}
