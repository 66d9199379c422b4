// Stand-in for Revit's Extensible Storage API (part of RevitAPI.dll; Revit, the host program, is not here).
// Only the members that the library, its example and its tests call, with Revit's signatures.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Field
    {
        internal Field(string fieldName, Type valueType)
        {
            FieldName = fieldName;
            ValueType = valueType;
        }

        public string FieldName { get; private set; }

        public Type ValueType { get; private set; }
    }

    public class Schema
    {
        private readonly List<Field> fields = new List<Field>();

        public string SchemaName { get; internal set; }

        public IList<Field> ListFields()
        {
            return new List<Field>(fields);
        }

        internal void AddField(Field field)
        {
            fields.Add(field);
        }
    }

    public class FieldBuilder
    {
    }

    public class SchemaBuilder
    {
        private readonly Schema schema;

        public SchemaBuilder(Guid guid)
        {
            schema = new Schema();
        }

        public void SetSchemaName(string schemaName)
        {
            schema.SchemaName = schemaName;
        }

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            schema.AddField(new Field(fieldName, fieldType));
            return new FieldBuilder();
        }

        public Schema Finish()
        {
            return schema;
        }
    }

    /// <summary>
    /// Keeps a value for each field of its schema.
    /// </summary>
    public class Entity
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Entity(Schema schema)
        {
            Schema = schema;
        }

        public Schema Schema { get; private set; }

        public void Set<FieldType>(string fieldName, FieldType value)
        {
            values[fieldName] = value;
        }

        public FieldType Get<FieldType>(Field field)
        {
            object value;
            return values.TryGetValue(field.FieldName, out value) ? (FieldType)value : default(FieldType);
        }
    }
}
