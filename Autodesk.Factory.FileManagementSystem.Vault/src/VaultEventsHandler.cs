/*
 * Reacts to Vault document-service operations so that factory layout files and their linked files
 * stay in step. HookVaultEvents subscribes connection handlers and post-command handlers once, and
 * UnhookVaultEvents removes them; instance handlers are attached through a single lazily created
 * Instance. After a successful add, check-in, check-out, download or undo check-out, each handler
 * resolves a local path and keeps only factory layout files. It then builds Vault structures,
 * refreshes data files, or checks out or reverts linked files, either at once or through the
 * delayed lists in VaultLinkedFileUtils. Static Post...Processing flags stop a handler from
 * re-entering while its own follow-up work raises more events.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.Factory.Core.Main;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Services.Protocols;
using static Autodesk.Factory.FactoryHost.Host;
using Autodesk.Factory.FileManagementSystem.Vault.VaultAssets;
using Autodesk.Factory.FileManagementSystem.Common;
using File = Autodesk.Connectivity.WebServices.File;
using Folder = Autodesk.Connectivity.WebServices.Folder;
using VaultEntry = Autodesk.DataManagement.Addin.Vault.Entry;

namespace Autodesk.Factory.FileManagementSystem.Vault
{
    internal class VaultEventsHandler
    {
        private static VaultEventsHandler m_instance { get; set; }

        /// <summary>
        /// Created on first read and reused afterwards. The -= calls in InnerUnhookVaultEvents only
        /// remove a handler when they use the same target instance that += used, so a fresh
        /// instance there would leave the handlers attached.
        /// </summary>
        private static VaultEventsHandler Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new VaultEventsHandler();
                }
                return m_instance;
            }
        }

        public string vId = "DAA6035D-32DA-4638-B987-E6A446613546";
        /// <summary>
        /// Compared with WebServiceInvokeEventArgs.MethodName, because undo check-out is picked up
        /// from the generic PostInvokeEvents and not from a dedicated post event.
        /// </summary>
        private const string UNDOCHECKMETHODNAME = "UndoCheckoutFile";

        /// <summary>
        /// True between a hook and the matching unhook. It stops a second subscription, which would
        /// make every handler run twice per event.
        /// </summary>
        private static bool Hooked { get; set; }

        /// <summary>
        /// Set while an add or check-in post step runs. CheckoutFileEvents_Post also reads it, so
        /// check-outs raised by that work are ignored.
        /// </summary>
        private static bool PostAddCheckInProcessing { get; set; }

        private static bool PostCheckOutProcessing { get; set; }

        private static bool PostUndoCheckOutProcessing { get; set; }

        /// <summary>
        /// Guards DownloadFileEvents_Post. The data-file retrieval it starts can raise further
        /// download events, and those must not re-run the handler.
        /// </summary>
        private static bool PostDownlaodProcessing { get; set; }

        /// <summary>
        /// Returns without touching VaultEntry when Vault is not installed. The same check guards
        /// unhooking.
        /// </summary>
        internal static void HookVaultEvents()
        {
            if (!VaultStateUtils.IsVaultInstalled())
            {
                return;
            }
            InnerHookVaultEvents();
        }

        internal static void UnhookVaultEvents()
        {
            if (!VaultStateUtils.IsVaultInstalled())
            {
                return;
            }
            InnerUnhookVaultEvents();
        }

        private static void InnerHookVaultEvents()
        {
            if (Hooked)
            {
                return;
            }
            // PostInvokeEvents, which carries undo check-out, is not hooked here. It is attached
            // in ActiveConnection_ConnectionEstablished, once the connection's DocumentService
            // exists.
            VaultEntry.ActiveConnection.ConnectionEstablished += ActiveConnection_ConnectionEstablished;
            VaultEntry.ActiveConnection.ConnectionDestroyed += ActiveConnection_ConnectionDestroyed;
            DocumentService.CheckoutFileEvents.Post += Instance.CheckoutFileEvents_Post;
            DocumentService.CheckinFileEvents.Post += Instance.CheckinFileEvents_Post;
            DocumentService.AddFileEvents.Post += Instance.AddFileEvents_Post;
            DocumentService.DownloadFileEvents.Post += Instance.DownloadFileEvents_Post;
            Hooked = true;
        }

        private static void InnerUnhookVaultEvents()
        {
            if (!Hooked)
            {
                return;
            }
            VaultEntry.ActiveConnection.ConnectionEstablished -= ActiveConnection_ConnectionEstablished;
            VaultEntry.ActiveConnection.ConnectionDestroyed -= ActiveConnection_ConnectionDestroyed;
            DocumentService.CheckoutFileEvents.Post -= Instance.CheckoutFileEvents_Post;
            DocumentService.CheckinFileEvents.Post -= Instance.CheckinFileEvents_Post;
            DocumentService.AddFileEvents.Post -= Instance.AddFileEvents_Post;
            DocumentService.DownloadFileEvents.Post -= Instance.DownloadFileEvents_Post;
            Hooked = false;
        }

        /// <summary>
        /// Returns true only when Vault is connected, the sender is an IWebService and the command
        /// status is SUCCESS. Failed or cancelled commands therefore never trigger follow-up work.
        /// </summary>
        private static bool PreCheckForVaultEventHandler(object sender, WebServiceCommandEventArgs e)
        {
            if (!VaultStateUtils.IsVaultConnected())
            {
                return false; //不处理
            }
            if (!(sender is IWebService))
            {
                return false; //不处理
            }
            if (e.Status != EventStatus.SUCCESS)
            {
                return false; //不处理
            }
            return true;
        }

        /// <summary>
        /// Shows at most one warning. Linked paths that are empty or missing on disk are skipped,
        /// as are vaulted files that cannot be checked in. The first remaining path, either
        /// unvaulted or vaulted and check-inable, shows the warning and ends the loop. Example: for
        /// linked files [a missing, b vaulted but not check-inable, c not vaulted], the warning
        /// appears when c is reached.
        /// </summary>
        private static void AddOrCheckInLinkedFileWithDeps(string targetLocalFilePath, bool keepEditable)
        {
            if (!VaultDialogUtils.CheckInRelatedFile)
            {
                return;
            }

            // Nothing is done when the host has no existing document entity for this path.
            var codeFile = HostApplicationUtility.FindExistingDocumentEntity(targetLocalFilePath);

            if (codeFile == null)
            {
                return;
            }

            var linkedFilePaths = FactoryFileManagementSystem.GetLinkedFilePaths(targetLocalFilePath, false, false);
            foreach (string linkedFilePath in linkedFilePaths)
            {
                if (string.IsNullOrEmpty(linkedFilePath) || !System.IO.File.Exists(linkedFilePath))
                {
                    continue;
                }
                var relatedVaultFile = VaultManagementSystem.CreateVaultManageFile(linkedFilePath);
                if (relatedVaultFile.IsFileVaulted && !relatedVaultFile.IsCheckInable) continue;
                VaultDialogUtils.ShowCheckInWarningMessage(string.Format(Resource.CheckIn_Dialog_Message_Without_Open, 1));
                break;
            }
        }

        /// <summary>
        /// Reads every version of the checked-in file by its master id and maps the first one to a
        /// local path. A SoapException yields an empty string, and AddOrCheckinFileEvents_Post
        /// treats that as nothing to do.
        /// </summary>
        private static string ExtractLocalFilePathFromCheckInArgs(CheckinFileCommandEventArgs checkInArgs)
        {
            using (var mappingEnv = new VaultMappingEnvironment())
            {
                try
                {
                    File[] allVersionFiles = VaultEntry.ActiveConnection.Connection.WebServiceManager
                        .DocumentService.GetFilesByMasterId(checkInArgs.FileMasterId);
                    return VaultManagementSystem.GetLocalFilePath(allVersionFiles[0]);
                }
                catch (SoapException)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns null for other method names, for a null or empty return array, or when the first
        /// element is not a File. It returns an empty string on SoapException. The caller filters
        /// both results with IsNullOrEmpty.
        /// </summary>
        private static string ExtractUndoCheckOutFileFromPostInvokeEventArg(WebServiceInvokeEventArgs webServiceInvokeEventArgs)
        {
            if (webServiceInvokeEventArgs.MethodName != UNDOCHECKMETHODNAME)
            {
                return null;
            }

            if (webServiceInvokeEventArgs.ReturnValue == null || ((object[])webServiceInvokeEventArgs.ReturnValue).Count() <= 0)
            {
                return null;
            }

            var file = ((object[])webServiceInvokeEventArgs.ReturnValue)[0] as File;
            if (file == null)
            {
                return null;
            }

            using (var mappingEnv = new VaultMappingEnvironment())
            {
                try
                {
                    File[] allVersionFiles = VaultEntry.ActiveConnection.Connection.WebServiceManager
                        .DocumentService.GetFilesByMasterId(file.MasterId);
                    return VaultManagementSystem.GetLocalFilePath(allVersionFiles[0]);
                }
                catch (SoapException)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Maps downloaded file ids to local paths. It fetches the files, fetches all their folders
        /// in one call, indexes the folders by id, then computes a local path for each file whose
        /// folder came back. Files without a returned folder are dropped, so the result can be
        /// shorter than FileIds. Returns null on SoapException.
        /// </summary>
        private static string[] ExtractLocalFilePathsFromDownloadArgs(DownloadFileCommandEventArgs downloadFileCommandEventArgs)
        {
            var filePaths = new List<string>();
            using (var mappingEnv = new VaultMappingEnvironment())
            {
                try
                {
                    File[] remoteFiles = VaultEntry.ActiveConnection.Connection.WebServiceManager
                        .DocumentService.GetFilesByIds(downloadFileCommandEventArgs.FileIds);

                    var folderIdList = new List<long>();
                    foreach (File remoteFile in remoteFiles)
                    {
                        folderIdList.Add(remoteFile.FolderId);
                    }

                    Folder[] folders = VaultEntry.ActiveConnection.Connection.WebServiceManager.DocumentService.GetFoldersByIds(folderIdList.ToArray());
                    var folderDict = new Dictionary<long, Folder>();
                    foreach (Folder folder in folders)
                    {
                        // Keeps the first folder seen for each id. Two files in folder 7 add 7
                        // twice to folderIdList, and the lookup must tolerate a repeated folder in
                        // the result.
                        if (!folderDict.Keys.Contains(folder.Id))
                        {
                            folderDict[folder.Id] = folder;
                        }
                    }

                    foreach (File remoteFile in remoteFiles)
                    {
                        if (folderDict.Keys.Contains(remoteFile.FolderId))
                        {
                            Folder remoteFolder = folderDict[remoteFile.FolderId];
                            var remoteFileVersion = new RemoteFileVersion(remoteFile, remoteFolder);
                            string localFilePath = VaultEntry.ActiveConnection.ComputeLocalPath(remoteFileVersion);
                            filePaths.Add(localFilePath);
                        }
                    }
                    return filePaths.ToArray();
                }
                catch (SoapException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Each level of the active connection is checked for null before the undo check-out hook
        /// is attached. Login is only announced after that hook is in place, and failures go to
        /// VaultExceptionHandler.
        /// </summary>
        private static void ActiveConnection_ConnectionEstablished(object sender, EventArgs e)
        {
            try
            {
                if (VaultEntry.ActiveConnection == null || VaultEntry.ActiveConnection.Connection == null || VaultEntry.ActiveConnection.Connection.WebServiceManager == null || VaultEntry.ActiveConnection.Connection.WebServiceManager.DocumentService == null)
                {
                    return;
                }
                VaultEntry.ActiveConnection.Connection.WebServiceManager.DocumentService.PostInvokeEvents += DocumentService_PostInvokeEvents;
                FactoryCore.Messenger.NotifyColleagues("DataManageSystemLogin");
            }
            catch (Exception ex)
            {
                VaultExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Announces logout to other components through the messenger.
        /// </summary>
        private static void ActiveConnection_ConnectionDestroyed(object sender, EventArgs e)
        {
                FactoryCore.Messenger.NotifyColleagues("DatamanageSystemLogout");
        }

        /// <summary>
        /// Adding a file has no keep-checked-out choice here, so false is passed. The local path
        /// comes straight from the event's FileName.
        /// </summary>
        private void AddFileEvents_Post(object sender, AddFileCommandEventArgs e)
        {
            try
            {
                string localFilePath = e.FileName;

                bool keepCheckOut = false;

                AddOrCheckinFileEvents_Post(sender, e, localFilePath, keepCheckOut, e.Comment);
            }
            catch (Exception ex)
            {
                VaultExceptionHandler.Handle(ex);
            }
        }

        private void DownloadFileEvents_Post(object sender, DownloadFileCommandEventArgs e)
        {
            if (PostDownlaodProcessing)
            {
                return;
            }

            try
            {
                // Set inside try, so the finally clears it on every early return as well as on
                // exceptions.
                PostDownlaodProcessing = true;

                if (!VaultAssetManager.IsValidVaultForAsset())
                {
                    return;
                }

                if (!PreCheckForVaultEventHandler(sender, e))
                {
                    return;
                }

                string[] allLocalFiles = ExtractLocalFilePathsFromDownloadArgs(e);
                if (allLocalFiles == null || allLocalFiles.Length == 0)
                {
                    return;
                }

                using (var mappingEnv = new VaultMappingEnvironment())
                {
                    foreach (string localFile in allLocalFiles)
                    {
                        // Only layout files whose data file is a separate path are processed.
                        if (FactoryFileManagementSystem.IsFactoryLayoutFile(localFile))
                        {
                            var dataFilePath = FactoryFileManagementSystem.GetDataFilePath(localFile);
                            // A case-insensitive match means the layout is its own data file, so
                            // there is nothing to refresh.
                            if (string.Compare(dataFilePath, localFile, true) != 0)
                            {
                                // When both the layout and its data file are checked out and
                                // modified locally, the user is asked whether to overwrite, and
                                // RetrieveFiles receives that answer. Otherwise the data file is
                                // simply brought to the latest version.
                                if (VaultLinkedFileUtils.NeedOverrideDataFile(localFile))
                                {
                                    var userChooseOverwrite = VaultDialogUtils.ShowOverwriteDataModelFile(
                                                       string.Format(Resource.Download_Dialog_Message_Overwrite_Question, Path.GetFileName(localFile)));
                                    FactoryFileManagementSystem.RetrieveFiles(new[] { dataFilePath }, userChooseOverwrite, false);
                                }
                                else
                                {
                                    FactoryFileManagementSystem.UpdateFileToLatest(dataFilePath, false, true);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                VaultExceptionHandler.Handle(ex);
            }
            finally
            {
                PostDownlaodProcessing = false;
            }
        }

        private void CheckinFileEvents_Post(object sender, CheckinFileCommandEventArgs e)
        {
            try
            {
                string localFilePath = ExtractLocalFilePathFromCheckInArgs(e);
                // The user's keep-checked-out choice is passed through to the shared post step.
                bool keepCheckOut = e.KeepCheckedOut;

                AddOrCheckinFileEvents_Post(sender, e, localFilePath, keepCheckOut, e.Comment);
            }
            catch (Exception ex)
            {
                VaultExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Shared by add and check-in. It builds the layout's object structure in Vault, then its
        /// data structure with the command's comment, and finally checks the linked files for a
        /// check-in warning. Paths that are empty, missing or not factory layouts stop early.
        /// </summary>
        private void AddOrCheckinFileEvents_Post(object sender, WebServiceCommandEventArgs e, string localFilePath, bool keepCheckOut, string comment)
        {
            // Nested add or check-in events raised by the Vault structure building are ignored
            // while the outer call runs.
            if (PostAddCheckInProcessing)
            {
                return;
            }

            try
            {
                PostAddCheckInProcessing = true;

                if (!PreCheckForVaultEventHandler(sender, e))
                {
                    return;
                }

                // 判断是否是cad文件，如果不是，返回
                if (string.IsNullOrEmpty(localFilePath) || !System.IO.File.Exists(localFilePath))
                {
                    return;
                }

                if (!FactoryFileManagementSystem.IsFactoryLayoutFile(localFilePath))
                {
                    return;
                }

                VaultLayoutManager.BuildLayoutObjectStructureInVault(localFilePath);

                VaultLayoutManager.BuildLayoutDataStructureInVault(localFilePath, comment);

                AddOrCheckInLinkedFileWithDeps(localFilePath, keepCheckOut);
            }
            catch (Exception ex)
            {
                VaultExceptionHandler.Handle(ex);
            }
            finally
            {
                PostAddCheckInProcessing = false;
            }
        }

        private void CheckoutFileEvents_Post(object sender, CheckoutFileCommandEventArgs e)
        {
            if (PostCheckOutProcessing)
            {
                return;
            }

            // Check-outs raised during add or check-in processing are left alone.
            if (PostAddCheckInProcessing) return;

            try
            {
                PostCheckOutProcessing = true;

                if (!PreCheckForVaultEventHandler(sender, e))
                {
                    return;
                }

                string localFilePath = e.LocalPath;

                // 判断是否是cad文件，如果不是，返回
                if (!FactoryFileManagementSystem.IsFactoryLayoutFile(localFilePath))
                {
                    return;
                }

                // When the local copy is absent, it is retrieved with its references. The path is
                // then checked again, and the handler returns if the file is still missing.
                if (string.IsNullOrEmpty(localFilePath) || !System.IO.File.Exists(localFilePath))
                {
                    FactoryFileManagementSystem.RetrieveFileWithRefs(localFilePath, true);
                }

                if (string.IsNullOrEmpty(localFilePath) || !System.IO.File.Exists(localFilePath))
                {
                    return;
                }

                // In delayed mode the path is queued for a later batch through
                // ShowCheckOutLinkedFileMessage. Otherwise its linked files are checked out now.
                if (VaultLinkedFileUtils.DelayHanldeWorkflow)
                {
                    VaultLinkedFileUtils.AddToCheckOutList(localFilePath);
                }
                else
                {
                    VaultLinkedFileUtils.CheckoutLinkedFile(new List<string> { localFilePath });
                }
            }
            catch (Exception ex)
            {
                VaultExceptionHandler.Handle(ex);
            }
            finally
            {
                PostCheckOutProcessing = false;
            }
        }

        /// <summary>
        /// Static because ActiveConnection_ConnectionEstablished attaches it to the connection's
        /// DocumentService. The guard flag is set only after an undo check-out path is found, so
        /// unrelated service calls never block it. The user must confirm the question, formatted
        /// with a count of 1 and the connection's user name, before linked files are reverted or
        /// queued.
        /// </summary>
        private static void DocumentService_PostInvokeEvents(object sender, WebServiceInvokeEventArgs e)
        {
            if (PostUndoCheckOutProcessing)
            {
                return;
            }

            try
            {
                var localFilePath = ExtractUndoCheckOutFileFromPostInvokeEventArg(e);
                if (string.IsNullOrEmpty(localFilePath))
                {
                    return;
                }

                PostUndoCheckOutProcessing = true;

                if (!FactoryFileManagementSystem.IsFactoryLayoutFile(localFilePath))
                {
                    return;
                }

                if (!VaultDialogUtils.ShowUndoCheckOutWarningMessage(string.Format(Resource.UndoCheckOut_Dialog_Message_Question, 1, VaultEntry.ActiveConnection.Connection.UserName)))
                {
                    return;
                }

                if (VaultLinkedFileUtils.DelayHanldeWorkflow)
                {
                    VaultLinkedFileUtils.AddToUndoCheckOutList(localFilePath);
                }
                else
                {
                    VaultLinkedFileUtils.UndoCheckOutLinkedFile(new List<string> { localFilePath });
                }
            }
            catch (Exception ex)
            {
                VaultExceptionHandler.Handle(ex);
            }
            finally
            {
                PostUndoCheckOutProcessing = false;
            }
        }
    }
}
