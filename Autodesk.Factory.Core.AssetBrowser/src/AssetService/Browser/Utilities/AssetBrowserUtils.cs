/*
 * Static helpers for the asset browser: they build the asset browser and layout browser views and
 * check a name before an asset is transferred into a category. CreateAssetBrowserView resets the
 * static asset filter, turns cloud content on in the current settings and loads any requested data
 * sources that are not yet loaded. It then picks the default content types and wraps an
 * AssetBrowserViewModel in an AssetBrowserView. GetDuplicateNameErrorMessage returns the resource
 * string for the first conflict it finds, or null when the name is acceptable.
 */
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetService.Browser.Views;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Settings;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Factory.Core.AssetService.Browser.Utilities
{
    using Properties = Autodesk.Factory.Core.AssetBrowser.Properties;
    public static class AssetBrowserUtils
    {
        #region Public Methods
        public static UserControl CreateAssetBrowserView(bool isCloudAssetOnly = false, bool isDesktopApp = false)
        {
            // These assignments change shared static state, so every call resets the filter to its
            // default and turns cloud content on in the current settings.
            AssetDataService.AssetFilter = AssetDataFilter.Default;

            var assetDataService = FactoryCore.AssetDataService;
            ContentSettings.CurrentSettings.IsCloudContentEnabled = true;
            var sourcesToLoad = DataSourceType.CloudShared | DataSourceType.CloudContent | DataSourceType.CloudUser;
            // Cloud sources are always requested; built-in, user, content and favorites sources
            // are added unless only cloud assets are wanted.
            if (!isCloudAssetOnly)
            {
                sourcesToLoad |= DataSourceType.BuiltIn | DataSourceType.User | DataSourceType.Content | DataSourceType.Favorites;
            }

            // HasFlag is true only when every requested flag is already loaded, so the load runs
            // if any single requested source is missing.
            if (!assetDataService.AssetDataSources.LoadedDataSourceType.HasFlag(sourcesToLoad))
            {
                assetDataService.LoadDataSources(sourcesToLoad, true, false);
            }

            // When BuiltIn is loaded, the default content leaves out CloudShared; otherwise
            // CloudShared is included.
            var defaultContentType = assetDataService.AssetDataSources.LoadedDataSourceType.HasFlag(DataSourceType.BuiltIn) ?
                                     DataSourceType.BuiltIn | DataSourceType.User | DataSourceType.Content | DataSourceType.CloudContent | DataSourceType.Favorites :
                                     DataSourceType.BuiltIn | DataSourceType.User | DataSourceType.Content | DataSourceType.CloudShared | DataSourceType.CloudContent | DataSourceType.Favorites;

            var options = new AssetBrowserOptions(true, false, true, defaultContentType);
            options.IsDesktopApplication = isDesktopApp;

            var assetBrowserViewModel = new AssetBrowserViewModel(assetDataService, options, FactoryCore.AssetBrowserEvents);

            return new AssetBrowserView
            {
                DataContext = assetBrowserViewModel
            };
        }

        public static string GetDuplicateNameErrorMessage(Category category, AssetInfo assetInfo, string newAssetName)
        {
            if (category == null)
                return null;

            // Looks for an existing entry with the new name in the destination category; both the
            // category check and the family check below use it.
            var assetInfo_SameName = category.GetSubAssetInfoByName(newAssetName);

            //Validate deploy asset name
            Category categoryInfo = assetInfo as Category;
            // A category being transferred is rejected if it contains the destination, or if the
            // new name is already taken by a family there. A same-named category does not cause an
            // error at this point.
            if (categoryInfo != null)
            {
                //Can't move the category to itself
                if (categoryInfo.IsContainsCategory(category))
                {
                    return Properties.BrowserResources.TransferCategory_To_Subcategory;
                }

                if (assetInfo_SameName != null && assetInfo_SameName is Family)
                {
                    return Properties.BrowserResources.TransferCategory_DuplicateName;
                }
            }
            if (assetInfo is Family)
            {
                if (assetInfo_SameName != null)
                {
                    return Properties.BrowserResources.TransferFamily_DuplicateName;
                }

                // For cloud content, need to validate the duplicate name of family in all the sub categories.
                if (category.DataSource.DataSourceType == DataSourceType.CloudContent)
                {
                    var rootCategory = category.DataSource.RootCategory;
                    Category existCagegory = null;
                    if (rootCategory.GetFamilyByName(newAssetName, out existCagegory) != null)
                    {
                        return Properties.BrowserResources.TransferFamily_DuplicateName;
                    }
                }
            }
            return null;
        }

        public static UserControl CreateLayoutBrowserView()
        {
            return new LayoutBrowserView
            {
                DataContext = new LayoutBrowserViewModel()
            };
        }
        #endregion
    }
}
