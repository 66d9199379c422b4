/*
 * Opens a title element and writes the given text inside it, with no class or width.
 */
namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class HeadTitle : Tag
   {
      public HeadTitle(HTMLWriter writer, string text)
         : base(writer, "title", text, null, null)
      {
      }
   }
}
