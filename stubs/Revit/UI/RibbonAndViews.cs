// Revit stand-in (not Revit): the add-in ribbon panels, the UI theme, open views, open documents and the
// application start-up events, as plain data the host or a test sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public enum UITheme { Dark, Light }

    public static partial class UIThemeManager
    {
        public static UITheme CurrentTheme { get; set; } = UITheme.Light;
    }

    public partial class RibbonItem
    {
        public string Name { get; set; }
    }

    public partial class PushButton : RibbonItem
    {
        public ImageSource LargeImage { get; set; }
        public ImageSource Image { get; set; }
    }

    public partial class RibbonPanel
    {
        public string Name { get; set; }
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
        public IList<RibbonItem> GetItems() => Items;
    }

    public partial class UIApplication
    {
        /// <summary>Stand-in: the add-ins' ribbon panels by tab name.</summary>
        public Dictionary<string, List<RibbonPanel>> RibbonPanels { get; } = new Dictionary<string, List<RibbonPanel>>();

        public List<RibbonPanel> GetRibbonPanels(string tabName) =>
            RibbonPanels.TryGetValue(tabName, out var panels) ? panels : throw new Exceptions.ArgumentException("No tab " + tabName);
    }

    public partial class UIView
    {
        public UIView(ElementId viewId) => ViewId = viewId;
        public ElementId ViewId { get; }
    }

    public partial class UIDocument
    {
        /// <summary>Stand-in: the document's active view is its one open view.</summary>
        public IList<UIView> GetOpenUIViews() =>
            Document.ActiveView == null ? new List<UIView>() : new List<UIView> { new UIView(Document.ActiveView.Id) };
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public partial class UIControlledApplication
    {
        public event EventHandler<ViewActivatedEventArgs> ViewActivated;

        /// <summary>Stand-in: Revit raises ViewActivated with the UIApplication as sender.</summary>
        public void RaiseViewActivated(UIApplication uiApp, ViewActivatedEventArgs e) => ViewActivated?.Invoke(uiApp, e);
    }
}

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        public bool IsLinked { get; set; }
    }

    public partial class DocumentSet : IEnumerable<Document>
    {
        private readonly List<Document> _documents = new List<Document>();
        public int Size => _documents.Count;
        public void Insert(Document document) => _documents.Add(document);
        public IEnumerator<Document> GetEnumerator() => _documents.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        public DB.DocumentSet Documents { get; } = new DB.DocumentSet();
    }
}
