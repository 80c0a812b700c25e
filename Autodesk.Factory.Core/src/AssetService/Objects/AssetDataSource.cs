using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Factory.Core.AssetPublish.Objects;
using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>One library as the browser shows it: its kind, name, adapter and category tree.</summary>
    public class AssetDataSource
    {
        public AssetDataSource(DataSourceType dataSourceType, string displayName, AssetDataAdapter dataAdapter, bool isWritable)
        {
            DataSourceType = dataSourceType;
            DisplayName = displayName;
            DataAdapter = dataAdapter;
            IsWritable = isWritable;
        }

        public DataSourceType DataSourceType { get; private set; }

        public string DisplayName { get; private set; }

        public AssetDataAdapter DataAdapter { get; private set; }

        public bool IsWritable { get; private set; }

        /// <summary>The tree has been read; RootCategory is set.</summary>
        public bool Loaded { get; private set; }

        public Category RootCategory { get; private set; }

        /// <summary>Several sources of this kind may be shown side by side (content folders).</summary>
        public bool AllowMultiple
        {
            get { return DataSourceType == DataSourceType.ContentCenter; }
        }

        /// <summary>Families of writable folder libraries can be edited in place.</summary>
        public bool CanEditAsset()
        {
            return IsWritable && DataAdapter is LocalAssetDataAdapter;
        }

        public static IEnumerable<AssetDataSource> GetAll(DataSourceType dataSourceType)
        {
            return FactoryCore.AssetDataService.AssetDataSources.GetDataSourcesByType(dataSourceType);
        }

        internal void Load()
        {
            var serverAdapter = DataAdapter as ServerAssetDataAdapter;
            RootCategory = serverAdapter == null || serverAdapter.Initialize() ? DataAdapter.BuildHierarchy(this) : null;
            Loaded = RootCategory != null;
        }

        internal virtual void Unload()
        {
            RootCategory = null;
            Loaded = false;
        }

        /// <summary>
        /// Publishes the family folder srcDirectory as a new family named name into the category of
        /// destination (a folder, or a server path); null when the library refuses it.
        /// </summary>
        public Family PublishAsset(string name, string srcDirectory, string destination, PublishOptions options, PublishProcessArg arg)
        {
            options = options ?? new PublishOptions();
            var check = DataAdapter.PreCheckPublishAsset(destination, name, options.ConnectorClassPath);
            if (check != PublishAssetCheckResult.OK)
            {
                DataAdapter.ShowPreCheckResult(check);
                return null;
            }
            options.IndexedProperties = options.IndexedProperties ?? SummaryProperties(srcDirectory);
            var family = DataAdapter.PublishFamily(name, srcDirectory, destination, options, arg);
            if (family != null && RootCategory != null)
            {
                DataAdapter.UpdateHierarchy(RootCategory, destination, family);
            }
            return family;
        }

        /// <summary>Replaces a published family with the family folder srcDirectory; silent: tell no browser.</summary>
        public bool RepublishAsset(Family family, string srcDirectory, PublishOptions options, PublishProcessArg arg, bool silent)
        {
            options = options ?? new PublishOptions();
            var check = DataAdapter.PreCheckPublishAsset(family.ServerCategoryPath ?? family.Category?.DirectoryPath, family.Name, options.ConnectorClassPath);
            if (check != PublishAssetCheckResult.OK)
            {
                DataAdapter.ShowPreCheckResult(check);
                return false;
            }
            options.IndexedProperties = options.IndexedProperties ?? SummaryProperties(srcDirectory);
            if (!DataAdapter.RepublishFamily(family, srcDirectory, options, arg))
            {
                return false;
            }
            if (!silent)
            {
                FactoryCore.Messenger.NotifyColleagues(MessengerMessage.FamilyPropertiesUpdated, FactoryCore.AssetDataService, family);
            }
            return true;
        }

        /// <summary>The summary properties of the family to publish, which a server indexes.</summary>
        private static IEnumerable<IndexedProperty> SummaryProperties(string familyDirectory)
        {
            var family = FamilySerializer.LoadFromFamilyXml(Path.Combine(familyDirectory, Family.FamilyXmlFileName));
            var group = family?.InstanceProperties?.SummaryPropertiesGroup(false);
            return group == null
                ? Enumerable.Empty<IndexedProperty>()
                : group.Properties.Select(p => new IndexedProperty { Name = p.InvariantName, Value = p.Value }).ToList();
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    /// <summary>
    /// The data-management (Vault) library. Its adapter is the one concrete DataManageDataAdapter
    /// among the loaded assemblies; the program has loaded the data-management part before the
    /// asset libraries are read.
    /// </summary>
    public class DataManageAssetDataSource : AssetDataSource
    {
        private static readonly object s_lock = new object();
        private static DataManageDataAdapter s_adapter;
        private static int s_searchedAssemblies;

        internal DataManageAssetDataSource(DataManageDataAdapter adapter)
            : base(DataSourceType.DataManage, adapter.SystemDisplayName, adapter, true)
        {
        }

        /// <summary>While set, a data-management login does not reload the library (the caller does).</summary>
        public static bool SuppressLoginEvent { get; set; }

        public static bool IsDMSystemAvailable
        {
            get { return Adapter != null && Adapter.IsSystemAvailable; }
        }

        public static bool IsDMSystemConnected
        {
            get { return IsDMSystemAvailable && Adapter.IsSystemConnected; }
        }

        public static string DMDestinationDisplayName
        {
            get { return Adapter?.DestinationDisplayName; }
        }

        internal static DataManageDataAdapter Adapter
        {
            get
            {
                lock (s_lock)
                {
                    int assemblies = AppDomain.CurrentDomain.GetAssemblies().Length;
                    if (s_adapter == null && assemblies != s_searchedAssemblies)
                    {
                        s_searchedAssemblies = assemblies;
                        s_adapter = LoadedTypes.CreateImplementations<DataManageDataAdapter>().FirstOrDefault();
                    }
                    return s_adapter;
                }
            }
        }

        internal override void Unload()
        {
            base.Unload();
            ((DataManageDataAdapter)DataAdapter).CleanupSystem();
        }
    }
}
