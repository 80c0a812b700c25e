/*
 * Checks out or reverts the files linked to factory layout files. This happens either immediately
 * or later, from lists gathered while DelayHanldeWorkflow is set. ResetFlag switches delayed mode
 * and empties both lists, the AddTo methods queue paths, and the Show...Message methods process
 * the queued paths as one batch. NeedOverrideDataFile decides whether a downloaded layout's data
 * file calls for an overwrite prompt.
 */
using Autodesk.Factory.FileManagementSystem.Common;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Factory.FileManagementSystem.Vault
{
    public class VaultLinkedFileUtils
    {
        internal static bool DelayHanldeWorkflow { get; private set; }
        private static List<string> delayCheckOutFilePaths = new List<string>();
        private static List<string> delayUndoCheckOutFilePaths = new List<string>();

        /// <summary>
        /// Clears both lists so that paths queued for an earlier batch are not processed again.
        /// </summary>
        internal static void ResetFlag(bool delayHanldeWorkflow = false)
        {
            DelayHanldeWorkflow = delayHanldeWorkflow;
            CleanDelayCheckOutFilePaths();
            CleanDelayUndoCheckOutFilePaths();
        }

        internal static void AddToCheckOutList(string currentFilePath)
        {
            // IsNullOrWhiteSpace already rejects null and empty paths. Contains uses
            // case-sensitive comparison, so paths that differ only in letter case are both kept.
            if (!delayCheckOutFilePaths.Contains(currentFilePath) && !string.IsNullOrEmpty(currentFilePath)
                && !string.IsNullOrWhiteSpace(currentFilePath))
                delayCheckOutFilePaths.Add(currentFilePath);
        }

        /// <summary>
        /// For each layout path, collects linked files that are not already in the input, not
        /// already collected, vaulted, and not checked out by the logged-in user. Example: a layout
        /// links [A checked out by the user, B.LayoutData vaulted and free]. The final list is
        /// [B.LayoutData], and since that one file ends in .LayoutData, it is made editable without
        /// a prompt.
        /// </summary>
        internal static void CheckoutLinkedFile(List<string> checkOutFilePathList)
        {
            if (!VaultDialogUtils.CheckOutRelatedFile)
            {
                return;
            }

            var layoutList = checkOutFilePathList.Where(o =>
            FactoryFileManagementSystem.IsFactoryLayoutFile(o));

            //存放CheckOut的最终文件列表
            var finalCheckOutList = new List<string>();

            //存放CheckOut的最终文件
            foreach (var layoutPath in layoutList)
            {
                var linkedFiles = FactoryFileManagementSystem.GetLinkedFilePaths(layoutPath, false, true);//取伴随文件
                if (linkedFiles != null && linkedFiles.Count > 0)
                {
                    foreach (var linkedFile in linkedFiles)
                    {
                        if (!checkOutFilePathList.Contains(linkedFile) && !finalCheckOutList.Contains(linkedFile))
                        {
                            var checkOutLinkedFileStatus = VaultManagementSystem.CreateVaultManageFile(linkedFile);

                            if (checkOutLinkedFileStatus.IsFileVaulted && !checkOutLinkedFileStatus.VaultInfo.CheckedOutByLoginUser)
                            {
                                finalCheckOutList.Add(linkedFile);
                            }
                        }
                    }
                }
            }

            if (finalCheckOutList.Count == 0)
            {
                return;
            }

            // The confirmation dialog lists file names one per line and is skipped for a lone
            // .LayoutData file. Declining it stops before anything is made editable.
            if(!CheckIfDatamModelRemain(finalCheckOutList) && !VaultDialogUtils.ShowCheckoutWarningMessage(string.Format(Resource.CheckOut_Dialog_Message_Question, string.Join("\n", finalCheckOutList.Select(Path.GetFileName)))))
            {
                return;
            }

            FactoryFileManagementSystem.MakeFilesEditable(finalCheckOutList.ToArray(), true);
        }

        /// <summary>
        /// True only for exactly one path, and only when that path ends in ".LayoutData" with
        /// matching letter case.
        /// </summary>
        private static bool CheckIfDatamModelRemain(List<string> filePaths)
        {
            if (filePaths.Count == 1)
            {
                return filePaths.First().EndsWith(".LayoutData");
            }

            return false;
        }

        internal static void ShowCheckOutLinkedFileMessage()
        {
            if (delayCheckOutFilePaths.Count == 0)
            {
                return;
            }
            // Processes the queued list itself. It is not cleared here; ResetFlag does that.
            CheckoutLinkedFile(delayCheckOutFilePaths);
        }

        private static void CleanDelayCheckOutFilePaths()
        {
            delayCheckOutFilePaths.Clear();
        }

        internal static void AddToUndoCheckOutList(string currentFilePath)
        {
            if (!delayUndoCheckOutFilePaths.Contains(currentFilePath) && !string.IsNullOrEmpty(currentFilePath)
                 && !string.IsNullOrWhiteSpace(currentFilePath))
                delayUndoCheckOutFilePaths.Add(currentFilePath);
        }

        /// <summary>
        /// Collects linked files that are vaulted and check-inable and not in the input. Only those
        /// that still exist on disk are passed to RevertFiles. No prompt is shown here, because the
        /// events handler has already asked.
        /// </summary>
        internal static void UndoCheckOutLinkedFile(List<string> undoCheckOutFilePathList)
        {
            if (!VaultDialogUtils.UndoCheckOutRelatedFile)
            {
                return;
            }

            var layoutList = undoCheckOutFilePathList.Where(o =>
            FactoryFileManagementSystem.IsFactoryLayoutFile(o));

            var finalUndoCheckOutList = new List<string>();

            foreach (var layoutPath in layoutList)
            {
                var linkedFiles = FactoryFileManagementSystem.GetLinkedFilePaths(layoutPath, false, true);
                if (linkedFiles != null && linkedFiles.Count > 0)
                {
                    foreach (var linkedFile in linkedFiles)
                    {
                        if (!undoCheckOutFilePathList.Contains(linkedFile) && !finalUndoCheckOutList.Contains(linkedFile))
                        {
                            var undoCheckOutLinkedFileStatus = VaultManagementSystem.CreateVaultManageFile(linkedFile);
                            if (undoCheckOutLinkedFileStatus.IsFileVaulted && undoCheckOutLinkedFileStatus.IsCheckInable)
                            {
                                finalUndoCheckOutList.Add(linkedFile);
                            }
                        }
                    }
                }
            }

            if (finalUndoCheckOutList.Count == 0)
            {
                return;
            }

            FactoryFileManagementSystem.RevertFiles(finalUndoCheckOutList.FindAll(filePath => File.Exists(filePath)).ToArray(), true);
        }

        internal static void ShowUndoCheckOutLinkedFileMessage()
        {
            if (delayUndoCheckOutFilePaths.Count == 0)
            {
                return;
            }
            UndoCheckOutLinkedFile(delayUndoCheckOutFilePaths);
        }

        private static void CleanDelayUndoCheckOutFilePaths()
        {
            delayUndoCheckOutFilePaths.Clear();
        }

        /// <summary>
        /// Returns true only when both the layout file and its data file are vaulted, present
        /// locally, modified locally and check-inable.
        /// </summary>
        internal static bool NeedOverrideDataFile(string cadFilePath)
        {
            if (!VaultManagementSystem.CreateVaultManageFile(cadFilePath).CheckedOutAndModifiedOnLocal)
            {
                //Error: User checked out this file but cancelled. So, when not modified, it cannot be downloaded
                return false;
            }

            var localDataFilePath = FactoryFileManagementSystem.GetDataFilePath(cadFilePath);
            //Error: User checked out the datafile but not modified. So, when not modified, it cannot be downlaod
            if (!VaultManagementSystem.CreateVaultManageFile(localDataFilePath).CheckedOutAndModifiedOnLocal)
            {
                return false;
            }

            return true;
        }
    }
}
