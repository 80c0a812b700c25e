/*
 * Base view model for browser nodes that wrap an AssetInfo, supplying Explore, Copy and Move
 * context-menu commands. The constructor uses the asset's display name and file path as Name and
 * UniqueIdentifier, and subscribes the derived class's theme handler. The Copy and Move commands
 * do not act directly: they post messages through FactoryCore.Messenger. The static constructor
 * routes those messages to the static ExecuteCopyAssetCommand and ExecuteMoveAssetCommand, so the
 * transfer dialog is opened from one place. Before showing the dialog, copy first downloads a
 * server asset-chain family that is neither Live nor has UnpublishedChanges.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Media;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;
using Trace = System.Diagnostics.Trace;
using Autodesk.Factory.Core.Analytics;
using Autodesk.Factory.Core.Wpf.Themes;
using Autodesk.Factory.Core.AssetService.Utility;
using System.IO;
using Autodesk.Factory.Core.AssetBrowser.Views;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
using Autodesk.Factory.Core.Properties;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    public abstract class AssetInfoViewModel : BrowserNodeViewModel
    {
        /// <summary>
        /// Call when the theme is changed
        /// To update the Cloud State Image Source
        /// </summary>
        protected abstract void CurrentTheme_ThemeChanged(object sender, EventArgs e);

        /// <summary>
        /// The Copy and Move menu items of every node send these messages; they open the dialog once.
        /// </summary>
        static AssetInfoViewModel()
        {
            // Registration happens once per type, not per instance, so each message reaches one
            // handler however many nodes exist; DoCopyCommand and DoMoveCommand send the node
            // itself with the message.
            FactoryCore.Messenger.Register<AssetInfoViewModel>("ExecuteCopyAssetCommand", ExecuteCopyAssetCommand);
            FactoryCore.Messenger.Register<AssetInfoViewModel>("ExecuteMoveAssetCommand", ExecuteMoveAssetCommand);
        }

        public AssetInfoViewModel(AssetInfo assetInfo, BrowserNodeViewModel parent)
            : base(parent, assetInfo, null, false)
        {
            // With a null assetInfo, Name and UniqueIdentifier keep their base defaults and the
            // AssetInfo property returns null.
            if (assetInfo != null)
            {
                this.Name = assetInfo.DisplayName;
                this.UniqueIdentifier = assetInfo.FilePath;
            }

            // Register Theme Changed Event Handler for Dynamic Theme Switch
            PaletteThemes.CurrentTheme.ThemeChanged += CurrentTheme_ThemeChanged;
            // Explore starts enabled, while EnableCopyAssetContextMenu and
            // EnableMoveAssetContextMenu stay false until a caller sets them.
            this.IsDesktopApplication = true;
            this.EnableExploreContextMenuCommand = true;
        }

        /// <summary>
        ///   Gets the status of the family. 
        /// </summary>
        public virtual string FamilyStatus
        {
            get
            {
                return String.Empty;
            }
        }
        public bool IsDesktopApplication
        {
            get;
            set;
        }
        public bool EnableCopyAssetContextMenu
        {
            get;
            set;
        }
        public bool EnableMoveAssetContextMenu
        {
            get;
            set;
        }

        /// <summary>
        /// Move and Copy items need both their enable flag and the CanBeMoved or CanBeCopied check;
        /// Explore needs only its flag, and whether it runs is left to CanExploreCommandExecute.
        /// </summary>
        protected override void AddContextMenuItems(ContextMenuItemCollection items)
        {
            base.AddContextMenuItems(items);
            if (EnableExploreContextMenuCommand)
            {
                items.Add(
                    BrowserResources.IDS_ASSETBROWSER_CONTEXTMENU_EXPLORE,
                    ExploreCommand,
                    string.Empty,
                    false);
            }

            if (EnableMoveAssetContextMenu && CanBeMoved)
            {
                items.Add(Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources.ContextMenuItem_AssetMove, MoveCommand, string.Empty, false);
            }

            if (EnableCopyAssetContextMenu && CanBeCopied)
            {
                items.Add(Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources.ContextMenuItem_AssetCopy, CopyCommand, string.Empty, false);
            }
        }

        public AssetInfo AssetInfo
        {
            get
            {
                // Null when the node's data object is not an AssetInfo.
                return this.DataObject as AssetInfo;
            }
        }

        public virtual ImageSource CloudStateImageSource
        {
            get { return null; }
        }

        public bool EnableExploreContextMenuCommand
        {
            get;
            set;
        }

        public ICommand ExploreCommand
        {
            // A new command object is built on every get, so bindings receive a fresh instance
            // each time; the string tags the action for analytics recording.
            get { return new RelayCommandWithAnalyticsRecording(DoExploreCommand, CanExploreCommandExecute, "ExploreAssetLocation"); }
        }

        protected ICommand CopyCommand
        {
            get { return new RelayCommandWithAnalyticsRecording(DoCopyCommand, "CopyAsset"); }
        }

        protected ICommand MoveCommand
        {
            get { return new RelayCommandWithAnalyticsRecording(DoMoveCommand, "MoveAsset"); }
        }

        void DoExploreCommand()
        {
            // Both files and folders can be explored; a path that exists as neither is reported
            // through ErrorReporter instead of launching Explorer.
            if (File.Exists(this.AssetInfo.FilePath) || Directory.Exists(this.AssetInfo.FilePath))
            {
                try
                {
                    string argumentsFormat = "\"{0}\"";
                    if (File.Exists(this.AssetInfo.FilePath))
                    {
                        // For a file, Explorer opens its folder with the file selected, e.g.
                        // C:\a\b.txt becomes /e,/select,"C:\a\b.txt"; a folder path is passed only
                        // quoted and opened directly.
                        argumentsFormat = "/e,/select,\"{0}\"";
                    }

                    string arguments = string.Format(CultureInfo.InvariantCulture, argumentsFormat, this.AssetInfo.FilePath);
                    System.Diagnostics.Process.Start("explorer.exe", arguments);
                }
                catch (Win32Exception ex)
                {
                    // Only a Win32Exception from starting the process is caught and reported with
                    // the path and the exception message.
                    string assetBrowserExploreFailed = string.Format(CultureInfo.CurrentCulture, BrowserResources.AssetBrowserExploreFailed, this.AssetInfo.FilePath, ex.Message);
                    ErrorReporter.Reporter.ReportError(Autodesk.Factory.Core.Properties.Resource.IDS_FACTORY_CORE_ERROR_TITLE, assetBrowserExploreFailed, string.Empty);
                }
            }
            else
            {
                string msg = string.Format(CultureInfo.CurrentCulture, BrowserResources.IDS_EXPLORER_PATH_NOTEXISTED, this.AssetInfo.FilePath);
                ErrorReporter.Reporter.ReportError(Autodesk.Factory.Core.Properties.Resource.IDS_FACTORY_CORE_ERROR_TITLE, msg, string.Empty);
            }
        }

        void DoCopyCommand()
        {
            // The node itself is the message payload, so the handler registered in the static
            // constructor acts on this node.
            FactoryCore.Messenger.NotifyColleagues("ExecuteCopyAssetCommand", null, this);
        }

        void DoMoveCommand()
        {
            FactoryCore.Messenger.NotifyColleagues("ExecuteMoveAssetCommand", null, this);
        }

        public static void ExecuteCopyAssetCommand(AssetInfoViewModel targetAssetInfoVM)
        {
            try
            {
                // Nodes without an AssetInfo are ignored.
                if (targetAssetInfoVM == null || targetAssetInfoVM.AssetInfo == null)
                {
                    return;
                }

                // The download blocks until it finishes, before the dialog is shown.
                DownloadAssetChainForCopy(targetAssetInfoVM);

                TransferAssetView.ShowTransferDialog(targetAssetInfoVM, new CopyAssetHandler(targetAssetInfoVM.AssetInfo));
            }
            catch (Exception e)
            {
                // Exceptions from the download or the dialog are only written to Trace; the user
                // sees no error.
                Trace.WriteLine("Exception - Download Asset '" + targetAssetInfoVM.AssetInfo.Id + "' failed " +
                    " due to " + e.ToString() + " ");
            }
        }

        /// <summary>
        /// Downloads only when the data object is a ServerFamily marked as an asset chain whose
        /// LiveState is neither Live nor UnpublishedChanges; every other case returns without work.
        /// </summary>
        private static void DownloadAssetChainForCopy(AssetInfoViewModel targetAssetInfoVM) 
        {
            Family family = targetAssetInfoVM.DataObject as Family;
            if (family == null)
            {
                return;
            }

            if (!family.IsAssetChain)
            {
                return;
            }

            var serverFamily = family as ServerFamily;
            if (serverFamily == null)
            {
                return;
            }

            if (serverFamily.LiveState == LiveState.Live || serverFamily.LiveState == LiveState.UnpublishedChanges)
            {
                return;
            }

            // The single family is wrapped in a list, and its name and the Downloading resource
            // text are passed for the progress display.
            FamiliesDownloaderWithProgressBar downloader = new FamiliesDownloaderWithProgressBar(new List<ServerFamily>() { serverFamily }, Autodesk.Factory.Core.Properties.Resource.TransferAsset_ProgressView_Downloading, serverFamily.Name);
            downloader.DownloadSyncWithProgressBar();
        }

        public static void ExecuteMoveAssetCommand(AssetInfoViewModel targetAssetInfoVM)
        {
            if (targetAssetInfoVM == null)
            {
                return;
            }

            // Move does no pre-download; it opens the same dialog with a MoveAssetHandler instead
            // of a CopyAssetHandler.
            TransferAssetView.ShowTransferDialog(targetAssetInfoVM, new MoveAssetHandler(targetAssetInfoVM.AssetInfo));
        }

        internal virtual bool CanBeMoved
        {
            get
            {
                if (this.DataObject == null)
                {
                    return false;
                }

                var assetInfo = this.DataObject as AssetInfo;
                if (assetInfo == null || assetInfo.DataAdapter == null || assetInfo.DataAdapter.AssetDataSource == null)
                {
                    return false;
                }

                // Move is offered only when the asset's data source reports itself writable; a
                // missing adapter or data source counts as not movable.
                return assetInfo.DataAdapter.AssetDataSource.IsWritable;
            }
        }

        internal virtual bool CanBeCopied
        {
            get
            {
                if (this.DataObject == null)
                {
                    return false;
                }

                // Copy needs only an AssetInfo data object, not a writable source.
                if (!(this.DataObject is AssetInfo))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// These are virtual hooks for derived classes: here Explore is always executable, status
        /// updates do nothing and the transfer pre-check always passes.
        /// </summary>
        protected virtual bool CanExploreCommandExecute()
        {
            return true;
        }

        internal virtual void OnUpdateStatus()
        {
        }

        public virtual DateTime DateModified { get; protected set; }

        internal virtual bool TransferPreCheck()
        {
            return true;
        }
    }
}
