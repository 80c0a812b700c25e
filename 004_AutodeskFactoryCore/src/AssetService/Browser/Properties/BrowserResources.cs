using Res = Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources;

namespace Autodesk.Factory.Core.AssetService.Browser.Properties
{
    /// <summary>
    /// The asset-service browser's messages, which AssetBrowserUtils reads under its
    /// Properties alias; the texts are the part's own BrowserResources.
    /// </summary>
    public static class BrowserResources
    {
        public static string TransferCategory_DuplicateName => Res.TransferCategory_DuplicateName;

        public static string TransferCategory_To_Subcategory => Res.TransferCategory_To_Subcategory;

        public static string TransferFamily_DuplicateName => Res.TransferFamily_DuplicateName;
    }
}
