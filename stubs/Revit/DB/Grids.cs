// Revit stand-in (not Revit): grids made from a line, copied by a translation.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class Grid
    {
        /// <summary>Makes a grid on the line, of the document's first grid type ("Type" parameter).</summary>
        public static Grid Create(Document document, Line line)
        {
            document.EnsureModifiable();
            var grid = document.AddElement(new Grid { Curve = line });
            var type = new FilteredElementCollector(document).OfClass(typeof(GridType)).FirstElement();
            grid.AddParameter("Type", StorageType.ElementId, type?.Id ?? ElementId.InvalidElementId);
            return grid;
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

    public partial class Parameter
    {
        internal object Value => _value;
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
