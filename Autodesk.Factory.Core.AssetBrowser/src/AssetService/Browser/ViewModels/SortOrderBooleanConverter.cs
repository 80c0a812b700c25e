/*
 * WPF converter that returns true when the bound SortOrder equals the SortOrder passed as the
 * converter parameter. Both casts throw if either value is not a SortOrder, and ConvertBack is not
 * supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    public class SortOrderBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var currentType = (SortOrder)value;
            var compareType = (SortOrder)parameter;
            return currentType == compareType;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
