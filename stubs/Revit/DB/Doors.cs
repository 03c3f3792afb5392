// Revit stand-in (not Revit): family instances (doors, windows) in their host walls, loaded families, assemblies
// with their detail views and sheets, and the failure options of a transaction.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class ElementType
    {
        /// <summary>Stand-in: the preview picture Revit would render for the type (none unless set).</summary>
        public System.Drawing.Bitmap PreviewImage { get; set; }

        public System.Drawing.Bitmap GetPreviewImage(System.Drawing.Size size) =>
            PreviewImage == null ? null : new System.Drawing.Bitmap(PreviewImage, size);
    }

    public partial class Family : Element
    {
        internal List<ElementId> SymbolIds { get; } = new List<ElementId>();
        public ISet<ElementId> GetFamilySymbolIds() => new HashSet<ElementId>(SymbolIds);
    }

    public partial class FamilySymbol
    {
        public Family Family { get; set; }
        public bool IsActive { get; private set; }

        public void Activate()
        {
            Document?.EnsureModifiable();
            IsActive = true;
        }
    }

    public partial class Document
    {
        /// <summary>Stand-in: the family is made from what the file is named (one type of the same name).</summary>
        public bool LoadFamily(string filename, out Family family)
        {
            EnsureModifiable();
            family = null;
            if (!File.Exists(filename)) return false;
            var name = Path.GetFileNameWithoutExtension(filename);
            if (Elements.OfType<Family>().Any(f => f.Name == name)) return false;
            family = AddElement(new Family { Name = name });
            var symbol = AddElement(new FamilySymbol { Name = name, FamilyName = name, Family = family });
            family.SymbolIds.Add(symbol.Id);
            return true;
        }
    }

    public partial class View
    {
        public BoundingBoxXYZ CropBox { get; set; }

        /// <summary>Stand-in: the elements hidden for the while.</summary>
        public ICollection<ElementId> TemporaryHiddenIds { get; private set; } = new List<ElementId>();

        public void HideElementsTemporary(ICollection<ElementId> elementIds) => TemporaryHiddenIds = elementIds.ToList();
    }

    public partial class ViewSection : View
    {
        public ViewSection() => ViewType = ViewType.Detail;
    }

    public partial class ViewSheet
    {
        public ElementId TitleBlockId { get; set; }
    }

    public partial class AssemblyInstance : Element
    {
        private List<ElementId> _memberIds;
        public string AssemblyTypeName { get; set; }
        public ICollection<ElementId> GetMemberIds() => _memberIds.ToList();

        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            document.EnsureModifiable();
            var members = assemblyMemberIds.Select(document.GetElement).ToList();
            return document.AddElement(new AssemblyInstance
            {
                _memberIds = assemblyMemberIds.ToList(),
                Category = members.First().Category,
                BoundingBox = new BoundingBoxXYZ(
                    new XYZ(members.Min(m => m.BoundingBox.Min.X), members.Min(m => m.BoundingBox.Min.Y), members.Min(m => m.BoundingBox.Min.Z)),
                    new XYZ(members.Max(m => m.BoundingBox.Max.X), members.Max(m => m.BoundingBox.Max.Y), members.Max(m => m.BoundingBox.Max.Z)))
            });
        }
    }

    public enum AssemblyDetailViewOrientation { ElevationTop, ElevationBottom, ElevationLeft, ElevationRight, ElevationFront, ElevationBack, DetailSectionA, DetailSectionB, HorizontalDetail }

    /// <summary>Stand-in: the views of an assembly look at the assembly's box and are named after it.</summary>
    public static partial class AssemblyViewUtils
    {
        public static ViewSection CreateDetailSection(Document document, ElementId assemblyInstanceId, AssemblyDetailViewOrientation viewOrientation) =>
            (ViewSection)AddAssemblyView(document, assemblyInstanceId, new ViewSection(), viewOrientation.ToString());

        public static View3D Create3DOrthographic(Document document, ElementId assemblyInstanceId) =>
            (View3D)AddAssemblyView(document, assemblyInstanceId, new View3D(), "3D Ortho");

        public static ViewSheet CreateSheet(Document document, ElementId assemblyInstanceId, ElementId titleBlockId)
        {
            var sheet = (ViewSheet)AddAssemblyView(document, assemblyInstanceId, new ViewSheet(), "Sheet");
            sheet.TitleBlockId = titleBlockId;
            return sheet;
        }

        private static View AddAssemblyView(Document document, ElementId assemblyInstanceId, View view, string kind)
        {
            document.EnsureModifiable();
            var assembly = (AssemblyInstance)document.GetElement(assemblyInstanceId);
            view.Name = $"{assembly.AssemblyTypeName} - {kind}";
            view.IsAssemblyView = true;
            view.CropBox = assembly.BoundingBox;
            return document.AddElement(view);
        }
    }
}
