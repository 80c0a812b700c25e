/*
 * Registers the Factory ribbon tab and its commands with Navisworks, and routes each Navisworks
 * callback to the one FactoryCommandManager held by FactoryApplication. OnLoaded sets
 * FactoryApplication.IsFactoryPluginLoaded from the licensing mode. Every other override checks
 * that flag first, so nothing runs when the licensing user data is incomplete. Running a command
 * also needs ConfirmLicense to pass, and then goes to the manager by command id. Enabled state
 * comes from the manager, and checked state from the singleton managers and point-cloud options
 * that own each toggle.
 */
using System;
using Autodesk.Factory.License;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Plugins;
using Autodesk.Navisworks.Api.Interop;
using Autodesk.Navisworks.Internal.ApiImplementation;
using navisworks.factory.plugin.pointcloud;
using navisworks.factory.plugin.Utils;



namespace navisworks.factory.plugin
{
    // Each id string here must match a case in FactoryCommandManager.GetCommandTypeById. An id
    // missing there is not rejected but mapped to the discussion-forum command. CanToggle commands
    // get their checked state from CanExecuteCommand, and GripSnap and GroundTool ask for
    // CanExecuteCommand to be called always.
    [Autodesk.Navisworks.Api.Plugins.Plugin("FactoryCommandHandler", "Factory")]
    [PluginLicense("PLUGIN_LICENSE_KEY")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_Layout", CanToggle = false)]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_ResizeFloor", CanToggle = true, Shortcut = "Ctrl+Shift+F")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_GripSnap", CanToggle = true, CallCanExecute = CallCanExecute.Always, Shortcut = "Ctrl+Shift+P")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_GroundTool", CanToggle = true, CallCanExecute = CallCanExecute.Always, Shortcut = "Ctrl+Shift+G")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_Getting_Started", CanToggle = false, Shortcut="Ctrl+Shift+U")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_Whats_New", CanToggle = false, Shortcut = "Ctrl+Shift+N")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_Community_YouTube", CanToggle = false, Shortcut = "Ctrl+Shift+Y")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_Community_Facebook", CanToggle = false, Shortcut = "Ctrl+Shift+B")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_Community_Twitter", CanToggle = false, Shortcut = "Ctrl+Shift+W")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_Community_Discussion_Forum", CanToggle = false, Shortcut = "Ctrl+Shift+M")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_Community_Idea_Station", CanToggle = false, Shortcut = "Ctrl+Shift+S")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_PointCloudAutodeskReCap", CanToggle = false, Shortcut = "Ctrl+Shift+R")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_PointCloudAttach", CanToggle = false, Shortcut = "Ctrl+Shift+A")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_PointCloudRVGroup", CanToggle = true)]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_PointCloudRVIndicator_Visibility", CanToggle = true, Shortcut = "Ctrl+Shift+I")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_PointCloudRVLabel_Visibility", CanToggle = true, Shortcut = "Ctrl+Shift+L")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_OpenInAutoCAD", CanToggle = false, Shortcut = "Ctrl+Shift+C")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_OpenInInventor", CanToggle = false, Shortcut = "Ctrl+Shift+V")]
    [Autodesk.Navisworks.Api.Plugins.Command("ID_Factory_Layout_Browser", CanToggle = false, Shortcut = "Ctrl+Shift+Z")]
	[Autodesk.Navisworks.Api.Plugins.RibbonTab("ID_RibbonTab_Factory", LoadForCanExecute = true)]
    [Autodesk.Navisworks.Api.Plugins.RibbonLayout("FactoryRibbon.xaml")]
    public sealed class FactoryCommandHandlerPlugin : CommandHandlerPlugin
    {
        private FactDocument ActiveFactoryDocument
        {
            // Reads through to FactoryApplication on every access, so it reflects whatever
            // document FactoryApplication reports at that moment.
            get { return FactoryApplication.ActiveFactoryDocument; }
        }

        private FactoryCommandManager CommandManager
        {
            // Every call goes through the single manager on FactoryApplication, so its lazily
            // built handler cache is shared by all commands of this plugin.
            get { return FactoryApplication.CommandManager; }
        }

        /// <summary>
        /// This function is called once when the CommandHandlerPlugin is loaded.
        /// </summary>
        protected override void OnLoaded()
        {
            // With incomplete licensing user data the flag stays false, which hides the ribbon
            // tab, makes ExecuteCommand return 0 and leaves each command state unset.
            if (LcOpSecurityLicensingMode.eLicensingModeIncompleteUserData == LcOpSecurity.GetLicensingMode())
            {
                FactoryApplication.IsFactoryPluginLoaded = false;
                return;
            }

            //Identify we are in the Factory Plugin Mode
            FactoryApplication.IsFactoryPluginLoaded = true;
        }

        /// <summary>
        /// This function is called when the user performs some action that the CommandHandlerPlugin has registered for.
        /// </summary>
        /// <param name="name">The internal name of the command that is being invoked</param>
        /// <param name="parameters">An array of additional parameters</param>
        public override int ExecuteCommand(string name, params string[] parameters)
        {
            // Gives 1 only when the manager reports success; an unloaded plugin, a failed license
            // check, an exception or a false result all give 0.
            if (!FactoryApplication.IsFactoryPluginLoaded)
            {
                return 0;
            }

            // The try also covers the license check, so an exception from ConfirmLicense or from
            // any command handler is swallowed and surfaces only as 0.
            try
            {
                if (!AddInLicenseWrapper.Instance().ConfirmLicense())
                {
                    return 0;
                }

                // An unknown non-empty name still runs something: GetCommandTypeById maps it to
                // the discussion-forum command, whose handler is built on demand.
                if (CommandManager.OnExecuteCommand(name))
                {
                    return 1;
                }
            }
            catch (Exception)
            {
                return 0;
            }

            return 0;
        }

        public override bool CanExecuteRibbonTab(string name)
        {
            return FactoryApplication.IsFactoryPluginLoaded;
        }

        // DisplayFactoryCommandHelp swallows any exception and always returns true, so Navisworks
        // is told help was shown even when it failed.
        public override bool TryShowCommandHelp(string name)
        {
            return FactoryCommandManager.DisplayFactoryCommandHelp(name);
        }

        /// <summary>
        /// This function lets the Navisworks determine whether a specific command should be displayed in an enabled or disabled state.
        /// </summary>
        /// <param name="name">The internal name of the given command</param>
        /// <returns>A CommandState object</returns>
        public override CommandState CanExecuteCommand(string name)
        {
            // Created fresh on every call; when the plugin is not loaded it is returned without
            // IsEnabled or IsChecked being set.
            CommandState commandState = new CommandState();

            if (FactoryApplication.IsFactoryPluginLoaded)
            {
                // Querying the state builds and caches the command's handler on first request, so
                // handlers can exist before their command is ever run.
                commandState.IsEnabled = this.CommandManager.OnUpdateCommandState(name);

                // Only these five types read a checked state; other types, including the RealView
                // group toggle, leave IsChecked untouched, and unknown ids resolve to the
                // discussion forum and match no case.
                switch (FactoryCommandManager.GetCommandTypeById(name))
                {
                    case FactoryCommandManager.FactoryCommandType.FACTORY_RESIZE_FLOOR:
                        // Read from the singleton that owns the tool's mode each time Navisworks
                        // asks, so no checked state is stored in this class.
                        commandState.IsChecked = LcFcGridPlaneManager.GetInstance().IsEditPlane();
                        break;
                    case FactoryCommandManager.FactoryCommandType.FACTORY_GRIP_SNAP:
                        commandState.IsChecked = LcFcGripSnapManager.GetInstance().IsInGripSnap();
                        break;
                    case FactoryCommandManager.FactoryCommandType.FACTORY_SET_LANDING_SURFACE:
                        commandState.IsChecked = LcFcGroundCommandManager.GetInstance().IsInGroundCommand();
                        break;
                    case FactoryCommandManager.FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_INDICATOR_VISIBILITY:
                        // Both RealView toggles read from the single shared PointCloudOptions
                        // instance rather than from the command handlers.
                        commandState.IsChecked = PointCloudOptions.Instance.ShowRealViewIndicator;
                        break;
                    case FactoryCommandManager.FactoryCommandType.FACTORY_POINTCLOUD_REALVIEW_LABEL_VISIBILITY:
                        commandState.IsChecked = PointCloudOptions.Instance.ShowRealViewIndicatorLabel;
                        break;
                }
            }
            return commandState;
        }
    }
}
