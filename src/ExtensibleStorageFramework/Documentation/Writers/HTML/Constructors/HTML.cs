/*
 * Writes the root html element of a page and, when the writer produces MHT, wraps it in a MIME
 * multipart message. The constructor emits the message header and the first part header before the
 * doctype and the opening html tag. Dispose closes the tag, then appends one base64 part for each
 * entry in writer.Images, followed by the closing boundary. PrepareMHT afterwards escapes '='
 * inside the HTML part for quoted-printable.
 */
using System;
using System.Text;

using System.IO;


namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class HTML : Tag
   {
      public HTML(HTMLWriter writer, string imagesPath = null)
         : base(writer)
      {
         writer.ImagesPath = imagesPath;
         if (writer.Type == HTMLWriter.HTMLType.MHT)
         {
            writer.WriteLine("From: Autodesk Revit Attributes Framework");
            writer.WriteLine("Subject:");
            writer.WriteLine("Date:");
            writer.WriteLine("MIME-Version: 1.0");
            writer.WriteLine("Content-Type: multipart/related; type=\"text/html\"; boundary=\"----=_NextPart_00000_B0BA7\"");
            writer.WriteLine("");
            writer.WriteLine("------=_NextPart_00000_B0BA7");
            writer.WriteLine("Content-Type: text/html; charset=\"utf-8\"");
            writer.WriteLine("Content-Transfer-Encoding: quoted-printable");
            writer.WriteLine("Content-Location: file://note.mht");
            writer.WriteLine("");
            // PrepareMHT looks for this marker to find where the HTML body starts.
            writer.WriteLine("=EF=BB=BF");
         }
         writer.WriteLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
         writer.AddAttribute("xmlns", "http://www.w3.org/1999/xhtml");
         BeginTag("html");
      }

      public override void Dispose()
      {
         // The html tag is closed first, so the image parts follow </html> and sit outside the
         // region PrepareMHT escapes.
         base.Dispose();
         // add images here
         if (writer.Type == HTMLWriter.HTMLType.MHT)
         {
            foreach (string imageFilePath in writer.Images.Keys)
            {
               string extension = Path.GetExtension(imageFilePath).ToLower().Replace(".", "");
               writer.WriteLine("");
               writer.WriteLine("------=_NextPart_00000_B0BA7");
               writer.WriteLine("Content-Type: image/" + Image.GetContentType(extension));
               writer.WriteLine("Content-Transfer-Encoding: base64");
               // Backslashes become forward slashes so that the Content-Location reads as a file
               // URL.
               writer.WriteLine("Content-Location: file://" + imageFilePath.Replace("\\", "/"));
               writer.WriteLine("");
               writer.WriteLine(writer.Images[imageFilePath]);
            }
            writer.WriteLine("");
            writer.WriteLine("------=_NextPart_00000_B0BA7--");
         }
      }

      /// <param name="mht">Un document avec '=' à la place des retours charriots
      /// Avec tags "<!--" et "-->" autour des CSS</param>
      public static string PrepareMHT(string mht)
      {
         // 9 and 7 are the lengths of the marker and of </html>, so only the HTML body is escaped
         // and header lines such as boundary= stay intact. Example: a=b inside the body becomes
         // a=3Db. Both markers must be present.
         int begin = mht.IndexOf("=EF=BB=BF") + 9;
         int end = mht.IndexOf("</html>") + 7;
         string html = mht.Substring(begin, end - begin);
         html = html.Replace("=", "=3D");
         return mht.Substring(0, begin) + html + mht.Substring(end , mht.Length - end );
      }
   }
}
