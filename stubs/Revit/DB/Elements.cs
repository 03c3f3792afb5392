// Revit stand-in (not Revit): the element classes ATool uses, as plain data holders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ViewType { Undefined, FloorPlan, CeilingPlan, Elevation, ThreeD, Schedule, DrawingSheet, Section, Detail, Legend, DraftingView, AreaPlan, EngineeringPlan, Walkthrough, ColumnSchedule }

    public partial class View : Element
    {
        public ViewType ViewType { get; set; } = ViewType.FloorPlan;
        public XYZ ViewDirection { get; set; } = XYZ.BasisZ;
        public XYZ Origin { get; set; } = XYZ.Zero;
        public XYZ RightDirection { get; set; } = XYZ.BasisX;
        public XYZ UpDirection { get; set; } = XYZ.BasisY;
        public bool IsTemplate { get; set; }
        public bool IsAssemblyView { get; set; }
        public SketchPlane SketchPlane { get; set; }
        public Level GenLevel { get; set; }
        public int Scale { get; set; } = 100;
    }

    public enum PlanViewPlane { TopClipPlane, CutPlane, BottomClipPlane, UnderlayBottom, ViewDepthPlane }

    public partial class PlanViewRange
    {
        private readonly Dictionary<PlanViewPlane, double> _offsets = new Dictionary<PlanViewPlane, double>();
        public double GetOffset(PlanViewPlane plane) => _offsets.TryGetValue(plane, out var o) ? o : 0;
        public void SetOffset(PlanViewPlane plane, double offset) => _offsets[plane] = offset;
    }

    public partial class ViewPlan : View
    {
        public PlanViewRange ViewRange { get; set; } = new PlanViewRange();
        public PlanViewRange GetViewRange() => ViewRange;
    }

    public partial class SketchPlane : Element
    {
        public Plane Plane { get; private set; }

        public static SketchPlane Create(Document document, Plane plane)
        {
            document.EnsureModifiable();
            return document.AddElement(new SketchPlane { Plane = plane });
        }
    }

    public partial class TextNote : Element
    {
        private string _text = "";

        public TextNote() => Category = Category.GetCategory(null, BuiltInCategory.OST_TextNotes);

        public XYZ Coord { get; set; }

        public string Text
        {
            get => _text;
            set
            {
                Document?.EnsureModifiable();
                _text = value;
            }
        }
    }

    public partial class Level : Element
    {
        public Level() => Category = Category.GetCategory(null, BuiltInCategory.OST_Levels);
        public double Elevation { get; set; }
        public double ProjectElevation => Elevation;
    }

    public partial class LevelType : ElementType
    {
        public LevelType() => Category = Category.GetCategory(null, BuiltInCategory.OST_Levels);
    }

    public partial class Grid : Element
    {
        public Grid() => Category = Category.GetCategory(null, BuiltInCategory.OST_Grids);
        public Curve Curve { get; set; }
    }

    public partial class GridType : ElementType
    {
        public GridType() => Category = Category.GetCategory(null, BuiltInCategory.OST_Grids);
    }

    public partial class HostObject : Element
    {
    }

    public partial class CurtainGrid
    {
    }

    public partial class Wall : HostObject
    {
        public Wall() => Category = Category.GetCategory(null, BuiltInCategory.OST_Walls);
        public CurtainGrid CurtainGrid { get; set; }
    }

    public partial class Floor : HostObject
    {
        public Floor() => Category = Category.GetCategory(null, BuiltInCategory.OST_Floors);
    }

    public partial class FloorType : ElementType
    {
        public FloorType() => Category = Category.GetCategory(null, BuiltInCategory.OST_Floors);
        public bool IsFoundationSlab { get; set; }
    }

    public partial class FamilySymbol : ElementType
    {
    }

    public partial class Material : Element
    {
    }

    public enum GraphicsStyleType { Projection, Cut }

    public partial class GraphicsStyle : Element
    {
        public GraphicsStyleType GraphicsStyleType { get; set; }
        public Category GraphicsStyleCategory { get; set; }
    }

    public partial class LinePattern
    {
        public LinePattern(string name) => Name = name;
        public string Name { get; set; }
    }

    public partial class LinePatternElement : Element
    {
        public LinePattern LinePattern { get; set; }
        public LinePattern GetLinePattern() => LinePattern;
    }

    public partial class RevitLinkInstance : Element
    {
        public Document LinkDocument { get; set; }
        public Document GetLinkDocument() => LinkDocument;
    }

    public partial class ImportInstance : Element
    {
    }

    public partial class CADLinkType : ElementType
    {
    }

    public partial class DirectShapeType : ElementType
    {
    }

    public partial class DirectShape : Element
    {
        public static DirectShape CreateElement(Document document, ElementId categoryId)
        {
            document.EnsureModifiable();
            var category = Enum.GetValues(typeof(BuiltInCategory)).Cast<BuiltInCategory>()
                .Select(c => Category.GetCategory(document, c)).FirstOrDefault(c => c.Id == categoryId);
            var shape = document.AddElement(new DirectShape { Category = category });
            shape.AddParameter("Comments", StorageType.String, "", BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);
            return shape;
        }

        public void SetTypeId(ElementId typeId) => TypeId = typeId;

        public void SetShape(IList<GeometryObject> shape)
        {
            Geometry.Clear();
            Geometry.AddRange(shape);
        }
    }

    public enum FailureSeverity { None, Warning, Error, DocumentCorruption }

    public enum FailureProcessingResult { Continue, ProceedWithRollBack, ProceedWithCommit, WaitForUserInput }

    public partial class FailureMessageAccessor
    {
        public FailureMessageAccessor(FailureSeverity severity, string description)
        {
            Severity = severity;
            Description = description;
        }

        public FailureSeverity Severity { get; }
        public string Description { get; }
        public FailureSeverity GetSeverity() => Severity;
        public string GetDescriptionText() => Description;
    }

    /// <summary>The failures of a transaction that is being committed.</summary>
    public partial class FailuresAccessor
    {
        public List<FailureMessageAccessor> Messages { get; } = new List<FailureMessageAccessor>();
        public IList<FailureMessageAccessor> GetFailureMessages() => Messages.ToList();
        public void DeleteWarning(FailureMessageAccessor message) => Messages.Remove(message);
        public void ResolveFailure(FailureMessageAccessor message) => Messages.Remove(message);
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural, Beam, Brace, Column, Footing, UnknownFraming }
}

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        public string VersionNumber { get; set; } = "2025";
        public string VersionName { get; set; } = "Autodesk Revit 2025";
        public string Username { get; set; } = Environment.UserName;
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual, ReadOnly }

    public enum RegenerationOption { Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public partial class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) => Mode = mode;
        public TransactionMode Mode { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public partial class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { }
    }
}

namespace Autodesk.Revit.Exceptions
{
    public partial class ApplicationException : System.ApplicationException
    {
        public ApplicationException(string message) : base(message) { }
    }

    public partial class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException(string message = "The user aborted the pick operation.") : base(message) { }
    }

    public partial class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }

    public partial class ModificationOutsideTransactionException : InvalidOperationException
    {
        public ModificationOutsideTransactionException(string message) : base(message) { }
    }

    public partial class ArgumentsInconsistentException : ApplicationException
    {
        public ArgumentsInconsistentException(string message) : base(message) { }
    }
}
