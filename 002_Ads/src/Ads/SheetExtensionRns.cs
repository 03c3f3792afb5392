/*
 * Wraps a Revit sheet, or a node built from a label or a view type, as a bindable list item
 * holding its current and edited name and number plus a selection flag. Each property setter
 * raises change notification. Setting IsSelected pushes the same value down through SheetItems to
 * every nested child, so checking a node checks everything below it.
 */
using System.Collections.ObjectModel;
using Autodesk.Revit.DB;

namespace Ads
{
    public class SheetExtensionRns : ViewModelBase
    {
        private bool _isSelected;
        private string _name;
        private string _number;
        private ViewType sheetType;
        /// <summary>
        /// Hold the user's edited values, kept apart from the Name and Number read from the sheet.
        /// </summary>
        private string _newName;
        private string _newNumber;

        public ViewSheet ViewSheet { get; set; }
        public ObservableCollection<SheetExtensionRns> SheetItems { get; set; }
        public ElementId Id { get; set; }
        public ViewType SheetType { get; set; }

        public string Number
        {
            get { return _number; }
            set
            {
                _number = value;
                OnPropertyChanged(Base64Encoding._Number);
            }
        }
        public string NewName
        {
            get { return _newName; }
            set
            {
                _newName = value;
                OnPropertyChanged(Base64Encoding._NewName);
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged(Base64Encoding._Name);
            }
        }
        public string NewNumber
        {
            get { return _newNumber; }
            set
            {
                _newNumber = value;
                OnPropertyChanged(Base64Encoding._NewNumber);
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Recursive: each child's setter cascades to its own SheetItems, so a node with
                // two childless sheets sets three flags in total.
                foreach (var item in SheetItems)
                {
                    item.IsSelected = value;
                }
                OnPropertyChanged(Base64Encoding._IsSelected);
            }
        }
        
        
        public SheetExtensionRns(ViewSheet sheet)
        {
            // SheetItems must exist before IsSelected is assigned, because the setter iterates it.
            SheetItems = new ObservableCollection<SheetExtensionRns>();
            ViewSheet = sheet;
            Name = sheet.get_Parameter(BuiltInParameter.SHEET_NAME).AsString();
            Number = sheet.get_Parameter(BuiltInParameter.SHEET_NUMBER).AsString();
            Id = sheet.Id;
            IsSelected = false;
        }
        
        /// <summary>
        /// Builds a node with only a label; ViewSheet and Id stay null.
        /// </summary>
        public SheetExtensionRns(string name)
        {
            SheetItems = new ObservableCollection<SheetExtensionRns>();
            Name = name;
            IsSelected = false;
        }
        
        public SheetExtensionRns(ViewType sheetType)
        {
            SheetItems = new ObservableCollection<SheetExtensionRns>();
            this.sheetType = sheetType;
        }
    }
}
