/*
 * Wraps either a Revit sheet or a named group with no sheet as a bindable item. Its setters raise
 * change notifications for name, number, current title block and selection. Child items in
 * SheetItems let selecting a group select everything under it.
 */
using System.Collections.ObjectModel;
using Autodesk.Revit.DB;

namespace Ads;

public class SheetExtensiondkg : ViewModelBase
{
    public Document Doc;
    private bool _isSelected;
    private string _name;
    private string _number;
    private string _currenttitleBlocks;
    public ViewSheet ViewSheet { get; set; }
    public ObservableCollection<SheetExtensiondkg> SheetItems { get; set; }
    public ElementId Id { get; set; }
    public string TitleBlocks { get; set; }
    public string CurrentTitleBlock
    {
        get => _currenttitleBlocks;
        set
        {
            _currenttitleBlocks = value;
            OnPropertyChanged(EncodeHelper.Base64DecryptFromString("Q3VycmVudFRpdGxlQmxvY2s="));
        }
    }
    public string Number
    {
        get => _number;
        set
        {
            _number = value;
            OnPropertyChanged(EncodeHelper.Base64DecryptFromString("TnVtYmVy"));
        }
    }
    public string Name
    {
        get => _name;
        set { _name = value; OnPropertyChanged(EncodeHelper.Base64DecryptFromString("TmFtZQ==")); }
    }
    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            _isSelected = value;
            // Pushes the same value to every child, and each child's setter repeats this for its
            // own children, so a whole subtree follows one toggle; earlier individual choices in
            // that subtree are overwritten.
            foreach (var x in SheetItems)
            {
                x.IsSelected = value;
            }
            OnPropertyChanged(EncodeHelper.Base64DecryptFromString("SXNTZWxlY3RlZA=="));
        }
    }

    public SheetExtensiondkg(ViewSheet sheet)
    {
        // SheetItems must exist before IsSelected is assigned below, because that setter iterates
        // it and would throw on null.
        SheetItems = [];
        ViewSheet = sheet;
        Name = sheet.get_Parameter(BuiltInParameter.SHEET_NAME).AsString();
        Number = sheet.get_Parameter(BuiltInParameter.SHEET_NUMBER).AsString();
        Id = sheet.Id;
        IsSelected = false;
    }
    public SheetExtensiondkg(string name)
    {
        SheetItems = [];
        Name = name;
        IsSelected = false;
    }
}
