// Revit stand-in (not Revit): family instances (beams, doors, windows), wall layers, floors, locations, links'
// transforms and joins, for the lintel, tie-beam and door-sill tools. Plain data; creation adds to the document.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        public Location Location { get; set; }
        public string UniqueId { get; set; } = Guid.NewGuid().ToString();
        public IList<Parameter> GetOrderedParameters() => Parameters.ToList();
    }

    public partial class Parameter
    {
        internal object Value => _value;
    }

    public partial class ElementType
    {
        /// <summary>A copy of the type with the same parameter values under a new name.</summary>
        public ElementType Duplicate(string name)
        {
            Document.EnsureModifiable();
            var copy = (ElementType)Activator.CreateInstance(GetType());
            copy.Name = name;
            copy.Category = Category;
            copy.FamilyName = FamilyName;
            foreach (var p in Parameters) copy.AddParameter(p.Definition.Name, p.StorageType, p.Value, p.BuiltInParameter);
            return Document.AddElement(copy);
        }
    }

    public partial class Reference
    {
        public ElementId LinkedElementId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Finds the element whose UniqueId starts the stable representation.</summary>
        public static Reference ParseFromStableRepresentation(Document document, string representation)
        {
            var uniqueId = representation.Split(':')[0];
            var element = document.Elements.FirstOrDefault(e => e.UniqueId == uniqueId);
            if (element == null) throw new ArgumentException("The representation does not name an element.");
            return new Reference(element);
        }
    }

    public abstract partial class Location
    {
    }

    public partial class LocationCurve : Location
    {
        public LocationCurve(Curve curve) => Curve = curve;
        public Curve Curve { get; set; }
    }

    public partial class LocationPoint : Location
    {
        public LocationPoint(XYZ point) => Point = point;
        public XYZ Point { get; set; }
    }

    public enum MaterialFunctionAssignment { None, Structure, Substrate, Insulation, Finish1, Finish2, Membrane, StructuralDeck }

    public partial class CompoundStructureLayer
    {
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId)
        {
            Width = width;
            Function = function;
            MaterialId = materialId;
        }

        public double Width { get; set; }
        public MaterialFunctionAssignment Function { get; set; }
        public ElementId MaterialId { get; set; }
    }

    public partial class CompoundStructure
    {
        private readonly List<CompoundStructureLayer> _layers;
        private CompoundStructure(IList<CompoundStructureLayer> layers) => _layers = layers.ToList();

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers) =>
            new CompoundStructure(layers);

        public IList<CompoundStructureLayer> GetLayers() => _layers.ToList();
    }

    public partial class WallType : ElementType
    {
        private CompoundStructure _structure;
        public WallType() => Category = Category.GetCategory(null, BuiltInCategory.OST_Walls);
        public CompoundStructure GetCompoundStructure() => _structure;
        public void SetCompoundStructure(CompoundStructure structure) => _structure = structure;
    }

    public partial class Wall
    {
        public WallType WallType => Document?.GetElement(TypeId) as WallType;
    }

    public partial class FamilyInstance : Element
    {
        public Element Host { get; set; }
        public StructuralType StructuralType { get; set; }
    }

    public partial class Floor
    {
        /// <summary>Stand-in: the outline loops the floor was sketched with.</summary>
        public IList<CurveLoop> Profile { get; private set; }

        /// <summary>A floor of the type on the level, its box taken from the outline loops.</summary>
        public static Floor Create(Document document, IList<CurveLoop> profile, ElementId floorTypeId, ElementId levelId)
        {
            document.EnsureModifiable();
            if (profile.Count == 0 || profile.Any(loop => !loop.Any()))
                throw new ArgumentException("The profile has no curve loop.");
            var points = profile.SelectMany(loop => loop).SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
            if (points.Count < 3) throw new ArgumentException("The curve loops are not closed.");
            var z = (document.GetElement(levelId) as Level)?.Elevation ?? 0;
            var floor = new Floor
            {
                TypeId = floorTypeId,
                LevelId = levelId,
                Profile = profile.ToList(),
                BoundingBox = new BoundingBoxXYZ(new XYZ(points.Min(p => p.X), points.Min(p => p.Y), z),
                    new XYZ(points.Max(p => p.X), points.Max(p => p.Y), z))
            };
            floor.AddParameter("Comments", StorageType.String, "", BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
            floor.AddParameter("Height Offset From Level", StorageType.Double, 0.0, BuiltInParameter.FLOOR_HEIGHTABOVELEVEL_PARAM);
            floor.AddParameter("Structural", StorageType.Integer, 0, BuiltInParameter.FLOOR_PARAM_IS_STRUCTURAL);
            return document.AddElement(floor);
        }
    }

    public partial class Transform
    {
        public static Transform CreateTranslation(XYZ vector) => new Transform { Origin = vector };

        public Transform() { }

        public Transform(Transform source)
        {
            Origin = source.Origin; BasisX = source.BasisX; BasisY = source.BasisY; BasisZ = source.BasisZ;
        }
    }

    public abstract partial class Curve
    {
        /// <summary>A straight curve carried by the transform.</summary>
        public Curve CreateTransformed(Transform transform) =>
            Line.CreateBound(transform.OfPoint(GetEndPoint(0)), transform.OfPoint(GetEndPoint(1)));
    }

    public partial class RevitLinkInstance
    {
        public Transform TotalTransform { get; set; } = Transform.Identity;
        public Transform GetTotalTransform() => TotalTransform;
    }

    public partial class FailureHandlingOptions
    {
        public IFailuresPreprocessor FailuresPreprocessor { get; private set; }

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            FailuresPreprocessor = preprocessor;
            return this;
        }
    }

    public partial class Transaction
    {
        private FailureHandlingOptions _failureOptions = new FailureHandlingOptions();
        public FailureHandlingOptions GetFailureHandlingOptions() => _failureOptions;
        public void SetFailureHandlingOptions(FailureHandlingOptions options) => _failureOptions = options;
    }

    public enum ViewDetailLevel { Undefined, Coarse, Medium, Fine }

    public enum Visibility { Visible, Invisible, InvisibleToUser }

    public partial class Options
    {
        public ViewDetailLevel DetailLevel { get; set; }
    }

    public abstract partial class GeometryObject
    {
        public Visibility Visibility { get; set; }
        public int Id { get; set; } = -1;
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>A beam (or other curve-driven instance) of the symbol along the curve on the level.</summary>
        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            _document.EnsureModifiable();
            var instance = new FamilyInstance
            {
                TypeId = symbol.Id, Category = symbol.Category, Name = symbol.Name,
                LevelId = level?.Id ?? ElementId.InvalidElementId, StructuralType = structuralType,
                Location = new LocationCurve(curve)
            };
            instance.AddParameter("z Offset Value", StorageType.Double, 0.0, BuiltInParameter.Z_OFFSET_VALUE);
            instance.AddParameter("Start Level Offset", StorageType.Double, 0.0, BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION);
            instance.AddParameter("End Level Offset", StorageType.Double, 0.0, BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION);
            instance.AddParameter("z Justification", StorageType.Integer, 0, BuiltInParameter.Z_JUSTIFICATION);
            instance.AddParameter("y Justification", StorageType.Integer, 0, BuiltInParameter.Y_JUSTIFICATION);
            return _document.AddElement(instance);
        }
    }
}
