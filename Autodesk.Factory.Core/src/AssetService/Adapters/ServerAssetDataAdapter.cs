using System.IO;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Settings;

namespace Autodesk.Factory.Core.AssetService.Adapters
{
    /// <summary>
    /// A library kept on a server, with a local working copy of what was downloaded. The server
    /// work (listing, download, publish) is done by the adapter's executor.
    /// </summary>
    public abstract class ServerAssetDataAdapter : AssetDataAdapter
    {
        private ServerAssetDataAdapterExecutor m_executor;

        public ServerAssetDataAdapterExecutor DataAdapterExecutor
        {
            get { return m_executor ?? (m_executor = CreateExecutor()); }
        }

        protected abstract ServerAssetDataAdapterExecutor CreateExecutor();

        /// <summary>Connects to the server; false when it cannot be used.</summary>
        protected abstract bool OnInitialize(bool disableAutoProxyDetection);

        internal bool Initialize()
        {
            return OnInitialize(ContentSettings.CurrentSettings.IsAutoProxyDetectionDisabled);
        }

        public override Category BuildHierarchy(AssetDataSource dataSource = null)
        {
            AssetDataSource = dataSource;
            return DataAdapterExecutor.BuildHierarchy(dataSource);
        }

        public override Family PublishFamily(string familyName, string localDirectory, string parentCategoryPath, PublishOptions options, PublishProcessArg arg)
        {
            return DataAdapterExecutor.PublishFamily(familyName, localDirectory, parentCategoryPath, arg);
        }

        public override bool RepublishFamily(Family family, string localDirectory, PublishOptions options, PublishProcessArg arg)
        {
            return DataAdapterExecutor.RepublishFamily(family, localDirectory, arg);
        }

        /// <summary>Whether the server holds a DWF preview of the family.</summary>
        public virtual bool Has2DRepresentation(ServerFamily family)
        {
            return !string.IsNullOrEmpty(family.DwfFileName);
        }

        /// <summary>The local folder of the family's working copy.</summary>
        public abstract string GetFamilyLocalPath(Family family);

        /// <summary>The local folder of a server category path.</summary>
        public abstract string GetCategoryLocalPath(string serverCategoryPath);
    }

    /// <summary>Does a server library's server work for its adapter.</summary>
    public abstract class ServerAssetDataAdapterExecutor
    {
        protected ServerAssetDataAdapterExecutor(ServerAssetDataAdapter adapter)
        {
            Adapter = adapter;
        }

        protected ServerAssetDataAdapter Adapter { get; private set; }

        public abstract Category BuildHierarchy(AssetDataSource dataSource);

        /// <summary>Brings the family's files into its local folder.</summary>
        public abstract void DownloadFamily(ServerFamily family, DownloadProcessArgument arg);

        /// <summary>Brings the family's description up to the server's latest.</summary>
        public abstract void DownloadFamilyInfo(ServerFamily family);

        /// <summary>Brings the library's index files into indexDir, for servers that keep them.</summary>
        public abstract void DownloadIndexFiles(AssetDataSource targetDataSource, DirectoryInfo indexDir);

        public abstract void DownloadConnectorClasses(string targetPath);

        public abstract void DownloadThumbnail(ServerFamily family, Stream outputStream);

        public abstract void DownloadDwfPreview(ServerFamily family);

        public abstract Family PublishFamily(string assetName, string localDirectory, string parentCategoryPath, PublishProcessArg arg);

        public abstract bool RepublishFamily(Family family, string localDirectory, PublishProcessArg arg);
    }

    /// <summary>Lets a download report how far it has come.</summary>
    public class DownloadProcessArgument
    {
        private readonly ServerFamily m_family;

        public DownloadProcessArgument(ServerFamily family)
        {
            m_family = family;
        }

        /// <summary>ratio: 0 to 1.</summary>
        public void ReportProgress(double ratio)
        {
            m_family.SetDownloadProgress(ratio);
        }
    }

    /// <summary>
    /// A data-management (Vault) library. Core finds the one implementation among the loaded
    /// assemblies (see DataManageAssetDataSource).
    /// </summary>
    public abstract class DataManageDataAdapter : ServerAssetDataAdapter
    {
        public abstract string SystemName { get; }

        public abstract bool IsSystemAvailable { get; }

        public abstract string SystemDisplayName { get; }

        public abstract string DestinationDisplayName { get; }

        public abstract bool IsSystemConnected { get; }

        /// <summary>The system holds an asset library.</summary>
        public abstract bool IsSystemActivated { get; }

        /// <summary>The local folders of the system's asset library roots.</summary>
        public abstract System.Collections.Generic.IEnumerable<string> AssetLibRootLocalPaths();

        /// <summary>Drops what the system keeps cached.</summary>
        public abstract void CleanupSystem();
    }
}
