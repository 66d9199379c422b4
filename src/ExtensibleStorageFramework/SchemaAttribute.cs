using System;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework
{
    /// <summary>
    /// Marks a property of a schema class as a field of its schema.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SchemaAttribute : Attribute
    {
        /// <summary>
        /// Returns or sets the position of the field in the schema and in its documentation.
        /// </summary>
        public int Index { get; set; }
    }
}
