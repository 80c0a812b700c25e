using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Client.Framework.Vault;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Utils;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Autodesk.Factory.FileManagementSystem.Vault.VaultAssets
{
    internal class VaultAssetPropertyProvider
    {
        #region Constants
        // use the system names

        // we use these systemname
        /// <summary>
        /// System name for Extension
        /// </summary>
        private const string SYSTEMNAME_EXTENSION = "Extension";

        // System name for Thumbnail
        private const string SYSTEMNAME_THUMBNAIL = "Thumbnail";

        // System name for Modification Date
        private const string SYSTEMNAME_MODIFIEDDATE = "ModDate";

        /// <summary>
        /// System name for FamilyId
        /// </summary>
        private const string SYSTEMNAME_FACTORYASSETID = "c81df28d-c05f-4cf8-a606-c28cb9f16f7b";

        /// <summary>
        /// System name for FamilyData
        /// </summary>
        private const string SYSTEMNAME_FACTORYASSETDATA = "6afc846d-9f90-405d-beeb-9c91fb49f3f4";

        /// <summary>
        /// System name for FactoryAssetConsumableVersion
        /// </summary>
        private const string SYSTEMNAME_FACTORYASSETCONSUMABLEVERSION = "8b8bed40-b2e6-4f01-881e-6da6439545fc";

        /// <summary>
        /// System name for FactoryAssetVersion
        /// </summary>
        private const string SYSTEMNAME_FACTORYASSETVERSION = "fe82757e-72d4-4e2a-90b8-d4bc746f3756";

        /// <summary>
        /// System name for FamilySearchText
        /// </summary>
        private const string SYSTEMNAME_FACTORYASSETSEARCHTEXT = "48fc0b78-069a-4d8a-88a3-ab7c757ba997";

        /// <summary>
        /// System name for with 2D flag
        /// </summary>
        private const string SYSTEMNAME_FACTORYASSETWITH2D = "d0bbc026-cac8-4bbf-b6f1-ee5cab10d39b";

        /// <summary>
        /// Property definition name for factory instance id
        /// </summary>
        public const string SYSTEMNAME_FACTORYINSTANCEID = "A088FC2A-810E-4EB5-A8D6-C7F5C2D3B59A";

        /// <summary>
        /// asset tag on instance
        /// </summary>
        public const string SYSTEMNAME_FACTORYASSETTAG = "1020C7C9-923B-4463-AF58-F5D48B236452";

        /// <summary>
        /// Property definition name for factory instance key paramters
        /// </summary>
        public const string SYSTEMNAME_FACTORYKEYPARAMETERS = "186274FF-0E0B-4628-9065-3CEB313DB32A";

        /// <summary>
        /// Property definition name for factory instance data
        /// </summary>
        public const string SYSTEMNAME_FACTORYINSTANCEDATA = "99E48B8F-639F-4FE9-B4D9-D362116F696A";

        #endregion

        #region Private Const Value
        /// <summary>
        /// System name for FactoryFamilyLibraryRoot
        /// </summary>
        private const string SYSTEMNAME_FACTORYASSETLIBRARYROOT = "37418b36-d7a8-4ac0-bcf1-fd6b8c6e679c";

        #endregion

        #region Private Fields

        /// <summary>
        /// Each cached id starts as INVALID_ID. The getters below fill them lazily from the server.
        /// </summary>
        private static long _PropertyDefId_Extension = INVALID_ID;

        private static long _PropertyDefId_Thumbnail = INVALID_ID;

        private static long _PropertyDefId_ModifiedDate = INVALID_ID;

        private static long _PropertyDefId_AssetId = INVALID_ID;
        private static long _PropertyDefId_AssetData = INVALID_ID;
        private static long _PropertyDefId_AssetConsumableVersion = INVALID_ID;
        private static long _PropertyDefId_AssetVersion = INVALID_ID;
        private static long _PropertyDefId_AssetSearchText = INVALID_ID;
        private static long _PropertyDefId_AssetWith2D = INVALID_ID;
        private static long _PropertyDefId_FactoryAssetLibraryRoot = INVALID_ID;

        private static long _PropertyDefId_FactoryInstanceId = INVALID_ID;
        private static long _PropertyDefId_FactoryAssetTag = INVALID_ID;
        private static long _PropertyDefId_FactoryKeyParameters = INVALID_ID;
        private static long _PropertyDefId_FactoryInstanceData = INVALID_ID;

        /// <summary>
        /// Means the id has not been looked up yet, or the definition was not found. Both cases
        /// trigger a new lookup on the next access.
        /// </summary>
        private const long INVALID_ID = -1L;
        #endregion

        #region Public Methods
        /// <summary>
        /// Clears every cached definition id so the next access looks it up again. This is needed
        /// when the active connection changes, because the ids belong to one server.
        /// </summary>
        internal static void Refresh()
        {
            _PropertyDefId_Extension = INVALID_ID;
            _PropertyDefId_AssetId = INVALID_ID;
            _PropertyDefId_Thumbnail = INVALID_ID;
            _PropertyDefId_ModifiedDate = INVALID_ID;
            _PropertyDefId_FactoryAssetLibraryRoot = INVALID_ID;
            _PropertyDefId_AssetWith2D = INVALID_ID;
            _PropertyDefId_AssetVersion = INVALID_ID;
            _PropertyDefId_AssetSearchText = INVALID_ID;
            _PropertyDefId_AssetData = INVALID_ID;
            _PropertyDefId_AssetConsumableVersion = INVALID_ID;

            _PropertyDefId_FactoryInstanceId = INVALID_ID;
            _PropertyDefId_FactoryAssetTag = INVALID_ID;
            _PropertyDefId_FactoryKeyParameters = INVALID_ID;
            _PropertyDefId_FactoryInstanceData = INVALID_ID;
        }

        /// <summary>
        /// Gets the thumbnail property value for the latest version of a given file as a Byte[].
        /// </summary>
        /// <param name="fileId"> The target file identifier. </param>
        /// <returns> A value containing the thumbnail, or null if no thumbnail is available. </returns>
        internal static byte[] GetThumbnailPropertyValueByFileId(long fileId)
        {
            return GetImagePropertyVauleForFile(fileId, ThumbnailPrpertyDefId);
        }

        internal static Guid[] GetFamilyIdsByFileIds(long[] fileIds)
        {
            List<Guid> results = new List<Guid>();

            // The file ids and the definition id are sent in a single request.
            PropInst[] propInsts = PropertyService.GetProperties("FILE", fileIds, new long[] { FactoryAssetIDPropertyDefId });

            if (null == propInsts || propInsts.Count() <= 0)
            {
                return results.ToArray();
            }

            // The server result is not relied on to follow fileIds in order or in count.
            // Reordering makes the output align index for index with fileIds, and missing files
            // become Guid.Empty.
            propInsts = ReorderPropertyInstances(fileIds, propInsts);

            foreach (var item in propInsts)
            {
                var value = item.Val as string;

                if (null == value)
                {
                    results.Add(Guid.Empty);
                    continue;
                }

                try
                {
                    results.Add(new Guid(value));
                }
                catch
                {
                    results.Add(Guid.Empty);
                }
            }

            return results.ToArray();
        }

        /// <summary>
        /// Gets the with 2D property by file id.
        /// </summary>
        /// <param name="fileId">The file identifier.</param>
        /// <returns></returns>
        internal static bool GetWith2DByFileId(long fileId)
        {
            PropInst[] propInsts = PropertyService.GetProperties("FILE", new long[] { fileId }, new long[] { FactoryAssetWith2DPropertyDefId });

            if (null == propInsts || propInsts.Count() <= 0)
            {
                return false;
            }

            // Only one file and one definition are requested, so the first instance is the one
            // wanted.
            var propInst = propInsts[0];

            try
            {
                // A missing value or a value of another type throws on the unboxing cast and is
                // read as false.
                return (bool)propInst.Val;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the family identifier by file identifier.
        /// </summary>
        /// <param name="fileId">The file identifier.</param>
        /// <returns></returns>
        internal static string GetFamilyIdStringByFileId(long fileId)
        {
            return GetStringPropertyValueForFile(fileId, FactoryAssetIDPropertyDefId);
        }

        /// <summary>
        /// Gets the family data by file identifier.
        /// </summary>
        /// <param name="fileId">The file identifier.</param>
        /// <returns></returns>
        internal static string GetFamilyDataByFileId(long fileId)
        {
            var bytes = GetImagePropertyVauleForFile(fileId, FactoryAssetDataPropertyDefId);

            if (null == bytes)
            {
                return string.Empty;
            }

            // The stored bytes are decoded as UTF-16 (Encoding.Unicode). The data must be written
            // with the same encoding, or the text comes back garbled.
            return Encoding.Unicode.GetString(bytes);
        }

        /// <summary>
        /// Gets the family data by file identifiers.
        /// </summary>
        /// <param name="fileIds">The file identifiers.</param>
        /// <returns></returns>
        internal static List<string> GetFamilyDataByFileIds(List<long> fileIds)
        {
            var list = new List<string>();

            var images = GetImagePropertyVauleForFiles(fileIds, FactoryAssetDataPropertyDefId);

            // This gives an empty list, not one entry per id, when the server returns nothing at
            // all.
            if (null == images)
            {
                return list;
            }

            foreach (var item in images)
            {
                // A file with no data gives an empty string, so list entries stay aligned with
                // fileIds.
                var data = null == item ? string.Empty : Encoding.Unicode.GetString(item);
                list.Add(data);
            }

            return list;
        }

        /// <summary>
        /// Gets the family version by file identifier.
        /// </summary>
        /// <param name="fileId">The file identifier.</param>
        /// <returns></returns>
        internal static string GetFamilyVersionByFileId(long fileId)
        {
            return GetStringPropertyValueForFile(fileId, FactoryAssetVersionPropertyDefId);
        }

        /// <summary>
        /// Gets the consumable version by file identifier.
        /// </summary>
        /// <param name="fileId">The file identifier.</param>
        /// <returns></returns>
        internal static string GetFamilyConsumableVersionByFileId(long fileId)
        {
            return GetStringPropertyValueForFile(fileId, FactoryAssetConsumableVersionPropertyDefId);
        }

        /// <summary>
        /// Gets the family raw data.
        /// </summary>
        /// <param name="vaultFile">The vault file.</param>
        /// <returns></returns>
        internal static VaultFamilyRawData GetFamilyRawData(File vaultFile)
        {
            var rs = GetFamilyRawDataDict(new File[] { vaultFile });

            // A file with no matching properties still gets a raw data object built from the file
            // alone, so callers never receive null.
            return rs.ContainsKey(vaultFile.Id) ? rs[vaultFile.Id] : new VaultFamilyRawData(vaultFile);
        }

        /// <summary>
        /// Gets the family raw data of the given files, keyed by file id.
        /// </summary>
        /// <param name="vaultFiles"></param>
        /// <returns></returns>
        internal static Dictionary<long, VaultFamilyRawData> GetFamilyRawDataDict(File[] vaultFiles)
        {
            var fileId2FamilyRawDataDict = new Dictionary<long, VaultFamilyRawData>();
            var fileId2FileDict = new Dictionary<long, File>();

            // Duplicate files are dropped by Id, so the server is queried once per file and the
            // first File object with that Id is kept.
            foreach (var item in vaultFiles)
            {
                if (!fileId2FileDict.ContainsKey(item.Id))
                {
                    fileId2FileDict.Add(item.Id, item);
                }
            }

            var fileIds = fileId2FileDict.Keys.ToArray();

            if (null == fileIds || fileIds.Length == 0)
            {
                return fileId2FamilyRawDataDict;
            }

            // The ids are handed to GroupServerAction, and each group it passes back is fetched by
            // its own server call. The plain Dictionary is shared by every group call, so this
            // relies on the groups not running at the same time.
            VaultManagementSystem.GroupServerAction(fileIds,
                delegate (List<long> fileIdsGroup)
                {
                    GetFamilyRawDataDictUnit(fileId2FamilyRawDataDict, fileId2FileDict, fileIdsGroup.ToArray());
                }, false);




            return fileId2FamilyRawDataDict;
        }

        /// <summary>
        /// Adds the UDP for properties on file.
        /// This function will reture true only when IDPropertyDefId is not exist on file 
        /// </summary>
        /// <param name="targetFile">The target file.</param>
        /// <returns></returns>
        internal static bool AddAssetUDPsToFile(File targetFile)
        {
            var propertyIds = new long[] {
                FactoryAssetIDPropertyDefId,
                FactoryAssetConsumableVersionPropertyDefId,
                FactoryAssetDataPropertyDefId,
                FactoryAssetSearchTextPropertyDefId,
                FactoryAssetVersionPropertyDefId,
                FactoryAssetWith2DPropertyDefId
            };

            // Returns false and leaves the file untouched when every one of these properties
            // already has a value on the file.
            if (IsUDPsExistOnFile(targetFile, propertyIds))
            {
                return false;
            }

            // The definitions are attached to the file master, so they apply to the file as a
            // whole, while the existence check above reads them by file version Id.
            VaultManagementSystem.DocService.UpdateFilePropertyDefinitions(new long[] { targetFile.MasterId }, propertyIds, null, string.Format(Resource.PublishAsset_AddProperty_Comments, DateTime.Now));
            return true;
        }

        /// <summary>
        /// Generates the link identifier to instance dictionary by link ids.
        /// </summary>
        /// <param name="linkIds">The link ids.</param>
        public static IDictionary<long, FactoryAssetInstanceModel> GenerateLinkId2InstanceDict(long[] linkIds)
        {
            var linkId2Instance = new ConcurrentDictionary<long, FactoryAssetInstanceModel>();

            if (null == linkIds || linkIds.Count() <= 0)
            {
                return linkId2Instance;
            }

            // Every group writes into one shared ConcurrentDictionary.
            VaultManagementSystem.GroupServerAction(linkIds,
            delegate (List<long> linkIdGroup)
            {
                FillLinkId2InstanceDict(linkIdGroup.ToArray(), linkId2Instance);
            }, false);

            return linkId2Instance;
        }

        /// <summary>
        /// Fills the link id to instance dictionary.
        /// </summary>
        /// <param name="linkIds">The link ids.</param>
        /// <param name="linkId2Instance">The link identifier to instance dictionary.</param>
        private static void FillLinkId2InstanceDict(long[] linkIds, ConcurrentDictionary<long, FactoryAssetInstanceModel> linkId2Instance)
        {
            var udpPropertyIds = new long[] { FactoryInstanceDataDefId };
            PropInst[] propInstances = PropertyService.GetProperties("LINK", linkIds, udpPropertyIds);

            if (null == propInstances || propInstances.Count() <= 0)
            {
                return;
            }


            foreach (var item in propInstances)
            {
                if (null == item || null == item.Val)
                {
                    continue;
                }

                var bytes = item.Val as byte[];

                if (null == bytes)
                {
                    continue;
                }

                // The property value holds the serialized instance as raw bytes.
                var instance = VaultCustomObjectManager.DeserializeInstanceFromBytes(bytes);

                if (null == instance)
                {
                    continue;
                }

                // The link's EntityId is the key. If a link appears more than once, its last
                // deserialized instance wins. Links whose value is empty, is not bytes, or fails
                // to deserialize are left out of the map.
                linkId2Instance[item.EntityId] = instance;
            }
        }

        #endregion


        #region Public property

        /// <summary>
        /// Determines whether [is property definition ready].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is property definition ready]; otherwise, <c>false</c>.
        /// </value>
        internal static bool IsPropertyDefReady
        {
            // Reading each getter also triggers lookups. The result is true only when all eleven
            // asset and instance definitions exist on the server. Thumbnail, modification date and
            // extension are not checked.
            get
            {
                if (FactoryAssetIDPropertyDefId == INVALID_ID) return false;
                if (FactoryAssetConsumableVersionPropertyDefId == INVALID_ID) return false;
                if (FactoryAssetDataPropertyDefId == INVALID_ID) return false;
                if (FactoryAssetVersionPropertyDefId == INVALID_ID) return false;
                if (FactoryAssetSearchTextPropertyDefId == INVALID_ID) return false;
                if (FactoryAssetWith2DPropertyDefId == INVALID_ID) return false;
                if (FactoryAssetLibraryRootPropertyDefId == INVALID_ID) return false;
                if (FactoryInstanceIdDefId == INVALID_ID) return false;
                if (FactoryInstanceDataDefId == INVALID_ID) return false;
                if (FactoryKeyParametersDefId == INVALID_ID) return false;
                if (FactoryAssetTagDefId == INVALID_ID) return false;

                return true;
            }
        }

        /// <summary>
        /// Gets the factory library root property def identifier.
        /// </summary>
        /// <value>
        /// The factory library root property def identifier.
        /// </value>
        internal static long FactoryAssetLibraryRootPropertyDefId
        {
            get
            {
                // validation for cache
                if (_PropertyDefId_FactoryAssetLibraryRoot != INVALID_ID)
                {
                    return _PropertyDefId_FactoryAssetLibraryRoot;
                }

                _PropertyDefId_FactoryAssetLibraryRoot = GetPropertyDefIdBySystemName(SYSTEMNAME_FACTORYASSETLIBRARYROOT);

                return _PropertyDefId_FactoryAssetLibraryRoot;
            }
        }

        /// <summary>
        /// Gets the factory family identifier property def identifier.
        /// </summary>
        /// <value>
        /// The factory family identifier property def identifier.
        /// </value>
        internal static long FactoryAssetIDPropertyDefId
        {
            get
            {
                // validation for cache
                if (_PropertyDefId_AssetId != INVALID_ID)
                {
                    return _PropertyDefId_AssetId;
                }
                _PropertyDefId_AssetId = GetPropertyDefIdBySystemName(SYSTEMNAME_FACTORYASSETID);
                return _PropertyDefId_AssetId;
            }
        }

        /// <summary>
        /// Gets the factory family data property def identifier.
        /// </summary>
        /// <value>
        /// The factory family data property def identifier.
        /// </value>
        internal static long FactoryAssetDataPropertyDefId
        {
            get
            {
                // validation for cache
                if (_PropertyDefId_AssetData != INVALID_ID)
                {
                    return _PropertyDefId_AssetData;
                }

                _PropertyDefId_AssetData = GetPropertyDefIdBySystemName(SYSTEMNAME_FACTORYASSETDATA);
                return _PropertyDefId_AssetData;
            }
        }

        /// <summary>
        /// Gets the factory family consumable version property def identifier.
        /// </summary>
        /// <value>
        /// The factory family consumable version property def identifier.
        /// </value>
        internal static long FactoryAssetConsumableVersionPropertyDefId
        {
            get
            {
                // validation for cache
                if (_PropertyDefId_AssetConsumableVersion != INVALID_ID)
                {
                    return _PropertyDefId_AssetConsumableVersion;
                }

                _PropertyDefId_AssetConsumableVersion = GetPropertyDefIdBySystemName(SYSTEMNAME_FACTORYASSETCONSUMABLEVERSION);
                return _PropertyDefId_AssetConsumableVersion;
            }
        }

        /// <summary>
        /// Gets the factory family version property def identifier.
        /// The UDP will record version dispaly name,this version can only be used to describe format
        /// </summary>
        /// <value>
        /// The factory family version property def identifier.
        /// </value>
        internal static long FactoryAssetVersionPropertyDefId
        {
            get
            {
                // validation for cache
                if (_PropertyDefId_AssetVersion != INVALID_ID)
                {
                    return _PropertyDefId_AssetVersion;
                }

                _PropertyDefId_AssetVersion = GetPropertyDefIdBySystemName(SYSTEMNAME_FACTORYASSETVERSION);
                return _PropertyDefId_AssetVersion;
            }
        }

        /// <summary>
        /// Gets the factory family search text property def identifier.
        /// </summary>
        /// <value>
        /// The factory family search text property def identifier.
        /// </value>
        internal static long FactoryAssetSearchTextPropertyDefId
        {
            get
            {
                // validation for cache
                if (_PropertyDefId_AssetSearchText != INVALID_ID)
                {
                    return _PropertyDefId_AssetSearchText;
                }

                _PropertyDefId_AssetSearchText = GetPropertyDefIdBySystemName(SYSTEMNAME_FACTORYASSETSEARCHTEXT);
                return _PropertyDefId_AssetSearchText;
            }
        }

        /// <summary>
        /// Gets the factory family with2d property def identifier.
        /// </summary>
        /// <value>
        /// The factory family with2d property def identifier.
        /// </value>
        internal static long FactoryAssetWith2DPropertyDefId
        {
            get
            {
                // validation for cache
                if (_PropertyDefId_AssetWith2D != INVALID_ID)
                {
                    return _PropertyDefId_AssetWith2D;
                }

                _PropertyDefId_AssetWith2D = GetPropertyDefIdBySystemName(SYSTEMNAME_FACTORYASSETWITH2D);
                return _PropertyDefId_AssetWith2D;
            }
        }

        /// <summary>
        /// Gets the factory instance identifier property def identifier.
        /// </summary>
        /// <value>
        /// The factory instance identifier property def identifier.
        /// </value>
        internal static long FactoryInstanceIdDefId
        {
            get
            {
                // validation for cache
                if (_PropertyDefId_FactoryInstanceId != INVALID_ID)
                {
                    return _PropertyDefId_FactoryInstanceId;
                }

                _PropertyDefId_FactoryInstanceId = GetPropertyDefIdBySystemName(SYSTEMNAME_FACTORYINSTANCEID);
                return _PropertyDefId_FactoryInstanceId;
            }
        }

        /// <summary>
        /// Gets the factory instance data property definition identifier.
        /// </summary>
        /// <value>
        /// The factory instance data property definition identifier.
        /// </value>
        internal static long FactoryInstanceDataDefId
        {
            get
            {
                // validation for cache
                if (_PropertyDefId_FactoryInstanceData != INVALID_ID)
                {
                    return _PropertyDefId_FactoryInstanceData;
                }

                _PropertyDefId_FactoryInstanceData = GetPropertyDefIdBySystemName(SYSTEMNAME_FACTORYINSTANCEDATA);
                return _PropertyDefId_FactoryInstanceData;
            }
        }

        /// <summary>
        /// Gets the factory instance key parameters property def identifier.
        /// </summary>
        /// <value>
        /// The factory instance key parameters property def identifier.
        /// </value>
        internal static long FactoryKeyParametersDefId
        {
            get
            {
                // validation for cache
                if (_PropertyDefId_FactoryKeyParameters != INVALID_ID)
                {
                    return _PropertyDefId_FactoryKeyParameters;
                }

                _PropertyDefId_FactoryKeyParameters = GetPropertyDefIdBySystemName(SYSTEMNAME_FACTORYKEYPARAMETERS);
                return _PropertyDefId_FactoryKeyParameters;
            }
        }

        /// <summary>
        /// Gets the factory asset tag property def identifier.
        /// </summary>
        /// <value>
        /// The factory asset tag property def identifier.
        /// </value>
        internal static long FactoryAssetTagDefId
        {
            get
            {
                if (_PropertyDefId_FactoryAssetTag != INVALID_ID)
                {
                    return _PropertyDefId_FactoryAssetTag;
                }

                _PropertyDefId_FactoryAssetTag = GetPropertyDefIdBySystemName(SYSTEMNAME_FACTORYASSETTAG);
                return _PropertyDefId_FactoryAssetTag;
            }
        }

        /// <summary>
        /// Gets the thumbnail prpertyDef id.
        /// </summary>
        /// <value>
        /// The thumbnail prpertyDef id.
        /// </value>
        internal static long ThumbnailPrpertyDefId
        {
            get
            {
                // validation for cache
                if (_PropertyDefId_Thumbnail != INVALID_ID)
                {
                    return _PropertyDefId_Thumbnail;
                }

                _PropertyDefId_Thumbnail = GetPropertyDefIdBySystemName(SYSTEMNAME_THUMBNAIL);

                // finally return the value.
                return _PropertyDefId_Thumbnail;
            }
        }

        /// <summary>
        /// Gets the modified date prpertyDef id.
        /// </summary>
        /// <value>
        /// The modified date prpertyDef id.
        /// </value>
        internal static long ModifiedDatePrpertyDefId
        {
            get
            {
                // validation for cache
                if (_PropertyDefId_ModifiedDate != INVALID_ID)
                {
                    return _PropertyDefId_ModifiedDate;
                }

                _PropertyDefId_ModifiedDate = GetPropertyDefIdBySystemName(SYSTEMNAME_MODIFIEDDATE);

                // finally return the value.
                return _PropertyDefId_ModifiedDate;
            }
        }

        /// <summary>
        /// Gets the extension prpertyDef id.
        /// </summary>
        /// <value>
        /// The extension prpertyDef id.
        /// </value>
        internal static long ExtensionPropertyDefId
        {
            get
            {
                // validation for cache
                if (_PropertyDefId_Extension != INVALID_ID)
                {
                    return _PropertyDefId_Extension;
                }

                _PropertyDefId_Extension = GetPropertyDefIdBySystemName(SYSTEMNAME_EXTENSION);

                // finally return the value.
                return _PropertyDefId_Extension;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Determines whether [is udp exist on file] [the specified target file].
        /// </summary>
        /// <param name="targetFile">The target file.</param>
        /// <param name="udpPropertyIds">The UDP property ids.</param>
        /// <returns>
        ///   <c>true</c> if [is udp exist on file] [the specified target file]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsUDPsExistOnFile(File targetFile, long[] udpPropertyIds)
        {
            PropInst[] propInsts = PropertyService.GetProperties("FILE", new long[] { targetFile.Id }, udpPropertyIds);

            if (null == propInsts)
            {
                return false;
            }

            // If the server returns fewer instances than were asked for, at least one property is
            // treated as absent.
            if (propInsts.Count() < udpPropertyIds.Count())
            {
                return false;
            }

            foreach (var item in propInsts)
            {
                // A property with a null value counts as not existing, so one empty value causes
                // all the UDPs to be added again.
                if (null == item.Val)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns INVALID_ID when the active connection has no definition with this system name.
        /// </summary>
        private static long GetPropertyDefIdBySystemName(string systemName)
        {
            PropertyDefinition propDef = PropertyManager.GetPropertyDefinitionBySystemName(systemName);

            if (null == propDef)
            {
                return INVALID_ID;
            }

            return propDef.Id;
        }

        /// <summary>
        /// Gets the property manager.
        /// </summary>
        /// <value>
        /// The property manager.
        /// </value>
        private static IPropertyManager PropertyManager
        {
            get
            {
                // This resolves through the active connection on every access, so the caller must
                // have a connection open.
                return Entry.ActiveConnection.Connection.PropertyManager;
            }
        }

        /// <summary>
        /// Gets the property service.
        /// </summary>
        /// <value>
        /// The property service.
        /// </value>
        private static Autodesk.Connectivity.WebServices.PropertyService PropertyService
        {
            get
            {
                return Entry.ActiveConnection.Connection.WebServiceManager.PropertyService;
            }
        }

        /// <summary>
        /// Gets the string property value for file.
        /// </summary>
        /// <param name="fileId">The file identifier.</param>
        /// <param name="propertyDefId">The property definition identifier.</param>
        /// <returns></returns>
        private static string GetStringPropertyValueForFile(long fileId, long propertyDefId)
        {
            PropInst[] propInsts = PropertyService.GetProperties("FILE", new long[] { fileId }, new long[] { propertyDefId });

            if (null == propInsts || propInsts.Count() <= 0)
            {
                return string.Empty;
            }

            var propInst = propInsts[0];

            try
            {
                // A null value casts to null, not to an empty string. Only a value of another type
                // reaches the catch.
                return (string)propInst.Val;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the image property vaule for file.
        /// </summary>
        /// <param name="fileId">The file identifier.</param>
        /// <param name="propertyDefId">The property definition identifier.</param>
        /// <returns></returns>
        private static byte[] GetImagePropertyVauleForFile(long fileId, long propertyDefId)
        {
            PropInst[] propInsts = PropertyService.GetProperties("FILE", new long[] { fileId }, new long[] { propertyDefId });
            if (null == propInsts || propInsts.Count() <= 0)
            {
                return null;
            }

            // Returns null when the value is missing or is not a byte array.
            return propInsts[0].Val as byte[];
        }

        /// <summary>
        /// Gets the image property vaule for files.
        /// </summary>
        /// <param name="fileIds">The file ids.</param>
        /// <param name="propertyDefId">The property definition identifier.</param>
        /// <returns></returns>
        private static List<byte[]> GetImagePropertyVauleForFiles(List<long> fileIds, long propertyDefId)
        {
            PropInst[] property = PropertyService.GetProperties("FILE", fileIds.ToArray(), new long[] { propertyDefId });

            if (null == property || property.Count() <= 0)
            {
                return null;
            }

            // This aligns the byte arrays with fileIds, so GetFamilyDataByFileIds can return one
            // string per requested id. A file with no value gives a null entry here.
            property = ReorderPropertyInstances(fileIds, property);

            var results = new List<byte[]>();

            foreach (var item in property)
            {
                results.Add(item.Val as byte[]);
            }

            return results;
        }

        /// <summary>
        /// Gets the raw data for property.
        /// </summary>
        /// <param name="propInst">The property inst.</param>
        /// <param name="fileId2FamilyRawDataDict">The file identifier to family raw data dictionary.</param>
        /// <param name="fileId2FileDict">The file identifier to file dictionary.</param>
        /// <returns></returns>
        private static VaultFamilyRawData GetRawDataForProperty(PropInst propInst, Dictionary<long, VaultFamilyRawData> fileId2FamilyRawDataDict, Dictionary<long, File> fileId2FileDict)
        {
            if (null == propInst)
            {
                return null;
            }

            // no file has been found.
            if (propInst.EntityId <= 0)
            {
                return null;
            }

            // query this file
            if (!fileId2FileDict.ContainsKey(propInst.EntityId))
            {
                return null;
            }

            File file = fileId2FileDict[propInst.EntityId];

            // generate the raw data
            VaultFamilyRawData rawData = null;

            if (fileId2FamilyRawDataDict.ContainsKey(propInst.EntityId))
            {
                rawData = fileId2FamilyRawDataDict[propInst.EntityId];
            }
            else
            {
                rawData = new VaultFamilyRawData(file);
                fileId2FamilyRawDataDict.Add(propInst.EntityId, rawData);
            }

            return rawData;
        }

        /// <summary>
        /// Sets the raw data with property.
        /// </summary>
        /// <param name="propInst">The property inst.</param>
        /// <param name="rawData">The raw data.</param>
        private static void SetRawDataWithProperty(PropInst propInst, VaultFamilyRawData rawData)
        {
            if (propInst.PropDefId == FactoryAssetIDPropertyDefId)
            {
                try
                {
                    // get property id.
                    rawData.Property_FamilyId = new Guid((string)propInst.Val);
                }
                catch
                {
                    rawData.Property_FamilyId = Guid.Empty;
                }

            }
            else if (propInst.PropDefId == FactoryAssetWith2DPropertyDefId)
            {
                try
                {
                    // get property id.
                    rawData.Property_FamilyWith2D = (bool)propInst.Val;
                }
                catch
                {
                    rawData.Property_FamilyWith2D = false;
                }
            }
            else if (propInst.PropDefId == FactoryAssetVersionPropertyDefId)
            {
                try
                {
                    rawData.Property_FamilyVersion = (string)propInst.Val;
                }
                catch
                {
                    rawData.Property_FamilyVersion = string.Empty;
                }
            }
            else if (propInst.PropDefId == FactoryAssetConsumableVersionPropertyDefId)
            {
                try
                {
                    rawData.Property_FamilyConsumableVersion = (string)propInst.Val;
                }
                catch
                {
                    rawData.Property_FamilyConsumableVersion = string.Empty;
                }
            }
            else if (propInst.PropDefId == ModifiedDatePrpertyDefId)
            {
                try
                {
                    // The modification date is stored in UTC so that dates from different clients
                    // compare correctly. If the value is missing or not a DateTime,
                    // DateTime.MaxValue is used instead.
                    rawData.Property_ModifiedDate = ((DateTime)propInst.Val).ToUniversalTime();
                }
                catch
                {
                    rawData.Property_ModifiedDate = DateTime.MaxValue;
                }
            }

        }

        /// <summary>
        /// Represents the unit of how the data being fetched on some list of file ids.
        /// </summary>
        /// <param name="fileId2FamilyRawDataDict">The file id2 family raw data dictionary.</param>
        /// <param name="fileId2FileDict">The file id2 file dictionary.</param>
        /// <param name="fileIds">The file ids.</param>
        private static void GetFamilyRawDataDictUnit(Dictionary<long, VaultFamilyRawData> fileId2FamilyRawDataDict, Dictionary<long, File> fileId2FileDict, long[] fileIds)
        {
            // fetch the properties
            var udpIds = new long[] { FactoryAssetIDPropertyDefId, FactoryAssetConsumableVersionPropertyDefId, FactoryAssetVersionPropertyDefId, FactoryAssetWith2DPropertyDefId, ModifiedDatePrpertyDefId };

            // One batched call returns instances for every pair of file and definition, so each
            // file can appear up to five times. The loop merges them into one VaultFamilyRawData
            // per file.
            PropInst[] propInsts = PropertyService.GetProperties("FILE", fileIds, udpIds);

            // return if no property found
            if (propInsts == null || propInsts.Count() <= 0)
            {
                return;
            }

            // fill the raw data dictionary
            foreach (var item in propInsts)
            {
                // This gets the shared raw data object for the file, or creates it on first sight.
                // Instances for ids that are not in fileId2FileDict, or with an EntityId of zero
                // or less, are skipped.
                VaultFamilyRawData rawData = GetRawDataForProperty(item, fileId2FamilyRawDataDict, fileId2FileDict);

                if (null == rawData)
                {
                    continue;
                }

                // The definition id decides which field is set. Instances with any other
                // definition id leave rawData unchanged.
                SetRawDataWithProperty(item, rawData);
            }
        }

        /// <summary>
        /// Returns one entry per requested id, in the order of entityIds, so callers can match
        /// results to inputs by index. Ids the server returned nothing for get an empty PropInst
        /// whose Val is null. If the server returns two instances for one entity, the later one
        /// wins. For example, ids [5, 9, 7] with instances for 7 and 5 give [inst5, empty, inst7].
        /// </summary>
        private static PropInst[] ReorderPropertyInstances(IEnumerable<long> entityIds, PropInst[] propertyInstances)
        {
            var propInstsDict = new Dictionary<long, PropInst>();

            foreach (var item in propertyInstances)
            {
                propInstsDict[item.EntityId] = item;
            }

            var propInsts = new List<PropInst>();

            foreach (var id in entityIds)
            {
                if (propInstsDict.ContainsKey(id))
                {
                    propInsts.Add(propInstsDict[id]);
                    continue;
                }

                propInsts.Add(new PropInst());
            }

            return propInsts.ToArray();
        }

        #endregion
    }
}
