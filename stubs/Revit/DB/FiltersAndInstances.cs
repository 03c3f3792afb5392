// Revit stand-in (not Revit): element filters, family instances with their placement, transforms, unbound lines
// and geometry joins, kept as plain data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class ElementCategoryFilter : ElementFilter
    {
        private readonly ElementId _categoryId;
        public ElementCategoryFilter(BuiltInCategory category) => _categoryId = new ElementId(category);
        public ElementCategoryFilter(ElementId categoryId) => _categoryId = categoryId;
        public override bool PassesFilter(Element element) => element.Category?.Id == _categoryId;
    }

    public partial class LogicalOrFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;
        public LogicalOrFilter(IList<ElementFilter> filters) => _filters = filters.ToList();
        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) => _filters = new List<ElementFilter> { filter1, filter2 };
        public override bool PassesFilter(Element element) => _filters.Any(f => f.PassesFilter(element));
    }

    public partial class ElementIsElementTypeFilter : ElementFilter
    {
        private readonly bool _inverted;
        public ElementIsElementTypeFilter(bool inverted) => _inverted = inverted;
        public override bool PassesFilter(Element element) => element is ElementType != _inverted;
    }

    public partial class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public XYZ MinimumPoint { get; }
        public XYZ MaximumPoint { get; }
    }

    public partial class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline _outline;
        public BoundingBoxIntersectsFilter(Outline outline) => _outline = outline;

        public override bool PassesFilter(Element element)
        {
            var box = element.BoundingBox;
            return box != null
                   && box.Min.X <= _outline.MaximumPoint.X && box.Max.X >= _outline.MinimumPoint.X
                   && box.Min.Y <= _outline.MaximumPoint.Y && box.Max.Y >= _outline.MinimumPoint.Y
                   && box.Min.Z <= _outline.MaximumPoint.Z && box.Max.Z >= _outline.MinimumPoint.Z;
        }
    }


    public partial class Transform
    {
        public static Transform Identity => new Transform();
        public XYZ Origin { get; set; } = XYZ.Zero;
        public XYZ BasisX { get; set; } = XYZ.BasisX;
        public XYZ BasisY { get; set; } = XYZ.BasisY;
        public XYZ BasisZ { get; set; } = XYZ.BasisZ;
        public XYZ OfVector(XYZ vector) => BasisX * vector.X + BasisY * vector.Y + BasisZ * vector.Z;
        public XYZ OfPoint(XYZ point) => Origin + OfVector(point);
    }

    public partial class FamilyInstance : Element
    {
        /// <summary>Stand-in: where the instance is placed.</summary>
        public Transform Transform { get; set; } = Transform.Identity;
        public Transform GetTransform() => Transform;
    }

    public partial class Line : IDisposable
    {
        private bool _unbound;
        public bool IsBound => !_unbound;
        public Line Clone() => new Line(_start, _end) { _unbound = _unbound };
        public void MakeUnbound() => _unbound = true;
        public void Dispose() { }

        /// <summary>The nearest point of the line (of the whole infinite line when unbound).</summary>
        public IntersectionResult Project(XYZ point)
        {
            var t = (point - _start).DotProduct(Direction);
            if (!_unbound) t = Math.Max(0, Math.Min(Length, t));
            return new IntersectionResult { XYZPoint = _start + Direction * t };
        }
    }

    public static partial class JoinGeometryUtils
    {
        /// <summary>Stand-in: each join as (cutting element, cut element).</summary>
        private static readonly List<(Document Document, ElementId Cutting, ElementId Cut)> Joins =
            new List<(Document, ElementId, ElementId)>();

        private static int IndexOf(Document document, Element a, Element b) => Joins.FindIndex(j =>
            j.Document == document && ((j.Cutting == a.Id && j.Cut == b.Id) || (j.Cutting == b.Id && j.Cut == a.Id)));

        public static bool AreElementsJoined(Document document, Element first, Element second) =>
            IndexOf(document, first, second) >= 0;

        public static void JoinGeometry(Document document, Element first, Element second)
        {
            document.EnsureModifiable();
            if (AreElementsJoined(document, first, second))
                throw new Exceptions.ArgumentException("The elements are already joined.");
            Joins.Add((document, first.Id, second.Id));
        }

        public static bool IsCuttingElementInJoin(Document document, Element first, Element second)
        {
            var index = IndexOf(document, first, second);
            if (index < 0) throw new Exceptions.ArgumentException("The elements are not joined.");
            return Joins[index].Cutting == first.Id;
        }

        public static void SwitchJoinOrder(Document document, Element first, Element second)
        {
            document.EnsureModifiable();
            var index = IndexOf(document, first, second);
            if (index < 0) throw new Exceptions.ArgumentException("The elements are not joined.");
            Joins[index] = (document, Joins[index].Cut, Joins[index].Cutting);
        }
    }
}
