/*
 * Backs a dialog where the user picks a favorites folder as the destination for a list of family
 * assets, and can add or remove folders there while choosing. It builds a FavoriteTreeViewModel
 * whose first root is the favorites category, preselects a node, and reads the current destination
 * on demand from whichever tree node has IsSelected set. Adding a folder, removing a folder and
 * confirming with OK each publish a named message through FactoryCore.Messenger, with the
 * destination's data object as args and the affected item as extraInfo. Dispose releases the
 * favorites category view model that the tree created.
 */
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
using System.Collections.Generic;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.Properties;
using System;
using System.Linq;
using static Autodesk.Factory.FactoryHost.Host;
using System.Windows.Input;

namespace Autodesk.Factory.Core.AssetBrowser.ViewModels
{
    public sealed class AddFavoriteDestinationViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="assets"></param>
        public AddFavoriteDestinationViewModel(List<FamilyViewModel> assets,
            AssetBrowserContext browserContext,
            FavoriteAssets defaultSelectedNodeData = null, string windowTitle = null)
        {
            // Only the list reference is stored, so changes the caller makes to the list before OK
            // are included in what OkCommand sends.
            m_assets = assets;
            m_assetBrowserContext = browserContext;
            this.FavoriteTreeViewModel = new FavoriteTreeViewModel(browserContext);
            // A null or empty title falls back to the resource window name.
            this.WindowTitle = string.IsNullOrEmpty(windowTitle) ? Autodesk.Factory.Core.AssetBrowser.Properties.BrowserResources.AddFavoriteView_WindowName : windowTitle;

            // This must run after FavoriteTreeViewModel is assigned, because SelectNode reads its
            // RootNodes[0].
            SelectNode(defaultSelectedNodeData);
        }

        /// <summary>
        /// Gets the window title.
        /// </summary>
        public string WindowTitle
        {
            get;
            private set;
        }

        /// <summary>
        /// Public API.
        /// </summary>
        public FavoriteTreeViewModel FavoriteTreeViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Create a new favorite folder.
        /// </summary>
        public ICommand AddFavoriteFolderCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand with no CanExecute delegate,
                // so the command is always enabled.
                return new RelayCommand(() => AddFavoriteFolder());
            }
        }

        /// <summary>
        /// Remove the selected favorite folder.
        /// </summary>
        public ICommand RemoveFavoriteFolderCommand
        {
            get
            {
                // Remove is disabled while the root favorites node is selected, so the cast to
                // FavoriteFolderViewModel and the Parent lookup in RemoveFavoriteFolder run only
                // for a node below the root.
                return new RelayCommand(() => RemoveFavoriteFolder(), () => CanRemoveFavoriteFolder());
            }
        }

        /// <summary>
        /// Add the assets to the selected destination.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // OK has no CanExecute delegate; the destination is whatever node is selected when
                // the command runs.
                return new RelayCommand(() => AddFavoriteAssets());
            }
        }

        public bool IsAutoCAD { get; set; }

        public ICommand HelpCommand
        {
            get
            {
                return new RelayCommand
                (
                    () => Help_Execute()
                );
            }
        }

        private void Help_Execute()
        {
            HostApplicationUtility.PalettesBrowserDoHelp();
        }

        public void Dispose()
        {
            this.FavoriteTreeViewModel.FavoritesCategoryViewModel.Dispose();
        }

        private void AddFavoriteFolder()
        {
            // The data object of the selected node is the new folder's parent, and it becomes the
            // message args.
            var selected = SelectedNodeViewModel.DataObject;

            // The new folder is created under the selected node with the default resource name and
            // opens in name-editing mode; its data object goes out as extraInfo.
            var fvm = FavoriteFolderViewModel.AddFavoriteFolder(SelectedNodeViewModel, m_assetBrowserContext, Resource.IDS_DEFAULT_FOLDER_NAME, editNameByDefault: true);

            // Notify Message.
            FactoryCore.Messenger.NotifyColleagues("FolderFavoriteAdded", sender: null, args: selected, extraInfo: fvm.DataObject);
        }

        private void RemoveFavoriteFolder()
        {
            // The parent's data and the folder's own data are both read before the node is removed
            // from the tree.
            var selected = SelectedNodeViewModel.Parent.DataObject;
            var toBeRemoved = SelectedNodeViewModel.DataObject;
            FavoriteFolderViewModel.RemoveFavoriteFolder((FavoriteFolderViewModel)SelectedNodeViewModel);

            // Notify Message.
            FactoryCore.Messenger.NotifyColleagues("FolderFavoriteRemoved", sender: null, args: selected, extraInfo: toBeRemoved);
        }

        private void AddFavoriteAssets()
        {
            var selected = SelectedNodeViewModel.DataObject;

            // One "AssetFavoriteAdded" message is sent per asset, each with the same destination;
            // an empty list sends nothing.
            foreach (var asset in m_assets)
            {
                // Notify Message.
                FactoryCore.Messenger.NotifyColleagues("AssetFavoriteAdded", sender: null, args: selected, extraInfo: asset);
            }
        }

        private bool CanRemoveFavoriteFolder()
        {
            // This is a reference comparison against the single root node.
            return this.SelectedNodeViewModel != this.FavoriteTreeViewModel.RootNodes[0];
        }

        private void SelectNode(FavoriteAssets selectedNodeData)
        {
            // Defaults to the root, which is also used when no data is given or the data has no
            // matching node in the tree.
            BrowserNodeViewModel toBeSelectedNode = this.FavoriteTreeViewModel.RootNodes[0];
            if (selectedNodeData != null)
            {
                var foundNode = this.FavoriteTreeViewModel.RootNodes[0].GetBrowserNode(selectedNodeData);
                if (foundNode != null)
                {
                    toBeSelectedNode = foundNode;
                }
            }

            // Setting IsSelected is what lets SelectedNodeViewModel find this node later.
            toBeSelectedNode.IsSelected = true;
            toBeSelectedNode.IsExpanded = true;
        }

        private BrowserNodeViewModel SelectedNodeViewModel
        {
            get
            {
                // Recomputed on every access by scanning all nodes under the tree; returns the
                // first selected node, or null if none is selected.
                return (from p in this.FavoriteTreeViewModel.AllContainingChildren
                        where p.IsSelected == true
                        select p).FirstOrDefault();
            }
        }

        List<FamilyViewModel> m_assets;
        AssetBrowserContext m_assetBrowserContext;
    }
}
