// Stand-in for the Navisworks host (see README): unit conversion and display of measured values.
using System;
using System.Globalization;

namespace Autodesk.Navisworks.Api.Interop
{
    public static class LcOaUnit
    {
        private static double MetersPer(Units units)
        {
            switch (units)
            {
                case Units.Centimeters: return 0.01;
                case Units.Millimeters: return 0.001;
                case Units.Feet: return 0.3048;
                case Units.Inches: return 0.0254;
                default: return 1;
            }
        }

        private static string Symbol(Units units)
        {
            switch (units)
            {
                case Units.Centimeters: return "cm";
                case Units.Millimeters: return "mm";
                case Units.Feet: return "ft";
                case Units.Inches: return "in";
                default: return "m";
            }
        }

        /// <summary>
        /// Lengths, areas and volumes given in one unit, in another; other values as they are.
        /// </summary>
        public static VariantData Convert(VariantData value, Units from, Units to)
        {
            var factor = MetersPer(from) / MetersPer(to);
            switch (value.DataType)
            {
                case VariantDataType.DoubleLength:
                    return VariantData.FromDouble(value.DataType, value.ToAnyDouble() * factor);
                case VariantDataType.DoubleArea:
                    return VariantData.FromDouble(value.DataType, value.ToAnyDouble() * factor * factor);
                case VariantDataType.DoubleVolume:
                    return VariantData.FromDouble(value.DataType, value.ToAnyDouble() * factor * factor * factor);
                default:
                    return value;
            }
        }

        /// <summary>
        /// The number, followed by its unit when showUnits is set; angles are given in degrees.
        /// </summary>
        public static void PrettyPrint(VariantData value, Units units, out string text, bool showUnits)
        {
            var number = value.ToAnyDouble();
            var symbol = "";
            switch (value.DataType)
            {
                case VariantDataType.DoubleLength:
                    symbol = Symbol(units);
                    break;
                case VariantDataType.DoubleArea:
                    symbol = Symbol(units) + "²";
                    break;
                case VariantDataType.DoubleVolume:
                    symbol = Symbol(units) + "³";
                    break;
                case VariantDataType.DoubleAngle:
                    number = number * 180 / Math.PI;
                    symbol = "°";
                    break;
            }
            text = Format(number, showUnits ? symbol : "");
        }

        /// <summary>
        /// A length in the given units.
        /// </summary>
        public static void PrettyPrint(double length, Units units, out string text, bool showUnits)
        {
            text = Format(length, showUnits ? Symbol(units) : "");
        }

        private static string Format(double number, string symbol) =>
            number.ToString("0.###", CultureInfo.CurrentCulture) + (symbol.Length > 0 && symbol != "°" ? " " : "") + symbol;
    }
}
