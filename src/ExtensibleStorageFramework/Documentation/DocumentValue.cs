/*
 * Holds one value to write, optionally followed by a line break. The value is either any object or
 * a number formatted with Revit unit settings.
 */
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
   public class DocumentValue : DocumentElement
   {
      public bool AddLineBreak { get; set; }

      /// <summary>
      /// Element that will be added following by a line break.
      /// </summary>
      public Object Value { get; set; }

      public DocumentValue(Object value, bool addLineBreak = false)
      {
         Value = value;
         AddLineBreak = addLineBreak;
      }

      /// <summary>
      /// The number is read in inputDispUnit, converted to internal units and formatted with the
      /// given Units, so Value ends up as a string.
      /// </summary>
      public DocumentValue(double value, DisplayUnitType inputDispUnit, UnitType unitType, Units units, bool addLineBreak = false)
      {
         var intValue = UnitUtils.ConvertToInternalUnits(value, inputDispUnit);
         var strValue = UnitFormatUtils.FormatValueToString(units, unitType, intValue, false, false);

         Value = strValue;
         AddLineBreak = addLineBreak;
      }
   }
}
