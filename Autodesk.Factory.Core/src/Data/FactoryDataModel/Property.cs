using System.Globalization;

namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    public enum PropertyDataType
    {
        Text,
        Number,
    }

    /// <summary>
    /// A named value; numbers are stored in the invariant culture and may be expressions.
    /// </summary>
    public class Property
    {
        public string InvariantName { get; set; }

        public string Value { get; set; }

        public PropertyDataType DataType { get; set; }

        /// <summary>
        /// The value with its expression evaluated.
        /// </summary>
        public string ExpressionResult { get; set; }

        /// <summary>
        /// A stored number as the current culture writes it; other values and text that is no
        /// number are returned unchanged.
        /// </summary>
        public static string ConvertToCurrentCultureRepresentation(string value, PropertyDataType dataType)
        {
            if (dataType == PropertyDataType.Number && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
            {
                return number.ToString(CultureInfo.CurrentCulture);
            }

            return value;
        }
    }
}
