/*
 * Looks up a display string for a parameter name in a multi-binding, where values[0] is the raw
 * name and values[1] is an optional string dictionary. The wrong number of values or a blank name
 * gives an empty string. A missing dictionary or key gives the raw name back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.Converts
{
    class ParameterModelNameLocalizedConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Count() != 2)
                return string.Empty;

            string raw = values[0].ToString();
            if (string.IsNullOrEmpty(raw) || string.IsNullOrWhiteSpace(raw))
                return string.Empty;

            var local = values[1] as Dictionary<string, string>;
            if (null == local)
                return raw;

            return local.ContainsKey(raw) ? local[raw] : raw;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
