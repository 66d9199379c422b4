using System;
using System.Web.UI;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   /// <summary>
   /// An HTML tag, opened when constructed and closed when disposed.
   /// </summary>
   internal class Tag : IDisposable
   {
      protected HTMLWriter writer;

      public Tag(HTMLWriter writer)
      {
         this.writer = writer;
      }

      /// <summary>
      /// Opens the tag with its class and width, then writes its text; each is skipped when null.
      /// </summary>
      public Tag(HTMLWriter writer, string tag, string text, string tagClass, string width)
         : this(writer)
      {
         AddClass(tag, tagClass);
         if (width != null)
         {
            writer.AddAttribute(HtmlTextWriterAttribute.Width, width);
         }
         BeginTag(tag);
         if (text != null)
         {
            writer.WritePrepared(text);
         }
      }

      protected void AddClass(string tag, string tagClass)
      {
         string className = writer.GetClass(tag, tagClass);
         if (!string.IsNullOrEmpty(className))
         {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, className);
         }
      }

      protected void BeginTag(string tag)
      {
         writer.RenderBeginTag(tag);
      }

      public virtual void Dispose()
      {
         writer.RenderEndTag();
      }
   }
}
