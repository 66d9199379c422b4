/*
 * Opens a head element by passing its name to the Tag base constructor.
 */
namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class Head : Tag
   {
      public Head(HTMLWriter writer)
         : base(writer, "head", null, null, null)
      {
      }
   }
}
