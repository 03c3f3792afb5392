// Revit stand-in (not Revit): a document is a plain in-memory set of elements kept by ElementId.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public partial class ElementId : IEquatable<ElementId>, IComparable<ElementId>
    {
        public ElementId(long id) => Value = id;
        public ElementId(int id) => Value = id;
        public ElementId(BuiltInCategory category) => Value = (long)category;
        public ElementId(BuiltInParameter parameter) => Value = (long)parameter;

        public static ElementId InvalidElementId => new ElementId(-1);
        public long Value { get; }
        public int IntegerValue => (int)Value;

        public bool Equals(ElementId other) => other is object && other.Value == Value;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => Value.GetHashCode();
        public int CompareTo(ElementId other) => Value.CompareTo(other.Value);
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
        public override string ToString() => Value.ToString();
    }

    public partial class Document
    {
        private readonly Dictionary<ElementId, Element> _elements = new Dictionary<ElementId, Element>();
        private long _nextId = 1000;

        public Document(string title = "Project1")
        {
            Title = title;
            Settings = new Settings(this);
        }

        public string Title { get; set; }
        public string PathName { get; set; } = "";
        public bool IsFamilyDocument { get; set; }
        public Application Application { get; set; } = new Application();
        public Settings Settings { get; }
        public View ActiveView { get; set; }
        public bool IsModifiable => OpenTransaction != null;

        internal Transaction OpenTransaction { get; set; }
        internal IEnumerable<Element> Elements => _elements.Values;

        /// <summary>Stand-in: puts an element into the document (what Revit does when an element is made).</summary>
        public T AddElement<T>(T element) where T : Element
        {
            element.Document = this;
            element.Id = new ElementId(_nextId++);
            _elements[element.Id] = element;
            OpenTransaction?.Added.Add(element.Id);
            return element;
        }

        public Element GetElement(ElementId id) =>
            id != null && _elements.TryGetValue(id, out var element) ? element : null;

        public Element GetElement(Reference reference) => GetElement(reference?.ElementId);

        public ICollection<ElementId> Delete(ElementId elementId)
        {
            EnsureModifiable();
            if (!_elements.Remove(elementId)) throw new ArgumentException("The element does not exist in the document.");
            return new List<ElementId> { elementId };
        }

        internal void Remove(ElementId id) => _elements.Remove(id);

        internal void EnsureModifiable()
        {
            if (!IsModifiable)
                throw new Exceptions.ModificationOutsideTransactionException(
                    "Attempt to modify the model outside of transaction.");
        }
    }

    public partial class Settings
    {
        internal Settings(Document document) => Categories = new Categories();
        public Categories Categories { get; }
    }

    public enum CategoryType { Invalid, Model, Annotation, Internal, AnalyticalModel }

    public partial class Category
    {
        private static readonly Dictionary<BuiltInCategory, Category> Known = new Dictionary<BuiltInCategory, Category>();

        private Category(BuiltInCategory category)
        {
            BuiltInCategory = category;
            Id = new ElementId(category);
            Name = System.Text.RegularExpressions.Regex.Replace(category.ToString().Replace("OST_", ""), "(?<=[a-z])(?=[A-Z])", " ");
            CategoryType = category.ToString().EndsWith("Tags") || category == BuiltInCategory.OST_TextNotes
                           || category == BuiltInCategory.OST_Dimensions || category == BuiltInCategory.OST_GenericAnnotation
                ? CategoryType.Annotation
                : CategoryType.Model;
        }

        public string Name { get; set; }
        public ElementId Id { get; }
        public BuiltInCategory BuiltInCategory { get; }
        public CategoryType CategoryType { get; set; }
        public bool AllowsBoundParameters { get; set; } = true;
        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();
        public GraphicsStyle GraphicsStyle { get; set; }
        public GraphicsStyle GetGraphicsStyle(GraphicsStyleType type) => GraphicsStyle;

        public static Category GetCategory(Document document, BuiltInCategory category)
        {
            lock (Known)
            {
                if (!Known.TryGetValue(category, out var known)) Known[category] = known = new Category(category);
                return known;
            }
        }
    }

    public partial class CategoryNameMap : IEnumerable<Category>
    {
        private readonly List<Category> _categories = new List<Category>();
        public void Insert(Category category) => _categories.Add(category);
        public IEnumerator<Category> GetEnumerator() => _categories.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class Categories : IEnumerable<Category>
    {
        public Category get_Item(BuiltInCategory category) => Category.GetCategory(null, category);

        public IEnumerator<Category> GetEnumerator() =>
            Enum.GetValues(typeof(BuiltInCategory)).Cast<BuiltInCategory>()
                .Where(c => c != BuiltInCategory.INVALID).Select(c => Category.GetCategory(null, c)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed, Pending, Error }

    public partial class Transaction : IDisposable
    {
        private readonly Document _document;
        private string _name;

        public Transaction(Document document, string name = null)
        {
            _document = document;
            _name = name;
        }

        internal List<ElementId> Added { get; } = new List<ElementId>();
        public TransactionStatus Status { get; private set; } = TransactionStatus.Uninitialized;

        public TransactionStatus Start(string name)
        {
            _name = name;
            return Start();
        }

        public TransactionStatus Start()
        {
            if (_document.OpenTransaction != null)
                throw new Exceptions.InvalidOperationException("A transaction is already open.");
            _document.OpenTransaction = this;
            return Status = TransactionStatus.Started;
        }

        public bool HasStarted() => Status == TransactionStatus.Started;
        public bool HasEnded() => Status == TransactionStatus.Committed || Status == TransactionStatus.RolledBack;

        public TransactionStatus Commit()
        {
            End();
            return Status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            foreach (var id in Added) _document.Remove(id);
            End();
            return Status = TransactionStatus.RolledBack;
        }

        private void End()
        {
            if (Status != TransactionStatus.Started)
                throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            _document.OpenTransaction = null;
        }

        public void Dispose()
        {
            if (Status == TransactionStatus.Started) RollBack();
        }
    }

    public partial class TransactionGroup : IDisposable
    {
        private readonly Document _document;
        private HashSet<ElementId> _before;

        public TransactionGroup(Document document, string name = null) => _document = document;

        public TransactionStatus Status { get; private set; } = TransactionStatus.Uninitialized;

        public TransactionStatus Start()
        {
            _before = new HashSet<ElementId>(_document.Elements.Select(e => e.Id));
            return Status = TransactionStatus.Started;
        }

        public TransactionStatus Start(string name) => Start();
        public bool HasStarted() => Status == TransactionStatus.Started;
        public TransactionStatus Assimilate() => Status = TransactionStatus.Committed;
        public TransactionStatus Commit() => Status = TransactionStatus.Committed;

        public TransactionStatus RollBack()
        {
            foreach (var element in _document.Elements.Where(e => !_before.Contains(e.Id)).ToList())
                _document.Remove(element.Id);
            return Status = TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (Status == TransactionStatus.Started) RollBack();
        }
    }
}
