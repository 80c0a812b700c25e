/*
 * Runs the multi-page wizard that creates or edits an asset chain, and then publishes the result.
 * Every page shares one AssetChainBuilderModel. Navigation moves an index over a page list that is
 * fixed when the object is built, and each move raises change notifications for all values derived
 * from that index. Publish runs its steps in a set order. Each step writes into a temporary folder
 * that is created on the first read of SourceDirectory, the folder is then handed to the
 * category's data source, and the last step deletes it.
 */
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.View;
using Autodesk.Factory.Core.AssetChaining.Lightweight;
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Core.AssetChaining.Util;
using Autodesk.Factory.Core.AssetService;
using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.AssetService.Browser.Utilities;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetService.Utility;
using Autodesk.Factory.Core.Data;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Utils;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
using Autodesk.Factory.Web.Storage;
using Autodesk.Factory.Web.Storage.CaaS;
using Autodesk.Factory.Web.Storage.Utils;

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel
{
    public class AssetChainBuilderViewModel : ObservableObject
    {
        /// <summary>
        /// Set once in the constructor and used by IsLastPage and by the clamp in GoNextPage.
        /// </summary>
        private int _pageCount;
        /// <summary>
        /// Zero-based index into _pages, and the single source of CurrentPage, IsLastPage and
        /// button state.
        /// </summary>
        private int _currentIndex;
        private AssetChainBuilderModel _dataModel;
        private List<Autodesk.Factory.Core.AssetBrowser.AssetChaining.View.AssetChainPageBase> _pages;

        private string _sourceDirectory;

        /// <summary>
        /// Takes a page's help context ID and a flag, and returns the help URL shown for that page.
        /// </summary>
        private Func<string, bool, string> _helpUrlResolver;

        private const string FAMILY_XML_NAME = "family.xml";

        /// <summary>
        /// Both arguments are required. The summary page also receives this view model.
        /// </summary>
        public AssetChainBuilderViewModel(AssetChainBuilderModel dataModel, Func<string, bool, string> helpUrlResolver)
        {
            this._currentIndex = 0;
            this._dataModel = dataModel ?? throw new ArgumentNullException("dataModel");
            this._helpUrlResolver = helpUrlResolver ?? throw new ArgumentNullException("helpUrlResolver");

            this._pages = new List<Autodesk.Factory.Core.AssetBrowser.AssetChaining.View.AssetChainPageBase>();
            this._pages.Add(new AssetChainBasicPage(this._dataModel));
            this._pages.Add(new StraightSegmentSettingsPage(this._dataModel));
            this._pages.Add(new TurnSegmentSettingsPage(this._dataModel));
            // SaveLocationPage exists only when creating, so create mode has five pages and edit
            // mode four. Every page after it sits one index lower in edit mode, which matters to
            // GoToPage because it uses its enum value directly as an index.
            if (!this._dataModel.IsEditModel)
            {
                this._pages.Add(new SaveLocationPage(this._dataModel));
            }
            this._pages.Add(new AssetChainSummaryPage(this._dataModel, this));
            this._pageCount = this._pages.Count;
        }

        public bool IsEdit { get => this._dataModel.IsEditModel; }

        public string Title
        {
            get
            {
                return this._dataModel.IsEditModel
                      ? AssetBrowser.Properties.BrowserResources.AssetChainBuilder_Title_Edit
                      : AssetBrowser.Properties.BrowserResources.AssetChainBuilder_Title_New;
            }
        }

        public bool IsBackButtonEnable { get { return this._currentIndex > 0; } }

        public string NextButtonText
        {
            get
            {
                if (this.IsLastPage)
                {
                    return (this._dataModel.IsEditModel
                        ? AssetBrowser.Properties.BrowserResources.AssetChainBuilder_Button_Save
                        : AssetBrowser.Properties.BrowserResources.AssetChainBuilder_Button_Finish);
                }
                return AssetBrowser.Properties.BrowserResources.AssetChainBuilder_Button_Next;
            }
        }

        /// <summary>
        /// With five pages the last index is 4, and with four pages it is 3.
        /// </summary>
        public bool IsLastPage { get { return this._currentIndex == this._pageCount - 1; } }

        public Page CurrentPage { get { return this._pages[this._currentIndex]; } }

        public string CurrentPageHelpURL
        {
            get
            {
                // Resolves help for whichever page the current index selects, passing true as the
                // flag.
                return this._helpUrlResolver == null ? null : this._helpUrlResolver(this._pages[this._currentIndex].HelpContextID, true);
            }
        }

        public int CurrentPageIndex { get { return this._currentIndex; } }

        /// <summary>
        /// Static, so a toggle carries over to every builder instance in the process and not just
        /// this one.
        /// </summary>
        private static bool _isTipPanelVisible = true;

        public bool IsTipPanelVisible { get { return _isTipPanelVisible; } }

        public string SourceDirectory
        {
            get
            {
                // The folder is created on first read only and then reused, so each Publish step
                // and the cleanup step work in the same folder.
                if (this._sourceDirectory == null)
                {
                    // A new GUID under the system temp path gives a folder name unique to this
                    // view model instance.
                    this._sourceDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                    // In create mode the new family's DirectoryPath points at this folder. An
                    // edited family keeps its existing path.
                    if (!this._dataModel.IsEditModel)
                    {
                        this._dataModel.AssetChainFamily.DirectoryPath = this._sourceDirectory;
                    }
                    // Any existing folder with this name is deleted with its contents before an
                    // empty one is created.
                    if (Directory.Exists(this._sourceDirectory))
                    {
                        Directory.Delete(this._sourceDirectory, true);
                    }
                    Directory.CreateDirectory(this._sourceDirectory);
                }
                return this._sourceDirectory;
            }
        }

        public void ToggleTipsPanel()
        {
            _isTipPanelVisible = !_isTipPanelVisible;
            this.OnPropertyChanged("IsTipPanelVisible");
        }

        /// <summary>
        /// The enum value is cast straight to an index with no range check.
        /// </summary>
        internal void GoToPage(Autodesk.Factory.Core.AssetChaining.Util.AssetChainBuilderPageIndex pageIndex)
        {
            this._currentIndex = (int)pageIndex;
            NotifyPageChanged();
        }

        public void GoNextPage()
        {
            // Stops at the last page: with five pages, calling this at index 4 leaves the index at
            // 4 but still raises notifications.
            ++this._currentIndex;
            if (this._currentIndex >= this._pageCount)
            {
                this._currentIndex = this._pageCount - 1;
            }
            NotifyPageChanged();
        }

        public void GoBackPage()
        {
            // Stops at the first page, so calling this at index 0 leaves the index at 0.
            --this._currentIndex;
            if (this._currentIndex <= 0)
            {
                this._currentIndex = 0;
            }
            NotifyPageChanged();
        }

        public void Publish()
        {
            // Returns silently unless the model, its family and its style are all present.
            if (this._dataModel == null || this._dataModel.AssetChainFamily == null || this._dataModel.AssetChainStyle == null)
            {
                return;
            }

            // Any exception from a step leaves Publish and skips every later step, including the
            // folder cleanup.
            DownloadReferencedFamilies();

            // Runs before the chaining file is written, so the saved style holds the updated turn
            // segments.
            SyncTwoTurnSegments();

            GenerateAssetChainChainingFile();

            GenerateAssetChainFamilyXmlFile();

            CopyAssetChainThumbnailFile();

            CopyAssetChainDWFFile();

            PublishToDestination();

            // Runs last because every earlier step writes into SourceDirectory.
            CleanupAssetFamilyFolder();
        }

        /// <summary>
        /// Gathers the straight family and all turn families. AddFamilyToDownload filters them and
        /// removes duplicates before the downloader runs.
        /// </summary>
        private void DownloadReferencedFamilies()
        {
            List<ServerFamily> toBeDownloadFamilies = new List<ServerFamily>();

            var straightFamily = this._dataModel.AssetChainStyle.GetStraightFamilyFromStyle();
            AddFamilyToDownload(toBeDownloadFamilies, straightFamily);

            var turnFamilies = this._dataModel.AssetChainStyle.GetTurnFamiliesFromStyle();
            foreach (var checkFamily in turnFamilies)
            {
                AddFamilyToDownload(toBeDownloadFamilies, checkFamily);
            }

            var downloader = new FamiliesDownloader(toBeDownloadFamilies, true);
            downloader.Download();
        }

        private void SyncTwoTurnSegments()
        {
            var turnSegmentFromModel = this._dataModel.AssetChainStyle.GetTurnSegmentFromStyle();
            Autodesk.Factory.Core.AssetChaining.Util.LightWeightModelExtension.UpdateTurnSegmentsForStyle(this._dataModel.AssetChainStyle, turnSegmentFromModel);
        }

        private void GenerateAssetChainChainingFile()
        {
            // The style takes the family's name so that the chaining file matches the published
            // family.
            this._dataModel.AssetChainStyle.Name = this._dataModel.AssetChainFamily.Name;

            // The schema version is fixed, and the unit type is written as the name of the
            // family's Unit value.
            var chainingStyles = new ChainingStyles
            {
                SchemaVersion = "1.0000",
                UnitType = this._dataModel.AssetChainFamily.Unit.ToString(),
                ChainingStyle = this._dataModel.AssetChainStyle
            };

            // The chaining file is named by the family's Component value.
            chainingStyles.Save(Path.Combine(this.SourceDirectory, this._dataModel.AssetChainFamily.Component));
        }

        private void GenerateAssetChainFamilyXmlFile()
        {
            // Every publish, edits included, stamps the family with a new GUID version before it
            // is serialized.
            this._dataModel.AssetChainFamily.Version = Guid.NewGuid().ToString();
            DataSerializer<Autodesk.Factory.Core.Data.AssetService.Objects.FamilyData, Family> helper = new FamilySerializer<Family>();
            // The family metadata is always written as family.xml in the source folder.
            helper.Save(this._dataModel.AssetChainFamily, Path.Combine(this.SourceDirectory, FAMILY_XML_NAME));
        }

        private void CopyAssetChainThumbnailFile()
        {
            // The thumbnail comes from the style's straight family. The copy is skipped when there
            // is none.
            var firstStaightFamily = this._dataModel.AssetChainStyle.GetStraightFamilyFromStyle();
            if (firstStaightFamily == null)
            {
                return;
            }

            // File.Copy does not overwrite, so it throws if the target name already exists in the
            // folder.
            File.Copy(firstStaightFamily.ThumbnailFilePath, Path.Combine(this.SourceDirectory, this._dataModel.AssetChainFamily.Thumbnail));
        }

        private void CopyAssetChainDWFFile()
        {
            var firstStaightFamily = this._dataModel.AssetChainStyle.GetStraightFamilyFromStyle();
            if (firstStaightFamily == null)
            {
                return;
            }

            // Copies the straight family's DWF file under the name stored in the family's
            // DwfFileName, and throws the same way if that name exists.
            File.Copy(firstStaightFamily.DwfFilePath, Path.Combine(this.SourceDirectory, this._dataModel.AssetChainFamily.DwfFileName));
        }

        private void PublishToDestination()
        {
            // The dialog title depends on whether an existing chain is being edited or a new one
            // created.
            var progressBar = new ProgressBarUtil(IsEdit
                   ? AssetBrowser.Properties.BrowserResources.AssetChainBuilder_ProcessDialog_Title_Editing
                   : AssetBrowser.Properties.BrowserResources.AssetChainBuilder_ProcessDialog_Title_Creating);

            try
            {
                progressBar.StartProgressDialog();

                var publishOptions = new PublishOptions
                {
                    Availability = this._dataModel.Shared ? CaasAvailabilityType.Public : CaasAvailabilityType.Private,
                    ProductVersions = new[] { Autodesk.Factory.Core.Main.FactoryVersionExtentions.ToPropertyString(FactoryCore.CurrentFileFormatVersion) }
                };

                PublishProcessArg processArg = new PublishProcessArg();
                // The publish call reports progress steps through the dialog's update method.
                processArg.StepForwardProgressHandler = new StepForwardProgressDelegate(progressBar.UpdateProgressDialog);

                // Editing republishes the existing family from the folder. Creating publishes by
                // name to the chosen Destination.
                if (this._dataModel.IsEditModel)
                {
                    this._dataModel.DestinationCategory.DataSource.RepublishAsset(this._dataModel.AssetChainFamily, SourceDirectory, publishOptions, processArg, false);
                }
                else
                {
                    this._dataModel.DestinationCategory.DataSource.PublishAsset(this._dataModel.AssetChainFamily.Name, SourceDirectory, this._dataModel.Destination, publishOptions, processArg);
                }
                // Progress is set to 1 just before the finally block closes the dialog. The dialog
                // also closes if publishing throws.
                progressBar.UpdateProgressDialog(1, null);
            }
            finally
            {
                progressBar.CloseProgressDialog();
            }
        }

        private void CleanupAssetFamilyFolder()
        {
            // SourceDirectory is already set here, so reading it only returns the path and does
            // not create a new folder.
            if (Directory.Exists(SourceDirectory))
            {
                FileUtil.DeleteDirectory(SourceDirectory, true, true);
            }
        }

        /// <summary>
        /// Adds the family only if it is a ServerFamily that is neither deprecated nor deleted and
        /// whose Id is not already listed. For example, a family used for both the straight and the
        /// turn segment is downloaded once.
        /// </summary>
        private void AddFamilyToDownload(List<ServerFamily> toBeDownloadFamilies, Family checkFamily)
        {
            // The as cast yields null for a null input or a local family, and both are skipped.
            ServerFamily toBeChecked = checkFamily as ServerFamily;
            if (toBeChecked == null)
            {
                return;
            }

            if (toBeChecked.LiveState == LiveState.Deprecated)
            {
                return;
            }
            if (toBeChecked.LiveState == LiveState.Deleted)
            {
                return;
            }

            foreach (var checkedItem in toBeDownloadFamilies)
            {
                if (checkedItem.Id == toBeChecked.Id)
                {
                    return;
                }
            }

            toBeDownloadFamilies.Add(toBeChecked);
        }

        /// <summary>
        /// Raises change events for every property computed from _currentIndex, so bound buttons,
        /// help and page content refresh together.
        /// </summary>
        private void NotifyPageChanged()
        {
            this.OnPropertyChanged("IsBackButtonEnable");
            this.OnPropertyChanged("NextButtonText");
            this.OnPropertyChanged("IsLastPage");
            this.OnPropertyChanged("CurrentPageIndex");
            this.OnPropertyChanged("CurrentPage");
            this.OnPropertyChanged("CurrentPageHelpURL");
        }
    }
}
