/*
 * WPF converter that turns a cloud content connection status into a large icon image, using the
 * dark icon set when the current palette theme is dark.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Images = Autodesk.Factory.Core.Images;
using Wpf = Autodesk.Factory.Core.Wpf;
using AS = Autodesk.Factory.Core.AssetService.Adapters;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    public class CloudContentStatusImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Images.IconResource iconResource = Images.IconResource.None;
            // The unboxing cast throws if the bound value is not a CloudContentConnectionStatus.
            var status = (AS.CloudContentConnectionStatus)value;
            switch (status)
            {
                case AS.CloudContentConnectionStatus.Initializing:
                    iconResource = Images.IconResource.CloudContentInitializing;
                    break;
                case AS.CloudContentConnectionStatus.Enabled:
                    iconResource = Images.IconResource.CloudContentEnabled;
                    break;
                case AS.CloudContentConnectionStatus.Disconnected:
                    iconResource = Images.IconResource.CloudContentDisconnected;
                    break;
                case AS.CloudContentConnectionStatus.Disabled:
                    iconResource = Images.IconResource.CloudContentDisabled;
                    break;
            }

            // A status outside the four cases leaves IconResource.None, for which
            // GetIconImageSource returns null, so no image is shown.
            return Images.ImageUtil.GetIconImageSource(iconResource, Images.IconSize.Large, Wpf.Themes.PaletteThemes.CurrentTheme.IsDark);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way binding is supported.
            throw new NotImplementedException();
        }
    }
}
