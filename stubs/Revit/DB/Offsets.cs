// Revit stand-in (not Revit): a curve loop offset in its plane, and the bottom faces of a host object.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class CurveLoop
    {
        /// <summary>Each curve (taken as its chord) moved by offsetDist along tangent × normal; neighbours meet again at their intersection.</summary>
        public static CurveLoop CreateViaOffset(CurveLoop original, double offsetDist, XYZ normal)
        {
            var moved = original.Select(c =>
            {
                XYZ a = c.GetEndPoint(0), b = c.GetEndPoint(1);
                var shift = (b - a).Normalize().CrossProduct(normal) * offsetDist;
                return (start: a + shift, dir: (b - a).Normalize());
            }).ToList();
            var corners = moved.Select((m, i) =>
            {
                var prev = moved[(i + moved.Count - 1) % moved.Count];
                var cross = prev.dir.CrossProduct(m.dir);
                if (cross.IsZeroLength()) return m.start;
                var t = (m.start - prev.start).CrossProduct(m.dir).DotProduct(cross) / cross.DotProduct(cross);
                return prev.start + prev.dir * t;
            }).ToList();
            return Create(corners.Select((p, i) => (Curve)Line.CreateBound(p, corners[(i + 1) % corners.Count])).ToList());
        }
    }

    public static partial class HostObjectUtils
    {
        /// <summary>References to the faces of the host's solids that look down.</summary>
        public static IList<Reference> GetBottomFaces(HostObject hostObject)
        {
            if (hostObject == null) throw new Exceptions.ArgumentException("hostObject is null.");
            return hostObject.Geometry.OfType<Solid>().SelectMany(s => s.Faces).OfType<PlanarFace>()
                .Where(f => f.FaceNormal.IsAlmostEqualTo(-XYZ.BasisZ))
                .Select(f => f.Reference ?? (f.Reference = new Reference(hostObject))).ToList();
        }
    }
}
