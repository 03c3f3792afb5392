// Revit stand-in (not Revit): view names (VIEW_NAME, unique among views of one type), view duplication,
// schedules and sheets.
using System;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ViewDuplicateOption { Duplicate, AsDependent, WithDetailing }

    public partial class Parameter
    {
        /// <summary>Stand-in: what Revit checks or does when the value is set (may throw).</summary>
        internal Action<object> Setting { get; set; }

        internal void Store(object value) => _value = value;
    }

    public partial class View
    {
        public View()
        {
            Category = Category.GetCategory(null, BuiltInCategory.OST_Views);
            AddParameter("View Name", StorageType.String, "", BuiltInParameter.VIEW_NAME).Setting =
                name => CheckUnique(BuiltInParameter.VIEW_NAME, (string)name);
        }

        public override string Name
        {
            get => get_Parameter(BuiltInParameter.VIEW_NAME).AsString();
            set => get_Parameter(BuiltInParameter.VIEW_NAME).Store(value);
        }

        /// <summary>Revit refuses a value of a name/number parameter that another view of this type holds.</summary>
        internal void CheckUnique(BuiltInParameter parameter, string value)
        {
            if (Document != null && new FilteredElementCollector(Document).OfType<View>().Any(v =>
                    v.Id != Id && v.ViewType == ViewType && v.get_Parameter(parameter)?.AsString() == value))
                throw new Exceptions.ArgumentException($"The name \"{value}\" is already in use.");
        }

        public ElementId Duplicate(ViewDuplicateOption option)
        {
            Document.EnsureModifiable();
            var copy = (View)Activator.CreateInstance(GetType());
            copy.ViewType = ViewType;
            copy.Scale = Scale;
            copy.GenLevel = GenLevel;
            var number = 1;
            while (new FilteredElementCollector(Document).OfType<View>().Any(v => v.ViewType == ViewType && v.Name == $"{Name} Copy {number}"))
                number++;
            copy.Name = $"{Name} Copy {number}";
            Document.AddElement(copy);
            if (option == ViewDuplicateOption.WithDetailing)
                foreach (var note in new FilteredElementCollector(Document, Id).OfType<TextNote>().Where(n => n.OwnerViewId == Id).ToList())
                    Document.AddElement(new TextNote { OwnerViewId = copy.Id, Coord = note.Coord, TypeId = note.TypeId }).Text = note.Text;
            if (option == ViewDuplicateOption.WithDetailing)
                foreach (var element in new FilteredElementCollector(Document, Id).Where(e => e.OwnerViewId == Id && !(e is TextNote)).ToList())
                    element.CopyInto(Document, copy.Id);
            return copy.Id;
        }
    }

    public enum SheetDuplicateOption { DuplicateEmptySheet, DuplicateSheetWithDetailing, DuplicateSheetWithViewsOnly, DuplicateSheetWithViewsAndDetailing }

    public partial class ViewSheet : View
    {
        public ViewSheet()
        {
            Category = Category.GetCategory(null, BuiltInCategory.OST_Sheets);
            ViewType = ViewType.DrawingSheet;
            AddParameter("Sheet Number", StorageType.String, "", BuiltInParameter.SHEET_NUMBER).Setting =
                number => CheckUnique(BuiltInParameter.SHEET_NUMBER, (string)number);
            AddParameter("Sheet Name", StorageType.String, "", BuiltInParameter.SHEET_NAME);
        }

        public override string Name
        {
            get => get_Parameter(BuiltInParameter.SHEET_NAME).AsString();
            set => get_Parameter(BuiltInParameter.SHEET_NAME).Store(value);
        }

        public string SheetNumber
        {
            get => get_Parameter(BuiltInParameter.SHEET_NUMBER).AsString();
            set => get_Parameter(BuiltInParameter.SHEET_NUMBER).Store(value);
        }

        /// <summary>A new sheet with the next free number (Revit adds a digit), the same name and title blocks.</summary>
        public ElementId Duplicate(SheetDuplicateOption option)
        {
            Document.EnsureModifiable();
            var number = SheetNumber;
            while (new FilteredElementCollector(Document).OfType<ViewSheet>().Any(s => s.SheetNumber == number))
                number += "1";
            var copy = Document.AddElement(new ViewSheet { Name = Name, SheetNumber = number });
            foreach (var titleBlock in new FilteredElementCollector(Document, Id).OfType<FamilyInstance>()
                         .Where(t => t.OwnerViewId == Id && t.Category?.BuiltInCategory == BuiltInCategory.OST_TitleBlocks).ToList())
                Document.AddElement(new FamilyInstance { Category = titleBlock.Category, OwnerViewId = copy.Id, TypeId = titleBlock.TypeId });
            return copy.Id;
        }
    }

    public partial class FamilyInstance : Element
    {
    }

    public partial class ViewSchedule : View
    {
        public ViewSchedule()
        {
            Category = Category.GetCategory(null, BuiltInCategory.OST_Schedules);
            ViewType = ViewType.Schedule;
        }
    }
}

namespace Autodesk.Revit.DB
{
    public partial class FamilyInstance
    {
        public FamilySymbol Symbol
        {
            get => Document?.GetElement(TypeId) as FamilySymbol;
            set
            {
                Document.EnsureModifiable();
                TypeId = value.Id;
            }
        }
    }

}
