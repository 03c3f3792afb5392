// Revit stand-in (not Revit): a sketch plane from a picked planar face, the shown work plane, and 3D view orientation.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>The face of the element's geometry (or of its solids) that the reference points to.</summary>
        public GeometryObject GetGeometryObjectFromReference(Reference reference) =>
            Geometry.SelectMany(g => g is Solid solid ? solid.Faces.Cast<GeometryObject>() : new[] { g })
                .FirstOrDefault(g => g is Face face && face.Reference == reference);
    }

    public partial class SketchPlane
    {
        public static SketchPlane Create(Document document, Reference planarFaceReference)
        {
            var face = document.GetElement(planarFaceReference)?.GetGeometryObjectFromReference(planarFaceReference) as PlanarFace;
            if (face == null) throw new Exceptions.ArgumentException("The reference is not a planar face.");
            return Create(document, Plane.CreateByNormalAndOrigin(face.FaceNormal, face.Origin));
        }
    }

    public partial class View
    {
        /// <summary>Stand-in: whether the view shows its work plane.</summary>
        public bool IsActiveWorkPlaneShown { get; private set; }

        public void ShowActiveWorkPlane() => IsActiveWorkPlaneShown = true;
        public void HideActiveWorkPlane() => IsActiveWorkPlaneShown = false;
    }

    public partial class View3D
    {
        /// <summary>Turns the view to look along the direction (the view direction points back to the eye).</summary>
        public void OrientTo(XYZ forwardDirection)
        {
            ViewDirection = -forwardDirection.Normalize();
            var up = XYZ.BasisZ - ViewDirection * XYZ.BasisZ.DotProduct(ViewDirection);
            UpDirection = up.IsZeroLength() ? XYZ.BasisY : up.Normalize();
            RightDirection = UpDirection.CrossProduct(ViewDirection);
        }
    }
}

namespace Autodesk.Revit.UI
{
    public partial class UIDocument
    {
        /// <summary>Stand-in: shows the view in the current window, as its active view.</summary>
        public void TargetViewInCurrentUiView(DB.View view, bool zoomToFit) => ActiveView = view;
    }
}
