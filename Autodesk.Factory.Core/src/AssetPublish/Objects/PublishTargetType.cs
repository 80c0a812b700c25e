namespace Autodesk.Factory.Core.AssetPublish.Objects
{
    /// <summary>Where an asset is published: a local library, the cloud or the data-management system.</summary>
    public enum PublishTargetType
    {
        Local,
        Factory = Local,
        Cloud,
        DM,
        ViaVault = DM,
    }

    /// <summary>What a publish needs to know before it starts.</summary>
    public class PublishContext
    {
        public PublishInput PublishInput { get; } = new PublishInput();
    }

    public class PublishInput
    {
        /// <summary>Publish to the cloud for everyone, not only for the publisher.</summary>
        public bool Shared { get; set; }

        public PublishTargetType PublishTargetType { get; set; }
    }

    /// <summary>The outcome of the checks a library makes before a publish; the first failure is named.</summary>
    public enum PublishAssetCheckResult
    {
        OK,
        IsVaultNotConnected,
        IsValidVaultForAsset,
        IsPublishAssetAllowed,
        IsFamilyReadyForPublish,
        IsConnectorClassReadyForPublish,
    }
}
