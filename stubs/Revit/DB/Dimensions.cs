// Revit stand-in (not Revit): dimensions. A dimension measures the places of its references projected onto its
// line, as Revit computes them from the geometry; a reference's place comes from the data set on what it refers to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Reference
    {
        /// <summary>Stand-in: the point where the reference lies (set for faces; grids and levels use their own data).</summary>
        public XYZ GlobalPoint { get; set; }

        internal XYZ PlaceIn(Document document)
        {
            if (GlobalPoint != null) return GlobalPoint;
            var element = document.GetElement(ElementId);
            if (element is Grid grid) return grid.Curve.GetEndPoint(0);
            if (element is Level level) return new XYZ(0, 0, level.Elevation);
            var box = element?.BoundingBox;
            return box == null ? XYZ.Zero : (box.Min + box.Max) / 2;
        }
    }

    public partial class ReferenceArray : IEnumerable<Reference>
    {
        private readonly List<Reference> _items = new List<Reference>();
        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public void Append(Reference reference) => _items.Add(reference);
        public Reference get_Item(int index) => _items[index];
        public IEnumerator<Reference> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class Edge
    {
        public Reference Reference { get; set; }
    }

    public partial class DimensionType : ElementType
    {
        public DimensionType() => Category = Category.GetCategory(null, BuiltInCategory.OST_Dimensions);
    }

    /// <summary>What a dimension and each of its segments show.</summary>
    public partial class DimensionSegment
    {
        private XYZ _textPosition;
        internal Document Document { get; set; }
        public double? Value { get; internal set; }
        public XYZ Origin { get; internal set; }
        public string Prefix { get; set; }
        public string Suffix { get; set; }
        public string Above { get; set; }
        public string Below { get; set; }

        public XYZ TextPosition
        {
            get => _textPosition;
            set
            {
                Document?.EnsureModifiable();
                _textPosition = value;
            }
        }
    }

    public partial class DimensionSegmentArray : IEnumerable<DimensionSegment>
    {
        private readonly List<DimensionSegment> _items;
        internal DimensionSegmentArray(IEnumerable<DimensionSegment> items) => _items = items.ToList();
        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        public DimensionSegment get_Item(int index) => _items[index];
        public IEnumerator<DimensionSegment> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class Dimension : Element
    {
        private readonly DimensionSegment _whole = new DimensionSegment();
        private List<DimensionSegment> _segments = new List<DimensionSegment>();

        public Dimension() => Category = Category.GetCategory(null, BuiltInCategory.OST_Dimensions);

        public Curve Curve { get; private set; }
        public ReferenceArray References { get; private set; } = new ReferenceArray();
        public DimensionSegmentArray Segments => new DimensionSegmentArray(_segments);
        public int NumberOfSegments => _segments.Count;
        public View View => Document?.GetElement(OwnerViewId) as View;

        public DimensionType DimensionType
        {
            get => Document?.GetElement(TypeId) as DimensionType;
            set
            {
                Document?.EnsureModifiable();
                TypeId = value?.Id ?? ElementId.InvalidElementId;
            }
        }

        public double? Value => _segments.Count == 0 ? _whole.Value : null;
        public XYZ Origin => _whole.Origin;
        public XYZ TextPosition { get => _whole.TextPosition; set => _whole.TextPosition = value; }
        public string Prefix { get => _whole.Prefix; set => _whole.Prefix = value; }
        public string Suffix { get => _whole.Suffix; set => _whole.Suffix = value; }
        public string Above { get => _whole.Above; set => _whole.Above = value; }
        public string Below { get => _whole.Below; set => _whole.Below = value; }

        /// <summary>Measures the references along the line: one value, or one segment between each two references.</summary>
        internal void Measure(Line line, ReferenceArray references)
        {
            Curve = line;
            References = references;
            XYZ origin = line.GetEndPoint(0), direction = line.Direction;
            var places = references.Select(r => (r.PlaceIn(Document) - origin).DotProduct(direction)).ToList();
            DimensionSegment Between(double a, double b) => new DimensionSegment
            {
                Document = Document, Value = Math.Abs(b - a), Origin = origin + direction * ((a + b) / 2),
                TextPosition = origin + direction * ((a + b) / 2)
            };
            var whole = Between(places.First(), places.Last());
            _whole.Document = Document;
            _whole.Value = whole.Value;
            _whole.Origin = whole.Origin;
            _whole.TextPosition = whole.TextPosition;
            _segments = places.Count <= 2
                ? new List<DimensionSegment>()
                : places.Zip(places.Skip(1), Between).ToList();
        }
    }

    public partial class Document
    {
        private Creation.Document _create;
        public Creation.Document Create => _create ?? (_create = new Creation.Document(this));
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        private readonly DB.Document _document;
        internal Document(DB.Document document) => _document = document;

        public Dimension NewDimension(View view, Line line, ReferenceArray references) =>
            NewDimension(view, line, references, null);

        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            _document.EnsureModifiable();
            if (references.Size < 2)
                throw new Exceptions.ArgumentException("The references are not geometric references or fewer than two.");
            var dimension = _document.AddElement(new Dimension { OwnerViewId = view.Id });
            dimension.TypeId = dimensionType?.Id
                               ?? new FilteredElementCollector(_document).OfClass(typeof(DimensionType)).FirstElement()?.Id
                               ?? ElementId.InvalidElementId;
            dimension.AddParameter("Leader", StorageType.Integer, 0, BuiltInParameter.DIM_LEADER);
            dimension.Measure(line, references);
            return dimension;
        }
    }
}

namespace Autodesk.Revit.Exceptions
{
    public partial class ArgumentException : ApplicationException
    {
        public ArgumentException(string message) : base(message) { }
    }
}

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        /// <summary>Stand-in: values here are computed when they are set, so there is nothing left to update.</summary>
        public void Regenerate() { }
    }
}
