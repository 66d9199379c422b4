/*
 * Base for document writers that turn a framework Document and a Revit document into a file whose
 * format is named by GetExtension. Subclasses do the building, and the base supplies temp folders
 * under the system temp directory plus a default target. The BuildDocument overload without a path
 * asks GetFileInTemp for a fresh GUID-named file and forwards to the abstract overload. The Remove
 * methods delete those folders when they are no longer needed.
 */
using System;
using System.Collections.Generic;

using System.IO;


namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
   /// <summary>
   /// Document content builder.
   /// </summary>
   abstract public class DocumentBuilder
	{
      protected bool _RespectPageBreak = false;

      /// <summary>
      /// Build a document and save it in the file.
      /// </summary>
      /// <param name="path">Path of the file to save.</param>
      abstract public string BuildDocument(Document document, Autodesk.Revit.DB.Document revitDocument, string path, DetailLevel detailLevel);


      abstract public List<string> BuildDocuments(Document document, Autodesk.Revit.DB.Document revitDocument, DetailLevel detailLevel = DetailLevel.Detail);

      /// <summary>
      /// Return document extension
      /// </summary>
      /// <returns></returns>
      abstract public string GetExtension();

      /// <summary>
      /// Get the temp path of the session 
      /// </summary>
      public static string GetTempPath(bool create = true)
      {
         // With create set to false, the path is returned even if the folder does not exist, which
         // lets RemoveTempPath look it up without creating it.
         string folder = GetWindowTemp();
         folder = Path.Combine(folder, "ExtensibleStorageFrameworkDocument");
         if (!Directory.Exists(folder))
         {
            if(create)
            {
               Directory.CreateDirectory(folder);
            }
         }
         return folder;
      }

      /// <summary>
      /// Follows the same rules as GetTempPath, for a separate user folder that has its own removal
      /// method.
      /// </summary>
      public static string GetUserTempPath(bool create = true)
      {
         string folder = GetWindowTemp();
         folder = Path.Combine(folder, "ExtensibleStorageFrameworkDocumentUser");
         if (!Directory.Exists(folder))
         {
            if (create)
            {
               Directory.CreateDirectory(folder);
            }
         }
         return folder;
      }

      private static string GetWindowTemp()
      {
         // Uses the temp environment variable. When it is unset or names a missing folder, the
         // code falls back to a Temp folder beside the local application data folder and creates
         // it.
         string folder = Environment.GetEnvironmentVariable("temp");
         if (!Directory.Exists(folder))
         {
            folder = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "..", "Temp"));
            if(!Directory.Exists(folder))
            {
               Directory.CreateDirectory(folder);
            }
         }
         return folder;
      }

      /// <summary>
      /// Remove the temp path 
      /// </summary>
      public static void RemoveTempPath()
      {
         string folder = GetTempPath(false);
         if (Directory.Exists(folder))
         {
            try
            {
               // The delete is recursive; any exception, such as one from a file still open, is
               // swallowed and the folder may remain.
               Directory.Delete(folder, true);
            }
            catch
            {

            }
         }
      }

      /// <summary>
      /// Remove the temp path 
      /// </summary>
      public static void RemoveUserTempPath()
      {
         string folder = GetUserTempPath(false);
         if (Directory.Exists(folder))
         {
            try
            {
               Directory.Delete(folder, true);
            }
            catch
            {

            }
         }
      }

      public string BuildDocument ( Document document, Autodesk.Revit.DB.Document revitDocument, DetailLevel detailLevel = DetailLevel.Detail)
      {
         string path = GetFileInTemp();
         return BuildDocument(document, revitDocument, path, detailLevel);
      }

      protected string GetFileInTemp()
      {
         string folder = GetTempPath(); 
         Guid g = Guid.NewGuid();
         // A new GUID on each call gives a unique name of the form guid.extension; the file itself
         // is not created here.
         folder = Path.Combine(folder, g + "." + GetExtension());
         return folder;
      }
   }
}
