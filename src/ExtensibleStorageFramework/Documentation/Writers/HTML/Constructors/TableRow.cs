/*
 * Opens a tr row element with the given class and no text or width. Disposing it closes the row.
 */
namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class TableRow : Tag
   {
      public TableRow(HTMLWriter writer, string tagClass)
         : base(writer, "tr", null, tagClass, null)
      {
      }
   }
}
