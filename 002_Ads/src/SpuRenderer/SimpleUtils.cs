/*
 * Extension helpers for Revit add-in code that query a document (materials, graphics styles,
 * categories and elements) and convert a GDI bitmap into a WPF image. The sketch-plane helpers
 * depend on GetActiveViewPlane, which builds a plane facing the active view's direction.
 * EnsureSketchPlane opens and commits its own transaction, while CreateSketchPlane relies on a
 * transaction the caller has already started.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
namespace Ads
{
    public static class SimpleUtils
    {
        internal static bool IsFamilyDoc(this Document doc)
        {
            return doc.IsFamilyDocument ? true : false;
        }
        internal static System.Windows.Media.Imaging.BitmapImage ToBitmapImage(this System.Drawing.Bitmap bitmap)
        {
            using (var memory = new System.IO.MemoryStream())
            {
                // The stream is rewound after saving so the decoder reads the BMP from its first
                // byte rather than from the end.
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Bmp);
                memory.Position = 0;

                var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // OnLoad makes EndInit decode the whole image immediately, so the returned image
                // still works after the using block disposes the stream.
                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();

                return bitmapImage;
            }
        }
        internal static List<string> GetMaterialNames(this Document doc)
        {
            // Names are sorted before duplicates are removed, so the list stays sorted; what
            // counts as a duplicate is decided by the StringComparer instance passed to Distinct.
            return new FilteredElementCollector(doc)
                    .OfClass(typeof(Material))
                    .ToElements()
                    .Cast<Material>()
                    .OrderBy(m => m.Name)
                    .Select(m => m.Name)
                    .Distinct(new StringComparer())
                    .ToList();
        }
        internal static Material GetMaterialByName(this Document doc, string name)
        {
            // The name match is an exact, case-sensitive ordinal comparison, and the result is
            // null when no material has that name.
            return new FilteredElementCollector(doc)
                        .OfClass(typeof(Material))
                        .ToElements()
                        .Cast<Material>()
            .FirstOrDefault(m => m.Name.Equals(name));
        }
        internal static ElementId GetGraphicsStyleId(this Document doc, string name)
        {
            // Returns null rather than throwing when no graphics style has the given name, because
            // of the null-conditional access to Id.
            return new FilteredElementCollector(doc)
                .OfClass(typeof(GraphicsStyle))
                .Cast<GraphicsStyle>()
                .FirstOrDefault(s => s.Name.Equals(name))?.Id;
        }
        /// <summary>
        /// Uses the active graphical view, while the Document overload below uses doc.ActiveView;
        /// the two branches are otherwise identical.
        /// </summary>
        internal static Plane GetActiveViewPlane(UIDocument uiDoc)
        {
            var view = uiDoc.ActiveGraphicalView;

            if (view is ViewPlan plan)
            {
                var viewRange = plan.GetViewRange();
                // The top clip plane offset is added to the generating level's elevation in
                // internal units. For example, an offset of 10 on a level at 3 places the plane at
                // Z = 13, at the plan origin's X and Y.
                var plane = viewRange.GetOffset(PlanViewPlane.TopClipPlane) + plan.GenLevel.ProjectElevation;
                var midPoint = new XYZ(plan.Origin.X, plan.Origin.Y, plane);
                return Plane.CreateByNormalAndOrigin(plan.ViewDirection, midPoint);
            }
            else
            {
                return Plane.CreateByNormalAndOrigin(view.ViewDirection, view.Origin);
            }
        }
        internal static Plane GetActiveViewPlane(Document doc)
        {
            var view = doc.ActiveView;

            if (view is ViewPlan plan)
            {
                var viewRange = plan.GetViewRange();
                var plane = viewRange.GetOffset(PlanViewPlane.TopClipPlane) + plan.GenLevel.ProjectElevation;
                var midPoint = new XYZ(plan.Origin.X, plan.Origin.Y, plane);
                return Plane.CreateByNormalAndOrigin(plan.ViewDirection, midPoint);
            }
            else
            {
                return Plane.CreateByNormalAndOrigin(view.ViewDirection, view.Origin);
            }
        }
        internal static void EnsureSketchPlane(this UIDocument uiDoc)
        {
            var view = uiDoc.ActiveGraphicalView;
            // The plane is computed even when no sketch plane is then created.
            var plane = GetActiveViewPlane(uiDoc);
            // A sketch plane is created only when the view has none and is not an assembly view,
            // so calling this again does nothing.
            if (view.SketchPlane == null && !view.IsAssemblyView)
            {
                // This method starts its own transaction, so it has to be called when no other
                // transaction is open on the document.
                using (var ts = new Transaction(uiDoc.Document, Encoding.UTF8.GetString(Convert.FromBase64String(""))))
                {
                    ts.Start();
                    var sketchPlane = SketchPlane.Create(uiDoc.Document, plane);
                    uiDoc.ActiveGraphicalView.SketchPlane = sketchPlane;
                    ts.Commit();
                }
            }
        }
        /// <summary>
        /// SketchPlane.Create changes the document, so the caller must already have a transaction
        /// running.
        /// </summary>
        internal static SketchPlane CreateSketchPlane(this Document doc)
        {
            var plane = GetActiveViewPlane(doc);
            return SketchPlane.Create(doc, plane);
        }
        internal static List<string> GetCategoryNames(this Document doc, bool isAll = true)
        {
            var categories = doc.Settings.Categories;
            var categoryList = new List<string>();
            foreach (Category category in categories)
            {
                // Any category whose Name or AllowsBoundParameters throws is skipped silently, and
                // the loop goes on.
                try
                {
                    if (isAll)
                    {
                        categoryList.Add(category.Name);
                    }
                    else
                    {
                        // With isAll false, only categories that allow bound parameters are
                        // listed.
                        if (category.AllowsBoundParameters) categoryList.Add(category.Name);
                    }
                 
                }
                catch { }
            }

            // Distinct uses default string equality, and the result is sorted with the default
            // comparer.
            var filtered = categoryList.Distinct()
                .OrderBy(name => name)
                .ToList();
            return filtered;
        }
        internal static List<Element> GetElements(this Document doc, BuiltInCategory category, bool isType = false, bool isActiveView = false)
        {
            var collector = new FilteredElementCollector(doc);
            // With isActiveView, the whole-document collector is replaced by one that is limited
            // to the active view.
            if (isActiveView)
                collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
            // isType picks element types instead of instances, and elements with no category are
            // always excluded.
            if (isType)
            {
                return collector
                    .WhereElementIsElementType()
                    .OfCategory(category)
                    .Where(e => e.Category != null)
                    .ToList();
            }
            return collector
                .WhereElementIsNotElementType()
                .OfCategory(category)
                .Where(e => e.Category != null)
                .ToList();
        }
        internal static List<Element> GetElements(this Document doc, System.Type type, bool isType = false, bool isActiveView = false)
        {
            var collector = new FilteredElementCollector(doc);
            // Works like the category overload but filters by class, and the null-category check
            // also drops matching elements that have no category.
            if (isActiveView)
                collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
            if (isType)
            {
                return collector
                    .WhereElementIsElementType()
                    .OfClass(type)
                    .Where(e => e.Category != null)
                    .ToList();
            }
            return collector
                .WhereElementIsNotElementType()
                .OfClass(type)
                .Where(e => e.Category != null)
                .ToList();
        }
    }
}
