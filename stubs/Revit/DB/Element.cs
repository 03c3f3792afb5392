// Revit stand-in (not Revit): elements keep their parameters, bounding box and geometry as plain data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Columns = -2000100, OST_CurtainWallMullions, OST_CurtainWallPanels, OST_DetailComponents, OST_Doors,
        OST_DuctCurves, OST_DuctTerminal, OST_Floors, OST_GenericAnnotation, OST_Grids, OST_Levels, OST_Lines,
        OST_MechanicalEquipment, OST_PipeCurves, OST_Rebar, OST_Rooms, OST_RvtLinks, OST_Schedules, OST_Sheets,
        OST_StairsRailing, OST_StructuralColumns, OST_StructuralFraming, OST_TextNotes, OST_TitleBlocks, OST_Views,
        OST_Walls, OST_Windows, OST_Dimensions, OST_GenericModel, OST_Ceilings, OST_Viewers, OST_DoorTags, OST_WindowTags, OST_LegendComponents
    }

    public enum BuiltInParameter
    {
        INVALID = -1,
        ALL_MODEL_INSTANCE_COMMENTS = -1001000, CEILING_HEIGHTABOVELEVEL_PARAM, DIM_LEADER, DIM_TEXT_BACKGROUND,
        DOOR_HEIGHT, DOOR_WIDTH, FLOOR_HEIGHTABOVELEVEL_PARAM, FLOOR_PARAM_IS_STRUCTURAL, INSTANCE_SILL_HEIGHT_PARAM,
        PLAN_VIEW_LEVEL, ROOM_NUMBER, RVT_LINK_INSTANCE_NAME, SHEET_NAME, SHEET_NUMBER, STRUCTURAL_BEAM_END0_ELEVATION,
        STRUCTURAL_BEAM_END1_ELEVATION, STRUCTURAL_FLOOR_CORE_ELEVATION, STRUCTURAL_MATERIAL_TYPE,
        VIEWPORT_DETAIL_NUMBER, VIEW_DESCRIPTION, VIEW_NAME, VIEW_TEMPLATE, WALL_BASE_CONSTRAINT, WALL_BASE_OFFSET,
        WALL_USER_HEIGHT_PARAM, Y_JUSTIFICATION, Z_JUSTIFICATION, Z_OFFSET_VALUE, LEGEND_COMPONENT, LEGEND_COMPONENT_VIEW,
        WINDOW_HEIGHT, WINDOW_WIDTH
    }

    public enum StorageType { None, Integer, Double, String, ElementId }

    public partial class Definition
    {
        public string Name { get; set; }
    }

    public partial class Parameter
    {
        private object _value;

        public Parameter(Element element, string name, StorageType storageType, object value = null,
            BuiltInParameter builtIn = BuiltInParameter.INVALID)
        {
            Element = element;
            Definition = new Definition { Name = name };
            StorageType = storageType;
            BuiltInParameter = builtIn;
            _value = value;
        }

        public Element Element { get; }
        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public BuiltInParameter BuiltInParameter { get; }
        public bool IsReadOnly { get; set; }
        public bool HasValue => _value != null;

        public string AsString() => StorageType == StorageType.String ? (string)_value : null;
        public double AsDouble() => StorageType == StorageType.Double && _value != null ? (double)_value : 0;
        public int AsInteger() => StorageType == StorageType.Integer && _value != null ? (int)_value : 0;
        public ElementId AsElementId() => StorageType == StorageType.ElementId ? (ElementId)_value : ElementId.InvalidElementId;
        /// <summary>As Revit shows it in a project in millimetres: a double (a length in feet) in mm, an id as its element's name.</summary>
        public string AsValueString() => StorageType == StorageType.Double && _value != null
            ? Math.Round((double)_value * 304.8, 6).ToString(System.Globalization.CultureInfo.InvariantCulture)
            : StorageType == StorageType.ElementId ? Element.Document?.GetElement((ElementId)_value)?.Name ?? _value?.ToString()
            : _value?.ToString();

        public bool Set(string value) => SetValue(StorageType.String, value);
        public bool Set(double value) => SetValue(StorageType.Double, value);
        public bool Set(int value) => SetValue(StorageType.Integer, value);
        public bool Set(ElementId value) => SetValue(StorageType.ElementId, value);

        private bool SetValue(StorageType type, object value)
        {
            Element.Document?.EnsureModifiable();
            if (IsReadOnly || type != StorageType) return false;
            Setting?.Invoke(value);
            _value = value;
            return true;
        }
    }

    public partial class Element
    {
        private readonly List<Parameter> _parameters = new List<Parameter>();

        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; }
        public virtual string Name { get; set; } = "";
        public Category Category { get; set; }
        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;
        public ElementId OwnerViewId { get; set; } = ElementId.InvalidElementId;
        public bool ViewSpecific => OwnerViewId != ElementId.InvalidElementId;
        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Stand-in: the box Revit would compute from the element's geometry.</summary>
        public BoundingBoxXYZ BoundingBox { get; set; }

        /// <summary>Stand-in: the geometry Revit would compute for the element.</summary>
        public List<GeometryObject> Geometry { get; } = new List<GeometryObject>();

        public IList<Parameter> Parameters => _parameters;

        public ElementId GetTypeId() => TypeId;

        /// <summary>Stand-in: adds a parameter value to the element.</summary>
        public Parameter AddParameter(string name, StorageType type, object value = null,
            BuiltInParameter builtIn = BuiltInParameter.INVALID)
        {
            var parameter = new Parameter(this, name, type, value, builtIn);
            _parameters.Add(parameter);
            return parameter;
        }

        public Parameter LookupParameter(string name) => _parameters.FirstOrDefault(p => p.Definition.Name == name);

        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            _parameters.FirstOrDefault(p => p.BuiltInParameter == parameterId);

        public BoundingBoxXYZ get_BoundingBox(View view) => BoundingBox;

        public GeometryElement get_Geometry(Options options) => new GeometryElement(Geometry);
    }

    public partial class ElementType : Element
    {
        public string FamilyName { get; set; } = "";
    }

    public partial class Reference
    {
        public Reference(Element element) => ElementId = element.Id;
        public ElementId ElementId { get; }
    }

    public partial class ElementSet : IEnumerable<Element>
    {
        private readonly List<Element> _elements = new List<Element>();
        public void Insert(Element element) => _elements.Add(element);
        public int Size => _elements.Count;
        public bool IsEmpty => _elements.Count == 0;
        public IEnumerator<Element> GetEnumerator() => _elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static partial class ElementTransformUtils
    {
        /// <summary>Moves the element's box (and its geometry's place) by the translation.</summary>
        public static void MoveElement(Document document, ElementId elementId, XYZ translation)
        {
            document.EnsureModifiable();
            var element = document.GetElement(elementId);
            if (element.BoundingBox != null)
                element.BoundingBox = new BoundingBoxXYZ(element.BoundingBox.Min + translation,
                    element.BoundingBox.Max + translation);
            if (element is TextNote note && note.Coord != null) note.Coord += translation;
        }
    }

    public partial class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> _elements;

        public FilteredElementCollector(Document document) => _elements = document.Elements.ToList();

        public FilteredElementCollector(Document document, ElementId viewId) =>
            _elements = document.Elements.Where(e => !e.ViewSpecific || e.OwnerViewId == viewId).ToList();

        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds) =>
            _elements = document.Elements.Where(e => elementIds.Contains(e.Id)).ToList();

        private FilteredElementCollector Where(Func<Element, bool> predicate)
        {
            _elements = _elements.Where(predicate).ToList();
            return this;
        }

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);
        public FilteredElementCollector OfCategory(BuiltInCategory category) =>
            Where(e => e.Category?.BuiltInCategory == category);
        public FilteredElementCollector OfCategoryId(ElementId categoryId) => Where(e => e.Category?.Id == categoryId);
        public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));
        public IList<Element> ToElements() => _elements.ToList();
        public ICollection<ElementId> ToElementIds() => _elements.Select(e => e.Id).ToList();
        public Element FirstElement() => _elements.FirstOrDefault();
        public int GetElementCount() => _elements.Count();
        public IEnumerator<Element> GetEnumerator() => _elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
