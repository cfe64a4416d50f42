// Stand-in for the host's elements (Autodesk.Revit.DB.Element, ElementType, Category, Parameter):
// only the members the plug-in calls, plus public constructors to fill a document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public class Element
    {
        private string _name;
        private BoundingBoxXYZ _box;
        private readonly Dictionary<Guid, Entity> _entities = new Dictionary<Guid, Entity>();

        /// <summary>Adds a new element to the document (as part of its open transaction, if any).</summary>
        public Element(Document document, Category category, string name)
        {
            Document = document;
            Category = category;
            _name = name;
            Id = document.Add(this);
        }

        public Document Document { get; }
        public ElementId Id { get; }
        public Category Category { get; }
        public ParameterSet Parameters { get; } = new ParameterSet();
        internal Guid ExportId { get; } = Guid.NewGuid();

        public string Name
        {
            get => _name;
            set
            {
                var old = _name;
                Document.Record(() => _name = old);
                _name = value;
            }
        }

        public Parameter get_Parameter(BuiltInParameter parameterId) => Parameters.FirstOrDefault(p => p.Id == parameterId);

        /// <summary>Model extents, the same in every view; null when the element has none.</summary>
        public BoundingBoxXYZ get_BoundingBox(View view) => _box?.Copy();

        public void SetBoundingBox(XYZ min, XYZ max) => _box = new BoundingBoxXYZ { Min = min, Max = max };

        public bool IsHidden(View view) => view.Hidden.Contains(Id);

        public bool CanBeHidden(View view) => Category != null && !(this is ElementType) && !(this is View);

        public Entity GetEntity(Schema schema) => _entities.TryGetValue(schema.GUID, out var entity) ? entity.Copy() : new Entity();

        public void SetEntity(Entity entity)
        {
            var guid = entity.Schema.GUID;
            var had = _entities.TryGetValue(guid, out var old);
            Document.Record(() => { if (had) _entities[guid] = old; else _entities.Remove(guid); });
            _entities[guid] = entity.Copy();
        }

        /// <summary>Notes a change of this element's state so that a roll back restores it.</summary>
        internal void Changing(Action undo) => Document.Record(undo);
    }

    public class ElementType : Element
    {
        internal ElementType(Document document, Category category, string name) : base(document, category, name) { }
    }

    public enum ViewFamily { Invalid, ThreeDimensional }

    public class ViewFamilyType : ElementType
    {
        internal ViewFamilyType(Document document, string name, ViewFamily viewFamily) : base(document, null, name)
        {
            ViewFamily = viewFamily;
        }

        public ViewFamily ViewFamily { get; }
    }

    public class RevitLinkType : ElementType
    {
        public RevitLinkType(Document document, string name)
            : base(document, Category.Of(document, BuiltInCategory.OST_RvtLinks, "RVT Links"), name) { }
    }

    public enum CategoryType { Invalid, Model, Annotation, Internal, AnalyticalModel }

    public enum BuiltInCategory : long
    {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Windows = -2000014,
        OST_Doors = -2000023,
        OST_Floors = -2000032,
        OST_Roofs = -2000035,
        OST_ProjectBasePoint = -2001271,
        OST_SharedBasePoint = -2001272,
        OST_RvtLinks = -2001352,
    }

    public class Category
    {
        /// <summary>A category of the document; a built-in one takes the built-in value as id.</summary>
        public Category(Document document, string name, BuiltInCategory builtInCategory = BuiltInCategory.INVALID,
            CategoryType categoryType = CategoryType.Model, Category parent = null)
        {
            Name = name;
            Parent = parent;
            CategoryType = parent?.CategoryType ?? categoryType;
            BuiltInCategory = builtInCategory;
            Id = builtInCategory != BuiltInCategory.INVALID ? new ElementId((long)builtInCategory) : document.NewCategoryId();
            document.Categories.Add(this);
        }

        public string Name { get; }
        public ElementId Id { get; }
        public Category Parent { get; }
        public CategoryType CategoryType { get; }
        public BuiltInCategory BuiltInCategory { get; }

        public bool get_Visible(View view) => !view.HiddenCategories.Contains(Id);

        public void set_Visible(View view, bool visible)
        {
            var old = new HashSet<ElementId>(view.HiddenCategories);
            view.Changing(() => view.HiddenCategories = old);
            if (visible)
                view.HiddenCategories.Remove(Id);
            else
                view.HiddenCategories.Add(Id);
        }

        /// <summary>The document's category of that built-in kind, or null.</summary>
        public static Category GetCategory(Document document, BuiltInCategory builtInCategory) =>
            builtInCategory == BuiltInCategory.INVALID ? null : document.Categories.FirstOrDefault(c => c.BuiltInCategory == builtInCategory);

        internal static Category Of(Document document, BuiltInCategory builtInCategory, string name) =>
            GetCategory(document, builtInCategory) ?? new Category(document, name, builtInCategory);
    }

    public enum BuiltInParameter : long
    {
        INVALID = -1,
        RANGE_OFFSET_PARAM = -1000000,
    }

    public class Definition
    {
        internal Definition(string name) { Name = name; }
        public string Name { get; }
    }

    public class Parameter
    {
        private object _value;

        /// <summary>A named parameter holding a text value (null: no value).</summary>
        public Parameter(string name, string value) : this(name, BuiltInParameter.INVALID, value) { }

        internal Parameter(string name, BuiltInParameter id, object value)
        {
            Definition = new Definition(name);
            Id = id;
            _value = value;
        }

        public Definition Definition { get; }
        public BuiltInParameter Id { get; }
        public bool HasValue => _value != null;

        public string AsString() => _value as string;

        /// <summary>
        /// This always stores the integer and reports success, with no check for an open
        /// transaction or of the parameter's storage type, whereas Revit throws when a parameter is
        /// changed outside a transaction.
        /// </summary>
        public bool Set(int value)
        {
            _value = value;
            return true;
        }
    }

    public class ParameterSet : IEnumerable<Parameter>
    {
        private readonly List<Parameter> _items = new List<Parameter>();

        public bool Insert(Parameter parameter)
        {
            _items.Add(parameter);
            return true;
        }

        public IEnumerator<Parameter> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
