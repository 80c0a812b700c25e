/*
 * Two enumerations: icon identifiers, with None as the zero default and seven FamilyDownloading
 * members numbered in sequence, and icon sizes ordered from Small (0) to Thumbnail (4).
 */
using System.Reflection;
namespace Autodesk.Factory.Core.Images
{
    [Obfuscation]
    public enum IconResource
    {
        None,
        CloudContentDisabled,
        CloudContentDisconnected,
        CloudContentEnabled,
        CloudContentInitializing,
        FamilyAvailable,
        FamilyDownloading_1,
        FamilyDownloading_2,
        FamilyDownloading_3,
        FamilyDownloading_4,
        FamilyDownloading_5,
        FamilyDownloading_6,
        FamilyDownloading_7,
        FamilyIsNew,
        FamilyIsUpdated,
        FamilyReady,
        LayoutBrowser,
    }

    public enum IconSize
    {
        Small,
        Large,
        ExtraLarge,
        Jumbo,
        Thumbnail
    }
}
