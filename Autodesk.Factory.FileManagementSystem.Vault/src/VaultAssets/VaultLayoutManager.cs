using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.Factory.Core.Analytics;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;
using static Autodesk.Factory.FactoryHost.Host;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.FileManagementSystem.Vault.VaultAssets.Utility;

namespace Autodesk.Factory.FileManagementSystem.Vault.VaultAssets
{
    /// <summary>
    /// Keeps the vault's layout record in step with a layout being checked in: its file links, its
    /// asset links with their attributes, its sub-layout links, and the layout's data file. All
    /// members are static and keep no state between calls.
    /// </summary>
    public class VaultLayoutManager
    {
        /// <summary>
        /// Id for custom object is long type, [-1] is invalid value.
        /// </summary>
        private const long INVALID_ID = -1;

        /// <summary>
        /// Build data structure for asset
        /// </summary>
        /// <param name="layoutFileLocalPath"></param>
        /// <returns></returns>
        public static void BuildLayoutObjectStructureInVault(string layoutFileLocalPath)
        {
            // All Vault based work should be done in CAD main thread. When should not modify data model, that can't do further actions.
            if (!HostApplicationUtility.CanModifyFactoryDataModel)
            {
                return;
            }

            // Check if current vault is valid for retrieving asset information.
            bool vaultValidForFactory = VaultAssetManager.IsValidVaultForAsset();

            // Stays null unless the asset-link stage runs to its end, so the analytics entry for
            // instance links is only written when that stage actually compared anything.
            bool? anyInstanceLinksInVault = null;
            if (vaultValidForFactory)
            {
                // Find active document object base on file path.
                // If cannot find an existing document, this is a special case for SLN to find a sub-layout of a factory layout.
                object documentEntity = HostApplicationUtility.FindExistingDocumentEntity(layoutFileLocalPath);
                if (documentEntity == null)
                {
                    return;
                }

                // If the layout doc is not a valid factory layout, ignore the following codes.
                if (!FactoryFileManagementSystem.IsFactoryLayoutFile(layoutFileLocalPath))
                {
                    return;
                }

                // Get current data for CAD in memory. We could try to use file stored data, but the layout's data file might not be synced between local disk and memory.
                FactoryModel rootLayoutModel = FactoryDataModelHandler.GetFactoryModelFromCADLayout(documentEntity, DomainType.Layout);
                if (rootLayoutModel == null)
                {
                    return;
                }

                // Get all local file paths for file linked layout objects
                List<string> linkedLayoutFileLocalPaths = FactoryFileManagementSystem.GetLinkedFilePaths(layoutFileLocalPath, false, true);

                // Retrieve all layout objects in vault
                CustEnt rootLayoutObject = RetrieveLayoutObject(layoutFileLocalPath, linkedLayoutFileLocalPaths);

                // Get all link objects which link current layout to some other objects
                Dictionary<string, List<Lnk>> link2LnkDict = VaultCustomObjectManager.RetrieveMetaType2LinkDictionary(rootLayoutObject);

                // Handle file links
                HandleFileLinksInLayoutObject(rootLayoutObject, link2LnkDict["Layout-File Link"], layoutFileLocalPath, linkedLayoutFileLocalPaths);

                // Handle sub layout and asset only when application supports. [Overall Layout supports processing the sub layout and asset]
                if (!HostApplicationUtility.SupportSubLayout)
                {
                    // Returning here, like the earlier returns inside this block, also skips the
                    // analytics record below, so only a valid vault with sub-layout support or an
                    // invalid vault gets recorded.
                    return;
                }

                // Handle asset links
                HandleAssetLinksInLayoutObject(rootLayoutObject, link2LnkDict["Layout-Asset Link"], rootLayoutModel, out anyInstanceLinksInVault);

                // Handle sub layout links
                HandleSubLayoutLinksInLayoutObject(rootLayoutObject, link2LnkDict["Layout-Layout Link"], rootLayoutModel, documentEntity);
            }

            // Record analytics report of this business, this can help us evaluate.
            var analyticsDictionary = new Dictionary<string, string>
            {
                { "vaultValidForFactory", vaultValidForFactory ? "y" : "n" }
            };
            // A null value means the asset stage was skipped (invalid vault) and the key is left
            // out rather than reported as "n".
            if (anyInstanceLinksInVault != null)
            {
                analyticsDictionary["anyInstanceLinksInVault"] = anyInstanceLinksInVault.Value ? "y" : "n";
            }

            // Record analytics report of this business, this can help us evaluate.
            AnalyticsDataRecorder.RecordCommand("Vault-LayoutCheckin", analyticsDictionary);
        }

