namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// Hyperlink.
    /// </summary>
    public class DocumentAnchor : DocumentElement
    {
       /// <summary>
       /// Name of anchor.
       /// </summary>
       public string Name { get; set; }

       /// <summary>
       /// Text of anchor.
       /// </summary>
       public string Text { get; set; }

       /// <summary>
       /// Name identifies the anchor and Text is its visible label; either may be left empty.
       /// </summary>
       public DocumentAnchor(string name, string txt)
       {
          Name = name;
          Text = txt;
       }
    }

    /// <summary>
    /// Hyperlink reference.
    /// </summary>
    public class DocumentAnchorReference : DocumentElement
    {
       /// <summary>
       /// Holds the anchor object itself, so a later change to its Name is seen through this
       /// reference too.
       /// </summary>
       public DocumentAnchor Reference { get; set; }

       public string Text { get; set; }

       public DocumentAnchorReference(DocumentAnchor anchor, string text)
       {
          Reference = anchor;
          Text = text;
       }
    }
}
