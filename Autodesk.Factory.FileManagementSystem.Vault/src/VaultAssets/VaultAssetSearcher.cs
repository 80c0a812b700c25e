/*
 * Finds Factory asset content in Vault: root asset library folders, asset files inside them, and
 * connector class files in each library's ConnectorClasses subfolder. Results sit in static fields
 * that are filled the first time a property is read, and later reads return the same arrays until
 * Refresh clears them all. The lookups chain from root libraries to their ids, then to
 * ConnectorClasses folders and their ids, then to connector class files and their local paths.
 * Searches use the document service of the current active connection and page through results with
 * a bookmark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Addin.Vault;

using Autodesk.Factory.Core.Data;

using Autodesk.Factory.FileManagementSystem.Vault;

using File = Autodesk.Connectivity.WebServices.File;


namespace Autodesk.Factory.FileManagementSystem.Vault.VaultAssets
{
    internal class VaultAssetSearcher
    {
        /// <summary>
        /// Text form of a true boolean property value, used to match folders whose library root
        /// property is set.
        /// </summary>
        private const string VAULT_BOOL_TEXT_TRUE = "1";
        private const string VAULT_BOOL_TEXT_FALSE = "0";
        /// <summary>
        /// Static caches shared by all callers; null means not loaded yet.
        /// </summary>
        private static Folder[] _rootAssetLibs = null;
        private static Folder[] _connectorClassFolders = null;
        private static File[] _allAssets = null;
        private static File[] _allConnectorClassFiles = null;

        /// <summary>
        /// Only clears the caches, so the next property read runs the Vault searches again.
        /// </summary>
        internal static void Refresh()
        {
            _rootAssetLibs = null;
            _connectorClassFolders = null;
            _allAssets = null;
            _allConnectorClassFiles = null;
        }

        internal static Folder[] AllVaultAssetLibs
        {
            get
            {
                // Any non-null array, even an empty one, counts as loaded, so an empty search
                // result is not retried until Refresh.
                if (_rootAssetLibs != null)
                {
                    return _rootAssetLibs;
                }

                _rootAssetLibs = SearchAllVaultAssetLibs();

                return _rootAssetLibs;
            }
        }

        internal static File[] AllVaultAssets
        {
            get
            {
                if (_allAssets != null)
                {
                    return _allAssets;
                }
                List<File> searchFiles = SearchAssetFilesByConditions(null);
                // The property search alone is narrowed further by keeping only files that the
                // custom object manager links to an asset object.
                _allAssets = VaultCustomObjectManager.GetAssetFilesWithAssetObject(searchFiles).ToArray();

                return _allAssets;
            }
        }

        internal static Folder[] AllConnectorClassFolders
        {
            get
            {
                if (_connectorClassFolders != null)
                {
                    return _connectorClassFolders;
                }

                // With no root libraries nothing is cached and null is returned, so the next read
                // tries again; each read of AllRootAssetLibIds rebuilds its id array.
                if (AllRootAssetLibIds == null || AllRootAssetLibIds.Count() <= 0) { return _connectorClassFolders; }

                FolderArray[] parentFolders = VaultManagementSystem.DocService.GetFoldersByParentIds(AllRootAssetLibIds, false);
                if (parentFolders == null) { return _connectorClassFolders; }
                List<Folder> connectorClassFolderList = new List<Folder>();
                foreach (FolderArray folderArray in parentFolders)
                {
                    if (folderArray != null && folderArray.Folders != null && folderArray.Folders.Count() > 0)
                    {
                        foreach (Folder folder in folderArray.Folders)
                        {
                            // Names are compared case-insensitively, and at most one
                            // ConnectorClasses folder is taken from each parent's child list.
                            if (String.Compare(folder.Name, "ConnectorClasses", StringComparison.InvariantCultureIgnoreCase) == 0)
                            {
                                connectorClassFolderList.Add(folder);
                                break;
                            }
                        }
                    }
                }

                _connectorClassFolders = connectorClassFolderList.ToArray();

                return _connectorClassFolders;
            }
        }

        internal static File[] AllConnectorClassFiles
        {
            get
            {
                if (_allConnectorClassFiles != null)
                {
                    return _allConnectorClassFiles;
                }

                // Returns null without caching when no ConnectorClasses folder exists.
                if (AllConnectorClassFolderIds == null || AllConnectorClassFolderIds.Count() <= 0) { return _allConnectorClassFiles; }

                FileArray[] filesArray = VaultManagementSystem.DocService.GetLatestFilesByFolderIds(AllConnectorClassFolderIds, false);
                if (filesArray == null || filesArray.Count() <= 0) { return _allConnectorClassFiles; }
                List<File> fileList = new List<File>();
                foreach (FileArray array in filesArray)
                {
                    if (array != null && array.Files != null && array.Files.Count() > 0)
                    {
                        foreach (File f in array.Files)
                        {
                            // Only files whose names end in .connectorclass, in any letter case,
                            // are kept; other files in those folders are ignored.
                            if (f.Name.EndsWith(".connectorclass", StringComparison.InvariantCultureIgnoreCase))
                            {
                                fileList.Add(f);
                            }
                        }
                    }
                }

                _allConnectorClassFiles = fileList.ToArray();

                return _allConnectorClassFiles;
            }
        }

        internal static List<string> CollectAllConnectorClassLocalFilePaths()
        {
            List<string> localFilePathList = new List<string>();
            if (AllConnectorClassFiles == null || AllConnectorClassFiles.Count() <= 0) { return localFilePathList; }
            foreach (File f in AllConnectorClassFiles)
            {
                Folder folder = null;
                // Linear search for the file's folder; a file whose FolderId matches no cached
                // folder gets no local path.
                foreach (Folder fd in AllConnectorClassFolders)
                {
                    if (fd.Id == f.FolderId)
                    {
                        folder = fd;
                        break;
                    }
                }

                if (folder != null)
                {
                    // The local path is the folder's mapped local path joined with the file name,
                    // so a file named Pipe.connectorclass becomes that folder's local path plus
                    // Pipe.connectorclass.
                    string localPath = Path.Combine(VaultManagementSystem.GetLocalFolderPath(folder.FullName), f.Name);
                    localFilePathList.Add(localPath);
                }
            }

            return localFilePathList;
        }

        internal static File SearchVaultAssetFileByAssetId(string assetId)
        {
            SrchCond assetIdSrchCond = CreateAssetIdSearchCondition(assetId);
            List<File> searchFileList = SearchAssetFilesByConditions(new SrchCond[] { assetIdSrchCond });
            // Returns null when nothing matches; with several matches only the first one the
            // search returns is used.
            if (searchFileList == null || searchFileList.Count <= 0) { return null; }

            return searchFileList[0];
        }

        internal static List<File> SearchVaultAssetFileByKeyword(string keyword)
        {
            SrchCond keywordSrchCond = CreateAssetKeywordSearchCondition(keyword);
            List<File> searchFileList = SearchAssetFilesByConditions(new SrchCond[] { keywordSrchCond });
            // Never returns null, so callers can enumerate the result directly.
            if (searchFileList == null || searchFileList.Count <= 0) { return new List<File>(); }
            return searchFileList;
        }

        /// <summary>
        /// Not cached: every read walks AllVaultAssetLibs again, and an empty array rather than
        /// null comes back when there are no libraries.
        /// </summary>
        private static long[] AllRootAssetLibIds
        {
            get
            {
                List<long> idList = new List<long>();
                if (AllVaultAssetLibs == null || AllVaultAssetLibs.Count() <= 0) { return idList.ToArray(); }
                foreach (Folder f in AllVaultAssetLibs)
                {
                    idList.Add(f.Id);
                }
                return idList.ToArray();
            }
        }

        private static long[] AllConnectorClassFolderIds
        {
            get
            {
                List<long> idList = new List<long>();
                if (AllConnectorClassFolders == null || AllConnectorClassFolders.Count() <= 0) { return idList.ToArray(); }
                foreach (Folder f in AllConnectorClassFolders)
                {
                    idList.Add(f.Id);
                }
                return idList.ToArray();
            }
        }

        /// <summary>
        /// Pages through the folder search until the collected count reaches the reported total;
        /// with a total of 250 and pages of 100, the loop runs three times and stops at 250. An
        /// empty page also ends the loop, so it cannot spin when the total is never reached.
        /// </summary>
        private static Folder[] SearchAllVaultAssetLibs()
        {
            string bookmark = string.Empty;
            SrchStatus status = null;
            SrchCond srchCond = CreateAssetLibSearchCondition();
            SrchCond[] srchConds = new SrchCond[] { srchCond };

            List<Folder> folders = new List<Folder>();

            while (status == null || (status.TotalHits > folders.Count))
            {
                Folder[] rFolders = DocService.FindFoldersBySearchConditions(srchConds, null, null, true, ref bookmark, out status);
                if (rFolders == null || rFolders.Count() <= 0) { break; }
                folders.AddRange(rFolders);
            }

            return folders.ToArray();
        }

        private static List<File> SearchAssetFilesByConditions(SrchCond[] additionalSearchConditions)
        {
            List<SrchCond> searchConditionList = new List<SrchCond>();
            SrchCond[] defaultSearchConditions = CreateAssetDefaultSearchConditions();
            searchConditionList.AddRange(defaultSearchConditions);
            // Extra conditions are appended after the two defaults, and all of them carry the Must
            // rule, so a file has to satisfy every one.
            if (additionalSearchConditions != null && additionalSearchConditions.Count() > 0)
            {
                foreach (SrchCond srchCond in additionalSearchConditions)
                {
                    searchConditionList.Add(srchCond);
                }
            }

            string bookmark = string.Empty;
            SrchStatus status = null;
            List<File> foundFileList = new List<File>();
            SrchCond[] searchConditions = searchConditionList.ToArray();
            // Restricts the search to the root asset libraries; when there are none, null is
            // passed in place of an empty id array.
            long[] folderIds = (AllRootAssetLibIds == null || AllRootAssetLibIds.Count() <= 0) ? null : AllRootAssetLibIds;
            // Same bookmark paging as the folder search, ending when the total is reached or a
            // page comes back empty.
            while (status == null || (status.TotalHits > foundFileList.Count))
            {
                File[] foundFiles = DocService.FindFilesBySearchConditions(searchConditions, null, folderIds, true, true, ref bookmark, out status);
                if (foundFiles == null || foundFiles.Count() <= 0) { break; }
                foundFileList.AddRange(foundFiles);
            }
            return foundFileList;
        }

        private static SrchCond[] CreateAssetDefaultSearchConditions()
        {
            // Search for files with the faf extension property
            SrchCond fafExtSearchCond = new SrchCond();
            fafExtSearchCond.PropDefId = VaultAssetPropertyProvider.ExtensionPropertyDefId;
            fafExtSearchCond.PropTyp = PropertySearchType.SingleProperty;
            fafExtSearchCond.SrchOper = 3;
            fafExtSearchCond.SrchRule = SearchRuleType.Must;
            fafExtSearchCond.SrchTxt = "faf";

            // The asset id property cannot be empty.
            SrchCond notEmptyCond = new SrchCond();
            notEmptyCond.PropDefId = VaultAssetPropertyProvider.FactoryAssetIDPropertyDefId;
            notEmptyCond.PropTyp = PropertySearchType.SingleProperty;
            notEmptyCond.SrchOper = 5;
            notEmptyCond.SrchRule = SearchRuleType.Must;

            return new SrchCond[] { fafExtSearchCond, notEmptyCond };
        }

        private static SrchCond CreateAssetLibSearchCondition()
        {
            SrchCond isRootSearchCond = new SrchCond();
            isRootSearchCond.PropDefId = VaultAssetPropertyProvider.FactoryAssetLibraryRootPropertyDefId;
            isRootSearchCond.PropTyp = PropertySearchType.SingleProperty;
            isRootSearchCond.SrchOper = 3;
            isRootSearchCond.SrchRule = SearchRuleType.Must;
            isRootSearchCond.SrchTxt = VAULT_BOOL_TEXT_TRUE;

            return isRootSearchCond;
        }
        private static SrchCond CreateAssetIdSearchCondition(string assetId)
        {
            SrchCond assetIdSrchCond = new SrchCond();
            assetIdSrchCond.PropDefId = VaultAssetPropertyProvider.FactoryAssetIDPropertyDefId;
            assetIdSrchCond.PropTyp = PropertySearchType.SingleProperty;
            assetIdSrchCond.SrchOper = 3;
            assetIdSrchCond.SrchRule = SearchRuleType.Must;
            assetIdSrchCond.SrchTxt = assetId;

            return assetIdSrchCond;
        }
        private static SrchCond CreateAssetKeywordSearchCondition(string keyword)
        {
            SrchCond assetKeywordSrchCond = new SrchCond();
            assetKeywordSrchCond.PropDefId = VaultAssetPropertyProvider.FactoryAssetSearchTextPropertyDefId;
            assetKeywordSrchCond.PropTyp = PropertySearchType.SingleProperty;
            // Uses a different operator from the asset id and extension conditions, and targets
            // the asset search text property rather than the asset id.
            assetKeywordSrchCond.SrchOper = 1;
            assetKeywordSrchCond.SrchRule = SearchRuleType.Must;
            assetKeywordSrchCond.SrchTxt = keyword;

            return assetKeywordSrchCond;
        }

        /// <summary>
        /// Read from the active connection on every access, so searches follow whichever connection
        /// is current, while the cached results stay until Refresh.
        /// </summary>
        private static DocumentService DocService
        {
            get
            {
                return Entry.ActiveConnection.Connection.WebServiceManager.DocumentService;
            }
        }
    }
}