        /// <summary>
        /// Check in factory layout data file
        /// </summary>
        /// <param name="layoutFileLocalPath"></param>
        /// <param name="comment"></param>
        /// <returns></returns>
        public static void BuildLayoutDataStructureInVault(string layoutFileLocalPath, string comment)
        {
            if (!VaultAssetManager.IsValidVaultForAsset())
            {
                return;
            }

            // If the layout doc is not a valid factory layout, ignore the following codes.
            if (!FactoryFileManagementSystem.IsFactoryLayoutFile(layoutFileLocalPath))
            {
                return;
            }

            // Get the layout json file, if not exist in local, that is impossible.
            var layoutDataFileLocalPath = FactoryFileManagementSystem.GetDataFilePath(layoutFileLocalPath);
            VaultManagedFile dataFile = VaultManagementSystem.CreateVaultManageFile(layoutDataFileLocalPath);

            // Check To see if keep checkout status
            var keepCheckOut = CheckKeepCheckoutStatusForCheckInDataFile(layoutFileLocalPath);

            // An already vaulted data file is only checked in again. Its link to the layout object
            // is expected to exist already and is not re-added here.
            if (dataFile.IsFileVaulted)
            {
                // FOR EXISTING LAYOUT:
                // Update existing linked file's properties
                if (!dataFile.IsCheckInable)
                {
                    // There is no need to check in
                    return;
                }

                // If the layout data file is not existed in local, we need to get latest iteration to local, otherwise we can't do check-in.
                if (!dataFile.IsFileExistOnLocal)
                {
                    // No matter retrieving file successful or not, we need continue
                    FactoryFileManagementSystem.RetrieveFileWithRefs(layoutDataFileLocalPath, true);
                }

                CheckInFile(layoutDataFileLocalPath, comment, keepCheckOut);
            }
            else
            {
                // FOR NEW LAYOUT:
                // If can't find the layout local file, that is impossible. We could try to create a layout empty file, but that's no need.
                // Once layout json file is existed, the object will be created normally when publishing images.
                if (!dataFile.IsFileExistOnLocal)
                {
                    return;
                }

                // Check in this file with comments
                CheckInFile(layoutDataFileLocalPath, comment, keepCheckOut);

                // Find root layout object in vault
                CustEnt rootLayoutObject = FindLayoutObject(layoutFileLocalPath);
                // A new data file can be checked in without being linked when no layout object
                // exists yet for the layout file.
                if (rootLayoutObject == null)
                {
                    return;
                }

                // Link layout data file to the root layout.
                AddContentLayoutFile(rootLayoutObject, layoutDataFileLocalPath);
            }
        }

        /// <summary>
        /// Check in file
        /// </summary>
        /// <param name="fileLocalPath"></param>
        /// <returns></returns>
        private static File CheckInFile(string fileLocalPath, string comments, bool keepCheckOut)
        {
            // Create checkIn parameters
            var param = new CheckInParam();

            // Initial Comments
            if (string.IsNullOrEmpty(comments))
            {
                // An empty or null comment falls back to the default publish comment.
                param.Comment = string.Format(Resource.Comment_Publish_Layout, System.IO.Path.GetFileName(fileLocalPath));
            }
            else
            {
                param.Comment = comments;
            }

            // Keep the current checkout status
            param.KeepCheckOut = keepCheckOut;

            // Checkin file no matter the file is synced or not
            return VaultFileManager.CheckInVaultFile(fileLocalPath, param, false);
        }

