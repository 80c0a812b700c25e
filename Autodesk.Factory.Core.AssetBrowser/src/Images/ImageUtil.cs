/*
 * Loads icons and images packed as resources of the asset browser assembly, using a Dark subfolder
 * when a dark theme is requested. GetIconImageSource opens an .ico named after an IconResource
 * value and picks the frame whose pixel width matches the requested IconSize. The other helpers
 * load files from the Resources folder as a plain bitmap, a grayscale bitmap or an image brush.
 * GetAutoGrayBitmapSource chooses between the plain and the grayscale version.
 */
using Autodesk.Factory.Core.Wpf.Themes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.Factory.Core.Images
{
    public static class ImageUtil
    {
        /// <summary>
        /// Pixel width expected for each IconSize when choosing a frame from a multi-frame icon.
        /// </summary>
        private static Dictionary<IconSize, int> iconSizeMap =
            new Dictionary<IconSize, int>
            {
                {IconSize.Small, 16},
                {IconSize.Large, 32},
                {IconSize.ExtraLarge, 48},
                {IconSize.Jumbo, 64},
                {IconSize.Thumbnail, 96},
            };

        public static ImageSource GetIconImageSource(IconResource resource, IconSize iconSize, bool isDark = false)
        {
            // None means no icon, so callers get null instead of a failed resource load.
            if (resource == IconResource.None)
            {
                return null;
            }
            Uri imageSource = null;
            if (isDark)
            {
                imageSource = new Uri("pack://application:,,,/Autodesk.Factory.Core.AssetBrowser;component/images/Dark/" + resource.ToString() + ".ico");
            }
            else
            {
                imageSource = new Uri("pack://application:,,,/Autodesk.Factory.Core.AssetBrowser;component/images/" + resource.ToString() + ".ico");
            }
            var bitmapFrame = BitmapFrame.Create(imageSource);

            if (bitmapFrame.Decoder.Frames == null || bitmapFrame.Decoder.Frames.Count <= 0)
            {
                return null;
            }
            // A single-frame icon is returned as is, whatever size was requested.
            if (bitmapFrame.Decoder.Frames.Count == 1)
            {
                return bitmapFrame.Decoder.Frames[0];
            }
            if (!iconSizeMap.ContainsKey(iconSize))
            {
                return bitmapFrame.Decoder.Frames[0];
            }

            // Example: IconSize.Large needs 32, so an icon with 16, 32 and 48 pixel frames returns
            // its 32-pixel frame. An icon without a 32-pixel frame falls back to its first frame.
            var requiredPixelWidth = iconSizeMap[iconSize];

            foreach (var frame in bitmapFrame.Decoder.Frames)
            {
                if (frame.PixelWidth == requiredPixelWidth)
                {
                    return frame;
                }
            }
            // don't have the required size, return the first one.
            return bitmapFrame.Decoder.Frames[0];
        }
        
        
        public static System.Windows.Media.Imaging.BitmapSource GetImageSource(string imagesource, bool isDark = false)
        {
            var bitmapFrame = BitmapFrame.Create(GetImageUri(imagesource, isDark));
            // Always takes the first frame, with no size matching.
            return bitmapFrame.Decoder.Frames[0];
        }

        private static Uri GetImageUri(string imageSource, bool isDark = false)
        {
            Uri uriImage = null;
            if (isDark)
            {
                uriImage = new Uri("pack://application:,,,/Autodesk.Factory.Core.AssetBrowser;component/Resources/Dark/" + imageSource);
            }
            else
            {
                uriImage = new Uri("pack://application:,,,/Autodesk.Factory.Core.AssetBrowser;component/Resources/" + imageSource);
            }
            return uriImage;
        }

        public static BitmapSource GetGrayImageSource(string imageSource, bool isDark = false)
        {
            BitmapImage decoder = new BitmapImage(GetImageUri(imageSource, isDark));
            FormatConvertedBitmap grayImage = new FormatConvertedBitmap();
            grayImage.BeginInit();
            grayImage.Source = decoder; 
            // Gray32Float is a single-channel grayscale format, so the colour of the source image
            // is removed.
            grayImage.DestinationFormat = PixelFormats.Gray32Float;
            grayImage.EndInit();
            return grayImage;
        }

        public static ImageBrush GetImageOpacityMask(string imageSource, bool isDark = false)
        {
            return new ImageBrush(new BitmapImage(GetImageUri(imageSource, isDark)));
        }

        public static ImageSource GetImageSourceByTheme(Bitmap darkSource, Bitmap defaultSource)
        {
            // Passes the current palette theme's dark flag so the caller does not need to look up
            // the theme.
            return Utils.Misc.BitmapUtil.GetImageSourceByTheme(darkSource, defaultSource, PaletteThemes.CurrentTheme.IsDark);
        }

        public static BitmapSource GetAutoGrayBitmapSource(string imageSource, bool IsNotGray, bool isDark)
        {
            // IsNotGray true gives the normal image; false gives the grayscale version of the same
            // file.
            if (IsNotGray)
            {
                return GetImageSource(imageSource, isDark);
            }
            else
            {
                return GetGrayImageSource(imageSource, isDark);
            }
        }
    }
}
