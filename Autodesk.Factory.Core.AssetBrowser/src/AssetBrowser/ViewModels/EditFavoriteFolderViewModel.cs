/*
 * Backs a dialog that, depending on EditFavoriteFolderType, either creates a favorites subfolder
 * under the given node or renames that node. The name lives in NewFolderName, which Rename mode
 * prefills with the node's current name, and OK is enabled only while that name is non-empty.
 * DataValid is a silent check the view can query before closing: New always passes, while Rename
 * checks the name against the node without showing a message. The OK action re-validates a rename
 * with messages shown before changing anything.
 */
using System.Windows.Input;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.AssetService.Objects;

namespace Autodesk.Factory.Core.AssetBrowser.ViewModels
{
    public sealed class EditFavoriteFolderViewModel : ObservableObject
    {
        /// <summary>
        /// Edit favorite folder.
        /// </summary>
        /// <param name="selectedNode"></param>
        /// <param name="browserContext"></param>
        /// <param name="editType"></param>
        public EditFavoriteFolderViewModel(BrowserNodeViewModel selectedNode, AssetBrowserContext browserContext, EditFavoriteFolderType editType)
        {
            // In New mode this node is the parent of the folder to create; in Rename mode it is
            // the folder being renamed.
            m_selectedNode = selectedNode;
            m_browserContext = browserContext;
            m_editType = editType;
            if (m_editType == EditFavoriteFolderType.Rename)
            {
                // In New mode the name stays null, so OK remains disabled until the user types a
                // name.
                this.NewFolderName = selectedNode.Name;
            }
        }

        /// <summary>
        /// Public API.
        /// </summary>
        public string NewFolderName
        {
            get
            {
                return m_newFolderName;
            }
            set
            {
                // Change notification fires only when the value actually differs, e.g. typing "A"
                // twice raises it once.
                if (value != m_newFolderName)
                {
                    m_newFolderName = value;
                    OnPropertyChanged("NewFolderName");
                }
            }
        }

        /// <summary>
        /// Gets the window title.
        /// </summary>
        public string WindowTitle
        {
            get
            {
                if (m_editType == EditFavoriteFolderType.New)
                {
                    return BrowserResources.NewFavoriteFolderView_WindowName;
                }
                else
                {
                    return BrowserResources.RenameFavoriteFolderView_WindowName;
                }
            }
        }

        /// <summary>
        /// OK command.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // CanExecute is re-queried by the command system, so OK enables as soon as
                // NewFolderName becomes non-empty.
                return new RelayCommand(() => EditFavoriteFolder(), () => CanExecuteOkCommand());
            }
        }

        /// <summary>
        /// Add or rename favorite folder.
        /// </summary>
        private void EditFavoriteFolder()
        {
            if (m_editType == EditFavoriteFolderType.New)
            {
                // New mode adds the folder with the typed name and with in-place name editing
                // turned off; the name gets no validation at this point.
                FavoriteFolderViewModel.AddFavoriteFolder(m_selectedNode, m_browserContext, this.NewFolderName, editNameByDefault: false);
            }
            else
            {
                // The true argument shows a message when the name is rejected; in that case
                // nothing is renamed.
                if (FavoriteFolderViewModel.IsFavoriteFolderNameValid(m_selectedNode, this.NewFolderName, true))
                {
                    // Update the category data on the Database.
                    var categoryData = m_selectedNode.DataObject as FavoriteFolder;
                    // The stored data is renamed first and the tree node second; the "as" cast
                    // gives null if the node's data is not a FavoriteFolder.
                    FavoriteAssets.RenameFavoriteFolder(categoryData, this.NewFolderName);

                    // Update User Interface.
                    m_selectedNode.Rename(this.NewFolderName);
                }
            }
        }

        private bool CanExecuteOkCommand()
        {
            // Only null or "" disables OK; a name of spaces still enables it and is left to the
            // validity checks.
            return !string.IsNullOrEmpty(this.NewFolderName);
        }

        /// <summary>
        /// Gets dataValid.
        /// </summary>
        public bool DataValid
        {
            get
            {
                // The || short-circuits, so New mode never calls the name check.
                return m_editType == EditFavoriteFolderType.New ||
                    FavoriteFolderViewModel.IsFavoriteFolderNameValid(m_selectedNode, this.NewFolderName, showMessage: false);
            }

        }

        /// <summary>
        /// Private data members.
        /// </summary>
        BrowserNodeViewModel m_selectedNode;
        AssetBrowserContext m_browserContext;
        EditFavoriteFolderType m_editType;
        string m_newFolderName;
    }
}