        /// <summary>
        /// Retrieve layout object
        /// </summary>
        /// <param name="layoutFileLocalPath"></param>
        /// <param name="linkedLayoutFileLocalPaths"></param>
        /// <returns></returns>
        private static CustEnt RetrieveLayoutObject(string layoutFileLocalPath, List<string> linkedLayoutFileLocalPaths)
        {
            // Find existing layout object in vault, sometimes, there can be multiple layout CustEnts in vault, need to ues link document to judge which is current document linked one
            CustEnt rootLayoutObject = FindLayoutObject(layoutFileLocalPath);

            // Try the following files in the list
            foreach (var linkedLayoutFile in linkedLayoutFileLocalPaths)
            {
                // If valid layout object is found, we should stop looking up
                if (rootLayoutObject != null)
                {
                    break;
                }

                if (string.IsNullOrEmpty(linkedLayoutFile))
                {
                    continue;
                }

                // Find it in vault
                rootLayoutObject = FindLayoutObject(linkedLayoutFile);
            }

            // If we can't find layout object by all factory layout file path, we need to create a new layout object.
            if (rootLayoutObject == null)
            {
                // The new object is named after the file without its extension. For example,
                // "Line1.iam" gives "Line1".
                rootLayoutObject = VaultCustomObjectManager.CreateLayoutObject(System.IO.Path.GetFileNameWithoutExtension(layoutFileLocalPath));
            }

            return rootLayoutObject;
        }

        /// <summary>
        /// Handle file links in layout object
        /// </summary>
        /// <param name="rootLayoutObject"></param>
        /// <param name="existFileLinks"></param>
        /// <param name="layoutFileLocalPath"></param>
        /// <param name="linkedLayoutFileLocalPaths"></param>
        private static void HandleFileLinksInLayoutObject(CustEnt rootLayoutObject, List<Lnk> existFileLinks, string layoutFileLocalPath, List<string> linkedLayoutFileLocalPaths)
        {
            if (rootLayoutObject == null)
            {
                return;
            }

            // Delete existing fileLink
            VaultCustomObjectManager.DeleteLinks(existFileLinks);

            // Add root file link
            AddContentLayoutFile(rootLayoutObject, layoutFileLocalPath);

            // Check Linked Layout
            foreach (var linkedLayoutFileLocalPath in linkedLayoutFileLocalPaths)
            {
                AddContentLayoutFile(rootLayoutObject, linkedLayoutFileLocalPath);
            }
        }

        /// <summary>
        /// Handle asset links in layout object
        /// </summary>
        /// <param name="layoutObject"></param>
        /// <param name="existAssetLinks"></param>
        /// <param name="rootLayoutModel"></param>
        private static void HandleAssetLinksInLayoutObject(CustEnt layoutObject, List<Lnk> existAssetLinks, FactoryModel rootLayoutModel, out bool? anyInstanceLinksInVault)
        {
            // Set before any early return so the out value is defined and the caller can tell the
            // comparison never ran.
            anyInstanceLinksInVault = null;

            if (layoutObject == null)
            {
                return;
            }

            var layoutModel = rootLayoutModel.LayoutDomain as FactoryLayoutModel;
            if (layoutModel == null)
            {
                return;
            }

            // Get existed asset links and their attributes
            IEnumerable<long> assetLinkIds = new List<long>();
            if (existAssetLinks != null && existAssetLinks.Count() > 0)
            {
                // The Select is deferred and runs when ToArray is called below.
                assetLinkIds = existAssetLinks.Select(link => link.Id);
            }

            // The vault attributes of every existing link are read up front, so the comparison
            // below needs no further vault calls per instance.
            IDictionary<long, FactoryAssetInstanceModel> existInstanceDict = VaultAssetPropertyProvider.GenerateLinkId2InstanceDict(assetLinkIds.ToArray());
            IDictionary<string, long> existInstanceId2LinkIdDict = GenerateInstanceId2LinkIdDict(existInstanceDict);

            // Generate attribute sets that mean update, add, delete
            List<FactoryAssetInstanceModel> newAddedInstances;
            List<FactoryAssetInstanceModel> updateInstances;
            List<long> deleteLinkIds;
            // Splits the layout's instances against the vault: an instance with no link is new, a
            // linked one that differs by deep comparison is updated, and a vault link matched by
            // no current instance is deleted.
            CompareCurrentAndVaultStatus(layoutModel.AssetInstanceList,
                                         existInstanceDict,
                                         existInstanceId2LinkIdDict,
                                         out newAddedInstances,
                                         out updateInstances,
                                         out deleteLinkIds);

            // Delete first, some objects might be deleted by others(Layout or Vault explorer)
            VaultCustomObjectManager.DeleteLinks(deleteLinkIds.ToArray());

            // After the object link is created, add/sync link attributes, the return value indicates which instances are newly added.
            var newAddedAssetInstances = AddAsssetLinks(layoutObject, existInstanceId2LinkIdDict, newAddedInstances);

            // Update property
            UpdateAssetLinks(existInstanceId2LinkIdDict, newAddedAssetInstances, updateInstances);

            // Record analytics report
            anyInstanceLinksInVault = (existInstanceId2LinkIdDict.Count > 0);
        }

