/*
 * Builds families from Vault .faf files. VaultFamilyRawData carries a file and the property values
 * read for it, and VaultFamily turns that into the asset service's family object. Local paths are
 * derived from the family's Vault path and file name through Vault's working-folder mapping. The
 * 2D flag and the serialized family data are fetched from Vault by file id on first use and then
 * cached. Initialization copies metadata from the local copy when the base reports it ready, and
 * otherwise deserializes the family data property.
 */
using Autodesk.Connectivity.WebServices;
using Autodesk.Factory.Core.AssetService.Objects;
using System;
using System.IO;

using Autodesk.Factory.Core.AssetPublish.Objects;
using Autodesk.Factory.Utils;
using Autodesk.Factory.Core.Misc;

namespace Autodesk.Factory.FileManagementSystem.Vault.VaultAssets
{
    /// <summary>
    /// Property_ModifiedDate is not set by the constructor, so it stays at the default DateTime
    /// value until assigned.
    /// </summary>
    internal class VaultFamilyRawData
    {
        public VaultFamilyRawData(Autodesk.Connectivity.WebServices.File vaultFile)
        {
            VaultFile = vaultFile;
            VaultPath = null;
            Property_FamilyWith2D = false;
            Property_FamilyVersion = string.Empty;
            Property_FamilyConsumableVersion = string.Empty;
            Property_FamilyId = Guid.Empty;
        }

        public Autodesk.Connectivity.WebServices.File VaultFile { get; set; }
        public string VaultPath { get; set; }

        public bool Property_FamilyWith2D { get; set; }
        public string Property_FamilyVersion { get; set; }
        public string Property_FamilyConsumableVersion { get; set; }
        public Guid Property_FamilyId { get; set; }
        public DateTime Property_ModifiedDate { get; set; }
    }

    public class VaultFamily : ServerFamily
    {
        public const string Extension = "faf";

        private string _VaultPath = null;
        private bool? _property_FamilyWith2D = null;
        private string _property_FamilyData = null;

        /// <summary>
        /// Family data and Vault path are assigned before InitializeFamily because initialization
        /// can read them. The raw values for id, versions and 2D flag are applied afterwards, so
        /// they override anything copied during initialization. A null familyXML leaves the data to
        /// be fetched from Vault on first read.
        /// </summary>
        internal VaultFamily(VaultFamilyRawData familyRawData, string familyXML = null)
            : base(VaultAssetDataAdapter.Instance)
        {
            Property_FamilyData = familyXML;
            VaultPath = familyRawData.VaultPath;
            InitializeFamily(familyRawData.VaultFile);

            this.Id = familyRawData.Property_FamilyId;
            this.Version = familyRawData.Property_FamilyVersion;
            this.ConsumableByVersion = familyRawData.Property_FamilyConsumableVersion;
            this.Property_With2DPresentation = familyRawData.Property_FamilyWith2D;

            this.TimeLastModifiedUtc = familyRawData.Property_ModifiedDate;
            this.DataSource = DataAdapter.AssetDataSource;
        }

        private void InitializeFamily(Autodesk.Connectivity.WebServices.File vaultFile)
        {
            this.Name = Path.GetFileNameWithoutExtension(vaultFile.Name);
            this.DisplayName = Path.GetFileNameWithoutExtension(vaultFile.Name);
            this.Thumbnail = vaultFile.Name;
            this.VaultFile = vaultFile;

            if (IsReadyInLocal)
            {
                UpdateServerFamilyFromLocal();
            }
            else
            {
                UpdateServerFamilyFromVault();
            }
        }

        public Autodesk.Connectivity.WebServices.File VaultFile { get; set; }

        /// <summary>
        /// A null cache, including one set to null explicitly, makes the next read derive the path
        /// from VaultFile.
        /// </summary>
        public string VaultPath
        {
            get
            {
                if (null != _VaultPath)
                    return _VaultPath;

                _VaultPath = VaultManagementSystem.GetExpectVaultPath(this.VaultFile);
                return _VaultPath;
            }
            set { _VaultPath = value; }
        }

