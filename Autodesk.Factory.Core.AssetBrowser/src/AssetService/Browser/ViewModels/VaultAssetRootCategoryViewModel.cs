/*
 * Category node for the root folder under a vault project, differing from a regular
 * CategoryViewModel only in its icons. Each icon is chosen through ImageUtil.GetImageSourceByTheme
 * from a dark and a light resource. The small icon switches between the closed and open folder
 * images according to IsExpanded.
 */
using System.Windows;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetService.Utility;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.Images;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Utils.Misc;
using System.Windows.Media;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.Settings;
using System.ComponentModel;
using Autodesk.Factory.Core.Wpf.Dialogs;
using Autodesk.Factory.Core.Wpf.Dialogs.FrameworkDialogs;
using System.Windows.Forms;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    /// <summary>
    /// The viewmodel for the root category under vault project.
    /// </summary>
    internal sealed class VaultAssetRootCategoryViewModel : CategoryViewModel
    {
        public VaultAssetRootCategoryViewModel(Category category, BrowserNodeViewModel parent, CategoryOptions options)
            : base(category, parent, options)
        {
        }

        public override ImageSource ImageSource
        {
            get { return VaultRootFolderSmallIcon; }
        }

        public override ImageSource BigImageSource
        {
            get { return VaultRootFolderIcon; }
        }

        private ImageSource VaultRootFolderIcon
        {
            get 
            {
                // Resources are passed dark first, then light, and the image is fetched again on
                // every read.
                return ImageUtil.GetImageSourceByTheme(BrowserResources.VaultFolder_Dark, BrowserResources.VaultFolder);
            }
        }

        private ImageSource VaultSmallFolderIcon
        {
            get
            {
                return ImageUtil.GetImageSourceByTheme(BrowserResources.VaultSmallFolder_Dark, BrowserResources.VaultSmallFolder);
            }
        }

        private ImageSource VaultSmallOpenFolderIcon
        {
            get
            {
                return ImageUtil.GetImageSourceByTheme(BrowserResources.VaultSmallOpenFolder_Dark, BrowserResources.VaultSmallOpenFolder);
            }
        }

        private ImageSource VaultRootFolderSmallIcon
        {
            get
            {
                // Evaluated on each read; this class raises no notification of its own when
                // IsExpanded changes.
                if (!this.IsExpanded)
                {
                    return VaultSmallFolderIcon;
                }
                else
                {
                    return VaultSmallOpenFolderIcon;
                }
            }
        }
    }
}
