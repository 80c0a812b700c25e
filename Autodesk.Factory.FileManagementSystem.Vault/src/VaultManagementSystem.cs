using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault.Wrapper;
using Autodesk.DataManagement.Addin.Workflow;
using Autodesk.DataManagement.Addin.Framework.Services;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.FileManagementSystem.Common.Interface;
using Autodesk.Factory.Core.Misc;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.VersionGathering.Options;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.VersionGathering;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using System.Windows;
using File = Autodesk.Connectivity.WebServices.File;
using Folder = Autodesk.Connectivity.WebServices.Folder;

namespace Autodesk.Factory.FileManagementSystem.Vault
{
    public sealed class VaultManagementSystem : IFileManagementSystem, IDisposable
    {
        /// <summary>
        /// Max parameter array for call web service
        /// </summary>
        public const long SERVER_CALL_MAX_SIZE = 250;

        public const string VAULT_FOLDER_SEPARATOR = "/";
        public const string VAULT_FOLDER_ROOT = "$";

        private VaultManagementSystem()
        {
            VaultEventsHandler.HookVaultEvents();
        }

        #region IDisposable implement

        public void Dispose()
        {
            VaultEventsHandler.UnhookVaultEvents();
        }

        #endregion

        #region System property

        /// <summary>
        /// private static m_instance
        /// </summary>
        private static VaultManagementSystem m_instance { get; set; }

        /// <summary>
        /// file management system instance
        /// </summary>
        public static VaultManagementSystem Instance
        {
            get
            {
                // Lazy singleton with no locking; the first access hooks vault events, and Dispose
                // unhooks them.
                if (m_instance == null) { m_instance = new VaultManagementSystem(); }
                return m_instance;
            }
        }

        /// <summary>
        /// Name of system
        /// </summary>
        public string SystemName
        {
            get { return "Vault"; }
        }

        /// <summary>
        /// if file management system is available in current environment
        /// </summary>
        /// <returns>
        /// true if file management system is available or else false
        /// </returns>
        public bool IsAvailable()
        {
            return VaultStateUtils.IsVaultInstalled();
        }

        /// <summary>
        /// if file management system is active in current environment
        /// </summary>
        /// <returns>
        /// true if file management system is active or else false
        /// </returns>
        public bool IsActive()
        {
            return VaultStateUtils.IsVaultConnected();
        }

        #endregion

        #region Status API