        /// <summary>
        /// Handle sub-layout links in layout object
        /// </summary>
        /// <param name="layoutObject"></param>
        /// <param name="existSubLayoutLinks"></param>
        /// <param name="rootLayoutModel"></param>
        private static void HandleSubLayoutLinksInLayoutObject(CustEnt layoutObject, List<Lnk> existSubLayoutLinks, FactoryModel rootLayoutModel, object documentEntity)
        {
            if (layoutObject == null)
            {
                return;
            }

            var layoutModel = rootLayoutModel.LayoutDomain as FactoryLayoutModel;
            if (layoutModel == null)
            {
                return;
            }

            // Delete all exist links first, because the sub doc might be changed.
            VaultCustomObjectManager.DeleteLinks(existSubLayoutLinks);

            // Add new links.
            AddContentSubLayoutObjects(layoutObject, layoutModel, documentEntity);
        }

        /// <summary>
        /// Add asset links, and return a list of new added instances in layout.
        /// </summary>
        /// <param name="layoutObject"></param>
        /// <param name="vaultInstanceId2LinkIdDict"></param>
        /// <param name="newAddedInstances"></param>
        /// <returns></returns>
        private static List<FactoryAssetInstanceModel> AddAsssetLinks(CustEnt layoutObject, IDictionary<string, long> vaultInstanceId2LinkIdDict, List<FactoryAssetInstanceModel> newAddedInstances)
        {
            List<FactoryAssetInstanceModel> newAddedAssetInstances = new List<FactoryAssetInstanceModel>();

            if (newAddedInstances == null || newAddedInstances.Count <= 0)
            {
                return newAddedAssetInstances;
            }

            // Generate new asset obj dict, assetId -> CustEnt.Id
            IDictionary<string, long> assetId2AssetObjectIdDict = GenerateAssetId2AssetObjectIdDict(newAddedInstances);
            // The layout id is read once. Every new asset link in this batch hangs off this same
            // layout object.
            long layoutObjID = layoutObject.Id;
            foreach (var instance in newAddedInstances)
            {
                // An instance whose asset could not be resolved is skipped instead of failing the
                // whole batch.
                if (instance == null ||
                    instance.Recipe == null ||
                    !assetId2AssetObjectIdDict.ContainsKey(instance.Recipe.AssetID) ||
                    assetId2AssetObjectIdDict[instance.Recipe.AssetID] == INVALID_ID)
                {
                    continue;
                }

                long assetObjID = assetId2AssetObjectIdDict[instance.Recipe.AssetID];

                // Create object use of and get result
                Lnk newLink = VaultCustomObjectManager.AddObjectLink(layoutObjID, assetObjID, "Layout-Asset Link");

                // Create new relationship, need to update in vault dictionary.
                // So that the AttachInfoOnLayoutAssetLink could get instance's latest link Id
                vaultInstanceId2LinkIdDict[instance.EntityId] = newLink.Id;

                // Add new instance into list
                newAddedAssetInstances.Add(instance);
            }
            return newAddedAssetInstances;
        }

