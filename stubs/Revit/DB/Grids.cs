// Revit stand-in (not Revit): grids made from a line, copied by a translation, and their vertical extents.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class Grid
    {
        /// <summary>Stand-in: the bottom and top of the grid's 3D extents, as set by SetVerticalExtents.</summary>
        public double Bottom { get; private set; }
        public double Top { get; private set; }

        /// <summary>Makes a grid on the line, of the document's first grid type ("Type" parameter).</summary>
        public static Grid Create(Document document, Line line)
        {
            document.EnsureModifiable();
            var grid = document.AddElement(new Grid { Curve = line });
            var type = new FilteredElementCollector(document).OfClass(typeof(GridType)).FirstElement();
            grid.AddParameter("Type", StorageType.ElementId, type?.Id ?? ElementId.InvalidElementId);
            return grid;
        }

        public void SetVerticalExtents(double bottom, double top)
        {
            Document.EnsureModifiable();
            if (top <= bottom) throw new Exceptions.ArgumentException("The bottom must be below the top.");
            Bottom = bottom;
            Top = top;
        }
    }

    public static partial class ElementTransformUtils
    {
        /// <summary>Copies the element (its category, name, parameters, and its line or box moved by the translation).</summary>
        public static ICollection<ElementId> CopyElement(Document document, ElementId elementId, XYZ translation)
        {
            document.EnsureModifiable();
            var source = document.GetElement(elementId);
            var copy = (Element)System.Activator.CreateInstance(source.GetType());
            copy.Category = source.Category;
            copy.Name = source.Name;
            copy.TypeId = source.TypeId;
            foreach (var p in source.Parameters)
                copy.AddParameter(p.Definition.Name, p.StorageType, p.Value, p.BuiltInParameter).IsReadOnly = p.IsReadOnly;
            if (source.BoundingBox != null)
                copy.BoundingBox = new BoundingBoxXYZ(source.BoundingBox.Min + translation, source.BoundingBox.Max + translation);
            if (source is Grid grid && copy is Grid gridCopy)
                gridCopy.Curve = Line.CreateBound(grid.Curve.GetEndPoint(0) + translation, grid.Curve.GetEndPoint(1) + translation);
            document.AddElement(copy);
            return new List<ElementId> { copy.Id };
        }
    }
}



namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectSnapTypes { None = 0 }

    public partial class Selection
    {
        public DB.XYZ PickPoint(ObjectSnapTypes snapSettings, string statusPrompt) => PickPoint(statusPrompt);
    }
}
