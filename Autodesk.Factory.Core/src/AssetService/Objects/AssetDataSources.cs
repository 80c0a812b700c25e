using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Factory.Core.Main;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>The data sources an AssetDataService has loaded.</summary>
    public class AssetDataSources
    {
        private readonly List<AssetDataSource> m_sources = new List<AssetDataSource>();

        /// <summary>The kinds that have been loaded (whether or not a source of the kind exists).</summary>
        public DataSourceType LoadedDataSourceType { get; internal set; }

        /// <summary>The sources whose kind is in the mask.</summary>
        public IEnumerable<AssetDataSource> GetDataSourcesByType(DataSourceType dataSourceType)
        {
            lock (m_sources)
            {
                return m_sources.Where(s => (dataSourceType & s.DataSourceType) == s.DataSourceType).ToList();
            }
        }

        /// <summary>All families of the loaded sources.</summary>
        public IEnumerable<Family> AllFamilies
        {
            get
            {
                return GetDataSourcesByType(DataSourceType.All)
                    .Where(s => s.RootCategory != null)
                    .SelectMany(s => s.RootCategory.AllContainingFamilies)
                    .ToList();
            }
        }

        public Family GetFamilyById(Guid id)
        {
            return AllFamilies.FirstOrDefault(f => f.Id == id);
        }

        /// <summary>The family of that id; null when the id is not a GUID or no family has it.</summary>
        public Family GetFamilyById(string id)
        {
            Guid guid;
            return Guid.TryParse(id, out guid) ? GetFamilyById(guid) : null;
        }

        /// <summary>
        /// Tells the browsers that asset paths they hold may no longer be valid (a library was
        /// rebuilt).
        /// </summary>
        public static void NotifyInvalidAssetPath()
        {
            FactoryCore.Messenger.NotifyColleagues(MessengerMessage.AssetLibraryChanged, FactoryCore.AssetDataService);
        }

        internal void Add(AssetDataSource source)
        {
            lock (m_sources) m_sources.Add(source);
        }

        internal List<AssetDataSource> Remove(DataSourceType dataSourceType)
        {
            lock (m_sources)
            {
                var removed = m_sources.Where(s => (dataSourceType & s.DataSourceType) == s.DataSourceType).ToList();
                m_sources.RemoveAll(removed.Contains);
                return removed;
            }
        }
    }
}
