namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// Represents a whole document. This document is composed of the following elements :
    /// - Header
    /// - Body
    /// - Footer
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Returns or sets the Header of the document.
        /// Typically this header contains the description of the schema and the schema GUID.
        /// </summary>
        public DocumentBody Header { get; set; }

        /// <summary>
        /// Returns or sets the Body of the document.
        /// This body contains the body of the element.
        /// In case of the schema documentation, the body contains the description of all the fields.
        /// </summary>
        public DocumentBody Main { get; set; }

        /// <summary>
        /// Returns or sets the Footer of the document.
        /// </summary>
        public DocumentBody Footer { get; set; }

        /// <summary>
        /// Constructs a new document object.
        /// </summary>
        public Document()
        {
            // All three sections start as empty bodies, so callers can append elements without
            // null checks. Title is not set here and stays null until assigned.
            Header = new DocumentBody();
            Main = new DocumentBody();
            Footer = new DocumentBody();
        }

        /// <summary>
        /// Returns or sets the title of the document.
        /// </summary>
        public string Title { get; set; }
    }
}
