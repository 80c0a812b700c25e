/*
 * Registers a resizable dock pane that hosts the WPF layout browser inside the Navisworks WinForms
 * UI. CreateControlPane builds a read-only view model, sets it as the view's DataContext and wraps
 * the view in an element host. DestroyControlPane disposes the control it is handed.
 */
using System.Windows.Forms;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetService.Browser.Views;
using Autodesk.Factory.Core.Wpf.Utils;
using Autodesk.Navisworks.Api.Plugins;
using Autodesk.Navisworks.Internal.ApiImplementation;

namespace navisworks.factory.plugin
{
    /// <summary>
    /// The DockPanePlugin arguments give the pane a starting size of 250 by 500 and leave it
    /// resizable.
    /// </summary>
    [Plugin("NavisworksFactory.LayoutBrowser", "JALRANIX",
        DisplayName = "Layout Browser")]
    [PluginLicense(
        "952ea6e802a720f8725c65febc3015db1a4bf587aa2a4e31be16d32b326a63288b4122b154b7ccf6d439c914be54c730")]
    [DockPanePlugin(250, 500, FixedSize = false)]
    public class FactoryLayoutBrowser : DockPanePlugin
    {
        private LayoutBrowserViewModel browserViewModel;

        public override Control CreateControlPane()
        {
            // The browser is created read-only.
            browserViewModel = new LayoutBrowserViewModel
            {
                IsReadOnly = true
            };
            var browerWpfView = new LayoutBrowserView
            {
                DataContext = browserViewModel
            };
            return WinFormsUtils.CreateElementHost(browerWpfView);
        }

        public override void DestroyControlPane(Control pane)
        {
            pane.Dispose();
        }
    }
}
