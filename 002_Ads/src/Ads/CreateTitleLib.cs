/*
 * Extension helpers for Revit geometry and parameters. They find an instance's room in its
 * creation phase, the face of a referenced element under a picked point, the largest planar face
 * of a solid with the edges of its first loop, and a room's boundaries as curve loops.
 * GetAllParameters lists an instance's writable parameters for CreateTitleExtension, and
 * EditParameterFromExt copies the selected ones by name onto a DirectShape. TileSelectionFilter
 * limits interactive picking to instances of one family.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using static System.Net.Mime.MediaTypeNames;

namespace Ads
{
    public static class CreateTitleLib
    {
        internal static Room GetRoom(this FamilyInstance element)
        {
            // The as cast leaves phase null when the id does not resolve to a Phase; get_Room
            // returns null when no room holds the instance in the phase it is given.
            var phase = element.Document.GetElement(element.CreatedPhaseId) as Phase;
            return element.get_Room(phase);
        }
        internal static Face GetFace(this Document doc, Reference reference)
        {
            // Returns the first face of the referenced element's solid on which the reference's
            // global point lies, or null when no face matches.
            Face planarFace = null;
            var original = reference.GlobalPoint;
            var roomSolid = ASolidUtils.GetSolid(doc.GetElement(reference), false);
            var roomFaces = ASolidUtils.GetAllFaces(roomSolid);
            foreach (var face in roomFaces)
            {
                try
                {
                    // Projecting a point that lies on the face gives back that same point, so
                    // equality within tolerance marks the picked face; when Project returns null,
                    // the XYZPoint access throws and the catch moves on to the next face.
                    var result = face.Project(original);
                    var point = result.XYZPoint;
                    if (point.IsAlmostEqualTo(original))
                    {
                        planarFace = face;
                        break;
                    }
                }
                catch { continue; }
            }
            return planarFace;
        }
        internal static PlanarFace GetPlanarFace(this Solid solid)
        {
            List<PlanarFace> faces = new List<PlanarFace>();
            FaceArray array = solid.Faces;
            List<PlanarFace> allFaces = new List<PlanarFace>();
            foreach (Face item in array)
            {
                var a = item as PlanarFace;
                if (a != null)
                {
                    allFaces.Add(a);
                }
            }
            // Max is taken inside the predicate over all planar faces, and the first face within
            // AlmostEqualTo of it is returned, so of two equal largest faces the one listed first
            // wins; a solid with no planar face yields null.
            var planarFace = allFaces.FirstOrDefault(f => AUnitUtils.AlmostEqualTo(f.Area, allFaces.Max(face => face.Area)));
            return planarFace;
        }
        internal static List<DirectionExtension> GetDirectionExtension(this Solid solidGdv)
        {
            // A null from GetPlanarFace throws here, so the solid needs at least one planar face;
            // only the first edge loop is read and any other loops are left out.
            var edges = solidGdv.GetPlanarFace().EdgeLoops[0];
            List<DirectionExtension> list = new List<DirectionExtension>();
            foreach (var item in edges)
            {
                if (item is Edge)
                {
                    // A non-straight edge casts to null and gives a DirectionExtension with null
                    // Direction and Length 0, so the list still has one entry per edge.
                    var cur = (item as Edge).AsCurve() as Line;
                    XYZ direction = cur?.Direction;
                    list.Add(new DirectionExtension(direction, cur));
                }
            }
            return list;
        }
        internal static List<CurveLoop> GetBoundaryCurve(this Room room)
        {
            // Default boundary options; one CurveLoop is built per boundary loop, so list indices
            // follow the room's boundary order.
            var option = new SpatialElementBoundaryOptions();
            List<IList<BoundarySegment>> roomBoundary = room.GetBoundarySegments(option).ToList();
            var list = new List<CurveLoop>();
            for (int i = 0; i < roomBoundary.Count; i++)
            {
                var a = new CurveLoop();
                foreach (var curve in roomBoundary[i])
                {
                    try
                    {
                        // Append throws when a curve does not continue from the previous end, and
                        // the empty catch drops that segment, so a loop can come back open,
                        // shorter or empty instead of failing the call.
                        a.Append(curve.GetCurve());
                    }
                    catch (Exception)
                    {
                    }
                }
                list.Add(a);
            }
            return list;
        }
        internal static List<Parameter> GetAllParameters(this FamilyInstance gdv)
        {
            // Only writable parameters, sorted by definition name, so the list shown for editing
            // is alphabetical.
            return ParameterUtils.GetElementParameters(gdv, true).Where(p => p.IsReadOnly == false).OrderBy(p => p.Definition.Name).ToList();
        }
        internal static void EditParameterFromExt(this DirectShape ds, CreateTitleExtension typeExtension)
        {
            // Targets are the DirectShape's writable parameters minus the same five family and
            // type names that CreateTitleExtension excludes.
            List<Parameter> typeParameterList = ParameterUtils.GetElementParameters(ds, true).Where(p => p.IsReadOnly == false).
                Where(p => !p.Definition.Name.Equals("Family Name") && !p.Definition.Name.Equals("Type Name")
            && !p.Definition.Name.Equals("Type") && !p.Definition.Name.Equals("Family") && !p.Definition.Name.Equals( "Family and Type")).ToList();
            // Each selected item's value is read from its source parameter and written to the
            // first target with the same definition name; items with no match are skipped, and an
            // exception for one item is swallowed so the rest are still copied.
            foreach (var item in typeExtension.AllParameterCanEdit)
            {
                try
                {
                    if (item.IsSelected)
                    {
                        var extName = item.Name;
                        var param = item.Parameter;
                        var paramValue = ParameterUtils.GetValue(param, false);
                        if (typeParameterList.Exists(p => p.Definition.Name.Equals(extName)))
                        {
                            ParameterUtils.SetValue(typeParameterList.FirstOrDefault(p => p.Definition.Name.Equals(extName)), paramValue);
                        }
                    }
                }
                catch { continue; }
            }
        }
    }
    public class TileSelectionFilter : Autodesk.Revit.UI.Selection.ISelectionFilter
    {
        public string FamilyName { get; set; }
        public TileSelectionFilter(string familyName)
        {
            FamilyName = familyName;
        }
        public bool AllowElement(Element el)
        {
            // An element passes only when its type's FamilyName equals FamilyName exactly; when
            // GetElement returns null for the type id, the null-conditional makes the check false.
            return ((ElementType)el.Document.GetElement(el.GetTypeId()))?.FamilyName.Equals(FamilyName) == true;
        }
        public bool AllowReference(Reference reference, XYZ position)
        {
            // Always false, so sub-element picks such as faces or edges are refused and only whole
            // elements can be selected.
            return false;
        }
    }
}
