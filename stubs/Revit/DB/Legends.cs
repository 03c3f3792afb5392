// Revit stand-in (not Revit): what the door/window legend uses: legend components (a type and a view direction
// kept as parameters), detail lines, copying view-specific elements (view duplication with detailing, copy between
// documents), Revit links made from what the file is named (an empty document of that path), copy-paste options.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.Architecture;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>Stand-in: a copy of the element (its data and parameter values) put into the document.</summary>
        internal Element CopyInto(Document document, ElementId ownerViewId)
        {
            var copy = (Element)MemberwiseClone();
            typeof(Element).GetField(nameof(_parameters), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(copy, new List<Parameter>());
            foreach (var parameter in _parameters)
                copy.AddParameter(parameter.Definition.Name, parameter.StorageType, parameter.Value, parameter.BuiltInParameter).IsReadOnly = parameter.IsReadOnly;
            copy.OwnerViewId = ownerViewId;
            return document.AddElement(copy);
        }

        public ExternalFileReference GetExternalFileReference() =>
            (this as RevitLinkType)?.Reference ?? throw new Exceptions.InvalidOperationException("The element is not an external file.");
    }

    public partial class Document
    {
        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds) => elementIds.SelectMany(Delete).ToList();
    }

    public partial class FamilyInstance
    {
        public ElementId DemolishedPhaseId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Stand-in: the room Revit would find on the "from" side of the door or window.</summary>
        public Room FromRoom { get; set; }
    }

    public partial class DetailCurve : Element
    {
        public DetailCurve() => Category = Category.GetCategory(null, BuiltInCategory.OST_Lines);
        public Curve GeometryCurve { get; set; }
        public Element LineStyle { get; set; }
    }

    public partial class DetailLine : DetailCurve
    {
    }

    public partial class Transaction
    {
        public TransactionStatus Commit(FailureHandlingOptions options)
        {
            SetFailureHandlingOptions(options);
            return Commit();
        }
    }

    public enum DuplicateTypeAction { Abort, UseDestinationTypes }

    public partial class DuplicateTypeNamesHandlerArgs
    {
    }

    public interface IDuplicateTypeNamesHandler
    {
        DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args);
    }

    public partial class CopyPasteOptions
    {
        public IDuplicateTypeNamesHandler DuplicateTypeNamesHandler { get; private set; }
        public void SetDuplicateTypeNamesHandler(IDuplicateTypeNamesHandler handler) => DuplicateTypeNamesHandler = handler;
    }

    public static partial class ElementTransformUtils
    {
        /// <summary>Copies the elements (and the view-specific elements of copied views) into the destination document.</summary>
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy,
            Document destinationDocument, Transform transform, CopyPasteOptions options)
        {
            destinationDocument.EnsureModifiable();
            var copies = new List<ElementId>();
            foreach (var element in elementsToCopy.Select(sourceDocument.GetElement))
            {
                var copy = element.CopyInto(destinationDocument, element.OwnerViewId);
                copies.Add(copy.Id);
                if (element is View)
                    foreach (var owned in new FilteredElementCollector(sourceDocument).Where(e => e.OwnerViewId == element.Id).ToList())
                        owned.CopyInto(destinationDocument, copy.Id);
            }
            return copies;
        }
    }

    public partial class ModelPath
    {
        internal string Path { get; set; }
        public ModelPath(string path) => Path = path;
    }

    public static partial class ModelPathUtils
    {
        public static ModelPath ConvertUserVisiblePathToModelPath(string path) => new ModelPath(path);
        public static string ConvertModelPathToUserVisiblePath(ModelPath path) => path.Path;
    }

    public partial class ExternalFileReference
    {
        internal ModelPath Path { get; set; }
        public ModelPath GetAbsolutePath() => Path;
    }

    public partial class RevitLinkOptions
    {
        public RevitLinkOptions(bool relative) => IsRelative = relative;
        public bool IsRelative { get; }
    }

    public partial class LinkLoadResult
    {
        public ElementId ElementId { get; internal set; }
    }

    public partial class RevitLinkType : ElementType
    {
        internal ExternalFileReference Reference { get; set; }

        /// <summary>Stand-in: links the file as an empty document of that path, opened in the application.</summary>
        public static LinkLoadResult Create(Document document, ModelPath path, RevitLinkOptions options)
        {
            document.EnsureModifiable();
            if (!File.Exists(path.Path)) throw new Exceptions.ArgumentException("The file does not exist.");
            document.Application.Documents.Insert(new Document { PathName = path.Path, Title = System.IO.Path.GetFileNameWithoutExtension(path.Path) });
            var link = document.AddElement(new RevitLinkType
            {
                Name = System.IO.Path.GetFileName(path.Path), Reference = new ExternalFileReference { Path = path }
            });
            return new LinkLoadResult { ElementId = link.Id };
        }
    }
}

namespace Autodesk.Revit.UI
{
    public partial class UIDocument
    {
        /// <summary>Stand-in: the elements Revit would zoom to.</summary>
        public ICollection<DB.ElementId> ShownElementIds { get; private set; } = new List<DB.ElementId>();

        public void ShowElements(ICollection<DB.ElementId> elementIds) => ShownElementIds = elementIds.ToList();
    }
}