        /// <summary>
        /// Example: "$/Lib/Chairs/Chair.faf" gives "$/Lib/Chairs". A path with no "/" makes
        /// Substring throw, because LastIndexOf returns -1.
        /// </summary>
        public string VaultFolderPath
        {
            get { return this.VaultPath.Substring(0, this.VaultPath.LastIndexOf(@"/")); }
        }

        public string LocalFolderPath
        {
            get { return VaultManagementSystem.GetLocalFolderPath(this.VaultFolderPath); }
        }

        /// <summary>
        /// The file name minus its last extension names the folder. Example: "Chair.faf" in
        /// "C:\V\Lib\Chairs" gives "C:\V\Lib\Chairs\Chair". A name without a dot makes Substring
        /// throw.
        /// </summary>
        public string LocalFamilyFolder
        {
            get
            {
                var subPath = this.VaultFile.Name.Substring(0, this.VaultFile.Name.LastIndexOf("."));
                return Path.Combine(this.LocalFolderPath, subPath);
            }
        }

        public string LocalFilePath
        {
            get
            {
                return Path.Combine(this.LocalFolderPath, this.VaultFile.Name);
            }
        }

        public override string FamilyTypeDisplayName()
        {
            return Resource.IDS_VAULTASSET_PROMPT_NAME;
        }

        public override string ServerCategoryPath
        {
            get { return VaultFolderPath; }
        }

        public override PublishTargetType ServerTargetType
        {
            get { return PublishTargetType.ViaVault; }
        }

        /// <summary>
        /// The nullable field caches the flag, so Vault is queried at most once unless a value is
        /// assigned.
        /// </summary>
        public bool Property_With2DPresentation
        {
            get
            {
                if (_property_FamilyWith2D.HasValue)
                    return _property_FamilyWith2D.Value;

                _property_FamilyWith2D = VaultAssetPropertyProvider.GetWith2DByFileId(this.VaultFile.Id);
                return _property_FamilyWith2D.Value;
            }
            set
            {
                _property_FamilyWith2D = value;
            }
        }

        /// <summary>
        /// Only a non-null result is cached, so a null from Vault leads to another query on the
        /// next read.
        /// </summary>
        public string Property_FamilyData
        {
            get
            {
                if (null != _property_FamilyData)
                    return _property_FamilyData;

                _property_FamilyData = VaultAssetPropertyProvider.GetFamilyDataByFileId(this.VaultFile.Id);
                return _property_FamilyData;
            }
            set { _property_FamilyData = value; }
        }

        /// <summary>
        /// Replaces VaultFile with the latest version sharing its master id, reads that version's
        /// properties, builds a temporary family from them and copies its data here. If no raw data
        /// comes back for the new id, only VaultFile changes.
        /// </summary>
        public void RefreshFamilyInfoFromVault()
        {
            VaultFile = VaultManagementSystem.DocService.GetLatestFileByMasterId(VaultFile.MasterId);
            var fileDict = VaultAssetPropertyProvider.GetFamilyRawDataDict(new Autodesk.Connectivity.WebServices.File[] { VaultFile });
            if (fileDict.ContainsKey(VaultFile.Id))
            {
                var family = new VaultFamily(fileDict[VaultFile.Id]);
                this.CopyDataFrom(family);
            }
        }

        /// <summary>
        /// The family data is XML encoded as UTF-16 (Encoding.Unicode). Any failure, including null
        /// data or bad XML, is swallowed and leaves the current values in place.
        /// </summary>
        private void UpdateServerFamilyFromVault()
        {
            try
            {
                var family = SerializableUtil.Load<Family>(new MemoryStream(System.Text.Encoding.Unicode.GetBytes(this.Property_FamilyData)));
                if (null != family)
                    this.CopyDataFrom(family);
            }
            catch { }
        }
    }
}
