/*
 * Binds a boolean to a Type-valued property, with the ConverterParameter holding a type name that
 * Type.GetType resolves. Convert is true only when the bound Type equals that type. ConvertBack
 * turns true into the type and false into null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.Converts
{
    public class TurnTypeBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string strParam = parameter as string;
            if (null == strParam)
                return DependencyProperty.UnsetValue;
            // An unresolvable name makes GetType return null, so Convert then yields false.
            Type type = Type.GetType(strParam);

            return value is Type valueType && valueType.Equals(type);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string strParam = parameter as string;
            if (null == strParam)
                return DependencyProperty.UnsetValue;
            if ((bool)value)
            {
                return System.Type.GetType(strParam);
            }
            else
                return null;
        }
    }
}
