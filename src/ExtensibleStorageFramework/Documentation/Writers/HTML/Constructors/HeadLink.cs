/*
 * Emits a stylesheet reference, either as a link tag or, when embedded (always for MHT), as a
 * style tag with the CSS inlined between comment markers. With rel Stylesheet, an existing file is
 * read once into writer.StyleSheets, keyed by href, where CheckClass searches it.
 */
using System;

using System.IO;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class HeadLink : Tag
   {
      public HeadLink(HTMLWriter writer, string rel, string href, string type, bool embeded = true)
         : base(writer)
      {
         if (!embeded && writer.Type == HTMLWriter.HTMLType.MHT)
         {
            embeded = true;
         }
         if (rel == "Stylesheet" && File.Exists(href) && !writer.StyleSheets.ContainsKey(href))
         {
            writer.StyleSheets.Add(href, File.ReadAllText(href));
         }
         writer.AddAttribute("type", type);
         if (!embeded)
         {
            writer.AddAttribute("rel", rel);
            writer.AddAttribute("href", href.Replace("\\", "/"));
            BeginTag("link");
         }
         else
         {
            BeginTag("style");
            // A style tag stays empty when href was not read as a stylesheet.
            if (writer.StyleSheets.ContainsKey(href))
            {
               writer.Write("<!--");
               writer.Write( writer.StyleSheets[href]);
               writer.Write("-->");
            }
         }
      }
   }
}
