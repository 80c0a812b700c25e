using Autodesk.Factory.Core.Wpf.Dialogs;
using Autodesk.Factory.License;
using static Autodesk.Factory.FactoryHost.Host;

using Autodesk.Navisworks.Api.Plugins;

using Autodesk.Navisworks.Internal.ApiImplementation;

namespace navisworks.factory.plugin
{
    /// <summary>
    /// 'Autodesk Factory Design Utilities > Help > About Autodesk Factory Design Utilities'
    /// menu item.
    /// </summary>
    [Plugin("FactoryAbout", "Factory",
            DisplayName = "About Autodesk Factory Design Utilities (non-localized)"
    )]
    [PluginLicense("PLUGIN_LICENSE_KEY")]
    [AddInPlugin(AddInLocation.Help)]
    [Strings("factory.help.plugin.name")]
    public class FactoryAboutPlugin : AddInPlugin
    {
        protected override void OnLoaded()
        {
            // Without a confirmed license the host name for the about box is left unset.
            if (!AddInLicenseWrapper.Instance().ConfirmLicense()) return;

            // Set host name for fabout box
            FactoryAboutBox.HostName = HostApplicationUtility.ProductName;
        }

        /// <summary>
        /// Method the guts back up in order to show the about box.
        /// </summary>
        /// <param name="parameters">
        /// An optional list of additional parameters supporting the action.
        /// </param>
        public override int Execute(params string[] parameters)
        {
            // Returning 0 without showing the box tells the host the action did not run.
            if (!AddInLicenseWrapper.Instance().ConfirmLicense()) return 0;

            // Blocks until the user closes the about box.
            FactoryAboutBox.ShowModal();
            return 1;
        }
    }
}