        /// <summary>
        /// Update asset links
        /// </summary>
        /// <param name="vaultInstanceId2LinkIdDict"></param>
        /// <param name="newAddedInstances"></param>
        /// <param name="updatedInstances"></param>
        private static void UpdateAssetLinks(IDictionary<string, long> vaultInstanceId2LinkIdDict, List<FactoryAssetInstanceModel> newAddedInstances, List<FactoryAssetInstanceModel> updatedInstances)
        {
            // Attach attributes to asset links
            List<FactoryAssetInstanceModel> needAttachInstanceModels = new List<FactoryAssetInstanceModel>();
            needAttachInstanceModels.AddRange(newAddedInstances);
            needAttachInstanceModels.AddRange(updatedInstances);

            if (needAttachInstanceModels == null || needAttachInstanceModels.Count <= 0)
            {
                return;
            }

            VaultCustomObjectManager.AttachInfoOnLayoutAssetLinks(vaultInstanceId2LinkIdDict, needAttachInstanceModels);
        }

        /// <summary>
        /// Compare current and vault status
        /// </summary>
        /// <param name="currentAssetInstances"></param>
        /// <param name="vaultLinkId2InstanceDict"></param>
        /// <param name="vaultInstanceId2LinkIdDict"></param>
        /// <param name="newAddedInstances"></param>
        /// <param name="updatedInstances"></param>
        /// <param name="deleteLinkIds"></param>
        private static void CompareCurrentAndVaultStatus(List<FactoryAssetInstanceModel> currentAssetInstances,
                                                         IDictionary<long, FactoryAssetInstanceModel> vaultLinkId2InstanceDict,
                                                         IDictionary<string, long> vaultInstanceId2LinkIdDict,
                                                         out List<FactoryAssetInstanceModel> newAddedInstances,
                                                         out List<FactoryAssetInstanceModel> updatedInstances,
                                                         out List<long> deleteLinkIds)
        {
            newAddedInstances = new List<FactoryAssetInstanceModel>();
            updatedInstances = new List<FactoryAssetInstanceModel>();
            List<long> sameLinkIds = new List<long>();
            foreach (var curInstance in currentAssetInstances)
            {
                if (curInstance == null || curInstance.Recipe == null || string.IsNullOrEmpty(curInstance.EntityId) || string.IsNullOrEmpty(curInstance.Recipe.AssetID))
                {
                    continue;
                }

                // If current instance is not linked in Vault, it is a totally new added instance
                if (!vaultInstanceId2LinkIdDict.ContainsKey(curInstance.EntityId))
                {
                    newAddedInstances.Add(curInstance);
                    continue;
                }

                // The instance is existed in vault, but it might be updated in current buffer
                var linkId = vaultInstanceId2LinkIdDict[curInstance.EntityId];
                // A matched link is kept even when its vault instance cannot be read, because it
                // is recorded as still in use before that check.
                sameLinkIds.Add(linkId);

                if (!vaultLinkId2InstanceDict.ContainsKey(linkId))
                {
                    continue;
                }

                if (vaultLinkId2InstanceDict[linkId].EqualsByDeepComparison(curInstance))
                {
                    continue;
                }

                // The property is not same as in vault, need to be updated
                updatedInstances.Add(curInstance);
            }

            deleteLinkIds = new List<long>();
            // Example: vault links {10, 11, 12} with current instances matching 10 and 12 gives
            // deleteLinkIds = {11}.
            foreach (var vaultLinkId in vaultLinkId2InstanceDict.Keys)
            {
                if (!sameLinkIds.Contains(vaultLinkId))
                {
                    deleteLinkIds.Add(vaultLinkId);
                }
            }
        }

