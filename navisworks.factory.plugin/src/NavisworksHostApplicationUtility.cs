/*
 * Implements the factory data layer's host-application interface for Navisworks, where a factory
 * layout is shown through an .nwf file with the same base name. OpenLayoutFile is the central
 * path. It brings the .nwf up to date through file management, builds the file from the layout's
 * data model if it is missing, opens it in the active document or refreshes it if it is already
 * open, and records the layout in the recent list. InvokeCommand reaches OpenLayoutFile through
 * either a local file dialog or a Vault selection dialog, and CanVaultCommandBeExecuted, backed by
 * a cached host option, gates the Vault route. FindExistingDocumentEntity and IsFactoryLayoutFile
 * answer questions about documents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

using Autodesk.Factory.DataManagement;
using DataModel = Autodesk.Factory.Core.Data.FactoryDataModel;
using DataInterfaces = Autodesk.Factory.Core.Data.Interfaces;
using FileManage = Autodesk.Factory.FileManagementSystem;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.FileManagementSystem.Vault;

using Autodesk.Navisworks.Api.Interop;
using Autodesk.Navisworks.Api.Plugins;

using Autodesk.Factory.Core.Settings;

using Autodesk.Navisworks.Api;

namespace navisworks.factory.plugin
{
    class NavisworksHostApplicationUtility : DataInterfaces.IHostApplicationUtility
    {
        //The NWF file extension.
        private const string NWF_EXT = ".nwf";

        /// <summary>
        /// Host option key read by IsVaultAddinDisplay.
        /// </summary>
        private const string IS_VAULT_ADDIN_DISPLAY_OPTIONNAME = "tools.vault.display";

        /// <summary>
        /// Cache for IsVaultAddinDisplay, where null means not read yet. Because the field is
        /// static, the first value read stays for the life of the process, even if the option
        /// changes later.
        /// </summary>
        private static bool? IS_VAULT_ADDIN_DISPLAY = null;

        private static bool IsVaultAddinDisplay
        {
            get
            {
                if (IS_VAULT_ADDIN_DISPLAY != null)
                {
                    return IS_VAULT_ADDIN_DISPLAY.Value;
                }

                try
                {
                    // An option with no defaults defined counts as off, so GetBoolean is only
                    // called on an option that has defaults.
                    if (!LcUOption.HasDefaults(IS_VAULT_ADDIN_DISPLAY_OPTIONNAME))
                    {
                        IS_VAULT_ADDIN_DISPLAY = false;
                    }
                    else
                    {
                        IS_VAULT_ADDIN_DISPLAY = LcUOption.GetBoolean(IS_VAULT_ADDIN_DISPLAY_OPTIONNAME);
                    }
                }
                catch
                {
                    // Any failure while reading the option also caches false, which keeps the
                    // Vault command unavailable.
                    IS_VAULT_ADDIN_DISPLAY = false;
                }

                return IS_VAULT_ADDIN_DISPLAY.Value;
            }
        }
        

        #region IHostApplicationUtility Implementation

        public IntPtr MainWindowHandle { get { return Autodesk.Navisworks.Api.Application.Gui.MainWindow.Handle; } }

        public object ActiveDocumentEntity { get { throw new NotImplementedException(); } }

        public void AssetPropertyDoHelp()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This host always reports that the factory data model cannot be modified.
        /// </summary>
        public bool CanModifyFactoryDataModel {  get { return false; } }
        public void CancelMeasureProperty()
        {
            throw new NotImplementedException();
        }

        public bool CloseDocumentEntity(object documentEntity)
        {
            throw new NotImplementedException();
        }

        public object FindExistingDocumentEntity(string nwfFilePath)
        {
            try
            {
                // The exception thrown here is caught below, so a null or empty path also returns
                // null.
                if (string.IsNullOrEmpty(nwfFilePath))
                {
                    throw new ArgumentNullException("layoutFilePath");
                }

                // A path that is not on disk cannot be the open document, so null is returned
                // before any comparison is made.
                if (!File.Exists(nwfFilePath))
                {
                    return null;
                }

                // The asset library may not return an .nwf file path.  In this case
                // we Find document raises an exception, so we need to consider that as
                // the document not being open, rather than a failure.
                //
                String extension = System.IO.Path.GetExtension(nwfFilePath);
                // The comparison ignores case, so "plant.NWF" passes and "plant.dwg" returns null.
                if (String.Compare(extension, NWF_EXT, true) != 0)
                {
                    return null;
                }

                // Only the active document is compared against the path.
                Document doc = Autodesk.Navisworks.Api.Application.ActiveDocument;
                if (doc == null)
                {
                    return null;
                }

                // A case-insensitive comparison of the full strings: the same path with different
                // casing matches, but a relative path does not match an absolute one.
                if (String.Compare(nwfFilePath, doc.CurrentFileName, true) != 0)
                {
                    // The specified NWF file is not the one that is currently open
                    return null;
                }

                return doc;
            }
            catch
            {
                // Any exception is reported as "not open" instead of being passed to the caller.
                return null;
            }
        }

        public IList<Autodesk.Factory.Core.Data.FactoryDataModel.FactoryLayerModel> GetAllLayers(object instanceObject)
        {
            throw new NotImplementedException();
        }

        public object GetAssetInstanceKey(object nativeObject)
        {
            throw new NotImplementedException();
        }

        public string GetSubLayoutLocalFilePath(object parentDocumentEntity, object subLayoutNativeObject)
        {
            throw new NotImplementedException();
        }

        public bool InvokeCommand(DataInterfaces.HostApplicationCommand command)
        {
            switch (command)
            {
                case DataInterfaces.HostApplicationCommand.FILE_OPEN:

                    // Open File
                    System.Windows.Forms.OpenFileDialog fileOpenDlg = new System.Windows.Forms.OpenFileDialog();
                    fileOpenDlg.Title = Autodesk.Navisworks.Api.Interop.LcUResource.FindString("NAVISWORKS_FACTORY_OPENLAYOUT_TITLE");
                    fileOpenDlg.Filter = Autodesk.Navisworks.Api.Interop.LcUResource.FindString("NAVISWORKS_FACTORY_OPENLAYOUT_FILEFILTER");
                    // FilterIndex is 1-based, so the first entry of the resource filter is
                    // preselected.
                    fileOpenDlg.FilterIndex = 1;
                    fileOpenDlg.RestoreDirectory = true;
                    if (fileOpenDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string factoryLayoutFilePath = fileOpenDlg.FileName;

                        // The result of OpenLayoutFile is not checked, so true here only means
                        // that the user picked a file.
                        this.OpenLayoutFile(factoryLayoutFilePath, false);

                        return true;
                    }
                    // The dialog was not confirmed, so control falls through to return false.
                    break;
                case DataInterfaces.HostApplicationCommand.VAULT_FILE_OPEN:

                    // When the Vault command is unavailable, it ends here without a dialog or a
                    // login prompt.
                    if (!CanVaultCommandBeExecuted())
                    {
                        return false;
                    }

                    // A login is attempted only when no Vault session is active. If LoginVault
                    // returns false, the command returns false.
                    if (!VaultManagementSystem.Instance.IsActive())
                    {
                        if (!VaultManagementSystem.LoginVault())
                        {
                            return false;
                        }
                    }

                    // Sets a help action on a shared singleton, so the Vault select dialog's help
                    // shows the layout browser topic. The action stays set after this command
                    // ends.
                    VaultDialogUtils.FactoryVaultSelectDialogHelpProvider.Instance.ShowHelpAction =
                        () =>
                        {
                            FactoryCommandManager.DisplayFactoryCommandHelp("ID_Factory_Layout_Browser");
                        };

                    // Uses the same title and filter resources as the local open dialog.
                    string factoryLayoutVaultFilePath = VaultDialogUtils.GetFileFromVaultByDialog(
                        Autodesk.Navisworks.Api.Interop.LcUResource.FindString("NAVISWORKS_FACTORY_OPENLAYOUT_TITLE"),
                        Autodesk.Navisworks.Api.Interop.LcUResource.FindString("NAVISWORKS_FACTORY_OPENLAYOUT_FILEFILTER"),
                        true,
                        false,
                        null,
                        null);

                    // An empty selection, or a selected path that is not present on local disk,
                    // returns false without opening anything.
                    if (string.IsNullOrEmpty(factoryLayoutVaultFilePath))
                    {
                        return false;
                    }

                    if (!File.Exists(factoryLayoutVaultFilePath))
                    {
                        return false;
                    }

                    this.OpenLayoutFile(factoryLayoutVaultFilePath, false);

                    return true;
            }

            return false;
        }

        /// <summary>
        /// Opens the Navisworks file that belongs to a layout file. It throws ArgumentNullException
        /// for null or empty input. It returns the active document if the .nwf exists after the
        /// steps below, and null otherwise.
        /// </summary>
        public object OpenLayoutFile(string layoutFilePath, bool bUpdateIfOpen)
        {
            // parameter check
            if (string.IsNullOrEmpty(layoutFilePath))
            {
                throw new ArgumentNullException("layoutFilePath");
            }

            // For example, "plant.layout" becomes "plant.nwf". A path with no extension gets
            // ".nwf" appended.
            string nwfFilePath = Path.ChangeExtension(layoutFilePath, NWF_EXT);

            //File exchange
            FactoryFileManagementSystem.UpdateFileToLatest(nwfFilePath, true, true);

            // if the nwf file not exist, created it from factory layout file
            if (!File.Exists(nwfFilePath))
            {
                // The active document is cleared and then reused to hold the generated model, so
                // anything already open in it is discarded.
                Document activeDoc = Autodesk.Navisworks.Api.Application.ActiveDocument;

                // active document will be replaced, so clear first
                activeDoc.Clear();

                // When the data management system cannot handle this path, the cleared, empty
                // document is saved as it is.
                if (DataManagementSystem.CanManageData(nwfFilePath))
                {
                    DataManagementSystem.UpdateDocumentFromDataModel(nwfFilePath, activeDoc, false);
                }

                try
                {
                    // If the save throws, no new .nwf may exist, and in that case the check below
                    // fails and the method returns null.
                    activeDoc.SaveFile(nwfFilePath);
                }
                catch (InvalidOperationException)
                {
                    // if the Navisworks is in GripSnap running, then the nav file can't be saved.
                    // so do nothing
                }
            }

            // Reached both for a file that already existed and for one created just above.
            if (File.Exists(nwfFilePath))
            {
                Document activeDoc = Autodesk.Navisworks.Api.Application.ActiveDocument;

                // Already open: the document is refreshed from the data model only when
                // bUpdateIfOpen is set and the path can be managed. Otherwise it is left
                // untouched.
                if (nwfFilePath.Equals(activeDoc.CurrentFileName, StringComparison.OrdinalIgnoreCase))
                {
                    if (bUpdateIfOpen && DataManagementSystem.CanManageData(nwfFilePath))
                    {
                        DataManagementSystem.UpdateDocumentFromDataModel(nwfFilePath, activeDoc, false);
                    }
                }
                else
                {
                    // Another file is open, so the document is cleared before the .nwf is loaded
                    // into it.
                    activeDoc.Clear();
                    activeDoc.OpenFile(nwfFilePath);
                }

                // The recent list receives the original layout path, not the .nwf path.
                RecentLayoutList.Instance.InsertLayout(layoutFilePath);

                return activeDoc;
            }

            return null;
        }

        public object CreateLayoutFile(string filePath, string templateFilePath, bool bNewLayout)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns false for anything that is not a Document. Otherwise the file management system
        /// decides, based on the document's FileName.
        /// </summary>
        public bool IsFactoryLayoutFile(object documentEntity)
        {
            Document doc = documentEntity as Document;
            if (doc == null)
            {
                return false;
            }

            string docFilePath = doc.FileName;

            if (!FactoryFileManagementSystem.IsFactoryLayoutFile(docFilePath))
            {
                return false;
            }

            return true;
        }

        public bool IsActiveDocumentModifiable()
        {
            return true;
        }

        public IDisposable LockActiveDocument(string reason)
        {
            throw new NotImplementedException();
        }
        
        public void MeasurePropertyDistance(DataInterfaces.ICommandCallbacks ICmdCallback)
        {
            throw new NotImplementedException();
        }
        
        public object OpenDocumentEntity(string filePath)
        {
            throw new NotImplementedException();
        }

        public void PalettesBrowserDoHelp()
        {
            throw new NotImplementedException();
        }

        public void RefreshPropertyPalette()
        {
            throw new NotImplementedException();
        }

        public void Highlight(object instanceKey)
        {
            throw new NotImplementedException();
        }

        public void RemoveHighlight(object instanceKey)
        {
            throw new NotImplementedException();
        }

        public void ClearHighlights()
        {
            throw new NotImplementedException();
        }

        public void Select(object instanceKey)
        {
            throw new NotImplementedException();
        }

        public void Select(IEnumerable<object> entities)
        {
            throw new NotImplementedException();
        }

        public void ClearSelections()
        {
            throw new NotImplementedException();
        }

        public void ShowModalWindow(Window dialog)
        {
            throw new NotImplementedException();
        }

        public DataInterfaces.ITransactionWrapper StartTransaction(object nativeObject, string reason)
        {
            throw new NotImplementedException();
        }

        public void UpdateView()
        {
            throw new NotImplementedException();
        }

        public System.Windows.UIElement CustomAssetEditor(IList<Autodesk.Factory.Core.Data.FactoryDataModel.FactoryAssetInstanceModel> assets)
        {
            return null;
        }

        public bool SupportSubLayout
        {
            get { return false; }
        }

        public string ProductName
        {
            get { return "Navisworks"; }
        }

        public bool DisplayInCADSupported
        {
            get { throw new NotImplementedException(); }
        }
        #endregion

        #region Vault

        /// <summary>
        /// Both conditions must hold: the cached display option is on, and the Vault management
        /// system reports that it is available.
        /// </summary>
        public bool CanVaultCommandBeExecuted()
        {
            if (!IsVaultAddinDisplay)
            {
                //Not show the command
                return false;
            }

            if (!VaultManagementSystem.Instance.IsAvailable())
            {
                //Vault plug-in not actived.
                return false;
            }

            return true;
        }

        public bool AnalyticsEnabled {
            get {
                // Passes through the host's user data collection setting.
                return Autodesk.Navisworks.Api.Application.IsUserDataCollectionEnabled;
            }
        }

        #endregion
    }
}
