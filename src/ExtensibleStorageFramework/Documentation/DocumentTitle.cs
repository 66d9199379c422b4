namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// Represents a document Title.
    /// </summary>
    public class DocumentTitle : DocumentText
    {
        /// <summary>
        /// Returns or sets the size of the title.
        /// </summary>
        public short Size { get; set; }

        /// <summary>
        /// Constructs a default document title element.
        /// </summary>
        public DocumentTitle(): base()
        {
            // A default title has size 3 and empty text. The other constructors take the size as
            // given, with no range check.
            this.Size = 3;
        }

        /// <summary>
        /// Constructs a new document title element.
        /// </summary>
        /// <param name="size">Constructs a new title element and sets the title size.</param>
        public DocumentTitle(short size) : base()
        {
            this.Size = size;
        }
        
        /// <summary>
        /// Constructs a new document title element and sets the title size.
        /// </summary>
        public DocumentTitle(string text, short size) : base(text)
        {
            // Only the text reaches the base constructor, so AddLineBreak stays false for titles
            // built this way.
            this.Size = size;
        }
    }
}
