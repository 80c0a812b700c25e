/*
 * Tree node for a user-created category that lives only in the browser tree. It can be renamed by
 * switching on name edit mode, deleted by removing it from its parent's Children, and given
 * sub-categories. New nodes added through AddSubDummyCategoryViewModel get the first numbered
 * default name no sibling uses, ignoring case, and each addition is announced through the static
 * DummyCategoryViewModelAdded handler. Static helpers check a proposed name against file name
 * rules and against case-insensitive sibling duplicates, optionally showing a message box for the
 * failure.
 */
using Autodesk.Factory.Core.AssetBrowser.Properties;
using Autodesk.Factory.Core.AssetService.Utility;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Properties;
using Autodesk.Factory.Utils.Misc;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    public class DummyCategoryViewModel : BrowserNodeViewModel
    {
        public DummyCategoryViewModel(BrowserNodeViewModel parent, string name)
            : base(parent, name, true)
        {
            // On by default; callers can switch it off to leave the "new" entry out of the context
            // menu.
            this.EnableAddSubCategory = true;
        }

        public bool EnableAddSubCategory
        {
            get;
            set;
        }

        public override ImageSource ImageSource
        {
            get
            {
                return BitmapUtil.LoadBitmap(BrowserResources.SmallFolder);
            }
        }

        public override ImageSource BigImageSource
        {
            get
            {
                return BitmapUtil.LoadBitmap(BrowserResources.DefaultOpenFolder);
            }
        }

        /// <summary>
        /// Menu order is the optional new entry, then rename, then delete, and finally whatever the
        /// base class adds.
        /// </summary>
        protected override void AddContextMenuItems(ContextMenuItemCollection items)
        {
            if (EnableAddSubCategory)
            {
                items.Add(BrowserResources.IDS_ASSETBROWSER_TREEVIEW_CONTEXTMENU_NEW,
                   this.AddSubCategoryCommand,
                   string.Empty,
                   false);
            }

            items.Add(Resource.IDS_FACTORY_CONTEXTMENU_RENAME,
                      this.RenameCommand,
                      string.Empty,
                      false);
            items.Add(BrowserResources.IDS_ASSETBROWSER_TREEVIEW_CONTEXTMENU_DELETE,
                              this.DeleteCommand,
                              string.Empty,
                              false);

            base.AddContextMenuItems(items);
        }

        public ICommand AddSubCategoryCommand
        {
            get
            {
                return new RelayCommand(DoAddSubDummyCategory);
            }
        }

        /// <summary>
        /// A public static field rather than an event, shared by all instances, so any code can
        /// replace or invoke it and its handlers stay attached across every node.
        /// </summary>
        static public EventHandler<DummyCategoryViewModelAddedArgs> DummyCategoryViewModelAdded;

        private void DoAddSubDummyCategory()
        {
            AddSubDummyCategoryViewModel(this, Resource.IDS_DEFAULT_FOLDER_NAME);
        }

        public ICommand RenameCommand
        {
            get
            {
                return new RelayCommand(DoRename);
            }
        }

        private void DoRename()
        {
            NameEditMode = true;
        }

        public ICommand DeleteCommand
        {
            get
            {
                return new RelayCommand(DoDelete);
            }
        }

        private void DoDelete()
        {
            // Deletion only detaches the node from its parent's Children; its own children leave
            // with it.
            Parent.Children.Remove(this);
        }

        public static DummyCategoryViewModel AddSubDummyCategoryViewModel(BrowserNodeViewModel parent, string baseName)
        {
            string categoryName = CalcSubDummyCategoryDefaultName(baseName, parent);

            DummyCategoryViewModel node = new DummyCategoryViewModel(parent, categoryName);
            // Added to the tree before the handler runs, so handlers already see the node under
            // its parent.
            parent.Children.Add(node);

            if (DummyCategoryViewModelAdded != null)
            {
                DummyCategoryViewModelAddedArgs eventArgs = new DummyCategoryViewModelAddedArgs();
                eventArgs.ParentNode = parent;
                eventArgs.DummyNode = node;
                // Sender is null because the node is added from a static method; handlers get the
                // nodes from the args.
                DummyCategoryViewModelAdded(null, eventArgs);
            }

            return node;
        }

        internal static string CalcSubDummyCategoryDefaultName(string baseName, BrowserNodeViewModel parent)
        {
            // Deferred query, so it is re-run against the current Children on every loop pass.
            var names = parent.Children.Select(node => node.Name);

            // Stops at the first index whose name no sibling uses, ignoring case. Example: if
            // siblings already hold the names for i = 1 and i = 2, the name for i = 3 is returned.
            for (int i = 1; true; i++)
            {
                string name = CategoryUtil.NewFolderName(baseName, i);
                if (!names.Any(n => n.Equals(name, StringComparison.OrdinalIgnoreCase)))
                    return name;
            }
        }

        public static bool IsDummyCategoryNewNameValid(DummyCategoryViewModel viewModel, string newName, bool popupMessage)
        {

            // ref to lmv dummy category.
            bool valid = false;

            // The file name check comes first, and the duplicate check runs only when it passes,
            // so at most one message box appears.
            if (!CategoryUtil.IsValidFileName(newName))
            {
                if (popupMessage)
                {
                    FactoryCore.DialogService.ShowMessageBox(
                         viewModel,
                         BrowserResources.InvalidCategoryName,
                         BrowserResources.InvalidCategoryNameTitle,
                         MessageBoxButton.OK,
                         MessageBoxImage.None,
                         MessageBoxResult.None);
                }
            }
            else if (HasDuplicateSiblingWithNewName(viewModel, newName))
            {
                if (popupMessage)
                {
                    string Message = string.Format(BrowserResources.DuplicateCategoryName, newName);

                    FactoryCore.DialogService.ShowMessageBox(
                        viewModel,
                        Message,
                        BrowserResources.DuplicateCategoryNameTitle,
                        MessageBoxButton.OK,
                        MessageBoxImage.None,
                        MessageBoxResult.None);
                }
            }
            else
            {
                valid = true;
            }

            return valid;
        }

        public static bool HasDuplicateSiblingWithNewName(BrowserNodeViewModel viewModel, string newName)
        {
            BrowserNodeViewModel parentNodeViewModel = viewModel.Parent;
            // A node without a parent has no siblings and therefore no duplicate.
            if (parentNodeViewModel == null)
            {
                return false;
            }
            var siblings = parentNodeViewModel.Children;

            // The node itself is excluded, so renaming to its own name or changing only its case
            // is allowed. SingleOrDefault throws if two or more other siblings already match.
            return (siblings.SingleOrDefault(it => it != viewModel
                && it.Name.Equals(newName, StringComparison.OrdinalIgnoreCase))) != null;
        }
    }

    // class for add dummmy node event.
    public class DummyCategoryViewModelAddedArgs : EventArgs
    {
        public BrowserNodeViewModel ParentNode
        {
            get;
            set;
        }

        public DummyCategoryViewModel DummyNode
        {
            get;
            set;
        }
    }

}
