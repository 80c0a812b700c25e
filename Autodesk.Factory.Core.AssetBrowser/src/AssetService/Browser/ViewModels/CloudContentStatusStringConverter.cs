/*
 * WPF converter that turns a cloud content connection status into its localized display text from
 * the browser resources.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using AS = Autodesk.Factory.Core.AssetService.Adapters;
using BrowserProperties = Autodesk.Factory.Core.AssetBrowser.Properties;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    public class CloudContentStatusStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is not a CloudContentConnectionStatus.
            var status = (AS.CloudContentConnectionStatus)value;

            switch (status)
            {
                case AS.CloudContentConnectionStatus.Initializing:
                    return BrowserProperties.BrowserResources.IDS_ASSETBROWSER_CLOUDASSERT_INITIALIZING;
                case AS.CloudContentConnectionStatus.Enabled:
                    return BrowserProperties.BrowserResources.IDS_ASSETBROWSER_CLOUDASSET_ENABLED;
                case AS.CloudContentConnectionStatus.Disconnected:
                    return BrowserProperties.BrowserResources.IDS_ASSETBROWSER_CLOUDASSET_DISCONNECTED;
                case AS.CloudContentConnectionStatus.Disabled:
                    return BrowserProperties.BrowserResources.IDS_ASSETBROWSER_CLOUDASSET_DISABLED;
                // Any other status gives an empty string, so the bound text is blank rather than
                // null.
                default:
                    return string.Empty;
            }
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way binding is supported; converting back throws.
            throw new NotImplementedException();
        }
    }
}
