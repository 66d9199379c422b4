/*
 * Opens an HTML body element with the given class through Tag's shared constructor, with no text
 * or width.
 */
namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class Body : Tag
   {
      public Body(HTMLWriter writer, string tagClass)
         : base(writer, "body", null, tagClass, null)
      {
      }
   }
}
