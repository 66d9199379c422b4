/*
 * Carries a named ratio and turns it into a pass/fail status line.
 */
using Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation.Properties;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
   public class DocumentRatio : DocumentElement
   {
      /// <summary>
      /// Value.
      /// </summary>
      public double Value { get; set; }

      /// <summary>
      /// Value formatted.
      /// </summary>
      public string FormattedValue { get; set; }

      /// <summary>
      /// Ratio name.
      /// </summary>
      public string Name { get; set; }

      /// <summary>
      /// Values up to and including 1 are correct, and values above 1 fail; the condition text
      /// reads "&lt; 1" even when the value equals 1. FormattedValue is shown when set, otherwise
      /// Value.ToString().
      /// </summary>
      public DocumentStatus GetDocumentStatus()
      {
         string txt = FormattedValue;
         if (string.IsNullOrEmpty(txt)) txt = Value.ToString();

         string condition = (Value > 1d ? "> 1" : "< 1");
         string message = (Value > 1d ? Resources.Failed : Resources.Succeeded);

         return new DocumentStatus(Name, condition, message , Value <= 1, txt);
      }
   }
}
