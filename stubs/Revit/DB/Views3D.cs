// Revit stand-in (not Revit): 3D views with their section box, and view family types.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ViewFamily { Invalid, ThreeDimensional, FloorPlan, CeilingPlan, Elevation, Section, Detail, Drafting, Sheet, Schedule, Legend }

    public partial class ViewFamilyType : ElementType
    {
        public ViewFamily ViewFamily { get; set; }
    }

    public partial class View3D : View
    {
        private BoundingBoxXYZ _sectionBox;

        public View3D() => ViewType = ViewType.ThreeD;

        public bool IsSectionBoxActive { get; set; }

        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            document.EnsureModifiable();
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || type.ViewFamily != ViewFamily.ThreeDimensional)
                throw new Exceptions.ArgumentException("viewFamilyTypeId is not a 3D view family type.");
            var name = "{3D}";
            for (var i = 1; new FilteredElementCollector(document).OfType<View>().Any(v => v.Name == name); i++) name = "{3D} " + i;
            return document.AddElement(new View3D { Name = name, TypeId = viewFamilyTypeId });
        }

        public void SetSectionBox(BoundingBoxXYZ boundingBox)
        {
            Document?.EnsureModifiable();
            _sectionBox = new BoundingBoxXYZ(boundingBox.Min, boundingBox.Max);
            IsSectionBoxActive = true;
        }

        public BoundingBoxXYZ GetSectionBox() => _sectionBox;
    }
}

namespace Autodesk.Revit.DB
{
    public partial class View
    {
        public ElementId ViewTemplateId { get; set; } = ElementId.InvalidElementId;
    }
}
