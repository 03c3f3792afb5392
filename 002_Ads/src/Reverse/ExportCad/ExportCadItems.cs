using System.Windows.Forms;
using System.Windows.Input;
using Autodesk.Revit.DB;

namespace Ads;

/// <summary>Texts of the DWG merge.</summary>
public static class Strings
{
    public const string AllSheetSetName = "<All sheets>";
    public const string DefaultExportSettingName = "<In-session export setup>";
    public const string SheetRootGroupName = "Sheets";
    public const string ExportCadTitle = "<Merge sheets to DWG>";
    public const string TrimToken = "<";
}

public static class ExportUtils
{
    public static IEnumerable<ExportDWGSettings> GetAllExportDwgSettings(Document doc) =>
        new FilteredElementCollector(doc).OfClass(typeof(ExportDWGSettings)).Cast<ExportDWGSettings>();
}

/// <summary>A sheet set in the combo box; the first one (no set) stands for all sheets.</summary>
public class ViewSheetSetExtension
{
    public ViewSheetSetExtension(ViewSheetSet viewSheetSet) : this(viewSheetSet.Name) => ViewSheetSet = viewSheetSet;
    public ViewSheetSetExtension(string name) => Name = name;

    public ViewSheetSet ViewSheetSet { get; }
    public string Name { get; }
}

/// <summary>A DWG export setup in the combo box; the first one (no setup) uses Revit's default options.</summary>
public class ExportDwgSettingExtension
{
    private readonly ExportDWGSettings _settings;

    public ExportDwgSettingExtension(ExportDWGSettings settings) : this(settings.Name) => _settings = settings;
    public ExportDwgSettingExtension(string name) => Name = name;

    public string Name { get; }
    public DWGExportOptions GetDWGExportOptions() => _settings?.GetDWGExportOptions() ?? new DWGExportOptions();
}

/// <summary>A folder of the project browser's sheet tree.</summary>
public class SheetGroupExtension : ViewModelBase, IBrowserItem
{
    private bool _isExpanded;

    public SheetGroupExtension(string name, SheetGroupExtension parent, int level)
    {
        Name = name;
        ParentGroup = parent;
        Level = level;
    }

    public string Name { get; }
    public SheetGroupExtension ParentGroup { get; }
    public int Level { get; }
    public IList<IBrowserItem> SubItems { get; private set; } = new List<IBrowserItem>();
    public bool IsChecked { get; set; }
    public bool IsVisible { get; set; } = true;

    public bool IsExpanded
    {
        get => _isExpanded;
        set
        {
            _isExpanded = value;
            OnPropertyChanged();
        }
    }

    /// <summary>Folders first, then the sheets by number, in the browser's order, down the tree.</summary>
    public void SortSheets(SortOrder order)
    {
        foreach (var group in SubItems.OfType<SheetGroupExtension>()) group.SortSheets(order);
        var groups = SubItems.OfType<SheetGroupExtension>().OrderBy(g => g.Name).Cast<IBrowserItem>();
        var sheets = SubItems.OfType<SheetExportExtension>().OrderBy(s => s.DisplayName).Cast<IBrowserItem>();
        if (order == SortOrder.Descending)
        {
            groups = groups.Reverse();
            sheets = sheets.Reverse();
        }
        SubItems = groups.Concat(sheets).ToList();
    }
}

/// <summary>A sheet of the tree, checked to be merged.</summary>
public class SheetExportExtension : ViewModelBase, IBrowserItem
{
    private bool _isChecked;

    public SheetExportExtension(ViewSheet sheet, SheetGroupExtension group)
    {
        ViewSheet = sheet;
        Group = group;
    }

    public ViewSheet ViewSheet { get; }
    public SheetGroupExtension Group { get; }
    public ElementId Id => ViewSheet.Id;
    public string DisplayName => ViewSheet.SheetNumber + " - " + ViewSheet.Name;
    public bool IsVisible { get; set; } = true;

    public bool IsChecked
    {
        get => _isChecked;
        set
        {
            _isChecked = value;
            OnPropertyChanged();
        }
    }

    public void ExpandParents()
    {
        for (var group = Group; group != null; group = group.ParentGroup) group.IsExpanded = true;
    }
}

/// <summary>What a viewport shows and where, to put the view on another sheet the same way.</summary>
public class ViewportData
{
    private readonly ElementId _typeId;
    private readonly XYZ _center;

    public ViewportData(Viewport viewport)
    {
        ViewId = viewport.ViewId;
        _typeId = viewport.GetTypeId();
        _center = viewport.GetBoxCenter();
    }

    public ElementId ViewId { get; set; }

    public void SetTo(Viewport viewport)
    {
        viewport.ChangeTypeId(_typeId);
        viewport.SetBoxCenter(_center);
    }
}

public class RelayCommand<T>(Action<T> execute, Predicate<T> canExecute) : ICommand
{
    public event EventHandler CanExecuteChanged
    {
        add => CommandManager.RequerySuggested += value;
        remove => CommandManager.RequerySuggested -= value;
    }

    public bool CanExecute(object parameter) => canExecute((T)parameter);
    public void Execute(object parameter) => execute((T)parameter);
}
