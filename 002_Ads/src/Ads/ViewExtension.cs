/*
 * Node of the view tree. Depending on the constructor it acts as the root, a view-type group or a
 * view leaf, and its Name and NewName raise change notifications.
 */
using System.Collections.ObjectModel;
using Autodesk.Revit.DB;

namespace Ads;
public class ViewExtensionRnv : ViewModelBase
{
    private bool _isSelected;
    private string _name;
    private string _newName;

    public View View { get; set; }
    public ViewType ViewType { get; set; }
    public ObservableCollection<ViewExtensionRnv> ViewItems { get; set; }
    public ElementId Id { get; set; }

    public string Name
    {
        get => _name;
        set
        {
            _name = value;
            OnPropertyChanged(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("TmFtZQ==")));
        }
    }
    public string NewName
    {
        get => _newName;
        set
        {
            _newName = value;
            OnPropertyChanged(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("TmV3TmFtZQ==")));
        }
    }

    /// <summary>
    /// Checking a node checks every descendant recursively, so ticking a group selects all its
    /// views. ViewItems must exist before this setter runs, which is why each constructor creates
    /// it first.
    /// </summary>
    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            _isSelected = value;
            foreach (var item in ViewItems)
            {
                item.IsSelected = value;
            }
            OnPropertyChanged(System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String("SXNTZWxlY3RlZA==")));
        }
    }
    public ViewExtensionRnv(View view)
    {
        ViewItems = new ObservableCollection<ViewExtensionRnv>();
        View = view;
        Id = view.Id;
        // Name is read from the VIEW_NAME parameter at construction and is not refreshed if the
        // view is renamed later.
        Name = view.get_Parameter(BuiltInParameter.VIEW_NAME).AsString();
        ViewType = view.ViewType;
        IsSelected = false;
    }

    public ViewExtensionRnv(string name)
    {
        ViewItems = new ObservableCollection<ViewExtensionRnv>();
        Name = name;
        IsSelected = false;
    }

    /// <summary>
    /// Group node whose Name is the view type text, which is what the regrouping code in the view
    /// model matches against.
    /// </summary>
    public ViewExtensionRnv(ViewType viewType)
    {
        ViewItems = new ObservableCollection<ViewExtensionRnv>();
        Name = viewType.ToString();
        ViewType = viewType;
        IsSelected = false;
    }
}
