/*
 * Fallback file management system for plain files on disk. It claims a set of paths only when
 * every one exists, and its save, retrieve and revert members do no work. Editing comes down to
 * the read-only attribute. CanFilesBeEditable and CanFilesBeSaved report whether any existing file
 * is read-only, SetFilesEditablePreCheck asks the user to confirm unless silent, and
 * SetFilesEditable then clears the flag. Files that do not exist never count as read-only.
 */
using Autodesk.Factory.FileManagementSystem.Common.Interface;
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.Factory.FileManagementSystem.Common
{
    internal class LocalManagementSystem : IFileManagementSystem
    {
        public string SystemName { get { return "Local"; } }

        /// <summary>
        /// Because it is default file management system which has worst priority, always mark it as true, and let higher priority ones to check the availability
        /// </summary>
        /// <returns></returns>
        public bool IsAvailable()
        {
            // IsAvailable and IsActive both return true unconditionally, so when this system is
            // registered it is always eligible in the dispatcher, and its place in the
            // registration order decides whether it wins.
            return true;
        }

        public bool IsActive()
        {
            return true;
        }

        /// <summary>
        /// An empty array returns true. The dispatcher passes a single path, so a file is claimed
        /// here only when it exists.
        /// </summary>
        public bool AreFilesManaged(string[] localFilePaths)
        {
            foreach (var file in localFilePaths)
            {
                if (!File.Exists(file))
                {
                    return false;
                }
            }
            return true;
        }

        public bool CanFilesBeEditable(string[] localFilePaths, bool silentMode)
        {
            // True when none of the existing files is read-only; missing files do not block
            // editing.
            if (GetReadonlyFileList(localFilePaths).Count <= 0)
                return true;
            return false;
        }

        public bool SetFilesEditablePreCheck(string[] localFilePaths, bool silentMode)
        {
            // With no read-only files the dialog is skipped. In silent mode read-only files are
            // accepted without asking; otherwise only a Yes answer returns true.
            if (GetReadonlyFileList(localFilePaths).Count <= 0)
                return true;

            if (!silentMode)
            {
                //Prompt user to confirm if they really want to do this
                DialogResult confirm = MessageBox.Show(
                    Resource.CannotEditFiles_Dialog_Message,
                    Resource.CannotEditFiles_Dialog_Title,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning);
                if (confirm != DialogResult.Yes)
                {
                    return false;
                }
            }
            return true;
        }

        public bool SetFilesEditable(string[] localFilePaths, bool silentMode)
        {
            // Any exception stops the loop and returns false, and files processed before the
            // failure stay writable.
            try
            {
                foreach (string filePath in localFilePaths)
                {
                    //Just remove the read-only property.
                    RemoveReadOnly(filePath);
                }

            }
            catch
            {
                return false;
            }

            return true;
        }

        public bool CanFilesBeSaved(ManagedFileNode[] manageFileNodes, bool silentMode)
        {
            // Checks every path in each node's tree, children included; GetReadonlyFileList
            // removes duplicates across trees. silentMode is passed through, but the check never
            // prompts.
            System.Collections.Generic.List<string> refFilePaths = new System.Collections.Generic.List<string>();
            foreach (var node in manageFileNodes)
            {
                var allRelatedFilePaths = ManagedFileNode.GetAllRelatedFilePaths(node);
                refFilePaths.AddRange(allRelatedFilePaths);
            }
            return CanFilesBeEditable(refFilePaths.ToArray(), silentMode);
        }

        public bool SaveFiles(ManagedFileNode[] manageFileNodes, bool keepFileEditable, bool silentMode)
        {
            //Won't do anything when saving files into non-remote management system 
            return true;
        }

        public bool CanFilesBeRetrieved(string[] localFilePaths, bool silentMode)
        {
           // Always false, so the reference provider never calls RetrieveFiles on this system.
           return false;
        }
        public string[] RetrieveFiles(string[] localFilePaths, bool silentMode, bool forceRetrieve, bool includeChildren)
        {
            return new string[] { };
        }
        public bool CanFilesBeReverted(string[] localFilePaths, bool silentMode)
        {
            return false;
        }

        public bool RevertFiles(string[] localFilePaths, bool silentMode)
        {
            return false; //No revert for local file system
        }


        public bool IsRemote()
        {
            return false;
        }

        public bool NeedUpdateFile(string localFilePath, out string updateReason)
        {
            updateReason = string.Empty;
            return false;
        }

        /// <summary>
        /// Nonexistent paths are skipped, and a path listed twice appears once, compared
        /// case-sensitively.
        /// </summary>
        private static System.Collections.Generic.List<string> GetReadonlyFileList(string[] localFilePaths)
        {
            System.Collections.Generic.List<string> readonlyFileList = new System.Collections.Generic.List<string>();
            foreach (string fileStr in localFilePaths)
            {
                FileInfo info = new FileInfo(fileStr);
                if (info.Exists && info.IsReadOnly)
                {
                    if (!readonlyFileList.Contains(fileStr))
                        readonlyFileList.Add(fileStr);
                }
            }
            return readonlyFileList;
        }

        private static void RemoveReadOnly(string filePath)
        {
            // Missing files are ignored. Only the ReadOnly bit is cleared; other attributes are
            // kept by masking with its complement.
            if (!File.Exists(filePath))
                return;

            //If the attributes of the file are read only, clear that attribute
            if ((File.GetAttributes(filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                File.SetAttributes(filePath, File.GetAttributes(filePath) & ~FileAttributes.ReadOnly);
        }

        /// <summary>
        /// Joins the message and each file's name without its directory, each followed by a
        /// newline: message M with C:\a\b.dwg gives M, newline, b.dwg, newline.
        /// </summary>
        private static string CreateFileListMessage(string message, System.Collections.Generic.List<string> readonlyFilePaths)
        {
            var sb = new StringBuilder();
            sb.Append(message);
            sb.Append("\n");

            foreach (string filePath in readonlyFilePaths)
            {
                var fileInfo = new FileInfo(filePath);
                sb.Append(fileInfo.Name);
                sb.Append("\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Null stands for no override, so a caller that disposes the result has to check for null
        /// first.
        /// </summary>
        public IDisposable GetDocCloseBehaviorOverrider()
        {
            //No doc close behavior in local mode
            return null;
        }

        public void PreWorkflowAction(FileManageActionExecuteSettings settings)
        {
            //No pre-workflow behavior in local mode
        }

        public void PostWorkflowAction(string activeDocFilePath)
        {
            //Local mode won't do anything after workflow executed
        }
    }
}
