using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Web.UI;
using System.IO;
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors;


namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML
{
   /// <summary>
   /// HTML content writer.
   /// </summary>
   internal class HTMLWriter : HtmlTextWriter
   {
      public enum HTMLType { HTML, MHT }

      /// <summary>
      /// Characters encoding.
      /// </summary>
      private System.Text.Encoding encoding;

      public HTMLType Type { get; set; }

      //Chars apperance between braces as super and inferior chars
      private List<string> Sequences = new List<string>() { null };

      //Style of parsed tags
      private List<string> StyleContexts = new List<string>() { null };

      /// <summary>
      /// Manage Exceptions as appear and remain as long as Sequences stayed
      /// </summary>
      internal string LastId
      {
         get { return Sequences.Last(); }
         set { Sequences[Sequences.Count - 1] = value; }
      }

      /// <summary>
      /// Manage Exceptions as appear and remain as long as Sequences stayed
      /// </summary>
      internal string StyleContext
      {
         get { return StyleContexts.Last(); }
         set { StyleContexts[StyleContexts.Count - 1] = value; }
      }

      /// <summary>
      /// Keyed by stylesheet path; the value is the CSS text.
      /// </summary>
      internal Dictionary<string, string> StyleSheets = new Dictionary<string, string>();

      /// <summary>
      /// Attachments list
      /// </summary>
      internal Dictionary<string, string> Images = new Dictionary<string, string>();

      public string ImagesPath { get; set; }

      /// <summary>
      /// Initialize a new instance.
      /// </summary>
      /// <param name="encoding">HTML content encoding.</param>
      public HTMLWriter(Encoding encoding, HTMLType type = HTMLType.HTML)
         : base(new System.IO.StringWriter())
      {
         this.Type = type;
         this.encoding = encoding;
      }

      /// <summary>
      /// Open a new list of exceptions
      /// </summary>
      public void PushSequence()
      {
         Sequences.Add(null);
      }

      /// <summary>
      ///  Close last list of exceptions
      /// </summary>
      public void PopSequence()
      {
         // Any open sequence tag is closed before its level is removed, so it is closed at its own
         // level.
         StopSequence();
         Sequences.RemoveAt(Sequences.Count - 1);
      }

      /// <summary>
      /// Get class from inline classed array, remove the class in the array
      /// </summary>
      public string GetClass(string tag, string tagClass)
      {
         // With no class given, the current style context is used, and an empty context becomes
         // null.
         if (string.IsNullOrEmpty(tagClass))
         {
            return string.IsNullOrEmpty( StyleContext) ? null : StyleContext ;
         }
         else
         {
            // The context-prefixed class is used only if some loaded stylesheet mentions it. For
            // example, tag "td", context "note" and class "title" look for "td.note_title" and
            // return "note_title" when it is found.
            if (this.StyleContext != null && CheckClass(tag, this.StyleContext + "_" + tagClass))
            {
               return this.StyleContext + "_" + tagClass;
            }
            return tagClass;
         }
      }

      public bool CheckClass(string tag, string tagClass)
      {
         foreach (string css in this.StyleSheets.Keys)
         {
            // This is a case-insensitive substring search of the CSS text, so "td.note_title2"
            // also matches "td.note_title".
            if (this.StyleSheets[css].IndexOf(tag != null ? tag + "." + tagClass : "." + tagClass, StringComparison.OrdinalIgnoreCase) >= 0) return true;
         }
         return false;
      }


      public void PushStyleContext()
      {
         StyleContexts.Add(null);
      }

      public void PopStyleContext()
      {
         StyleContexts.RemoveAt(StyleContexts.Count - 1);
      }


      public void CheckSequence(string sequenceId = "")
      {
         // A different id closes the open sequence tag. The default "" closes any open tag, and a
         // null id never does.
         if (LastId != null && sequenceId != null && sequenceId != LastId)
         {
            StopSequence();
         }
      }

      public void StopSequence()
      {
         if (LastId != null)
         {
            // RenderEndTag closes the innermost open tag, so the sequence element must be the last
            // tag opened.
            RenderEndTag();
            LastId = null;
         }
      }



      /// <summary>
      /// Replace to sub line chars {=
      /// </summary>
      public string PrepareText(string text)
      {
         if (string.IsNullOrEmpty(text))
         {
            return text;
         }
         // Works from the last '{' backwards, so nested groups resolve innermost first. For
         // example, "H{2}O" becomes "H<sub>2</sub>O" and "m{^2}" becomes "m<sup>2</sup>".
         int pos = text.LastIndexOf('{');
         while (pos >= 0)
         {
            int end = text.IndexOf('}', pos);
            if (end > pos)
            {
               int pow = text[pos + 1] == '^' ? 1: 0;
               string sub = text.Substring(pos + 1 + pow, end - pos -pow - 1);
               text = text.Remove(pos, end - pos + 1).Insert(pos, (pow == 1 ? "<sup>" : "<sub>") + sub + (pow == 1 ? "</sup>" : "</sub>"));
               pos = text.LastIndexOf('{');
            }
            else
            {
               // A '{' with no closing '}' drops the rest of the text; "a{b" becomes "a".
               text = text.Remove(pos);
               pos = text.LastIndexOf('{');
            }
         }

         pos = text.IndexOf('@');
         while (pos >= 0)
         {
            // Each '@' is removed and the following character is wrapped in a symbol-font span, so
            // "@ab" becomes "<span style="font-family:symbol">a</span>b". The loop ends because
            // every pass removes one '@'.
            text = text.Remove(pos, 1).Insert(Math.Min(pos + 1, text.Length - 1), @"</span>").Insert(pos, @"<span style=""font-family:symbol"">");
            pos = text.IndexOf('@');
         }
         return text;
      }

      /// <summary>
      /// Write but prepared text
      /// </summary>
      /// <param name="text"></param>
      public virtual void WritePrepared(string text)
      {
         Write(PrepareText(text));
      }

      /// <summary>
      /// Write under line but prepared text as subsitutes
      /// </summary>
      /// <param name="text"></param>
      public virtual void WriteLinePrepared(string text)
      {
         WriteLine(PrepareText(text));
      }

      /// <summary>
      /// Get characters encoding.
      /// </summary>
      public override Encoding Encoding { get { return encoding; } }

      /// <summary>
      /// Get HTML content.
      /// </summary>
      /// <returns>HTML content.</returns>
      public override string ToString()
      {
         // Closes the writer, so call this only once all content is written.
         Close();
         return InnerWriter.ToString();
      }

      public void Clear()
      {
         // Resets only the images and stylesheets; the written content and the sequence and style
         // levels remain.
         Images.Clear();
         StyleSheets.Clear();
      }

   }
}
