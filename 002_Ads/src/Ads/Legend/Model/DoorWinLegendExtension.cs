using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>One door or window type of the legend (from one of its instances).</summary>
    public class DoorWinLegendExtension : ViewModelBase
    {
        private bool _isSelected;

        public DoorWinLegendExtension(Document doc, Element element)
        {
            Instance = element as FamilyInstance;
            Id = element.Id;
            Host = Instance?.Host as Wall;
            Type = doc.GetElement(element.GetTypeId()) as FamilySymbol;
            Name = Type?.Name;
            FamilyName = Type?.FamilyName;
            TypeMark = Type?.LookupParameter("Type Mark")?.AsString() ?? "";
        }

        public FamilyInstance Instance { get; }
        public ElementId Id { get; }
        public Wall Host { get; }
        public FamilySymbol Type { get; }
        public string Name { get; }
        public string FamilyName { get; }
        public string TypeMark { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>The value shown for a chosen parameter: of the type, else of the instance.</summary>
        public string GetParameterValue(string name)
        {
            if (name == "Type Mark") return TypeMark;
            if (name == "Family Name") return FamilyName;
            var parameter = Type?.LookupParameter(name) ?? Instance?.LookupParameter(name);
            if (parameter == null) return "";
            return parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
        }
    }

    /// <summary>Rows of the same door/window type are one legend.</summary>
    public class DoorWinLegendEqualityComparer : IEqualityComparer<DoorWinLegendExtension>
    {
        public bool Equals(DoorWinLegendExtension x, DoorWinLegendExtension y) => x?.Type?.Id == y?.Type?.Id;
        public int GetHashCode(DoorWinLegendExtension obj) => obj.Type?.Id.GetHashCode() ?? 0;
    }

    /// <summary>A parameter that the legend can show.</summary>
    public class DoorWinParaExtension
    {
        public DoorWinParaExtension(Parameter parameter) : this(parameter.Definition.Name)
        {
        }

        public DoorWinParaExtension(string name)
        {
            Name = name;
            VnName = AToolLanguage.GetString(name);
        }

        public string Name { get; }
        public string VnName { get; }

        public override bool Equals(object obj) => obj is DoorWinParaExtension other && other.Name == Name;
        public override int GetHashCode() => Name?.GetHashCode() ?? 0;
    }

    public class DoorWinParaEqualityComparer : IEqualityComparer<DoorWinParaExtension>
    {
        public bool Equals(DoorWinParaExtension x, DoorWinParaExtension y) => x?.Name == y?.Name;
        public int GetHashCode(DoorWinParaExtension obj) => obj.Name?.GetHashCode() ?? 0;
    }

    /// <summary>A frame type of the legend (upper or lower); the first item is none.</summary>
    public class FamilyTypeExtension
    {
        public FamilyTypeExtension()
        {
            Name = "";
        }

        public FamilyTypeExtension(Element element)
        {
            Element = element;
            Name = element.Name;
        }

        public Element Element { get; }
        public string Name { get; }
    }

    /// <summary>One row of a door schedule: a type mark with its count and the rooms it opens from.</summary>
    public class ElementExtension
    {
        public string TypeMark { get; set; }
        public string FamilyName { get; set; }
        public string TypeName { get; set; }
        public string Location { get; set; }
        public int Count { get; set; }
        public double SillHeight { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
        public FamilySymbol Type { get; set; }
    }
}