        /// <summary>
        /// Generate link map dictionary
        /// </summary>
        /// <param name="linkId2InstanceDict"></param>
        /// <returns></returns>
        private static IDictionary<string, long> GenerateInstanceId2LinkIdDict(IDictionary<long, FactoryAssetInstanceModel> linkId2InstanceDict)
        {
            // Empty input yields an empty map, so every current instance is then treated as new.
            ConcurrentDictionary<string, long> dataMap = new ConcurrentDictionary<string, long>();

            if (linkId2InstanceDict == null ||
                linkId2InstanceDict.Keys == null ||
                linkId2InstanceDict.Keys.Count <= 0)
            {
                return dataMap;
            }

            foreach (var linkId in linkId2InstanceDict.Keys)
            {
                if (!linkId2InstanceDict.ContainsKey(linkId))
                {
                    continue;
                }

                var instance = linkId2InstanceDict[linkId];
                if (instance == null)
                {
                    continue;
                }

                var instanceId = instance.EntityId;
                // When two links carry the same instance id, the later one wins. The earlier link
                // then matches no current instance and ends up in the delete list.
                dataMap[instanceId] = linkId;
            }

            return dataMap;
        }

        /// <summary>
        /// Generate asset id to asset object id dictionary
        /// </summary>
        /// <param name="instances"></param>
        /// <returns></returns>
        private static IDictionary<string, long> GenerateAssetId2AssetObjectIdDict(List<FactoryAssetInstanceModel> instances)
        {
            Dictionary<string, long> dataMap = new Dictionary<string, long>();

            if (instances == null || instances.Count <= 0)
            {
                return dataMap;
            }

            // Get all asset id set
            List<string> assetIds = new List<string>();
            foreach (var curInstance in instances)
            {
                if (curInstance == null || curInstance.Recipe == null)
                {
                    continue;
                }

                // Each asset id is looked up in the vault only once, however many instances share
                // it.
                if (string.IsNullOrEmpty(curInstance.Recipe.AssetID) || assetIds.Contains(curInstance.Recipe.AssetID))
                {
                    continue;
                }

                assetIds.Add(curInstance.Recipe.AssetID);
            }

            // Initial assetId to assetObjId dictionary
            foreach (var assetId in assetIds)
            {
                if (dataMap.ContainsKey(assetId) == false)
                {
                    File assetFile = VaultAssetManager.GetAssetFileByAssetId(assetId);
                    if (assetFile == null)
                    {
                        // INVALID_ID marks an asset whose file or asset object is not in the
                        // vault. Instances using it get no link and are left out of the attribute
                        // update.
                        dataMap[assetId] = INVALID_ID;
                        continue;
                    }

                    CustEnt assetObject = VaultCustomObjectManager.GetAssetObjectForAssetFile(assetFile.Id);
                    if (assetObject == null)
                    {
                        dataMap[assetId] = INVALID_ID;
                        continue;
                    }

                    dataMap[assetId] = assetObject.Id;
                }
            }

            return dataMap;
        }

        /// <summary>
        /// Generate asset list
        /// </summary>
        /// <param name="rootLayoutObject"></param>
        /// <param name="rootLayoutModel"></param>
        private static void AddContentSubLayoutObjects(CustEnt rootLayoutObject, FactoryLayoutModel rootLayoutModel, object documentEntity)
        {
            // Only sub-layouts that resolve to a local path and already have a layout object in
            // the vault get a link. The others are left unlinked without error.
            var subLayoutObjects = GetSubLayoutObjects(documentEntity, rootLayoutModel.SublayoutInstanceList);

            if (subLayoutObjects == null || subLayoutObjects.Count <= 0)
            {
                return;
            }

            foreach (var subLayoutObject in subLayoutObjects)
            {
                VaultCustomObjectManager.AddObjectLink(rootLayoutObject.Id, subLayoutObject.Id, "Layout-Layout Link");
            }
        }

        /// <summary>
        /// Add content layout file
        /// </summary>
        /// <param name="rootLayoutObject"></param>
        /// <param name="layoutFileLocalPath"></param>
        private static void AddContentLayoutFile(CustEnt rootLayoutObject, string layoutFileLocalPath)
        {
            File file = VaultManagementSystem.GetLatestFileIteration(layoutFileLocalPath);
            // Ids of zero or less are treated as "not in vault", like a null file.
            if (file == null || file.Id <= 0)
            {
                return;
            }
            VaultCustomObjectManager.AddFileLink(rootLayoutObject.Id, file.Id, "Layout-File Link");
        }

