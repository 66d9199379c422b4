/*
 * A HeadLink preset to the Stylesheet rel and the text/css type.
 */
namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class HeadLinkCSS : HeadLink
   {
      public HeadLinkCSS(HTMLWriter writer, string href)
         : base(writer, "Stylesheet", href, "text/css")
      {
      }
   }
}
