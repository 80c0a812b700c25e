/*
 * Gives external automation a command entry point, where the first parameter names the command.
 * "OpenFDMLayout" opens the layout file given as the second parameter once the user interface is
 * idle, and "GetNWWindowHandle" returns the main window handle. IdleExecutor defers an action to
 * the next Windows Forms idle event and then removes itself.
 */
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Plugins;
using Autodesk.Navisworks.Gui;
using Autodesk.Navisworks.Api.Interop;
using System;
using System.Windows.Forms;
using navisworks.factory.plugin.CommandHandlers;
using Autodesk.Navisworks.Internal.ApiImplementation;

namespace navisworks.factory.plugin
{
    [Plugin("Factory.Automation", "JALRANIX",
        ToolTip = "Factory Automation Plugin",
        DisplayName = "FactoryAutomation")]
    [PluginLicense("<PLUGIN_LICENSE_KEY>")]
    [AddInPlugin(AddInLocation.None)]
    public class FactoryAutomation : AddInPlugin
    {
        /// <summary>
        /// Returns true without asking when the factory plugin loaded fully; otherwise it asks the
        /// user, and only a Yes answer lets the command continue.
        /// </summary>
        private bool CheckPluginLoadStatus()
        {
            if (!FactoryApplication.IsFactoryPluginLoaded)
            {
                DialogResult ret = System.Windows.Forms.MessageBox.Show(
                    LcUResource.FindString("NAVISWORKS_FACTORY_INCOMPLETE_LOAD_AS_SYNC"),
                    LcUResource.FindString("NAVISWORKS_FACTORY_CAPTION"), MessageBoxButtons.YesNo);
                if (ret != DialogResult.Yes)
                {
                    return false;
                }
                return true;
            }
            return true;
        }

        public override int Execute(params string[] parameters)
        {
            // Automated callers must name a command, because the command name is read from
            // parameters[0].
            if (Autodesk.Navisworks.Api.Application.IsAutomated == true && parameters.Length == 0)
            {
                throw new System.InvalidOperationException("Running through Automation requires parameters to be set");
            }

            try
            {
                string cmd = parameters[0];
                if (string.Equals(cmd, "OpenFDMLayout", StringComparison.OrdinalIgnoreCase))
                {
                    if (!CheckPluginLoadStatus())
                    {
                        return 0;
                    }
                    // Opening is deferred to idle so that it runs after Execute has returned to
                    // the caller; Execute itself returns 0 at once.
                    IdleExecutor.DelayIdleToExecute(()=> { OpenFDMLayout(parameters); });
                }
                else if (string.Equals(cmd, "GetNWWindowHandle", StringComparison.OrdinalIgnoreCase))
                {
                    // The window handle is returned through the int result by casting the pointer.
                    return (int)Autodesk.Navisworks.Api.Application.Gui.MainWindow.Handle;
                }
            }
            catch (Exception exc)
            {
                // Any failure, including one from a parameter lookup, is reported in a message
                // box, and Execute then returns 0.
                NWMessageBox.Show(string.Format(
                    LcUResource.FindString("NAVISWORKS_FACTORY_FAILED_TO_OPEN_FDSLAYOUTFILE"),
                    exc.Message),
                    LcUResource.FindString("NAVISWORKS_FACTORY_CAPTION"));
            }
            // Unknown commands and declined commands also return 0.
            return 0;
        }

        public void OpenFDMLayout(params string[] parameters)
        {
            // The path is the second parameter, so with fewer than two parameters nothing is
            // opened.
            if (parameters == null || parameters.Length < 2)
            { return;}
            string layoutFilePath = parameters[1];
            OpenLayoutCommandHandler cmd = new OpenLayoutCommandHandler(layoutFilePath);
            cmd.OnCommand();
        }
    }

    /// <summary>
    /// Each instance lives only while it is subscribed to the static Idle event, which holds the
    /// only reference to it.
    /// </summary>
    public class IdleExecutor
    {
        private Action _action = null;

        public static void DelayIdleToExecute(Action action)
        {
            new IdleExecutor(action);
        }

        private IdleExecutor(Action action)
        {
            _action = action;
            System.Windows.Forms.Application.Idle += Application_Idle;
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            try
            {
                // The finally block unsubscribes even if the action throws, so each action runs at
                // most once.
                _action.Invoke();
            }
            finally
            {
                System.Windows.Forms.Application.Idle -= Application_Idle;
            }
        }
    }
}
