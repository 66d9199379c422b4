/*
 * Opens a td cell with the given class and width. The width string is written as given, and no
 * text is written.
 */
namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class TableColumn : Tag
   {
      public TableColumn(HTMLWriter writer, string width, string tagClass)
         : base(writer, "td", null, tagClass, width)
      {
      }
   }
}
