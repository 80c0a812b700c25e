/*
 * Contract each file management system fulfils for the shared code. The dispatcher picks a system
 * per file with IsActive and AreFilesManaged. The reference provider calls CanFilesBeRetrieved
 * before RetrieveFiles and merges the returned local paths into its results. Actions take
 * silentMode, which the local implementation uses to decide whether to show a confirmation dialog.
 */
using System;
namespace Autodesk.Factory.FileManagementSystem.Common.Interface
{


    /// <summary>
    /// An interface for File Management System
    /// </summary>
    public interface IFileManagementSystem
    {
        string SystemName { get; }

        bool IsAvailable();

        bool IsActive();

        bool AreFilesManaged(string[] localFilePaths);

        bool CanFilesBeEditable(string[] localFilePaths, bool silentMode);

        bool SetFilesEditablePreCheck(string[] localFilePaths, bool silentMode);

        bool SetFilesEditable(string[] localFilePaths, bool silentMode);

        bool CanFilesBeSaved(ManagedFileNode[] manageFileNodes, bool silentMode);

        bool SaveFiles(ManagedFileNode[] manageFileNodes, bool keepFileEditable, bool silentMode);

        bool CanFilesBeRetrieved(string[] localFilePaths, bool silentMode);
        string[] RetrieveFiles(string[] localFilePaths, bool silentMode, bool forceRetrieve, bool includeChildren);

        bool CanFilesBeReverted(string[] localFilePaths, bool silentMode);
        bool RevertFiles(string[] localFilePaths, bool silentMode);

        bool IsRemote();

        bool NeedUpdateFile(string localFilePath, out string updateReason);

        IDisposable GetDocCloseBehaviorOverrider();
        void PreWorkflowAction(FileManageActionExecuteSettings settings);
        void PostWorkflowAction(string activeDocFilePath);
    }
}
