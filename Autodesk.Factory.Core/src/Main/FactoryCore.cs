using System;
using Autodesk.Factory.AirLook;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Events;
using Autodesk.Factory.Core.Wpf.Dialogs;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

namespace Autodesk.Factory.Core.Main
{
    /// <summary>The program's shared services.</summary>
    public static class FactoryCore
    {
        private static readonly Lazy<AssetDataService> s_assetDataService = new Lazy<AssetDataService>(() => new AssetDataService());

        /// <summary>The version of the layout and asset formats this program writes and reads.</summary>
        public static readonly Version CurrentFileFormatVersion = new Version(1, 0);

        public static Messenger Messenger { get; } = new Messenger();

        public static DialogService DialogService { get; } = new DialogService();

        /// <summary>The events of the asset browser palette (selection, preview, placement).</summary>
        public static BrowserEvents AssetBrowserEvents { get; } = new BrowserEvents("AssetBrowser");

        public static AssetDataService AssetDataService
        {
            get { return s_assetDataService.Value; }
        }

        /// <summary>The Inventor Server of the hosting program, where it has one; null otherwise.</summary>
        public static Inventor.InventorServerObject InventorServerObject { get; set; }

        /// <summary>The signed-in user of the online services.</summary>
        public static UserIdentity UserIdentity { get; set; } = AirLookWebServices.UserIdentity;
    }

    public static class FactoryVersionExtentions
    {
        /// <summary>The version as product properties write it: major.minor.</summary>
        public static string ToPropertyString(this Version version)
        {
            return version.ToString(2);
        }
    }
}
