namespace Autodesk.Factory.Core.Main
{
    /// <summary>Names of the asset data messages sent through the messenger.</summary>
    public static class MessengerMessage
    {
        /// <summary>
        /// Each value equals its constant's name. Senders and listeners match on the string, so
        /// both must use the same constant, and changing a value breaks listeners that still use
        /// the old text.
        /// </summary>
        public const string AssetLibraryChanged = "AssetLibraryChanged";
        public const string CloudAssetsMerged = "CloudAssetsMerged";
        public const string FamilyStatusUpdated = "FamilyStatusUpdated";
        public const string CloudFamilyDownloadProgressUpdated = "CloudFamilyDownloadProgressUpdated";
        public const string CategoryStatusUpdated = "CategoryStatusUpdated";
        public const string NewDataSourceAdded = "NewDataSourceAdded";
        public const string DataSourceRemoved = "DataSourceRemoved";
        public const string CategoryAdded = "CategoryAdded";
        public const string CategoriesAdded = "CategoriesAdded";
        public const string CategoryRemoved = "CategoryRemoved";
        public const string CategoriesRemoved = "CategoriesRemoved";
        public const string FamilyAdded = "FamilyAdded";
        public const string FamiliesAdded = "FamiliesAdded";
        public const string FamilyRemoved = "FamilyRemoved";
        public const string FamiliesRemoved = "FamiliesRemoved";
        public const string FamilyPropertiesUpdated = "FamilyPropertiesUpdated";
        public const string DatamanageSystemStatusChanged = "DatamanageSystemStatusChanged";
    }
}
