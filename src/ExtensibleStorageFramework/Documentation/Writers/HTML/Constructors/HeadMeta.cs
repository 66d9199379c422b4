/*
 * Opens a meta element by passing its name to the Tag base constructor.
 */
namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class HeadMeta : Tag
   {
      public HeadMeta(HTMLWriter writer)
         : base(writer, "meta", null, null, null)
      {
      }
   }
}
