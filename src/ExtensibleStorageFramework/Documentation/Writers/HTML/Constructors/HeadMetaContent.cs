/*
 * Writes a meta tag whose content declares text/html with the writer's encoding web name; for
 * UTF-8 this gives charset=utf-8.
 */
using System.Text;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class HeadMetaContent : Tag
   {
      public HeadMetaContent(HTMLWriter writer)
         : base(writer)
      {
         writer.AddAttribute("content", "text/html; charset=" + writer.Encoding.WebName);
         BeginTag("meta");
      }
   }
}
