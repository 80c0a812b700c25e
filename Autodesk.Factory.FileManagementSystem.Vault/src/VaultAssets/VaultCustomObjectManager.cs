/*
 * Keeps factory assets and layouts on the server as custom entities of two definitions, found by
 * their system names. Links tie these entities to files and to each other, and each link's meta
 * string holds its link type. Definition ids are looked up lazily through the custom entity
 * service and cached in static fields until Refresh clears them. Most public methods return null
 * or an empty result when that lookup fails or when a service getter yields null. Lookups walk
 * links by parent id to find children and by target entity id to find parents, then read each
 * link's meta and fetch the entity at the other end to check its definition. Per-instance data for
 * layout-asset links becomes property parameters, including a versioned XML payload, and is
 * written in groups through GroupServerAction.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;
using Autodesk.Factory.FileManagementSystem.Common;
using Autodesk.Factory.FileManagementSystem.Vault.VaultAssets;
using Autodesk.Factory.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace Autodesk.Factory.FileManagementSystem.Vault.VaultAssets
{
    /// <summary>
    /// Use CustomObject as container for Layout and Asset, Use Link to connect relationships
    /// </summary>
    public class VaultCustomObjectManager
    {
        /// <summary>
        /// System name of the asset definition, compared exactly against definition names in
        /// FindCustomObjectDefinitionByName.
        /// </summary>
        private const string SYSTEMNAME_FACTORYASSETOBJECT = "ef995987-3b6e-4765-b830-c1f27272222c";
                                                            
        /// <summary>
        /// System name of the layout definition, matched the same way as the asset one.
        /// </summary>
        private const string SYSTEMNAME_FACTORYLAYOUTOBJECT = "d7077a53-535c-497c-b97c-56b407d826cf";

        #region Definition of Vault CustomObject
        /// <summary>
        /// Meta strings stored on links; the lookups below read a link's meta back as its type and
        /// compare it with these values.
        /// </summary>
        public const string LINKTYPE_ASSET_FILE = "Asset-File Link";
        public const string LINKTYPE_LAYOUT_FILE = "Layout-File Link";
        public const string LINKTYPE_LAYOUT_ASSET = "Layout-Asset Link";
        public const string LINKTYPE_LAYOUT_LAYOUT = "Layout-Layout Link";

        /// <summary>
        /// Sentinel for an unresolved definition id; the cache fields hold it until a lookup
        /// succeeds.
        /// </summary>
        private const long INVALID_ID = -1;

        /// <summary>
        /// Separators for the key-parameter text built in GenerateParamArray, giving entries such
        /// as "Width:10 mm; ".
        /// </summary>
        private const string NAMEVALUESEPARATOR = ":";
        private const string ITEMSEPARATOR = "; ";

        /// <summary>
        /// Prefix written before the serialized instance; DeserializeInstanceFromBytes rejects data
        /// that does not start with it.
        /// </summary>
        private const string VERSION_1 = "DATA_VERSION_1";
        private const string VERSION_2 = "DATA_VERSION_2";
        private const string VERSION_3 = "DATA_VERSION_3";
        private const string VERSION_4 = "DATA_VERSION_4";

        /// <summary>
        /// Cached asset definition id, set only after a successful lookup, so a failed lookup is
        /// retried on the next read.
        /// </summary>
        private static long _PropertyDefId_AssetObject = INVALID_ID;
        
        private static long _PropertyDefId_LayoutObject = INVALID_ID;


        /// <summary>
        /// Clears both cached definition ids so that the next read of either id property queries
        /// the server again.
        /// </summary>
        internal static void Refresh()
        {
            _PropertyDefId_AssetObject = INVALID_ID;
            _PropertyDefId_LayoutObject = INVALID_ID;
        }


        /// <summary>
        /// Returns null when either definition is unresolved, even though only the asset id is used
        /// here.
        /// </summary>
        public static CustEnt CreateAssetObject(string assetName)
        {
            if(!IsCustomObjectDefinitionReady)
            {
                return null;
            }

            return CustomObjectSrv.AddCustomEntity(AssetObjectPropertyDefId, assetName);
        }

        /// <summary>
        /// Update the connected asset id into custom object. The asset id on file or on
        /// custom object are the same.
        /// </summary>
        public static void UpdateAssetObjectAssetID(CustEnt assetObject, File familyFile)
        {
            // The family id is read from the file's properties; when it is null or empty nothing
            // is written and the object's current value stays.
            string assetId = VaultAssetPropertyProvider.GetFamilyIdStringByFileId(familyFile.Id);

            if(string.IsNullOrEmpty(assetId))
            {
                return;
            }

            PropInstParamArray propArray = new PropInstParamArray();
            PropInstParam item = new PropInstParam();
            item.PropDefId = VaultAssetPropertyProvider.FactoryAssetIDPropertyDefId;
            item.Val = assetId;

            propArray.Items = new[] { item };

            // The id array and the parameter array are parallel: index 0 of each belongs to the
            // same object.
            CustomObjectSrv.UpdateCustomEntityProperties(
                    new long[] { assetObject.Id },
                    new PropInstParamArray[] { propArray });
        }

        /// <summary>
        /// Mirrors CreateAssetObject but uses the layout definition id.
        /// </summary>
        public static CustEnt CreateLayoutObject(string layoutName)
        {
            if( !IsCustomObjectDefinitionReady )
            {
                return null;
            }

            return CustomObjectSrv.AddCustomEntity(LayoutObjectPropertyDefId, layoutName);
        }


        /// <summary>
        /// Fetches with a one-element id array and returns the first result, or null when the
        /// service is unavailable or nothing comes back.
        /// </summary>
        public static CustEnt GetCustomObjectById(long objectId)
        {
            if(null == CustomObjectSrv)
            {
                return null;
            }

            var idArray = new long[] { objectId };
            var objectArray = CustomObjectSrv.GetCustomEntitiesByIds(idArray);

            if(null == objectArray || objectArray.Length == 0)
            {
                return null;
            }

            return objectArray[0];
        }

        /// <summary>
        /// No-op when the custom entity service is unavailable.
        /// </summary>
        public static void DeleteObject(long objectId)
        {
            if(null ==  CustomObjectSrv)
            {
                return;
            }

            var idArray = new long[] { objectId };

            CustomObjectSrv.DeleteCustomEntities(idArray);
        }

        /// <summary>
        /// Child class "FILE" marks the child id as a file id; the meta is stored with the link and
        /// later read back as its type.
        /// </summary>
        public static Lnk AddFileLink(long parentObjectId, long childFileId, string meta)
        {

            if (null == LinkSrv)
            {
                return null; 
            }

            return LinkSrv.AddLink(parentObjectId, "FILE",
                                childFileId, meta);
        }

        /// <summary>
        /// Same as AddFileLink, but the child is a custom entity ("CUSTENT").
        /// </summary>
        public static Lnk AddObjectLink(long parentObjectId, long childObjectId, string meta)
        {
            if (null == LinkSrv)
            {
                return null;
            }

            return LinkSrv.AddLink(parentObjectId, "CUSTENT",
                                childObjectId, meta);
        }

        /// <summary>
        /// Each instance's EntityId must be a key of instanceId2LinkIdDict, otherwise the indexer
        /// throws KeyNotFoundException. When two instances map to the same link id, only the later
        /// instance's parameters are kept.
        /// </summary>
        public static void AttachInfoOnLayoutAssetLinks(IDictionary<string, long> instanceId2LinkIdDict,
            List<FactoryAssetInstanceModel> instances)
        {
            Dictionary<long, PropInstParamArray> linkId2ParamArrayDict = new Dictionary<long, PropInstParamArray>();

            foreach (var instance in instances)
            {
                long linkId = instanceId2LinkIdDict[instance.EntityId];
                linkId2ParamArrayDict[linkId] = GenerateParamArray(instance);
            }

            // The link ids go to GroupServerAction, and each id group its callback receives is
            // written with one UpdateLinkProperties call.
            VaultManagementSystem.GroupServerAction(linkId2ParamArrayDict.Keys.ToList(), (linkIdGroup) => 
            {
                UpdateLinkGroupProperty(linkIdGroup, linkId2ParamArrayDict);
            });
        }

        private static void UpdateLinkGroupProperty(List<long> linkIdGroup, Dictionary<long, PropInstParamArray> linkId2ParamArrayDict )
        {
            // Parameter arrays are collected in the same order as the ids because
            // UpdateLinkProperties pairs the two arrays index by index.
            var updateIds = linkIdGroup.ToArray();
            // link id
            List<PropInstParamArray> validArrays = new List<PropInstParamArray>();
            foreach(var id in linkIdGroup)
            {
                validArrays.Add(linkId2ParamArrayDict[id]);
            }

            LinkPropertySrv.UpdateLinkProperties(updateIds, validArrays.ToArray());
        }

        /// <summary>
        /// Adds the entity id first, then the asset tag, the key-parameter text and the serialized
        /// instance data when they are available.
        /// </summary>
        private static PropInstParamArray GenerateParamArray(FactoryAssetInstanceModel instance)
        {
            List<PropInstParam> propInstParamList = new List<PropInstParam>();

            // set entityId
            PropInstParam paramInstanceId = new PropInstParam();
            paramInstanceId.PropDefId = VaultAssetPropertyProvider.FactoryInstanceIdDefId;
            paramInstanceId.Val = instance.EntityId;
            propInstParamList.Add(paramInstanceId);

            // set facilitycode
            if(null != instance.InstanceProperties && instance.InstanceProperties.AssetTag != null)
            {
                // Added only for a non-null tag; an empty string is still written.
                PropInstParam paramAssetTag = new PropInstParam();
                paramAssetTag.PropDefId = VaultAssetPropertyProvider.FactoryAssetTagDefId;
                paramAssetTag.Val = instance.InstanceProperties.AssetTag;
                propInstParamList.Add(paramAssetTag);
            }
           
            // set key parameters
            if (null != instance.KeyParameterList && instance.KeyParameterList.Count > 0)
            {
                // Example: Width with expression 10 mm and Height with 5 mm give "Width:10 mm;
                // Height:5 mm; ", keeping the trailing separator.
                StringBuilder sbKeyProperties = new StringBuilder();
                foreach (AssetKeyParameter keyProperty in instance.KeyParameterList)
                {
                    sbKeyProperties.Append(keyProperty.Name);
                    sbKeyProperties.Append(NAMEVALUESEPARATOR);
                    sbKeyProperties.Append(keyProperty.Expression);
                    sbKeyProperties.Append(ITEMSEPARATOR);
                }

                PropInstParam paramKeyProperties = new PropInstParam();
                paramKeyProperties.PropDefId = VaultAssetPropertyProvider.FactoryKeyParametersDefId;
                paramKeyProperties.Val = sbKeyProperties.ToString();
                propInstParamList.Add(paramKeyProperties);
            }

            // set instance data, SerializedInstanceModel: DATA_VERSION_1
            if (null != instance)
            {
                PropInstParam paramInstanceData = new PropInstParam();
                paramInstanceData.PropDefId = VaultAssetPropertyProvider.FactoryInstanceDataDefId;
                paramInstanceData.Val = SerializedInstanceToBytes(instance);
                propInstParamList.Add(paramInstanceData);
            }
            

            return new PropInstParamArray()
            {
                Items = propInstParamList.ToArray()
            };
        }
        

        /// <summary>
        /// Returns null for null input. The XML text gets the version prefix and is encoded as
        /// UTF-16 (Encoding.Unicode) at two bytes per character, so a 100-character XML string
        /// becomes (14 + 100) * 2 = 228 bytes.
        /// </summary>
        internal static byte[] SerializedInstanceToBytes(FactoryAssetInstanceModel instance)
        {
            if(null == instance)
            {
                return null;
            }

            string dataStr = SerializableUtil.SerializeToString(instance, SerializableUtil.XmlSettings.None);

            // Due to the inventor's change, saving to serialized bytes cannot open the file correctly.
            // Save it as string.
            string dataWithVersion = VERSION_1 + dataStr;

            return Encoding.Unicode.GetBytes(dataWithVersion);
        }

        /// <summary>
        /// Reverses SerializedInstanceToBytes: decodes UTF-16, requires the VERSION_1 prefix,
        /// strips it and deserializes the rest. Null, empty or unprefixed data gives null rather
        /// than an exception.
        /// </summary>
        internal static FactoryAssetInstanceModel DeserializeInstanceFromBytes(byte[] instanceDataBytes)
        {
            if (null == instanceDataBytes ||
                instanceDataBytes.Count() <= 0)
            {
                return null;
            }
            string dataWithVersion = Encoding.Unicode.GetString(instanceDataBytes); 

            if(string.IsNullOrEmpty(dataWithVersion))
            {
                return null;
            }

            if(!dataWithVersion.StartsWith(VERSION_1))
            {
                return null;
            }

            string dataStr = dataWithVersion.Substring(VERSION_1.Length);

            return SerializableUtil.DeserializeFromString<FactoryAssetInstanceModel>(dataStr);
        }

        /// <summary>
        /// Null or empty input makes no server call.
        /// </summary>
        public static void DeleteLinks(long[] linkIds)
        {
            if(null == linkIds || linkIds.Count() <= 0)
            {
                return;
            }

            LinkSrv.DeleteLinks(linkIds);
        }

        /// <summary>
        /// Projects the links to their ids and reuses the array overload.
        /// </summary>
        public static void DeleteLinks(List<Lnk> deleteLinks)
        {
            if (null == deleteLinks || deleteLinks.Count <= 0)
            {
                return;
            }

            DeleteLinks(deleteLinks.Select(l => l.Id).ToArray());
        }

        /// <summary>
        /// Unlike the array overload, this checks LinkSrv first and returns silently when it is
        /// null.
        /// </summary>
        public static void DeleteLink(long linkId)
        {
            if (null == LinkSrv)
            {
                return;
            }

            long[] linkIds = new long[] { linkId };

            LinkSrv.DeleteLinks(linkIds);
        }

        /// <summary>
        /// Get the meta data on link
        /// </summary>
        public static string GetMetaOnLink(long linkId)
        {
            // Each call is one server round trip, and the lookup loops below call it once per
            // candidate link.
            if (null == LinkSrv)
            {
                return null; 
            }

            long[] linkIds = new long[] { linkId };
            string[] metas = LinkSrv.GetMetaOnLinks(linkIds);

            if (null == metas || metas.Length == 0)
            {
                return null; 
            }

            return metas[0];
        }


        /// <summary>
        /// Returns links whose parent is the given id, limited to custom entity and file children.
        /// </summary>
        public static Lnk[] GetAllChildLinks(long parentObjectId)
        {
            if(null == LinkSrv)
            {
                return null;
            }

            long[] parentIds = new long[] { parentObjectId };
            string[] childEntityClasses = new string[] { "CUSTENT", "FILE" };
            return LinkSrv.GetLinksByParentIds(parentIds, childEntityClasses);
        }

        /// <summary>
        /// Same query as GetAllChildLinks, limited to file children.
        /// </summary>
        public static Lnk[] GetAllChildFileLinks(long parentObjectId)
        {
            if (null == LinkSrv)
            {
                return null;
            }

            long[] parentIds = new long[] { parentObjectId };
            string[] childEntityClasses = new string[] { "FILE" };
            return LinkSrv.GetLinksByParentIds(parentIds, childEntityClasses);
        }

        /// <summary>
        /// Same query as GetAllChildLinks, limited to custom entity children.
        /// </summary>
        public static Lnk[] GetAllChildObjectLinks(long parentObjectId)
        {
            if (null == LinkSrv)
            {
                return null;
            }

            long[] parentIds = new long[] { parentObjectId };
            string[] childEntityClasses = new string[] { "CUSTENT" };
            return LinkSrv.GetLinksByParentIds(parentIds, childEntityClasses);
        }

        /// <summary>
        /// categary by type: layout-file /  layout-asset /  layout-layout 
        /// </summary>
        public static Dictionary<string, List<Lnk>> RetrieveMetaType2LinkDictionary(CustEnt parentLayoutObject)
        {
            Dictionary<string, List<Lnk>> dic = new Dictionary<string, List<Lnk>>();

            // All three keys exist even on an early return, so callers can index them without
            // checking.
            dic.Add(LINKTYPE_LAYOUT_FILE, new List<Lnk>());
            dic.Add(LINKTYPE_LAYOUT_ASSET, new List<Lnk>());
            dic.Add(LINKTYPE_LAYOUT_LAYOUT, new List<Lnk>());

            if (null == LinkSrv || null == parentLayoutObject)
            {
                return dic;
            }

            var childLinks = GetAllChildLinks(parentLayoutObject.Id);
            if (null == childLinks || childLinks.Count() <= 0)
            {
                return dic;
            }

            var linkIds = childLinks.Select(l => l.Id).ToArray();
            // One call fetches the metas for all links; they come back parallel to the link array.
            var userLinkTypes = LinkSrv.GetMetaOnLinks(linkIds);
            if(null == userLinkTypes || userLinkTypes.Length == 0)
            {
                return dic;
            }
            // The loop pairs metas and links by index, so a length mismatch throws instead of
            // filing links under the wrong type.
            if(userLinkTypes.Length != childLinks.Length)
            {
                throw new Exception("unexpected result");
            }

            for(int i = 0; i < userLinkTypes.Length; i++)
            {
                var meta = userLinkTypes[i];
                // Only exact, case-sensitive meta strings match a key, unlike the prefix match in
                // IsLayoutAssetLink; other metas, such as the asset-file type, are dropped.
                if (string.IsNullOrEmpty(meta) == true)
                {
                    continue;   
                }
                else if (dic.ContainsKey(meta) )
                {
                    dic[meta].Add(childLinks[i]);
                }
            }


            return dic;
        }

        /// <summary>
        /// Returns links whose target is the given entity, meaning the links that reach it from its
        /// parents.
        /// </summary>
        public static Lnk[] GetLinksForEntity(long entityId)
        {
            if(null == LinkSrv)
            {
                return null;
            }

            long[] entityIds = new long[] { entityId };
            return LinkSrv.GetLinksByTargetEntityIds(entityIds); 
        }

        /// <summary>
        /// Keeps only CUSTENT children whose link meta starts with the layout-asset type and whose
        /// entity uses the asset definition. Returns null when links or definitions are
        /// unavailable. Each link costs two extra server calls.
        /// </summary>
        public static CustEnt[] GetChildAssetObjectsForLayoutObject(long layoutObjectId)
        {
            var childLinks = GetAllChildObjectLinks(layoutObjectId);
            

            if(null == childLinks)
            {
                return null;
            }

            if(!IsCustomObjectDefinitionReady)
            {
                return null;
            }

            
            List<CustEnt> childrenInCustomObjects = new List<CustEnt>();

            foreach(var link in childLinks)
            {
                if(string.Compare(link.ToEntClsId, "CUSTENT",
                    StringComparison.InvariantCultureIgnoreCase) == 0 && 
                    IsLayoutAssetLink(link.Id) )
                {
                    // The definition check drops children that are not asset objects, such as a
                    // layout linked with layout-asset meta.
                    var custObject = GetCustomObjectById(link.ToEntId);
                    if(custObject != null && 
                        custObject.CustEntDefId == AssetObjectPropertyDefId)
                    {
                        childrenInCustomObjects.Add(custObject);
                    }
                }
            }

            return childrenInCustomObjects.ToArray();
        }

        /// <summary>
        /// Walks links that target the asset object and returns each parent that is a layout object
        /// reached through a link whose meta starts with the layout-asset type. Returns null when
        /// links or definitions are unavailable.
        /// </summary>
        public static CustEnt[] GetParentLayoutObjectsForAssetObject(long assetObjectId)
        {
            var allChildLinks = GetLinksForEntity(assetObjectId);
            if (null == allChildLinks)
            {
                return null;
            }

            if (!IsCustomObjectDefinitionReady)
            {
                return null;
            }

            List<CustEnt> parentLayouts = new List<CustEnt>();

            foreach (var link in allChildLinks)
            {
                if (string.Compare(link.ToEntClsId, "CUSTENT",
                    StringComparison.InvariantCultureIgnoreCase) == 0 &&
                    IsLayoutAssetLink(link.Id))
                {
                    // now the asset object is a target
                    var custObject = GetCustomObjectById(link.ParentId);
                    if (custObject != null &&
                        custObject.CustEntDefId == LayoutObjectPropertyDefId)
                    {
                        parentLayouts.Add(custObject);
                    }
                }
            }

            return parentLayouts.ToArray();
        }

        /// <summary>
        /// Returns the first asset object linked to the file through a link whose meta equals the
        /// asset-file type ignoring case. Returns null when nothing matches or the lookup cannot
        /// run.
        /// </summary>
        public static CustEnt GetAssetObjectForAssetFile(long assetFileId)
        {
            var links = GetLinksForEntity(assetFileId);
            if(null == links)
            {
                return null;
            }

            if(!IsCustomObjectDefinitionReady)
            {
                return null;
            }

            foreach(var link in links)
            {
                if(string.Compare(link.ToEntClsId, "FILE", 
                    StringComparison.InvariantCultureIgnoreCase) == 0 &&
                    string.Compare(GetMetaOnLink(link.Id), LINKTYPE_ASSET_FILE,
                    StringComparison.InvariantCultureIgnoreCase) == 0 )
                {
                    var custObject = GetCustomObjectById(link.ParentId);
                    if(custObject != null && 
                        custObject.CustEntDefId == AssetObjectPropertyDefId)
                    {
                        return custObject;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as GetAssetObjectForAssetFile, using the layout-file type and the layout
        /// definition.
        /// </summary>
        public static CustEnt GetLayoutObjectForLayoutFile(long layoutFileId)
        {
            var links = GetLinksForEntity(layoutFileId);
            if (null == links)
            {
                return null;
            }

            if (!IsCustomObjectDefinitionReady)
            {
                return null;
            }

            foreach (var link in links)
            {
                if (string.Compare(link.ToEntClsId, "FILE",
                    StringComparison.InvariantCultureIgnoreCase) == 0 &&
                    string.Compare(GetMetaOnLink(link.Id), LINKTYPE_LAYOUT_FILE,
                    StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    var custObject = GetCustomObjectById(link.ParentId);
                    if (custObject != null &&
                        custObject.CustEntDefId == LayoutObjectPropertyDefId)
                    {
                        return custObject;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Filters inputFiles to those targeted by an asset-file link from a custom entity. Returns
        /// an empty list, not null, when definitions are unresolved or the input is empty.
        /// </summary>
        public static List<File> GetAssetFilesWithAssetObject(List<File> inputFiles)
        {
            List<File> validFiles = new List<File>();


            if (!IsCustomObjectDefinitionReady)
            {
                return validFiles;
            }


            if (null == inputFiles || inputFiles.Count <= 0)
            {
                return validFiles;
            }

            // file id 
            Dictionary<long, File> id2FileDict = new Dictionary<long, File>();
            // file ids
            List<long> ids = new List<long>();
            // Deduplicates by id and keeps the first File object for each id, so each id appears
            // at most once in the result.
            foreach (var f in inputFiles)
            {
                if (!id2FileDict.ContainsKey(f.Id))
                {
                    id2FileDict.Add(f.Id, f);
                    ids.Add(f.Id);
                }
            }

            // validFiles is shared by every group callback and filled in place.
            VaultManagementSystem.GroupServerAction(ids, (idsGroup) => 
            {
                GetAssetFilesWithAssetObjectUnit(validFiles, id2FileDict, idsGroup);
            });

            return validFiles;
        }

        #endregion


        #region property providers
        /// <summary>
        /// Resolves the asset id first and the layout id only after that, so a missing asset
        /// definition skips the layout lookup. Each unresolved id costs a full definition listing
        /// on every read.
        /// </summary>
        internal static bool IsCustomObjectDefinitionReady
        {
            get
            {
                if (AssetObjectPropertyDefId == INVALID_ID)
                {
                    return false;
                }

                if (LayoutObjectPropertyDefId == INVALID_ID)
                {
                    return false;
                }
                return true;
            }
        }


        /// <summary>
        /// Returns the cached id or looks the definition up by system name; a failure returns
        /// INVALID_ID without caching it.
        /// </summary>
        private static long AssetObjectPropertyDefId
        {
            get
            {
                if (_PropertyDefId_AssetObject != INVALID_ID)
                {
                    return _PropertyDefId_AssetObject;
                }

                var def = FindCustomObjectDefinitionByName(SYSTEMNAME_FACTORYASSETOBJECT);
                if (null == def)
                {
                    return INVALID_ID;
                }
                
                _PropertyDefId_AssetObject = def.Id;

                return _PropertyDefId_AssetObject;
            }
        }


        /// <summary>
        /// Same lazy lookup as AssetObjectPropertyDefId, using the layout system name and its own
        /// cache field.
        /// </summary>
        private static long LayoutObjectPropertyDefId
        {
            get
            {
                if (_PropertyDefId_LayoutObject != INVALID_ID)
                {
                    return _PropertyDefId_LayoutObject;
                }

                var def = FindCustomObjectDefinitionByName(SYSTEMNAME_FACTORYLAYOUTOBJECT);
                if (null == def)
                {
                    return INVALID_ID;
                }

                _PropertyDefId_LayoutObject = def.Id;

                return _PropertyDefId_LayoutObject;
            }
        }

        /// <summary>
        /// Null unless VaultStateUtils.IsProfessinalServer is true; the service is read from the
        /// active connection on each access.
        /// </summary>
        private static CustomEntityService CustomObjectSrv
        {
            get
            {
                if (!VaultStateUtils.IsProfessinalServer)
                {
                    return null;
                }

                return Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection.WebServiceManager.CustomEntityService;
            }
        }

        /// <summary>
        /// Null unless VaultAssetManager.IsValidVaultForAsset returns true; all link creation,
        /// reading and deletion goes through this service.
        /// </summary>
        private static DocumentService LinkSrv
        {
            get
            {
                if (!VaultAssetManager.IsValidVaultForAsset())
                {
                    return null;
                }

                return Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection.WebServiceManager.DocumentService;
            }
        }
        /// <summary>
        /// Same check as LinkSrv; supplies UpdateLinkProperties for the layout-asset link data.
        /// </summary>
        private static DocumentServiceExtensions LinkPropertySrv
        {
            get
            {
                if (!VaultAssetManager.IsValidVaultForAsset())
                {
                    return null;
                }

                return Autodesk.DataManagement.Addin.Vault.Entry.ActiveConnection.Connection.WebServiceManager.DocumentServiceExtensions;
            }
        }
        #endregion

        #region utils

        /// <returns>
        /// null if not found
        /// </returns>
        private static CustEntDef FindCustomObjectDefinitionByName(string coDefName)
        {
            if (null == CustomObjectSrv)
            {
                return null;
            }

            // Lists every definition on each call and compares names case-sensitively with the
            // invariant culture, returning the first match.
            var customObjDefs = CustomObjectSrv.GetAllCustomEntityDefinitions();

            if (null != customObjDefs)
            {
                foreach (var item in customObjDefs)
                {
                    if (string.Compare(item.Name, coDefName, StringComparison.InvariantCulture) == 0)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Handles one id group: fetches links that target the files, then their metas in one call,
        /// and adds each file reached by a CUSTENT-to-FILE link with asset-file meta.
        /// </summary>
        private static void GetAssetFilesWithAssetObjectUnit(List<File> validFiles, Dictionary<long, File> id2FileDict, List<long> ids)
        {
            long[] filesIds = ids.ToArray();
            var childLinks = LinkSrv.GetLinksByTargetEntityIds(filesIds);
            if (null == childLinks || childLinks.Length == 0)
            {
                return;
            }
            List<long> linkIds = new List<long>();
            foreach (var linkItem in childLinks)
            {
                linkIds.Add(linkItem.Id);
            }

            var userLinkTypes = LinkSrv.GetMetaOnLinks(linkIds.ToArray());
            // Links and metas are paired by index, so a null or mismatched meta array skips the
            // whole group.
            if (null == userLinkTypes || childLinks.Length != userLinkTypes.Length)
            {
                return;
            }

            // unit time to set relationship
            for (int i = 0; i < childLinks.Length; i++)
            {
                var link = childLinks[i];
                string linkMeta = userLinkTypes[i];
                // Links that point at ids outside the dictionary are ignored.
                if ( !id2FileDict.ContainsKey(link.ToEntId))
                {
                    continue;
                }

                var file = id2FileDict[link.ToEntId];
                // Example: file 7 targeted by both an asset-file link and a layout-file link is
                // added once, and this check stops any later link from adding it again.
                if (validFiles.Contains(file))
                {
                    continue;
                }

                if (string.Compare(link.ToEntClsId, "FILE",
                     StringComparison.InvariantCultureIgnoreCase) == 0 &&
                     string.Compare(link.ParEntClsId, "CUSTENT",
                    StringComparison.InvariantCultureIgnoreCase) == 0 &&
                     string.Compare(linkMeta, LINKTYPE_ASSET_FILE,
                     StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    validFiles.Add(file);
                }
            }
        }

        /// <summary>
        /// True when the link's meta starts with the layout-asset type, using an ordinal comparison
        /// that ignores case; null or empty meta gives false.
        /// </summary>
        private static bool IsLayoutAssetLink(long linkId)
        {
            string linkType = GetMetaOnLink(linkId);
            if (string.IsNullOrEmpty(linkType))
            {
                return false;
            }

            if (!linkType.StartsWith(LINKTYPE_LAYOUT_ASSET,
                StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return true;
        }

        #endregion utils
    }
}
