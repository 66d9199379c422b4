/*
 * Sets a named style on the writer for the span of a using block. It pushes a new context level,
 * then clears and pops that level on Dispose, which brings back the outer style.
 */
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class StyleContext : IDisposable
   {
      protected HTMLWriter writer;

      public StyleContext(HTMLWriter writer, string style)
      {
         this.writer = writer;
         this.writer.PushStyleContext();
         this.writer.StyleContext = style;
      }

      public virtual void Dispose()
      {
         writer.StyleContext = null;
         writer.PopStyleContext();
      }
   }
}
