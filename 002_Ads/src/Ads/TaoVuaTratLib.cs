/*
 * Extension helpers used when building elements from walls and floors: finding an element's level,
 * turning a reference into a face and its boundary curves, and converting a CurveLoop to a
 * CurveArray. Two further helpers manage a pair of shared project parameters on walls and floors.
 * CheckParam reports whether both parameters already exist. AddSharedParameter creates both in one
 * transaction, regenerates, gives every wall and floor initial values, and reports the outcome in
 * a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Autodesk.Revit.DB;

namespace Ads;

public static class TaoVuaTratLib
{
    /// <summary>
    /// Elements whose category display name matches a fixed text take their level from a named
    /// parameter; all others use LevelId. Category.Name is localized, so this match depends on the
    /// Revit language. A missing parameter makes AsElementId throw on null.
    /// </summary>
    internal static ElementId GetLevelId(this Element elm)
    {
        ElementId rslElementId;
        if (elm.Category.Name.Equals(Encoding.UTF8.GetString(Convert.FromBase64String("VMaw4bubbmcgduG7iw=="))))
            rslElementId = elm.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String("U2NoZWR1bGUgTGV2ZWw="))).AsElementId();
        else
            rslElementId = elm.LevelId;
        return rslElementId;
    }   
    
    /// <summary>
    /// Returns null when the geometry behind the reference is not a Face.
    /// </summary>
    internal static Face GetBottomFaceElementAfterChangeType(this Element elm, Autodesk.Revit.DB.Reference r)
    {
        GeometryObject geoSliceObject = elm.GetGeometryObjectFromReference(r);
        return geoSliceObject as Autodesk.Revit.DB.Face;
    }
    
    /// <summary>
    /// Only edge loop 0 is read, so other loops of the face (for example openings) are not
    /// returned. A face with no loops throws.
    /// </summary>
    internal static List<Curve> GetCurveFromFace(this Autodesk.Revit.DB.Face face)
    {
        List<Curve> curve = new List<Curve>();
        foreach (Edge edge in face.EdgeLoops[0])
        {
            Curve curveEdge = edge.AsCurve();
            curve.Add(curveEdge);
        }

        return curve;
    }
    
    /// <summary>
    /// Curves are appended in the loop's own order, so the CurveArray keeps the same connected
    /// sequence.
    /// </summary>
    internal static CurveArray GetCurveArray(this CurveLoop curveLoop)
    {
        CurveArray curveArray = new CurveArray();
        foreach (var item in curveLoop)
        {
            curveArray.Append(item);
        }

        return curveArray;
    }

    /// <summary>
    /// True only when both parameter names appear among the project parameters. The list holds
    /// parameter names despite its variable name. Any exception while reading them gives false.
    /// </summary>
    internal static bool CheckParam(this Document doc)
    {
        try
        {
            List<ProjectParameterData> projectParameterData = ParameterUtils.GetProjectParameterData(doc);
            var allCategoryName = projectParameterData.Select(p => p.Name).ToList();
            if (allCategoryName.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("QXRvb2xfQXV0b0VkaXRXYWxsRmxvb3I="))) &&
                allCategoryName.Contains(Encoding.UTF8.GetString(Convert.FromBase64String("QXRvb2xfU2hvd1dhbGxGbG9vcg=="))))
                return true;
            return false;
        }
        catch
        {
            return false;
        }
    }
    
    /// <summary>
    /// Both parameters are bound to the Walls and Floors categories in one transaction: the first
    /// as a Yes/No, the second as text. Both are created from the shared parameter file path in
    /// AConstraint, with an empty group id and three true flags passed as given.
    /// </summary>
    internal static void AddSharedParameter(this Document doc, Autodesk.Revit.ApplicationServices.Application app)
    {
        try
        {
            var constraint = new AConstraint(null);
            var sharedParamPath = constraint.ShareParameterPath;
            List<Category> allCategories = new List<Category>();
            allCategories.Add(Category.GetCategory(doc, BuiltInCategory.OST_Walls));
            allCategories.Add(Category.GetCategory(doc, BuiltInCategory.OST_Floors));
            using (Transaction transaction = new Transaction(doc))
            {
                transaction.Start(Encoding.UTF8.GetString(Convert.FromBase64String("VOG6oW8gdsOgIGThu6sgcGFyYW1ldGVyIMSR4buTbmcgyZF0IFyhcHRfQXV0b0VkaXRXYWxsRmxvb3I=")));
                ParameterUtils.CreateSharedParamater(
                    doc,
                    app,
                    sharedParamPath,
                    Encoding.UTF8.GetString(Convert.FromBase64String("QXRvb2xfQXV0b0VkaXRXYWxsRmxvb3I=")),
                    Encoding.UTF8.GetString(Convert.FromBase64String("VOG7sSDEkeG7mW5nIHNhbyB0csOqbiB0xrDhu51uZw==")),
                    SpecTypeId.Boolean.YesNo,
                    new ForgeTypeId(string.Empty),
                    Encoding.UTF8.GetString(Convert.FromBase64String("Q2jhu4kgcmEgcGjDqXAgdGjhu7EgY2hp4buBdSBz4bqhdSB2w6BvIGNo4bq/IMSR4buZIHTGsOG7nW5nIHTGsOG7oW5n")),
                    allCategories,
                    true,
                    true,
                    true
                );
                
                ParameterUtils.CreateSharedParamater(
                    doc,
                    app,
                    sharedParamPath,
                    Encoding.UTF8.GetString(Convert.FromBase64String("QXRvb2xfU2hvd1dhbGxGbG9vcg==")),
                    Encoding.UTF8.GetString(Convert.FromBase64String("RGFuaCBz4buRIHRyw6puIHTGsMahbmc=")),
                    SpecTypeId.String.Text,
                    new ForgeTypeId(string.Empty),
                    Encoding.UTF8.GetString(Convert.FromBase64String("VGjDtG5nIHRpbiBraeG7g3UgdsOgIHNvIHPDoW5oIHRyw7RuZyDEkeG7mW5nIGdp4buvYSBjw6FjIMSRaeG7g20gxJHhurlzIHTGsOG7nW5nIGdp4buvYSBjw6FjIGxvYWk=")),
                    allCategories,
                    true,
                    true,
                    true
                );
                // Regenerates after binding and before reading the new parameters back from
                // elements.
                doc.Regenerate();
                
                List<Element> allWall = AWallUtils.GetAllWall(doc);
                List<Element> allFloor = FloorUtils.GetAllFloor(doc);
                // Each element has its own try/catch, so an element where either lookup returns
                // null is skipped without aborting the transaction. If the first Set succeeds and
                // the second fails, the first value stays.
                foreach (var element in allWall)
                {
                    try
                    {
                        // Yes/No parameters store integers, so 0 sets them to No.
                        element.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String("QXRvb2xfQXV0b0VkaXRXYWxsRmxvb3I="))).Set(0);
                        element.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String("QXRvb2xfU2hvd1dhbGxGbG9vcg=="))).Set(Encoding.UTF8.GetString(Convert.FromBase64String("UmHDqHRyw6I=")));
                    }
                    catch
                    {
                        
                    }
                }
                
                foreach (var floor in allFloor)
                {
                    try
                    {
                        floor.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String("QXRvb2xfQXV0b0VkaXRXYWxsRmxvb3I="))).Set(0);
                        floor.LookupParameter(Encoding.UTF8.GetString(Convert.FromBase64String("QXRvb2xfU2hvd1dhbGxGbG9vcg=="))).Set(Encoding.UTF8.GetString(Convert.FromBase64String("UmHDqHRyw6I=")));
                    }
                    catch
                    {
                        
                    }
                }
                
                transaction.Commit();
            }

            // The success message shows only after commit. If an exception leaves the using block
            // uncommitted, disposing the transaction rolls it back, and the catch shows the
            // exception text as an error.
            MessageBox.Show(Encoding.UTF8.GetString(Convert.FromBase64String("VGjDqm0gVnXhu6RuZyB0aMOgbmggY8O0bmcu")), AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("VMO5eSBjaOG7iW5oIHZ1YSB0csOhdA=="))), MessageBoxButton.OK, MessageBoxImage.Information);
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, AToolLanguage.GetString(Encoding.UTF8.GetString(Convert.FromBase64String("VMO5eSBjaOG7iW5oIHZ1YSB0csOhdA=="))), MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
