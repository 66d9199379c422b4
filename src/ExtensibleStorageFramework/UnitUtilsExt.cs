namespace Autodesk.Revit.DB.ExtensibleStorage.Framework
{
    /// <summary>
    /// Helpers on the Revit units of a document.
    /// </summary>
    public static class UnitUtilsExt
    {
        /// <summary>
        /// Returns the display unit of the given unit type.
        /// </summary>
        public static DisplayUnitType GetDisplayUnitType(Units units, UnitType unitType)
        {
            return units.GetFormatOptions(unitType).DisplayUnits;
        }

        /// <summary>
        /// Returns the symbol shown after values of the given unit type, or an empty string when none is.
        /// </summary>
        public static string GetUnitSymbol(Units units, UnitType unitType)
        {
            UnitSymbolType symbol = units.GetFormatOptions(unitType).UnitSymbol;
            return symbol == UnitSymbolType.UST_NONE ? "" : LabelUtils.GetLabelFor(symbol);
        }
    }
}
