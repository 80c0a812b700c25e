// Stand-in for the cloud content (CaaS) client: the "server" is a folder (setting CloudContent/StoreDirectory, by default CloudStore in the per-user settings folder) holding collection folders of family folders, each with caas.xml (owner, availability).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.Settings;
using Autodesk.Factory.Web.Storage.CaaS;
using Autodesk.Factory.Utils;

namespace Autodesk.Factory.Core.AssetService.Adapters
{
    public enum CloudContentConnectionStatus
    {
        NotSet,
        Initializing,
        Enabled,
        Disconnected,
        Disabled,
    }

    /// <summary>
    /// The cloud library: collections (one level of categories) of families. Private families are
    /// listed for their owner only. Local copies go to the content settings' cloud library folder.
    /// </summary>
    public class CloudAssetDataAdapter : ServerAssetDataAdapter
    {
        internal const string InfoFileName = "caas.xml";

        public static bool CloudContentInitializing { get; private set; }

        public static CloudContentConnectionStatus CurrentConnectionStatus { get; private set; }

        /// <summary>The store folder: the setting, or CloudStore in the per-user settings folder.</summary>
        public static string StoreDirectory
        {
            get { return SettingsManager.GetSetting("CloudContent", "StoreDirectory") ?? Path.Combine(SettingsManager.SettingsFolder, "CloudStore"); }
        }

        public override string RootPath
        {
            get { return ContentSettings.CurrentSettings.CloudContentLibraryDir; }
        }

        /// <summary>Sets the status and tells the browsers ("CloudStatusChanged").</summary>
        internal static void SetStatus(CloudContentConnectionStatus status)
        {
            CurrentConnectionStatus = status;
            CloudContentInitializing = status == CloudContentConnectionStatus.Initializing;
            FactoryCore.Messenger.NotifyColleagues("CloudStatusChanged", FactoryCore.AssetDataService);
        }

        /// <summary>A configured store folder that does not exist means the server cannot be reached.</summary>
        protected override bool OnInitialize(bool disableAutoProxyDetection)
        {
            SetStatus(CloudContentConnectionStatus.Initializing);
            if (SettingsManager.GetSetting("CloudContent", "StoreDirectory") == null)
            {
                Directory.CreateDirectory(StoreDirectory);
            }
            bool connected = Directory.Exists(StoreDirectory);
            SetStatus(connected ? CloudContentConnectionStatus.Enabled : CloudContentConnectionStatus.Disconnected);
            return connected;
        }

        protected override ServerAssetDataAdapterExecutor CreateExecutor()
        {
            return new CloudAssetDataAdapterExecutor(this);
        }

        public override string GetFamilyLocalPath(Family family)
        {
            return Path.Combine(RootPath, ((CloudFamily)family).CollectionId, family.Name);
        }

        public override string GetCategoryLocalPath(string serverCategoryPath)
        {
            return Path.Combine(RootPath, serverCategoryPath.Trim('/'));
        }

        /// <summary>Collections are created at the top of the library, whatever the parent.</summary>
        public override Category CreateCategory(string categoryName, Category parentCategory)
        {
            Directory.CreateDirectory(Path.Combine(StoreDirectory, categoryName));
            var collection = NewCollection(categoryName);
            AssetDataSource.RootCategory.AddCategory(collection);
            return collection;
        }

        public override bool DeleteCategory(Category category)
        {
            FileUtil.DeleteDirectory(Path.Combine(StoreDirectory, category.Name), true, true);
            FileUtil.DeleteDirectory(category.DirectoryPath, true, true);
            category.ParentCategory?.RemoveCategory(category);
            return true;
        }

        public override bool RenameCategory(Category category, string newName)
        {
            Directory.Move(Path.Combine(StoreDirectory, category.Name), Path.Combine(StoreDirectory, newName));
            if (Directory.Exists(category.DirectoryPath))
            {
                Directory.Move(category.DirectoryPath, GetCategoryLocalPath(newName));
            }
            category.Name = category.DisplayName = newName;
            ((ServerCategory)category).ServerCategoryPath = "/" + newName;
            category.DirectoryPath = category.FilePath = GetCategoryLocalPath(newName);
            foreach (var family in category.Families.OfType<CloudFamily>())
            {
                family.CollectionId = family.CollectionName = newName;
            }
            return true;
        }

        public override Family PublishFamily(string familyName, string localDirectory, string parentCategoryPath, PublishOptions options, PublishProcessArg arg)
        {
            var family = (CloudFamily)DataAdapterExecutor.PublishFamily(familyName, localDirectory, parentCategoryPath, arg);
            family.Availability = options.Availability;
            WriteInfo(family);
            return family;
        }

        public override bool RepublishFamily(Family family, string localDirectory, PublishOptions options, PublishProcessArg arg)
        {
            var cloudFamily = (CloudFamily)family;
            if (!DataAdapterExecutor.RepublishFamily(family, localDirectory, arg))
            {
                return false;
            }
            cloudFamily.Availability = options.Availability;
            WriteInfo(cloudFamily);
            return true;
        }

