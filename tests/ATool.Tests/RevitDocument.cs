using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ATool.Tests
{
    /// <summary>A stand-in document with an active plan view, as the tests' Revit.</summary>
    internal class RevitDocument
    {
        public RevitDocument()
        {
            Document = new Document();
            Document.ActiveView = Document.AddElement(new ViewPlan { Name = "Level 1" });
            CommandData = new ExternalCommandData(new UIApplication(Document));
        }

        public Document Document { get; }
        public ExternalCommandData CommandData { get; }
        public UIDocument UiDoc => CommandData.Application.ActiveUIDocument;

        public Element AddBox(double minX, double minY, double maxX, double maxY) =>
            Document.AddElement(new Element
            {
                Category = Category.GetCategory(Document, BuiltInCategory.OST_GenericModel),
                BoundingBox = new BoundingBoxXYZ(new XYZ(minX, minY, 0), new XYZ(maxX, maxY, 3))
            });

        public void Select(params Element[] elements) => UiDoc.Selection.SetElementIds(elements.Select(e => e.Id).ToList());
    }
}
