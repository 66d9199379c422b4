namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// Represents a document table cell.
    /// </summary>
    public class DocumentTableCell : DocumentBody
    {
        /// <summary>
        /// Constructs a new cell body.
        /// </summary>
        public DocumentTableCell()
        {
            // The base constructor already creates the empty Elements list, so a cell can hold any
            // elements.
            ;
        }
    }
}
