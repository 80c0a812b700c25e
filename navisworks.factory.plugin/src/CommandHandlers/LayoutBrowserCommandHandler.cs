/*
 * Shows and hides the dock pane that belongs to the plugin registered under a fixed name, and
 * opens that pane once automatically on first run. The command and the first-run path both use one
 * lookup, which finds the plugin record, loads the plugin if needed and casts it to a dock pane. A
 * marker in the settings manager records that first run has happened. The marker is written even
 * when no pane was found, so the automatic opening is tried only once.
 */
using System.Windows;
using Autodesk.Factory.Core.Settings;
using Autodesk.Factory.DataManagement;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.Interop;
using Autodesk.Factory.Interop.Installation;

using Autodesk.Navisworks.Api.Plugins;


namespace navisworks.factory.plugin.CommandHandlers
{
    public class LayoutBrowserCommandHandler : BaseCommandHandler
    {
        /// <summary>
        /// Settings group and key of the first-run marker. Any stored value counts as already run,
        /// not only "true".
        /// </summary>
        private const string PropertyGroup = "GlobalSettings";
        private const string PropertyName = "HasRunOnce";

        /// <summary>
        /// Registered name that GetDockPane passes to FindPlugin to locate the pane.
        /// </summary>
        private const string PluginName = "NavisworksFactory.LayoutBrowser.JALRANIX";

        /// <summary>
        /// Executes this handler's command action.
        /// </summary>
        /// <returns>The commands success</returns>
        public override bool OnCommand()
        {
            DockPanePlugin dockPane = GetDockPane();
            if (dockPane == null)
            {
                // Reached when the plugin is missing, is not a dock pane record, or is disabled.
                return false;
            }
            // Toggles the pane, so repeated invocations alternate between showing and hiding it.
            dockPane.Visible = !dockPane.Visible;
            return true;
        }

        /// <summary>
        /// Update this handler's UI state
        /// </summary>
        /// <returns>The updated state</returns>
        public override bool OnUpdateCommandUI()
        {
            return true;
        }

        /// <summary>
        /// Gets the Layout Browser dock pane instance.
        /// </summary>
        /// <returns>Layout Browser dockpane instance</returns>
        private static DockPanePlugin GetDockPane()
        {
            PluginRecord pluginRecord = Autodesk.Navisworks.Api.Application.Plugins.FindPlugin(PluginName);

            // Disabled records and records of other plugin kinds are skipped, so callers get null
            // instead of a pane.
            if (pluginRecord != null && pluginRecord is DockPanePluginRecord && pluginRecord.IsEnabled)
            {
                // Loads the plugin on first use. Later calls reuse the instance that is already
                // loaded.
                if (pluginRecord.LoadedPlugin == null)
                    pluginRecord.LoadPlugin();
                return pluginRecord.LoadedPlugin as DockPanePlugin;
            }

            return null;
        }

        public static void FirstRun()
        {
            if (SettingsManager.GetSetting(PropertyGroup, PropertyName) == null)
            {
                DockPanePlugin dockPane = GetDockPane();
                if (dockPane != null)
                {
                    dockPane.Visible = true;
                }
                // Set whether or not a pane was shown, so FirstRun never retries.
                SettingsManager.SetSetting(PropertyGroup, PropertyName, "true");
            }
        }
    }
}
