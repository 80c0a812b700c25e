/*
 * Performs the Vault-side work for the adapter. It builds the category tree from the Vault root
 * and the asset library roots. It also fetches family archives, family metadata, thumbnails, DWF
 * previews and connector class files into their local working folders. Extraction of a family
 * archive writes only inside that family's own local folder. Both publish methods are placeholders
 * because the adapter publishes itself.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Misc;

using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;
using Autodesk.Factory.Core.AssetPublish.Objects;
using File = System.IO.File;

namespace Autodesk.Factory.FileManagementSystem.Vault.VaultAssets
{
    public class VaultAssetDataAdapterExecutor : ServerAssetDataAdapterExecutor
    {
        public VaultAssetDataAdapterExecutor(VaultAssetDataAdapter adapter)
            :base(adapter)
        { }

        public override Autodesk.Factory.Core.AssetService.Objects.Category BuildHierarchy(AssetDataSource dataSource)
        {
            // An invalid vault returns null instead of the tree.
            if (!VaultAssetManager.IsValidVaultForAsset())
                return null;

            // The root wraps the Vault "$" folder, and each asset library root category returned
            // by VaultAssetManager becomes its direct child.
            VaultCategory root = new VaultCategory(VaultManagementSystem.GetFolderByVaultPath("$"));

            var libs = VaultAssetManager.GetAllRootCategories(true);
            foreach (var libRootFolder in libs)
            {
                root.AddCategory(libRootFolder);
            }

            return root;
        }

        /// <summary>
        /// Downloads the .faf archive through Vault and unpacks it into the family's local folder.
        /// Non-Vault families are ignored.
        /// </summary>
        public override void DownloadFamily(ServerFamily family, DownloadProcessArgument arg)
        {
            var vaultFamily = family as VaultFamily;
            if (null == vaultFamily)
                return;

            VaultManagementSystem.DownloadFiles(new string[] { vaultFamily.LocalFilePath }, true, false, true);

            // The trailing separator keeps a sibling such as "C:\V\Lib\Chair2" from passing the
            // prefix test meant for "C:\V\Lib\Chair".
            string familyFolder = Path.GetFullPath(vaultFamily.LocalFamilyFolder);
            string familyFolderPrefix = familyFolder.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? familyFolder
                : familyFolder + Path.DirectorySeparatorChar;

            using (var archive = ZipFile.OpenRead(vaultFamily.LocalFilePath))
            {
                foreach (var entry in archive.Entries)
                {
                    // Resolving the full path collapses "..", so an entry named "..\x.txt" under
                    // folder "C:\V\Lib\Chair" becomes "C:\V\Lib\x.txt" and fails the prefix test.
                    string localPath = Path.GetFullPath(Path.Combine(familyFolder, entry.FullName));
                    if (!localPath.StartsWith(familyFolderPrefix, StringComparison.OrdinalIgnoreCase))
                        continue;
                    var fileInfo = new FileInfo(localPath);
                    PathUtilities.EnsureDirectoryExists(fileInfo.DirectoryName);
                    // Access and IO errors skip only the current entry; the remaining entries are
                    // still extracted.
                    try
                    {
                        entry.ExtractToFile(localPath, true);
                    }
                    catch(UnauthorizedAccessException)
                    {
                        //ignore this exception for read only files
                    }
                    catch(IOException)
                    {
                        //ignore this exception for file locks
                    }
                }
            }
        }

        public override void DownloadFamilyInfo(ServerFamily family)
        {
            var vaultFamily = family as VaultFamily;
            if (null == vaultFamily)
                return;

            vaultFamily.RefreshFamilyInfoFromVault();
        }

        public override void DownloadIndexFiles(AssetDataSource targetDataSource, System.IO.DirectoryInfo indexDir)
        {
            //not used in vault
            //vault does not provide local index files
        }

        /// <summary>
        /// Downloads every connector class file Vault knows of to its Vault-mapped local path;
        /// nothing happens when none are found.
        /// </summary>
        public override void DownloadConnectorClasses(string targetPath)
        {
            var remoteFiles = VaultAssetSearcher.CollectAllConnectorClassLocalFilePaths();
            if (null == remoteFiles || remoteFiles.Count() <= 0)
                return;

            VaultManagementSystem.DownloadFiles(remoteFiles.ToArray(), false, false, true);
        }

        /// <summary>
        /// Copies the thumbnail bytes from Vault into the caller's stream and leaves that stream
        /// open. Families without a Vault file are skipped.
        /// </summary>
        public override void DownloadThumbnail(ServerFamily family, Stream outputStream)
        {
            var vaultFamily = family as VaultFamily;
            if (null == vaultFamily)
                return;
            if (null == vaultFamily.VaultFile)
                return;

            var bytes = VaultAssetManager.GetThumbnailForFamily(vaultFamily);
            using (var tmpStream = new MemoryStream(bytes))
            {
                tmpStream.CopyTo(outputStream);
            }
        }

        /// <summary>
        /// Vault keeps the preview next to the archive as "&lt;archive&gt;.dwf". When that file is
        /// managed, it is downloaded and moved into the family folder under DwfFileName. Otherwise
        /// the whole family is downloaded with no progress argument.
        /// </summary>
        public override void DownloadDwfPreview(ServerFamily family)
        {
            var vaultFamily = family as VaultFamily;
            if (null == vaultFamily || null == vaultFamily.VaultFile || vaultFamily.VaultFile.Id <= 0)
                return;


            string vaultDwf = vaultFamily.LocalFilePath + ".dwf";
            if (VaultManagementSystem.Instance.AreFilesManaged(new string[] { vaultDwf }))
            {
                VaultManagementSystem.DownloadFiles(new string[] { vaultDwf }, false, false, true);
                if (!File.Exists(vaultDwf))
                    return;

                var localDwf = Path.Combine(vaultFamily.LocalFamilyFolder, vaultFamily.DwfFileName);
                PathUtilities.EnsureDirectoryExists(vaultFamily.LocalFamilyFolder);
                // File.Move throws if localDwf already exists, so an earlier preview is replaced.
                if (File.Exists(localDwf))
                    File.Delete(localDwf);
                File.Move(vaultDwf, localDwf);
            }
            else
                this.DownloadFamily(family, null);
        }

        public override Family PublishFamily(string assetName, string localDirectory, string parentCategoryPath, PublishProcessArg arg)
        {
            //should not be called here
            //vault use base class implementation
            return null;
        }

        public override bool RepublishFamily(Family family, string localDirectory, PublishProcessArg arg)
        {
            //should not be called here
            //vault use base class implementation
            return true;
        }
    }
}
