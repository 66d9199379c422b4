using System.Web.UI;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class Anchor : Tag
   {
      /// <param name="reference">True for a link to the anchor of the given name, false for the anchor itself.</param>
      public Anchor(HTMLWriter writer, string text, string tagClass, string name, bool reference)
         : base(writer)
      {
         AddClass("a", tagClass);
         if (reference)
         {
            writer.AddAttribute(HtmlTextWriterAttribute.Href, "#" + name);
         }
         else
         {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, name);
         }
         BeginTag("a");
         writer.WritePrepared(text);
      }
   }
}
