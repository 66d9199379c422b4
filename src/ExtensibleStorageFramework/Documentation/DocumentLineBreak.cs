namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// One element can stand for several consecutive breaks. The count is stored as given, with no
    /// range check.
    /// </summary>
    public class DocumentLineBreak : DocumentElement
    {
        /// <summary>
        /// Returns or sets the amount of line breaks.
        /// Default value is 1.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Constructs a new line break element.
        /// </summary>
        public DocumentLineBreak(int count = 1)
        {
            Count = count;
        }
    }
}