        /// <summary>
        /// Find corresponding layout object for active layout file
        /// </summary>
        /// <returns></returns>
        private static CustEnt FindLayoutObject(string layoutFileLocalPath)
        {
            File file = VaultManagementSystem.GetLatestFileIteration(layoutFileLocalPath);
            if (file == null || file.Id <= 0)
            {
                return null;
            }

            return VaultCustomObjectManager.GetLayoutObjectForLayoutFile(file.Id);
        }

        /// <summary>
        /// Returns an empty list, never null, when there is nothing to link.
        /// </summary>
        private static List<CustEnt> GetSubLayoutObjects(object parentDocumentEntity, IList<FactorySublayoutInstanceModel> subLayouts)
        {
            List<CustEnt> subLayoutObjects = new List<CustEnt>();
            if (subLayouts == null || subLayouts.Count <= 0)
            {
                return subLayoutObjects;
            }

            foreach (var subLayout in subLayouts)
            {
                if (subLayout == null)
                {
                    continue;
                }

                string subLayoutLocalFilePath = HostApplicationUtility.GetSubLayoutLocalFilePath(parentDocumentEntity, subLayout.NativeObject);
                if (string.IsNullOrEmpty(subLayoutLocalFilePath))
                {
                    continue;
                }

                // Find page layout entity from current layout.
                CustEnt subLayoutObject = FindLayoutObject(subLayoutLocalFilePath);
                if (subLayoutObject == null)
                {
                    continue;
                }

                subLayoutObjects.Add(subLayoutObject);
            }

            return subLayoutObjects;
        }

        /// <summary>
        /// Check To see if keep checkout status
        /// The logic for the decision is
        ///  * If any one IN VAULT file is checked out by another user, then don't keep checkout
        ///  * If there are no files IN VAULT checked out by another user, but the the user checked something out, then keep checkout
        ///  * If the user had NOTHING checked out, check something it
        /// This means that files not in vault are ignored in the check box logic.
        /// Note that this says to Keep Check Out, but if the user had NOT doing the checkout
        /// as part of this operation(e.g. if the file was already checked out by the user in vault) then
        /// The file will stay checked out. This supports the user in a very good way.
        /// </summary>
        /// <param name="layoutFileLocalPath"></param>
        /// <returns></returns>
        private static bool CheckKeepCheckoutStatusForCheckInDataFile(string layoutFileLocalPath)
        {
            // Stays false when no path qualifies, including when the linked-file list is empty, so
            // the data file is then checked in without keeping it checked out.
            bool keepCheckOutFlag = false;

            // We need to check both layout file itself and all linked file
            List<string> allLayoutFileLocalPaths = FactoryFileManagementSystem.GetLinkedFilePaths(layoutFileLocalPath, true, false);
            foreach (var oneLayoutFileLocalPath in allLayoutFileLocalPaths)
            {
                // Paths that are empty or only whitespace are skipped instead of being passed to
                // the vault.
                if (string.IsNullOrEmpty(oneLayoutFileLocalPath) || string.IsNullOrWhiteSpace(oneLayoutFileLocalPath))
                {
                    continue;
                }

                VaultManagedFile layoutFile = VaultManagementSystem.CreateVaultManageFile(oneLayoutFileLocalPath);
                if (layoutFile == null)
                {
                    continue;
                }

                // Valid linked file will remain check-out status
                if (layoutFile.IsFileVaulted == true && layoutFile.IsCheckInable)
                {
                    // As soon as a file is checked out by this user
                    // then we will not change the checkout status for anything
                    keepCheckOutFlag = true;
                    break;
                }

                // Newly created linked file will remain check-out status
                if (layoutFile.IsFileVaulted == false && layoutFile.IsFileExistOnLocal == true)
                {
                    // As soon as a file is not vaulted, that is a new linked file, we need to keep checkout it.
                    keepCheckOutFlag = true;
                    break;
                }
            }

            return keepCheckOutFlag;
        }
    }
}
