/*
 * Shows a modal, fixed-size about window centred on the screen. Its text formats ReleaseName, the
 * assembly version, the current file format version and HostName, in that order, into the
 * AboutBox_Text resource.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Properties;

namespace Autodesk.Factory.Core.Wpf.Dialogs
{
    /// <summary>The program's about box: release, version and the host it runs in.</summary>
    public static class FactoryAboutBox
    {
        public static string HostName { get; set; }

        public static string ReleaseName { get; set; }

        public static void ShowModal()
        {
            // The version of the assembly that holds this class.
            string version = typeof(FactoryAboutBox).Assembly.GetName().Version.ToString();
            var window = new Window
            {
                Title = Resource.AboutBox_Title,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Content = new TextBlock
                {
                    Margin = new Thickness(24),
                    Text = string.Format(Resource.AboutBox_Text, ReleaseName, version, FactoryCore.CurrentFileFormatVersion.ToPropertyString(), HostName),
                },
            };
            // The window is owned by the main window when one can be used.
            window.ShowDialogWithinMainWindow();
        }
    }
}