        /// <summary>Only the owner may delete a family, and nobody a retired one.</summary>
        public override bool DeleteFamily(Family family)
        {
            var cloudFamily = (CloudFamily)family;
            if (cloudFamily.Availability == CaasAvailabilityType.ALUMNI || cloudFamily.OwnerId != FactoryCore.UserIdentity.UserId)
            {
                return false;
            }
            FileUtil.DeleteDirectory(StorePath(cloudFamily), true, true);
            FileUtil.DeleteDirectory(family.DirectoryPath, true, true);
            family.Category?.RemoveFamily(family);
            return true;
        }

        internal ServerCategory NewCollection(string name)
        {
            string localPath = GetCategoryLocalPath(name);
            return new ServerCategory(this) { Name = name, DisplayName = name, ServerCategoryPath = "/" + name, DirectoryPath = localPath, FilePath = localPath, DataSource = AssetDataSource };
        }

        internal static string StorePath(CloudFamily family)
        {
            return Path.Combine(StoreDirectory, family.CollectionId, family.Name);
        }

        /// <summary>The store's family folders the signed-in user may see, by collection.</summary>
        internal static IEnumerable<KeyValuePair<string, string>> VisibleStoreFamilies()
        {
            if (!Directory.Exists(StoreDirectory))
            {
                yield break;
            }
            foreach (string collection in Directory.GetDirectories(StoreDirectory))
            {
                foreach (string familyDirectory in Directory.GetDirectories(collection))
                {
                    var info = ReadInfo(familyDirectory);
                    if (File.Exists(Path.Combine(familyDirectory, Family.FamilyXmlFileName))
                        && (info.Availability != CaasAvailabilityType.Private || info.OwnerId == FactoryCore.UserIdentity.UserId))
                    {
                        yield return new KeyValuePair<string, string>(Path.GetFileName(collection), familyDirectory);
                    }
                }
            }
        }

        internal static CaasAssetInfo ReadInfo(string familyDirectory)
        {
            string path = Path.Combine(familyDirectory, InfoFileName);
            if (!File.Exists(path))
            {
                return new CaasAssetInfo { Availability = CaasAvailabilityType.Public };
            }
            using (var stream = File.OpenRead(path))
            {
                return SerializableUtil.Load<CaasAssetInfo>(stream);
            }
        }

        internal static void WriteInfo(CloudFamily family)
        {
            var info = new CaasAssetInfo { OwnerId = family.OwnerId, OwnerName = family.OwnerName, Availability = family.Availability };
            using (var stream = File.Create(Path.Combine(StorePath(family), InfoFileName)))
            {
                new XmlSerializer(typeof(CaasAssetInfo)).Serialize(stream, info);
            }
        }
    }

    /// <summary>The owner and availability the store keeps beside a family.</summary>
    [XmlRoot("CaasAsset")]
    public class CaasAssetInfo
    {
        [XmlAttribute]
        public string OwnerId { get; set; }

        [XmlAttribute]
        public string OwnerName { get; set; }

        [XmlAttribute]
        public CaasAvailabilityType Availability { get; set; }
    }

    /// <summary>Lists, downloads and publishes by copying between the store and the local folders.</summary>
    internal class CloudAssetDataAdapterExecutor : ServerAssetDataAdapterExecutor
    {
        public CloudAssetDataAdapterExecutor(CloudAssetDataAdapter adapter)
            : base(adapter)
        {
        }

        private new CloudAssetDataAdapter Adapter
        {
            get { return (CloudAssetDataAdapter)base.Adapter; }
        }

        public override Category BuildHierarchy(AssetDataSource dataSource)
        {
            string root = Adapter.RootPath;
            var rootCategory = new ServerCategory(Adapter) { ServerCategoryPath = "/", DirectoryPath = root, FilePath = root, DataSource = dataSource };
            rootCategory.Name = rootCategory.DisplayName = dataSource?.DisplayName;
            foreach (string collection in Directory.GetDirectories(CloudAssetDataAdapter.StoreDirectory))
            {
                rootCategory.AddCategory(Adapter.NewCollection(Path.GetFileName(collection)), true);
            }
            foreach (var entry in CloudAssetDataAdapter.VisibleStoreFamilies())
            {
                var family = ReadFamily(entry.Key, entry.Value);
                rootCategory.Subcategories.First(c => c.Name == entry.Key).AddFamily(family, true);
            }
            return rootCategory;
        }

