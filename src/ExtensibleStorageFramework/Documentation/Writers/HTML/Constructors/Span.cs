/*
 * Opens a span element with the given class and writes the text inside it, with no width.
 */
namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class Span : Tag
   {
      public Span(HTMLWriter writer, string text, string tagClass)
         : base(writer, "span", text, tagClass, null)
      {
      }
   }
}
