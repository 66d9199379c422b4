/*
 * A script tag fixed to the JavaScript type and language that loads the given source.
 */
namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class HeadJavaScript : HeadScript
   {
      public HeadJavaScript(HTMLWriter writer, string source)
         : base(writer, "text/javascript", "JavaScript", source)
      {

      }
   }
}
