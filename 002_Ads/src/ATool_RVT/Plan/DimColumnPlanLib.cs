/*
 * Provides geometry helpers for dimensioning columns in plan, plus the data types they produce.
 * Column faces become ReferenceExt objects, each pairing a face reference with a short horizontal
 * line drawn along the face. ReferencesExtEqualityComparer merges faces that lie on one line, so
 * each dimension reference appears once. Other helpers find the nearest grid parallel to a
 * direction, project points onto unbounded lines, and gather and join elements whose expanded
 * bounding boxes touch a given element. DimColumnSetting holds the dialog's choices for dimension
 * type, offsets, grid and total dimensions, tag, and which sides to dimension.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ads
{
    public static class DimColumnPlanLib
    {
        // Tìm element giao nhau bằng BoundingBox filter thay vì LineBoundDirectionFilter
        internal static List<Element> GetIntersectingElements(Element element)
        {
            // Returns an empty list when the element has no bounding box in the active view or
            // when any API call throws, so callers only check for emptiness.
            Document doc = element.Document;
            List<Element> intersectingElements = new List<Element>();

            try
            {
                // Lấy BoundingBox của element trong view hiện tại
                BoundingBoxXYZ bbox = element.get_BoundingBox(doc.ActiveView);
                if (bbox == null) return intersectingElements;

                // Mở rộng BoundingBox một chút để đảm bảo bao phủ các element lân cận
                double offset = AUnitUtils.MmToFeet(50); // Offset 50mm để duyệt rộng hơn
                // Each side grows by 50 mm converted to feet, so a 400 mm wide column gives a 500
                // mm wide search box.
                XYZ min = bbox.Min;
                XYZ max = bbox.Max;
                XYZ expandedMin = new XYZ(min.X - offset, min.Y - offset, min.Z - offset);
                XYZ expandedMax = new XYZ(max.X + offset, max.Y + offset, max.Z + offset);
                Autodesk.Revit.DB.Outline expandedOutline = new Autodesk.Revit.DB.Outline(expandedMin, expandedMax);

                // Sử dụng BoundingBoxIntersectsFilter
                BoundingBoxIntersectsFilter intersectsFilter = new BoundingBoxIntersectsFilter(expandedOutline);

                // The collector scans the whole document rather than only the view, and the
                // element itself also passes because its own box lies inside the expanded outline.
                intersectingElements = new FilteredElementCollector(doc)
                    .WhereElementIsNotElementType()
                    .WherePasses(intersectsFilter)
                    .ToList();
            }
            catch (Exception)
            {
            }

            return intersectingElements;
        }

        /// <summary>
        /// Makes the element cut each neighbour found by GetIntersectingElements: unjoined pairs
        /// are joined first, and whenever the element is not the cutting one the join order is
        /// switched. This must run inside an open transaction, because these calls modify the
        /// document.
        /// </summary>
        internal static void JoinIntersectingElements(Element element)
        {
            try
            {
                Document doc = element.Document;
                List<Element> intersectingElements = GetIntersectingElements(element);
                if (!intersectingElements.Any())
                {
                    return;
                }
                
                // Duyệt từng element va chạm
                foreach (Element otherElement in intersectingElements)
                {
                    // Each pair is tried on its own, so a pair Revit refuses to join is skipped
                    // silently and the rest still run.
                    try
                    {
                        // Kiểm tra xem đã nối chưa
                        if (!JoinGeometryUtils.AreElementsJoined(doc, element, otherElement))
                        {
                            JoinGeometryUtils.JoinGeometry(doc, element, otherElement);

                            if (!JoinGeometryUtils.IsCuttingElementInJoin(doc, element, otherElement))
                            {
                                JoinGeometryUtils.SwitchJoinOrder(doc, otherElement, element);
                            }
                        }
                        else
                        {
                            if (!JoinGeometryUtils.IsCuttingElementInJoin(doc, element, otherElement))
                            {
                                JoinGeometryUtils.SwitchJoinOrder(doc, otherElement, element);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Combines filters for walls, structural columns and architectural columns and passes them
        /// to FamilySymbolUtils.GetAllElementsByCategories.
        /// </summary>
        internal static List<Element> GetColumnsWindowsDoors(Document doc)
        {
            List<ElementFilter> filters = new List<ElementFilter>();
            ElementFilter wallFilter = new ElementCategoryFilter(BuiltInCategory.OST_Walls);
            filters.Add(wallFilter);
            ElementFilter colFilter = new ElementCategoryFilter(BuiltInCategory.OST_StructuralColumns);
            filters.Add(colFilter);
            ElementFilter archColFilter = new ElementCategoryFilter(BuiltInCategory.OST_Columns);
            filters.Add(archColFilter);
            return FamilySymbolUtils.GetAllElementsByCategories(doc, filters, true);
        }



        /// <summary>
        /// Returns one reference for each distinct non-horizontal planar face of the instance's
        /// solid. Callers must pass a FamilyInstance, because the cast result is used directly for
        /// the transform.
        /// </summary>
        internal static List<ReferenceExt> GetValidOpeningFaceReferences(this Element element)
        {
            List<ReferenceExt> referenceExts = new List<ReferenceExt>();
            Solid solid = ASolidUtils.GetSolid(element,true);
            Transform trf = (element as FamilyInstance).GetTransform();
            if (solid != null)
            {
                foreach (object item in solid.Faces)
                {
                    if (item is PlanarFace planarFace)
                    {
                        // The normal is rotated by the instance transform before the test, so a
                        // rotated instance is judged in model orientation; faces whose normal is
                        // parallel to Z, such as top and bottom faces, are dropped.
                        XYZ normalInsideInstance = trf.OfVector(planarFace.FaceNormal.Normalize());
                        if (normalInsideInstance != null)
                        {
                            bool nondirectional = !XYZMethod.IsParallelTo(normalInsideInstance, XYZ.BasisZ);
                            if (nondirectional)
                            {
                                referenceExts.Add(new ReferenceExt(planarFace));
                            }
                        }
                    }
                }
            }    
            // Distinct uses the comparer below, which treats faces on one line as duplicates and
            // keeps the first of each group.
            return referenceExts.Distinct(new ReferencesExtEqualityComparer()).ToList();
        }

        /// <summary>
        /// Returns the active-view grid parallel to vector that is closest to point, or null when
        /// point is null or anything throws. With no parallel grid, Min throws on the empty list
        /// and the catch turns that into null.
        /// </summary>
        internal static Grid GetNearestValidGrid(this Document doc, XYZ vector, XYZ point)
        {
            Grid grid = null;
            try
            {
                if (point != null)
                {
                    List<Grid> grids = GridUltil.GetAllActiveViewGrids(doc, false).Where(g => XYZMethod.IsParallelTo((g.Curve as Line).Direction, vector)).ToList();
                    double min = grids.Min(g => point.DistanceToLine(g.Curve as Line));
                    // Distances that tie within the AlmostEqualTo tolerance resolve to the first
                    // grid in collector order.
                    grid = grids.FirstOrDefault(g => AUnitUtils.AlmostEqualTo(point.DistanceToLine(g.Curve as Line), min));
                }
            }
            catch
            {

            }
            return grid;
        }

        /// <summary>
        /// Projects onto the infinite extension of the line, so points beyond its ends still get a
        /// foot point; the result is null when Revit gives no projection.
        /// </summary>
        public static XYZ UnboundProject(this Line line, XYZ point)
        {
            // The temporary copy is disposed when the block ends, and the input line is never
            // changed.
            using (Line unboudLine = line.GetUnbound())
            {
                IntersectionResult intersectionResult = unboudLine.Project(point);
                if (intersectionResult != null)
                {
                    return intersectionResult.XYZPoint;
                }
                return null;
            }
        }

        /// <summary>
        /// Always returns a new unbound copy, so the caller owns it and can dispose it without
        /// touching the original.
        /// </summary>
        public static Line GetUnbound(this Line line)
        {
            if (line.IsBound)
            {
                Line unLine = line.Clone() as Line;
                unLine.MakeUnbound();
                return unLine;
            }
            else
            {
                return line.Clone() as Line;
            }
        }
    }

    /// <summary>
    /// Wraps a dimension reference with a line, its direction and its endpoint coordinates, built
    /// from either an edge or a planar face.
    /// </summary>
    public class ReferenceExt
    {
        public Edge Edge { get; set; }

        public Reference Reference { get; set; }

        public Line Line { get; set; }

        public XYZ EndPoint0 { get; set; }

        public XYZ EndPoint1 { get; set; }

        public double X0 { get; set; }

        public double X1 { get;set; }

        public double Y0 { get; set; }

        public double Y1 { get; set; }

        public XYZ Direction { get; set; }

        /// <summary>
        /// For a curved edge, Line, Direction and both endpoints stay null and the four coordinates
        /// keep their default of 0.
        /// </summary>
        public ReferenceExt(Edge edge)
        {
            Edge = edge;
            Reference = Edge.Reference;
            Line = edge.AsCurve() as Line;
            if (Line != null)
            {
                Direction = Line.Direction;
            }

            EndPoint0 = Line?.GetEndPoint(0);
            EndPoint1 = Line?.GetEndPoint(1);

            if (EndPoint0 != null)
            {
                X0 = EndPoint0.X;
            }

            if (EndPoint1 != null)
            {
                X1 = EndPoint1.X;
            }

            if (EndPoint0 != null)
            {
                Y0 = EndPoint0.Y;
            }

            if (EndPoint1 != null)
            {
                Y1 = EndPoint1.Y;
            }
        }

        /// <summary>
        /// For a vertical face, normal × Z is horizontal and lies in the face; for example, normal
        /// (1,0,0) gives (0,-1,0), so Line runs 200 mm from the face origin along the face in plan.
        /// </summary>
        public ReferenceExt(PlanarFace face)
        {
            Reference = face.Reference;
            Direction = face.FaceNormal.CrossProduct(XYZ.BasisZ);
            Line = Line.CreateBound(face.Origin, face.Origin + Direction * AUnitUtils.MmToFeet(200));

            EndPoint0 = Line?.GetEndPoint(0);
            EndPoint1 = Line?.GetEndPoint(1);

            if (EndPoint0 != null)
            {
                X0 = EndPoint0.X;
            }

            if (EndPoint1 != null)
            {
                X1 = EndPoint1.X;
            }

            if (EndPoint0 != null)
            {
                Y0 = EndPoint0.Y;
            }

            if (EndPoint1 != null)
            {
                Y1 = EndPoint1.Y;
            }
        }
    }

    /// <summary>
    /// A plain property bag with no set defaults, so its booleans start false and its offsets start
    /// at zero until the caller fills them.
    /// </summary>
    public class DimColumnSetting
    {
        public string SelectedDim { get; set; }
        public double DimOffset { get; set; }

        public bool IsAutoDimOffset { get; set; }

        public bool IsDimTotal {  get; set; }
        public bool IsDimGrid { get; set; }
        public double DimGridOffset { get; set; } 
        public bool IsAutoDimGridOffset { get; set; } 

        public string SelectedTag { get; set; }

        public bool IsLeft { get; set; }
        public bool IsRight { get; set; }
        public bool IsTop { get; set; }
        public bool IsBottom { get; set; }

        public DimColumnSetting()
        {

        }
    }

    public class ReferencesExtEqualityComparer : IEqualityComparer<ReferenceExt>
    {
        public bool Equals(ReferenceExt e1, ReferenceExt e2)
        {
            // Two references match when the midpoint of the first one's line is almost zero
            // distance from the second one's line, meaning both faces lie on the same line in
            // plan.
            return e2 != null && e1 != null && AUnitUtils.AlmostEqualTo((e1.Line).MidPoint().DistanceToLine(e2.Line), 0);
        }

        public int GetHashCode(ReferenceExt obj)
        {
            // A constant hash puts every item in one bucket, so Distinct falls back to Equals for
            // each pair, which keeps the tolerance-based match working at quadratic cost.
            return 0;
        }
    }

}
