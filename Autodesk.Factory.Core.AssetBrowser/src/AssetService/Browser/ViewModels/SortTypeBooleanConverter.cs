/*
 * WPF converter that returns true when the bound SortType equals the SortType passed as the
 * converter parameter. Both casts throw if either value is not a SortType, and ConvertBack is not
 * supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    public class SortTypeBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var currentType = (SortType)value;
            var compareType = (SortType)parameter;
            return currentType == compareType;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
