// Revit stand-in (not Revit): element locations and the join state at the ends of walls and beams, text note
// creation, parameters looked up by definition, outlines and temporary hiding.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>Stand-in: whether the element may join other elements at its ends 0 and 1.</summary>
        internal bool[] JoinAllowedAtEnd { get; } = { true, true };

        public Parameter get_Parameter(Definition definition) =>
            _parameters.FirstOrDefault(p => p.Definition.Name == definition?.Name);
    }

    public partial class Parameter
    {
        public bool IsShared { get; set; }
    }

    public static partial class WallUtils
    {
        public static bool IsWallJoinAllowedAtEnd(Wall wall, int end) => wall.JoinAllowedAtEnd[end];
        public static void AllowWallJoinAtEnd(Wall wall, int end) => SetJoin(wall, end, true);
        public static void DisallowWallJoinAtEnd(Wall wall, int end) => SetJoin(wall, end, false);

        internal static void SetJoin(Element element, int end, bool allowed)
        {
            element.Document?.EnsureModifiable();
            element.JoinAllowedAtEnd[end] = allowed;
        }
    }

    public partial class TextNoteType : ElementType
    {
    }

    public partial class TextNote
    {
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            document.EnsureModifiable();
            var note = document.AddElement(new TextNote { OwnerViewId = viewId, Coord = position, TypeId = typeId });
            note.Text = text;
            return note;
        }
    }

    public partial class Outline
    {
        public bool Intersects(Outline other, double tolerance) =>
            Enumerable.Range(0, 3).All(i => MinimumPoint[i] <= other.MaximumPoint[i] + tolerance &&
                                            other.MinimumPoint[i] <= MaximumPoint[i] + tolerance);
    }

    public partial class View
    {
        /// <summary>Stand-in: the elements hidden in this view until the temporary mode ends.</summary>
        public HashSet<ElementId> TemporarilyHidden { get; } = new HashSet<ElementId>();

        public void HideElementTemporary(ElementId elementId) => TemporarilyHidden.Add(elementId);
    }
}

namespace Autodesk.Revit.DB.Structure
{
    public static partial class StructuralFramingUtils
    {
        public static bool IsJoinAllowedAtEnd(FamilyInstance familyInstance, int end) => familyInstance.JoinAllowedAtEnd[end];
        public static void AllowJoinAtEnd(FamilyInstance familyInstance, int end) => WallUtils.SetJoin(familyInstance, end, true);
        public static void DisallowJoinAtEnd(FamilyInstance familyInstance, int end) => WallUtils.SetJoin(familyInstance, end, false);
    }
}

namespace Autodesk.Revit.UI
{
    public partial class UIApplication
    {
        internal UIApplication(UIDocument document) => ActiveUIDocument = document;
    }

    public partial class UIDocument
    {
        public UIApplication Application => new UIApplication(this);
    }
}
