using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Ads
{
    /// <summary>The door's plan lines → the outline loop of its sill floor.</summary>
    public static class TaoLenCuaLib
    {
        /// <summary>The lines flattened onto the plane z = 0, without the ones that become points or repeat.</summary>
        public static List<Line> ProjectLinesToPlane(List<Line> lines)
        {
            var result = new List<Line>();
            foreach (var line in lines)
            {
                XYZ a = line.GetEndPoint(0), b = line.GetEndPoint(1);
                a = new XYZ(a.X, a.Y, 0);
                b = new XYZ(b.X, b.Y, 0);
                if (a.DistanceTo(b) < 1e-6) continue;
                if (result.Any(l => l.GetEndPoint(0).IsAlmostEqualTo(a) && l.GetEndPoint(1).IsAlmostEqualTo(b)
                                    || l.GetEndPoint(0).IsAlmostEqualTo(b) && l.GetEndPoint(1).IsAlmostEqualTo(a))) continue;
                result.Add(Line.CreateBound(a, b));
            }
            return result;
        }

        /// <summary>The largest closed loop the lines chain into, end to start.</summary>
        public static IList<CurveLoop> CreateCurveLoops(List<Line> lines)
        {
            var left = lines.ToList();
            var loops = new List<List<XYZ>>();
            while (left.Any())
            {
                var first = left[0];
                left.RemoveAt(0);
                var points = new List<XYZ> { first.GetEndPoint(0) };
                var end = first.GetEndPoint(1);
                while (!end.IsAlmostEqualTo(points[0], 1e-6))
                {
                    var next = left.FirstOrDefault(l => l.GetEndPoint(0).IsAlmostEqualTo(end, 1e-6) || l.GetEndPoint(1).IsAlmostEqualTo(end, 1e-6));
                    if (next == null) break;
                    left.Remove(next);
                    points.Add(end);
                    end = next.GetEndPoint(0).IsAlmostEqualTo(end, 1e-6) ? next.GetEndPoint(1) : next.GetEndPoint(0);
                }
                if (end.IsAlmostEqualTo(points[0], 1e-6) && points.Count > 2) loops.Add(points);
            }
            var outline = loops.OrderByDescending(Area).FirstOrDefault();
            var result = new List<CurveLoop>();
            if (outline == null) return result;
            var loop = new CurveLoop();
            for (var i = 0; i < outline.Count; i++) loop.Append(Line.CreateBound(outline[i], outline[(i + 1) % outline.Count]));
            result.Add(loop);
            return result;
        }

        private static double Area(List<XYZ> points)
        {
            double sum = 0;
            for (var i = 0; i < points.Count; i++)
                sum += points[i].X * points[(i + 1) % points.Count].Y - points[(i + 1) % points.Count].X * points[i].Y;
            return Math.Abs(sum) / 2;
        }

        /// <summary>Keeps the door's id in the floor's Comments.</summary>
        public static void SetSourceIdParameter(Floor floor, FamilyInstance door)
        {
            floor.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS)?.Set(door.Id.ToString());
        }
    }
}
