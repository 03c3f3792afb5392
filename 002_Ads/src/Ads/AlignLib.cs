using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Ads
{
    /// <summary>Lines up or spaces out the selected (else picked) elements of the active view by their bounding boxes.</summary>
    public class AlignLib
    {
        public Result Initializer(ExternalCommandData commandData, ref string message, AlignType alignType)
        {
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;
            View view = doc.ActiveView;
            List<Element> elements = uiDoc.Selection.GetElementIds().Select(doc.GetElement).ToList();
            if (!elements.Any())
            {
                try
                {
                    elements = uiDoc.Selection.PickObjects(ObjectType.Element, "Select elements")
                        .Select(doc.GetElement).ToList();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    return Result.Cancelled;
                }
            }

            elements = elements.Where(e => e?.get_BoundingBox(view) != null).ToList();
            if (elements.Count < 2)
            {
                message = "Select at least two elements.";
                return Result.Failed;
            }

            using (Transaction t = new Transaction(doc, "Align " + alignType))
            {
                t.Start();
                foreach (var move in GetMoves(elements.Select(e => e.get_BoundingBox(view)).ToList(), alignType)
                             .Select((m, i) => (elements[i].Id, m)).Where(m => !m.m.IsZeroLength()))
                {
                    ElementTransformUtils.MoveElement(doc, move.Id, move.m);
                }
                t.Commit();
            }
            return Result.Succeeded;
        }

        /// <summary>The move of each box: align on an edge or a centre line, or space out evenly between the outermost two.</summary>
        internal static List<XYZ> GetMoves(List<BoundingBoxXYZ> boxes, AlignType alignType)
        {
            double minX = boxes.Min(b => b.Min.X), maxX = boxes.Max(b => b.Max.X);
            double minY = boxes.Min(b => b.Min.Y), maxY = boxes.Max(b => b.Max.Y);
            switch (alignType)
            {
                case AlignType.Left: return boxes.Select(b => new XYZ(minX - b.Min.X, 0, 0)).ToList();
                case AlignType.Right: return boxes.Select(b => new XYZ(maxX - b.Max.X, 0, 0)).ToList();
                case AlignType.Up: return boxes.Select(b => new XYZ(0, maxY - b.Max.Y, 0)).ToList();
                case AlignType.Down: return boxes.Select(b => new XYZ(0, minY - b.Min.Y, 0)).ToList();
                case AlignType.Center: return boxes.Select(b => new XYZ((minX + maxX - b.Min.X - b.Max.X) / 2, 0, 0)).ToList();
                case AlignType.Middle: return boxes.Select(b => new XYZ(0, (minY + maxY - b.Min.Y - b.Max.Y) / 2, 0)).ToList();
                case AlignType.Horizontally: return Distribute(boxes, XYZ.BasisX);
                case AlignType.Vertically: return Distribute(boxes, XYZ.BasisY);
                default: return boxes.Select(b => XYZ.Zero).ToList();
            }
        }

        /// <summary>Equal gaps along the axis between the boxes, the first and the last staying in place.</summary>
        private static List<XYZ> Distribute(List<BoundingBoxXYZ> boxes, XYZ axis)
        {
            var moves = boxes.Select(b => XYZ.Zero).ToList();
            var order = Enumerable.Range(0, boxes.Count)
                .OrderBy(i => (boxes[i].Min + boxes[i].Max).DotProduct(axis)).ToList();
            double start = boxes[order.First()].Min.DotProduct(axis), end = boxes[order.Last()].Max.DotProduct(axis);
            double sizes = boxes.Sum(b => (b.Max - b.Min).DotProduct(axis));
            double gap = (end - start - sizes) / (boxes.Count - 1);
            double position = start;
            foreach (int i in order)
            {
                moves[i] = axis * (position - boxes[i].Min.DotProduct(axis));
                position += (boxes[i].Max - boxes[i].Min).DotProduct(axis) + gap;
            }
            return moves;
        }
    }
}
