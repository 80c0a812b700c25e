/*
 * Drives the publish-destination picker, where the user chooses where an asset is published (a
 * local repository, cloud web storage or a data-management system) and which category in that
 * destination's tree receives it. Setting PublishTarget first checks login and terms of use. It
 * then loads that target's data sources once, trims the tree for publishing and selects the first
 * root node. One asset browser view model per target is created lazily, and all of them share a
 * single BrowserEvents handler. The current tree's selection feeds SelectedNodeViewModel, from
 * which TargetDataSource, SelectedCategory and both path properties are derived. New folders or
 * collections start as dummy nodes edited in place and become real categories only when a valid
 * name is committed.
 */
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.Data.Interfaces;
using Autodesk.Factory.Core.Events;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.AssetPublish.Objects;
using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetService.Utility;
using Autodesk.Factory.Core.Misc;
using static Autodesk.Factory.FactoryHost.Host;
using Autodesk.Factory.Linq;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
using Autodesk.Factory.Web.Storage.Utils;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Autodesk.Factory.Core.Settings;
using System.Collections.Generic;
using Autodesk.Factory.Core.Properties;
using System.Resources;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    /// <summary>
    /// Dispose must be called when the view is closed, because the constructor subscribes to a
    /// static event that otherwise keeps this instance reachable and receiving dummy-node
    /// notifications.
    /// </summary>
    public sealed class PublishDestinationViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// One browser view model per publish target; each stays null until its property is first
        /// read, so unused targets never load a tree.
        /// </summary>
        private AssetBrowserViewModel m_localAssetBrowserViewModel;
        private AssetBrowserViewModel m_cloudAssetBrowserViewModel;
        private AssetBrowserViewModel m_dmAssetBroserViewModel;
        /// <summary>
        /// Created on first access and passed to every browser view model, so selection changes in
        /// any of the three trees reach AssetBrowserEvents_NodeSelected.
        /// </summary>
        private BrowserEvents m_browserEventsHandler;

        /// <summary>
        /// These constants feed the lazy browser properties; UpdateAssetBrowser maps the targets to
        /// the same three source types with its own switch, so the two places must be kept in step.
        /// </summary>
        const DataSourceType LocalDataSourceType = DataSourceType.AssetRepository;
        const DataSourceType CloudDataSourceType = DataSourceType.WebStorage;
        const DataSourceType DMDataSourceType = DataSourceType.DataManage;

        // because we do lazy-creation of the browser view-models, we need to keep track
        // of whether we've actually initialized each one before trying to access its nodes.
        private bool m_localAssetBrowserInited = false;
        private bool m_cloudAssetBrowserInited = false;
        private bool m_dmAssetBrowserInited = false;

        /// <summary>
        /// Backing store for LogUserIn; when left null, the property hands out a delegate that
        /// returns false.
        /// </summary>
        Func<bool> _LogUserIn;
        /// <summary>
        /// Starts at Local, so a view model built without a context shows the local tree and never
        /// passes through the PublishTarget setter.
        /// </summary>
        private AssetPublish.Objects.PublishTargetType m_publishTarget = PublishTargetType.Local;
        /// <summary>
        /// Reads or writes the init flag that belongs to whichever target is current, so the same
        /// property means a different flag after PublishTarget changes. The setter silently ignores
        /// a target outside the three known values.
        /// </summary>
        private bool CurrentAssetBrowserInitialized
        {
            get {
					switch (PublishTarget)
					{
						case PublishTargetType.Local:
							return m_localAssetBrowserInited;
						case PublishTargetType.Cloud:
							return m_cloudAssetBrowserInited;
						case PublishTargetType.DM:
							return m_dmAssetBrowserInited;
						default:
							return m_localAssetBrowserInited;
					}; }
            set {
					switch (PublishTarget)
					{
						case PublishTargetType.Local:
							m_localAssetBrowserInited = value;
							break;
						case PublishTargetType.Cloud:
							m_cloudAssetBrowserInited = value;
							break;
						case PublishTargetType.DM:
							m_dmAssetBrowserInited = value;
							break;
							default:
							return;
					}; }
        }
		/// <summary>
		/// Copied from PublishInput.Shared in the constructor; nothing else in this class reads it.
		/// </summary>
		public bool Shared{get;set;}
        /// <summary>
        /// Read only when a browser view model is first created, so changing it after a target's
        /// tree exists does not affect that tree.
        /// </summary>
        public bool ShowAssets { get; set; }

        private bool _isCloudPublishEnableLocalSetting = true; /*这个结果与cloud是否被支持一起计算结果，确保cloud确实被支持，用户只能关闭cloud的发布能力 */
        /// <summary>
        /// Initial tooltip text for a disabled cloud option; the setter below raises a change
        /// notification so the view can replace it.
        /// </summary>
        private string m_CloudPulishDisableTooltip = BrowserResources.Publish_CloudAssetsDisabled;

        /// <summary>
        /// When a context is given, the target is assigned through the PublishTarget setter, so
        /// construction can prompt for login or terms of use and load the tree synchronously. For
        /// example, if the context asks for Cloud but cloud publishing is switched off, the Cloud
        /// assignment still runs its checks and loading, and then the target is reassigned to
        /// Local, which loads the local tree as well.
        /// </summary>
        public PublishDestinationViewModel(PublishContext context)
        {
			Shared =false;

            ShowAssets = true;

            // Subscribed before any tree is loaded, so dummies added during construction are
            // already handled.
            DummyCategoryViewModel.DummyCategoryViewModelAdded += OnDummyCollectionFolderAdded;

            if (context != null)
            {
                PublishContext = context;
				Shared = context.PublishInput.Shared;
                PublishTarget = this.PublishContext.PublishInput.PublishTargetType;
                if (IsCloudPublishEnable == false)
                {
                    if (PublishTarget == PublishTargetType.Cloud)
                    {
                        PublishTarget = PublishTargetType.Local;
                    }
                }
            }
        }

        #region IDisposable

        /// <summary>
        /// Detaches only the handlers this class attached; the browser view models themselves are
        /// not disposed here.
        /// </summary>
        public void Dispose()
        {
            if (m_browserEventsHandler != null)
            {
                m_browserEventsHandler.SelectedItemChanged -= AssetBrowserEvents_NodeSelected;
            }
            DummyCategoryViewModel.DummyCategoryViewModelAdded -= OnDummyCollectionFolderAdded;

            GC.SuppressFinalize(this);
        }

        #endregion


        #region AssetBrowser events
        /// <summary>
        /// Lazy so that the first browser view model to be created triggers construction of the
        /// handler, and every later browser view model gets the same instance.
        /// </summary>
        public BrowserEvents BrowserEventsHandler
        {
            get
            {
                if (m_browserEventsHandler == null)
                {
					m_browserEventsHandler = new BrowserEvents(new Guid().ToString());
                    m_browserEventsHandler.SelectedItemChanged += AssetBrowserEvents_NodeSelected;
                }
                return m_browserEventsHandler;
            }
        }

        #endregion

        #region Add new collection & folder functions display the command text respectively

        /// <summary>
        /// Cloud destinations call their categories collections; local and DM destinations call
        /// them folders.
        /// </summary>
        public string AddCollectionOrFolderTooltip
        {
            get
            {
                return m_publishTarget == PublishTargetType.Cloud ? BrowserResources.Publish_AddCollection_Tooltip : BrowserResources.Publish_AddFolder_Tooltip;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// A new RelayCommand is built on every read, wrapping AddCollectionOrFolder as the action
        /// and CanAddCollectionOrFolder as the enable check.
        /// </summary>
        public ICommand AddCollectionOrFolderCommand
        {
            get
            {
                return new RelayCommand(this.AddCollectionOrFolder, this.CanAddCollectionOrFolder);
            }
        }

        /// <summary>
        /// Cloud collections are flat, so a new collection always goes under the tree's top
        /// category. Otherwise the new folder goes under the current selection, where a selected
        /// family has already been mapped to its parent node. Nothing happens when there is no
        /// parent.
        /// </summary>
        private void AddCollectionOrFolder()
        {
            // Cloud publish does not support subcategory within category, so add dummy category under the root node;
            // otherwise add dummy category to the selected node
            BrowserNodeViewModel parentNodeViewModel = null;
            if (m_publishTarget == PublishTargetType.Cloud)
            {
                parentNodeViewModel = this.CloudAssetBrowserViewModel.AssetBrowserContext.TopCategoryViewModel;
            }
            else
            {
                parentNodeViewModel = this.SelectedNodeViewModel;
            }
            if (parentNodeViewModel != null)
            {
                this.AddDummyCollectionOrFolder(parentNodeViewModel);
            }
        }

        /// <summary>
        /// AddSubDummyCategoryViewModel raises DummyCategoryViewModelAdded, which reaches
        /// OnDummyCollectionFolderAdded and puts the new node into name-edit mode. Disabling
        /// sub-categories on a cloud dummy keeps cloud collections one level deep.
        /// </summary>
        private void AddDummyCollectionOrFolder(BrowserNodeViewModel parentNode)
        {
            string defaultCategoryName;
            if (m_publishTarget == PublishTargetType.Local || m_publishTarget == PublishTargetType.DM)
            {
                defaultCategoryName = Resource.IDS_DEFAULT_FOLDER_NAME;
            }
            else
            {
                defaultCategoryName = BrowserResources.Publish_NewCollection;
            }
            DummyCategoryViewModel dummyCategoryVM = DummyCategoryViewModel.AddSubDummyCategoryViewModel(parentNode, defaultCategoryName);
            if (m_publishTarget == PublishTargetType.Cloud)
            {
                dummyCategoryVM.EnableAddSubCategory = false;
            }
        }

        /// <summary>
        /// The command stays disabled until the current target's tree has loaded, because
        /// SelectedNodeViewModel would otherwise force creation of an empty browser.
        /// </summary>
        private bool CanAddCollectionOrFolder()
        {
            if (!this.CurrentAssetBrowserInitialized)
            {
                return false;
            }

            // if the destination is cloud, check if the selected node is valid for creating subcategory
            return (m_publishTarget == PublishTargetType.Cloud) && (!(this.SelectedNodeViewModel is DummyCategoryViewModel)) || (this.SelectedNodeViewModel is CategoryViewModel);
        }

        public string RemoveCollectionOrFolderTooltip
        {
            get
            {
                return m_publishTarget == PublishTargetType.Cloud ? BrowserResources.Publish_RemoveCollection_Tooltip : BrowserResources.Publish_RemoveFolder_Tooltip;
            }
        }

        /// <summary>
        /// Rebuilt on every read like the add command, pairing RemoveCollectionOrFolder with
        /// CanRemoveCollectionOrFolder.
        /// </summary>
        public ICommand RemoveCollectionOrFolderCommand
        {
            get
            {
                return new RelayCommand(this.RemoveCollectionOrFolder, this.CanRemoveCollectionOrFolder);
            }
        }

        /// <summary>
        /// Deletes the selected category after a Yes/No confirmation; any answer other than Yes
        /// returns before anything is changed or notified.
        /// </summary>
        private void RemoveCollectionOrFolder()
        {
            MessageBoxResult result = FactoryCore.DialogService.ShowMessageBox(null, BrowserResources.DeleteAssetFolder_Dialog_Question, BrowserResources.DeleteAssetFolder_Dialog_Title, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.None);

            if (result != MessageBoxResult.Yes)
            {
                return;
            }

            // The casts rely on CanRemoveCollectionOrFolder having confirmed that the selection is
            // a non-root CategoryViewModel.
            CategoryViewModel categoryViewModel = (CategoryViewModel)this.SelectedNodeViewModel;
            AssetDataAdapter dataAdapter = categoryViewModel.Category.DataAdapter;
            try
            {
                CategoryViewModel parentViewModel = (CategoryViewModel)categoryViewModel.Parent;

                using (new WaitCursor())
                {
                    // The node is removed from the tree only when the adapter reports success; a
                    // false return leaves the tree unchanged and shows no message.
                    if (dataAdapter.DeleteCategory(categoryViewModel.Category))
                    {
                        parentViewModel.RemoveCategoryViewModel(categoryViewModel.Category);
                    }
                }
            }
            catch (Exception exc)
            {
                string failureMessage = this.PublishTarget == PublishTargetType.Cloud ? BrowserResources.Publish_FailedDeleteCollection : BrowserResources.Publish_FailedDeleteFolder;

                FactoryCore.DialogService.ShowErrorMessage(this, exc, null, failureMessage);
            }

            // Raised after both success and failure so that the bound path follows whatever node
            // is now selected.
            OnPropertyChanged(nameof(TargetCategoryPath));
        }

        /// <summary>
        /// Only an empty, non-root category of a known target source can be removed, so a delete
        /// never has to deal with child assets or sub-categories.
        /// </summary>
        private bool CanRemoveCollectionOrFolder()
        {
            CategoryViewModel categoryVM = this.SelectedNodeViewModel as CategoryViewModel;

            // Can delete category if the selected node is a category (exclude root cateogry), and has no children.
            return categoryVM != null && categoryVM.Category != null && this.TargetDataSource != null && categoryVM.Category != this.TargetDataSource.RootCategory && categoryVM.Category.Families.IsEmpty() && categoryVM.Category.Subcategories.IsEmpty();
        }

        #endregion


        #region Create new collection or folder

        /// <summary>
        /// Receives every dummy added anywhere, because the event is static. It expands the parent,
        /// selects the dummy, switches it into name editing and hooks the end and cancel events
        /// that later turn it into a real category or discard it.
        /// </summary>
        private void OnDummyCollectionFolderAdded(object sender, DummyCategoryViewModelAddedArgs args)
        {
            // Expand target parent item and put the new added collection to the edit mode.
            args.ParentNode.IsExpanded = true;
            args.DummyNode.NameEditMode = true;

            args.DummyNode.IsSelected = true;

            // hook event
            args.DummyNode.NameEditEventsHandler.EditingEnded += OnDummyCollectionFolderNameChangeEnded;
            args.DummyNode.NameEditEventsHandler.EditingCanceled += OnDummyCollectionFolderNameChangeCanceled;
        }

        /// <summary>
        /// A valid name creates the real category and removes the dummy, whether or not creation
        /// succeeded. On success the new node is found or added under the dummy's old parent and
        /// selected.
        /// </summary>
        private void OnDummyCollectionFolderNameChangeEnded(object sender, EditableTextBlockEventArgs args)
        {
            DummyCategoryViewModel dummyVM = (DummyCategoryViewModel)args.ViewModel;
            string newName = args.EditingText;
            if (DummyCategoryViewModel.IsDummyCategoryNewNameValid(dummyVM, newName, true))
            {
                Category realCategory = this.CreateRealCategory(dummyVM, newName);
                this.RemoveDummyCollectionFolder(dummyVM);
                if (realCategory != null)
                {
                    CategoryViewModel parentVM = (CategoryViewModel)dummyVM.Parent;
                    BrowserNodeViewModel realNodeVM = this.CreateViewModelForNewCategory(realCategory, parentVM);
                    realNodeVM.IsSelected = true;
                }
            }
            else
            {
                // Delete the dummy collection/folder and add a new one, which reset the dummy name of the new collection/folder to default.
                BrowserNodeViewModel parentNode = dummyVM.Parent;
                this.RemoveDummyCollectionFolder(dummyVM);
                this.AddDummyCollectionOrFolder(parentNode);
            }

            OnPropertyChanged(nameof(TargetCategoryPath));
        }

        /// <summary>
        /// Cancelling discards the dummy without touching the data source.
        /// </summary>
        private void OnDummyCollectionFolderNameChangeCanceled(object sender, EditableTextBlockEventArgs args)
        {
            this.RemoveDummyCollectionFolder((DummyCategoryViewModel)args.ViewModel);
            OnPropertyChanged(nameof(TargetCategoryPath));
        }

        /// <summary>
        /// Handlers are detached before the node leaves the tree, so the removed dummy no longer
        /// points back to this view model.
        /// </summary>
        private void RemoveDummyCollectionFolder(DummyCategoryViewModel dummyVM)
        {
            // Unhook event.
            dummyVM.NameEditEventsHandler.EditingEnded -= OnDummyCollectionFolderNameChangeEnded;
            dummyVM.NameEditEventsHandler.EditingCanceled -= OnDummyCollectionFolderNameChangeCanceled;
            dummyVM.Parent.Children.Remove(dummyVM);
        }

        /// <summary>
        /// Create view model for new created category and put it in edit mode.
        /// </summary>
        private BrowserNodeViewModel CreateViewModelForNewCategory(Category category, CategoryViewModel parentVM)
        {
            BrowserNodeViewModel nodeVM = parentVM.GetBrowserNode(category);
            if (nodeVM == null)
            {
                parentVM.AddNewCategoryViewModel(category);
                nodeVM = parentVM.GetBrowserNode(category);
                nodeVM.NameEditable = true;
            }
            return nodeVM;
        }

        /// <summary>
        /// Returns null after showing an error when creation throws; the caller then just drops the
        /// dummy.
        /// </summary>
        private Category CreateRealCategory(DummyCategoryViewModel dummyCategory, string categoryName)
        {
            Category newCategory = null;

            try
            {
                Category parentCategory = (Category)dummyCategory.Parent.DataObject;
                // Cloud collections are created under the data source root whatever node the dummy
                // sits under, matching the flat layout that AddCollectionOrFolder enforces.
                if (this.PublishTarget == PublishTargetType.Cloud)
                {
                    parentCategory = this.TargetDataSource.RootCategory;
                }
                using (new WaitCursor())
                {
                    newCategory = this.TargetDataSource.DataAdapter.CreateCategory(categoryName, parentCategory);
                    // Assigning the target source lets TargetDataSource resolve it later from the
                    // category behind the new node.
                    newCategory.DataSource = this.TargetDataSource;
                }

            }
            catch (Exception exception)
            {
                string failureMessage = this.PublishTarget == PublishTargetType.Cloud ? BrowserResources.Publish_FailedCreateCollection : BrowserResources.Publish_FailedCreateFolder;
                FactoryCore.DialogService.ShowErrorMessage(this, exception, null, failureMessage);
            }

            return newCategory;
        }
        #endregion

        /// <summary>
        /// The getter never returns null. Without an assigned delegate it returns one that reports
        /// failure, so an unauthenticated user cannot switch to Cloud.
        /// </summary>
        public Func<bool> LogUserIn
		{
			get{ 
				if (_LogUserIn != null) return _LogUserIn;
				return ()=>{ return false; };
			}
			set{ 
				_LogUserIn = value;
			}
		}

        /// <summary>
        /// Checked before the stored terms-of-use status, so a single acceptance in this dialog
        /// skips the prompt on later switches back to Cloud.
        /// </summary>
        public bool TermsOfUseAccepted { get; set; }

        #region data model

        private AssetBrowserViewModel LocalAssetBrowserViewModel
        {
            get
            {
                if (m_localAssetBrowserViewModel == null)
                {
                    AssetBrowserOptions browserOptions = new AssetBrowserOptions(false, true, false, LocalDataSourceType);
                    browserOptions.ShowAssets = ShowAssets;
                    m_localAssetBrowserViewModel = this.CreateAssetBrowserViewModel(browserOptions);
                }
                return m_localAssetBrowserViewModel;
            }
        }
        private AssetBrowserViewModel CloudAssetBrowserViewModel
        {
            get
            {
                if (m_cloudAssetBrowserViewModel == null)
                {
                    AssetBrowserOptions browserOptions = new AssetBrowserOptions(false, true, false, CloudDataSourceType);
                    browserOptions.ShowAssets = ShowAssets;
                    m_cloudAssetBrowserViewModel = this.CreateAssetBrowserViewModel(browserOptions);
                }
                return m_cloudAssetBrowserViewModel;
            }
        }

        private AssetBrowserViewModel DMBrowserViewModel
        {
            get
            {
                if (m_dmAssetBroserViewModel == null)
                {
                    AssetBrowserOptions browserOptions = new AssetBrowserOptions(false, true, false, DMDataSourceType);
                    browserOptions.ShowAssets = ShowAssets;
                    m_dmAssetBroserViewModel = this.CreateAssetBrowserViewModel(browserOptions);
                }
                return m_dmAssetBroserViewModel;
            }
        }

        /// <summary>
        /// Every target's browser shares the global asset data service and the single events
        /// handler.
        /// </summary>
        private AssetBrowserViewModel CreateAssetBrowserViewModel(AssetBrowserOptions browserOptions)
        {
            return new AssetBrowserViewModel(FactoryCore.AssetDataService, browserOptions, BrowserEventsHandler);
        }

        /// <summary>
        /// Declared dynamic, so the AssetName assignments below are bound at run time against
        /// whatever object the host supplies.
        /// </summary>
        public dynamic PublishGeneralViewModel { get; set; } = null;
        public dynamic ComponentNodeViewModel { get; set; } = null;

        /// <summary>
        /// When a family is selected, its name is offered as the asset name, and
        /// PublishGeneralViewModel takes precedence over ComponentNodeViewModel. The path
        /// notification fires for every selection.
        /// </summary>
        private void AssetBrowserEvents_NodeSelected(object sender, BrowserEventArgs e)
        {
            if (e.BrowserNodeViewModel is FamilyViewModel familyVM)
            {
                if (PublishGeneralViewModel != null)
                {
                    PublishGeneralViewModel.AssetName = familyVM.Name;
                }
                else if (ComponentNodeViewModel != null)
                {
                    ComponentNodeViewModel.AssetName = familyVM.Name;
                }
            }
            OnPropertyChanged(nameof(TargetCategoryPath));
        }

        /// <summary>Log UI in the DM system.</summary>
        private bool LoginDataManageSystem()
        {
			bool result = false;
            try
            {
                DataManageAssetDataSource.SuppressLoginEvent = true;
				result = HostApplicationUtility.InvokeCommand(HostApplicationCommand.LoginDataManage);
            }
            finally
            {
                DataManageAssetDataSource.SuppressLoginEvent = false;
            }
			return result;
        }

        /// <summary>
        /// Switching to Cloud requires a valid login and accepted terms of use, and switching to DM
        /// requires a connected system or a successful login. Any refusal returns before the field
        /// changes or any notification is raised.
        /// </summary>
        public PublishTargetType PublishTarget
        {
            get
            {
                return m_publishTarget;
            }
            set
            {
                if (value == PublishTargetType.Cloud)
                {
                    if (!FactoryCore.UserIdentity.IsLoginValid)
                    {
                        if (!this.LogUserIn())
                        {
							return;
						}
                    }

                    if (!this.TermsOfUseAccepted && !TermsOfUseUtil.IsTermsOfUseAccepted(FactoryCore.UserIdentity.UserId))
                    {
                        if (TermsOfUseUtil.PromptUserToAcceptTermsOfUse(FactoryCore.UserIdentity.UserId) == false)
                        {
                            // forget about changing the selection
                            return;
                        }
                        this.TermsOfUseAccepted = true;
                    }
                }
				else if(value == PublishTargetType.DM)
				{
					if(!DataManageAssetDataSource.IsDMSystemConnected)
					{
						if(!this.LoginDataManageSystem())
						{
							return;
						}
					}
				}
                // From here on, the change is committed and mirrored into the publish input that
                // the rest of the publish flow reads.
                this.m_publishTarget = value;

                if (this.PublishContext != null)
                {
                    this.PublishContext.PublishInput.PublishTargetType = value;
                }

                // set the global filter to wip only, so that when we try to open/expand/select
                // an adaptive instance in DM that has a revision <100, it will skip it.
                using (new GlobalAssetFilterOverrider(AssetDataService.AssetFilter | AssetDataFilter.WIP))
                {
                    // Returns immediately when this target's tree has already loaded, so switching
                    // back and forth costs nothing after the first successful load.
                    this.UpdateAssetBrowser();
                }

                // All four notifications are needed because each of these properties depends on
                // m_publishTarget.
                this.OnPropertyChanged(nameof(this.PublishTarget));
                this.OnPropertyChanged(nameof(this.TargetCategoryPath));
                this.OnPropertyChanged(nameof(this.AddCollectionOrFolderTooltip));
                this.OnPropertyChanged(nameof(this.RemoveCollectionOrFolderTooltip));
            }
        }
        /// <summary>
        /// Can only narrow cloud availability, because IsCloudPublishEnable also requires the
        /// global content setting.
        /// </summary>
        public void SetCloudPublishEnableLocalSetting(bool isEnable)
        {
            _isCloudPublishEnableLocalSetting = isEnable;
        }

        /// <summary>
        /// Both the global content setting and the local switch must be true; the constructor reads
        /// this to fall back to Local.
        /// </summary>
        public bool IsCloudPublishEnable
        {
            get
            {
                return ContentSettings.CurrentSettings.IsCloudContentEnabled && _isCloudPublishEnableLocalSetting;
            }
        }
        /// <summary>
        /// Follows the DM system's availability at the moment it is read, with no caching here.
        /// </summary>
        public bool IsDMPublishEnable
        {
            get
            {
                if(DataManageAssetDataSource.IsDMSystemAvailable)
                    return true;
                return false;
            }
        }

        public string CloudPulishDisableTooltip
        {
            get
            {
                return m_CloudPulishDisableTooltip;
            }
            set
            {
                m_CloudPulishDisableTooltip = value;
                OnPropertyChanged(nameof(this.CloudPulishDisableTooltip));
            }
        }
        /// <summary>
        /// Derived from IsDMPublishEnable on each read; this class raises no change notification
        /// for it.
        /// </summary>
        public Visibility IsDMPublishVisible
        {
            get
            {
                if(this.IsDMPublishEnable)
                    return System.Windows.Visibility.Visible;
                return System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// The DM destination's display name, taken from the data source each time it is read.
        /// </summary>
        public string DMSystemName
        {
            get
            {
                return DataManageAssetDataSource.DMDestinationDisplayName;
            }
        }
        /// <summary>
        /// Compares names ignoring case against the direct sub-categories of the selected category
        /// and needs a category to be selected. SingleOrDefault throws if two sub-categories match,
        /// for example "Pump" and "pump".
        /// </summary>
        public bool IsThereAnExistingFolderWithAssetName(string assetName)
        {
            Category existingCategory = this.SelectedCategory.Subcategories.SingleOrDefault(it => it.Name.Equals(assetName, StringComparison.OrdinalIgnoreCase));

            if (existingCategory != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Unloading first makes each attempt start from freshly loaded sources of that type.
        /// Success means at least one source of the type reports Loaded. Only then is the tree
        /// adapted and the init flag set; after a failure the next assignment of the same target
        /// tries again.
        /// </summary>
        private void UpdateAssetBrowser()
        {

            if(this.CurrentAssetBrowserInitialized)
            {
                return;
            }

            using (new WaitCursor())
            {
                DataSourceType sourceType = DataSourceType.AssetRepository;
                switch (this.PublishTarget)
                {
                    case PublishTargetType.Local:
                        sourceType = DataSourceType.AssetRepository;
                        break;
                    case PublishTargetType.Cloud:
                        sourceType = DataSourceType.WebStorage;
                        break;
                    case PublishTargetType.DM:
                        sourceType = DataSourceType.DataManage;
                        break;
                    default:
                        sourceType = DataSourceType.AssetRepository;
                        break;
                }

                FactoryCore.AssetDataService.UnloadDataSources(sourceType);
                FactoryCore.AssetDataService.LoadDataSources(sourceType, false, true);

                bool load = AssetDataSource.GetAll(sourceType).FirstOrDefault(source => source.Loaded) != null;

                if (load)
                {
                    this.UpdateBrowserViewModelForPublish();

                    // RootNodes[0] is read only after Any() has confirmed that the tree is not
                    // empty.
                    if (this.CurrentTreeViewModel.RootNodes.Any())
                    {
                        // When tree view no longer has the focus, there is no visual feedback to
                        // determine which node is selected. So select the top node when the tre data is refreshed.
                        this.CurrentTreeViewModel.AddSelectedNode(this.CurrentTreeViewModel.RootNodes[0], true);
                    }

                    this.CurrentAssetBrowserInitialized = true;
                }
                else  // Show warning message if no data source displayed in asset browser.
                {
                    // Stays empty for a target outside the three known values, in which case the
                    // box shows only the title.
                    string warningMessage = string.Empty;
                    switch (this.m_publishTarget)
                    {
                        case PublishTargetType.Local:
                            warningMessage = BrowserResources.Publish_FailedLoadLocal;
                            break;
                        case PublishTargetType.Cloud:
                            warningMessage = BrowserResources.Publish_FailedLoadCloud;
                            break;
                        case PublishTargetType.DM:
                            warningMessage = BrowserResources.Publish_FailedLoadDMSource;
                            break;
                    }

                    FactoryCore.DialogService.ShowMessageBox(this, warningMessage, BrowserResources.Publish_FailedTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
                }

            }
        }

        public PublishContext PublishContext { get; private set; }
		public TreeViewModel LocalTreeViewModel
        {
            get { return this.LocalAssetBrowserViewModel.TreeViewModel; }
        }

		public TreeViewModel CloudTreeViewModel
        {
            get { return this.CloudAssetBrowserViewModel.TreeViewModel; }
        }

        public TreeViewModel DMTreeViewModel
        {
            get {return this.DMBrowserViewModel.TreeViewModel; }
        }

		/// <summary>
		/// Reading this property builds the target's browser view model on first use, which is why
		/// callers check CurrentAssetBrowserInitialized first.
		/// </summary>
		public TreeViewModel CurrentTreeViewModel
        {
            get
            {
                switch (PublishTarget)
                {
                    case PublishTargetType.Cloud:
                        return this.CloudTreeViewModel;
                    case PublishTargetType.DM:
                        return this.DMTreeViewModel;
                    case PublishTargetType.Local:
                        return this.LocalTreeViewModel;
                    default:
                        return this.LocalTreeViewModel;
                }
            }
        }

        /// <summary>
        /// Takes the first selected node anywhere in the current tree. A selected family is
        /// replaced by its parent, so callers always see a container or null.
        /// </summary>
        private BrowserNodeViewModel SelectedNodeViewModel
        {
            get
            {
                BrowserNodeViewModel selectedNodeViewModel = this.CurrentTreeViewModel.AllContainingChildren.FirstOrDefault(p => p.IsSelected);
                if(selectedNodeViewModel is FamilyViewModel)
                {
                    return selectedNodeViewModel.Parent;
                }
                else
                {
                    return selectedNodeViewModel;
                }
            }
        }

        /// <summary>
        /// Cloud and DM use the first registered source of their type. For Local, the source
        /// depends on the selection: the code climbs from the selected node to the nearest
        /// CategoryViewModel and uses that category's source, and returns null when nothing is
        /// selected.
        /// </summary>
        public AssetDataSource TargetDataSource
        {
            get
            {
                if (this.m_publishTarget == PublishTargetType.Cloud)
                {
                    return FactoryCore.AssetDataService.AssetDataSources.GetDataSourcesByType(DataSourceType.WebStorage).FirstOrDefault();
                }
                else if (this.m_publishTarget == PublishTargetType.DM)
                {
                    return FactoryCore.AssetDataService.AssetDataSources.GetDataSourcesByType(DataSourceType.DataManage).FirstOrDefault();
                }
                else
                {
                    BrowserNodeViewModel nodeViewModel = this.SelectedNodeViewModel;
                    while (nodeViewModel != null && !(nodeViewModel is CategoryViewModel))
                    {
                        nodeViewModel = nodeViewModel.Parent;
                    }
                    if (nodeViewModel != null)
                    {
                        return ((Category)nodeViewModel.DataObject).DataSource;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Null when the selection is not a category node, including when nothing is selected.
        /// </summary>
        public Category SelectedCategory
        {
            get
            {
                CategoryViewModel selectedCategoryViewModel = this.SelectedNodeViewModel as CategoryViewModel;
                if (selectedCategoryViewModel == null)
                {
                    return null;
                }

                return (Category)selectedCategoryViewModel.DataObject;
            }
        }

        // relative to WS root
        // don't end with '\' or '/'
        public string TargetCategoryPath
        {
            // A selected category node yields its own CategoryPath. A dummy chain yields its names
            // joined by the target's separator, prefixed with the nearest real category's path.
            // For example, dummy B under dummy A under a cloud category with an empty path gives
            // "A/B", then "/A/B" after the leading slash is added. The getter returns null when
            // the selection is neither.
            get
            {
                string targetCatPath = null;
                if (this.SelectedNodeViewModel is CategoryViewModel)
                {
                    targetCatPath = ((CategoryViewModel)this.SelectedNodeViewModel).CategoryPath;
                }
                else
                {
                    // Only the local target uses the platform directory separator; cloud and DM
                    // paths always use '/'.
                    char sep = this.m_publishTarget == PublishTargetType.Local ? Path.DirectorySeparatorChar : '/';
                    // Start from parent CategoryViewModel;
                    StringBuilder dummyCategoryPath = new StringBuilder();
                    BrowserNodeViewModel parentNode = this.SelectedNodeViewModel;
                    // Iterate all DummyCategoryViewModel parents, append name to dummyCategoryPath
                    while (parentNode is DummyCategoryViewModel)
                    {
                        if (dummyCategoryPath.Length > 0)
                        {
                            dummyCategoryPath.Insert(0, sep);
                        }
                        dummyCategoryPath.Insert(0, parentNode.Name);
                        parentNode = parentNode.Parent;
                    }
                    // Combine DummyCategoryViewModel names and parent CategoryViewModel path
                    if (dummyCategoryPath.Length > 0)
                    {
                        targetCatPath = dummyCategoryPath.ToString();
                        if (parentNode is CategoryViewModel parentVM && !string.IsNullOrEmpty(parentVM.CategoryPath))
                        {
                            if (this.m_publishTarget == PublishTargetType.Local)
                            {
                                // Local paths are combined with the file-system rules and the
                                // other targets with ServerPath, which matches the separator
                                // chosen above.
                                targetCatPath = Path.Combine(parentVM.CategoryPath, targetCatPath);
                            }
                            else
                            {
                                targetCatPath = ServerPath.Combine(parentVM.CategoryPath, targetCatPath);
                            }

                        }

                        if (this.m_publishTarget == PublishTargetType.Cloud && targetCatPath[0] != '/')
                        {
                            targetCatPath = '/' + targetCatPath;
                        }
                    }
                }
                return targetCatPath;
            }

            // Matches the value exactly against CategoryPath in the current tree. When nothing
            // matches, for example on a null value, the first root node is selected if it is a
            // category. Every ancestor of the chosen node is then expanded so the selection is on
            // screen.
            set
            {
                CategoryViewModel catViewModel = this.GetCategoryNodeByPath(value);
                // Select root category(first root node) when PublishContext.PublishInput.DestinationCategoryPath is null
                if (catViewModel == null && this.CurrentTreeViewModel.RootNodes.Count > 0)
                {
                    catViewModel = this.CurrentTreeViewModel.RootNodes[0] as CategoryViewModel;
                }
                if (catViewModel != null)
                {
                    this.CurrentTreeViewModel.AddSelectedNode(catViewModel, true);

                    // make sure the selected node is visible
                    BrowserNodeViewModel currentNode = catViewModel.Parent;
                    while (currentNode != null)
                    {
                        currentNode.IsExpanded = true;
                        currentNode = currentNode.Parent;
                    }
                }
            }
        }

        // relative to WS and DM root
        // don't end with '\'
        public string TargetCategoryRelativePath
        {
            // For Local, the code climbs from the selected category while the last path read is
            // non-empty and a parent exists, keeping that path as the repository prefix, then
            // strips it from TargetCategoryPath. For example, prefix "C:\Lib" (6 characters) and
            // target "C:\Lib\Pumps" give "\Pumps". The result is the source's display name, " : ",
            // then that remainder. Other targets use the full path.
            get
            {
                string targetCatPath = null;
                
                BrowserNodeViewModel nodeViewModel = this.SelectedNodeViewModel;
                AssetDataSource relatedAssetDataSource = (nodeViewModel as CategoryViewModel)?.Category?.DataSource;
                if (this.PublishTarget == PublishTargetType.Local)
                {
                    if (nodeViewModel is CategoryViewModel)
                    {
                        CategoryViewModel wsRootVM = (CategoryViewModel)nodeViewModel;
                        string wsRootPath = wsRootVM.CategoryPath;
                        while (!string.IsNullOrEmpty(wsRootPath) && nodeViewModel.Parent != null)
                        {
                            // Search the ws root from target node.
                            wsRootVM = (CategoryViewModel)nodeViewModel;
                            wsRootPath = wsRootVM.CategoryPath;
                            nodeViewModel = nodeViewModel.Parent;
                        }

                        string targetPath = this.TargetCategoryPath;
                        targetCatPath = relatedAssetDataSource.DisplayName + " : " + targetPath.Substring(wsRootPath.Length, targetPath.Length - wsRootPath.Length);

                    }
                }
                else
                {
                    targetCatPath = relatedAssetDataSource.DisplayName + " : " + this.TargetCategoryPath;
                }
                   
                return targetCatPath;
            }
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison; the first node in the tree's enumeration order wins.
        /// </summary>
        private CategoryViewModel GetCategoryNodeByPath(string categoryPath)
        {
            return this.CurrentTreeViewModel.AllContainingChildren.OfType<CategoryViewModel>().FirstOrDefault(vm => vm.CategoryPath == categoryPath);
        }

        /// <summary>
        /// Lifts every child of the first root node up to that root's own parent, then removes the
        /// emptied root. It runs once per successful load of a Cloud or DM tree, because
        /// UpdateAssetBrowser skips trees that are already initialized.
        /// </summary>
        private void RemoveRootVirtualCategory()
        {
            BrowserNodeViewModel virtualRoot = this.CurrentTreeViewModel.RootNodes[0];

            // Move all real category to top
            foreach (BrowserNodeViewModel browserNode in virtualRoot.Children)
            {
                browserNode.Parent = virtualRoot.Parent;
                browserNode.Parent.Children.Add(browserNode);
            }

            // Remove virtual category
            virtualRoot.Parent.Children.Remove(virtualRoot);
        }


        #endregion

        #region Asset browser tree UI

        /// <summary>
        /// Call after asset browser class model refreshed or changed according to publish
        /// target type(local or cloud).
        /// </summary>
        private void UpdateBrowserViewModelForPublish()
        {
            bool enableNewContextMenu = true;
            if (m_publishTarget == PublishTargetType.Cloud)
            {
                // Remove virtual metadata category which mean nothing for cloud.
                this.RemoveRootVirtualCategory();

                // Allow creating collections even though the selected item is a family
                enableNewContextMenu = false;
            }
            else if (m_publishTarget == PublishTargetType.DM)
            {
                this.RemoveRootVirtualCategory();
                enableNewContextMenu = true;
            }

            //Cloud publish does not support subcategory within category, so disable New context menu for category
            foreach (CategoryViewModel categoryViewModel in this.CurrentTreeViewModel.RootNodes.OfType<CategoryViewModel>())
            {
                UpdateCategoryViewModelForPublish(categoryViewModel, enableNewContextMenu);
            }

            // Families at root level are not reached by the category walk, so they are handled
            // separately.
            foreach (FamilyViewModel family in this.CurrentTreeViewModel.RootNodes.OfType<FamilyViewModel>())
            {
                UpdateFamilyViewModelForPublish(family);
            }
        }

        /// <summary>
        /// Remove unavailable command and function
        /// </summary>
        private static void UpdateCategoryViewModelForPublish(CategoryViewModel viewModel, bool enableNewContextMenu)
        {
            viewModel.EnableNewContextMenuCommand = enableNewContextMenu;
            viewModel.EnableMoveAssetContextMenu = false;
            viewModel.EnableCopyAssetContextMenu = false;

            // Recursively update all children.
            foreach (BrowserNodeViewModel child in viewModel.Children)
            {
                CategoryViewModel category = child as CategoryViewModel;
                if (category != null)
                {
                    UpdateCategoryViewModelForPublish(category, enableNewContextMenu);
                }

                FamilyViewModel family = child as FamilyViewModel;
                if (family != null)
                {
                    UpdateFamilyViewModelForPublish(family);
                }
            }
        }

        /// <summary>
        /// Remove unavailable command and function
        /// </summary>
        private static void UpdateFamilyViewModelForPublish(FamilyViewModel familyViewModel)
        {
            familyViewModel.SupportsDrag = false;
            familyViewModel.EnableVariantsContextMenuCommand = false;
            familyViewModel.EnablePreviewContextMenuCommand = false;
            familyViewModel.EnableFavoriteContextMenuCommand = false;
            familyViewModel.EnablePopupWindow = false;
            familyViewModel.EnableCopyAssetContextMenu = false;
            familyViewModel.EnableMoveAssetContextMenu = false;
            familyViewModel.BrowserNodeContextMenuVisibility = false;
        }

        #endregion


    }
}
