namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// Represents a paragraph of text.
    /// </summary>
    public class DocumentText : DocumentElement
    {
        /// <summary>
        /// Returns or sets a value indicating whether this element 
        /// should be followed by a line break or not.
        /// </summary>
        public bool AddLineBreak { get; set; }

        /// <summary>
        /// Returns or sets the text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Constructs a new text document.
        /// </summary>
        public DocumentText()
        {
            // The default text is empty rather than null, and AddLineBreak stays false.
            Text = "";
        }
        
        /// <summary>
        /// Constructs a new text document and sets the text.
        /// </summary>
        public DocumentText(string txt, bool addLineBreak = false)
        {
            // Unlike the parameterless constructor, txt is stored as given, so a null argument
            // stays null.
            Text = txt;
            AddLineBreak = addLineBreak;
        }
    }
}
