/*
 * Top node of the asset browser tree. It has no category and no parent, uses options that sort by
 * type in ascending order, and carries a fixed identifier that starts with "$$".
 */
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetService.Objects;
using Category = Autodesk.Factory.Core.AssetService.Objects.Category;

namespace Autodesk.Factory.Core.AssetBrowser.ViewModels
{
    internal sealed class RootCategoryViewModel : CategoryViewModel
    {
        /// <summary>
        /// Chains to the bool constructor, so the parameterless form passes false as
        /// showEmptyCategory to CategoryOptions.
        /// </summary>
        internal RootCategoryViewModel() : this(false)
        {
            this.Name = BrowserResources.IDS_ASSETBROWSER_FACTORY_ASSET;
            this.UniqueIdentifier = "$$RootCategoryFullPath";
        }

        internal RootCategoryViewModel(bool showEmptyCategory) : base(null, null, new CategoryOptions(showEmptyCategory, true, SortType.ByType, SortOrder.Ascending))
        {
            this.Name = BrowserResources.IDS_ASSETBROWSER_FACTORY_ASSET;
            this.UniqueIdentifier = "$$RootCategoryFullPath";
        }

        internal AssetBrowserContext AssetBrowserContext
        {
            get;
            set;
        }

        /// <summary>
        /// Overridden with an empty body, so a child's date change does nothing at the root.
        /// </summary>
        protected override void OnChildDateModifiedChanged(CategoryViewModel childCatVM)
        {
        }
    }
}
