/*
 * Presents one asset category as a node in a WPF browser tree, holding its subcategories and its
 * filter-passing families as child view models. Each child is placed with a binary search so
 * Children stays ordered by the current sort type and order, and categories always come before
 * families. DateModified tracks the newest child and is pushed up through the ancestor categories
 * whenever a child is added, removed or changes date. The large icon is a folder picture tiled
 * with up to four family thumbnails. Context-menu commands gather families from all descendants
 * and hand them to a shared executor for batch download or update.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Autodesk.Factory.Core.AssetService.Adapters;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Analytics;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.Images;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.AssetBrowser.Utilities;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.Properties;
using Autodesk.Factory.Core.Settings;
using Autodesk.Factory.Core.AssetBrowser.ViewModels;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    public class CategoryViewModel : AssetInfoViewModel
    {
        /// <summary>
        /// When false, AddNewCategoryViewModel drops a subcategory whose view model still has no
        /// children after LoadChildren. The value is handed down to every child category through
        /// CategoryOptions.
        /// </summary>
        bool m_showEmptyCategory;

        /// <summary>
        /// Tile geometry for GetTiledImageSource on a 96x96 base. Two 40x40 tiles per row starting
        /// at 7 give x of 7 or 47 and y of 7 or 47, so the tiles end at 87.
        /// </summary>
        const int CHILD_WIDTH = 40;
        const int CHILD_HEIGHT = 40;
        const int START_X = 7;
        const int START_Y = 7;

        /// <summary>
        /// Read by CompareBySortOptions, copied into the options of new child categories, and
        /// replaced only through SetSortOptions.
        /// </summary>
        private SortType m_sortType;
        private SortOrder m_sortOrder;

        /// <summary>
        /// Defaults are set first and are partly overridden by options. With null options, empty
        /// categories are hidden and both sort fields keep their enum defaults.
        /// </summary>
        public CategoryViewModel(Category category, BrowserNodeViewModel parent, CategoryOptions options) : base(category, parent)
        {
            ShowAssets = true;
            EnableNewContextMenuCommand = false;
            EnableMoveAssetContextMenu = true;
            EnableCopyAssetContextMenu = true;
            if (options != null)
            {
                m_showEmptyCategory = options.ShowEmptyCategory;
                m_sortType = options.SortType;
                m_sortOrder = options.SortOrder;
                NameEditable = options.CategoryNameEditable;
                IsDesktopApplication = options.IsDesktopApplication;
                EnableCopyAssetContextMenu = options.EnableCopyAsset;
                EnableMoveAssetContextMenu = options.EnableMoveAsset;
                BrowserNodeContextMenuVisibility = options.IsDesktopApplication;
            }
            
            // Download and update commands stay false, the bool default, unless the data source
            // type is one of the listed types.
            if(Category != null && Category.DataSource != null)
            {
                switch (Category.DataSource.DataSourceType)
                {
                    case DataSourceType.FileSystem:
                    case DataSourceType.PublicServer:
                    case DataSourceType.ESD:
                    case DataSourceType.PrivateServer:
                    case DataSourceType.CustomServer:
                        EnableDownloadAssetsCommand = true;
                        EnableUpdateAssetsCommand = true;
                        break;
                    default:
                        break;
                }
               
            }
        }

        /// <summary>
        /// Both image properties depend on theme-specific pictures, so raising them makes the
        /// bindings fetch pictures for the new theme.
        /// </summary>
        protected override void CurrentTheme_ThemeChanged(object sender, EventArgs e)
        {
            OnUpdateStatus();
        }

        /// <summary>
        /// Subcategories are added first, then families that pass AssetDataService.SatisfiesFilter
        /// when ShowAssets is set. Both go through the Add methods, which skip children already
        /// present and insert in sorted position.
        /// </summary>
        public override void LoadChildren()
        {
            foreach (var subcategory in Category.Subcategories)
            {
                AddNewCategoryViewModel(subcategory);
            }

            if (ShowAssets)
            {
                var families = from f in Category.Families
                               where AssetDataService.SatisfiesFilter (f)
                               select f;

                foreach (var family in families)
                {
                    AddNewFamilyViewModel(family);
                }
            }
        }

        internal bool ShowAssets { get; set; }

        /// <summary>
        /// Null when DataObject is not a Category, which several members check before use.
        /// </summary>
        public Category Category
        {
            get { return DataObject as Category; }
        }

        public string DirectoryPath
        {
            get
            {
                if (Category != null)
                {
                    return Category.DirectoryPath;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Server categories report their server path and every other category reports its
        /// directory path. Without a category this is an empty string.
        /// </summary>
        public virtual string CategoryPath
        {
            get
            {
                if (Category == null)
                {
                    return string.Empty;
                }

                var serverCategory = Category as ServerCategory;
                return serverCategory == null ? Category.DirectoryPath : serverCategory.ServerCategoryPath;
            }
        }

        public override ImageSource ImageSource
        {
            get
            {
                return IconImageSource(IconSize.Small, IsExpanded);
            }
        }

        public override ImageSource BigImageSource
        {
            get
            {
                return IconImageSource(IconSize.Large);
            }
        }

        /// <summary>
        /// On insert, DateModified only rises, when the child is newer. On removal, it is rebuilt
        /// only if the removed child held the current maximum, so Children must no longer contain
        /// that child. Example: children dated 3, 5 and 9 with own date 9; removing 9 rescans to 5,
        /// while removing 5 changes nothing. If no children remain, the date stays MinValue. It
        /// returns true whenever a rescan ran, even if the value came out the same.
        /// </summary>
        private bool UpdateDateModified(AssetInfoViewModel child, bool newlyInsert)
        {
            bool isUpdated = false;
            DateTime childDateModified = child.DateModified;
            if (newlyInsert && childDateModified > this.DateModified)
            {
                this.DateModified = childDateModified;
                isUpdated = true;
            }
            else if (!newlyInsert && childDateModified == this.DateModified)
            {
                this.DateModified = DateTime.MinValue;
                foreach (var childNode in this.Children)
                {
                    var childAssetNode = childNode as AssetInfoViewModel;
                    if (childAssetNode.DateModified > this.DateModified)
                    {
                        this.DateModified = childAssetNode.DateModified;
                    }
                }
                isUpdated = true;
            }

            return isUpdated;
        }

        /// <summary>
        /// Stops unless the parent is a CategoryViewModel that already lists this node. A
        /// subcategory being filled by LoadChildren inside AddNewCategoryViewModel is not yet
        /// inserted, so its inner updates stay local until it is inserted.
        /// </summary>
        private void PropagateDateModifiedChangeToParent()
        {
            CategoryViewModel parentNode = this.Parent as CategoryViewModel;
            if (parentNode != null && parentNode.Children.Contains(this))
            {
                parentNode.OnChildDateModifiedChanged(this);

            }
        }

        /// <summary>
        /// A changed child can only raise this node's date. When sorting by date, the child is
        /// removed and reinserted at its new position. The UpdateDateModified call inside
        /// InsertChildViewModel then finds nothing newer, so only the first result decides whether
        /// the change moves further up.
        /// </summary>
        protected virtual void OnChildDateModifiedChanged(CategoryViewModel childCatVM)
        {
            var result = UpdateDateModified(childCatVM, true);
            if (this.SortType == SortType.ByDateModified)
            {
                this.Children.Remove(childCatVM);
                InsertChildViewModel(childCatVM);

            }
            if (result)
            {
                PropagateDateModifiedChangeToParent();
            }
        }

        /// <summary>
        /// Without a category, the static big open-folder picture is used for both sizes.
        /// </summary>
        private ImageSource IconImageSource(IconSize size, bool isExpanded = false)
        {
            if (Category == null)
            {
                return DefaultCategoryImageSource;
            }

            return GetCategoryImage(size, isExpanded);
        }

        /// <summary>
        /// The small icon switches between closed and open folder with IsExpanded, so its binding
        /// must be refreshed.
        /// </summary>
        protected override void PropertyChangedCompleted(string propertyName)
        {
            switch (propertyName)
            {
                case "IsExpanded":
                    this.OnPropertyChanged("ImageSource");
                    break;
                default:
                    break;
            }
        }

        internal override void OnUpdateStatus()
        {
         
            OnPropertyChanged("ImageSource");
            OnPropertyChanged("BigImageSource");
        }

        

        public bool EnableNewContextMenuCommand { get; set; }

        public bool EnableAddSubFolderContextMenuCommand { get; set; }

        public bool EnableDownloadAssetsCommand { get; set; }

        public bool EnableUpdateAssetsCommand { get; set; }

        /// <summary>
        /// New and Add subfolder come before the base items, and download and update come after
        /// them. Each item appears only when its Enable flag is set.
        /// </summary>
        protected override void AddContextMenuItems(ContextMenuItemCollection items)
        {
            if (EnableNewContextMenuCommand)
            {
                items.Add(BrowserResources.IDS_ASSETBROWSER_TREEVIEW_CONTEXTMENU_NEW, AddDummySubCategoryCommand, "", false);
            }

            if (EnableAddSubFolderContextMenuCommand)
            {
                items.Add(BrowserResources.IDS_ASSETBROWSER_CONTEXTMENU_ADD_SUBFOLDER, AddSubFolderCommand, "", false);
            }
            

            base.AddContextMenuItems(items);


            if (EnableDownloadAssetsCommand)
            {
                items.Add(BrowserResources.IDS_ASSETBROWSER_CONTEXTMENU_DOWNLOADASSETS, DownloadAssetsCommand, "", false);
            }

            if (EnableUpdateAssetsCommand)
            {
                items.Add(BrowserResources.IDS_ASSETBROWSER_CONTEXTMENU_UPDATEASSESTS, UpdateAssetsCommand, "", false);
            }
        }

        /// <summary>
        /// Each read of the property builds a new RelayCommand.
        /// </summary>
        public ICommand AddDummySubCategoryCommand
        {
            get { return new Autodesk.Factory.Utils.Wpf.MvvmFoundation.RelayCommand(DoAddDummySubCategory); }
        }

        private void DoAddDummySubCategory()
        {
            DummyCategoryViewModel.AddSubDummyCategoryViewModel(this, Resource.IDS_DEFAULT_FOLDER_NAME);
        }

        public ICommand AddSubFolderCommand
        {
            get { return new Autodesk.Factory.Utils.Wpf.MvvmFoundation.RelayCommand(DoAddSubFolder); }
        }

        /// <summary>
        /// Throws NotImplementedException unless a subclass overrides it. The Add subfolder menu
        /// item calls it when EnableAddSubFolderContextMenuCommand is set.
        /// </summary>
        protected virtual void DoAddSubFolder()
        {
            throw new NotImplementedException(nameof(DoAddSubFolder));
        }

        public ICommand DownloadAssetsCommand
        {
            // The command records an analytics entry under the given name when it runs.
            get { return new RelayCommandWithAnalyticsRecording(DoDownloadAssets, "DownloadAssetsCommand"); }
        }

        protected virtual void DoDownloadAssets()
        {
            RetrieveAssets(this.IsFamilyNeedDownload);
        }

        public ICommand UpdateAssetsCommand
        {
            get { return new RelayCommandWithAnalyticsRecording(DoUpdateAssets, "UpdateAssetsCommand"); }
        }

        protected virtual void DoUpdateAssets()
        {
            RetrieveAssets(this.IsFamilyNeedUpdate,true);
        }

        /// <summary>
        /// Families come from every descendant, not just direct children, and are kept when
        /// familyFilter accepts them. Both filters accept only ServerFamily, so the cast leaves no
        /// nulls. An empty result shows an information box matching isUpdate. A false result from
        /// the executor means a batch is already running, and the user is told so.
        /// </summary>
        private void RetrieveAssets(Func<Family, bool> familyFilter, bool isUpdate = false)
        {
            var containingFamilies = this.AllContainingFamilies;
            List<ServerFamily> needDownloadFamilies = new List<ServerFamily>();
            foreach(var family in containingFamilies)
            {
                if (familyFilter(family))
                {
                    needDownloadFamilies.Add(family as ServerFamily);
                }
            }

            if(needDownloadFamilies == null || needDownloadFamilies.Count<=0)
            {
                if (isUpdate)
                    MessageBox.Show(BrowserResources.BatchCommand_NoAssetNeedUpdate, BrowserResources.Autodesk_Factory_Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                else
                    MessageBox.Show(BrowserResources.BatchCommand_NoAssetNeedDownload, BrowserResources.Autodesk_Factory_Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                return;
            }

            if(!GlobalDownloadExecutor.DownloadExecutorInstance.ExecuteAction(needDownloadFamilies, isUpdate))
            {
                MessageBox.Show(BrowserResources.BatchCommandIsExecuting, BrowserResources.BatchCommandIsExecuting_Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }


        }

        /// <summary>
        /// Accepts server families that are not Downloading, Incompatible or Outdated. Outdated
        /// ones are left to the update path.
        /// </summary>
        private bool IsFamilyNeedDownload(Family familyItem)
        {
            ServerFamily familyElem = familyItem as ServerFamily;
            if (familyElem == null || familyElem.LiveState == LiveState.Downloading || familyElem.LiveState == LiveState.Incompatible || familyElem.LiveState == LiveState.Outdated)
            {
                return false;
            }

            return true;

        }
        /// <summary>
        /// Accepts only server families whose LiveState is Outdated.
        /// </summary>
        private bool IsFamilyNeedUpdate(Family familyItem)
        {
            ServerFamily familyElem = familyItem as ServerFamily;
            if (familyElem == null || familyElem.LiveState != LiveState.Outdated)
            {
                return false;
            }

            return true;

        }
        /// <summary>
        /// Flattens AllContainingChildren into its families, skipping non-family nodes and family
        /// view models without a Family. A null child set yields an empty collection.
        /// </summary>
        private FamilyCollection AllContainingFamilies
        {
            get
            {
                if (this.AllContainingChildren == null)
                {
                    return new FamilyCollection();
                }

                var familyList = new List<Family>();

                foreach (var i in this.AllContainingChildren)
                {
                    var familyItem = i as FamilyViewModel;
                    if (familyItem != null && familyItem.Family != null)
                            familyList.Add(familyItem.Family);

                }
 
                return new FamilyCollection(familyList);
            }
        }

        /// <summary>
        /// A lazy view over the direct children only, so it reflects Children as it is at
        /// enumeration time.
        /// </summary>
        private IEnumerable<FamilyViewModel> ChildFamilies
        {
            get { return Children.OfType<FamilyViewModel>(); }
        }

        /// <summary>
        /// Brings the child view models in line with the data model using set differences under the
        /// default equality of Family and Category. ToArray materializes each difference before
        /// Children is changed, because childFamilies and childCategories are lazy queries over
        /// Children. Families to add still have to pass the filter. A subcategory hidden for being
        /// empty shows up in categoriesToAdd again on each call and is re-evaluated.
        /// </summary>
        public void Update()
        {
            var childFamilies = ChildFamilies.Select(vm => (Family)vm.DataObject);
            var familiesToAdd = Category.Families.Except(childFamilies).ToArray();
            var familiesToRemove = childFamilies.Except(Category.Families).ToArray();

            foreach (var fam in familiesToRemove)
            {
                RemoveFamilyViewModel(fam);
            }

            foreach (var fam in familiesToAdd)
            {
                AddNewFamilyViewModel(fam);
            }

            var childCategories = Children.OfType<CategoryViewModel>().Select(vm => (Category)vm.DataObject);
            var actualSubCategories = Category.Subcategories;

            var categoriesToAdd = actualSubCategories.Except(childCategories).ToArray();
            var categoriesToRemove = childCategories.Except(actualSubCategories).ToArray();
            var categoriesToRefresh = actualSubCategories.Intersect(childCategories).ToArray();

            foreach (var cat in categoriesToRemove)
            {
                RemoveCategoryViewModel(cat);
            }

            foreach (var cat in categoriesToAdd)
            {
                AddNewCategoryViewModel(cat);
            }

            foreach (var cat in categoriesToRefresh)
            {
                ((CategoryViewModel)GetDirectChildBrowserNode(cat)).Update();
            }
        }

        /// <summary>
        /// Returns null when the family is already a direct child or fails the filter. Otherwise
        /// the new view model inherits this node's desktop and context-menu flags plus the tooltip
        /// setting before it is inserted in sorted order.
        /// </summary>
        public BrowserNodeViewModel AddNewFamilyViewModel(Family family)
        {
            if (GetDirectChildBrowserNode(family) == null && AssetDataService.SatisfiesFilter (family))
            {

                var childVm = FamilyViewModelFactory.CreateViewModel(family, this);
                childVm.IsDesktopApplication = IsDesktopApplication;
                childVm.EnableCopyAssetContextMenu = EnableCopyAssetContextMenu;
                childVm.EnableMoveAssetContextMenu = EnableMoveAssetContextMenu;
                childVm.EnablePopupWindow = ContentSettings.CurrentSettings.EnableAssetToolTip;
                childVm.BrowserNodeContextMenuVisibility = this.BrowserNodeContextMenuVisibility;
                // A one-shot subscription: the tiled large icon uses family thumbnails, so the
                // first thumbnail change must redraw it.
                childVm.PropertyChanged += this.familyVM_PropertyChanged;
                InsertChildViewModel(childVm);
                return childVm;
            }
            return null;
        }

        /// <summary>
        /// Detaches after the first ImageSource change, so later thumbnail changes do not raise
        /// BigImageSource here.
        /// </summary>
        private void familyVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "ImageSource")
            {
                ((FamilyViewModel)sender).PropertyChanged -= this.familyVM_PropertyChanged;
                this.OnPropertyChanged("BigImageSource");

            }
        }

        public void RemoveFamilyViewModel(Family family)
        {
            BrowserNodeViewModel childVm = GetDirectChildBrowserNode(family);
            if (childVm != null)
            {
                RemoveChildViewModel(childVm as AssetInfoViewModel);
            }
        }

        /// <summary>
        /// The child inherits the empty-category flag, desktop flag, sort options, copy and move
        /// flags, and ShowAssets. It loads its own subtree recursively before the insert decision.
        /// With no children and m_showEmptyCategory false, it is discarded.
        /// </summary>
        public void AddNewCategoryViewModel(Category category)
        {
            if (GetDirectChildBrowserNode(category) == null)
            {
                CategoryOptions option = new CategoryOptions(this.m_showEmptyCategory, this.IsDesktopApplication, this.m_sortType, this.m_sortOrder);
                option.EnableCopyAsset = this.EnableCopyAssetContextMenu;
                option.EnableMoveAsset = this.EnableMoveAssetContextMenu;
                var childVm = new CategoryViewModel(category, this, option);
                childVm.ShowAssets = ShowAssets;
                childVm.LoadChildren();
                if (childVm.Children.Count > 0 || m_showEmptyCategory)
                {
                    InsertChildViewModel(childVm);
                }
            }
        }

        public void RemoveCategoryViewModel(Category category)
        {
            BrowserNodeViewModel childVm = GetDirectChildBrowserNode(category);
            if (childVm != null)
            {
                RemoveChildViewModel(childVm as AssetInfoViewModel);
            }
        }

        /// <summary>
        /// Renaming is delegated to the category's data adapter under a wait cursor. Any exception
        /// is caught and shown as an error, worded for a folder when the adapter is a
        /// LocalAssetDataAdapter and for a collection otherwise. It is not rethrown.
        /// </summary>
        public override void Rename(string newName)
        {
            var adapter = this.Category.DataAdapter;
            try
            {
                using (new WaitCursor())
                {
                    adapter.RenameCategory(this.Category, newName);
                }
            }
            catch (Exception ex)
            {
                var msg = adapter is LocalAssetDataAdapter ? BrowserResources.FailedRenameFolder : BrowserResources.FailedRenameCollection;
                FactoryCore.DialogService.ShowErrorMessage(this, ex, null, msg, MessageBoxImage.Error);
            }
        }
        
        /// <summary>
        /// Placement comes first and the date is updated after. The insert-side date update does
        /// not scan Children, so only a raise can move further up.
        /// </summary>
        private void InsertChildViewModel(AssetInfoViewModel newChild)
        {
            InsertChildBySortOption(newChild);

            if (UpdateDateModified(newChild, true))
            {
                PropagateDateModifiedChangeToParent();
            }
        }

        /// <summary>
        /// Removal must happen before UpdateDateModified, because a rescan that still saw the child
        /// would keep its date as the maximum.
        /// </summary>
        private void RemoveChildViewModel(AssetInfoViewModel child)
        {
            this.Children.Remove(child);
            if (UpdateDateModified(child, false))
            {
                PropagateDateModifiedChangeToParent();
            }
        }

        /// <summary>
        /// Small icons show a closed or open folder. Large icons show the tiled picture when there
        /// is at least one direct family child, and the plain open folder otherwise.
        /// </summary>
        protected ImageSource GetCategoryImage(IconSize size, bool isExpanded = false)
        {
            if (size == IconSize.Small)
            {
                if (!isExpanded)
                    return SmallFolderPicture;
                else
                    return SmallOpenFolderPicture;
            }
            if (this.ChildFamilies.Any())
            {
                return GetTiledImageSource();
            }
            else
            {
                return DefaultOpenFolderPicture;
            }
        }

        /// <summary>
        /// Takes the last four family children in Children order, reversed so the last child fills
        /// the first tile. Index 0 goes to row 0 column 0 at (7,7), 1 to (47,7), 2 to (7,47) and 3
        /// to (47,47). Fewer families leave tiles empty.
        /// </summary>
        private ImageSource GetTiledImageSource()
        {
            var sources = this.ChildFamilies.Reverse()
                                            .Take(4)
                                            .Select(family => family.ImageSource);

            var drawingGroup = new DrawingGroup();
            //get base open folder image
            var baseImage = this.BaseOpenFolderPicture;
            drawingGroup.Children.Add(new ImageDrawing(baseImage, new Rect(new Size(96, 96))));
            int index = 0;
            foreach (ImageSource familyImageSource in sources)
            {
                //top to down; left to right
                int row = index / 2;
                int column = index % 2;
                AddOverlay(drawingGroup, familyImageSource, row, column);
                index++;
            }

            // Freezing makes the drawing group read-only before it is wrapped in a DrawingImage.
            drawingGroup.Freeze();
            return new DrawingImage(drawingGroup);
        }

        /// <summary>
        /// Places one thumbnail. For example, row 1 and column 0 give a 40x40 rectangle at x 7 and
        /// y 47.
        /// </summary>
        private static void AddOverlay(DrawingGroup drawingGroup, ImageSource familyImage, int row, int col)
        {
            int x = START_X + col * CHILD_WIDTH;
            int y = START_Y + row * CHILD_HEIGHT;
            var thumbnailOverlay = new ImageDrawing(familyImage, new Rect(x,y,CHILD_WIDTH,CHILD_HEIGHT));
            drawingGroup.Children.Add(thumbnailOverlay);
        }

        /// <summary>
        /// Static, so it cannot use the per-instance pictures. It serves as the fallback when no
        /// category is attached.
        /// </summary>
        private static ImageSource DefaultCategoryImageSource
        {
            get { return BigOpenFolderPicture;}
        }

        

        /// <summary>
        /// Directory.Exists returns false for missing, null or invalid paths, which disables the
        /// command.
        /// </summary>
        protected override bool CanExploreCommandExecute()
        {
            return Directory.Exists(this.AssetInfo.FilePath);
        }

        public SortType SortType
        {
            get { return m_sortType; }
        }

        public SortOrder SortOrder
        {
            get { return m_sortOrder; }
        }

        /// <summary>
        /// Re-sorts only this node's direct children. Existing child categories keep their own
        /// options, while child categories created later copy the new ones.
        /// </summary>
        public void SetSortOptions(SortType sortType, SortOrder sortOrder)
        {
            m_sortType = sortType;
            m_sortOrder = sortOrder;

            UpdateBySortOptions();
        }

        /// <summary>
        /// Snapshots the children, clears the list and reinserts them one at a time, so each insert
        /// searches only the already sorted part. DateModified is not touched.
        /// </summary>
        private void UpdateBySortOptions()
        {
            List<BrowserNodeViewModel> children = new List<BrowserNodeViewModel>(this.Children);
            this.Children.Clear();
            foreach (var child in children)
            {
                InsertChildBySortOption(child as AssetInfoViewModel);
            }
        }

        /// <summary>
        /// A position equal to Count means the child goes last, so Add is used.
        /// </summary>
        internal virtual void InsertChildBySortOption(AssetInfoViewModel newChild)
        {
            int pos = BinarySerachInsertPosition(newChild);
            if (pos == this.Children.Count)
            {
                this.Children.Add(newChild);
            }
            else
            {
                this.Children.Insert(pos, newChild);
            }
        }

        /// <summary>
        /// Returns the index where newChild fits, from 0 to Count. An empty list skips the loop and
        /// gives 0. On an equal comparison, it returns that index, placing the new child before the
        /// equal one. Otherwise the search stops once the neighbour on the near side lies on the
        /// other side of newChild. Example with names A, C, E and D to insert: mi is 1 (C), D is
        /// greater, and the next item E is greater than D, so the result is 2.
        /// </summary>
        protected int BinarySerachInsertPosition(AssetInfoViewModel newChild)
        {
            int childrenCount = this.Children.Count;
            var left = 0;
            var right = childrenCount - 1;
            int pos = childrenCount;
            while (right >= left)
            {
                int mi = (left + right) / 2;
                var compareResult = CompareBySortOptions(newChild, this.Children[mi] as AssetInfoViewModel);
                if (compareResult == 0)
                {
                    pos = mi;
                    break;
                }
                else if (compareResult < 0)
                {
                    if (mi == 0 || CompareBySortOptions(newChild, this.Children[mi - 1] as AssetInfoViewModel) > 0)
                    {
                        pos = mi;
                        break;
                    }
                    else
                    {
                        right = mi - 1;
                        continue;
                    }
                }
                else
                {
                    if (mi == childrenCount - 1 || CompareBySortOptions(newChild, this.Children[mi + 1] as AssetInfoViewModel) < 0)
                    {
                        pos = (mi + 1);
                        break;
                    }
                    else
                    {
                        left = mi + 1;
                        continue;
                    }
                }
            }

            return pos;
        }

        /// <summary>
        /// Categories precede families, and under Default sorting non-cloud families precede
        /// CloudFamilyViewModel. Both rules return before the Descending flip, so they hold in
        /// either order. Names compare case-sensitively in the current culture. Any sort type other
        /// than Default, ByName or ByDateModified gives 0. Example: descending by name, "B" against
        /// "A" gives 1, which flips to -1, so B comes first.
        /// </summary>
        protected int CompareBySortOptions(AssetInfoViewModel left, AssetInfoViewModel right)
        {
            if (left is CategoryViewModel && !(right is CategoryViewModel))
            {
                return -1;
            }
            else if(right is CategoryViewModel && !(left is CategoryViewModel))
            {
                return 1;
            }

            if(this.SortType == SortType.Default)
            {
                if(!(left is CloudFamilyViewModel)&&right is CloudFamilyViewModel)
                {
                    return -1;
                }else if(left is CloudFamilyViewModel && !(right is CloudFamilyViewModel))
                {
                    return 1;
                }
            }
            int compareResult = 0;
            if (this.SortType == SortType.Default || this.SortType == SortType.ByName)
            {
                compareResult = string.Compare(left.Name, right.Name, false, CultureInfo.CurrentCulture);
            }
            else if (this.SortType == SortType.ByDateModified)
            {
                if (left.DateModified < right.DateModified)
                {
                    compareResult = -1;
                }
                else if (left.DateModified > right.DateModified)
                {
                    compareResult = 1;
                }
            }

            if(this.SortOrder == SortOrder.Descending)
            {
                compareResult *= -1;
            }

            return compareResult;
        }

        /// <summary>
        /// The root and its direct child categories cannot be copied, even when the base allows it.
        /// </summary>
        internal override bool CanBeCopied
        {
            get
            {
                if (!base.CanBeCopied)
                    return false;
                if (this == this.RootBrowserNodeViewModel || this.Parent == this.RootBrowserNodeViewModel)
                    return false;
                return true;

            }
        }

        /// <summary>
        /// The same restriction as CanBeCopied: neither the root nor a direct child of the root can
        /// be moved.
        /// </summary>
        internal override bool CanBeMoved
        {
            get
            {
                if (!base.CanBeMoved)
                    return false;
                if (this == this.RootBrowserNodeViewModel || this.Parent == this.RootBrowserNodeViewModel)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Looked up on every read, so after a theme change the next read returns the dark or light
        /// resource chosen by ImageUtil.
        /// </summary>
        private static ImageSource BigOpenFolderPicture {
            get
            {
                return ImageUtil.GetImageSourceByTheme(Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources.BigOpenFolder_Dark, Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources.BigOpenFolder);
            }
        }

        /// <summary>
        /// The backdrop drawn at 96x96 under the family tiles in GetTiledImageSource.
        /// </summary>
        private ImageSource BaseOpenFolderPicture
        {
            get
            {
                return ImageUtil.GetImageSourceByTheme(Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources.BaseOpenFolder_Dark, Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources.BaseOpenFolder);
            }
        }

        /// <summary>
        /// The large icon for a category with no direct family children.
        /// </summary>
        private ImageSource DefaultOpenFolderPicture {
            get
            {
                return ImageUtil.GetImageSourceByTheme(Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources.DefaultOpenFolder_Dark, Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources.DefaultOpenFolder);

            }
        }

        /// <summary>
        /// The small icon shown while the node is collapsed.
        /// </summary>
        private ImageSource SmallFolderPicture
        {
            get
            {
                return ImageUtil.GetImageSourceByTheme(Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources.SmallFolder_Dark, Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources.SmallFolder);

            }
        }

        /// <summary>
        /// The small icon shown while the node is expanded.
        /// </summary>
        private ImageSource SmallOpenFolderPicture
        {
            get
            {
                return ImageUtil.GetImageSourceByTheme(AssetBrowser.Properties.BrowserResources.SmallOpenFolder_Dark, AssetBrowser.Properties.BrowserResources.SmallOpenFolder);

            }
        }
    }
}
