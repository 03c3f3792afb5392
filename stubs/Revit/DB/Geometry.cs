// Revit stand-in (not Revit): points, curves and simple solids with their real arithmetic.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class XYZ
    {
        public XYZ() : this(0, 0, 0) { }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double this[int index] => index == 0 ? X : index == 1 ? Y : Z;

        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator -(XYZ a) => new XYZ(-a.X, -a.Y, -a.Z);
        public static XYZ operator *(XYZ a, double d) => new XYZ(a.X * d, a.Y * d, a.Z * d);
        public static XYZ operator *(double d, XYZ a) => a * d;
        public static XYZ operator /(XYZ a, double d) => new XYZ(a.X / d, a.Y / d, a.Z / d);

        public XYZ Add(XYZ source) => this + source;
        public XYZ Subtract(XYZ source) => this - source;
        public XYZ Multiply(double value) => this * value;
        public XYZ Divide(double value) => this / value;
        public XYZ Negate() => -this;
        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;

        public XYZ CrossProduct(XYZ source) =>
            new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);

        public double GetLength() => Math.Sqrt(DotProduct(this));
        public double DistanceTo(XYZ source) => (this - source).GetLength();
        public bool IsZeroLength() => GetLength() < 1e-9;

        public XYZ Normalize()
        {
            var length = GetLength();
            return length < 1e-12 ? Zero : this / length;
        }

        public double AngleTo(XYZ source)
        {
            var cos = DotProduct(source) / (GetLength() * source.GetLength());
            return Math.Acos(Math.Max(-1, Math.Min(1, cos)));
        }

        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, 1e-9);
        public bool IsAlmostEqualTo(XYZ source, double tolerance) => DistanceTo(source) <= tolerance;
        public override string ToString() => $"({X:0.000000}, {Y:0.000000}, {Z:0.000000})";
    }

    public partial class BoundingBoxXYZ
    {
        public BoundingBoxXYZ() { }

        public BoundingBoxXYZ(XYZ min, XYZ max)
        {
            Min = min;
            Max = max;
        }

        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
        public bool Enabled { get; set; } = true;
    }

    public partial class Plane
    {
        public XYZ Normal { get; private set; }
        public XYZ Origin { get; private set; }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin) =>
            new Plane { Normal = normal.Normalize(), Origin = origin };
    }

    public enum SetComparisonResult { Disjoint, Overlap, Subset, Superset, Equal }

    public partial class IntersectionResult
    {
        public XYZ XYZPoint { get; set; }
    }

    public partial class IntersectionResultArray : IEnumerable<IntersectionResult>
    {
        private readonly List<IntersectionResult> _items = new List<IntersectionResult>();
        public int Size => _items.Count;
        [System.Runtime.CompilerServices.IndexerName("Items")]
        public IntersectionResult this[int index] => _items[index];
        public IntersectionResult get_Item(int index) => _items[index];
        public void Append(IntersectionResult item) => _items.Add(item);
        public IEnumerator<IntersectionResult> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract partial class GeometryObject
    {
    }

    public abstract partial class Curve : GeometryObject
    {
        public abstract XYZ GetEndPoint(int index);
        public abstract double Length { get; }

        public SetComparisonResult Intersect(Curve curve) => Intersect(curve, out _);

        /// <summary>Intersects the straight segments of the two curves.</summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = null;
            XYZ p = GetEndPoint(0), r = GetEndPoint(1) - p, q = curve.GetEndPoint(0), s = curve.GetEndPoint(1) - q;
            var cross = r.CrossProduct(s);
            var denominator = cross.DotProduct(cross);
            if (denominator < 1e-18) return SetComparisonResult.Disjoint;
            var qp = q - p;
            var t = qp.CrossProduct(s).DotProduct(cross) / denominator;
            var u = qp.CrossProduct(r).DotProduct(cross) / denominator;
            const double eps = 1e-9;
            if (t < -eps || t > 1 + eps || u < -eps || u > 1 + eps) return SetComparisonResult.Disjoint;
            XYZ onThis = p + r * t, onOther = q + s * u;
            if (onThis.DistanceTo(onOther) > 1e-6) return SetComparisonResult.Disjoint;
            resultArray = new IntersectionResultArray();
            resultArray.Append(new IntersectionResult { XYZPoint = onThis });
            return SetComparisonResult.Overlap;
        }
    }

    public partial class Line : Curve
    {
        private readonly XYZ _start;
        private readonly XYZ _end;

        private Line(XYZ start, XYZ end)
        {
            _start = start;
            _end = end;
        }

        public XYZ Origin => _start;
        public XYZ Direction => (_end - _start).Normalize();
        public override double Length => _start.DistanceTo(_end);
        public override XYZ GetEndPoint(int index) => index == 0 ? _start : _end;

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1.DistanceTo(endpoint2) < 1e-6)
                throw new Exceptions.ArgumentsInconsistentException("Curve length is too small.");
            return new Line(endpoint1, endpoint2);
        }
    }

    public partial class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public void Append(Curve curve) => _curves.Add(curve);

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (var curve in curves) loop.Append(curve);
            return loop;
        }

        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class Options
    {
        public bool ComputeReferences { get; set; }
        public bool IncludeNonVisibleObjects { get; set; }
        public View View { get; set; }
    }

    public partial class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> _objects;
        public GeometryElement(IEnumerable<GeometryObject> objects) => _objects = objects.ToList();
        public IEnumerator<GeometryObject> GetEnumerator() => _objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement _geometry;
        public GeometryInstance(GeometryElement geometry) => _geometry = geometry;
        public GeometryElement GetInstanceGeometry() => _geometry;
    }

    public partial class Face : GeometryObject
    {
        private static int _nextId;
        public int Id { get; } = ++_nextId;
        public double Area { get; set; }
        public Reference Reference { get; set; }
        public IList<CurveLoop> EdgeLoops { get; set; } = new List<CurveLoop>();
        public IList<CurveLoop> GetEdgesAsCurveLoops() => EdgeLoops;
    }

    public partial class PlanarFace : Face
    {
        public XYZ FaceNormal { get; set; }
        public XYZ Origin { get; set; }
    }

    public partial class FaceArray : IEnumerable<Face>
    {
        private readonly List<Face> _faces;
        public FaceArray(IEnumerable<Face> faces) => _faces = faces.ToList();
        public int Size => _faces.Count;
        public IEnumerator<Face> GetEnumerator() => _faces.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class Solid : GeometryObject
    {
        public Solid(double volume, IEnumerable<Face> faces)
        {
            Volume = volume;
            Faces = new FaceArray(faces);
        }

        public double Volume { get; }
        public FaceArray Faces { get; }
    }

    public static partial class GeometryCreationUtilities
    {
        /// <summary>A prism: the polygon of the first loop swept along the direction.</summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            var dir = extrusionDir.Normalize();
            var points = profileLoops[0].Select(c => c.GetEndPoint(0)).ToList();
            var normal = XYZ.Zero;
            for (var i = 0; i < points.Count; i++)
                normal += points[i].CrossProduct(points[(i + 1) % points.Count]);
            var area = Math.Abs(normal.DotProduct(dir)) / 2;
            var sweep = dir * extrusionDist;
            var faces = new List<Face>
            {
                new PlanarFace { FaceNormal = -dir, Origin = points[0], Area = area, EdgeLoops = { profileLoops[0] } },
                new PlanarFace { FaceNormal = dir, Origin = points[0] + sweep, Area = area }
            };
            foreach (var curve in profileLoops[0])
            {
                XYZ a = curve.GetEndPoint(0), b = curve.GetEndPoint(1);
                faces.Add(new PlanarFace
                {
                    FaceNormal = (b - a).CrossProduct(dir).Normalize(),
                    Origin = a,
                    Area = curve.Length * extrusionDist
                });
            }
            return new Solid(area * extrusionDist, faces);
        }
    }
}
