// Revit stand-in (not Revit): the UI side. Picks answer from a queue the host or a test fills; an empty queue
// cancels the pick as Revit does when the user presses Esc.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public partial class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) => Application = application;
        public UIApplication Application { get; }
        public View View => Application.ActiveUIDocument?.Document.ActiveView;
    }

    public partial class UIApplication
    {
        public UIApplication(Document document) => ActiveUIDocument = new UIDocument(document);
        public UIDocument ActiveUIDocument { get; set; }
        public ApplicationServices.Application Application => ActiveUIDocument.Document.Application;
        public IntPtr MainWindowHandle => IntPtr.Zero;
    }

    public partial class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(document);
        }

        public Document Document { get; }
        public Selection.Selection Selection { get; }

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value;
        }

        public View ActiveGraphicalView => Document.ActiveView;
        public void RefreshActiveView() { }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Nothing, Element, PointOnElement, Edge, Face, LinkedElement, Subelement }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    public partial class Selection
    {
        private readonly Document _document;
        private List<ElementId> _selected = new List<ElementId>();

        public Selection(Document document) => _document = document;

        /// <summary>Stand-in: what the user will pick next; each item is one pick (elements, or a point).</summary>
        public Queue<object> Picks { get; } = new Queue<object>();

        public ICollection<ElementId> GetElementIds() => _selected.ToList();
        public void SetElementIds(ICollection<ElementId> elementIds) => _selected = elementIds.ToList();

        private object NextPick()
        {
            if (Picks.Count == 0) throw new Exceptions.OperationCanceledException();
            return Picks.Dequeue();
        }

        private IEnumerable<Element> PickedElements(ISelectionFilter filter)
        {
            var pick = NextPick();
            var elements = pick is IEnumerable<Element> many ? many : new[] { (Element)pick };
            return elements.Where(e => filter == null || filter.AllowElement(e));
        }

        public Reference PickObject(ObjectType objectType, ISelectionFilter filter = null, string statusPrompt = null)
        {
            var element = PickedElements(filter).FirstOrDefault();
            if (element == null) throw new Exceptions.OperationCanceledException();
            return new Reference(element);
        }

        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter filter = null, string statusPrompt = null) =>
            PickedElements(filter).Select(e => new Reference(e)).ToList();

        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => PickObjects(objectType, null, statusPrompt);

        public IList<Element> PickElementsByRectangle(ISelectionFilter filter = null, string statusPrompt = null) =>
            PickedElements(filter).ToList();

        public IList<Element> PickElementsByRectangle(string statusPrompt) => PickElementsByRectangle(null, statusPrompt);

        public XYZ PickPoint(string statusPrompt = null) => (XYZ)NextPick();
    }
}

namespace Autodesk.Revit.UI.Events
{
    public partial class ViewActivatedEventArgs : EventArgs
    {
        public View CurrentActiveView { get; set; }
    }
}
