/*
 * Maps Autodesk Vault onto the asset service: Vault folders become categories, .faf files become
 * families, and local paths come from Vault's working-folder mapping. The constructor stores the
 * instance in a static field that VaultCategory and VaultFamily read, so an adapter must exist
 * before either of them is built. Publishing copies a local family directory under the target
 * category's local folder and hands it to VaultAssetManager. It then writes a ready marker and,
 * when a connector class is given, checks that class into the library's ConnectorClasses folder.
 * Tree building and downloads go through the executor returned by CreateExecutor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetPublish.Objects;

using Autodesk.Connectivity.WebServices;
using System.Windows;
using Autodesk.Factory.FileManagementSystem.Vault.VaultAssets.Utility;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.Factory.Web.Storage.Utils;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.Data;
using File = System.IO.File;

namespace Autodesk.Factory.FileManagementSystem.Vault.VaultAssets
{
    public class VaultAssetDataAdapter : DataManageDataAdapter
    {
        private static VaultAssetDataAdapter _instance;

        internal static VaultAssetDataAdapter Instance
        {
            get { return VaultAssetDataAdapter._instance; }
        }

        /// <summary>
        /// Each construction replaces the static instance, so categories and families built
        /// afterwards bind to the most recently created adapter.
        /// </summary>
        public VaultAssetDataAdapter()
        {
            VaultAssetDataAdapter._instance = this;
        }

        #region Override Basic Adapter
        /// <summary>
        /// Local working folder that Vault maps to its root path "$".
        /// </summary>
        public override string RootPath
        {
            get { return VaultManagementSystem.GetLocalFolderPath("$"); }
        }

        /// <summary>
        /// The data source is stored before the executor runs because each VaultCategory
        /// constructor copies Instance.AssetDataSource. Listeners are then told the system status
        /// may have changed, and invalid asset paths are reported. The result is null when the
        /// executor finds the Vault unusable for assets.
        /// </summary>
        public override Autodesk.Factory.Core.AssetService.Objects.Category BuildHierarchy(AssetDataSource dataSource = null)
        {
            this.AssetDataSource = dataSource;
            var rootCategory = this.DataAdapterExecutor.BuildHierarchy(dataSource);
            Core.Main.FactoryCore.Messenger.NotifyColleagues("DatamanageSystemStatusChanged");
            AssetDataSources.NotifyInvalidAssetPath();

            return rootCategory;
        }

        /// <summary>
        /// Walks from the root to the target category, one path segment at a time, creating missing
        /// categories from existing Vault folders. Example: root DirectoryPath "C:\V" and category
        /// local path "C:\V\Lib\Chairs" give "\Lib\Chairs", trimmed to "Lib\Chairs", so the parts
        /// are "Lib" then "Chairs" and the family is added under "Chairs".
        /// </summary>
        public override void UpdateHierarchy(Category rootCategory, string targetCategoryPath, Family newFamily)
        {
            string categoryLocalPath = GetCategoryLocalPath(targetCategoryPath);
            // Requires the category's local path to begin with the root's DirectoryPath, since
            // only the remaining characters are treated as the relative path.
            string subLocalRelativePath = categoryLocalPath.Substring(rootCategory.DirectoryPath.Length);
            subLocalRelativePath = subLocalRelativePath.Trim(Path.DirectorySeparatorChar);

            if (string.IsNullOrEmpty(subLocalRelativePath))
            {
                rootCategory.AddFamily(newFamily);
            }
            else
            {
                string[] pathParts = subLocalRelativePath.Split(Path.DirectorySeparatorChar);

                VaultCategory currentCateg = (VaultCategory)rootCategory;
                for (int i = 0; i < pathParts.Length; ++i)
                {
                    var categoryName = pathParts[i];
                    // If two subcategories match the name case-insensitively, SingleOrDefault
                    // throws.
                    VaultCategory subCategory = (VaultCategory)currentCateg.Subcategories.SingleOrDefault(it => categoryName.Equals(it.Name, StringComparison.OrdinalIgnoreCase));
                    if (null == subCategory)
                    {
                        Folder subFolder = VaultManagementSystem.GetFolderByVaultPath(ServerPath.Combine(currentCateg.ServerCategoryPath, categoryName));
                        // When no vault folder exists, the family has no place in the tree.
                        if (null == subFolder)
                            return;
                        subCategory = new VaultCategory(subFolder);
                        // Attaching the new category here lets later segments and later calls
                        // reuse it instead of looking the folder up again.
                        currentCateg.AddCategory(subCategory);
                    }

                    //add file to category
                    if (i == pathParts.Length - 1)
                        subCategory.AddFamily(newFamily);

                    currentCateg = subCategory;
                }
            }
        }

        protected override bool OnInitialize(bool disableAutoProxyDetection)
        {
            return true;
        }

        protected override Autodesk.Factory.Core.AssetService.Adapters.ServerAssetDataAdapterExecutor CreateExecutor()
        {
            return new VaultAssetDataAdapterExecutor(this);
        }

        /// <summary>
        /// A non-Vault family, or one whose file has no positive Vault id, reports false. Otherwise
        /// the lazily cached property may query Vault once.
        /// </summary>
        public override bool Has2DRepresentation(ServerFamily family)
        {
            var vaultFamily = family as VaultFamily;
            if (null == vaultFamily || null == vaultFamily.VaultFile || vaultFamily.VaultFile.Id <= 0)
                return false;
            return vaultFamily.Property_With2DPresentation;
        }

        /// <summary>
        /// Creates the Vault folder under the parent's folder, wraps it and attaches it to the
        /// parent. Returns null when the parent is not a Vault category with a saved folder, or
        /// when folder creation yields nothing.
        /// </summary>
        public override Autodesk.Factory.Core.AssetService.Objects.Category CreateCategory(string categoryName, Autodesk.Factory.Core.AssetService.Objects.Category parentCategory)
        {
            var vaultParentCategory = parentCategory as VaultCategory;
            if (null == vaultParentCategory || null == vaultParentCategory.VaultFolder || vaultParentCategory.VaultFolder.Id <= 0)
                return null;

            var newFolder = VaultManagementSystem.CreateFolder(vaultParentCategory.VaultFolder, categoryName);
            if (null == newFolder)
                return null;

            var category = new VaultCategory(newFolder);
            parentCategory.AddCategory(category);

            return category;
        }

        /// <summary>
        /// Only the Vault folder is deleted; this method does not remove the category from its
        /// parent's subcategories.
        /// </summary>
        public override bool DeleteCategory(Autodesk.Factory.Core.AssetService.Objects.Category category)
        {
            var vaultCategory = category as VaultCategory;
            if (null == vaultCategory || null == vaultCategory.VaultFolder || vaultCategory.VaultFolder.Id <= 0)
                return false;

            if (!VaultManagementSystem.DeleteFolder(vaultCategory.VaultFolder))
                return false;

            return true;
        }

        /// <summary>
        /// Only the Vault folder is renamed; this method does not change any property of the
        /// category.
        /// </summary>
        public override bool RenameCategory(Autodesk.Factory.Core.AssetService.Objects.Category category, string newName)
        {
            var vaultCategory = category as VaultCategory;
            if (null == vaultCategory || null == vaultCategory.VaultFolder || vaultCategory.VaultFolder.Id <= 0)
                return false;

            if (!VaultManagementSystem.RenameFolder(vaultCategory.VaultFolder, newName))
                return false;

            return true;
        }

        /// <summary>
        /// The family is published into a folder named after it inside the category's local folder.
        /// Example: category "$/Lib/Chairs" mapped to "C:\V\Lib\Chairs" and family name "Chair"
        /// give "C:\V\Lib\Chairs\Chair".
        /// </summary>
        public override Family PublishFamily(string familyName, string localDirectory, string parentCategoryPath, PublishOptions options, PublishProcessArg arg)
        {
            string familyLocalFloder = Path.Combine(GetCategoryLocalPath(parentCategoryPath), familyName);

            var newFamily = InternalPublish(localDirectory, familyLocalFloder, options);

            // Progress advances whether or not a family was produced.
            arg.StepForwardProgress();

            return newFamily;
        }

        /// <summary>
        /// Checks out the family file, republishes into the family's existing directory, then
        /// copies the new metadata into the given family. Returns false for a non-Vault or unsaved
        /// family, a failed checkout or a failed publish.
        /// </summary>
        public override bool RepublishFamily(Family family, string localDirectory, PublishOptions options, PublishProcessArg arg)
        {
            var vaultFamily = family as VaultFamily;
            if (null == vaultFamily || null == vaultFamily.VaultFile || vaultFamily.VaultFile.Id <= 0)
                return false;

            bool checkedOut = false;
            try
            {
                if (!VaultManagementSystem.TryToCheckOut(vaultFamily.LocalFilePath))
                    return false;
                checkedOut = true;

                var rePublishFamily = InternalPublish(localDirectory, family.DirectoryPath, options);
                if (null == rePublishFamily)
                    return false;
                // Cleared only after a successful publish, so the finally block reverts the
                // checkout whenever publishing returns null or throws.
                checkedOut = false;
                family.CopyDataFrom(rePublishFamily);

                arg.StepForwardProgress();
                return true;
            }
            finally
            {
                if (checkedOut)
                {
                    VaultManagementSystem.Instance.RevertFiles(new string[] { vaultFamily.LocalFilePath }, false);
                }
            }
        }

        /// <summary>
        /// Non-Vault families yield an empty string rather than null.
        /// </summary>
        public override string GetFamilyLocalPath(Family family)
        {
            var vaultFamily = family as VaultFamily;

            if (null == vaultFamily)
                return string.Empty;

            return vaultFamily.LocalFamilyFolder;
        }

        public override string GetCategoryLocalPath(string vaultFolderPath)
        {
            return VaultManagementSystem.GetLocalFolderPath(vaultFolderPath);
        }

        /// <summary>
        /// Vault file hits are turned into file ids and then into family Guids. No hits, or a null
        /// result, give an empty array.
        /// </summary>
        public override Guid[] SearchAssets(string keyword)
        {
            var searchedFiles = VaultAssetSearcher.SearchVaultAssetFileByKeyword(keyword);
            if (null == searchedFiles || searchedFiles.Count <= 0)
                return new Guid[]{};

            var fileIds = new List<long>();
            foreach (var file in searchedFiles)
            {
                fileIds.Add(file.Id);
            }

            return VaultAssetPropertyProvider.GetFamilyIdsByFileIds(fileIds.ToArray());
        }
        #endregion Override Basic Adapter

        #region System Related
        /// <summary>
        /// Checks run from connection through library validity, permission and family file to
        /// connector class, and the first failure is returned. The last two checks show their own
        /// dialog when a file cannot be uploaded.
        /// </summary>
        public override PublishAssetCheckResult PreCheckPublishAsset(string targetCategory, string familyName, string connectorClassPath)
        {
            //check is vault connected at all
            if (!VaultStateUtils.IsVaultConnected())
                return PublishAssetCheckResult.IsVaultNotConnected;
                
            if (!VaultAssetManager.IsValidVaultForAsset())
                return PublishAssetCheckResult.IsValidVaultForAsset;
            if (!VaultPermissionChecker.CanPublishAsset)
                return PublishAssetCheckResult.IsPublishAssetAllowed;
            if(!this.IsFamilyFileReadyForPublish(targetCategory, familyName))
                return PublishAssetCheckResult.IsFamilyReadyForPublish;
            if (!this.IsConnectorClassReadyForPublish(targetCategory, connectorClassPath))
                return PublishAssetCheckResult.IsConnectorClassReadyForPublish;
            return PublishAssetCheckResult.OK;
        }

        /// <summary>
        /// Only the missing-permission case is handled here, with the Vault user name and machine
        /// name in the message. Other failures go to the base class.
        /// </summary>
        public override void ShowPreCheckResult(PublishAssetCheckResult result)
        {
            if (PublishAssetCheckResult.OK == result)
                return;
            if (PublishAssetCheckResult.IsPublishAssetAllowed == result)
                Core.Main.FactoryCore.DialogService.ShowMessageBox(null, string.Format(Resource.PublishAsset_NoPermission, Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection.UserName, Environment.MachineName), String.Empty, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
            else
                base.ShowPreCheckResult(result);
        }

        public override string SystemName
        {
            get { return "Vault"; }
        }

        public override bool IsSystemAvailable
        {
            get { return VaultStateUtils.IsVaultInstalled(); }
        }

        public override string SystemDisplayName
        {
            get { return Resource.VaultAssetDataAdapter_DisplayName; }
        }

        public override string DestinationDisplayName
        {
            get { return Resource.VaultAsset_Destination_DisplayName; }
        }

        /// <summary>
        /// Requires Vault to be both installed and connected; installation alone is what
        /// IsSystemAvailable reports.
        /// </summary>
        public override bool IsSystemConnected
        {
            get { return VaultStateUtils.IsVaultInstalled() && VaultStateUtils.IsVaultConnected(); }
        }

        public override bool IsSystemActivated
        {
            get { return VaultAssetManager.IsValidVaultForAsset(); }
        }

        /// <summary>
        /// Maps each Vault asset library root folder to its local working folder. A null library
        /// list gives an empty list.
        /// </summary>
        public override IEnumerable<string> AssetLibRootLocalPaths()
        {
            var paths = new List<string>();
            var libRoots = VaultAssetSearcher.AllVaultAssetLibs;
            if (null == libRoots)
                return paths;

            foreach (var libRoot in libRoots)
            {
                paths.Add(VaultManagementSystem.GetLocalFolderPath(libRoot.FullName));
            }

            return paths;
        }

        public override void CleanupSystem()
        {
            VaultAssetManager.RefreshCache();
        }
        #endregion System Related

        #region private functions
        /// <summary>
        /// Copies the local family files to the destination, overwriting existing ones, then
        /// publishes that folder to Vault. Returns null if either the copy or the Vault publish
        /// fails, and in that case no ready marker is written.
        /// </summary>
        private VaultFamily InternalPublish(string localDirectory, string destinationPath, PublishOptions options)
        {
            if (!localDirectory.CopyDirectory(destinationPath, true))
                return null;

            var newFamily = VaultAssetManager.PublishAssetToVault(destinationPath, options);

            if (null == newFamily)
                return null;

            // The marker goes into the folder reported by the published family, and the family's
            // metadata is then refreshed from the local files.
            CreateReadyFile(newFamily.LocalFamilyFolder);
            newFamily.UpdateServerFamilyFromLocal();

            // The connector class is uploaded only when options exist and name a class path.
            if (null != options && !options.ConnectorClassPath.IsNullOrEmpty())
            {
                UploadConnectorClass(options.ConnectorClassPath, newFamily.VaultFolderPath);
            }
            
            return newFamily;
        }
        /// <summary>
        /// Writes an empty "_.ready" marker whose presence and timestamp signal a finished publish.
        /// File.Create truncates an existing marker, and the using block closes the handle at once
        /// so the file is not left open.
        /// </summary>
        private void CreateReadyFile(string destinationPath)
        {
            string readyFilePath = Path.Combine(destinationPath, "_.ready");
            using (File.Create(readyFilePath))
            {
                //create this empty file for publish finish indicator
            }

            File.SetLastWriteTime(readyFilePath, DateTime.UtcNow);
        }

        /// <summary>
        /// Puts a connector class file into the library's ConnectorClasses folder and checks it in.
        /// Example: "C:\tmp\Conveyor.connectorclass" under library "C:\V\Lib" becomes
        /// "C:\V\Lib\ConnectorClasses\Conveyor.connectorclass". Nothing happens when the Vault
        /// folder cannot be found or created, the class is unknown or a system class, or no library
        /// root matches.
        /// </summary>
        private void UploadConnectorClass(string connectorClassPath, string parentCategoryPath)
        {
            if (null == GetOrCreateConnectorFolder(parentCategoryPath))
                return;

            string classFileName = Path.GetFileNameWithoutExtension(connectorClassPath);
            var classInfo = AssetDataService.FindConnectorClass(classFileName);
            if (classInfo.IsValid && !classInfo.IsSystem)
            {
                string libRootLocalPath = FindAssetLibraryRootLocalPath(parentCategoryPath);
                if(libRootLocalPath.IsNullOrEmpty())
                    return;
                string classTargetFolder = Path.Combine(libRootLocalPath, "ConnectorClasses");
                string remoteFilePath = Path.Combine(classTargetFolder, classFileName + ".connectorclass");
                bool checkedOut = false;
                try
                {
                    // A file already in Vault must be checked out before it is overwritten; a new
                    // file needs no checkout.
                    if (VaultManagementSystem.Instance.AreFilesManaged(new string[] { remoteFilePath }))
                    {
                        if (!VaultManagementSystem.TryToCheckOut(remoteFilePath))
                            return;
                        checkedOut = true;
                    }

                    // The copy is skipped when the source already is the target, since File.Copy
                    // cannot copy a file onto itself.
                    if (!PathUtilities.PathsAreEqual(connectorClassPath, remoteFilePath))
                    {
                        PathUtilities.EnsureDirectoryExists(classTargetFolder);
                        File.Copy(connectorClassPath, remoteFilePath, true);
                    }
                    if (File.Exists(remoteFilePath))
                    {
                        var checkInParams = new CheckInParam { Comment = string.Format(Resource.Comment_Publish_ConnectClass, classFileName) };
                        VaultFileManager.CheckInVaultFile(remoteFilePath, checkInParams, true);
                        // Set only after check-in returns, so an exception from the copy or the
                        // check-in reverts the checkout in the finally block.
                        checkedOut = false;
                    }
                }
                finally
                {
                    if(checkedOut)
                    {
                        VaultManagementSystem.Instance.RevertFiles(new string[] { remoteFilePath }, false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the library's ConnectorClasses Vault folder, creating it if absent. Returns null
        /// when no library root matches the path or the folder still cannot be found after
        /// creation.
        /// </summary>
        private Folder GetOrCreateConnectorFolder(string parentCategoryPath)
        {
            var libRootFolder = FindAssetLibraryRoot(parentCategoryPath);
            if (null == libRootFolder)
                return null;

            string folderFullName = libRootFolder.FullName + "/ConnectorClasses";
            var folder = VaultManagementSystem.GetFolderByVaultPath(folderFullName);
            if (null != folder)
            {
                return folder;
            }
                
            // The return value of CreateFolder is ignored; the folder is looked up again by path
            // instead.
            VaultManagementSystem.CreateFolder(libRootFolder, "ConnectorClasses");

            folder = VaultManagementSystem.GetFolderByVaultPath(folderFullName);
            if (null == folder)
                return null;

            return folder;
        }
        /// <summary>
        /// Returns an empty string when no library root contains the category path.
        /// </summary>
        private string FindAssetLibraryRootLocalPath(string categoryPath)
        {
            var libRootIns = FindAssetLibraryRoot(categoryPath);
            if (null == libRootIns)
                return string.Empty;
            return VaultManagementSystem.GetLocalFolderPath(libRootIns.FullName);
        }

        /// <summary>
        /// Returns the first library, in the order AllVaultAssetLibs yields them, whose full Vault
        /// name is a prefix of the path. Returns null when none matches.
        /// </summary>
        private Folder FindAssetLibraryRoot(string categoryPath)
        {
            foreach (var lib in VaultAssetSearcher.AllVaultAssetLibs)
            {
                if (categoryPath.StartsWith(lib.FullName))
                    return lib;
            }
            return null;
        }

        /// <summary>
        /// Checks the .faf file that publishing would write. Example: category "$/Lib/Chairs" and
        /// family "Chair" check "C:\V\Lib\Chairs\Chair.faf".
        /// </summary>
        private bool IsFamilyFileReadyForPublish(string targetCategory, string familyName)
        {
            if (!CanFileBeCheckedInForPublish(Path.Combine(GetCategoryLocalPath(targetCategory), familyName + ".faf")))
                return false;
            return true;
        }
        /// <summary>
        /// No connector class means nothing to check. Otherwise the check covers the file the
        /// upload would write under the library's ConnectorClasses folder.
        /// </summary>
        private bool IsConnectorClassReadyForPublish(string targetCategory, string connectorClassPath)
        {
            if (connectorClassPath.IsNullOrEmpty())
                return true;

            var libRootPath = this.FindAssetLibraryRootLocalPath(targetCategory);
            var fileName = Path.GetFileName(connectorClassPath);
            string file = Path.Combine(libRootPath, "ConnectorClasses", fileName);

            if (!CanFileBeCheckedInForPublish(file))
                return false;
            return true;
        }

        /// <summary>
        /// When the file cannot be uploaded, this shows its own error dialog before returning
        /// false, so callers only pass the result on.
        /// </summary>
        private static bool CanFileBeCheckedInForPublish(string localFilePath)
        {
            string fileName = Path.GetFileName(localFilePath);

            if (!VaultManagementSystem.CanLocalFileBeUploaded(localFilePath))
            {
                string msg = string.Format(Resource.CannotPublish_Dialog_Message, fileName, localFilePath);
                string title = Resource.CannotPublish_Dialog_Title;
                Core.Main.FactoryCore.DialogService.ShowMessageBox(null, msg,
                                      title, MessageBoxButton.OK, MessageBoxImage.Hand,
                                      MessageBoxResult.None);
                return false;
            }
            return true;
        }
        #endregion
    }
}
