/*
 * Checks a local file into Vault through the add-in's active connection and returns the newest
 * iteration of that file, optionally turning off the working folder mapping for the duration of
 * the call.
 */
using System;
using System.IO;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.Connectivity.WebServices;


using File = Autodesk.Connectivity.WebServices.File;

namespace Autodesk.Factory.FileManagementSystem.Vault.VaultAssets.Utility
{
    public class VaultFileManager
    {
        #region Check In

        internal static File CheckInVaultFile(string fileLocalPath, CheckInParam checkInParam, bool ignoreHostFolderMapping = false)
        {
            // Saved so the shared mapping setting can be put back however the check-in ends.
            IFolderMapping originalWorkingFolderMapping = Entry.SystemOptions.WorkingFolderMapping;
            try
            {
                if (ignoreHostFolderMapping)
                {
                    // Clearing the global mapping affects every other user of SystemOptions until
                    // the finally block restores it.
                    Entry.SystemOptions.WorkingFolderMapping = null;
                }

                IFile file = new Autodesk.DataManagement.Addin.Framework.Services.File(fileLocalPath);

                Result result = Entry.ActiveConnection.CheckIn(file, checkInParam);

                if (result.Exception != null)
                {
                    // A failed check-in reaches the caller as an exception, and the finally block
                    // still restores the mapping.
                    throw result.Exception;
                }

                return VaultManagementSystem.GetLatestFileIteration(fileLocalPath);
            }
            finally
            {
                Entry.SystemOptions.WorkingFolderMapping = originalWorkingFolderMapping;
            }
        }

        #endregion
    }

}
