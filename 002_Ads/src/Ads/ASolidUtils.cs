/*
 * Static extension helpers for Revit geometry. They read an element's geometry, collect its
 * positive-volume solids, pick planar faces of a solid by the direction of their normal, and build
 * solids and DirectShape elements. The solid readers look at the element's top-level geometry and
 * one level of instance geometry. Face pickers and solid readers are independent, but callers
 * typically pass a solid from GetSolid or GetListSolid into the face pickers. The DirectShape
 * creators change the document, so they must run inside an open Revit transaction.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ads
{
    public static class ASolidUtils
    {
        /// <summary>
        /// Builds an axis-aligned box solid by extruding the bounding box's bottom rectangle upward
        /// by its height. Min and Max are used as given and the box's Transform is not applied. For
        /// example, Min (0,0,0) and Max (2,3,4) give a 2 by 3 rectangle at z = 0, extruded 4 along
        /// +Z.
        /// </summary>
        public static Solid CreateSolidFromBoundingBox(BoundingBoxXYZ bbox)
        {
            XYZ p1 = new XYZ(bbox.Min.X, bbox.Min.Y, bbox.Min.Z);
            // The four corners all sit at Min.Z and run counter-clockwise seen from above (p1 to
            // p2 along +X, then +Y, then back), so the loop is closed and the extrusion goes up.
            XYZ p2 = new XYZ(bbox.Max.X, bbox.Min.Y, bbox.Min.Z);
            XYZ p3 = new XYZ(bbox.Max.X, bbox.Max.Y, bbox.Min.Z);
            XYZ p4 = new XYZ(bbox.Min.X, bbox.Max.Y, bbox.Min.Z);

            /* Create a rectangle in the XY plane */
            Line line1 = Line.CreateBound(p1, p2);
            Line line2 = Line.CreateBound(p2, p3);
            Line line3 = Line.CreateBound(p3, p4);
            Line line4 = Line.CreateBound(p4, p1);

            List<Curve> curves = new List<Curve>();
            curves.Add(line1);
            curves.Add(line2);
            curves.Add(line3);
            curves.Add(line4);

            // The extrusion starts at the rectangle's Z, so depth is the full height and the top
            // lands on Max.Z.
            double depth = bbox.Max.Z - bbox.Min.Z;

            /* Then create a closed curve loop */
            CurveLoop rectangle = CurveLoop.Create(curves);

            List<CurveLoop> plist = new List<CurveLoop>();
            plist.Add(rectangle);

            /* Creation shape */
            Solid mysolid = GeometryCreationUtilities.CreateExtrusionGeometry(plist, XYZ.BasisZ, depth);
            return mysolid;
        }

        /// <summary>
        /// Returns the first positive-volume solid found with visible geometry, optionally as seen
        /// in the given view. A null view reads the element's model geometry.
        /// </summary>
        public static Solid GetSolid(this Element el, View view)
        {
            Autodesk.Revit.DB.Options opt = new Autodesk.Revit.DB.Options()
            {
                ComputeReferences = true,
                IncludeNonVisibleObjects = false,
            };
            if (view != null)
            {
                opt.View = view;
            }
            // A null geometry short-circuits to null. Otherwise the solid comes from GetListSolid,
            // which reads the geometry again with its own options.
            GeometryElement t = el.get_Geometry(opt);
            return t == null ? null : el.GetListSolid(view).FirstOrDefault();
        }

        /// <summary>
        /// Returns the raw geometry with references computed, restricted to the view when one is
        /// given. This lets callers walk curves, instances or other objects themselves.
        /// </summary>
        public static GeometryElement GetGeometry(this Element el, View view, bool includeNonVisibleObjects = false)
        {
            Autodesk.Revit.DB.Options opt = new Autodesk.Revit.DB.Options()
            {
                ComputeReferences = true,
                IncludeNonVisibleObjects = includeNonVisibleObjects,
            };
            if (view != null)
            {
                opt.View = view;
            }
            return el.get_Geometry(opt);
        }
        /// <summary>
        /// Returns the first solid with positive volume in the order the geometry enumerates.
        /// Top-level solids and solids inside top-level instances are checked as they are met. Null
        /// means none was found. References are computed only when compute is true.
        /// </summary>
        public static Solid GetSolid(this Element el, bool compute = false)
        {
            Autodesk.Revit.DB.Options opt = new Autodesk.Revit.DB.Options();
            if (compute)
            {
                opt.ComputeReferences = true;
            }
            GeometryElement t = el.get_Geometry(opt);
            foreach (GeometryObject gO in t)
            {
                if (gO is Solid)
                {
                    Solid s = gO as Solid;
                    // Zero-volume solids also appear in Revit geometry, so they are skipped.
                    if (s.Volume > 0)
                        return s;
                }
                else if (gO is GeometryInstance)
                {
                    GeometryInstance gi = gO as GeometryInstance;
                    // GetInstanceGeometry gives the instance's geometry already placed in model
                    // coordinates. Instances nested deeper than this level are not searched.
                    GeometryElement gE = gi.GetInstanceGeometry();
                    foreach (GeometryObject o in gE)
                    {
                        if (o is Solid)
                        {
                            Solid s = o as Solid;
                            if (s.Volume > 0)
                                return s;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Reports whether any positive-volume solid of the element has a face whose Id equals the
        /// given face's Id. It searches the same two levels as GetSolid.
        /// </summary>
        public static bool CheckFaceStair(this Element langding, Face face)
        {
            bool check = false;
            Autodesk.Revit.DB.Options opt = new Autodesk.Revit.DB.Options();

            GeometryElement t = langding.get_Geometry(opt);
            foreach (GeometryObject gO in t)
            {
                if (gO is Solid)
                {
                    Solid s = gO as Solid;
                    if (s.Volume > 0)
                    {
                        // The break only leaves this face loop. The outer loops keep running, but
                        // check stays true once set.
                        foreach (Face face2 in s.Faces)
                        {
                            // Only Face.Id values are compared, not face geometry, so the given
                            // face should come from this same element's geometry.
                            if (face2.Id.Equals(face.Id))
                            {
                                check = true;
                                break;
                            }
                        }
                    }
                }
                else if (gO is GeometryInstance)
                {
                    GeometryInstance gi = gO as GeometryInstance;
                    GeometryElement gE = gi.GetInstanceGeometry();
                    foreach (GeometryObject o in gE)
                    {
                        if (o is Solid)
                        {
                            Solid s = o as Solid;
                            if (s.Volume > 0)
                            {
                                foreach (Face face2 in s.Faces)
                                {
                                    if (face2.Id.Equals(face.Id))
                                    {
                                        check = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return check;
        }
        /// <summary>
        /// Collects every positive-volume solid from the model geometry, direct and one instance
        /// level deep, in enumeration order. The result is an empty list rather than null when
        /// nothing qualifies.
        /// </summary>
        public static List<Solid> GetListSolid(this Element el)
        {
            Autodesk.Revit.DB.Options opt = new Autodesk.Revit.DB.Options()
            {
                ComputeReferences = true,
                IncludeNonVisibleObjects = false,
            };
            GeometryElement t = el.get_Geometry(opt);
            List<Solid> solids = new List<Solid>();
            foreach (GeometryObject gO in t)
            {
                if (gO is Solid)
                {
                    Solid s = gO as Solid;
                    if (s.Volume > 0)
                        solids.Add(s);
                }
                else if (gO is GeometryInstance)
                {
                    GeometryInstance gi = gO as GeometryInstance;
                    GeometryElement gE = gi.GetInstanceGeometry();
                    foreach (GeometryObject o in gE)
                    {
                        if (o is Solid)
                        {
                            Solid s = o as Solid;
                            if (s.Volume > 0)
                                solids.Add(s);
                        }
                    }
                }
            }
            return solids;
        }
        /// <summary>
        /// Same collection as the overload without a view, but from the view's geometry when a view
        /// is given. Hidden objects are included only when includeNonVisibleObjects is set.
        /// </summary>
        public static List<Solid> GetListSolid(this Element el, View view, bool includeNonVisibleObjects = false)
        {
            Autodesk.Revit.DB.Options opt = new Autodesk.Revit.DB.Options()
            {
                ComputeReferences = true,
                IncludeNonVisibleObjects = includeNonVisibleObjects,
            };
            if (view != null)
            {
                opt.View = view;
            }
            GeometryElement t = el.get_Geometry(opt);
            List<Solid> solids = new List<Solid>();
            foreach (GeometryObject gO in t)
            {
                if (gO is Solid)
                {
                    Solid s = gO as Solid;
                    if (s.Volume > 0)
                        solids.Add(s);
                }
                else if (gO is GeometryInstance)
                {
                    GeometryInstance gi = gO as GeometryInstance;
                    GeometryElement gE = gi.GetInstanceGeometry();
                    foreach (GeometryObject o in gE)
                    {
                        if (o is Solid)
                        {
                            Solid s = o as Solid;
                            if (s.Volume > 0)
                                solids.Add(s);
                        }
                    }
                }
            }
            return solids;
        }

        /// <summary>
        /// Like GetListSolid with includeNonVisibleObjects true. Hidden geometry, such as invisible
        /// family solids, is included in the search.
        /// </summary>
        public static List<Solid> GetListSolidInvisible(this Element el, View view)
        {
            Autodesk.Revit.DB.Options opt = new Autodesk.Revit.DB.Options()
            {
                ComputeReferences = true,
                IncludeNonVisibleObjects = true,
            };
            if (view != null)
            {
                opt.View = view;
            }
            GeometryElement t = el.get_Geometry(opt);
            List<Solid> solids = new List<Solid>();
            foreach (GeometryObject gO in t)
            {
                if (gO is Solid)
                {
                    Solid s = gO as Solid;
                    if (s.Volume > 0)
                        solids.Add(s);
                }
                else if (gO is GeometryInstance)
                {
                    GeometryInstance gi = gO as GeometryInstance;
                    GeometryElement gE = gi.GetInstanceGeometry();
                    foreach (GeometryObject o in gE)
                    {
                        if (o is Solid)
                        {
                            Solid s = o as Solid;
                            if (s.Volume > 0)
                                solids.Add(s);
                        }
                    }
                }
            }
            return solids;
        }
        /// <summary>
        /// Adds a DirectShape in the Rebar category showing the solid, without setting a type, and
        /// returns nothing. The overload taking a type and category returns the element.
        /// </summary>
        public static void CreateDirectShapeFromSolid(Document Doc, Solid sl)
        {
            IList<GeometryObject> list = new List<GeometryObject>() { sl };
            DirectShape ds = DirectShape.CreateElement(Doc, new ElementId(BuiltInCategory.OST_Rebar));
            ds.SetShape(list);
        }

        /// <summary>
        /// Returns all planar faces whose normal is almost +Z, in face order. Curved faces are
        /// skipped even if they face up. An empty list means no such face exists.
        /// </summary>
        public static List<PlanarFace> GetAllTopFaces(this Solid solid)
        {
            List<PlanarFace> ls = new List<PlanarFace>();
            FaceArray faceArray = solid.Faces;
            foreach (Face face in faceArray)
            {
                PlanarFace pf = face as PlanarFace;
                if (pf != null && pf.FaceNormal.IsAlmostEqualTo(new XYZ(0, 0, 1)))
                {
                    ls.Add(pf);
                }
            }
            return ls;
        }

        /// <summary>
        /// When several faces point up, the loop keeps overwriting pf1, so the last match in face
        /// order wins. Null means no planar face points up.
        /// </summary>
        public static PlanarFace GetTopFace(this Solid solid)
        {
            PlanarFace pf1 = null;
            FaceArray faceArray = solid.Faces;
            foreach (Face face in faceArray)
            {
                PlanarFace pf = face as PlanarFace;
                
                if (pf != null && pf.FaceNormal.IsAlmostEqualTo(new XYZ(0, 0, 1)))
                {
                    pf1 = pf;
                }
            }
            return pf1;
        }

        /// <summary>
        /// Same selection as GetTopFace, with XYZ.BasisZ as the normal. It also returns the last
        /// matching face, or null.
        /// </summary>
        public static PlanarFace GetTopPlanarFace(this Solid solid)
        {
            PlanarFace pf1 = null;
            FaceArray faceArray = solid.Faces;
            foreach (Face face in faceArray)
            {
                PlanarFace pf = face as PlanarFace;

                if (pf != null && pf.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ))
                {
                    pf1 = pf;
                }
            }
            return pf1;
        }
        /// <summary>
        /// Returns the last planar face whose normal is almost -Z, or null if none exists.
        /// </summary>
        public static PlanarFace GetBottomPlanarFace(this Solid solid)
        {
            PlanarFace pf1 = null;
            FaceArray faceArray = solid.Faces;
            foreach (Face face in faceArray)
            {
                PlanarFace pf = face as PlanarFace;
                
                if (pf != null && pf.FaceNormal.IsAlmostEqualTo(-XYZ.BasisZ))
                {
                    pf1 = pf;
                }
            }
            return pf1;
        }

        /// <summary>
        /// Same selection as GetBottomPlanarFace: the last planar face facing -Z, or null.
        /// </summary>
        public static PlanarFace GetBottomFace(this Solid solid)
        {
            PlanarFace pf1 = null;
            FaceArray faceArray = solid.Faces;
            foreach (Face face in faceArray)
            {
                PlanarFace pf = face as PlanarFace;

                if (pf != null && pf.FaceNormal.IsAlmostEqualTo(-XYZ.BasisZ))
                {
                    pf1 = pf;
                }
            }
            return pf1;
        }

        /// <summary>
        /// Only faces whose normal points along -Y are considered, and the last one found is
        /// returned. A face along +Y is never returned here, unlike in GetAllYFaces.
        /// </summary>
        public static PlanarFace GetYFace(this Solid solid)
        {
            PlanarFace pf1 = null;
            FaceArray faceArray = solid.Faces;
            foreach (Face face in faceArray)
            {
                PlanarFace pf = face as PlanarFace;
                if (pf != null && pf.FaceNormal.IsAlmostEqualTo(new XYZ(0, -1, 0)))
                {
                    pf1 = pf;
                }
            }
            return pf1;
        }

        /// <summary>
        /// Collects planar faces facing either +Y or -Y, in face order. The two checks exclude each
        /// other, so each face is added at most once.
        /// </summary>
        public static List<PlanarFace> GetAllYFaces(this Solid solid)
        {

            List<PlanarFace> ls = new List<PlanarFace>();
            FaceArray faceArray = solid.Faces;
            foreach (Face face in faceArray)
            {
                PlanarFace pf = face as PlanarFace;
                if (pf != null && pf.FaceNormal.IsAlmostEqualTo(new XYZ(0, 1, 0)))
                {
                    ls.Add(pf);
                }
                if (pf != null && pf.FaceNormal.IsAlmostEqualTo(new XYZ(0, -1, 0)))
                {
                    ls.Add(pf);
                }
            }
            return ls;
        }
        /// <summary>
        /// Collects planar faces with positive area whose normal is neither +Z nor -Z. That
        /// includes vertical side faces and sloped faces, but no curved faces. For example, a
        /// wedge's inclined face is kept, while its top and bottom are not.
        /// </summary>
        public static List<PlanarFace> GetAllFacesNotPlan(this Solid solid)
        {

            List<PlanarFace> ls = new List<PlanarFace>();
            FaceArray faceArray = solid.Faces;
            foreach (Face face in faceArray)
            {
                PlanarFace pf = face as PlanarFace;
                // IsAlmostEqualTo uses Revit's default tolerance. A normal only slightly tilted
                // from vertical therefore still counts as top or bottom and is excluded.
                if (pf != null && pf.Area > 0 && !pf.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ) && !pf.FaceNormal.IsAlmostEqualTo(-XYZ.BasisZ))
                {
                    ls.Add(pf);
                }
            }
            return ls;
        }

        /// <summary>
        /// Returns every face with positive area, planar or curved, in face order.
        /// </summary>
        public static List<Face> GetAllFaces(this Solid solid)
        {
            List<Face> ls = new List<Face>();
            FaceArray faceArray = solid.Faces;
            foreach (Face face in faceArray)
            {
                if (face != null && face.Area > 0)
                {
                    ls.Add(face);
                }
            }
            return ls;
        }

        /// <summary>
        /// Keeps only planar faces whose unit normal almost equals faceNormal. The argument should
        /// be a unit vector: IsAlmostEqualTo compares vectors directly, so (0,0,2) never matches a
        /// face pointing up.
        /// </summary>
        public static List<Face> GetAllFacesWithNormal(this Solid solid, XYZ faceNormal)
        {
            List<Face> ls = new List<Face>();
            FaceArray faceArray = solid.Faces;
            foreach (Face face in faceArray)
            {
                if (face != null && face.Area > 0)
                {
                    PlanarFace pf = face as PlanarFace;
                    if (pf != null && pf.FaceNormal.IsAlmostEqualTo(faceNormal))
                    {
                        ls.Add(face);
                    }
                }
            }
            return ls;
        }

        /// <summary>
        /// Creates a DirectShape in the given category showing the solid, then assigns the given
        /// DirectShapeType. The shape's geometry is set before the type is applied.
        /// </summary>
        public static DirectShape CreateDirectShapeFromSolid(this Document doc, Solid solid, DirectShapeType shapeType, ElementId categoryId)
        {
            IList<GeometryObject> glIst = new List<GeometryObject>() { solid };
            DirectShape ds = DirectShape.CreateElement(doc, categoryId);
            ds.SetShape(glIst);
            ds.SetTypeId(shapeType.Id);
            return ds;
        }

        /// <summary>
        /// Same as CreateDirectShapeFromSolid, but accepts any list of geometry objects. This lets
        /// several solids or other shapes form one element.
        /// </summary>
        public static DirectShape CreateDirectShapeFromListGeometryObject(this Document doc, List<GeometryObject> geometryObject, DirectShapeType shapeType, ElementId categoryId)
        {
            DirectShape ds = DirectShape.CreateElement(doc, categoryId);
            ds.SetShape(geometryObject);
            ds.SetTypeId(shapeType.Id);
            return ds;
        }
    }
}
