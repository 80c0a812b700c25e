using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Factory.Core.Utilities
{
    /// <summary>
    /// Converts property values between length or angle units, and volumes from cubic centimetres.
    /// </summary>
    public static class PropertyUnitConverter
    {
        /// <summary>
        /// This is 30.48³; the cubic inch constant is 2.54³.
        /// </summary>
        private const double CUBIC_CENTIMETERS_PER_CUBIC_FOOT = 28316.846592;
        private const double CUBIC_CENTIMETERS_PER_CUBIC_INCH = 16.387064;
        private const double CUBIC_CENTIMETERS_PER_CUBIC_METER = 1000000;

        /// <summary>
        /// Length units in centimetres and angle units in radians, by full and short name.
        /// </summary>
        private static readonly Dictionary<string, Tuple<UnitsType, double>> s_units =
            new Dictionary<string, Tuple<UnitsType, double>>(StringComparer.OrdinalIgnoreCase)
            {
                { "millimeter", Tuple.Create(UnitsType.Length, 0.1) }, { "mm", Tuple.Create(UnitsType.Length, 0.1) },
                { "centimeter", Tuple.Create(UnitsType.Length, 1.0) }, { "cm", Tuple.Create(UnitsType.Length, 1.0) },
                { "meter", Tuple.Create(UnitsType.Length, 100.0) }, { "m", Tuple.Create(UnitsType.Length, 100.0) },
                { "inch", Tuple.Create(UnitsType.Length, 2.54) }, { "in", Tuple.Create(UnitsType.Length, 2.54) },
                { "foot", Tuple.Create(UnitsType.Length, 30.48) }, { "ft", Tuple.Create(UnitsType.Length, 30.48) },
                { "yard", Tuple.Create(UnitsType.Length, 91.44) }, { "yd", Tuple.Create(UnitsType.Length, 91.44) },
                { "mil", Tuple.Create(UnitsType.Length, 0.00254) },
                { "radian", Tuple.Create(UnitsType.Angle, 1.0) }, { "rad", Tuple.Create(UnitsType.Angle, 1.0) },
                { "degree", Tuple.Create(UnitsType.Angle, Math.PI / 180) }, { "deg", Tuple.Create(UnitsType.Angle, Math.PI / 180) },
            };

        /// <summary>
        /// Converts an invariant-culture number from one length or angle unit to another, rounded
        /// to at most precision decimals (15 at most) and written in the current culture, with the
        /// unit appended when asked. Text that is not a number is returned as it is.
        /// </summary>
        public static string Convert(string value, string fromUnit, string toUnit, double precision, bool appendUnit)
        {
            double number;
            // A null value is also returned unchanged, since TryParse fails on it.
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return value;
            }
            var from = GetUnit(fromUnit);
            var to = GetUnit(toUnit);
            // Mixing length and angle units throws even when the number is valid.
            if (from.Item1 != to.Item1)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Cannot convert {0} to {1}.", fromUnit, toUnit));
            }
            // Digits are clamped to 0..15, the range Math.Round accepts, and a fractional
            // precision is truncated. Example: "12" from inch to foot is 12 × 2.54 / 30.48 = 1.
            double converted = Math.Round(number * from.Item2 / to.Item2, (int)Math.Max(0, Math.Min(15, precision)));
            // Input is parsed invariantly but written in the current culture, so "1.5" can come
            // back as "1,5".
            string text = converted.ToString("G15", CultureInfo.CurrentCulture);
            return appendUnit ? text + " " + toUnit : text;
        }

        public static double ConvertCubicCentimetersToCubicFeet(double cubicCentimeters)
        {
            // Example: 28316.846592 cm³ gives 1 ft³.
            return cubicCentimeters / CUBIC_CENTIMETERS_PER_CUBIC_FOOT;
        }

        public static double ConvertCubicCentimetersToCubicInches(double cubicCentimeters)
        {
            return cubicCentimeters / CUBIC_CENTIMETERS_PER_CUBIC_INCH;
        }

        public static double ConvertCubicCentimetersToCubicMeters(double cubicCentimeters)
        {
            // Example: 1,000,000 cm³ gives 1 m³.
            return cubicCentimeters / CUBIC_CENTIMETERS_PER_CUBIC_METER;
        }

        private static Tuple<UnitsType, double> GetUnit(string unit)
        {
            Tuple<UnitsType, double> found;
            // Unit names are trimmed and matched ignoring case; null or unknown names throw.
            if (unit == null || !s_units.TryGetValue(unit.Trim(), out found))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown unit '{0}'.", unit));
            }
            return found;
        }
    }
}
