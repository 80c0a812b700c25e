using System;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Factory.Core.AssetService.Adapters;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>
    /// What categories and families share: names, where they are on disk and which data source
    /// holds them.
    /// </summary>
    public abstract class AssetInfo
    {
        private readonly AssetDataAdapter m_dataAdapter;

        protected AssetInfo()
        {
        }

        /// <summary>For assets that belong to an adapter before they are in a data source.</summary>
        protected AssetInfo(AssetDataAdapter dataAdapter)
        {
            m_dataAdapter = dataAdapter;
        }

        [XmlAttribute]
        public Guid Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string DisplayName { get; set; }

        /// <summary>The file or folder that stands for the asset; the browser's node id.</summary>
        [XmlIgnore]
        public virtual string FilePath { get; set; }

        [XmlIgnore]
        public virtual string DirectoryPath { get; set; }

        [XmlIgnore]
        public AssetDataSource DataSource { get; set; }

        [XmlIgnore]
        public AssetDataAdapter DataAdapter
        {
            get { return m_dataAdapter ?? DataSource?.DataAdapter; }
        }

        /// <summary>The item has a usable local path; a server item's folder need not exist before it is downloaded.</summary>
        public bool IsPathValid()
        {
            return !string.IsNullOrEmpty(DirectoryPath) && DirectoryPath.IndexOfAny(Path.GetInvalidPathChars()) < 0;
        }

        public override string ToString()
        {
            return DisplayName ?? Name;
        }
    }
}
