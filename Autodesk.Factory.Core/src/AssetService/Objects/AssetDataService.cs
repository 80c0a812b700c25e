/*
 * Keeps the loaded asset libraries in AssetDataSources, along with a mask of the kinds that have
 * been loaded; LoadDataSources, UnloadDataSources and Refresh keep the two in step. Loading builds
 * and loads the sources of each requested kind in a fixed order and announces each one; unloading
 * removes, unloads and announces them. Login, logout and cloud-setting events act on a kind only
 * when its flag is set. Every search runs over the loaded category trees and keeps only families
 * that pass the global AssetFilter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Factory.AirLook;
using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.AssetService.Utility;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Properties;
using Autodesk.Factory.Core.Settings;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>
    /// Loads the asset libraries (built-in, user and content folders, the data-management library,
    /// the cloud library and the favorites), keeps them, and searches them. Loading or unloading a
    /// library is told to the browsers through the messenger, with this service as sender.
    /// </summary>
    public class AssetDataService
    {
        /// <summary>
        /// Folder under a library root that holds connector class files; FindConnectorClass looks
        /// there, and server libraries download into it.
        /// </summary>
        public const string ConnectorClassFolderName = "ConnectorClasses";
        private const string ConnectorClassExtension = ".connectorclass";
        /// <summary>
        /// Kinds in load order. LoadDataSources creates sources only for the kinds listed here, so
        /// CreateDataSources reaches its default branch only for Favorites.
        /// </summary>
        private static readonly DataSourceType[] s_kinds =
        {
            DataSourceType.System, DataSourceType.User, DataSourceType.ContentCenter,
            DataSourceType.DataManage, DataSourceType.CloudContent, DataSourceType.Favorites,
        };

        public AssetDataService()
        {
            // Only kinds already in the loaded mask are refreshed, so a setting change or login
            // before the first load reads nothing.
            ContentSettings.CloudContentEnabledChanged += (s, e) => RefreshIfLoaded(DataSourceType.CloudContent);
            UserIdentity.LoggedIn += (s, e) =>
            {
                if (LoadUserCloudAssetsOnLogInSwitcher.IsEnabled)
                {
                    RefreshIfLoaded(DataSourceType.CloudContent);
                }
            };
            FactoryCore.Messenger.Register("DataManageSystemLogin", OnDataManageSystemLogin);
            FactoryCore.Messenger.Register("DatamanageSystemLogout", OnDataManageSystemLogout);
        }

        /// <summary>What the host can place; families needing more are hidden.</summary>
        public static AssetDataFilter AssetFilter { get; set; }

        public static bool SatisfiesFilter(Family family)
        {
            // Every bit the family needs must be set in the global filter. Example: family 0b101,
            // filter 0b100 gives 0b101 & ~0b100 = 0b001, which is not zero, so the family is
            // hidden.
            return (family.AssetFilter & ~AssetFilter) == 0;
        }

        public static string SystemAssetDirectory
        {
            get { return AssetConfiguration.SystemAssetDirectory; }
        }

        public AssetDataSources AssetDataSources { get; } = new AssetDataSources();

        /// <summary>
        /// Loads the libraries of the kinds in the mask. Kinds already loaded are loaded again only
        /// when forceLoad is set; retrieveDataPath also brings a server library's index files and
        /// connector classes to this machine.
        /// </summary>
        public void LoadDataSources(DataSourceType dataSourceType, bool retrieveDataPath, bool forceLoad)
        {
            // A combined mask such as System | User is split into single kinds, which are handled
            // in s_kinds order.
            foreach (var kind in s_kinds.Where(k => dataSourceType.HasFlag(k)))
            {
                if (AssetDataSources.LoadedDataSourceType.HasFlag(kind))
                {
                    if (!forceLoad)
                    {
                        continue;
                    }
                    // A forced reload drops the old sources first, so they are announced as
                    // removed before their replacements are added.
                    UnloadDataSources(kind);
                }

                foreach (var source in CreateDataSources(kind))
                {
                    // A source whose tree could not be read is still added and announced, with
                    // Loaded false and no RootCategory.
                    source.Load();
                    var serverAdapter = source.DataAdapter as ServerAssetDataAdapter;
                    if (retrieveDataPath && source.Loaded && serverAdapter != null)
                    {
                        // This runs only for a server library that loaded, and only when
                        // retrieveDataPath is set. Connector classes land in the ConnectorClasses
                        // folder under RootPath, where FindConnectorClass looks for them.
                        serverAdapter.DataAdapterExecutor.DownloadIndexFiles(source, new DirectoryInfo(serverAdapter.RootPath));
                        serverAdapter.DataAdapterExecutor.DownloadConnectorClasses(Path.Combine(serverAdapter.RootPath, ConnectorClassFolderName));
                    }
                    AssetDataSources.Add(source);
                    FactoryCore.Messenger.NotifyColleagues(MessengerMessage.NewDataSourceAdded, this, source);
                }
            }
            // Every kind in the mask is marked loaded, even one that produced no source (cloud
            // disabled, data management not connected). RefreshIfLoaded therefore still reloads
            // that kind when the setting or login changes.
            AssetDataSources.LoadedDataSourceType |= dataSourceType;
        }

        public void UnloadDataSources(DataSourceType dataSourceType)
        {
            // Remove returns the sources it took out, so each is unloaded and announced after it
            // has left the list.
            foreach (var source in AssetDataSources.Remove(dataSourceType))
            {
                source.Unload();
                FactoryCore.Messenger.NotifyColleagues(MessengerMessage.DataSourceRemoved, this, source);
            }
            AssetDataSources.LoadedDataSourceType &= ~dataSourceType;
        }

        /// <summary>Reads the libraries of the kinds in the mask again.</summary>
        public void Refresh(DataSourceType dataSourceType)
        {
            UnloadDataSources(dataSourceType);
            // Forced load with retrieveDataPath off, so server index files and connector classes
            // are not downloaded again.
            LoadDataSources(dataSourceType, false, true);
        }

        /// <summary>
        /// Families whose name or summary properties contain the text (ignoring case), or, for a
        /// library that searches itself, the families it finds.
        /// </summary>
        public IEnumerable<Family> SearchByTextResult(string text)
        {
            var result = new List<Family>();
            // Sources without a tree, from a failed load, are skipped.
            foreach (var source in AssetDataSources.GetDataSourcesByType(DataSourceType.All).Where(s => s.RootCategory != null))
            {
                var families = source.RootCategory.AllContainingFamilies;
                // A null array means the adapter does not search itself, and Matches is used
                // instead. An array, even an empty one, keeps only the families whose Id appears
                // in it.
                Guid[] ids = source.DataAdapter.SearchAssets(text);
                result.AddRange(ids != null ? families.Where(f => ids.Contains(f.Id)) : families.Where(f => Matches(f, text)));
            }
            return result.Where(SatisfiesFilter).ToList();
        }

        /// <summary>Cloud families that meet every criterion.</summary>
        public IEnumerable<Family> SearchResult(IEnumerable<Tuple<SearchParam, string>> criteria)
        {
            // Each criterion pairs a parameter with a value. OwnerId is compared with the family's
            // OwnerId and any other parameter with its CollectionId, using ordinal equality. Empty
            // criteria pass every cloud family.
            return AssetDataSources.AllFamilies.OfType<CloudFamily>()
                .Where(f => criteria.All(c => c.Item2 == (c.Item1 == SearchParam.OwnerId ? f.OwnerId : f.CollectionId)))
                .Where(SatisfiesFilter)
                .ToList();
        }

        public Family SearchResult(Guid familyId)
        {
            return AssetDataSources.GetFamilyById(familyId);
        }

        /// <summary>Families changed since that (local) time.</summary>
        public IEnumerable<Family> SearchResult(DateTime since)
        {
            // ToUniversalTime treats a since of unspecified kind as local time.
            DateTime sinceUtc = since.ToUniversalTime();
            return AssetDataSources.AllFamilies.Where(f => f.TimeLastModifiedUtc >= sinceUtc).Where(SatisfiesFilter).ToList();
        }

        /// <summary>
        /// The connector class of that name in the loaded libraries' connector class folders; IsSystem
        /// when it comes with the built-in library, not IsValid when there is none.
        /// </summary>
        public static ConnectorClass FindConnectorClass(string name)
        {
            // The first existing file wins, in the order the sources were added.
            foreach (var source in FactoryCore.AssetDataService.AssetDataSources.GetDataSourcesByType(DataSourceType.All))
            {
                var dmAdapter = source.DataAdapter as DataManageDataAdapter;
                // A data-management library can have several local roots; any other library has
                // only its RootPath. Null or empty roots are skipped below.
                var roots = dmAdapter != null ? dmAdapter.AssetLibRootLocalPaths() : new[] { source.DataAdapter.RootPath };
                foreach (string root in roots.Where(r => !string.IsNullOrEmpty(r)))
                {
                    string path = Path.Combine(root, ConnectorClassFolderName, name + ConnectorClassExtension);
                    if (File.Exists(path))
                    {
                        return new ConnectorClass { Name = name, FilePath = path, IsValid = true, IsSystem = source.DataSourceType == DataSourceType.System };
                    }
                }
            }
            // Not found: only Name is set, so IsValid and IsSystem stay false and FilePath stays
            // null.
            return new ConnectorClass { Name = name };
        }

        private IEnumerable<AssetDataSource> CreateDataSources(DataSourceType kind)
        {
            switch (kind)
            {
                case DataSourceType.System:
                    return new[] { new AssetDataSource(kind, Resource.IDS_ASSETBROWSER_SYSTEM_ASSET, new LocalAssetDataAdapter(SystemAssetDirectory), false) };
                case DataSourceType.User:
                    return new[] { new AssetDataSource(kind, Resource.IDS_ASSETBROWSER_USER_ASSET, new LocalAssetDataAdapter(AssetConfiguration.UserAssetDirectory), true) };
                case DataSourceType.ContentCenter:
                    // One writable source per content folder, shown under its last folder name:
                    // D:\Libs\Pumps\ is trimmed to D:\Libs\Pumps and shown as Pumps. When the
                    // setting is absent there are none.
                    return AssetConfiguration.ContentDirectories
                        .Select(d => new AssetDataSource(kind, Path.GetFileName(d.TrimEnd(Path.DirectorySeparatorChar)), new LocalAssetDataAdapter(d), true))
                        .ToList();
                case DataSourceType.DataManage:
                    var adapter = DataManageAssetDataSource.Adapter;
                    // A source exists only when an adapter was found and its system is available,
                    // connected and activated. Otherwise there is none, yet the kind still counts
                    // as loaded.
                    return adapter != null && adapter.IsSystemAvailable && adapter.IsSystemConnected && adapter.IsSystemActivated
                        ? new[] { new DataManageAssetDataSource(adapter) }
                        : new AssetDataSource[0];
                case DataSourceType.CloudContent:
                    if (!ContentSettings.CurrentSettings.IsCloudContentEnabled)
                    {
                        // Disabled cloud content yields no source, but the status is still set to
                        // Disabled.
                        CloudAssetDataAdapter.SetStatus(CloudContentConnectionStatus.Disabled);
                        return new AssetDataSource[0];
                    }
                    return new[] { new AssetDataSource(kind, Resource.IDS_ASSETBROWSER_CLOUD_ASSET, new CloudAssetDataAdapter(), true) };
                default:
                    // Favorites have no data source of their own; loading this kind reloads the
                    // favorite list instead.
                    FavoriteAssets.ReloadFavoriteAssets();
                    return new AssetDataSource[0];
            }
        }

        private void RefreshIfLoaded(DataSourceType kind)
        {
            if (AssetDataSources.LoadedDataSourceType.HasFlag(kind))
            {
                Refresh(kind);
            }
        }

        private void OnDataManageSystemLogin()
        {
            if (!DataManageAssetDataSource.SuppressLoginEvent)
            {
                RefreshIfLoaded(DataSourceType.DataManage);
            }
        }

        private void OnDataManageSystemLogout()
        {
            if (AssetDataSources.LoadedDataSourceType.HasFlag(DataSourceType.DataManage))
            {
                // The sources go away on logout, but the flag is set again so that the next
                // login's RefreshIfLoaded reloads the library.
                UnloadDataSources(DataSourceType.DataManage);
                AssetDataSources.LoadedDataSourceType |= DataSourceType.DataManage;
            }
        }

        private static bool Matches(Family family, string text)
        {
            var summary = family.InstanceProperties?.SummaryPropertiesGroup(false);
            // Name, display name and summary values (when a summary group exists) are searched,
            // and null values are skipped. An empty text matches any family with a non-null value,
            // because IndexOf returns 0 for it.
            return new[] { family.Name, family.DisplayName }
                .Concat(summary == null ? Enumerable.Empty<string>() : summary.Properties.Select(p => p.Value))
                .Any(v => v != null && v.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }

    /// <summary>A connector class file (.connectorclass) found in a library.</summary>
    public class ConnectorClass
    {
        public string Name { get; set; }

        public string FilePath { get; set; }

        public bool IsValid { get; set; }

        /// <summary>It comes with the built-in library.</summary>
        public bool IsSystem { get; set; }
    }
}
