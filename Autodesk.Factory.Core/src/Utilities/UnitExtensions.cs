using System;

namespace Autodesk.Factory.Core.Utilities
{
    /// <summary>
    /// Unit names for display. The full names are also the unit strings PropertyUnitConverter
    /// converts between.
    /// </summary>
    public static class UnitExtensions
    {
        /// <summary>
        /// Other members give their lowercased enum name, which PropertyUnitConverter.Convert
        /// accepts only when it matches one of its unit names.
        /// </summary>
        public static string ToDisplayString(this LengthUnit unit)
        {
            switch (unit)
            {
                case LengthUnit.MM: return "millimeter";
                case LengthUnit.CM: return "centimeter";
                case LengthUnit.Inch: return "inch";
                case LengthUnit.Feet: return "foot";
                case LengthUnit.Yard: return "yard";
                case LengthUnit.Mil: return "mil";
                default: return unit.ToString().ToLowerInvariant();
            }
        }

        /// <summary>
        /// MM and CM fall to the default and give "mm" and "cm", the converter's short names.
        /// </summary>
        public static string ToDisplayStringInShort(this LengthUnit unit)
        {
            switch (unit)
            {
                case LengthUnit.Inch: return "in";
                case LengthUnit.Feet: return "ft";
                case LengthUnit.Yard: return "yd";
                default: return unit.ToString().ToLowerInvariant();
            }
        }

        public static string ToDisplayString(this AngularityUnit unit)
        {
            // Any value other than Radian is shown as degree.
            return unit == AngularityUnit.Radian ? "radian" : "degree";
        }

        public static string ToDisplayStringInShort(this AngularityUnit unit)
        {
            return unit == AngularityUnit.Radian ? "rad" : "deg";
        }

        /// <summary>
        /// PropertyUnitConverter.Convert does not know these names; volumes go through its
        /// cubic-centimetre methods.
        /// </summary>
        public static string ToDisplayString(this VolumeUnit unit)
        {
            switch (unit)
            {
                case VolumeUnit.CubicFoot: return "cubic foot";
                case VolumeUnit.CubicInch: return "cubic inch";
                case VolumeUnit.CubicMeter: return "cubic meter";
                default: return "cubic centimeter";
            }
        }

        public static string ToDisplayStringInShort(this VolumeUnit unit)
        {
            switch (unit)
            {
                case VolumeUnit.CubicFoot: return "ft³";
                case VolumeUnit.CubicInch: return "in³";
                case VolumeUnit.CubicMeter: return "m³";
                default: return "cm³";
            }
        }

        /// <summary>
        /// Reads a units type name, ignoring case; "Angularity" is the angle type. Any other text
        /// is taken as a length.
        /// </summary>
        public static UnitsType GetUnitsTypeFromTypeString(this string typeString)
        {
            if (string.Equals(typeString, "Angularity", StringComparison.OrdinalIgnoreCase))
            {
                return UnitsType.Angle;
            }
            UnitsType unitsType;
            // Enum.TryParse also accepts numeric text, so "5" parses even to an undefined value;
            // null and unknown names give Length.
            return Enum.TryParse(typeString, true, out unitsType) ? unitsType : UnitsType.Length;
        }
    }
}
