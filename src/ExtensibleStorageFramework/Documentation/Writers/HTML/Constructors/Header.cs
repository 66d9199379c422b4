/*
 * Opens a heading whose level comes from size, so size 2 gives h2, and writes the text inside it.
 */
namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class Header : Tag
   {
      public Header(HTMLWriter writer, short size, string text)
         : base(writer, "h" + size, text, null, null)
      {
      }
   }
}
