/*
 * Builds a table of contents as a section whose body holds, for each visible section of the
 * document's main body and its nested subsections, an indented link to that section's anchor.
 * Build clears earlier entries first, so calling it again rebuilds the list instead of appending
 * to it.
 */
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Properties;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
   public class DocumentContentTable : DocumentSection
   {
      private Document _Document;

      public DocumentContentTable(Document document)
         : base(Resources.Content, 1)
      {
         _Document = document;
      }

      public void Build(DetailLevel level)
      {
         Body.Elements.Clear();

         var elements = from o in _Document.Main.Elements
                        where o is DocumentSection
                        select o as DocumentSection;

         // For each section
         foreach (var section in elements.ToList())
         {
            if (section is DocumentSection)
            {
               BuildTableContent(section, Body, level);
            }
         }
      }

      /// <summary>
      /// Recursion is depth-first, so entries follow document order; an invisible section returns
      /// before its child loop, which hides its whole subtree.
      /// </summary>
      private void BuildTableContent(DocumentSection section, DocumentBody body, DetailLevel detLevel)
      {
         if (!section.IsVisible(detLevel))
            return;

         string off = "";

         int offset = section.GetLevel();
         // Indentation is three non-breaking spaces per level below the top: a level-3 section
         // gets six, and a top-level section gets an empty string.
         for (int i = 1; i < offset; i++)
            off += "&nbsp;&nbsp;&nbsp;";

         body.Elements.Add(new DocumentText(off, false));
         body.Elements.Add(new DocumentAnchorReference(section.Anchor, section.Name));
         body.Elements.Add(new DocumentLineBreak(1));

         foreach (var e in section.Body.Elements)
         {
            if (e is DocumentSection)
                  BuildTableContent(e as DocumentSection, body, detLevel);
         }
      }
   }
}
