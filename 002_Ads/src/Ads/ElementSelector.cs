/*
 * Extension methods that find the text notes in the active view whose plan bounding boxes overlap
 * an element's bounding box widened by a margin in millimetres: 50 in the first overload,
 * caller-given in the second. All Z values are set to 0, so only X and Y overlap counts. Every
 * call scans all text notes in the view.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Ads
{
    public static class ElementSelector
    {
        public static List<TextNote> GetTextNoteIntersectWithElement(this Element element, Document doc)
        {
            var box = element.get_BoundingBox(doc.ActiveView);
            // 50 mm is converted to Revit's internal feet (about 0.164 ft) and added on each side
            // of the element's box.
            var innerPnt = new XYZ(box.Min.X - AUnitUtils.MmToFeet(50), box.Min.Y - AUnitUtils.MmToFeet(50), 0);
            var outerPnt = new XYZ(box.Max.X + AUnitUtils.MmToFeet(50), box.Max.Y + AUnitUtils.MmToFeet(50), 0);
            var outline = new Outline(innerPnt, outerPnt);

            // This collects every text note in the active view on each call, so calling it once
            // per element costs elements times notes box checks.
            var textNotes = new FilteredElementCollector(doc, doc.ActiveView.Id)
                .OfCategory(BuiltInCategory.OST_TextNotes).Cast<TextNote>().ToList();
            List<TextNote> textNoteIntersected = new List<TextNote>();
            foreach (var text in textNotes)
            {
                var boxOfText = text.get_BoundingBox(doc.ActiveView);
                // The note's box is flattened to Z 0 as well, so notes at any height can match.
                innerPnt = new XYZ(boxOfText.Min.X, boxOfText.Min.Y, 0);
                outerPnt = new XYZ(boxOfText.Max.X, boxOfText.Max.Y, 0);

                var outlineOfText = new Outline(innerPnt, outerPnt);
                // Boxes that overlap, or come within 0.001 feet of each other, count as
                // intersecting.
                bool b = outline.Intersects(outlineOfText, 0.001);

                if (b)
                    textNoteIntersected.Add(text);
            }

            return textNoteIntersected;
        }
        /// <summary>
        /// The same search with a caller-given margin in millimetres; a margin of 0 uses the
        /// element's own box.
        /// </summary>
        public static List<TextNote> GetTextNoteIntersectWithElement(this Element element, Document doc,double saiSo)
        {
            var box = element.get_BoundingBox(doc.ActiveView);
            var innerPnt = new XYZ(box.Min.X - AUnitUtils.MmToFeet(saiSo), box.Min.Y - AUnitUtils.MmToFeet(saiSo), 0);
            var outerPnt = new XYZ(box.Max.X + AUnitUtils.MmToFeet(saiSo), box.Max.Y + AUnitUtils.MmToFeet(saiSo), 0);
            var outline = new Outline(innerPnt, outerPnt);

            var textNotes = new FilteredElementCollector(doc, doc.ActiveView.Id)
                .OfCategory(BuiltInCategory.OST_TextNotes).Cast<TextNote>().ToList();
            List<TextNote> textNoteIntersected = new List<TextNote>();
            foreach (var text in textNotes)
            {
                var boxOfText = text.get_BoundingBox(doc.ActiveView);
                innerPnt = new XYZ(boxOfText.Min.X, boxOfText.Min.Y, 0);
                outerPnt = new XYZ(boxOfText.Max.X, boxOfText.Max.Y, 0);

                var outlineOfText = new Outline(innerPnt, outerPnt);
                bool b = outline.Intersects(outlineOfText, 0.001);

                if (b)
                    textNoteIntersected.Add(text);
            }

            return textNoteIntersected;
        }
    }
}
