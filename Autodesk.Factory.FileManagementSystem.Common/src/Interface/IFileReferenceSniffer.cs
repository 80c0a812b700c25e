namespace Autodesk.Factory.FileManagementSystem.Common.Interface
{
    /// <summary>
    /// The interface of a component which can analyze a give file and read its' reference (if has)
    /// </summary>
    public interface IFileReferenceSniffer
    {
        /// <summary>
        /// HandleExt is matched case-insensitively against Path.GetExtension, so it must include
        /// the leading dot.
        /// </summary>
        string SnifferName { get; }
        string HandleExt { get; }
        LayoutFileType HandleLayoutFileType { get; }

        /// <summary>
        /// May return null; the provider then treats the file as uncollectable.
        /// </summary>
        ManagedFileNode CollectRelatedFileNodes(string localFilePath, FactoryFileFilterSetting filterSetting);
    }

    public enum LayoutFileType
    {
        CAD,
        DATA
    }
}
