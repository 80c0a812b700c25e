using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Factory.Core.AssetBrowser.ViewModels;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.Settings;
using Autodesk.Factory.Core.Events;
using System.Collections.Generic;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
using Autodesk.Factory.Server.Storage;
using System;
using System.IO;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.Properties;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    /// <summary>
    /// Holds information of the current AssetBrowser state.
    /// </summary>
    public class AssetBrowserContext : ObservableObject
    {
        #region Private members

        private CategoryViewModel m_currentCategoryViewModel;
        private string m_currentDirectoryPath;
        private ViewType m_currentViewType;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the AssetBrowserOptions object which encapsulates all options for all data sources
        /// used by the AssetBrowser when it was launched.
        /// </summary>
        internal AssetBrowserOptions AssetBrowserOptions { get; private set; }

        /// <summary>
        /// Gets or sets a reference to the AssetBrowserViewModel
        /// </summary>
        public AssetBrowserViewModel AssetBrowserViewModel { get; set; }

        /// <summary>
        /// Gets or sets AssetDataService
        /// </summary>
        public AssetDataService AssetDataService { get; private set; }

        /// <summary>
        /// Gets or sets the view type of the active category node
        /// </summary>
        public ViewType ViewType
        {
            get { return m_currentViewType; }
            set
            {
                // The setter always notifies and saves, even when the value is unchanged.
                m_currentViewType = value;
                OnPropertyChanged("ViewType");
                //save it to the configuration file (AssetDataSources.xml)
                ContentSettings.CurrentSettings.SetActiveBrowserView((int)value); 
            }
        }
        #endregion

        #region CreateAssetBrowserContext

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="assetDataService"></param>
        /// <param name="browserEventsHandler">Used to notify about events in the browser - e.g. update the asset's export status</param>
        public AssetBrowserContext(AssetDataService assetDataService, BrowserEvents browserEventsHandler)
            : this(assetDataService, new AssetBrowserOptions(), browserEventsHandler)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="assetDataService"></param>
        /// <param name="options"></param>
        /// <param name="browserEventsHandler">Used to notify about events in the browser - e.g. update the asset's export status</param>
        public AssetBrowserContext(AssetDataService assetDataService, AssetBrowserOptions options, BrowserEvents browserEventsHandler)
        {
            AssetDataService = assetDataService;
            BrowserEventsHandler = browserEventsHandler;
            AssetBrowserOptions = options;
            // Written to the field directly, so the value read from settings is not saved back by
            // the setter.
            m_currentViewType = (ViewType)ContentSettings.CurrentSettings.ActiveBrowserView;

            CreateViewModels();

            // register favorite assets updating handler
            FactoryCore.Messenger.Register<object, object>("AssetFavoriteAdded", null, FavoriteAdded);
            FactoryCore.Messenger.Register<object, object>("AssetFavoriteRemoved", null, FavoriteRemoved);

            // register favorite assets updating handler
            FactoryCore.Messenger.Register<object, object>("FolderFavoriteAdded", null, FavoriteFolderAdded);
            FactoryCore.Messenger.Register<object, object>("FolderFavoriteRemoved", null, FavoriteFolderRemoved);
            FactoryCore.Messenger.Register<object, object>("FolderFavoriteRenamed", null, FavoriteFolderRenamed);
        }

        /// <summary>
        /// Events class used to relay browser events to the main application
        /// </summary>
        public BrowserEvents BrowserEventsHandler { get; private set; }

        /// <summary>
        /// Determines whether to show copy option
        /// </summary>
        private bool EnableCopyAsset
        {
            // Copying is turned off when only system assets are shown.
            get { return !AssetBrowserOptions.OnlyShowSystemAssets; } // disable copy in contentcenter
        }

        private void CreateViewModels()
        {
            // TopCategoryViewModel is the container node, and RootNodes are its children.
            TopCategoryViewModel = new RootCategoryViewModel(AssetBrowserOptions.ShowEmptyCategory) { AssetBrowserContext = this };

            CreateViewModelsForDataSources();

            if (AssetBrowserOptions.ShowSearchResults)
            {
                var options = new CategoryOptions(AssetBrowserOptions.ShowEmptyCategory, AssetBrowserOptions.IsDesktopApplication, SortType, SortOrder);
                options.EnableCopyAsset = EnableCopyAsset;
                SearchCategoryViewModel = new SearchCategoryViewModel(TopCategoryViewModel, options)
                {
                    AssetBrowserContext = this
                };

                RootNodes.Add(SearchCategoryViewModel);
            }

            if (AssetBrowserOptions.ShowFavorites)
            {
                // The favourites node always shows empty categories, whatever the
                // ShowEmptyCategory option says.
                var options = new CategoryOptions(true, AssetBrowserOptions.IsDesktopApplication, SortType, SortOrder);
                options.EnableCopyAsset = EnableCopyAsset;
                FavoriteCategoryViewModel = new FavoritesCategoryViewModel(TopCategoryViewModel, options)
                {
                    AssetBrowserContext = this
                };

                RootNodes.Add(FavoriteCategoryViewModel);
                // Favourites load at once; the search node stays empty until a search is run.
                FavoriteCategoryViewModel.LoadChildren();
            }
        }

        private void CreateViewModelsForDataSources()
        {
            // Only these five source types can get a root node.
            var assetDataSources = AssetDataService.AssetDataSources.GetDataSourcesByType(DataSourceType.Connectivity | DataSourceType.System | DataSourceType.User | DataSourceType.ContentCenter | DataSourceType.DataManage);

            foreach (var assetDataSource in assetDataSources)
            {
                if (!IsDataSourceInShowList(assetDataSource))
                {
                    continue;
                }

                CreateRootCategoryViewModel(assetDataSource);
            }
        }

        private void CreateRootCategoryViewModel(AssetDataSource dataSource)
        {
            //if the root category is null, just ignore it
            if (dataSource.RootCategory == null)
            {
                return;
            }

            // One root node per data source type: a second source of the same type is skipped when
            // the existing root's source does not set AllowMultiple. Roots without a Category or
            // DataSource, such as search and favourites, never block a source.
            if (RootNodes.Cast<CategoryViewModel>().Any(n => n.Category != null && n.Category.DataSource != null &&
                                                       n.Category.DataSource.DataSourceType == dataSource.DataSourceType && !n.Category.DataSource.AllowMultiple))
            {
                return;
            }

            var options = new CategoryOptions(AssetBrowserOptions.ShowEmptyCategory, AssetBrowserOptions.IsDesktopApplication, SortType, SortOrder);
            options.EnableCopyAsset = EnableCopyAsset;

            CategoryViewModel categoryViewModel = null;
            if (dataSource is DataManageAssetDataSource)
            {
                // DataManage sources get their own root view model type.
                categoryViewModel = new VaultAssetRootCategoryViewModel(dataSource.RootCategory, TopCategoryViewModel, options) {Name = dataSource.DisplayName};
            }
            else
            {
                categoryViewModel = new CategoryViewModel(dataSource.RootCategory, TopCategoryViewModel, options) {Name = dataSource.DisplayName};
            }

            // ShowAssets is set before LoadChildren, so the loaded children see it.
            categoryViewModel.ShowAssets = AssetBrowserOptions.ShowAssets;
            categoryViewModel.LoadChildren();

            // Insert after all the "fixed" folders: Search Result & Favorites.
            int insertAt = RootNodes.Count;
            // Content roots go in front of the search node, so search and favourites stay last.
            // With roots [System, User, Search, Favorites], a new source is inserted at index 2.
            // During construction the search node does not exist yet, so sources are appended in
            // load order.
            if (SearchCategoryViewModel != null)
            {
                int index = RootNodes.IndexOf(SearchCategoryViewModel);
                if (index >= 0)
                {
                    insertAt = index;
                }
            }

            RootNodes.Insert(insertAt, categoryViewModel);

            // This is a workaround for the fact that there is no reliable point at which the AssetBrowserWindow is fully initialized
            // so that it can be notified about the added node. Until this is was the best option.
            if (AssetBrowserOptions.OnlyShowSystemAssets && dataSource.DataSourceType == DataSourceType.System &&
                SystemRootNodeViewModel != null && CurrentCategoryViewModel == TopCategoryViewModel)
            {
                CurrentCategoryViewModel = (CategoryViewModel)SystemRootNodeViewModel;
            }
        }

        public void Refresh()
        {
            // Search results are dropped, not rerun; the folder stays empty until the next search.
            SearchCategoryViewModel?.Children.Clear();

            // Capture the path before the reload, because the nodes are rebuilt. If no node
            // matches afterwards, the current category becomes null and the getter falls back to
            // TopCategoryViewModel.
            string path = m_currentDirectoryPath;

            ContentSettings.ReloadCurrentSettings();
            // The restore scope covers only the data refresh. Reloading favourites and reselecting
            // the current category happen after it is disposed.
            using (new BrowserStateRestore(AssetBrowserViewModel.TreeViewModel))
            {
                AssetDataService.Refresh(AssetDataService.AssetDataSources.LoadedDataSourceType);
            }

            if (FavoriteCategoryViewModel != null)
            {
                FavoriteAssets.ReloadFavoriteAssets();
                FavoriteCategoryViewModel.Refresh();
            }

            CategoryViewModel newCatVM = TopCategoryViewModel;
            if (!string.IsNullOrEmpty(path))
            {
                // The previous location is matched on UniqueIdentifier, ignoring case.
                newCatVM = (CategoryViewModel)TopCategoryViewModel.AllContainingChildren.FirstOrDefault(f => string.Equals(f.UniqueIdentifier, path, StringComparison.OrdinalIgnoreCase));
            }

            CurrentCategoryViewModel = newCatVM;
        }

        public void AddNodesForDataSource(AssetDataSource newDataSource)
        {
            if (IsDataSourceInShowList(newDataSource))
            {
                CreateRootCategoryViewModel(newDataSource);
            }
        }

        public void RemoveNodesForDataSource(AssetDataSource removedDataSource)
        {
            if (removedDataSource.RootCategory == null)
            {
                return;
            }

            // The removed source's root is looked up only among the direct children of the top
            // node.
            RemoveNodeForCategory(removedDataSource.RootCategory, TopCategoryViewModel);
        }

        public void UpdateNodesForMergedSource(AssetDataSource dataSource)
        {
            // The root is matched on its DataObject; nothing happens if no root matches.
            var node = RootNodes.FirstOrDefault(it => it.DataObject != null && it.DataObject.Equals(dataSource.RootCategory)) as CategoryViewModel;
            node?.Update();
        }

        public void AddNodeForCategory(Category category, Category parentCategory)
        {
            AddNodesForCategories(new[] { category }, parentCategory);
        }

        public void RemoveNodeForCategory(Category category, Category parentCategory)
        {
            RemoveNodesForCategories(new[] { category }, parentCategory);
        }
       
        private void RemoveNodeForCategory(Category category, CategoryViewModel parentCatVM)
        {
            BrowserNodeViewModel removedCategoryNodeVM = parentCatVM.GetDirectChildBrowserNode(category);
            if (IsBrowserNodeSelected(removedCategoryNodeVM))
            {
                // Move the current category out of the subtree before it is removed, so
                // CurrentCategoryViewModel never points at a detached node.
                CurrentCategoryViewModel = parentCatVM; // select parent category node for future context menu operations
            }
            parentCatVM.RemoveCategoryViewModel(category);
        }

        public void AddNodesForCategories(IEnumerable<Category> categories, Category parentCategory)
        {
            // If the parent category has no node in the tree, the call does nothing.
            if (TopCategoryViewModel.GetBrowserNode(parentCategory) is CategoryViewModel parentCatVM)
            {
                foreach (var category in categories)
                {
                    parentCatVM.AddNewCategoryViewModel(category);
                }
            }
        }

        public void RemoveNodesForCategories(IEnumerable<Category> categories, Category parentCategory)
        {
            if (TopCategoryViewModel.GetBrowserNode(parentCategory) is CategoryViewModel parentCatVM)
            {
                foreach (var category in categories)
                {
                    parentCatVM.RemoveCategoryViewModel(category);
                }
            }
        }

        public void AddNodeForFamily(Family family, Category category)
        {
            AddNodesForFamilies(new[] { family }, category);
        }

        public void RemoveNodeForFamily(Family family, Category category)
        {
            RemoveNodesForFamilies(new[] { family }, category);
        }

        public void AddNodesForFamilies(IEnumerable<Family> families, Category category)
        {
            if (TopCategoryViewModel.GetBrowserNode(category) is CategoryViewModel parentCatVM)
            {
                foreach (var family in families)
                {
                    parentCatVM.AddNewFamilyViewModel(family);
                }
            }
            else
            {
                // The category has no node, so walk up to the nearest ancestor that has one and
                // add the child-most missing category under it. For A/B/C where only A is shown,
                // the loop stops at A with prevCategory = B, and B is added under A. If no
                // ancestor has a node, or the category has no parent, nothing is added.
                Category prevCategory = null;
                parentCatVM = null;
                while (category.ParentCategory != null)
                {
                    prevCategory = category;
                    category = category.ParentCategory;

                    parentCatVM = TopCategoryViewModel.GetBrowserNode(category) as CategoryViewModel;
                    if (parentCatVM != null)
                        break;
                }

                if (parentCatVM != null && prevCategory != null)
                {
                    parentCatVM.AddNewCategoryViewModel(prevCategory);
                }
            }
        }

        public void UpdateNodeForFamily(Family family)
        {
            if (family == null)
            {
                return;
            }
            var category = family.Category;
            if (category == null)
            {
                return;
            }
            if (TopCategoryViewModel.GetBrowserNode(category) is CategoryViewModel parentCatVM)
            {
                // Removing and re-adding refreshes the family's node. Adding after removing keeps
                // a single node for the family.
                parentCatVM.RemoveFamilyViewModel(family);
                parentCatVM.AddNewFamilyViewModel(family);
            }
        }

        public void RemoveNodesForFamilies(IEnumerable<Family> families, Category category)
        {
            // Families are removed only when their category already has a node in the tree.
            if (TopCategoryViewModel.GetBrowserNode(category) is CategoryViewModel parentCatVM)
            {
                foreach (var family in families)
                {
                    parentCatVM.RemoveFamilyViewModel(family);
                }
            }
        }

        public void SearchAssets(string searchText, bool showSearchResult)
        {
            // if you wish to have a "search results" folder but not actually get any assets there, then use null.
            // This can be useful if you want to show also favorites, and if you don't want to show anything in the
            // "search results" folder.
            if (SearchCategoryViewModel == null)
                return;

            IEnumerable<Family> families = FactoryCore.AssetDataService.SearchByTextResult(searchText);

            PopulateSearchedAssets(families, showSearchResult);
        }

        public void SearchAssets(IEnumerable<Tuple<SearchParam, string>> criteria, bool showSearchResult)
        {
            if (SearchCategoryViewModel == null)
                return;

            IEnumerable<Family> families = FactoryCore.AssetDataService.SearchResult(criteria);

            PopulateSearchedAssets(families, showSearchResult);
        }

        public Family FindAndShowAssetInTree(Guid familyId)
        {
            // Returns null whenever there is no search folder, even if the family exists.
            if (SearchCategoryViewModel == null)
                return null;

            Family family = FactoryCore.AssetDataService.SearchResult(familyId);
            if (family != null)
            {
                // search the tree to see if the family is already there
                BrowserNodeViewModel node = FindNodeByID(TopCategoryViewModel, family.FamilyXMLFilePath);
                if (node != null)
                {
                    // select the node
                    CollapseAndDeactivateNodeAndChildren(TopCategoryViewModel);
                    if (node.Parent != null)
                    {
                        node.Parent.IsExpanded = true; // we need the parent to be expended so that it's visible
                        // A parent that is not a CategoryViewModel sets the current category to
                        // null, which the getter turns into TopCategoryViewModel.
                        CurrentCategoryViewModel = node.Parent as CategoryViewModel;
                    }

                    node.IsActive = node.IsSelected = true;
                }
                else // couldn't find the tree. 
                {
                    // A family not yet in the tree is shown in the search folder instead.
                    List<Family> families = new List<Family>();
                    families.Add(family);
                    PopulateSearchedAssets(families, true);
                }
            }

            return family;
        }

        private void CollapseAndDeactivateNodeAndChildren(BrowserNodeViewModel node)
        {
            if (node.IsExpanded)
                node.IsExpanded = false;

            if (node.IsActive)
                node.IsActive = false;

            if (node.IsSelected)
                node.IsSelected = false;

            if (node.Children != null)
            {
                foreach (BrowserNodeViewModel child in node.Children)
                {
                    CollapseAndDeactivateNodeAndChildren(child);
                }
            }
        }

        /// <summary>
        /// Finds a node by its id, given a parent node to search
        /// </summary>
        /// <param name="nodeToSearch"></param>
        /// <param name="idOfNodeToFind"></param>
        /// <returns>The browser node, given its id, or null if not found</returns>
        private BrowserNodeViewModel FindNodeByID(BrowserNodeViewModel nodeToSearch, string idOfNodeToFind)
        {
            // Depth-first search using an exact, case-sensitive string match; the first match
            // wins.
            if (nodeToSearch.UniqueIdentifier == idOfNodeToFind)
            {
                return nodeToSearch;
            }
            else
            {
                if (nodeToSearch.Children != null)
                {
                    BrowserNodeViewModel nodeToReturn = null;
                    foreach (BrowserNodeViewModel child in nodeToSearch.Children)
                    {
                        nodeToReturn = FindNodeByID(child, idOfNodeToFind);

                        if (nodeToReturn != null)
                            return nodeToReturn;
                    }
                }
            }
            return null;
        }

        public void PopulateSearchedAssets(IEnumerable<Family> families, bool showSearchResult)
        {
            if (SearchCategoryViewModel == null)
                return;

            //collapse all root nodes before search
            foreach (var node in RootNodes)
            {
                // Every root is collapsed before results are shown, favourites included.
                node.IsExpanded = false;
            }
                     
            SearchCategoryViewModel.PopulateAssets(families, showSearchResult, true);
        }

        /// <summary>
        /// Navigate to the parent category
        /// </summary>
        public void NavigateToParentCategory()
        {
            // At the top node the parent is not a CategoryViewModel, so this does nothing.
            if (CurrentCategoryViewModel.Parent is CategoryViewModel parnetCategoryVM)
            {
                CurrentCategoryViewModel = parnetCategoryVM;
            }
        }        

        /// <summary>
        /// Adds asset to Favorites folder
        /// </summary>
        /// <param name="param1">Folder, where asset was added to favorites</param>
        /// <param name="param2">Family to add</param>
        void FavoriteAdded(object param1, object param2)
        {
            // Results are not initialized in previous version of your app?
            // Then they are not initialized now, e.g. - this method should do nothing, like in Lab
            if (FavoriteCategoryViewModel == null)
                return;

            var folder = param1 as FavoriteAssets;
            var familyVM = param2 as FamilyViewModel;
            if (folder == null || familyVM == null)
                return; // should never happen, as we immediately removes folders in case they are empty, so UI does not allow you to select them anyway

            Family selectedFamily = familyVM.Family;

            // The asset may only be a favorite in a single folder. Therefore, we need to check first if it is already favorite elsewhere, and if so:
            // 1. remove it, so we won't have duplicate 
            // 2. if we removed from 'current' folder, notify user that asset was moved on purpose
            FavoriteAssets oldFolder;
            // An asset may sit in only one favourites folder, so its node is taken out of the old
            // folder before it is added to the new one.
            FavoriteAssets.Instance.FindFavoriteAsset(selectedFamily, out oldFolder);
            if (oldFolder != null &&
                oldFolder != folder)
            {
                BrowserNodeViewModel oldCategoryNode = FavoriteCategoryViewModel.GetBrowserNode(oldFolder);
                // Matches the family by reference on DataObject.
                BrowserNodeViewModel oldFamilyNode = oldCategoryNode.Children.FirstOrDefault(p => p.DataObject == selectedFamily);
                if (oldFamilyNode != null)
                    oldCategoryNode.Children.Remove(oldFamilyNode);
            }

            // The favourites store is updated before the tree. The check below keeps a node from
            // being added twice when the folder already shows the family.
            FavoriteAssets.AddAsset(selectedFamily, folder);  // save changes

            //Add new node in UI
            var categoryVM = FavoriteCategoryViewModel.GetBrowserNode(folder) as CategoryViewModel;
            if (categoryVM != null &&
                !categoryVM.Children.Any(p=>p.DataObject == selectedFamily))
            {
                categoryVM.InsertChildBySortOption(familyVM);
            }

            // UpdateNodeContextMenu for the specificFamilyVM
            familyVM.UpdateNodeContextMenu();            
        }

        /// <summary>
        /// Removes asset from Favorites folder
        /// </summary>
        /// <param name="param1">Family to remove</param>
        /// <param name="param2">Folder, where asset was removed from favorites</param>
        void FavoriteRemoved(object param1, object param2)
        {
            // Results are not initialized in previous version of your app?
            // Then they are not initialized now, e.g. - this method should do nothing, like in Lab
            if (FavoriteCategoryViewModel == null)
                return;

            // Update UI
            var familyVM = param1 as FamilyViewModel;
            if (FavoriteCategoryViewModel != null &&
                familyVM != null)
            {
                var categoryVM = FavoriteCategoryViewModel.GetBrowserNode(param2);
                if (categoryVM != null)
                    categoryVM.Children.Remove(familyVM);
            }
        }

        void FavoriteFolderAdded(object param1, object param2)
        {
            // Results are not initialized in previous version of your app?
            // Then they are not initialized now, e.g. - this method should do nothing, like in Lab
            if (FavoriteCategoryViewModel == null)
                return;

            // Check and cast params
            var folderCollection = param1 as FavoriteAssets;
            var folder = param2 as FavoriteFolder;
            if (folderCollection == null ||
                folder == null)
                return;

            // Add folder to UI
            var categoryVM = FavoriteCategoryViewModel.GetBrowserNode(folderCollection) as CategoryViewModel;
            if (categoryVM != null)
            {
                // The folder's display name is used for both Name and DisplayName.
                var category = new Category { Name = folder.DisplayName, DisplayName = folder.DisplayName };
                // The new folder node gets default CategoryOptions, not the browser's sort and
                // copy options.
                var folderVM = new FavoriteFolderViewModel(categoryVM, category, folder, new CategoryOptions())
                {
                    AssetBrowserContext = this
                };
                categoryVM.InsertChildBySortOption(folderVM);
            }
        }

        void FavoriteFolderRemoved(object param1, object param2)
        {
            // Results are not initialized in previous version of your app?
            // Then they are not initialized now, e.g. - this method should do nothing, like in Lab
            if (FavoriteCategoryViewModel == null)
                return;

            // Check and cast params
            var folderCollection = param1 as FavoriteAssets;
            var folder = param2 as FavoriteFolder;
            if (folderCollection == null ||
                folder == null)
                return;

            // Remove folder from UI
            var catVM = FavoriteCategoryViewModel.GetBrowserNode(folderCollection);
            var catFolderVM = FavoriteCategoryViewModel.GetBrowserNode(folder) as FavoriteFolderViewModel;

            if (catVM != null &&
                catFolderVM != null)
            {
                catVM.Children.Remove(catFolderVM);


                // Remove all favorites from Custom Folder (if there are any), because they are still sotored in other folder
                // and won't be removed automaticaly
                var fams = catFolderVM.AllContainingChildren.OfType<FamilyViewModel>();
                fams.ToList().ForEach(p =>
                {
                    p.UpdateNodeContextMenu();
                });

                // cleanup
                catFolderVM.Dispose();
            }
        }

        void FavoriteFolderRenamed(object param1, object param2)
        {
            // Results are not initialized in previous version of your app?
            // Then they are not initialized now, e.g. - this method should do nothing, like in Lab
            if (FavoriteCategoryViewModel == null)
                return;

            // Check and cast params
            var folder = param1 as FavoriteFolder;
            var name = param2 as String;
            if (folder == null ||
                string.IsNullOrEmpty(name))
                return;

            // Update name of folder in UI
            var viewModel = FavoriteCategoryViewModel.GetBrowserNode(folder);
            // Skipping an equal name avoids a needless property change.
            if (viewModel != null &&
                viewModel.Name != name)
            {
                viewModel.Name = name;
            }
        }
        #endregion

        #region Browser collections

        public CategoryViewModel TopCategoryViewModel { get; private set; }

        /// <summary>
        /// Collection of currently viewed nodes
        /// </summary>
        public ObservableCollection<BrowserNodeViewModel> RootNodes
        {
            get
            {
                return TopCategoryViewModel.Children;
            }
        }

        /// <summary>
        /// The latest visited directory
        /// </summary>
        private string CurrentDirectoryPath
        {
            get { return m_currentDirectoryPath; }
            set
            {
                // An unchanged value skips the ancestor lookup.
                if (m_currentDirectoryPath == value)
                {
                    return;
                }

                m_currentDirectoryPath = value;

                //if the path is invalid, we will find the valid ancestor
                if (!AssetConfiguration.VirtualFullPaths.Contains(m_currentDirectoryPath) && !string.IsNullOrEmpty(m_currentDirectoryPath))
                {
                    m_currentDirectoryPath = GetValidAncestorPath(m_currentDirectoryPath);
                }
            }
        }

        private string GetValidAncestorPath(string path)
        {
            // Past the root no ancestor is left: the empty path is kept, as the setter keeps it.
            if (string.IsNullOrEmpty(path) || IsValidFilePath(path))
                return path;

            return GetValidAncestorPath(Path.GetDirectoryName(path));
        }

        private static bool IsCloudFilePath(string path)
        {
            // Paths under the cloud content library count as valid without a disk check; the
            // prefix comparison ignores case.
            return path.StartsWith(ContentSettings.CurrentSettings.CloudContentLibraryDir, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsValidFilePath(string path)
        {
            if (IsCloudFilePath(path))
            {
                return true;
            }

            return File.Exists(path) || Directory.Exists(path);
        }

        /// <summary>
        /// Get the currently viewed node
        /// </summary>
        public CategoryViewModel CurrentCategoryViewModel
        {
            get
            {
                // The getter never returns null while TopCategoryViewModel is set.
                if (m_currentCategoryViewModel == null)
                {
                    m_currentCategoryViewModel = TopCategoryViewModel;
                }
                return m_currentCategoryViewModel;
            }
            set
            {
                // Assigning null clears the node but keeps the last directory path.
                if (m_currentCategoryViewModel != value)
                {
                    m_currentCategoryViewModel = value;
                    if (m_currentCategoryViewModel != null)
                    {
                        CurrentDirectoryPath = m_currentCategoryViewModel.UniqueIdentifier;
                    }
                    OnPropertyChanged("CurrentCategoryViewModel");
                }
            }
        }

        public SpecialCategoryViewModel SearchCategoryViewModel { get; private set; }

        public SpecialCategoryViewModel FavoriteCategoryViewModel { get; private set; }

        /// <summary>
        /// Gets a reference to the System asset node
        /// </summary>
        public BrowserNodeViewModel SystemRootNodeViewModel
        {
            get
            {
                // Root nodes are found by their localized display name, ignoring case, so a source
                // shown under that same name would match too.
                return RootNodes.FirstOrDefault(f => f.Name.Equals(Resource.IDS_ASSETBROWSER_SYSTEM_ASSET, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Gets a the User root node view model.
        /// </summary>
        public BrowserNodeViewModel UserRootNodeViewModel
        {
            get
            {
                return RootNodes.FirstOrDefault(f => f.Name.Equals(Resource.IDS_ASSETBROWSER_USER_ASSET, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Gets a the Personal Cloud root node view model.
        /// </summary>
        public BrowserNodeViewModel PersonalCloudRootNodeViewModel
        {
            get
            {
                return RootNodes.FirstOrDefault(f => f.Name.Equals(Resource.IDS_ASSETBROWSER_PERSONAL_CLOUD_ASSET, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// Checks if its the currently viewed node
        /// </summary>
        /// <param name="vm"></param>
        /// <returns></returns>
        private bool IsBrowserNodeSelected(BrowserNodeViewModel vm)
        {
            BrowserNodeViewModel parentVM = CurrentCategoryViewModel;
            // True when vm is the current category or one of its ancestors. The walk stops before
            // TopCategoryViewModel, so the top node itself is never reported as selected.
            do
            {
                if (parentVM == vm)
                {
                    return true;
                }
                parentVM = parentVM.Parent;
            } while (parentVM != null && parentVM != TopCategoryViewModel);

            return false;
        }

        /// <summary>
        /// Gets whether or not we're in list view and we have a parent to navigate to.
        /// </summary>
        public bool IsUpEnabled => ViewType == ViewType.ListView
                                   && this.CurrentCategoryViewModel.Parent != null;

        /// <summary>
        /// Checks whether a given DataSource is contained in the ShowDataSources collection.
        /// </summary>
        /// <param name="dataSource"></param>
        /// <returns></returns>
        private bool IsDataSourceInShowList(AssetDataSource dataSource)
        {
            // HasFlag is true only when all bits of the source's type are in the show mask. With a
            // mask of System|User, a User source passes and a ContentCenter source does not.
            return AssetBrowserOptions.DataSourceTypesToShow.HasFlag(dataSource.DataSourceType);
        }
               

        /// <summary>
        /// Gets or sets if should show 'show asset tooltip setting' to user
        /// </summary>
        public bool EnableAssetToolTip
        {
            get
            {
                return ContentSettings.CurrentSettings.EnableAssetToolTip;
            }
        }

        public SortType SortType => AssetBrowserOptions.SortType;

        public SortOrder SortOrder => AssetBrowserOptions.SortOrder;

        public void SetSortOptions(SortType sortType, SortOrder sortOrder)
        {
            // Options are stored first, so root nodes created later build their CategoryOptions
            // with the new sort.
            AssetBrowserOptions.SortType = sortType;
            AssetBrowserOptions.SortOrder = sortOrder;

            //set sort options for all the other root nodes
            foreach (BrowserNodeViewModel node in RootNodes)
            {
                // Requires every root node, search and favourites included, to be a
                // CategoryViewModel; the cast throws otherwise.
                SetSortOptionsRecursively((CategoryViewModel)node, sortType, sortOrder);
            }

            OnPropertyChanged("SortType");
            OnPropertyChanged("SortOrder");

            //save it to the configuration file (AssetDataSources.xml)
            ContentSettings.CurrentSettings.SetBrowserSortOptions((int)sortType, (int)sortOrder);
        }

        /// <summary>
        /// set sort options for the browser node and its children recursively
        /// </summary>
        /// <param name="categoryVM"></param>
        /// <param name="sortType"></param>
        /// <param name="sortOrder"></param>
        private void SetSortOptionsRecursively(CategoryViewModel categoryVM, SortType sortType, SortOrder sortOrder)
        {
            // Children are re-sorted before their parent.
            foreach (BrowserNodeViewModel node in categoryVM.Children)
            {
                if (node is CategoryViewModel subCategoryViewModel)
                {
                    SetSortOptionsRecursively(subCategoryViewModel, sortType, sortOrder);
                }
            }
            categoryVM.SetSortOptions(sortType, sortOrder);
        }

        #endregion

        #region REF methods

        /// <summary>
        /// Goes over special containers (like Search results or Favorites) and removes the selected family.
        /// </summary>
        /// <param name="family"></param>
        public void CleanupFamilySepcialContainers(Family family)
        {
            // Search Results and Favorites folders
            var favs = FavoriteCategoryViewModel as FavoritesCategoryViewModel;
            if (favs != null)
                RecursiveRemoveFamily(favs, family);

            var search = SearchCategoryViewModel as SearchCategoryViewModel;
            if (search != null)
                RecursiveRemoveFamily(search, family);
        }

        private void RecursiveRemoveFamily(CategoryViewModel categoryVM, Family family)
        {
            if (categoryVM == null ||
                categoryVM.Children == null ||
                categoryVM.Children.Count <= 0)
                return;

            FamilyViewModel toRemove = null;
            // Only the first matching family at each level is removed. Once it is found, later
            // sibling categories at that level are not searched.
            foreach (var item in categoryVM.Children)
            {
                FamilyViewModel fam = item as FamilyViewModel;
                if (fam != null && fam.Family.Id == family.Id)
                {
                    toRemove = fam;
                    break;
                }
                else
                {
                    CategoryViewModel cat = item as CategoryViewModel;
                    if (cat != null)
                        RecursiveRemoveFamily(cat, family);
                }
            }

            // Removal happens after the loop, because changing the collection while enumerating it
            // throws.
            if (toRemove != null)
                categoryVM.Children.Remove(toRemove);
        }

        /// <summary>
        /// Find and hide the empty category
        /// </summary>
        /// <param name="category"></param>
        public void HideEmptyCategory(Category category)
        {
            // get CategoryViewModel by category
            if (!(TopCategoryViewModel.GetBrowserNode(category) is CategoryViewModel
                    categoryVM))
            {
                return;
            }

            RecursiveHideEmptyCategory(categoryVM);
        }

        private static void RecursiveHideEmptyCategory(CategoryViewModel categoryViewModel)
        {
            // Walks upward, removing categories that have no families anywhere beneath them. It
            // stops at the first non-empty category, and it never removes a category whose parent
            // is the root node. For Root/A/B where B and A are both empty, B is removed and A is
            // kept.
            if (categoryViewModel == null ||
                categoryViewModel.Category == null ||
                categoryViewModel.Category.AllContainingFamilies.Count > 0)
            {
                return;
            }

            if (!(categoryViewModel.Parent is CategoryViewModel
                    parentVM) || parentVM == categoryViewModel.RootBrowserNodeViewModel)
            {
                return;
            }

            parentVM.RemoveCategoryViewModel(categoryViewModel.Category);
            RecursiveHideEmptyCategory(parentVM);
        }

        #endregion
    }
}
