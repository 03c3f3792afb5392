// Revit stand-in (not Revit): elevation markers and their elevations, crop-region shapes, sheet outlines.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class ElevationMarker : Element
    {
        public XYZ Origin { get; private set; }

        public static ElevationMarker CreateElevationMarker(Document document, ElementId viewFamilyTypeId, XYZ origin, int initialViewScale)
        {
            document.EnsureModifiable();
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || type.ViewFamily != ViewFamily.Elevation)
                throw new Exceptions.ArgumentException("viewFamilyTypeId is not an elevation view family type.");
            return document.AddElement(new ElevationMarker { TypeId = viewFamilyTypeId, Origin = origin });
        }

        /// <summary>The elevation at slot index (0 looks west, 1 north, 2 east, 3 south), with its crop-region element.</summary>
        public ViewSection CreateElevation(Document document, ElementId viewPlanId, int index)
        {
            document.EnsureModifiable();
            var looking = new[] { -XYZ.BasisX, XYZ.BasisY, XYZ.BasisX, -XYZ.BasisY }[index];
            var view = new ViewSection { ViewType = ViewType.Elevation, TypeId = TypeId, Origin = Origin, ViewDirection = -looking };
            view.AddParameter("View Template", StorageType.ElementId, ElementId.InvalidElementId, BuiltInParameter.VIEW_TEMPLATE)
                .Setting = id => view.ViewTemplateId = (ElementId)id;
            document.AddElement(view).Name = "Elevation " + view.Id;
            document.AddElement(new ViewCropRegion(view));
            return view;
        }
    }

    /// <summary>Stand-in: the crop-region element of a view, which bears the view's name.</summary>
    internal class ViewCropRegion : Element
    {
        private readonly View _view;

        public ViewCropRegion(View view)
        {
            _view = view;
            Category = Category.GetCategory(null, BuiltInCategory.OST_Viewers);
        }

        public override string Name
        {
            get => _view.Name;
            set { }
        }
    }

    public partial class View
    {
        internal CurveLoop CropShape { get; set; }

        public ViewCropRegionShapeManager GetCropRegionShapeManager() => new ViewCropRegionShapeManager(this);
    }

    public partial class ViewCropRegionShapeManager
    {
        private readonly View _view;

        internal ViewCropRegionShapeManager(View view) => _view = view;

        /// <summary>The shape set on the view, else the rectangle of its crop box.</summary>
        public IList<CurveLoop> GetCropShape()
        {
            if (_view.CropShape != null) return new List<CurveLoop> { _view.CropShape };
            if (_view.CropBox == null) return new List<CurveLoop>();
            XYZ min = _view.CropBox.Min, max = _view.CropBox.Max;
            var corners = new[] { min, new XYZ(max.X, min.Y, min.Z), new XYZ(max.X, max.Y, min.Z), new XYZ(min.X, max.Y, min.Z) };
            return new List<CurveLoop> { CurveLoop.Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % 4])).ToList()) };
        }

        /// <summary>Revit refuses a boundary that is not one closed loop of curves.</summary>
        public void SetCropShape(CurveLoop boundary)
        {
            _view.Document?.EnsureModifiable();
            var curves = boundary.ToList();
            if (curves.Count < 3 || curves.Any(c => c == null)
                || curves.Where((c, i) => !c.GetEndPoint(1).IsAlmostEqualTo(curves[(i + 1) % curves.Count].GetEndPoint(0), 1e-6)).Any())
                throw new Exceptions.ArgumentException("The boundary should be one closed curve loop.");
            _view.CropShape = boundary;
        }
    }

    public partial class UV
    {
        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }
        public double V { get; }
    }

    public partial class BoundingBoxUV
    {
        public BoundingBoxUV(double minU, double minV, double maxU, double maxV)
        {
            Min = new UV(minU, minV);
            Max = new UV(maxU, maxV);
        }

        public UV Min { get; }
        public UV Max { get; }
    }

    public partial class ViewSheet
    {
        /// <summary>Stand-in: the sheet's extent in sheet coordinates (Revit takes it from the title block).</summary>
        public BoundingBoxUV Outline { get; set; } = new BoundingBoxUV(0, 0, 0, 0);
    }
}
