namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Autodesk.Factory.Core.Images;
    using Autodesk.Factory.Core.Main;
    using Autodesk.Factory.Core.Misc;
    using Autodesk.Factory.Core.Wpf.Themes;

    using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
    using AssetService.Adapters;
    using AssetService.Objects;
    using Autodesk.Factory.Core.Browser;
    using Settings;
    using Properties = Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources;
    using Wpf.Threading;

    /// <summary>
    /// Toolbar state and commands. Most values are read live from the context or the cloud adapter,
    /// so every change must be followed by the matching OnPropertyChanged calls. Sorting, theme,
    /// cloud status and tooltip changes are raised by hand.
    /// </summary>
    public sealed class ToolBarViewModel : ObservableObject
    {
        #region Members

        // context of asset browser
        private AssetBrowserContext m_assetBrowserContext;

        // enable control refresh or not
        // not allowed to refresh while communicating with server
        private bool m_refreshEnabled = true;

        #endregion

        #region VieModels

        /// <summary>
        /// Initializes a new instance of the ToolButtonViewModel class
        /// </summary>
        /// <param name="assetBrowserContext">context</param>
        public ToolBarViewModel(AssetBrowserContext assetBrowserContext)
        {
            if (assetBrowserContext == null)
            {
                throw new ArgumentNullException("assetBrowserContext");
            }

            // Set before the context field is assigned. The setter raises only notifications that
            // need no context. Refresh starts disabled while cloud content is still initializing.
            IsRefreshEnable = !CloudAssetDataAdapter.CloudContentInitializing;

            m_assetBrowserContext = assetBrowserContext;
            m_assetBrowserContext.PropertyChanged += OnContextPropertyChanged;

            PaletteThemes.CurrentTheme.ThemeChanged += CurrentTheme_ThemeChanged;

            // Each "CloudStatusChanged" message for the context's AssetDataService runs
            // OnCloudStatusChanged.
            FactoryCore.Messenger.Register(
                "CloudStatusChanged",
                m_assetBrowserContext.AssetDataService,
                OnCloudStatusChanged
                );
        }

        #endregion

        #region Public

        /// <summary>
        /// Gets the context
        /// </summary>
        public AssetBrowserContext AssetBrowserContext
        {
            get
            {
                return m_assetBrowserContext;
            }
        }

        #endregion

        #region Navigation Commands

        /// <summary>
        /// Gets the up navigation command for binding
        /// </summary>
        public ICommand UpCommand
        {
            get
            {
                return new RelayCommand(DoUpCommand);
            }
        }

        /// <summary>
        /// perform up navigation
        /// </summary>
        private void DoUpCommand()
        {
            // up to the parent level
            m_assetBrowserContext.NavigateToParentCategory();
        }

        #endregion

        #region Enable / Disable

        /// <summary>
        /// Gets a value indicating whether the up navigation button is enabled
        /// </summary>
        public bool IsUpEnabled
        {
            get
            {
                return m_assetBrowserContext.IsUpEnabled;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the refresh button is enabled
        /// </summary>
        public bool IsRefreshEnable
        {
            get
            {
                return m_refreshEnabled;
            }
            set
            {
                // Notifies only on a real change. RefreshPicture is raised too because its gray
                // state comes from this flag.
                if (m_refreshEnabled != value)
                {
                    m_refreshEnabled = value;
                    OnPropertyChanged("IsRefreshEnable");
                    OnPropertyChanged("RefreshPicture");
                }
            }
        }

        #endregion

        #region View Commands

        /// <summary>
        /// Gets the place group command visibility
        /// </summary>
        public bool ShowInsertGroupCommand
        {
            get
            {
                // The place-group button appears only in the desktop host.
                return AssetBrowserContext.AssetBrowserOptions.IsDesktopApplication;
            }
        }

        /// <summary>
        /// Gets the command to switch into tree view
        /// </summary>
        public ICommand ShowTreeViewCommand
        {
            get
            {
                return new RelayCommand(DoShowTreeViewCommand);
            }
        }

        /// <summary>
        /// process switch to tree view
        /// </summary>
        private void DoShowTreeViewCommand()
        {
            // Goes through the property so the context's ViewType changes and OnViewTypeChanged
            // updates the images.
            TreeViewChecked = true;
        }

        /// <summary>
        /// Gets the command to switch into thumbnail view
        /// </summary>
        public ICommand ShowThumbnailViewCommand
        {
            get
            {
                return new RelayCommand(DoShowThumbnailViewCommand);
            }
        }

        /// <summary>
        /// process switch to thumbnail view
        /// </summary>
        private void DoShowThumbnailViewCommand()
        {
            TreeViewChecked = false;
        }

        #endregion

        #region Refresh Commands

        /// <summary>
        /// Gets the refresh command for binding
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(DoRefreshCommand);
            }
        }

        /// <summary>
        /// refresh view
        /// </summary>
        private void DoRefreshCommand()
        {
            using (new WaitCursor())
            {
                m_assetBrowserContext.Refresh();
            }
        }

        #endregion

        #region Place Commands

        /// <summary>
        /// Gets the place group command for binding
        /// </summary>
        public ICommand PlaceGroupCommand
        {
            get
            {
                return new RelayCommand(DoPlaceGroupCommand);
            }
        }

        /// <summary>
        /// process to place group
        /// </summary>
        private void DoPlaceGroupCommand()
        {
            // notify place group command
            FactoryCore.Messenger.NotifyColleagues("ExecutePlaceGroupCommand");
        }

        #endregion

        #region Sort Commands

        /// <summary>
        /// Gets the first sort by source type menu item process command
        /// </summary>
        public ICommand SortBySourceTypeCommand
        {
            get
            {
                return new RelayCommand(DoSortBySourceType);
            }
        }

        /// <summary>
        /// this method is used to sort by source type
        /// </summary>
        private void DoSortBySourceType()
        {
            using (new WaitCursor())
            {
                // Only the type changes; the current order is kept. The image is raised here
                // because OnContextPropertyChanged does not watch the sort fields.
                m_assetBrowserContext.SetSortOptions(SortType.ByType, m_assetBrowserContext.SortOrder);

                // update image of sort button to corresponding type
                OnPropertyChanged("CurrentSortImage");
            }
        }

        /// <summary>
        /// Gets the first sort by name menu item process command
        /// </summary>
        public ICommand SortByNameCommand
        {
            get
            {
                return new RelayCommand(DoSortByName);
            }
        }

        /// <summary>
        /// sort by name
        /// </summary>
        private void DoSortByName()
        {
            using (new WaitCursor())
            {
                m_assetBrowserContext.SetSortOptions(SortType.ByName, m_assetBrowserContext.SortOrder);

                // update image of sort button to corresponding type
                OnPropertyChanged("CurrentSortImage");
            }
        }

        /// <summary>
        /// Gets the first sort by date menu item process command
        /// </summary>
        public ICommand SortByDateModifiedCommand
        {
            get
            {
                return new RelayCommand(DoSortByDateModified);
            }
        }

        /// <summary>
        /// sort by date modifed
        /// </summary>
        private void DoSortByDateModified()
        {
            using (new WaitCursor())
            {
                m_assetBrowserContext.SetSortOptions(SortType.ByDateModified, m_assetBrowserContext.SortOrder);

                // update image of sort button to corresponding type
                OnPropertyChanged("CurrentSortImage");
            }
        }

        /// <summary>
        /// Gets the second sort by ascending menu item process command
        /// </summary>
        public ICommand SortByAscendingCommand
        {
            get
            {
                return new RelayCommand(DoSortAscending);
            }
        }

        /// <summary>
        /// process sort ascending 
        /// </summary>
        private void DoSortAscending()
        {
            using (new WaitCursor())
            {
                // Only the order changes; the current sort type is kept.
                m_assetBrowserContext.SetSortOptions(m_assetBrowserContext.SortType, SortOrder.Ascending);

                // update image of sort button to corresponding type
                OnPropertyChanged("CurrentSortImage");
            }
        }

        /// <summary>
        /// Gets the second sort by descending menu item process command
        /// </summary>
        public ICommand SortByDescendingCommand
        {
            get
            {
                return new RelayCommand(DoSortDescending);
            }
        }

        /// <summary>
        /// process sort desending command
        /// </summary>
        private void DoSortDescending()
        {
            using (new WaitCursor())
            {
                m_assetBrowserContext.SetSortOptions(m_assetBrowserContext.SortType, SortOrder.Descending);

                // update image of sort button to corresponding type
                OnPropertyChanged("CurrentSortImage");
            }
        }

        /// <summary>
        /// Gets the current sort image for binding
        /// </summary>
        public ImageSource CurrentSortImage
        {
            get
            {
                ImageSource currentSortImage = null;

                SortType sortType = m_assetBrowserContext.SortType;
                SortOrder sortOrder = m_assetBrowserContext.SortOrder;

                // Only name sort shows its direction (A-Z or Z-A). Date and type use one image for
                // both orders, and unknown types get the group image.
                switch (sortType)
                {
                    case SortType.ByName:
                        currentSortImage = sortOrder == SortOrder.Ascending ?
                            ImageUtil.GetImageSource("Sort_AZ.png", PaletteThemes.CurrentTheme.IsDark) :
                            ImageUtil.GetImageSource("Sort_ZA.png", PaletteThemes.CurrentTheme.IsDark);
                        break;
                    case SortType.ByDateModified:
                        currentSortImage = ImageUtil.GetImageSource("Sort_Time.png", PaletteThemes.CurrentTheme.IsDark);
                        break;
                    case SortType.ByType:
                    default:
                        currentSortImage = ImageUtil.GetImageSource("Sort_Group.png", PaletteThemes.CurrentTheme.IsDark);
                        break;
                }

                return currentSortImage;
            }
        }

        #endregion

        #region Tool Tip Commands

        /// <summary>
        /// Gets the toggle tooltip visiblity menu item process command
        /// </summary>
        public ICommand ToggleTooltipVisibilityCommand
        {
            get
            {
                return new RelayCommand(ToggleToolTipVisibility);
            }
        }

        /// <summary>
        /// Process toggle tool tip visibility command
        /// </summary>
        private  void ToggleToolTipVisibility()
        {
            // The new value is the stored setting flipped, so repeated toggles alternate.
            bool shouldShow = !ContentSettings.CurrentSettings.EnableAssetToolTip;
            
            // Update the setting
            ContentSettings.CurrentSettings.SetTooltipVisibilityOptions(shouldShow);

            // Sent with no sender so other views can apply the new tooltip state.
            FactoryCore.Messenger.NotifyColleagues(
                "AssetTooltipVisibilityChanged", sender:null, args:shouldShow);

            // Both images are raised because the binding chooses between them.
            OnPropertyChanged("TooltipsOnPicture");
            OnPropertyChanged("TooltipsOffPicture");
        }

        #endregion

        #region Other Commands

        /// <summary>
        /// Gets or sets a value indicating whether the tree view button is checked
        /// </summary>
        public bool TreeViewChecked
        {
            get
            {
                // Any ViewType other than TreeView reads as unchecked.
                return m_assetBrowserContext.ViewType == ViewType.TreeView;
            }

            set
            {
                // False always maps to ThumbnailView. Dependent images are raised through the
                // context's ViewType notification, not here.
                m_assetBrowserContext.ViewType = value ? ViewType.TreeView : ViewType.ThumbnailView;
                OnPropertyChanged("TreeViewChecked");
            }
        }

        #endregion

        #region Cloud Status Handlers

        /// <summary>
        /// when cloud status changed, refresh display
        /// </summary>
        private void OnCloudStatusChanged()
        {
            // Messages may come from another thread, so the UI update is posted without waiting.
            UISynchronizationContext.Instance.InvokeWithoutBlocking(_UpdateCloudStatusUI);
        }

        /// <summary>
        /// Refresh cloud status
        /// </summary>
        private void _UpdateCloudStatusUI()
        {
            // Re-reads the same flag the constructor uses, so refresh is enabled again once
            // initialization ends.
            IsRefreshEnable = !CloudAssetDataAdapter.CloudContentInitializing;

            // when cloud content status changed, refresh favorite nodes and then go up to the top level
            if (m_assetBrowserContext.FavoriteCategoryViewModel != null)
            {
                // Favorites are reloaded first, then the view jumps to the top category. With no
                // favorites the current category stays.
                m_assetBrowserContext.FavoriteCategoryViewModel.Refresh();

                // we should go up to the top level
                m_assetBrowserContext.CurrentCategoryViewModel = m_assetBrowserContext.TopCategoryViewModel;
            }

            // Both are read straight from CloudAssetDataAdapter, so they are raised here after
            // each status message.
            OnPropertyChanged("CurrentCloudStatus");
            OnPropertyChanged("IsEnableDisableCloudContentCommandVisible");
        }

        #endregion

        #region DataContext Handlers

        /// <summary>
        /// Captures data changed event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        private void OnContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // handle current category
            if (e.PropertyName.Equals("CurrentCategoryViewModel", StringComparison.OrdinalIgnoreCase))
            {
                // The names are exclusive, so return after the category case.
                OnCurrentCategoryViewModelChanged();
                return;
            }

            // handle thumbnail/treeview switching
            if (e.PropertyName.Equals("ViewType", StringComparison.OrdinalIgnoreCase))
            {
                OnViewTypeChanged();
            }
        }

        #endregion

        #region PropertyChangedNotify

        /// <summary>
        /// Notify properties changed when current category view model changed
        /// </summary>
        private void OnCurrentCategoryViewModelChanged()
        {
            OnPropertyChanged("FolderUpPicture");
            // FolderUpPicture grays with IsUpEnabled, so both are raised together.
            OnPropertyChanged("IsUpEnabled");
        }

        /// <summary>
        /// Notify properties changed when view type changed
        /// </summary>
        private void OnViewTypeChanged()
        {
            // Raises everything drawn from ViewType or IsUpEnabled.
            OnPropertyChanged("IsUpEnabled");
            OnPropertyChanged("CurrentViewImage");
            OnPropertyChanged("FolderUpPicture");
            OnPropertyChanged("CurrentSortImage");
        }

        /// <summary>
        /// Handle theme changing
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">theme changing event arguments</param>
        private void CurrentTheme_ThemeChanged(object sender, EventArgs e)
        {
            // Raises every theme-dependent picture except the opacity masks.
            OnPropertyChanged("FolderUpPicture");
            OnPropertyChanged("RefreshPicture");
            OnPropertyChanged("PlaceGroupPicture");
            OnPropertyChanged("CurrentViewImage");
            OnPropertyChanged("CurrentSortImage");
            OnPropertyChanged("TooltipsOnPicture");
            OnPropertyChanged("TooltipsOffPicture");
            OnPropertyChanged("CurrentCloudStatus");
        }

        #endregion

        #region Images

        /// <summary>
        /// Gets up navigation image
        /// </summary>
        public BitmapSource FolderUpPicture
        {
            get
            {
                // Returns the grayed image while up is disabled.
                return ImageUtil.GetAutoGrayBitmapSource("FolderUp.png", this.IsUpEnabled, PaletteThemes.CurrentTheme.IsDark);
            }
        }

        /// <summary>
        /// Gets up navigation image opacity mask
        /// </summary>
        public ImageBrush FolderUpOpacityMask
        {
            get
            {
                return ImageUtil.GetImageOpacityMask("FolderUp.png", PaletteThemes.CurrentTheme.IsDark);
            }
        }

        /// <summary>
        /// Gets refresh image
        /// </summary>
        public BitmapSource RefreshPicture
        {
            get
            {
                // Returns the grayed image while refresh is disabled, e.g. during cloud
                // initialization.
                return ImageUtil.GetAutoGrayBitmapSource("Refresh.png", this.IsRefreshEnable, PaletteThemes.CurrentTheme.IsDark);
            }
        }

        /// <summary>
        /// Gets refresh image opacity mask
        /// </summary>
        public ImageBrush RefreshOpacityMask
        {
            get
            {
                return ImageUtil.GetImageOpacityMask("Refresh.png", PaletteThemes.CurrentTheme.IsDark);
            }
        }

        /// <summary>
        /// Gets place group image
        /// </summary>
        public BitmapSource PlaceGroupPicture
        {
            get
            {
                return ImageUtil.GetImageSource("PlaceGroup.png", PaletteThemes.CurrentTheme.IsDark);
            }
        }

        public BitmapSource TooltipsOnPicture
        {
            get
            {
                return ImageUtil.GetImageSource("tooltips_toggle_on_16.png", PaletteThemes.CurrentTheme.IsDark);
            }
        }

        public BitmapSource TooltipsOffPicture
        {
            get
            {
                return ImageUtil.GetImageSource("tooltips_toggle_off_16.png", PaletteThemes.CurrentTheme.IsDark);
            }
        }

        /// <summary>
        /// Gets the current view image
        /// </summary>
        public ImageSource CurrentViewImage
        {
            get
            {
                if (TreeViewChecked)
                {
                    return TreeViewActivatedPicture;
                }

                return ThumbnailViewActivatedPicture;
            }
        }

        private ImageSource ThumbnailViewActivatedPicture
        {
            get
            {
                return ImageUtil.GetImageSource("ThumbnailViewActivated.png", PaletteThemes.CurrentTheme.IsDark);
            }
        }

        private ImageSource TreeViewActivatedPicture
        {
            get
            {
                return ImageUtil.GetImageSource("TreeViewActivated.png", PaletteThemes.CurrentTheme.IsDark);
            }
        }

        #endregion

        #region Cloud Status

        /// <summary>
        /// Gets the current cloud status
        /// </summary>
        public CloudContentConnectionStatus CurrentCloudStatus
        {
            get
            {
                return CloudAssetDataAdapter.CurrentConnectionStatus;
            }
        }

        /// <summary>
        /// Gets the visibility of enable or disable cloud asset 
        /// </summary>
        public bool IsEnableDisableCloudContentCommandVisible
        {
            get
            {
                // Don't show for system assets
                if (AssetBrowserContext.AssetBrowserOptions.OnlyShowSystemAssets)
                {
                    return false;
                }

                // We only support enabling/disabling the cloud for the desktop app
                return AssetBrowserContext.AssetBrowserOptions.IsDesktopApplication && CurrentCloudStatus != CloudContentConnectionStatus.NotSet;
            }
        }

        /// <summary>
        /// Gets the enable disable command
        /// </summary>
        public ICommand EnableDisableCloudContentCommand
        {
            get
            {
                // The command parameter must convert to bool; true enables cloud content.
                return new RelayCommand<bool>(EnableDisableCloudContentExecute);
            }
        }

        /// <summary>
        /// Enables/Disables cloud access.
        /// </summary>
        /// <param name="enable">True to enable cloud content and false to disable cloud content.</param>
        private void EnableDisableCloudContentExecute(bool enable)
        {
            ContentSettings.CurrentSettings.EnableOrDisableCloudContent(enable);
        }

        #endregion

        #region Cloud Queries (open beta)

        /// <summary>
        /// Gets the cloud query list
        /// </summary>
        public IEnumerable<BrowserNodeActionViewModel> CloudQueryViewModels
        {
            get
            {
                // Builds a new list and commands on every get. The 7- and 30-day queries are
                // always present.
                var actionVms = new List<BrowserNodeActionViewModel>{
                    new BrowserNodeActionViewModel {
                        DisplayName = Properties.IDS_ASSETBROWSER_QUERY_NEWADDED_7,
                        ImageSource = ImageUtil.GetIconImageSource(IconResource.FamilyIsNew, IconSize.Large, false),
                        Command = new RelayCommand(() => SearchRecentlyUploadedAssets(days: 7))
                    },
                    new BrowserNodeActionViewModel {
                        DisplayName = Properties.IDS_ASSETBROWSER_QUERY_NEWADDED_30,
                        ImageSource = ImageUtil.GetIconImageSource(IconResource.FamilyIsNew, IconSize.Large, false),
                        Command = new RelayCommand(() => SearchRecentlyUploadedAssets(days: 30))
                    }
                };

                // Add update/download queries if hosted by desktop
                if( AssetBrowserContext.AssetBrowserOptions.IsDesktopApplication )
                {
                    // Update and recently downloaded queries are added only in the desktop host.
                    actionVms.Add( new BrowserNodeActionViewModel {
                        DisplayName = Properties.IDS_ASSETBROWSER_QUERY_UPDATED,
                        ImageSource = ImageUtil.GetIconImageSource(IconResource.FamilyIsUpdated, IconSize.Large, false),
                        Command = new RelayCommand(() => SearchAssetsByLiveState(LiveState.Update))
                    });
                    actionVms.Add( new BrowserNodeActionViewModel{
                        DisplayName = Properties.IDS_ASSETBROWSER_QUERY_RECENTLY_DOWNLOADED,
                        ImageSource = ImageUtil.GetIconImageSource(IconResource.FamilyReady, IconSize.Large, false),
                        Command = new RelayCommand(SearchRecentlyDownloadedAssets)
                    });
                }

                return actionVms;
            }
        }

        /// <summary>
        /// Searches for family nodes that were created recently
        /// </summary>
        /// <param name="days">Number of days since creation to include in the query</param>
        private void SearchRecentlyUploadedAssets(int days)
        {
            using (new WaitCursor())
            {
                // Gets a list of family nodes created in the past X days
                DateTime startDate = DateTime.Now.AddDays(-1 * days);
                // Uses local time. For example, days 7 at noon on the 20th gives noon on the 13th.
                var searchResult = FactoryCore.AssetDataService.SearchResult(startDate);

                // Newest modification first; newSearch replaces the previous results.
                m_assetBrowserContext.PopulateSearchedAssets(
                    from f in searchResult
                    orderby f.TimeLastModifiedUtc descending
                    select f,
                    showSearchResult: true);
            }
        }

        /// <summary>
        /// Searches for family nodes that were downloaded recently
        /// </summary>
        private void SearchRecentlyDownloadedAssets()
        {
            var localFamilies = FactoryCore.AssetDataService.AssetDataSources.AllFamilies.Where(f => f.LiveState == LiveState.Ready);
            // Every Ready family must be a ServerFamily, or the cast throws InvalidCastException.
            // Keeps the 20 most recently downloaded, or fewer if fewer are ready.
            var sortedFamilies = localFamilies.OrderByDescending(f => ((ServerFamily)f).TimeDownloadedUtc).Take(20);
            m_assetBrowserContext.PopulateSearchedAssets(sortedFamilies, showSearchResult: true);
        }

        /// <summary>
        /// Searches for families by their local live state
        /// </summary>
        /// <param name="liveState"></param>
        private void SearchAssetsByLiveState(LiveState liveState)
        {
            // No limit and no ordering; families come in source order.
            var updatedFamilies = FactoryCore.AssetDataService.AssetDataSources.AllFamilies.Where(f => f.LiveState == liveState);
            m_assetBrowserContext.PopulateSearchedAssets(updatedFamilies, showSearchResult: true);
        }

        #endregion
    }
}
