using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// Represents a Body of a Document.
    /// </summary>
    public class DocumentBody
    {
        /// <summary>
        /// Returns or sets the list of Document elements.
        /// </summary>
        public List<DocumentElement> Elements { get; set; }
        
        /// <summary>
        /// Creates a new object of body.
        /// </summary>
        public DocumentBody()
        {
            // Starts as an empty list so Add and AddRange work on a new body. The public setter
            // can still replace it, including with null.
            Elements = new List<DocumentElement>();
        }

        /// <summary>
        /// Creates a new body corresponding to the schema class documentation.
        /// </summary>
        public static DocumentBody Build(SchemaClass obj, IResource server, Autodesk.Revit.DB.Document revitDocument)
        {
            DocumentBody body = new DocumentBody();
            
            FillBody(obj, body, server, revitDocument);
            
            return body;
        }

        /// <summary>
        /// Fills in a body corresponding to the schema class documentation.
        /// </summary>
        public static void FillBody(SchemaClass obj, DocumentBody body, IResource server, Autodesk.Revit.DB.Document revitDocument)
        {
            // A null schema class leaves the body unchanged instead of failing. Any existing
            // elements are kept, and new ones are appended after them.
            if(obj==null)
                return ;
            
            List<DocumentElement> lstElements = GetElementList(obj, server, revitDocument);

            body.Elements.AddRange(lstElements);
        }

        /// <summary>
        /// Returns an ordered list of document elements for the given schema class per the Index stored in its
        /// SchemaAttribute.
        /// </summary>
        public static List<DocumentElement> GetElementList(SchemaClass obj, IResource server, Autodesk.Revit.DB.Document revitDocument)
        {
            // Only public properties are examined. Unlike FillBody, a null obj throws here instead
            // of returning.
            PropertyInfo[] prop = obj.GetType().GetProperties();

            List<DocumentElement> lstElements = new List<DocumentElement>();
            
            foreach (PropertyInfo p in prop)
            {
                DocumentElement field = DocumentElement.GetDocumentElement(p, obj, server, revitDocument);

                if (field!=null)
                {
                    lstElements.Add(field);
                }
            }
            // Order the discovered elements per the Index specified in their SchemaAttribute.

            lstElements.Sort(delegate(DocumentElement o1, DocumentElement o2)
            {
                // List.Sort is not stable, so elements sharing the same Index may come out in any
                // relative order. Every element must have a non-null Attribute, or the comparison
                // throws.
                return o1.Attribute.Index.CompareTo((o2).Attribute.Index);
            }
            );
            return lstElements;
        }

        /// <summary>
        /// Builds a document body from an Entity.
        /// </summary>
        public static DocumentBody Build(Entity entity, Autodesk.Revit.DB.Document revitDocument)
        {
            DocumentBody body = new DocumentBody();

            // Elements keep the order ListFields returns. Unlike the SchemaClass overload, they
            // are not sorted by Index.
            IList<Field> fields = entity.Schema.ListFields();
            foreach (Field field in fields)
            {
                DocumentElement elem = DocumentElement.GetDocumentElement(entity, field, revitDocument);
                
                if (elem != null)
                {
                    body.Elements.Add(elem);
                }
            }
            return body;
        }

        /// <summary>
        /// Returns the number of all document elements in this body, including child body elements,
        /// if any.
        /// </summary>
        public int GetElementCount()
        {
            int iCount = 0;

            foreach (DocumentElement el in Elements)
            {
                // Nested section bodies are counted recursively on top of this body's own
                // elements. Two sections holding three elements each give 6 + 2 = 8.
                DocumentSection s = el as DocumentSection;
                if (s!=null)
                {
                    iCount += s.Body.GetElementCount();
                }
            }
            iCount += Elements.Count;
            return iCount;
        }
    }
}
