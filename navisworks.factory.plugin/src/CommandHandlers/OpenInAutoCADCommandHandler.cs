/*
 * Opens the drawing that sits beside the active document in AutoCAD, and creates that drawing
 * first if it does not exist yet. The command derives the drawing path by swapping the document's
 * extension for dwg. It asks the data management layer to prepare the file, then does the AutoCAD
 * work on a background task so the command returns at once. GetDataFile and HasDataFile are shared
 * with the Inventor handler and decide whether either command is available. One automation helper
 * is created in the static constructor and shared by every run.
 */
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.DataManagement;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.Interop;
using Autodesk.Factory.Interop.Installation;

using System.IO;
using System.Windows;
using System.Threading.Tasks;
using System;
using Autodesk.AutoCAD.Interop;

using Application = Autodesk.Navisworks.Api.Application;

namespace navisworks.factory.plugin.CommandHandlers
{
    /// <summary>
    /// Command handler for OpenInAutoCAD command
    /// </summary>
    public class OpenInAutoCADCommandHandler : BaseCommandHandler
    {
        /// <summary>
        /// Executes this handler's command action.
        /// </summary>
        /// <returns>The commands success</returns>
        public override bool OnCommand()
        {
            string dataFilePath = Application.ActiveDocument.FileName;
            if (!string.IsNullOrEmpty(dataFilePath))
            {
                // For example, layout.nwd becomes layout.dwg in the same folder.
                string dwgFilePath = Path.ChangeExtension(dataFilePath, "dwg");
                return OpenDwgFile(dwgFilePath);
            }
            // An unsaved document has no file name, so there is nothing to open.
            return false;
        }

        /// <summary>
        /// Update this handler's UI state
        /// </summary>
        /// <returns>The updated state</returns>
        public override bool OnUpdateCommandUI()
        {
            // Enabled only when AutoCAD is installed and the active document has a data file on
            // disk.
            return ProductInstallation.IsAutoCADInstalled() && HasDataFile();
        }

        internal static string GetDataFile()
        {
            string dataFilePath = Application.ActiveDocument.FileName;
            if (string.IsNullOrEmpty(dataFilePath))
            {
                return null;
            }

            // Maps the document path to its companion data file. Null is returned if that file
            // does not exist.
            dataFilePath = FactoryFileManagementSystem.GetDataFilePath(dataFilePath);
            if (!File.Exists(dataFilePath))
            {
                return null;
            }

            return dataFilePath;
        }

        internal static bool HasDataFile()
        {
            return !string.IsNullOrEmpty(GetDataFile());
        }

        private bool OpenDwgFile(string dwgFilePath)
        {
            // If preparation fails, no task is started and the command reports failure.
            if (!DataManagementSystem.MakeFileReadyBeforeOpenInCadXCommand(dwgFilePath, FactoryFileManagementSystem.ACAD_FILE_EXT))
            {
                return false;
            }

            // Failures inside the task are shown in a message box, not returned. The method
            // returns true as soon as the task is started.
            Task.Factory.StartNew(() =>
            {
                AcadApplication acadApp = null;
                string error = string.Empty;
                if (!autoCADAutomation.TryGetAcadApplication(out acadApp, out error))
                {
                    MessageBox.Show(error, null, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None);
                    return;
                }

                // Send the AutoCAD application window to the foreground
                HwndFunctions.BringHwndtoForeground((System.IntPtr)acadApp.HWND);

                // Checked inside the task, after preparation, to decide whether AutoCAD must
                // create the drawing first. The flag is also passed to the open call.
                bool isNewlyCreatedFile = !(File.Exists(dwgFilePath));
                if (isNewlyCreatedFile)
                {
                    autoCADAutomation.NewDocument(dwgFilePath);
                }
                autoCADAutomation.OpenLayoutDocument(dwgFilePath, isNewlyCreatedFile);
            });

            return true;
        }

        /// <summary>
        /// Shared by all instances and background tasks, and created once before the class is first
        /// used.
        /// </summary>
        static AutoCADAutomation autoCADAutomation;
        static OpenInAutoCADCommandHandler()
        {
            autoCADAutomation = new AutoCADAutomation();
        }
    }
}
