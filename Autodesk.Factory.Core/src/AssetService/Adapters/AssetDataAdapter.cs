using System;
using System.Linq;
using System.Windows;
using Autodesk.Factory.Core.AssetPublish.Objects;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.Properties;

namespace Autodesk.Factory.Core.AssetService.Adapters
{
    /// <summary>
    /// Reads and writes one kind of asset library (a folder, a server): builds its category tree
    /// and creates, renames, deletes and publishes into it.
    /// </summary>
    public abstract class AssetDataAdapter
    {
        public AssetDataSource AssetDataSource { get; set; }

        /// <summary>Where the library is (a folder, or a server's local working folder).</summary>
        public abstract string RootPath { get; }

        /// <summary>Builds the category tree of the library; null when it cannot be read.</summary>
        public abstract Category BuildHierarchy(AssetDataSource dataSource = null);

        /// <summary>Puts a newly published family into the tree, under the category of that path.</summary>
        public virtual void UpdateHierarchy(Category rootCategory, string targetCategoryPath, Family newFamily)
        {
            var category = new[] { rootCategory }.Concat(rootCategory.AllSubcategories())
                .FirstOrDefault(c => PathUtilities.PathsAreEqual(CategoryPath(c), targetCategoryPath)) ?? rootCategory;
            category.AddFamily(newFamily);
        }

        public abstract Category CreateCategory(string categoryName, Category parentCategory);

        public abstract bool DeleteCategory(Category category);

        public abstract bool RenameCategory(Category category, string newName);

        /// <summary>Publishes the family folder localDirectory under that name into the category of parentCategoryPath.</summary>
        public abstract Family PublishFamily(string familyName, string localDirectory, string parentCategoryPath, PublishOptions options, PublishProcessArg arg);

        /// <summary>Replaces the published family with the family folder localDirectory.</summary>
        public abstract bool RepublishFamily(Family family, string localDirectory, PublishOptions options, PublishProcessArg arg);

        /// <summary>Deletes the family from the library; false when the library does not allow it.</summary>
        public virtual bool DeleteFamily(Family family)
        {
            return false;
        }

        /// <summary>The ids of the families the library itself finds for a keyword; null when it leaves searching to the service.</summary>
        public virtual Guid[] SearchAssets(string keyword)
        {
            return null;
        }

        public virtual PublishAssetCheckResult PreCheckPublishAsset(string targetCategory, string familyName, string connectorClassPath)
        {
            return PublishAssetCheckResult.OK;
        }

        /// <summary>Tells the user why a publish cannot go ahead.</summary>
        public virtual void ShowPreCheckResult(PublishAssetCheckResult result)
        {
            string message;
            switch (result)
            {
                case PublishAssetCheckResult.IsVaultNotConnected:
                    message = Resource.PublishAsset_NotConnected;
                    break;
                case PublishAssetCheckResult.IsValidVaultForAsset:
                    message = Resource.PublishAsset_NoAssetLibrary;
                    break;
                case PublishAssetCheckResult.IsPublishAssetAllowed:
                    message = Resource.PublishAsset_NotAllowed;
                    break;
                default:
                    // The file checks report their own findings.
                    return;
            }
            FactoryCore.DialogService.ShowMessageBox(null, message, Resource.IDS_FACTORY_CORE_ERROR_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
        }

        /// <summary>The path a category is published into: a server path for server categories.</summary>
        internal static string CategoryPath(Category category)
        {
            return (category as ServerCategory)?.ServerCategoryPath ?? category.DirectoryPath;
        }
    }
}
