/*
 * Writes a script tag whose type, language and src attributes are set before it opens, so they
 * land on that tag.
 */
namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class HeadScript : Tag
   {
      public HeadScript(HTMLWriter writer, string type, string language, string source)
         : base(writer)
      {
         writer.AddAttribute("type", type);
         writer.AddAttribute("language", language);
         writer.AddAttribute("src", source);
         BeginTag("script");
      }
   }
}
