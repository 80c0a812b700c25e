/*
 * Code-behind for a help-tip panel that hosts a WebBrowser. Whenever the PageHelpURL dependency
 * property changes to a non-null string, the browser navigates there, and after each navigation
 * the browser is set silent so that script dialogs are suppressed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.Util;

namespace Autodesk.Factory.Core.AssetChaining.Control 
{
    /// <summary>
    /// HelpTipControl.xaml 的交互逻辑
    /// </summary>
    public partial class HelpTipControl : UserControl
    {
         /// <summary>
         /// The empty-string default does not raise the change callback, so nothing loads until a
         /// URL is set.
         /// </summary>
         public static readonly DependencyProperty PageHelpURLProperty =
            DependencyProperty.Register("PageHelpURL", typeof(string), typeof(HelpTipControl),
            new UIPropertyMetadata(string.Empty, OnPageHelpURLChanged));

        public HelpTipControl()
        {
            InitializeComponent();
        }

        public string PageHelpURL
        {
            get { return (string)GetValue(PageHelpURLProperty); }
            set { SetValue(PageHelpURLProperty, value); }
        }

        private static void OnPageHelpURLChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as HelpTipControl;
            if (null == control)
                return;

            var nextTipHelpURL = e.NewValue as string;
            if (null == nextTipHelpURL)
                return;

            control.TipWebBrowser.Navigate(nextTipHelpURL);
        }

        private void TipWebBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            HelpTipUntil.SetSilent(TipWebBrowser, true);
        }
    }
}
