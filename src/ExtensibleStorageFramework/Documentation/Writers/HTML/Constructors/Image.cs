using System;
using System.IO;
using System.Web.UI;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Writers.HTML.Constructors
{
   internal class Image : Tag
   {
      /// <summary>
      /// Writes an image: in HTML, a copy in the images folder beside the page;
      /// in MHT, its content attached to the document.
      /// </summary>
      public Image(HTMLWriter writer, string path, string tagClass)
         : base(writer)
      {
         string source;
         if (writer.Type == HTMLWriter.HTMLType.MHT)
         {
            using (FileStream stream = File.OpenRead(path))
            {
               writer.Images[path] = Convert.ToBase64String(stream.ReadAll());
            }
            source = "file://" + path.Replace("\\", "/");
         }
         else
         {
            string fileName = Path.GetFileName(path);
            File.Copy(path, Path.Combine(writer.ImagesPath, fileName), true);
            source = Path.GetFileName(writer.ImagesPath) + "/" + fileName;
         }
         AddClass("img", tagClass);
         writer.AddAttribute(HtmlTextWriterAttribute.Src, source);
         BeginTag("img");
      }

      /// <summary>
      /// Returns the MIME subtype of an image file extension.
      /// </summary>
      public static string GetContentType(string extension)
      {
         return extension == "jpg" ? "jpeg" : extension;
      }
   }
}
