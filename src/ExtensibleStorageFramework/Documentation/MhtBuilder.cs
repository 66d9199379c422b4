/*
 * Produces MHTML output by reusing the HTML builder with a writer in MHT mode and the "mht"
 * extension.
 */
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
   /// <summary>
   /// Document builder for MHTML format.
   /// </summary>
   public class MhtBuilder : HtmlBuilder
   {
      protected override void InitializeDocument()
      {
         writer = new HTMLWriter(System.Text.Encoding.UTF8, HTMLWriter.HTMLType.MHT);
      }

      public override string GetExtension()
      {
         return "mht";
      }
   }
}
