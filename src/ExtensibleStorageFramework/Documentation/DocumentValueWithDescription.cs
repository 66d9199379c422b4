/*
 * Extends a named value with unit, description and note texts, which builders write as extra
 * columns after the value.
 */
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
   public class DocumentValueWithDescription : DocumentValueWithName
   {
      /// <summary>
      /// Unit of value.
      /// </summary>
      public string Unit { get; internal set; }

      /// <summary>
      /// Description of value.
      /// </summary>
      public string Description { get; internal set; }

      /// <summary>
      /// Note.
      /// </summary>
      public string Note { get; internal set; }

      public DocumentValueWithDescription(string name, Object value, string unit, string description, string note)
         : base(name, value)
      {
         Unit = unit;
         Description = description;
         Note = note;
      }

      /// <summary>
      /// Formats the number the way DocumentValue does, then removes every occurrence of the unit
      /// symbol from the text so the unit can stand in its own column; with symbol "m", a text such
      /// as "12.5 m" becomes "12.5 ".
      /// </summary>
      public DocumentValueWithDescription(string name, string description, string note, double value, DisplayUnitType inputDispUnit, UnitType unitType, Units units, bool addLineBreak = false)
         : base(name, value)
      {
         DisplayUnitType outDispUnit = UnitUtilsExt.GetDisplayUnitType(units, unitType);

         var intValue = UnitUtils.ConvertToInternalUnits(value, inputDispUnit);
         var strValue = UnitFormatUtils.FormatValueToString(units, unitType, intValue, false, false);

         Unit = UnitUtilsExt.GetUnitSymbol(units, unitType);
         if (!String.IsNullOrEmpty(Unit))
            strValue = strValue.Replace(Unit, "");

         // Overrides the Value set by the base constructor, which received the raw double boxed as
         // an object.
         Value = strValue;
         AddLineBreak = addLineBreak;

         Description = description;
         Note = note;
      }
   }
}
