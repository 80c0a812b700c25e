/*
 * Presents a server-backed asset family in the asset browser, adding cloud sync state, download
 * and delete behaviour on top of FamilyViewModel. The constructor subscribes to the current
 * theme's ThemeChanged event and the family's LiveStateUpdated event. Each live state change
 * re-raises property-changed notifications for the state icon, tooltip, badge, context menus and
 * properties so the view reads them again. The state icon is picked from LiveState, with download
 * progress split into eight steps while updating. Thumbnails come from the base loader first; if
 * that yields nothing, one background download is started and its result is applied on the UI
 * thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.Images;
using Autodesk.Factory.Core.Analytics;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Wpf.Themes;
using Autodesk.Factory.Utils.Misc;
using Autodesk.Factory.Web.Storage.CaaS;
using Family = Autodesk.Factory.Core.AssetService.Objects.Family;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    internal class CloudFamilyViewModel : FamilyViewModel
    {
        /// <summary>
        /// Set when the first background thumbnail download starts and never cleared, so each view
        /// model tries that download at most once.
        /// </summary>
        bool thumbnailDownloadStarted;

        public CloudFamilyViewModel(Family family, BrowserNodeViewModel parent)
            : base(family, parent)
        {
            PaletteThemes.CurrentTheme.ThemeChanged += CurrentTheme_ThemeChanged;
            CloudFamily.LiveStateUpdated += CloudFamily_LiveStateUpdated;
        }

        public override Visibility CloudStateIconVisibility
        {
            get
            {
                //Only display Cloud sync state for the Desktop
                if (Family.FamilyType != FamilyType.CLOUD || !IsDesktopApplication)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Appends one download entry after the base items; its label names an update when
        /// LiveState is NEW_VERSION, and CanDoDownloadAssetCommand disables it while the family is
        /// READY or UPDATING.
        /// </summary>
        protected override void AddContextMenuItems(ContextMenuItemCollection items)
        {
            base.AddContextMenuItems(items);

            // Adds a separator only when the base menu already has entries, so the menu never
            // starts with one.
            if (items.Any())
            {
                items.AppendSeparator();
            }

            var header = CloudFamily.LiveState == LiveState.NEW_VERSION
                ? BrowserResources.IDS_ASSETBROWSER_CONTEXTMENU_CLOUDUPDATE
                : BrowserResources.IDS_ASSETBROWSER_CONTEXTMENU_DOWNLOADASSET;

            items.Add(header, 
                new RelayCommandWithAnalyticsRecording(DoDownloadAssetCommand, CanDoDownloadAssetCommand, "DownloadCloudAsset"),
                "",
                false);
        }

        /// <summary>
        /// Null when the wrapped Family is not a ServerFamily.
        /// </summary>
        private ServerFamily CloudFamily { get { return Family as ServerFamily; } }

        /// <summary>
        /// Exploring is allowed for READY and NEW_VERSION families, and also when the family itself
        /// is ready to use even though a family it references is missing.
        /// </summary>
        protected override bool CanExploreCommandExecute()
        {
            if (Family.LiveState == LiveState.READY ||
                Family.LiveState == LiveState.NEW_VERSION)
            {
                return true;
            }

            if (Family.IsSelfReadyToUse &&
                 Family.IsAnyReferencedFamilyMissing)
            {
                return true;
            }

            return false;
        }

        protected override MessageBoxResult ShowDeleteAlertDialog()
        {
            return FactoryCore.DialogService.ShowMessageBox(this,
                BrowserResources.UserCloudFamilyDeleteAlert,
                BrowserResources.UserCloudFamilyDeleteConfirmTitle,
                MessageBoxButton.YesNo,
                MessageBoxImage.Exclamation,
                MessageBoxResult.None);
        }
        
        /// <summary>
        /// Calls DownloadAsync without waiting on it here, so the command returns at once.
        /// </summary>
        void DoDownloadAssetCommand()
        {
            if (Family == null)
                return;
            CloudFamily.DownloadAsync();
        }

        internal override void OnUpdateStatus()
        {
            // Reuses the live-state handler with null arguments to refresh every bound property
            // and, when READY, the thumbnail.
            CloudFamily_LiveStateUpdated(null, null);
        }

        void CloudFamily_LiveStateUpdated(object sender, EventArgs e)
        {
            // Property names are passed as strings, so they must match the property names the view
            // binds to.
            OnPropertyChanged("CloudStateImageSource");
            OnPropertyChanged("ToolTip");
            OnPropertyChanged("iAssetIndicatorVisibility");
            OnPropertyChanged("BadgeIconNumber");
            OnPropertyChanged("ContextMenus");
            OnPropertyChanged("FamilyStatus");
            OnPropertyChanged("ItemProperties");

            if (CloudFamily.LiveState == LiveState.READY)
                SetImageSource(null); // to force reload thumbnail
        }

        public override ImageSource CloudStateImageSource
        {
            get
            {
                return CloudStatusImageSource();
            }
        }

        ImageSource CloudStatusImageSource()
        {
            // Cloud State is only valid for the Personal cloud asset
            if (Family.FamilyType != FamilyType.CLOUD)
                return null;

            // The icon is built for the current theme's dark or light palette, which is why a
            // theme change re-raises CloudStateImageSource.
            return ImageUtil.GetIconImageSource(GetFamilyStateIcon(), IconSize.Large, PaletteThemes.CurrentTheme.IsDark);
        }

        IconResource GetFamilyStateIcon()
        {
            switch (Family.LiveState)
            {
                case LiveState.READY:
                    return IconResource.FamilyReady;

                case LiveState.ON_SERVER:
                    return IconResource.FamilyAvailable;

                case LiveState.NEW:
                    return IconResource.FamilyIsNew;

                case LiveState.NEW_VERSION:
                    return IconResource.FamilyIsUpdated;

                case LiveState.UPDATING:
                    // DownloadProgress is scaled to eight steps and truncated: 0.5 gives 4 and
                    // FamilyDownloading_4, anything under 0.125 gives 0 and the available icon,
                    // and 1.0 gives 8 and the ready icon.
                    int percent = (int)(((ServerFamily) Family).DownloadProgress * 8d);
                   
                    switch(percent)
                    {
                        case 0:
                            return IconResource.FamilyAvailable;
                        case 8:
                            return IconResource.FamilyReady;
                        default:
                            // Steps 1 to 7 map to FamilyDownloading_1 onwards, so these IconResource
                            // members must stay consecutive and in this order.
                            return IconResource.FamilyDownloading_1 + percent - 1;
                    }

                default:
                    // A state with no icon asserts in debug builds and falls through to
                    // IconResource.None.
                    Debug.Assert(false, string.Format("Unexcepted family state:{0}", Family.LiveState));
                    break;

            }

            return IconResource.None;
        }

        /// <summary>
        /// Deletion needs a CloudFamily whose Availability is not ALUMNI and which IsMyAsset
        /// reports as the user's own.
        /// </summary>
        protected override bool CanDelete(Family family)
        {
            CloudFamily cloudFamily = family as CloudFamily;
            if (cloudFamily == null)
                return false;

            if (cloudFamily.Availability == CaasAvailabilityType.ALUMNI)
                return false;

            return IsMyAsset;
        }

        /// <summary>
        /// A failure for a family that is not a CloudFamily produces no message; otherwise the
        /// exception text is traced and the caller's message is shown in an error box.
        /// </summary>
        protected override void ShowDeleteFailMessage(Family family, string failedMessage, Exception ex)
        {
            var cloudFamily = family as CloudFamily;
            if (cloudFamily == null)
                return;
            
            Trace.WriteLine(string.Format("Delete cloud family:{0} failed due to: {1}",cloudFamily.Id, ex.Message));
            FactoryCore.DialogService.ShowMessageBox(this, failedMessage, BrowserResources.CloudFamilyDeleteFailedTitle,
                MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Disabled while the family is READY or UPDATING; every other state, including
        /// NEW_VERSION, allows a download.
        /// </summary>
        protected virtual bool CanDoDownloadAssetCommand()
        {
            switch (Family.LiveState)
            {
                case LiveState.READY:
                case LiveState.UPDATING:
                    return false;
                    
            }

            return true;
        }

        /// <summary>
        /// Tries the base loader first; on a miss it returns null and starts the background
        /// download, whose result later replaces the image through SetImageSource.
        /// </summary>
        protected override ImageSource LoadImageSource()
        {
            ImageSource image = base.LoadImageSource();
            if (image != null)
                return image;

            if (!thumbnailDownloadStarted)
            {
                StartDownloadThumbnail();
            }

            return null;
        }

        void StartDownloadThumbnail()
        {
            thumbnailDownloadStarted = true;

            // Captured before the task starts so the continuation runs on the calling thread's
            // synchronization context, where SetImageSource can update bindings; this throws if
            // the caller has no synchronization context.
            var autoSchedulerContext = TaskScheduler.FromCurrentSynchronizationContext();

            // DownloadThumbnail runs on a thread-pool thread and yields the MemoryStream that the
            // continuation decodes.
            var thumbnailTask = System.Threading.Tasks.Task.Factory.StartNew(CloudFamily.DownloadThumbnail);

            thumbnailTask.ContinueWith(ThumbnailDownloadCompleted, autoSchedulerContext);
        }

        void ThumbnailDownloadCompleted(Task<MemoryStream> downloadTask)
        {
            try
            {
                // If decoding throws NotSupportedException, the exception is swallowed and the
                // thumbnail stays unset.
                ImageSource image = BitmapUtil.LoadFromStream(downloadTask.Result);
                SetImageSource(image);
            }
            catch (NotSupportedException)
            {
            }
        }

        /// <summary>
        /// Re-raises only CloudStateImageSource, whose icon depends on whether the theme is dark.
        /// </summary>
        protected override void CurrentTheme_ThemeChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("CloudStateImageSource");
        }
    }
}