        /// <summary>
        /// if all files are managed by file management system.
        /// </summary>
        /// <param name="localFilePaths"></param>
        /// <returns></returns>
        public bool AreFilesManaged(string[] localFilePaths)
        {
            // An empty input yields true. When disconnected, every status is null.
            VaultManagedFile[] vaultManagedFiles = CreateVaultManagedFiles(localFilePaths);
            foreach (var vaultManagedFile in vaultManagedFiles)
            {
                // if this file is new to vault, that means this file is not managed by vault
                // Note: New file could be existed in vault server, but since it is not in the local map, it won't have any info.
                //       so here we still consider this file as NEW to vault, which is not manageable.
                if (!vaultManagedFile.IsFileVaulted)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// if a single file is allowed to become editable by file management system.
        /// </summary>
        /// <param name="localFilePaths"></param>
        /// <param name="silentMode"></param>
        /// <returns></returns>
        public bool CanFilesBeEditable(string[] localFilePaths, bool silentMode)
        {
            CheckFilesVaultStates(localFilePaths,
                                  out List<VaultManagedFile> needCheckOutToEditFiles,
                                  out List<VaultManagedFile> outOfTurnFiles,
                                  out List<VaultManagedFile> unEditableFiles);

            //For multiple selection, it doesn't support Vault actions, but also doesn't break apply action
            return needCheckOutToEditFiles.Count <= 0 && outOfTurnFiles.Count <= 0 && unEditableFiles.Count <= 0;
        }

        /// <summary>
        /// Set single file editable by file management system.
        /// </summary>
        /// <param name="localFilePaths"></param>
        /// <param name="silentMode"></param>
        /// <returns></returns>
        public bool SetFilesEditablePreCheck(string[] localFilePaths, bool silentMode)
        {
            CheckFilesVaultStates(localFilePaths, 
                                  out List<VaultManagedFile> needCheckOutToEditFiles,
                                  out List<VaultManagedFile> outOfTurnFiles, 
                                  out List<VaultManagedFile> unEditableFiles);

            // A warning is shown only when files need check-out and the call is interactive.
            // Declining it cancels the action. In silent mode the check-out proceeds without
            // asking.
            if (needCheckOutToEditFiles.Count > 0 && (!silentMode 
                && !VaultDialogUtils.ShowCheckoutWarningMessage(string.Format(Resource.CheckOut_Dialog_Message_Question, string.Join("\n", needCheckOutToEditFiles.Select(f => f.Name))))))
            {
                return false;
            }

            // Any file that is not editable blocks the whole action, even in silent mode, and the
            // message is always shown.
            if (unEditableFiles.Count > 0)
            {
                VaultDialogUtils.ShowCannotContinueMessage(string.Format(Resource.CannotEdit_Dialog_Message_Info, string.Join(", ", unEditableFiles.Select(f => f.Name))));
                return false;
            }

            return true;
        }

        public bool SetFilesEditable(string[] localFilePaths, bool silentMode)
        {
            using (new VaultMappingEnvironment())
            {
                foreach (var localPath in localFilePaths)
                {
                    CheckOut(localPath, silentMode);
                }
                return true;
            }
        }
        
        /// <summary>
        /// if a single file is allowed to become readonly by file management system.
        /// </summary>
        /// <param name="manageFileNodes"></param>
        /// <param name="silentMode"></param>
        /// <returns></returns>
        public bool CanFilesBeSaved(ManagedFileNode[] manageFileNodes, bool silentMode)
        {
            // Related nodes can repeat paths, so the list is de-duplicated before the status
            // query.
            var relatedFileNodes = ManagedFileNode.GetAllRelatedFileNodes(manageFileNodes);
            var localFilePaths = new List<string>();
            foreach (var localFilePath in relatedFileNodes.Keys)
            {
                if (!localFilePaths.Contains(localFilePath))
                {
                    localFilePaths.Add(localFilePath);
                }
            }

            var unEditableFiles = new List<VaultManagedFile>();
            var managedFiles = CreateVaultManagedFiles(localFilePaths.ToArray());
            foreach (var vaultManagedFile in managedFiles)
            {
                // single file needs to go through following check to make sure this file is save-able.
                //
                if (vaultManagedFile.IsFileVaulted && !vaultManagedFile.IsFileEditable)
                {
                    // file has a inventor doc opened, and the file status is in the check out status, and not checked out by the current login user;
                    unEditableFiles.Add(vaultManagedFile);
                }
            }

            if (unEditableFiles.Count > 0)
            {
                VaultDialogUtils.ShowCannotContinueMessage(string.Format(Resource.CannotEdit_Dialog_Message_Info, string.Join(", ", unEditableFiles.Select(f => f.Name))));
                return false;
            }
            return true; // checked over files needed for save action, safe to move forward for save action
        }

        /// <summary>
        /// Set single file readonly by file management system.
        /// </summary>
        /// <param name="manageFileNodes"></param>
        /// <param name="keepEditable"></param>
        /// <param name="silentMode"></param>
        /// <returns></returns>
        public bool SaveFiles(ManagedFileNode[] manageFileNodes, bool keepEditable, bool silentMode)
        {
            using (new VaultMappingEnvironment())
            {
                foreach (var manageFileNode in manageFileNodes)
                {
                    CheckIn(manageFileNode, keepEditable, silentMode);
                }
                return true;
            }
        }

        /// <summary>
        /// Check if the file is allowed to be retrieved
        /// </summary>
        /// <param name="localFilePath"></param>
        /// <returns></returns>
        public bool CanFilesBeRetrieved(string[] localFilePaths, bool silentMode)
        {
            return true;
        }

        /// <summary>
        /// Retrive latest version of file from remote server
        /// </summary>
        /// <param name="localFilePath"></param>
        public string[] RetrieveFiles(string[] localFilePaths, bool silentMode, bool forceRetrieve, bool includeChildren)
        {
            using (new VaultMappingEnvironment())
            {
                // for no force retrieve (don't overwrite all existing files), but need to retrieve children as well, 
                // we will have to collect the child file paths first, because retrieve method doesn't support that.
                if (!forceRetrieve & includeChildren)
                {
                    var localDownloadFilePaths = CollectDownlaodFilesWithChildren(localFilePaths);
                    // Children are already in the list, so children and force are both turned off
                    // here to avoid fetching the tree a second time.
                    return localDownloadFilePaths.Except(DownloadFiles(localDownloadFilePaths.ToArray(), silentMode, false, false)).ToArray();
                }
                //
                // for all other cases, just to use retrieve method directly.
                // - for force to re-download all (even retrieve are created), we won't necessary to collect children files,
                //   which saves network time.
                // - for both new-to-local and no-need-children cases, retrieve method also handles it in a good manner.
                return localFilePaths.Except(DownloadFiles(localFilePaths, silentMode, forceRetrieve, includeChildren)).ToArray();
            }
        }

        /// <summary>
        /// Returns the input paths plus their direct children. Duplicates and empty paths are
        /// removed, as are unmanaged files and checked-out files with local changes.
        /// </summary>
        private List<string> CollectDownlaodFilesWithChildren(string[] localFilePaths)
        {
            if (localFilePaths == null || localFilePaths.Count() <= 0) return new List<string>();

            var needDownloadFilePaths = new List<string>();
            needDownloadFilePaths.AddRange(localFilePaths); //add original files itself
            var foundChildFilePaths = CollectChildFilePaths(localFilePaths);
            needDownloadFilePaths.AddRange(foundChildFilePaths);

            var allDownloadPaths = needDownloadFilePaths.Distinct().ToList();
            // filter 2nd: throw away any paths that don't meet download criteria (empty, not exist, and so on)
            var result = new List<string>();
            foreach (var downloadPath in allDownloadPaths)
            {
                // Distinct() already removed duplicates, so this check is redundant and only
                // guards against repeated entries.
                if (result.Contains(downloadPath)) { continue; }
                if (NeedDownloadFile(downloadPath)) { result.Add(downloadPath); }
            }
            return result;
        }

        private List<string> CollectChildFilePaths(string[] localFilePaths)
        {
            var childFilePaths = new List<string>();
            var masterIds = CreateVaultManagedFiles(localFilePaths).Select(o => o.MasterID).ToArray();
            // Note: the get child action is a little bit slower than the one used in SaveAs (which only get
            // known attachments).  finding the child files takes server to scan the actual file to look for attachments,
            // which takes much more time on server side.

            // for now, we don't worry about the time cost in returning only known (attached) children files, since we needn't 
            // look for children for every opened file.  for some simple file (like jpg / dwg / txt), we won't necessary to
            // search child, which saves seconds or more for each communication.
            FileAssocArray[] fileAssocsArray = DocService.GetLatestFileAssociationsByMasterIds(masterIds,
                                                FileAssociationTypeEnum.None, false, FileAssociationTypeEnum.All,
                                                true, false, false, true); //returnHidden = true; 

            if (fileAssocsArray == null) { return childFilePaths; }
            foreach (FileAssocArray fileAssocArray in fileAssocsArray)
            {
                if (fileAssocArray == null || fileAssocArray.FileAssocs == null || fileAssocArray.FileAssocs.Count() == 0) { continue; }
                //get child files
                foreach (FileAssoc fileAssoc in fileAssocArray.FileAssocs)
                {
                    // Each child's vault location is mapped to its local working-folder path so
                    // that it can be processed like the input paths.
                    childFilePaths.Add(GetLocalFilePath(fileAssoc.CldFile));
                }
            }
            return childFilePaths;
        }

        private bool NeedDownloadFile(string downloadPath)
        {
            if (string.IsNullOrEmpty(downloadPath)) { return false; }
            var vaultFile = CreateVaultManageFile(downloadPath);           
            if (!vaultFile.IsFileVaulted) { return false; }
            if (!vaultFile.IsFileExistOnLocal) { return true; }
            // A checked-out copy with local changes is never overwritten, to keep the user's
            // unsaved work.
            if (vaultFile.CheckedOutAndModifiedOnLocal) /*1. I have a local checked out copy*/ { return false; }
            return true;
        }

        public bool CanFilesBeReverted(string[] localFilePaths, bool silentMode)
        {
            var allFiles = CreateVaultManagedFiles(localFilePaths);
            var nonUndoChekcOutFiles = new List<VaultManagedFile>();
            var undoChekcOutFiles = new List<VaultManagedFile>();
            foreach (var vaultManagedFile in allFiles)
            {
                if (!vaultManagedFile.IsUndoCheckOutable)
                {
                    nonUndoChekcOutFiles.Add(vaultManagedFile);
                }
                else
                {
                    undoChekcOutFiles.Add(vaultManagedFile);
                }
            }
            // Confirmation is asked for only when at least one file can actually be reverted and
            // the call is interactive. In silent mode the answer is always yes.
            return undoChekcOutFiles.Count <= 0 || silentMode || VaultDialogUtils.ShowUndoCheckOutWarningMessage(string.Format(Resource.UndoCheckOut_Dialog_Message_Question, undoChekcOutFiles.Count, Entry.ActiveConnection.Connection.UserName));
        }

        public bool RevertFiles(string[] localFilePaths, bool silentMode)
        {
            using (new VaultMappingEnvironment())
            {
                foreach (var localPath in localFilePaths)
                {
                    var vaultFile = CreateVaultManageFile(localPath);
                    if (vaultFile.IsUndoCheckOutable)
                    {
                        // The latest version is forced down first, replacing local edits, and only
                        // then is the check-out released. The local copy therefore matches the
                        // server when the check-out is undone.
                        DownloadFiles(new string[] { vaultFile.LocalFilePath }, silentMode, forceOverWriteAll: true);
                        IFile file = new Autodesk.DataManagement.Addin.Framework.Services.File(vaultFile.LocalFilePath);
                        Entry.ActiveConnection.UndoCheckOut(file);
                    }
                }
                return true;
            }
        }

        #endregion Status API

        #region Environment API
        public bool IsRemote()
        {
            return true;
        }
        #endregion

        #region Workflow API

        public IDisposable GetDocCloseBehaviorOverrider()
        {
            return new SuppressCheckInDialogOnCloseOverrider();
        }

        public void PreWorkflowAction(FileManageActionExecuteSettings settings)
        {
            VaultDialogUtils.ResetVaultFlags(settings.Interactable, settings.DelayExecute);
        }

        public void PostWorkflowAction(string activeDocFilePath)
        {
            VaultLinkedFileUtils.ShowUndoCheckOutLinkedFileMessage();
            VaultLinkedFileUtils.ShowCheckOutLinkedFileMessage();
            VaultDialogUtils.ResetVaultFlags(false, false);
        }

        #endregion

        #region Checker API

        /// <summary>
        /// Check if file can be retrieved by file management system.
        /// </summary>
        /// <param name="localFilePath"></param>
        /// <returns></returns>
        public bool NeedUpdateFile(string localFilePath, out string updateReason)
        {
            updateReason = string.Empty;
            var wrapFile = CreateVaultManageFile(localFilePath);
            if (wrapFile == null || wrapFile.VaultInfo == null) { return false; }
            // logic when latest is retrieved.
            if (!wrapFile.IsFileVaulted) { return false; } // attachments, files not managed by vault.
            if (!wrapFile.IsFileExistOnLocal) { return true; } // you can retrieve, if the file doesn't exist on local.

            //<<----- Cases where no update can be made (Checked out file should return false)----->>//
            // when the file is checked out by current login user, and it is checked out on current machine, do not return need update, because checked out on current machine, force vault be have more latest.
            if (wrapFile.VaultInfo.CheckedOutByLoginUser && string.Compare(wrapFile.VaultInfo.CheckOutMachine, Environment.MachineName, true) == 0) return false;
            // if the current file is check-in able, which means current user has a local copy and this copy is the latest version, no need for a retrieval
            if (wrapFile.IsCheckInable) return false;
            //<<---------------------->>//

            //<<----- Only two cases can return true (Needing update cases)  ------>>//
            // if the file is a historical version, we should need update. if we click "Yes" for historical version, 
            // we will overwrite the file local copy with "downloaded from vault" file

            if (wrapFile.IsHistoricalVersion)
            {
                updateReason = string.Format(Resource.NeedUpdateFile_HistoricalFile, localFilePath);
                return true;
            }

            if ( wrapFile.IsOutOfTurn)
            {
                updateReason = string.Format(Resource.NeedUpdateFile_OutOfTurn, localFilePath);
                return true;
            }
            //<<---------------------->>//

            return false;
           
        }
        #endregion

        #region utility methods
        internal static File GetLatestFileIteration(string localFilePath)
        {
            try
            {
                VaultManagedFile vaultFile = CreateVaultManageFile(localFilePath);
                // A missing state or a non-positive master id means the file is not in the vault.
                // Server errors are also turned into null.
                if (vaultFile == null || vaultFile.VaultInfo == null || vaultFile.VaultInfo.MasterId <= 0)
                { return null; }
                long masterId = vaultFile.VaultInfo.MasterId;
                return DocService.GetLatestFileByMasterId(masterId);
            }
            catch
            {
                return null;
            }
        }

        internal static string GetExpectVaultPath(File vaultFile)
        {
            if (vaultFile == null) { return null; }
            var vaultFolder = DocService.GetFolderById(vaultFile.FolderId);
            if (vaultFolder == null) { return null; }
            // Avoids a doubled separator when the folder path, such as the root, already ends with
            // "/".
            return vaultFolder.FullName.EndsWith(VAULT_FOLDER_SEPARATOR) ? (vaultFolder.FullName + vaultFile.Name) : (vaultFolder.FullName + VAULT_FOLDER_SEPARATOR + vaultFile.Name);
        }

        internal static string GetLocalFilePath(File vaultFile)
        {
            using (new VaultMappingEnvironment())
            {
                var folder = Entry.ActiveConnection.Connection.WebServiceManager.DocumentService.GetFolderById(vaultFile.FolderId);
                var fileVersion = new Autodesk.DataManagement.Addin.Vault.RemoteFileVersion(vaultFile, folder);
                return Entry.ActiveConnection.ComputeLocalPath(fileVersion);
            }
        }

        internal static string GetLocalFolderPath(string vaultFolderPath)
        {
            if (!VaultStateUtils.IsVaultConnected()) { return string.Empty; }
            var working = Entry.ActiveConnection.Connection.WorkingFoldersManager.GetWorkingFolder(vaultFolderPath);
            if (working == null) { return string.Empty; }
            // An empty string means disconnected or no working folder mapped.
            return working.FullPath;
        }
        internal static FolderArray[] GetAllSubFoldersRecusive(Folder[] rootFolders)
        {
            List<long> rootFolderIds = new List<long>();
            foreach (var rootFolder in rootFolders)
            {
                rootFolderIds.Add(rootFolder.Id);
            }
            return DocService.GetFoldersByParentIds(rootFolderIds.ToArray(), true /*recursive*/);
        }

        internal static Folder CreateFolder(Folder parentFolder, string newFolderName)
        {
            try
            {
                // New folders inherit the parent's library flag. On failure the exception is
                // handled and null is returned.
                return DocService.AddFolder(newFolderName, parentFolder.Id, parentFolder.IsLib);
            }
            catch (Exception e)
            {
                VaultExceptionHandler.Handle(e);
                return null;
            }
        }

        internal static bool DeleteFolder(Folder targetFolder)
        {
            try
            {
                // Deletes the folder together with everything below it.
                DocService.DeleteFolderHierarchy(targetFolder.Id);
            }
            catch (Exception e)
            {
                VaultExceptionHandler.Handle(e);
                return false;
            }
            return true;
        }

        internal static bool RenameFolder(Folder targetFolder, string newName)
        {
            try
            {
                DocService.UpdateFolderName(targetFolder.Id, newName);
            }
            catch (Exception e)
            {
                VaultExceptionHandler.Handle(e);
                return false;
            }
            return true;
        }

        internal static bool IsFolderEmpty(Folder targetFolder)
        {
            if (targetFolder == null) { return false; }
            // Files are searched with the second argument set to true; subfolders are checked one
            // level only. A null folder is reported as not empty.
            var files = DocService.GetLatestFilesByFolderId(targetFolder.Id, true);
            if (files != null && files.Count() > 0) { return false; }
            var folders = DocService.GetFoldersByParentId(targetFolder.Id, false);
            if (folders != null && folders.Count() > 0) { return false; }
            return true;
        }

        public static Folder GetFolderByVaultPath(string folderVaultPath)
        {
            try
            {
                // Only the first folder returned is used. Any error is treated as not found.
                var folders = DocService.GetFoldersByPaths(new[] { folderVaultPath });
                if (folders == null || folders.Count() <= 0) { return null; }
                return folders[0];
            }
            catch
            {
                return null;
            }
        }

        public static bool LoginVault()
        {
            if (!VaultStateUtils.IsVaultInstalled()) { return false; }
            if (VaultStateUtils.IsVaultConnected()) { return true; }
            // Login may prompt the user; connection is re-checked afterwards because the login may
            // be cancelled.
            new Login().Execute(null);
            if (VaultStateUtils.IsVaultConnected()) { return true; }
            return false;
        }

        internal static bool TryToCheckOut(string localFilePath)
        {            
            var result = Entry.ActiveConnection.CheckOut(new Autodesk.DataManagement.Addin.Framework.Services.File(localFilePath), null);
            // A failed check-out is rethrown to the caller. The read-only flag is cleared only
            // after success.
            if (result.Exception != null) { throw result.Exception; }
            FileUtil.RemoveReadOnly(localFilePath);
            return true;
        }

        /// <summary>
        /// Download latest version of local file from remote vault
        /// </summary>
        /// <param name="srcDocument"></param>
        public static string[] DownloadFiles(string[] localFilePaths, bool silentMode, bool forceOverWriteAll = false, bool includeChildren = true)
        {
            List<string> downloadFailedFiles = new List<string>();
            // Files are acquired one at a time, each with its own settings object. A null vault
            // state or a missing latest version aborts the whole batch with an exception instead
            // of being reported as a failed file.
            foreach (VaultManagedFile file in CreateVaultManagedFiles(localFilePaths))
            {
                if (file == null || file.VaultInfo == null || file.VaultInfo.LatestVersion == null)
                {
                    throw new Exception(Resource.Download_Failed_ServerSideIssue);
                }

                var connection = Entry.ActiveConnection.Connection;
                var theFile = file.VaultInfo.LatestVersion;
                var fileIteration = new FileIteration(Entry.ActiveConnection.Connection, theFile);

                var settings = new AcquireFilesSettings(connection, false);
                settings.AddFileToAcquire(fileIteration, AcquireFilesSettings.AcquisitionOption.Download, new FilePathAbsolute(file.LocalFilePath));
                // Always syncing with the remote site makes the download fetch the file even when
                // the local site copy is behind.
                settings.OptionsResolution.SyncWithRemoteSiteSetting = AcquireFilesSettings.SyncWithRemoteSite.Always;
                // ForceOverwriteAll replaces local copies unconditionally. NoOverwrite leaves
                // existing local files in place, which protects local edits.
                settings.OptionsResolution.OverwriteOption = forceOverWriteAll ?  //choose to overwrite existing files directly, or check if files exist
                    AcquireFilesSettings.AcquireFileResolutionOptions.OverwriteOptions.ForceOverwriteAll 
                    : AcquireFilesSettings.AcquireFileResolutionOptions.OverwriteOptions.NoOverwrite;
                settings.OptionsRelationshipGathering.FileRelationshipSettings.VersionGatheringOption = VersionGatheringOption.Latest;
                settings.OptionsRelationshipGathering.FileRelationshipSettings.IncludeChildren = includeChildren;
                // Recursion follows includeChildren, so asking for children brings in the whole
                // descendant tree, not just direct children.
                settings.OptionsRelationshipGathering.FileRelationshipSettings.RecurseChildren = includeChildren;
                var results = connection.FileManager.AcquireFiles(settings);
                // A file counts as failed only when no acquisition result for it succeeded. If the
                // main file failed but one of its children succeeded, the file is not reported.
                if (!results.FileResults.Any(r => r.Status == FileAcquisitionResult.AcquisitionStatus.Success))
                {
                    downloadFailedFiles.Add(file.LocalFilePath);
                }
            }
            return downloadFailedFiles.ToArray();
        }

        public static string GenerateAutoFileName()
        {
            try
            {
                if (!VaultStateUtils.IsVaultInstalled()) { return string.Empty; }
                if (!VaultStateUtils.IsVaultConnected()) { return string.Empty; }
                string newFileName = string.Empty;
                // Any failure, disconnection or exception produces an empty string instead of an
                // error.
                bool result = FileNumbering.Generate(ref newFileName, null /*custom*/);
                if (!result) { return string.Empty; }
                return newFileName;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// return true and indicates this file can be uploaded to vault
        /// </summary>
        /// <param name="fileLocalPath"></param>
        /// <returns></returns>
        internal static bool CanLocalFileBeUploaded(string fileLocalPath)
        {
            var file = CreateVaultManageFile(fileLocalPath);
            if (file == null) { return false; }                    // defense
            // Unmanaged files can always be uploaded. A file that is checked out or locked cannot.
            if (!file.IsFileVaulted) { return true; }              // new file, not in vault map
            if (file.VaultInfo.CheckedOut) { return false; }        // file is already checked out, can't be uploaded
            if (file.VaultInfo.Locked) { return false; }            // file is locked, can't be uploaded.
            return true;
        }

        internal static VaultManagedFile CreateVaultManageFile(string localFilePath)
        {
            using (new VaultMappingEnvironment()) // use vault mapping env to call the original function.
            {
                return new VaultManagedFile(GetVaultFileState(localFilePath), localFilePath);
            }
        }

        /// <summary>
        /// Builds one VaultManagedFile per input path, paired by index with the status array. This
        /// relies on GetVaultFileStates returning exactly one entry per path, in the same order.
        /// When disconnected, every status is null but the array still has the matching length.
        /// </summary>
        internal static VaultManagedFile[] CreateVaultManagedFiles(string[] localFilePaths)
        {
            using (new VaultMappingEnvironment()) // use vault mapping env to call the original function.
            {
                IFileStatus[] vaultFileStatusArray = GetVaultFileStates(localFilePaths);
                int length = localFilePaths.Count();
                List<VaultManagedFile> managedFiles = new List<VaultManagedFile>();

                // The loop is driven by the path count, so a shorter status array would throw
                // here.
                for (int i = 0; i < length; i++)
                {
                    managedFiles.Add(new VaultManagedFile(vaultFileStatusArray[i], localFilePaths[i]));
                }

                return managedFiles.ToArray();
            }
        }

        /// <summary>
        /// Use this method to retrieve single item vault state.
        /// </summary>
        /// <param name="localFilePath"></param>
        /// <returns></returns>
        static IFileStatus GetVaultFileState(string localFilePath)
        {
            if (!VaultStateUtils.IsVaultConnected()) { return null; }
            IFile file = new Autodesk.DataManagement.Addin.Framework.Services.File(localFilePath);
            // Status is refreshed before it is read so the single-file query reflects the current
            // server and local state, not a cached one.
            Entry.ActiveConnection.RefreshFileStatus(file);
            return Entry.ActiveConnection.GetFileStatus(file, true, null);
        }

        /// <summary>
        /// Use this method to retrieve multiple items vault state at the same time.
        /// </summary>
        /// <param name="localFilePaths"></param>
        /// <returns></returns>
        static IFileStatus[] GetVaultFileStates(string[] localFilePaths)
        {
            if (!VaultStateUtils.IsVaultConnected())
            {
                // Returns an array of nulls with the same length as the input, so callers that
                // index it in step with localFilePaths do not run past its end.
                return new IFileStatus[localFilePaths.Length];
            }
            List<IFile> IFiles = new List<IFile>();
            foreach (string localFilePath in localFilePaths)
            {
                IFile file = new Autodesk.DataManagement.Addin.Framework.Services.File(localFilePath);
                IFiles.Add(file);
            }
            return Entry.ActiveConnection.GetFileStatus(IFiles, true, null).ToArray();
        }

        /// <summary>
        /// Recursive check-in. Children are checked in before the parent, so that by the time the
        /// parent goes in, the references it records point at already checked-in child versions. A
        /// child shared by several parents is visited once per parent. Repeat visits fall through
        /// the IsCheckInable test once the child is no longer checkable.
        /// </summary>
        static void CheckIn(ManagedFileNode manageFileNode, bool keepEditable, bool silentMode)
        {
            if (!VaultStateUtils.IsVaultConnected()) { return; }

            IFile parentIFile = new Autodesk.DataManagement.Addin.Framework.Services.File(manageFileNode.LocalFilePath);
            // The parent state is read before the children are processed. The IsCheckInable
            // decision below therefore uses the state from before any child check-ins.
            var parentVaultFile = CreateVaultManageFile(manageFileNode.LocalFilePath);

            var childrenIAssociations = new List<IAssociation>();
            foreach (var reference in manageFileNode.Children)
            {
                var childVaultFile = CreateVaultManageFile(reference.ChildNode.LocalFilePath);
                IFile childIFile = new Autodesk.DataManagement.Addin.Framework.Services.File(reference.ChildNode.LocalFilePath);

                IAssociation iAssociation = new Autodesk.DataManagement.Addin.Framework.Services.Association(
                    parentIFile, childIFile, reference.RefId, reference.Source, AssociationType.Attachment);
                childrenIAssociations.Add(iAssociation);

                CheckIn(reference.ChildNode, keepEditable, silentMode);
            }

            var param = new CheckInParam();
            param.Children = childrenIAssociations;
            param.KeepCheckOut = keepEditable;
            // Files that are not checkable, such as ones not checked out, are skipped silently.
            // Their children have still been processed by then.
            if (parentVaultFile.IsCheckInable)
            {
                Entry.ActiveConnection.CheckIn(parentIFile, param);
            }
        }

        /// <summary>
        /// Checks out one file. It does nothing when disconnected, when the file is neither
        /// checkable nor a historical version, or when the local file is missing.
        /// </summary>
        static void CheckOut(string localFilePath, bool silentMode)
        {
            if (!VaultStateUtils.IsVaultConnected()) { return; }

            var vaultFile = CreateVaultManageFile(localFilePath);
            if (!vaultFile.IsCheckOutable && !vaultFile.IsHistoricalVersion) { return; }

            System.IO.FileInfo fileInfo = new System.IO.FileInfo(localFilePath);
            if (fileInfo == null || !fileInfo.Exists) { return; }

            // The read-only flag is cleared first so the delete and re-download below, and later
            // edits, are not blocked by the local attribute.
            fileInfo.IsReadOnly = false;

            // For historical versions, or when overwriting related files has been requested, the
            // local copy is replaced by the latest from the vault before check-out. Otherwise the
            // user would be editing an older version.
            if (vaultFile.IsHistoricalVersion || VaultDialogUtils.OverwriteRelatedFile) // forcing overwrite file locally for non historical version
            {
                // Don't undo check out the existing files, because this asssumes the existing
                // files are checked out, which is false.
                // (When the file isn't checked out, the undo check out will just fail silently)

                // continue to do below override action, which mimic the behaviour of overwrite file, by redownlaoding it from Vault and do checkout.
                try { System.IO.File.Delete(vaultFile.LocalFilePath); }
                catch { }

                Entry.ActiveConnection.Download(new Autodesk.DataManagement.Addin.Framework.Services.File(localFilePath), null);
            }

            var result = Entry.ActiveConnection.CheckOut(new Autodesk.DataManagement.Addin.Framework.Services.File(localFilePath), null);
            if (result.Exception != null) { throw result.Exception; }
        }

        static string CreateFileListMessage(
            string message, 
            List<VaultManagedFile> vaultManagedFiles)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(message);
            builder.Append("\n");
            foreach (var vaultFile in vaultManagedFiles)
            {
                builder.Append(vaultFile.Name);
                builder.Append("\n");
            }
            return builder.ToString();
        }

        static void CheckFilesVaultStates(string[] localFilePaths,
                                                    out List<VaultManagedFile> needCheckOutToEditFiles,
                                                    out List<VaultManagedFile> outOfTurnFiles,
                                                    out List<VaultManagedFile> unEditableFiles)
        {
            needCheckOutToEditFiles = new List<VaultManagedFile>(); // need to checkout to edit
            outOfTurnFiles = new List<VaultManagedFile>();          // out of turn (need to retrieve first)
            unEditableFiles = new List<VaultManagedFile>();         // checked out / locked files (can't be doing anything)

            var vaultManagedFiles = CreateVaultManagedFiles(localFilePaths);
            foreach (var vaultManagedFile in vaultManagedFiles)
            {
                // Non-editable files go only into unEditableFiles. An editable file can appear in
                // both the out-of-turn and needs-check-out lists.
                if (!vaultManagedFile.IsFileEditable)
                {
                    unEditableFiles.Add(vaultManagedFile);
                    // put non editable file into one list no matter it is out of turn or need checkout,
                    // because we will block whole process if having any non editable file.
                    continue;
                }
                if (vaultManagedFile.IsOutOfTurn)
                {
                    outOfTurnFiles.Add(vaultManagedFile);
                }
                if (vaultManagedFile.IsCheckOutable)
                {
                    needCheckOutToEditFiles.Add(vaultManagedFile);
                }
            }
        }

        internal static DocumentService DocService
        {
            get { return Entry.ActiveConnection.Connection.WebServiceManager.DocumentService; }
        }

        /// <summary>
        /// Splits ids into batches of at most SERVER_CALL_MAX_SIZE (250) and runs the action once
        /// per batch. Example: 600 ids give batches of 250, 250 and 100. An empty list gives no
        /// batches, so the action is never called. With needParallel the action runs on several
        /// threads at once, so it must tolerate concurrent calls.
        /// </summary>
        internal static void GroupServerAction(IList<long> allFileIds, Action<List<long>> serverActionUnit, bool needParallel = false)
        {
            /**
             * This method splits all file ids into groups, because we are sending these file ids into server side at once, which might cause issues,
             * so we defends the maximum number of file ids -- if there are hundreds of files, we split them into four/five group, and execute the action,
             * so the server won't under any pressure, still serving the client action.
             **/
            var splitFileIds = new List<long>();
            var splitFileIdsGroups = new List<List<long>>();
            for (var i = 0; i < allFileIds.Count; i++)
            {
                splitFileIds.Add(allFileIds[i]);

                // Keep filling the current batch until it reaches the maximum size or the last id
                // is added. The second condition makes sure a final partial batch is flushed
                // rather than dropped.
                if (splitFileIds.Count < SERVER_CALL_MAX_SIZE && i < allFileIds.Count - 1) continue;

                splitFileIdsGroups.Add(splitFileIds);
                // A fresh list is started after each flush because the previous list object is now
                // owned by splitFileIdsGroups and must not be appended to again.
                splitFileIds = new List<long>();
            }

            if (needParallel) // parallel does better in retrieving latest file status
            {
                Parallel.ForEach(splitFileIdsGroups, splitFileIdsGroup =>
                {
                    serverActionUnit.Invoke(splitFileIdsGroup);
                });
            }
            else
            {
                foreach (var splitFileIdsGroup in splitFileIdsGroups)
                {
                    serverActionUnit.Invoke(splitFileIdsGroup);
                }
            }
        }

        #endregion
    }
}
