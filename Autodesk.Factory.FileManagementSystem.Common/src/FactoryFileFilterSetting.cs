namespace Autodesk.Factory.FileManagementSystem.Common
{
    /// <summary>
    /// Which files a collection takes in, and whether missing ones are fetched first.
    /// </summary>
    public class FactoryFileFilterSetting
    {
        public bool IncludePrimaryFile { get; set; } = true;

        public bool IncludeLinkedFile { get; set; } = true;

        public bool RetrieveMissingFile { get; set; }
    }
}
