using Autodesk.Factory.FileManagementSystem.Common.Interface;

namespace Autodesk.Factory.FileManagementSystem.Common
{
    /// <summary>
    /// Sniffer of the layout data file; a data file references no other file.
    /// </summary>
    internal class DataFileReferenceSniffer : IFileReferenceSniffer
    {
        public string SnifferName { get { return "LayoutData"; } }

        public string HandleExt { get { return FactoryFileManagementSystem.DATA_FILE_EXT; } }

        public LayoutFileType HandleLayoutFileType { get { return LayoutFileType.DATA; } }

        public ManagedFileNode CollectRelatedFileNodes(string localFilePath, FactoryFileFilterSetting filterSetting)
        {
            return new ManagedFileNode() { LocalFilePath = localFilePath, FactoryFileType = FactoryFileType.DATA };
        }
    }
}
