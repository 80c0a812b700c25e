namespace navisworks.factory.plugin.Utils
{
    /// <summary>
    /// Names of the user-defined property categories and properties the plug-in keeps its data in on
    /// model items: each entity serialized (Base64) in a property of a category of its own, all of
    /// one class name.
    /// </summary>
    public static class FactoryPropertyConstants
    {
        public const string FactoryPropertyCategory_ClassName = "LcFactoryData";
        public const string FactoryPropertyCategory_Name = "Factory";

        public const string FactoryPropertyCategory_AssetInstance_DisplayName = "Factory Asset Instance";
        public const string FactoryProperty_AssetInstance_DisplayName = "Asset Instance Data";

        public const string FactoryPropertyCategory_PointCloud_DisplayName = "Factory Point Cloud";
        public const string FactoryProperty_PointCloud_DisplayName = "Point Cloud Data";

        public const string FactoryPropertyCategory_DWGUnderlay_DisplayName = "Factory DWG Underlay";
        public const string FactoryProperty_DWGUnderlay_DisplayName = "DWG Underlay Data";

        public const string FactoryDesignDataCategory_DisplayName = "Factory Design Data";
        public const string FactoryProperty_DesignData = "Design Data";
        public const string FactoryProperty_InternalName = "LcFactoryDataValue";

        public const string FactoryProperty_GlobalId = "Global Id";
        public const string FactoryProperty_AcadHandlerId = "AutoCAD Handle";
        public const string FactoryProperty_InvRefKeyId = "Inventor Reference Key";
    }
}
