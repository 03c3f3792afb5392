// Revit stand-in (not Revit): sheet sets, the project browser's sheet folders, DWG settings, and export/import.
// Export writes a text file that records what was exported (the CAD writer is Revit's); import adds an ImportInstance.
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class ViewSet : IEnumerable<View>
    {
        private readonly List<View> _views = new List<View>();
        public void Insert(View view) => _views.Add(view);
        public IEnumerator<View> GetEnumerator() => _views.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class ViewSheetSet : Element
    {
        public ViewSet Views { get; set; } = new ViewSet();
    }

    public enum SortingOrder { Ascending, Descending }

    public partial class FolderItemInfo
    {
        public FolderItemInfo(string name) => Name = name;
        public string Name { get; }
    }

    /// <summary>The project browser groups the sheets by the values of its grouping parameters (data set here).</summary>
    public partial class BrowserOrganization
    {
        public SortingOrder SortingOrder { get; set; } = SortingOrder.Ascending;
        public List<string> GroupParameters { get; } = new List<string>();
        internal Document Document { get; set; }

        public static BrowserOrganization GetCurrentBrowserOrganizationForSheets(Document document)
        {
            document.SheetBrowserOrganization.Document = document;
            return document.SheetBrowserOrganization;
        }

        public IList<FolderItemInfo> GetFolderItems(ElementId elementId)
        {
            var element = Document.GetElement(elementId);
            return GroupParameters.Select(p => element.LookupParameter(p)?.AsString())
                .Where(v => !string.IsNullOrEmpty(v)).Select(v => new FolderItemInfo(v)).ToList();
        }
    }

    public partial class DWGExportOptions
    {
        public bool MergedViews { get; set; }
    }

    public partial class DWGImportOptions
    {
        public bool ThisViewOnly { get; set; }
    }

    public partial class ExportDWGSettings : Element
    {
        public DWGExportOptions Options { get; set; } = new DWGExportOptions();
        public DWGExportOptions GetDWGExportOptions() => Options;
    }

    public partial class FamilyInstance : Element
    {
    }

    public partial class Element
    {
        public bool Pinned { get; set; }

        public void ChangeTypeId(ElementId typeId)
        {
            Document.EnsureModifiable();
            TypeId = typeId;
        }
    }

    public partial class Viewport
    {
        public XYZ GetBoxCenter() => BoundingBox == null ? XYZ.Zero : (BoundingBox.Min + BoundingBox.Max) / 2;

        public void SetBoxCenter(XYZ center)
        {
            var half = BoundingBox == null ? XYZ.Zero : (BoundingBox.Max - BoundingBox.Min) / 2;
            BoundingBox = new BoundingBoxXYZ(center - half, center + half);
        }
    }

    public partial class Document
    {
        public BrowserOrganization SheetBrowserOrganization { get; } = new BrowserOrganization();

        /// <summary>Stand-in: writes a text file naming each exported view and the imports and viewports it holds.</summary>
        public bool Export(string folder, string name, ICollection<ElementId> views, DWGExportOptions options)
        {
            var lines = views.Select(GetElement).OfType<View>().SelectMany(v =>
                new[] { (v is ViewSheet s ? s.SheetNumber + " - " : "") + v.Name }
                    .Concat(new FilteredElementCollector(this, v.Id).Where(e => e.OwnerViewId == v.Id).Select(e => "  " + e.Name)));
            File.WriteAllLines(Path.Combine(folder, name), lines);
            return true;
        }

        /// <summary>Stand-in: adds the file as an import on the view.</summary>
        public bool Import(string file, DWGImportOptions options, View view, out ElementId elementId)
        {
            EnsureModifiable();
            elementId = AddElement(new ImportInstance { Name = Path.GetFileName(file), OwnerViewId = view.Id, Pinned = true }).Id;
            return File.Exists(file);
        }
    }
}
