/*
 * Builds a browser tree containing only the favorites category, for use as a destination picker.
 * The options show favorites and empty categories from workgroup, cloud and favorites sources,
 * hide search results, switch off copying and moving assets, and let category names be edited. The
 * category loads its children at once, and each favorite folder found then has its remove and
 * add-subfolder context commands switched off. RootNodes holds that single category node, which
 * callers index at [0].
 */
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetService.Objects;

namespace Autodesk.Factory.Core.AssetBrowser.ViewModels
{
    public sealed class FavoriteTreeViewModel : BrowserViewModel
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public FavoriteTreeViewModel(AssetBrowserContext assetBrowserContext)
        {
            var browserOptions = new AssetBrowserOptions(
                showSearchResults: false,
                showEmptyCategory: true,
                showFavorites: true,
                dataSourceTypesToShow: DataSourceType.WorkgroupFileSystem | DataSourceType.Cloud | DataSourceType.Favorites);

            var categoryOptions = new CategoryOptions(
                showEmptyCategory: true,
                isDesktopApplication: browserOptions.IsDesktopApplication,
                sortType: browserOptions.SortType,
                sortOrder: browserOptions.SortOrder
                )
            {
                EnableCopyAsset = false,
                EnableMoveAsset = false,
                CategoryNameEditable = true,
            };

            this.FavoritesCategoryViewModel = new FavoritesCategoryViewModel(assetBrowserContext.TopCategoryViewModel, categoryOptions)
            {
                AssetBrowserContext = assetBrowserContext,
                ShowAssets = false,
                NameEditable = false
            };
            // Children have to be loaded here, before the scan below, or there would be no folder
            // nodes to adjust.
            this.FavoritesCategoryViewModel.LoadChildren();

            // Disable favorite folder context menu.
            var all = this.FavoritesCategoryViewModel.AllContainingChildren.OfType<FavoriteFolderViewModel>().ToList();
            all.ForEach(p =>
            {
                p.EnableRemoveFavorite = false;
                p.EnableAddSubFolderContextMenuCommand = false;
            });

            // The collection is built once and holds exactly one node, the favorites category.
            m_rootNodes = new ObservableCollection<BrowserNodeViewModel>();
            m_rootNodes.Add(this.FavoritesCategoryViewModel);
        }

        internal FavoritesCategoryViewModel FavoritesCategoryViewModel
        {
            get;
            private set;
        }

        public override ObservableCollection<BrowserNodeViewModel> RootNodes
        {
            get
            {
                return m_rootNodes;
            }
        }

        /// <summary>
        /// Data members.
        /// </summary>
        ObservableCollection<BrowserNodeViewModel> m_rootNodes;
    }
}
