/*
 * Two special tree nodes built on SpecialCategoryViewModel: one holds search results and the other
 * holds favorites. The search node is filled through the inherited PopulateAssets. When a search
 * produces no nodes, it shows a single cached text node instead. The favorites node reads its
 * content from FavoriteAssets: Populate builds one FavoriteFolderViewModel for each root folder
 * and then, when ShowAssets is on, adds the root families. Both classes pick their icons from the
 * current theme each time an icon is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.Wpf.Themes;
using Autodesk.Factory.Utils.Misc;
using Category = Autodesk.Factory.Core.AssetService.Objects.Category;

namespace Autodesk.Factory.Core.AssetBrowser.ViewModels
{
    internal sealed class SearchCategoryViewModel : SpecialCategoryViewModel
    {
        internal SearchCategoryViewModel(BrowserNodeViewModel parent, CategoryOptions options)
            : base(null, parent, options)
        {
            this.Name = Autodesk.Factory.Core.Properties.Resource.IDS_ASSETBROWSER_SEARCH_RESULTS;
            this.UniqueIdentifier = "$$Search";//make this value unique so that it is not same as any possible category
            this.IsBroughtIntoViewWhenExpanded = true;
            this.EnableDownloadAssetsCommand = true;
            this.EnableUpdateAssetsCommand = true;
        }

        public override ImageSource ImageSource
        {
            get { return SearchFolderSmallIcon; }
        }

        public override ImageSource BigImageSource
        {
            get { return SearchFolderIcon; }
        }

        static private ImageSource SearchFolderIcon
        {
            get
            {
                // Nothing is cached: each read checks the theme and loads a new bitmap, so the
                // icon follows whatever theme is current at that moment.
                var isDark = Wpf.Themes.PaletteThemes.CurrentTheme.IsDark;
                if (isDark)
                {
                    return BitmapUtil.LoadBitmap(BrowserResources.SearchFolder_Dark);
                }
                else
                {
                    return BitmapUtil.LoadBitmap(BrowserResources.SearchFolder);
                }
            }
        }

        static private ImageSource SearchFolderSmallIcon
        {
            get
            {
                var isDark = Wpf.Themes.PaletteThemes.CurrentTheme.IsDark;
                if (isDark)
                {
                    return BitmapUtil.LoadBitmap(BrowserResources.Search_Dark);
                }
                else
                {
                    return BitmapUtil.LoadBitmap(BrowserResources.Search);
                }
            }
        }

        /// <summary>
        /// Built on first read and then reused, so every empty search shows the same placeholder
        /// instance.
        /// </summary>
        private StringNodeViewModel m_noAssetSearchViewModel = null;
        public BrowserNodeViewModel NoAssetSearchViewModel
        {
            get
            {
                if (m_noAssetSearchViewModel == null)
                {
                    m_noAssetSearchViewModel = new StringNodeViewModel(this, BrowserResources.No_Asset_Match_Search);
                }
                return m_noAssetSearchViewModel;
            }
        }

        protected override void PopulateChildren(IEnumerable<Family> families)
        {
            // base.PopulateChildren adds a node for each family, and the placeholder goes in only
            // when that leaves Children empty, for example when there are zero matches.
            // PopulateAssets clears Children by default before populating, so an earlier
            // placeholder is gone before the next search fills the node.
            base.PopulateChildren(families);
            if(this.Children.Count() == 0)
            {
                this.Children.Add(NoAssetSearchViewModel);
            }
        }
    }
    internal sealed class FavoritesCategoryViewModel : SpecialCategoryViewModel, IDisposable
    {
        internal FavoritesCategoryViewModel(BrowserNodeViewModel parent, CategoryOptions options)
            : base(null, parent, options)
        {
            this.Name = BrowserResources.IDS_ASSETBROWSER_FAVORITE;
            this.UniqueIdentifier = "$$Favorite";
            // Options is kept here because Populate passes it to each folder view model it builds.
            this.Options = options;
            this.DataObject = FavoriteAssets.Instance;
            EnableAddSubFolderContextMenuCommand = true;
            EnableDownloadAssetsCommand = true;
            EnableUpdateAssetsCommand = true;
        }

        public override ImageSource ImageSource
        {
            get { return FavoriteFolderSmallIcon; }
        }

        public override ImageSource BigImageSource
        {
            get { return FavoriteFolderIcon; }
        }

        public override string CategoryPath
        {
            get
            {
                // The path is built from the display name alone, so a name of "Fav" gives "/Fav".
                return "/" + this.Name;
            }
        }

        public CategoryOptions Options
        {
            get;
            private set;
        }

        protected override void DoAddSubFolder()
        {
            // Opens the favorite-folder editor in add-subfolder mode, passing this node and its
            // AssetBrowserContext.
            FavoriteFolderViewModel.PopupEditFavoriteFolderWindow(this, AssetBrowserContext, EditFavoriteFolderType.AddSubFolder);
        }

        public override void Clear()
        {
            // Favorite folder children are disposed first, while they are still listed in
            // Children.
            DisposeChildren();
            base.Clear();
        }

        public override void LoadChildren()
        {
            // DataObject is reset to the FavoriteAssets singleton before each rebuild.
            DataObject = FavoriteAssets.Instance;
            Populate();
        }

        private void Populate()
        {
            // Existing children are dropped, so each call rebuilds the whole favorites subtree
            // from FavoriteAssets.
            Children.Clear();

            foreach (var rootFolder in FavoriteAssets.RootFolders)
            {
                var category = FavoriteAssets.BuildCategory(rootFolder);

                FavoriteFolderViewModel folderVM = new FavoriteFolderViewModel(this, category, rootFolder, Options);
                // ShowAssets and AssetBrowserContext are assigned before LoadChildren, so they are
                // in place when it runs.
                folderVM.ShowAssets = ShowAssets;
                folderVM.AssetBrowserContext = AssetBrowserContext;
                folderVM.LoadChildren();
                InsertChildBySortOption(folderVM);
            }

            if (ShowAssets)
            {
                // showResult is false, so the node is not expanded or made current. clearChildren
                // is false, so the folders inserted above stay alongside the root families.
                this.PopulateAssets(FavoriteAssets.RootFamilies, false, false);
            }
        }
        private void DisposeChildren()
        {
            if (Children == null) return;
            // Only FavoriteFolderViewModel children are disposed, and family nodes are left as
            // they are. ToList takes a snapshot of the matches and supplies List.ForEach.
            this.Children.OfType<FavoriteFolderViewModel>().ToList().ForEach(p => p.Dispose());
        }

        static private ImageSource FavoriteFolderIcon
        {
            get
            {
                var isDark = Wpf.Themes.PaletteThemes.CurrentTheme.IsDark;
                if (isDark)
                {
                    return BitmapUtil.LoadBitmap(BrowserResources.FavoriteFolder_Dark);
                }
                else
                {
                    return BitmapUtil.LoadBitmap(BrowserResources.FavoriteFolder);
                }
            }
        }

        static private ImageSource FavoriteFolderSmallIcon
        {
            get
            {
                var isDark = Wpf.Themes.PaletteThemes.CurrentTheme.IsDark;
                if (isDark)
                {
                    return BitmapUtil.LoadBitmap(BrowserResources.FavoriteFolderSmall_Dark);
                }
                else
                {
                    return BitmapUtil.LoadBitmap(BrowserResources.FavoriteFolderSmall);
                }
            }
        }

        public new void Dispose()
        {
            DisposeChildren();
        }
    }
}
