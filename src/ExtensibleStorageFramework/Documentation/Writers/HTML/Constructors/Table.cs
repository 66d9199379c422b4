/*
 * Opens an HTML table. The id, class and border attributes are added before the begin tag so that
 * they are written on it, and each is skipped when absent.
 */
using System.Web.UI;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class Table : Tag
   {
      /// <param name="border">Border width; no border attribute when negative.</param>
      public Table(HTMLWriter writer, string id, string tagClass, int border)
         : base(writer)
      {
         if (id != null)
         {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, id);
         }
         AddClass("table", tagClass);
         // A border of zero still writes border="0".
         if (border >= 0)
         {
            writer.AddAttribute(HtmlTextWriterAttribute.Border, border.ToString());
         }
         BeginTag("table");
      }
   }
}
