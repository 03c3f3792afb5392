// Revit stand-in (not Revit): shared parameter files, definitions and their bindings to categories of a document.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class ForgeTypeId
    {
        public ForgeTypeId(string typeId) => TypeId = typeId;
        public string TypeId { get; }
    }

    public static partial class SpecTypeId
    {
        public static partial class Boolean { public static ForgeTypeId YesNo { get; } = new ForgeTypeId("autodesk.spec:spec.bool-1.0.0"); }
        public static partial class String { public static ForgeTypeId Text { get; } = new ForgeTypeId("autodesk.spec:spec.string-2.0.0"); }
    }

    public partial class Definition
    {
        /// <summary>Stand-in: the spec the definition was created with.</summary>
        internal ForgeTypeId Spec { get; set; }
    }

    public partial class ExternalDefinitionCreationOptions
    {
        public ExternalDefinitionCreationOptions(string name, ForgeTypeId type) { Name = name; Type = type; }
        public string Name { get; }
        public ForgeTypeId Type { get; }
        public string Description { get; set; }
        public bool Visible { get; set; } = true;
        public bool UserModifiable { get; set; } = true;
    }

    public partial class Definitions
    {
        private readonly List<Definition> _definitions = new List<Definition>();
        public Definition get_Item(string name) => _definitions.FirstOrDefault(d => d.Name == name);
        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            var definition = new Definition { Name = options.Name, Spec = options.Type };
            _definitions.Add(definition);
            return definition;
        }
    }

    public partial class DefinitionGroup
    {
        public string Name { get; set; }
        public Definitions Definitions { get; } = new Definitions();
    }

    public partial class DefinitionGroups
    {
        private readonly List<DefinitionGroup> _groups = new List<DefinitionGroup>();
        public DefinitionGroup get_Item(string name) => _groups.FirstOrDefault(g => g.Name == name);
        public DefinitionGroup Create(string name)
        {
            var group = new DefinitionGroup { Name = name };
            _groups.Add(group);
            return group;
        }
    }

    /// <summary>Stand-in: the groups live in memory for as long as the application runs, per file.</summary>
    public partial class DefinitionFile
    {
        public DefinitionGroups Groups { get; } = new DefinitionGroups();
    }

    public partial class CategorySet
    {
        private readonly List<Category> _categories = new List<Category>();
        public bool Insert(Category category)
        {
            if (category == null || _categories.Contains(category)) return false;
            _categories.Add(category);
            return true;
        }
        public bool Contains(Category category) => _categories.Contains(category);
    }

    public abstract partial class Binding { }

    public abstract partial class ElementBinding : Binding
    {
        public CategorySet Categories { get; set; }
    }

    public partial class InstanceBinding : ElementBinding { }

    public partial class TypeBinding : ElementBinding { }

    public partial class DefinitionBindingMapIterator
    {
        private readonly IEnumerator<KeyValuePair<Definition, Binding>> _pairs;
        internal DefinitionBindingMapIterator(IEnumerable<KeyValuePair<Definition, Binding>> pairs) => _pairs = pairs.ToList().GetEnumerator();
        public bool MoveNext() => _pairs.MoveNext();
        public Definition Key => _pairs.Current.Key;
        public Binding Current => _pairs.Current.Value;
    }

    /// <summary>The project parameters; inserting one gives it to the elements of its categories (instances or types).</summary>
    public partial class BindingMap
    {
        private readonly Document _document;
        private readonly Dictionary<Definition, Binding> _bindings = new Dictionary<Definition, Binding>();
        internal BindingMap(Document document) => _document = document;
        public DefinitionBindingMapIterator ForwardIterator() => new DefinitionBindingMapIterator(_bindings);

        public bool Insert(Definition definition, Binding binding, ForgeTypeId groupTypeId)
        {
            _document.EnsureModifiable();
            if (_bindings.ContainsKey(definition) || !(binding is ElementBinding bound)) return false;
            _bindings[definition] = binding;
            var type = definition.Spec == SpecTypeId.String.Text ? StorageType.String : StorageType.Integer;
            foreach (var element in _document.Elements.Where(e => bound.Categories.Contains(e.Category)
                                                                  && e is ElementType == binding is TypeBinding).ToList())
                element.AddParameter(definition.Name, type, type == StorageType.String ? "" : (object)0);
            return true;
        }
    }

    public partial class Document
    {
        private BindingMap _parameterBindings;
        public BindingMap ParameterBindings => _parameterBindings ?? (_parameterBindings = new BindingMap(this));
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        private readonly Dictionary<string, DB.DefinitionFile> _sharedParameterFiles = new Dictionary<string, DB.DefinitionFile>();

        public string SharedParametersFilename { get; set; } = "";
        public Creation.Application Create { get; } = new Creation.Application();

        /// <summary>The file named by SharedParametersFilename; null when there is no such file, as in Revit.</summary>
        public DB.DefinitionFile OpenSharedParameterFile()
        {
            if (!File.Exists(SharedParametersFilename)) return null;
            if (!_sharedParameterFiles.TryGetValue(SharedParametersFilename, out var file))
                _sharedParameterFiles[SharedParametersFilename] = file = new DB.DefinitionFile();
            return file;
        }
    }
}

namespace Autodesk.Revit.Creation
{
    public partial class Application
    {
        public DB.CategorySet NewCategorySet() => new DB.CategorySet();
        public DB.InstanceBinding NewInstanceBinding(DB.CategorySet categorySet) => new DB.InstanceBinding { Categories = categorySet };
        public DB.TypeBinding NewTypeBinding(DB.CategorySet categorySet) => new DB.TypeBinding { Categories = categorySet };
    }
}
