using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Ads
{
    public static class XYZMethod
    {
        public static XYZ MidPoint(this Curve curve)
        {
            XYZ max = curve.GetEndPoint(0);
            XYZ min = curve.GetEndPoint(1);
            XYZ result = new XYZ((min.X + max.X) / 2, (min.Y + max.Y) / 2, (min.Z + max.Z) / 2);
            return result;
        }
        public static XYZ MidPoint(XYZ point1, XYZ point2)
        {
            XYZ result = new XYZ((point2.X + point1.X) / 2, (point2.Y + point1.Y) / 2, (point2.Z + point1.Z) / 2);
            return result;
        }
        internal static XYZ Center(this Element elm, View view)
        {
            var bb = elm.get_BoundingBox(view);
            var middle = bb.Max + bb.Min;
            return new XYZ(middle.X / 2.0, middle.Y / 2.0, 0);
        }
        internal static bool IsParallelTo(this XYZ v1, XYZ v2)
        {
            var dotProduct = v1.DotProduct(v2);
            if (Math.Abs(dotProduct - 1) < 0.000000001 || Math.Abs(dotProduct - (-1)) < 0.000000001)
            {
                return true;
            }

            return false;
        }
        internal static XYZ Normalized(this XYZ p, XYZ p0)
        {
            var subtracted = p - p0;
            double length = Math.Sqrt(subtracted.X * subtracted.X + subtracted.Y * subtracted.Y);
            return new XYZ(subtracted.X / length, subtracted.Y / length, subtracted.Z / length);
        }
        internal static XYZ Intersection(this Line mainLine, Line line)
        {
            IntersectionResultArray iResultAry = new IntersectionResultArray();
            XYZ lM1 = line.GetEndPoint(0);
            XYZ lM2 = line.GetEndPoint(1);
            XYZ endp_l1 = new XYZ(lM1.X, lM1.Y, mainLine.GetEndPoint(0).Z);
            XYZ endp_l2 = new XYZ(lM2.X, lM2.Y, mainLine.GetEndPoint(0).Z);
            Line newLineSM = Autodesk.Revit.DB.Line.CreateBound(endp_l1, endp_l2);
            SetComparisonResult result = mainLine.Intersect(newLineSM, out iResultAry);
            return result == SetComparisonResult.Overlap ? iResultAry[0].XYZPoint : null;
        }
        internal static XYZ Intersection2(this Line mainLine, Line line)
        {
            IntersectionResultArray iResultAry;
            SetComparisonResult result = mainLine.Intersect(line, out iResultAry);
            if (result == SetComparisonResult.Overlap)
            {
                if (iResultAry == null || iResultAry.Size != 1) return null;
                IntersectionResult interResult = iResultAry.get_Item(0);
                return interResult.XYZPoint;
            }
            else return null;
        }
        internal static bool IsOnLine(this XYZ pt, Line line, double epsilon = 0.001)
        {
            var startPt = line.GetEndPoint(0);
            var endP = line.GetEndPoint(1);
            if (pt.X - Math.Max(startPt.X, endP.X) > epsilon)
                return false;
            if (Math.Min(startPt.X, endP.X) - pt.X > epsilon)
                return false;
            if (pt.Y - Math.Max(startPt.Y, endP.Y) > epsilon)
                return false;
            if (Math.Min(startPt.Y, endP.Y) - pt.Y > epsilon)
                return false;

            if (Math.Abs(endP.X - startPt.X) < epsilon)
                return Math.Abs(startPt.X - pt.X) < epsilon || Math.Abs(endP.X - pt.X) < epsilon;
            if (Math.Abs(endP.Y - startPt.Y) < epsilon)
                return Math.Abs(startPt.Y - pt.Y) < epsilon || Math.Abs(endP.Y - pt.Y) < epsilon;

            var x = startPt.X + (pt.Y - startPt.Y) * (endP.X - startPt.X) / (endP.Y - startPt.Y);

            var y = startPt.Y + (pt.X - startPt.X) * (endP.Y - startPt.Y) / (endP.X - startPt.X);

            return Math.Abs(pt.X - x) < epsilon || Math.Abs(pt.Y - y) < epsilon;
        }
        public static double DistanceToLine(this XYZ point, Line line)
        {
            XYZ linePt0 = line.GetEndPoint(0);
            XYZ linePt1 = line.GetEndPoint(1);
            return (Math.Abs((linePt1.X - linePt0.X) * (linePt0.Y - point.Y) - (linePt0.X - point.X) * (linePt1.Y - linePt0.Y)) / Math.Sqrt(Math.Pow(linePt1.X - linePt0.X, 2) + Math.Pow(linePt1.Y - linePt0.Y, 2)));
        }

        internal static List<Line> GetBoundaryLines(this Element elm, View view)
        {
            var bb = elm.get_BoundingBox(view);
            var p0 = new XYZ(bb.Min.X, bb.Max.Y, 0);
            var p1 = new XYZ(bb.Max.X, bb.Max.Y, 0);
            var p2 = new XYZ(bb.Max.X, bb.Min.Y, 0);
            var p3 = new XYZ(bb.Min.X, bb.Min.Y, 0);
            var l0 = Line.CreateBound(p0, p1);
            var l1 = Line.CreateBound(p1, p2);
            var l2 = Line.CreateBound(p2, p3);
            var l3 = Line.CreateBound(p3, p0);
            return new List<Line>() { l0, l1, l2, l3 };
        }
        internal static List<Line> GetBoundaryLines(this BoundingBoxXYZ box)
        {
            var p0 = new XYZ(box.Min.X, box.Max.Y, 0);
            var p1 = new XYZ(box.Max.X, box.Max.Y, 0);
            var p2 = new XYZ(box.Max.X, box.Min.Y, 0);
            var p3 = new XYZ(box.Min.X, box.Min.Y, 0);
            var l0 = Line.CreateBound(p0, p1);
            var l1 = Line.CreateBound(p1, p2);
            var l2 = Line.CreateBound(p2, p3);
            var l3 = Line.CreateBound(p3, p0);
            return new List<Line>() { l0, l1, l2, l3 };
        }
        internal static bool PointInPolygon(this XYZ point, List<Curve> allCurves)
        {
            bool bIsContain = false;
            if (!allCurves.Any()) return false;
            var curve = allCurves.FirstOrDefault();
            if (curve == null) return false;
            var newPoint = new XYZ(point.X, point.Y, curve.GetEndPoint(0).Z);
            Line newLine = Line.CreateBound(newPoint, newPoint + XYZ.BasisX * AUnitUtils.MeterToFeet(1000000));
            int iNum = 0;
            foreach (Curve eee in allCurves)
            {
                try
                {
                    IntersectionResultArray iResultAry;
                    newLine.Intersect(eee, out iResultAry);
                    if (iResultAry != null && iResultAry.Size > 0)
                    {
                        iNum = iNum + iResultAry.Size;
                    }
                }
                catch { }
            }
            if (iNum % 2 != 0)
            {
                bIsContain = true;
            }
            return bIsContain;
        }
    }
}
