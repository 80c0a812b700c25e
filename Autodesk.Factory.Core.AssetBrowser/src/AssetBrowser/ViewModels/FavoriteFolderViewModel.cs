/*
 * Represents a user-made favorites folder node in the asset browser tree, backed by a
 * FavoriteFolder data object. Static helpers add, remove, validate and edit folders, keeping the
 * FavoriteAssets data and the parent's Children collection in step. LoadChildren builds the
 * subtree recursively from sub-folders and, when assets are shown, reuses family nodes already
 * found under the favorite category's parent or creates new ones. Renaming in place goes through
 * the EditingEnded handler, which validates the name, updates the data and broadcasts
 * FolderFavoriteRenamed. Dispose detaches that handler and disposes child folders.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.AssetBrowser.Views;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.Images;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Misc;
using Autodesk.Factory.Core.Wpf.Dialogs;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

namespace Autodesk.Factory.Core.AssetBrowser.ViewModels
{
    [ExcludeFromCodeCoverage]
    internal sealed class FavoriteFolderViewModel : CategoryViewModel, IDisposable
    {
        /// <summary>
        /// Makes Dispose run its work once per instance.
        /// </summary>
        bool _disposed;
        internal FavoriteFolderViewModel(BrowserNodeViewModel parent, Category category, FavoriteFolder folder, CategoryOptions options)
            : base(category, parent, options)
        {
            DataObject = folder;
            EnableRemoveFavorite = true;
            EnableAddSubFolderContextMenuCommand = true;
            // Explore is turned off for favorite folders, while add-subfolder, rename, download
            // and update stay available.
            EnableExploreContextMenuCommand = false;
            EnableRenameContextMenuCommand = true;
            EnableDownloadAssetsCommand = true;
            EnableUpdateAssetsCommand = true;
            Options = options;
            // Subscribes only when NameEditable is true at this point; Dispose checks the same
            // property before detaching.
            RegisterEvents();
        }

        #region Properties

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Just to call getter of base.DataObject.")]
        public FavoriteFolder FavoriteFolderData
        {
            get
            {
                // Yields null if DataObject holds anything other than a FavoriteFolder.
                return base.DataObject as FavoriteFolder;
            }
        }

        public CategoryOptions Options { get; private set; }

        /// <summary>
        /// Must be set before LoadChildren runs with ShowAssets on, or that method throws.
        /// </summary>
        internal AssetBrowserContext AssetBrowserContext { get; set; }

        internal bool EnableRemoveFavorite { get; set; }

        internal bool EnableRenameContextMenuCommand { get; set; }

        #endregion
        #region Methods

        public void Dispose()
        {
            if (_disposed)
                return;

            DisposeChildren();

            // Detaches the rename handler when it was attached, so an editor outliving this node
            // no longer calls into it.
            if (NameEditable)
            {
                NameEditEventsHandler.EditingEnded -= NameEditEventsHandler_EditingEnded;
                GC.SuppressFinalize(this);
            }
            _disposed = true;
        }

        public static void RemoveFavoriteFolder(FavoriteFolderViewModel viewModel)
        {
            if (viewModel == null)
                throw new ArgumentNullException("viewModel");

            var parent = viewModel.Parent;
            // The parent's data must be a FavoriteAssets, otherwise InvalidOperationException is
            // thrown before anything changes.
            var parentFolder = parent.DataObject as FavoriteAssets;

            if (parentFolder == null)
                throw new InvalidOperationException("parentFolderData");

            // Order: remove from data, remove the node, refresh context menus of family nodes
            // under it, then dispose the subtree.
            FavoriteAssets.RemoveFolder(parentFolder, viewModel.FavoriteFolderData);
            parent.Children.Remove(viewModel);
            // ToList takes a snapshot of the family nodes before their menus are updated.
            viewModel.AllContainingChildren.OfType<FamilyViewModel>().ToList().ForEach(p => p.UpdateNodeContextMenu());
            viewModel.Dispose();
        }

        public static FavoriteFolderViewModel AddFavoriteFolder(BrowserNodeViewModel parentVM, AssetBrowserContext browserContext, string baseName, bool editNameByDefault = true, bool selectNewFolder = false)
        {
            if (parentVM == null)
            {
                throw new ArgumentNullException("parentVM");
            }

            if (string.IsNullOrEmpty(baseName))
            {
                throw new ArgumentNullException("baseName");
            }

            // The default name comes from DummyCategoryViewModel.CalcSubDummyCategoryDefaultName
            // using baseName and the parent node.
            string folderName = DummyCategoryViewModel.CalcSubDummyCategoryDefaultName(baseName, parentVM);
            FavoriteFolder fFolder = new FavoriteFolder { DisplayName = folderName } ;
            FavoriteAssets favoriteCategoryData = parentVM.DataObject as FavoriteAssets;

            if (favoriteCategoryData == null)
                throw new InvalidOperationException("parentFolderData");

            // Data is updated before the view model is built; an invalid parent throws after the
            // name is computed but before anything is added.
            FavoriteAssets.AddSubFavoriteFolder(favoriteCategoryData, fFolder);

            Category newCategory = new Category { Name = fFolder.DisplayName, DisplayName = fFolder.DisplayName };
            // Every folder created here gets CategoryNameEditable = true and inherits the caller's
            // browser context.
            FavoriteFolderViewModel vm = new FavoriteFolderViewModel(parentVM, newCategory, fFolder, new CategoryOptions { CategoryNameEditable = true }) { AssetBrowserContext = browserContext };

            parentVM.Children.Add(vm);

            if (selectNewFolder)
            {
                parentVM.IsExpanded = true;
                vm.IsSelected = true;
            }

            // Edit mode is switched on last, after the node is in the tree and optionally
            // selected.
            vm.NameEditMode = editNameByDefault;
            return vm;
        }

        public static bool IsFavoriteFolderNameValid(BrowserNodeViewModel viewModel, string newName, bool showMessage = true)
        {
            // Empty name gives the empty-name message; a name matching a sibling gives the
            // duplicate message with the name inserted; anything else is valid.
            bool isValid = false;
            string errorMessage = string.Empty;
            string messageBoxTitle = string.Empty;

            if (string.IsNullOrEmpty(newName))
            {
                errorMessage = BrowserResources.InvalidFavoriteFolderName_Empty;
                messageBoxTitle = BrowserResources.InvalidCategoryNameTitle;
            }
            else if (DummyCategoryViewModel.HasDuplicateSiblingWithNewName(viewModel, newName))
            {
                errorMessage = string.Format(BrowserResources.InvalidFavoriteFolderName_Duplicated, newName);
                messageBoxTitle = BrowserResources.DuplicateCategoryNameTitle;
            }
            else
            {
                isValid = true;
            }

            if (!isValid && showMessage)
            {
                // Only invalid names with showMessage true raise the dialog; the result is
                // returned either way.
                FactoryCore.DialogService.ShowMessageBox(viewModel, errorMessage, messageBoxTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, System.Windows.MessageBoxResult.None);
            }

            return isValid;
        }

        public static void PopupEditFavoriteFolderWindow(BrowserNodeViewModel selectedNode, AssetBrowserContext context, EditFavoriteFolderType editType)
        {
            EditFavoriteFolderView wnd = new EditFavoriteFolderView(new EditFavoriteFolderViewModel(selectedNode,context, editType));
            wnd.ShowDialogWithinMainWindow();
        }
        #endregion
        #region Overrides

        public override string CategoryPath
        {
            get
            {
                // Example: parent path Favorites and Name Tools give Favorites/Tools; Parent must
                // be a CategoryViewModel or this throws.
                return string.Format("{0}/{1}", (Parent as CategoryViewModel).CategoryPath, Name);
            }
        }

        public override System.Windows.Media.ImageSource ImageSource
        {
            get
            {
                // Small icon follows the expanded state; the large icon always uses the collapsed
                // image.
                return GetCategoryImage(IconSize.Small, IsExpanded);
            }
        }

        public override System.Windows.Media.ImageSource BigImageSource
        {
            get
            {
                return GetCategoryImage(IconSize.Large, false);
            }
        }

        public override void Rename(string newName)
        {
            // Changes view-model state only; the stored folder name is updated in the EditingEnded
            // handler.
            Name = newName;
            IsSelected = true;
            NameEditMode = false;
        }

        public override void LoadChildren()
        {
            // Each sub-folder node inherits Options, ShowAssets and context, and loads its own
            // subtree before being inserted in sort order.
            foreach (FavoriteFolder subFolder in this.FavoriteFolderData.SubFavoriteFolders)
            {
                Category category = FavoriteAssets.BuildCategory(subFolder);
                FavoriteFolderViewModel vm = new FavoriteFolderViewModel(this, category, subFolder, this.Options)
                {
                    ShowAssets = this.ShowAssets,
                    AssetBrowserContext = this.AssetBrowserContext
                };

                vm.LoadChildren();

                InsertChildBySortOption(vm);
            }

            if (this.ShowAssets)
            {
                if (AssetBrowserContext == null)
                    throw new InvalidOperationException("AssetBrowserContext");

                // Load families, children of Favorites folder.
                // For each family, try to find the viewmodel in Favorite Category node.
                // If not found, add a new family viewmodel.
                foreach (Family family in FavoriteFolderData.Families)
                {
                    // Families are looked up under the favorite category's parent so an existing
                    // node is reused instead of a duplicate being built.
                    BrowserNodeViewModel childVm = AssetBrowserContext.FavoriteCategoryViewModel.Parent.GetBrowserNode(family);

                    if (childVm != null)
                    {
                        InsertChildBySortOption((AssetInfoViewModel)childVm);
                    }
                    else
                    {
                        AddNewFamilyViewModel(family);
                    }
                }
            }
        }

        protected override void AddContextMenuItems(ContextMenuItemCollection items)
        {
            base.AddContextMenuItems(items);
            // Rename and remove items are added after the base class's menu items.
            if (EnableRenameContextMenuCommand)
            {
                items.Add(BrowserResources.IDS_ASSETBROWSER_CONTEXTMENU_RENAME_FOLDER, RenameFavoriteFolderCommand, "", false);
            }
            if (EnableRemoveFavorite)
            {
                items.Add(BrowserResources.IDS_ASSETBROWSER_CONTEXTMENU_REMOVE_FAVORITE, RemoveFromFavoriteCommand, "", false);
            }
        }

        protected override void DoAddSubFolder()
        {
            PopupEditFavoriteFolderWindow(this, AssetBrowserContext, EditFavoriteFolderType.AddSubFolder);
        }

        #endregion
        #region Command

        public ICommand RemoveFromFavoriteCommand
        {
            get
            {
                // Each read creates a new RelayCommand.
                return new RelayCommand(DoRemoveFromFavorite);
            }
        }

        void DoRemoveFromFavorite()
        {
            RemoveFavoriteFolder(this);
        }

        public ICommand RenameFavoriteFolderCommand
        {
            get
            {
                return new RelayCommand(DoRenameFavoriteFolder);
            }
        }

        void DoRenameFavoriteFolder()
        {
            PopupEditFavoriteFolderWindow(this, AssetBrowserContext, EditFavoriteFolderType.Rename);
        }
        #endregion

        #region privates

        void NameEditEventsHandler_EditingEnded(object sender, EditableTextBlockEventArgs e)
        {
            // Works on the node carried by the event args, which must be a FavoriteFolderViewModel
            // or the cast throws.
            var vm = (FavoriteFolderViewModel)e.ViewModel;
            // Captured before validation so an invalid entry can be reverted and edit mode
            // reopened for another try.
            string oldName = vm.Name;
            string newName = e.EditingText;

            if (IsFavoriteFolderNameValid(vm, newName))
            {
                FavoriteAssets.RenameFavoriteFolder(vm.FavoriteFolderData, newName);
                var childObject = vm.DataObject;
                // Other listeners learn of the rename through the messenger, receiving the folder
                // data object and the new name.
                FactoryCore.Messenger.NotifyColleagues("FolderFavoriteRenamed", null, childObject, newName);
            }
            else
            {
                vm.Name = oldName;
                vm.NameEditMode = true;
            }
        }

        void RegisterEvents()
        {
            if (NameEditable)
            {
                NameEditEventsHandler.EditingEnded += NameEditEventsHandler_EditingEnded;
            }
        }

        void DisposeChildren()
        {
            if (Children == null)
                return;

            // Only folder children are disposed; family nodes, which LoadChildren may take from
            // elsewhere in the tree, are left untouched.
            Children.OfType<FavoriteFolderViewModel>().ToList().ForEach(p => p.Dispose());
        }
        #endregion
    }
}
