using System;

namespace Autodesk.Factory.Utils.AssetChaining
{
    public static class Utilities
    {
        /// <summary>
        /// The text without a leading prefix; text that does not start with it is returned as it
        /// is.
        /// </summary>
        public static string RemovePrefix(string text, string prefix)
        {
            if (text == null || string.IsNullOrEmpty(prefix) || !text.StartsWith(prefix, StringComparison.Ordinal))
            {
                return text;
            }
            return text.Substring(prefix.Length);
        }

        /// <summary>
        /// Only the cross-section parameters (width and height) may be left without an asset
        /// parameter; the parameters that shape the chain (lengths, angle, radius, extensions)
        /// must be mapped.
        /// </summary>
        public static bool CanBeUnMapped(this string segmentParameterName)
        {
            return string.Equals(segmentParameterName, "Width", StringComparison.OrdinalIgnoreCase)
                || string.Equals(segmentParameterName, "Height", StringComparison.OrdinalIgnoreCase);
        }
    }
}
