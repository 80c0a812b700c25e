/*
 * Publishes a local family folder to Vault as a zipped .faf asset file, and builds a tree of
 * categories and families from Vault search results. Publishing zips the folder and copies an
 * optional DWF beside the zip for visualization. It then checks the zip in and adds the asset
 * properties. When that works, it checks the file out and in again with a small change and
 * downloads the latest copy. Finally it deletes the DWF copy and links a custom asset object to
 * the file. Browsing first checks the vault, can refresh three static caches, and builds
 * categories from folders before placing asset files into them. The static providers read by both
 * paths are reloaded only through RefreshCache.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.Factory.Core;
using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.FileManagementSystem.Vault.VaultAssets.Utility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Autodesk.Factory.FileManagementSystem.Vault.VaultAssets
{
    public class VaultAssetManager
    {
        #region Publish Const Fields


        public const string FILE_EXTENSION_SEPARATOR = ".";
        public const string FILE_EXTENSION_DWF = "dwf";
        public const string FAMILY_XML_NAME = "family.xml";
        #endregion

        /// <summary>
        /// Whether the current vault is valid for asset service.
        /// </summary>
        /// <returns>
        /// Valid Vault is in Professional Mode and has initialized required custom object definitions and property definitions
        /// </returns>
        public static bool IsValidVaultForAsset()
        {
            // IsProfessinalServer already checks that Vault is installed and connected, so the two
            // definition checks below only run against a live Professional server.
            if (!VaultStateUtils.IsProfessinalServer)
                return false;

            if (!VaultCustomObjectManager.IsCustomObjectDefinitionReady)
                return false;

            if (!VaultAssetPropertyProvider.IsPropertyDefReady)
                return false;

            return true;
        }

        /// <summary>
        /// Returns null when the vault fails IsValidVaultForAsset, and an empty array when there
        /// are no root libraries. With refresh left true, the caches are reloaded before
        /// AllVaultAssetLibs and AllVaultAssets are read.
        /// </summary>
        public static VaultCategory[] GetAllRootCategories(bool refresh = true)
        {
            if (!IsValidVaultForAsset())
                return null;

            if (refresh)
                RefreshCache();

            return BuildStructure(VaultAssetSearcher.AllVaultAssetLibs, VaultAssetSearcher.AllVaultAssets);
        }

        public static Connectivity.WebServices.File GetAssetFileByAssetId(string assetId)
        {
            if (!IsValidVaultForAsset())
                return null;

            return VaultAssetSearcher.SearchVaultAssetFileByAssetId(assetId);
        }

        /// <summary>
        /// Returns an empty array rather than null for a missing family, a missing file, or a file
        /// id of zero or less, so callers can test Length.
        /// </summary>
        public static byte[] GetThumbnailForFamily(VaultFamily family)
        {
            if (family == null || family.VaultFile == null || family.VaultFile.Id <= 0)
                return new byte[0];
            return VaultAssetPropertyProvider.GetThumbnailPropertyValueByFileId(family.VaultFile.Id);
        }

        /// <summary>
        /// Returns null when the zip cannot be built (the folder or its family.xml is missing),
        /// when the first check-in returns no file, or when the asset object cannot be updated.
        /// Otherwise it returns a VaultFamily for the latest file iteration.
        /// </summary>
        public static VaultFamily PublishAssetToVault(string familyLocalFolderPath, PublishOptions options)
        {
            // The comment is read before anything is checked in, because both the first check-in
            // and the second one below reuse it.
            string summaryPropertyComment = GetCommentsFromOptions(options);
            //Create the Family.faf file.
            var familyLocalFilePath = CreateVaultAssetFile(familyLocalFolderPath);
            if (string.IsNullOrEmpty(familyLocalFilePath) )
            {
                return null;
            }


            //Create and copy the dwf file for view.
            var dwfLocalFilePath = CreateFamilyDwfFile(familyLocalFolderPath, familyLocalFilePath);


            //Checkin it.
            var familyFile = CheckInVaultAssetFile(familyLocalFilePath, dwfLocalFilePath, summaryPropertyComment);
            if (familyFile == null)
            {
                return null;
            }
            
            //Update Properties data.
            if (VaultAssetPropertyProvider.AddAssetUDPsToFile(familyFile))
            {
                //Force to re-Index Factory asset Data and save the result into the family.faf
                ForeceReindexFactoryAssetData(familyLocalFolderPath, familyLocalFilePath, dwfLocalFilePath, summaryPropertyComment);
                //update asset data file version.
                familyFile = VaultManagementSystem.GetLatestFileIteration(familyLocalFilePath);
                // The second check-in rebuilt the local .faf, so it is downloaded again to match
                // the latest iteration.
                VaultManagementSystem.DownloadFiles(new[] { familyLocalFilePath }, false, false, true);
            }

            DeleteFamilyDWFFile(dwfLocalFilePath);

            //Create the VaultAsset object for the family.
            if (!UpdateAssetObject(familyFile))
            {
                return null;
            }

            // The VaultFamily is built with null family XML, unlike the families built while
            // browsing, which carry the XML fetched from the server.
            var rawData = VaultAssetPropertyProvider.GetFamilyRawData(familyFile);
            rawData.VaultPath = VaultManagementSystem.GetExpectVaultPath(familyFile);
            return new VaultFamily(rawData, null);
        }


        #region Private Methods
        /// <summary>
        /// Returns the value of the first indexed property whose name, as a string, equals
        /// SummaryProperty.COMMENTS. It returns an empty string when the options are null or empty
        /// or no property matches, and that empty string makes the check-in use the default
        /// resource comment.
        /// </summary>
        private static string GetCommentsFromOptions(PublishOptions options)
        {
            if (options == null || options.IndexedProperties == null || options.IndexedProperties.Count() <= 0)
                return string.Empty;

            foreach (var item in options.IndexedProperties)
            {
                if (item.Name.ToString() != SummaryProperty.COMMENTS.ToString())
                    continue;
                return item.Value.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Reloads all three static caches that IsValidVaultForAsset and BuildStructure read.
        /// </summary>
        internal static void RefreshCache()
        {
            VaultAssetPropertyProvider.Refresh();
            VaultAssetSearcher.Refresh();
            VaultCustomObjectManager.Refresh();
        }

        #region Search Actions

        /// <summary>
        /// Iterator the tree structure from search data.
        /// </summary>
        /// <param name="rootFolders"></param>
        /// <param name="assets"></param>
        /// <returns></returns>
        static VaultCategory[] BuildStructure(Connectivity.WebServices.Folder[] rootFolders, Connectivity.WebServices.File[] assets)
        {
            List<VaultCategory> rootCategories = new List<VaultCategory>();
            if (rootFolders == null || rootFolders.Count() <= 0)
                return rootCategories.ToArray();

            AddCategoryIntoStructure(rootFolders, rootCategories);
            if (assets == null || assets.Count() <= 0)
                return rootCategories.ToArray();

            var rawDataDict = VaultAssetPropertyProvider.GetFamilyRawDataDict(assets);

            AddFamilyIntoStructure(assets, rootCategories, rawDataDict);

            return rootCategories.ToArray();
        }


        static void AddCategoryIntoStructure(Connectivity.WebServices.Folder[] rootFolders, List<VaultCategory> rootCategories)
        {
            // Results are indexed by root position, so subFolderArrays[i] must line up with rootFolders[i]
            // even when a root is skipped.
            var subFolderArrays = VaultManagementSystem.GetAllSubFoldersRecusive(rootFolders);
            var cnt = rootFolders.Count();
            for (int i = 0; i < cnt; ++i)
            {
                var rootFolder = rootFolders[i];
                // A cloaked root is skipped together with its whole subtree, because its entry in
                // subFolderArrays is never read.
                if (rootFolder.Cloaked)
                    continue;
                var familyCategoty = new VaultCategory(rootFolder);

                // A root whose path is not valid is dropped together with all of its subfolders.
                if (!familyCategoty.IsPathValid())
                    continue;

                rootCategories.Add(familyCategoty);

                var foldersArray = subFolderArrays[i];
                if (foldersArray != null && foldersArray.Folders != null && foldersArray.Folders.Count() > 0)
                {
                    List<Connectivity.WebServices.Folder> folders = foldersArray.Folders.ToList();
                    AddCategoryIntoStructureRecusive(familyCategoty, folders);
                }
            }
        }


        /// <summary>
        /// subFolders is the flat list of every folder below one root. Each level scans the whole
        /// list and keeps only folders whose ParId is the parent's folder id. Example: root 10 with
        /// A (id 11, ParId 10) and B (id 12, ParId 11); the first call adds A, and the recursive
        /// call with A adds B. Cloaked folders, reserved names and invalid paths are dropped
        /// together with their subtrees.
        /// </summary>
        static void AddCategoryIntoStructureRecusive(VaultCategory parentCategory, List<Connectivity.WebServices.Folder> subFolders)
        {
            foreach (var f in subFolders)
            {
                if (f.Cloaked)
                    continue;
                if (AssetConfiguration.IsReservedDirectoryName(f.Name))
                    continue;
                if (f.ParId != parentCategory.VaultFolder.Id)
                    continue;
                var subFamilyCategoty = new VaultCategory(f);
                if (!subFamilyCategoty.IsPathValid())
                    continue;

                parentCategory.AddCategory(subFamilyCategoty, true);
                AddCategoryIntoStructureRecusive(subFamilyCategoty, subFolders);
            }
        }

        /// <summary>
        /// The family XML is fetched once for all valid ids before the loops. Each asset is then
        /// tried against every root category. Files with no raw-data entry are skipped before any
        /// search.
        /// </summary>
        static void AddFamilyIntoStructure(Connectivity.WebServices.File[] assets, List<VaultCategory> rootCategories, Dictionary<long, VaultFamilyRawData> rawDataDict)
        {
            var id2FamilyXmlsDict = GetFamilyXMLsByRawDatas(rawDataDict);

            foreach (var rootCategory in rootCategories)
            {
                foreach (var f in assets)
                {
                    if (!rawDataDict.ContainsKey(f.Id))
                        continue;
                    AddCategoryIntoStructureRecursive(rootCategory, f, rawDataDict, id2FamilyXmlsDict);

                }
            }
        }

        /// <summary>
        /// Returns true as soon as the file's folder id matches this category, even when the file
        /// is then rejected, so callers stop searching that branch. It also returns true for
        /// cloaked files. It returns false only when no category in this branch has a matching
        /// folder id.
        /// </summary>
        static bool AddCategoryIntoStructureRecursive(VaultCategory parentCategory,
                Connectivity.WebServices.File vaultFile,
                Dictionary<long, VaultFamilyRawData> rawDataDict,
                IDictionary<long, string> id2FamilyXmlsDict)
        {
            if (vaultFile.Cloaked)
                return true;
            if (vaultFile.FolderId == parentCategory.VaultFolder.Id)
            {
                #region Add the vault file into parent category.
                if (!rawDataDict.ContainsKey(vaultFile.Id))
                    return true;

                if (!id2FamilyXmlsDict.ContainsKey(vaultFile.Id))
                    return true;

                var rawData = rawDataDict[vaultFile.Id];
                //double check here. 
                if (!IsValidFamilyData(rawData))
                    return true;

                var familyXMLdata = id2FamilyXmlsDict[vaultFile.Id];
                // An empty string is what GetFamilyXMLsUnit stores when the server returned no XML
                // for this id, so such files are left out of the tree.
                if (string.IsNullOrEmpty(familyXMLdata))
                    return true;

                //Set Vault Path
                rawData.VaultPath = parentCategory.VaultFolder.FullName + "/" + vaultFile.Name;

                VaultFamily family = new VaultFamily(rawData, familyXMLdata);

                if (!family.IsPathValid())
                    return true;

                parentCategory.AddFamily(family, true);
                return true;
                #endregion
            }

            if (parentCategory.Subcategories == null || parentCategory.Subcategories.Count() <= 0)
                return false;

            foreach (var sub in parentCategory.Subcategories)
            {
                //have find the right spot.
                var rst = AddCategoryIntoStructureRecursive((VaultCategory)sub, vaultFile, rawDataDict, id2FamilyXmlsDict);
                if (rst)
                    return true;
            }
            return false;
        }

        #endregion

        #region Service AssetFile Handling

        /// <summary>
        /// Only raw data with a non-empty FamilyId is requested. GroupServerAction hands the ids to
        /// GetFamilyXMLsUnit in groups. A ConcurrentDictionary collects the results, and it stays
        /// consistent if the group callbacks run on several threads.
        /// </summary>
        static IDictionary<long, string> GetFamilyXMLsByRawDatas(Dictionary<long, VaultFamilyRawData> rawDataDict)
        {
            List<long> validFileIdsGroup = new List<long>();

            foreach (var fileId in rawDataDict.Keys)
            {
                if (!IsValidFamilyData(rawDataDict[fileId]))
                    continue;
                validFileIdsGroup.Add(fileId);
            }

            ConcurrentDictionary<long, string> id2FamilyXMLsDict = new ConcurrentDictionary<long, string>();

            VaultManagementSystem.GroupServerAction(validFileIdsGroup
                , (validFileIds) => { GetFamilyXMLsUnit(id2FamilyXMLsDict, validFileIds); }
                , true);

            return id2FamilyXMLsDict;
        }

        static void GetFamilyXMLsUnit(IDictionary<long, string> id2FamilyXmlsDict, List<long> validFileIdsGroup)
        {
            // Each id gets an entry, even when the server returns fewer XML strings than ids.
            var bulkFilesXMLs = VaultAssetPropertyProvider.GetFamilyDataByFileIds(validFileIdsGroup);
            // The bulk result is in the order of the id list, or empty when the server has no data.
            for (int i = 0; i < validFileIdsGroup.Count; i++)
            {
                long fileId = validFileIdsGroup[i];
                // Example: ids [5, 9, 14] and two XML strings give 5 and 9 their XML and 14 an
                // empty string.
                var xml = i < bulkFilesXMLs.Count ? bulkFilesXMLs[i] : string.Empty;
                id2FamilyXmlsDict[fileId] = xml;
            }
        }
        /// <summary>
        /// A family counts as valid only when it has raw data and a FamilyId other than Guid.Empty.
        /// </summary>
        static bool IsValidFamilyData(VaultFamilyRawData rawData)
        {
            if (rawData == null || rawData.Property_FamilyId == Guid.Empty)
                return false;

            return true;

        }

        /// <summary>
        /// Requires the folder to exist and family.xml to be directly inside it. It then deletes
        /// every lockfile.lck at any depth so those files are not zipped. Delete failures are
        /// ignored.
        /// </summary>
        static bool PreProcessFamilyLocalFolder(string familyLocalFolderPath)
        {
            DirectoryInfo di = new DirectoryInfo(familyLocalFolderPath);
            if (!di.Exists)
                return false;
            if (!File.Exists(Path.Combine(familyLocalFolderPath, FAMILY_XML_NAME)))
                return false;

            FileInfo[] lockFiles = di.GetFiles("lockfile.lck", SearchOption.AllDirectories);
            if (lockFiles != null && lockFiles.Count() > 0)
            {
                foreach (var lockfile in lockFiles)
                {
                    try
                    {
                        File.Delete(lockfile.FullName);
                    }
                    catch
                    {
                        // No action. when delete lock file failed, no any influence to Publish faf/fph.
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Any old .faf is removed first, because ZipFile.CreateFromDirectory throws when the
        /// target already exists. The read-only flag is cleared so File.Delete can remove it. The
        /// zip is written next to the folder, not inside it, so it never zips itself.
        /// </summary>
        static string CreateVaultAssetFile(string familyLocalFolderPath)
        {
            if (!PreProcessFamilyLocalFolder(familyLocalFolderPath))
                return string.Empty;

            string localFilePath = GetVaultAssetLocalFilePathByLocalFolderPath(familyLocalFolderPath);
            if ( File.Exists(localFilePath))
            {
                FileUtil.RemoveReadOnly(localFilePath);
                File.Delete(localFilePath);
            }

            ZipFile.CreateFromDirectory(familyLocalFolderPath, localFilePath);

            return localFilePath;
        }
        /// <summary>
        /// Example: "C:\Lib\Pump\" becomes "C:\Lib\Pump", and the result is "C:\Lib\Pump.faf".
        /// </summary>
        static string GetVaultAssetLocalFilePathByLocalFolderPath(string familyLocalFolderPath)
        {
            familyLocalFolderPath = familyLocalFolderPath.TrimEnd(new char[] { '/', '\\' });
            return familyLocalFolderPath + ".faf";
        }


        /// <summary>
        /// Returns null without calling Vault when the zip is missing. An empty comment is replaced
        /// by the resource text formatted with the zip's file name.
        /// </summary>
        static Connectivity.WebServices.File CheckInVaultAssetFile(string familyLocalFilePath, string familyDWFFilePath, string summaryPropertyComment)
        {
            if (!File.Exists(familyLocalFilePath))
                return null;
            CheckInParam param = new CheckInParam();

            if (string.IsNullOrEmpty(summaryPropertyComment))
                param.Comment = string.Format(Resource.Comment_Publish_Asset, Path.GetFileName(familyLocalFilePath));
            else
                param.Comment = summaryPropertyComment;

            if (File.Exists(familyDWFFilePath))
            {
                param.AttachVisualization = true;
                param.VisualizationFile = new Autodesk.DataManagement.Addin.Framework.Services.File(familyDWFFilePath);
            }

            return VaultFileManager.CheckInVaultFile(familyLocalFilePath, param, true);
        }

        /// <summary>
        /// Finds the asset object already linked to this file id, or creates one named after the
        /// file without its extension. It then deletes all of the object's child links before
        /// adding one file link, so the object ends up linked only to this file.
        /// </summary>
        static bool UpdateAssetObject(Connectivity.WebServices.File familyFile)
        {
            if (familyFile == null || familyFile.Id <= 0)
                return false;
            var assetObj = VaultCustomObjectManager.GetAssetObjectForAssetFile(familyFile.Id);

            if (assetObj == null)
                assetObj = VaultCustomObjectManager.CreateAssetObject(Path.GetFileNameWithoutExtension(familyFile.Name));

            var links = VaultCustomObjectManager.GetAllChildLinks(assetObj.Id);
            if (links != null)
                foreach (var link in links)
                {
                    VaultCustomObjectManager.DeleteLink(link.Id);
                }
            VaultCustomObjectManager.AddFileLink(assetObj.Id, familyFile.Id, "Asset-File Link");

            VaultCustomObjectManager.UpdateAssetObjectAssetID(assetObj, familyFile);
            return true;
        }


        /// <summary>
        /// Errors are swallowed because the DWF copy is only a temporary file. An empty path is a
        /// no-op.
        /// </summary>
        static void DeleteFamilyDWFFile(string familyDWFFilePath)
        {
            try
            {
                if (File.Exists(familyDWFFilePath))
                    File.Delete(familyDWFFilePath);
            }
            catch
            {
            }
        }

        #endregion

        #region Exploit actions

        /// <summary>
        /// Looks for "&lt;folder name&gt;.dwf" inside the folder and copies it beside the zip as
        /// "&lt;zip name&gt;.dwf". Example: folder C:\Lib\Pump gives source C:\Lib\Pump\Pump.dwf
        /// and copy C:\Lib\Pump.faf.dwf. Any exception, including File.Copy finding the target
        /// already there, returns an empty string, and the check-in then has no visualization.
        /// </summary>
        static string CreateFamilyDwfFile(string familyLocalFolderPath, string familyLocalFilePath)
        {
            try
            {
                string rawDWFName = new DirectoryInfo(familyLocalFolderPath).Name + FILE_EXTENSION_SEPARATOR + FILE_EXTENSION_DWF;
                var rawDwfPath = Path.Combine(familyLocalFolderPath, rawDWFName);
                if (!File.Exists(rawDwfPath))
                    return string.Empty;

                var fi = new FileInfo(familyLocalFilePath);
                string fileName = fi.Name;
                string directory = fi.DirectoryName;
                string thumbnailName = fileName + FILE_EXTENSION_SEPARATOR + FILE_EXTENSION_DWF;

                string vaultAssetFileDWFPath = Path.Combine(directory, thumbnailName);

                File.Copy(rawDwfPath, vaultAssetFileDWFPath);

                if (!File.Exists(vaultAssetFileDWFPath))
                    return string.Empty;

                return vaultAssetFileDWFPath;
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion

        //This action use for resolved the lastCheckinDate issue.
        static void ForeceReindexFactoryAssetData(string familyLocalFolderPath, string familyLocalFilePath, string familyDWFFilePath, string summaryPropertyComment)
        {
            // hasCheckOut stays true only if the small change or the check-in throws after a
            // successful checkout. The finally block then reverts the checkout so the file is not
            // left checked out. The result of the check-in is not inspected.
            bool hasCheckOut = false;
            try
            {
                if (VaultManagementSystem.TryToCheckOut(familyLocalFilePath))
                {
                    hasCheckOut = true;

                    //Do a tiny change.
                    ChangeFamilyFileTiny(familyLocalFolderPath, familyLocalFilePath);

                    //Checkin it.
                    CheckInVaultAssetFile(familyLocalFilePath, familyDWFFilePath, summaryPropertyComment);
                    hasCheckOut = false;

                }

            }
            finally
            {
                if (hasCheckOut)
                {
                    VaultManagementSystem.Instance.RevertFiles(new[] { familyLocalFilePath }, false);
                }
            }
        }

        /// <summary>
        /// Make a tiny change to the family check in.
        /// </summary>
        /// <param name="familyLocalFolderPath"></param>
        /// <param name="familyLocalFilePath"></param>
        static void ChangeFamilyFileTiny(string familyLocalFolderPath, string familyLocalFilePath)
        {
            // The old zip is deleted first and rebuilt at the end from the changed folder.
            if (File.Exists(familyLocalFilePath))
                File.Delete(familyLocalFilePath);
            var tinyFilePath = Path.Combine(familyLocalFolderPath, ".tinychange");
            // The hidden .tinychange file is toggled each time: deleted when it exists, created
            // when it does not. That way the rebuilt zip always differs from the one checked in
            // before.
            if (File.Exists(tinyFilePath))
                File.Delete(tinyFilePath);
            else
            {
                // The stream from File.Create is disposed at once, so the handle is released
                // before the attributes are set and the folder is zipped.
                using (File.Create(tinyFilePath)) { }
                File.SetAttributes(tinyFilePath, FileAttributes.Hidden);
            }
            CreateVaultAssetFile(familyLocalFolderPath);
        }
        #endregion
    }
}