        public override void DownloadFamily(ServerFamily family, DownloadProcessArgument arg)
        {
            string source = CloudAssetDataAdapter.StorePath((CloudFamily)family);
            string[] files = Directory.GetFiles(source, "*", SearchOption.AllDirectories);
            for (int i = 0; i < files.Length; i++)
            {
                string target = Path.Combine(family.DirectoryPath, files[i].Substring(source.Length).TrimStart(Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(files[i], target, true);
                arg?.ReportProgress((i + 1) / (double)files.Length);
            }
        }

        public override void DownloadFamilyInfo(ServerFamily family)
        {
            var cloudFamily = (CloudFamily)family;
            var latest = ReadFamily(cloudFamily.CollectionId, CloudAssetDataAdapter.StorePath(cloudFamily));
            cloudFamily.CopyDataFrom(latest);
            cloudFamily.Availability = latest.Availability;
        }

        /// <summary>The store is read directly; it keeps no index files.</summary>
        public override void DownloadIndexFiles(AssetDataSource targetDataSource, DirectoryInfo indexDir)
        {
        }

        public override void DownloadConnectorClasses(string targetPath)
        {
            Path.Combine(CloudAssetDataAdapter.StoreDirectory, AssetDataService.ConnectorClassFolderName).CopyDirectory(targetPath, true);
        }

        public override void DownloadThumbnail(ServerFamily family, Stream outputStream)
        {
            string path = Path.Combine(CloudAssetDataAdapter.StorePath((CloudFamily)family), family.Thumbnail ?? string.Empty);
            if (File.Exists(path))
            {
                using (var stream = File.OpenRead(path))
                {
                    stream.CopyTo(outputStream);
                }
            }
        }

        public override void DownloadDwfPreview(ServerFamily family)
        {
            string path = Path.Combine(CloudAssetDataAdapter.StorePath((CloudFamily)family), family.DwfFileName);
            if (File.Exists(path))
            {
                Directory.CreateDirectory(family.DirectoryPath);
                File.Copy(path, Path.Combine(family.DirectoryPath, family.DwfFileName), true);
            }
        }

        /// <summary>Copies the family folder into the store as the signed-in user's, and keeps it as the local copy.</summary>
        public override Family PublishFamily(string assetName, string localDirectory, string parentCategoryPath, PublishProcessArg arg)
        {
            string collection = parentCategoryPath.Trim('/');
            var family = new CloudFamily(Adapter) { Name = assetName, CollectionId = collection, CollectionName = collection };
            if (Directory.Exists(CloudAssetDataAdapter.StorePath(family)))
            {
                throw new IOException(CloudAssetDataAdapter.StorePath(family));
            }
            family.OwnerId = family.OwnerName = FactoryCore.UserIdentity.UserId;
            Upload(family, localDirectory);
            arg?.StepForwardProgress();
            return family;
        }

        public override bool RepublishFamily(Family family, string localDirectory, PublishProcessArg arg)
        {
            Upload((CloudFamily)family, localDirectory);
            arg?.StepForwardProgress();
            return true;
        }

        private void Upload(CloudFamily family, string localDirectory)
        {
            string storePath = CloudAssetDataAdapter.StorePath(family);
            localDirectory.CopyDirectory(storePath, true);
            File.Delete(Path.Combine(storePath, ServerFamily.ReadyFileName));
            var data = FamilySerializer.LoadFromFamilyXml(Path.Combine(storePath, Family.FamilyXmlFileName));
            data.Name = data.DisplayName = family.Name;
            data.TimeLastModifiedUtc = DateTime.UtcNow;
            new FamilySerializer<Family>().Save(data, data.FamilyXMLFilePath);
            CloudAssetDataAdapter.WriteInfo(family);
            family.CopyDataFrom(data);
            family.Download();
        }

        private CloudFamily ReadFamily(string collection, string familyDirectory)
        {
            var data = FamilySerializer.LoadFromFamilyXml(Path.Combine(familyDirectory, Family.FamilyXmlFileName));
            var info = CloudAssetDataAdapter.ReadInfo(familyDirectory);
            var family = new CloudFamily(Adapter)
            {
                CollectionId = collection,
                CollectionName = collection,
                OwnerId = info.OwnerId,
                OwnerName = info.OwnerName,
                Availability = info.Availability,
                DataSource = Adapter.AssetDataSource,
            };
            family.CopyDataFrom(data);
            family.Name = Path.GetFileName(familyDirectory);
            return family;
        }
    }
}

namespace Autodesk.Factory.Core.AssetService.Objects
{
    using Autodesk.Factory.Core.AssetService.Adapters;

    /// <summary>A family of the cloud library.</summary>
    public class CloudFamily : ServerFamily
    {
        public CloudFamily(CloudAssetDataAdapter dataAdapter)
            : base(dataAdapter)
        {
        }

        public CaasAvailabilityType Availability { get; set; }

        public string OwnerId { get; set; }

        public string OwnerName { get; set; }

        public string CollectionId { get; set; }

        public string CollectionName { get; set; }

        public override string ServerCategoryPath
        {
            get { return "/" + CollectionId; }
        }

        public override AssetPublish.Objects.PublishTargetType ServerTargetType
        {
            get { return AssetPublish.Objects.PublishTargetType.Cloud; }
        }
    }
}
