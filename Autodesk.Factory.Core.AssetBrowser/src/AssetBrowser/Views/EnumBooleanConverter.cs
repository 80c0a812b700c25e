using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Factory.Core.AssetBrowser.Views
{
    /// <summary>
    /// Binds a radio button to one value of an enum property: it is checked while the property
    /// equals the ConverterParameter (a boxed enum value, e.g. from x:Static), and checking it sets
    /// that value. Unchecking leaves the property alone.
    /// </summary>
    public class EnumBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return true.Equals(value) ? parameter : Binding.DoNothing;
        }
    }
}
