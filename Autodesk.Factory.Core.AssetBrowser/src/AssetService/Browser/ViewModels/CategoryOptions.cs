/*
 * Holds the settings that decide how asset categories are shown and which actions they allow,
 * including sorting. Both constructors set copy and move on and name editing off, and every value
 * can be changed afterwards through its setter.
 */
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.AssetService.Utility;
using Autodesk.Factory.Core.AssetService.Browser.Views;
using Autodesk.Factory.Core.AssetService.Objects;
using System.ComponentModel.Design;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.AssetBrowser.Properties;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    public class CategoryOptions
    {
        /// <summary>
        /// Defaults: empty categories hidden, desktop mode on, sorted by type in ascending order.
        /// </summary>
        public CategoryOptions() : this(false, true, SortType.ByType, SortOrder.Ascending)
        {
        }
        public CategoryOptions(bool showEmptyCategory, bool isDesktopApplication, SortType sortType, SortOrder sortOrder)
        {
            ShowEmptyCategory = showEmptyCategory;
            IsDesktopApplication = isDesktopApplication;
            // These three values are fixed in the constructor rather than taken as parameters, so
            // callers who need other values must set the properties after construction.
            EnableCopyAsset = true;
            EnableMoveAsset = true;
            this.SortType = sortType;
            this.SortOrder = sortOrder;
            this.CategoryNameEditable = false;
        }

        public bool ShowEmptyCategory { get; set; }
        public bool IsDesktopApplication { get; set; }
        public bool EnableCopyAsset { get; set; }
        public bool EnableMoveAsset { get; set; }
        public bool CategoryNameEditable { get; set; }

        /// <summary>
        /// Set the sort type of the categories
        /// </summary>
        public SortType SortType { get; set; }

        /// <summary>
        /// Set the sort order of the categories
        /// </summary>
        public SortOrder SortOrder { get; set; }
    }
}
