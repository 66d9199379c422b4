/*
 * Adds a display name to a value. DocumentStatus extends this with a condition, a message and a
 * correct flag, which DocumentRatio uses for its check results.
 */
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
   public class DocumentValueWithName : DocumentValue
   {
      /// <summary>
      /// Value name.
      /// </summary>
      public string Name { get; set; }

      /// <summary>
      /// Value name postfix.
      /// </summary>
      public string NamePostfix { get; set; }

      public DocumentValueWithName(string name, Object value)
         : base(value)
      {
         Name = name;
         // Names get ":" appended by default when written; setting NamePostfix to null or empty
         // drops it.
         NamePostfix = ":";
      }

      public DocumentValueWithName(string name, double value, DisplayUnitType inputDispUnit, UnitType unitType, Units units, bool addLineBreak = false)
         : base(value, inputDispUnit, unitType, units, addLineBreak)
      {
         Name = name;
         NamePostfix = ":";
      }

      /// <summary>
      /// For the name "Load" with the default postfix this returns "Load:".
      /// </summary>
      public string GetNameWithPostfix()
      {
         return Name + (string.IsNullOrEmpty(NamePostfix) ? "" : NamePostfix);
      }
   }

   public class DocumentStatus : DocumentValueWithName
   {
      public string Condition { get; internal set; }

      public string Message { get; internal set; }

      public bool Correct { get; internal set; }

      /// <summary>
      /// value is what is displayed; DocumentRatio passes its formatted text here.
      /// </summary>
      public DocumentStatus(string name, string condition, string message, bool correct, Object value)
         : base(name, value)
      {
         Condition = condition;
         Message = message;
         Correct = correct;
      }
   }
}
