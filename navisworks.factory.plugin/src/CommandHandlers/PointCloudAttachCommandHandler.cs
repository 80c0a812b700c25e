/*
 * Lets the user pick a ReCap point cloud file and appends it to the active document. Cancelling
 * the dialog does nothing. Any exception from the dialog or the append is reported with the same
 * formatted message; DocumentFileException is caught first and all others after it. OnCommand
 * returns true in every case.
 */
using System;
using Autodesk.Navisworks.Api;
using Autodesk.Navisworks.Api.Interop;
using Autodesk.Navisworks.Api.Interop.ComApi;
using Autodesk.Navisworks.Api.Plugins;
using System.Windows.Forms;

namespace navisworks.factory.plugin.CommandHandlers
{
    public class PointCloudAttachCommandHandler : BaseCommandHandler
    {
        public PointCloudAttachCommandHandler()
            : base()
        {
        }

        public override bool OnCommand()
        {
            try
            {
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Title = LcUResource.FindString("NAVISWORKS_FACTORY_POINTCLOUD_RECAP_FILE_DIALOG_TITLE");
                fileDialog.Filter = LcUResource.FindString("NAVISWORKS_FACTORY_POINTCLOUD_RECAP_FILE_DIALOG_FILTER");
                // RestoreDirectory puts the process's current directory back after the dialog
                // closes.
                fileDialog.RestoreDirectory = true;
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // AppendFile adds the chosen file alongside the document's existing models
                    // instead of replacing them.
                    Autodesk.Navisworks.Api.Application.ActiveDocument.AppendFile(fileDialog.FileName);
                }
            }
            catch (DocumentFileException dex)
            {
                string formatString = LcUResource.FindString("NAVISWORKS_FACTORY_FAILED_TO_APPEND_POINTCLOUD_FILE");
                Autodesk.Navisworks.Gui.NWMessageBox.Show(String.Format(formatString, dex.Message), LcUResource.FindString("NAVISWORKS_FACTORY_CAPTION"));
            }
            catch (Exception ex)
            {
                string formatString = LcUResource.FindString("NAVISWORKS_FACTORY_FAILED_TO_APPEND_POINTCLOUD_FILE");
                Autodesk.Navisworks.Gui.NWMessageBox.Show(String.Format(formatString, ex.Message), LcUResource.FindString("NAVISWORKS_FACTORY_CAPTION"));
            }
            return true;
        }

        public override bool OnUpdateCommandUI()
        {
            return true;
        }
    }
}
