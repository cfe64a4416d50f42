// Stand-in for the host's extensible storage (Autodesk.Revit.DB.ExtensibleStorage): schemas kept
// per process, entities stored on elements; only the members the plug-in calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> Registered = new Dictionary<Guid, Schema>();

        internal Schema(Guid guid, string name, Dictionary<string, Type> fields)
        {
            GUID = guid;
            SchemaName = name;
            Fields = fields;
            Registered[guid] = this;
        }

        public Guid GUID { get; }
        public string SchemaName { get; }
        internal Dictionary<string, Type> Fields { get; }

        public static Schema Lookup(Guid guid) => Registered.TryGetValue(guid, out var schema) ? schema : null;
    }

    public class FieldBuilder
    {
        internal FieldBuilder() { }
    }

    public class SchemaBuilder
    {
        private readonly Guid _guid;
        private readonly Dictionary<string, Type> _fields = new Dictionary<string, Type>();
        private string _name;

        public SchemaBuilder(Guid guid)
        {
            _guid = guid;
        }

        public SchemaBuilder SetSchemaName(string name)
        {
            _name = name;
            return this;
        }

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            _fields.Add(fieldName, fieldType);
            return new FieldBuilder();
        }

        /// <summary>
        /// A second Finish with a GUID that is already registered here replaces the earlier schema,
        /// whereas Revit refuses to create a schema whose GUID already exists.
        /// </summary>
        public Schema Finish() => new Schema(_guid, _name, _fields);
    }

    public class Entity
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>An invalid entity (what an element returns for a schema it holds no data for).</summary>
        public Entity() { }

        public Entity(Schema schema)
        {
            Schema = schema;
        }

        public Schema Schema { get; }

        public bool IsValid() => Schema != null;

        public T Get<T>(string fieldName)
        {
            Check(fieldName, typeof(T));
            return _values.TryGetValue(fieldName, out var value) ? (T)value : default;
        }

        public void Set<T>(string fieldName, T value)
        {
            Check(fieldName, typeof(T));
            _values[fieldName] = value;
        }

        private void Check(string fieldName, Type type)
        {
            if (Schema == null || !Schema.Fields.TryGetValue(fieldName, out var fieldType) || fieldType != type)
                throw new ArgumentException($"The schema has no field '{fieldName}' of type {type.Name}.");
        }

        internal Entity Copy()
        {
            var copy = new Entity(Schema);
            foreach (var pair in _values)
                copy._values[pair.Key] = pair.Value;
            return copy;
        }
    }

    public class DataStorage : Element
    {
        private DataStorage(Document document) : base(document, null, "") { }

        public static DataStorage Create(Document document) => new DataStorage(document);
    }
}
