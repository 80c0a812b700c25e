/*
 * A Button that carries an ImageSource dependency property; its XAML, loaded by
 * InitializeComponent, and its callers can set or bind the property like any other dependency
 * property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Autodesk.Factory.Core.Wpf.Controls
{
    /// <summary>A button that shows an image.</summary>
    public partial class ImageButton : Button
    {
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(ImageButton));

        public ImageButton()
        {
            InitializeComponent();
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }
    }
}
