// Stand-in for Autodesk Revit's API (RevitAPI.dll): Revit, the host program, is not here and is not rebuilt.
// Only the members that the library, its example and its tests call, with Revit's signatures.
// Units are computed for real: Revit keeps lengths internally in decimal feet (0.3048 m).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public enum UnitType
    {
        UT_Length
    }

    public enum DisplayUnitType
    {
        DUT_METERS,
        DUT_CENTIMETERS
    }

    public enum UnitSymbolType
    {
        UST_NONE,
        UST_M
    }

    public class XYZ
    {
        public XYZ()
        {
        }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", X, Y, Z);
        }
    }

    public class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; private set; }

        public byte Green { get; private set; }

        public byte Blue { get; private set; }
    }

    /// <summary>
    /// A Revit project. Revit hands it to an add-in; this stand-in is made by its caller, with metric units.
    /// </summary>
    public class Document
    {
        private readonly Units units = new Units();

        public Units GetUnits()
        {
            return units;
        }
    }

    public class FormatOptions
    {
        public FormatOptions(DisplayUnitType displayUnits, UnitSymbolType unitSymbol, double accuracy)
        {
            DisplayUnits = displayUnits;
            UnitSymbol = unitSymbol;
            Accuracy = accuracy;
        }

        public DisplayUnitType DisplayUnits { get; private set; }

        public UnitSymbolType UnitSymbol { get; private set; }

        public double Accuracy { get; private set; }
    }

    public class Units
    {
        private readonly Dictionary<UnitType, FormatOptions> options = new Dictionary<UnitType, FormatOptions>();

        internal Units()
        {
            options[UnitType.UT_Length] = new FormatOptions(DisplayUnitType.DUT_METERS, UnitSymbolType.UST_M, 0.01);
        }

        public FormatOptions GetFormatOptions(UnitType unitType)
        {
            return options[unitType];
        }

        public void SetFormatOptions(UnitType unitType, FormatOptions options)
        {
            this.options[unitType] = options;
        }
    }

    public static class UnitUtils
    {
        private const double MetersPerFoot = 0.3048;

        private static double MetersPerUnit(DisplayUnitType displayUnit)
        {
            return displayUnit == DisplayUnitType.DUT_CENTIMETERS ? 0.01 : 1;
        }

        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit)
        {
            return value * MetersPerUnit(displayUnit) / MetersPerFoot;
        }

        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit)
        {
            return value * MetersPerFoot / MetersPerUnit(displayUnit);
        }
    }

    public static class LabelUtils
    {
        public static string GetLabelFor(UnitSymbolType unitSymbol)
        {
            return unitSymbol == UnitSymbolType.UST_M ? "m" : "";
        }
    }

    public static class UnitFormatUtils
    {
        /// <summary>
        /// Converts an internal value to the display unit of the format options, rounds it to their accuracy
        /// and appends the label of their unit symbol.
        /// </summary>
        public static string FormatValueToString(Units units, UnitType unitType, double value, bool maxAccuracy, bool forEditing)
        {
            FormatOptions options = units.GetFormatOptions(unitType);
            double displayValue = UnitUtils.ConvertFromInternalUnits(value, options.DisplayUnits);
            int decimals = Math.Max(0, (int)Math.Round(-Math.Log10(options.Accuracy)));
            string text = (Math.Round(displayValue / options.Accuracy) * options.Accuracy).ToString("F" + decimals, CultureInfo.InvariantCulture);
            if (options.UnitSymbol == UnitSymbolType.UST_NONE)
                return text;
            return text + " " + LabelUtils.GetLabelFor(options.UnitSymbol);
        }
    }
}
