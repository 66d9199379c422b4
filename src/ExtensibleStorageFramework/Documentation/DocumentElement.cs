using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// Represents an element of a document body; the base of every document element.
    /// </summary>
    public abstract class DocumentElement
    {
        /// <summary>
        /// Returns or sets the level of detail from which this element is shown.
        /// General is the default value.
        /// </summary>
        public DetailLevel DetailLevel { get; set; }

        /// <summary>
        /// Returns the data attached to this element by its users.
        /// </summary>
        public Dictionary<string, object> AdditionalData { get; private set; }

        /// <summary>
        /// Returns or sets the schema attribute of the property this element was made from.
        /// </summary>
        public SchemaAttribute Attribute { get; set; }

        /// <summary>
        /// Constructs a new document element.
        /// </summary>
        protected DocumentElement()
        {
            AdditionalData = new Dictionary<string, object>();
        }

        /// <summary>
        /// Returns true when this element is shown at the given level of detail.
        /// </summary>
        public bool IsVisible(DetailLevel detailLevel)
        {
            return DetailLevel <= detailLevel;
        }

        /// <summary>
        /// Returns the document element of a schema class property, or null for a property without SchemaAttribute.
        /// A property holding a schema class becomes a section documenting that class.
        /// </summary>
        public static DocumentElement GetDocumentElement(PropertyInfo property, SchemaClass obj, IResource server, Autodesk.Revit.DB.Document revitDocument)
        {
            SchemaAttribute attribute = property.GetCustomAttribute<SchemaAttribute>();
            if (attribute == null)
                return null;

            string label = server.GetString(property.Name);
            if (string.IsNullOrEmpty(label))
                label = property.Name;

            object value = property.GetValue(obj);
            DocumentElement element;
            if (value is SchemaClass)
            {
                DocumentSection section = new DocumentSection(null, null, label);
                DocumentBody.FillBody(value as SchemaClass, section.Body, server, revitDocument);
                element = section;
            }
            else
            {
                element = new DocumentValueWithName(label, value ?? "");
            }

            element.Attribute = attribute;
            return element;
        }

        /// <summary>
        /// Returns the document element of an entity field: its name and its value in the entity.
        /// </summary>
        public static DocumentElement GetDocumentElement(Entity entity, Field field, Autodesk.Revit.DB.Document revitDocument)
        {
            MethodInfo get = typeof(Entity).GetMethod("Get", new[] { typeof(Field) }).MakeGenericMethod(field.ValueType);

            return new DocumentValueWithName(field.FieldName, get.Invoke(entity, new object[] { field }) ?? "");
        }
    }
}
