/*
 * Opens the active document's data file as a layout in Inventor. It reuses the AutoCAD handler's
 * data file lookup both to enable the command and to find the file. It then prepares the file
 * through the data management layer and drives Inventor on a background task, so the command
 * returns before Inventor finishes.
 */
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.DataManagement;
using Autodesk.Factory.Interop;
using Autodesk.Factory.Interop.Installation;

using System.Windows;
using System.Threading.Tasks;

using Application = Autodesk.Navisworks.Api.Application;
using Autodesk.Factory.FileManagementSystem.Common;

namespace navisworks.factory.plugin.CommandHandlers
{
    /// <summary>
    /// Command handler for OpenInInventor command
    /// </summary>
    public class OpenInInventorCommandHandler : BaseCommandHandler
    {
        /// <summary>
        /// Executes this handler's command action.
        /// </summary>
        /// <returns>The commands success</returns>
        public override bool OnCommand()
        {
            // A null or empty path short-circuits, so Inventor is never contacted for a document
            // without a data file.
            string dataFilePath = OpenInAutoCADCommandHandler.GetDataFile();
            return !string.IsNullOrEmpty(dataFilePath) && OpenInventorFile(dataFilePath);
        }

        /// <summary>
        /// Update this handler's UI state
        /// </summary>
        /// <returns>The updated state</returns>
        public override bool OnUpdateCommandUI()
        {
            return ProductInstallation.IsInventorInstalled() && OpenInAutoCADCommandHandler.HasDataFile();
        }

        private bool OpenInventorFile(string dataFilePath)
        {
            // If preparation fails, no task is started and false is returned.
            if (!DataManagementSystem.MakeFileReadyBeforeOpenInCadXCommand(dataFilePath, FactoryFileManagementSystem.INV_FILE_EXT))
            {
                return false;
            }

            Task.Factory.StartNew(() =>
            {
                // A fresh automation helper is created on every run, inside the task.
                InventorAutomation inventorAutomation = new InventorAutomation();

                // The object is late-bound, so OpenLayout is resolved only at runtime.
                dynamic factoryAutomation = null;
                string error = string.Empty;
                if (!inventorAutomation.TryGetFactoryAutomation(out factoryAutomation, out error))
                {
                    MessageBox.Show(error, null, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None);
                    return;
                }

                // A successful lookup can still yield null. In that case nothing happens and no
                // message is shown.
                if (factoryAutomation != null)
                {
                    HwndFunctions.BringHwndtoForeground(inventorAutomation.MainWindowHWND);

                    factoryAutomation.OpenLayout(dataFilePath);
                }
            });

            return true;
        }
    }
}
