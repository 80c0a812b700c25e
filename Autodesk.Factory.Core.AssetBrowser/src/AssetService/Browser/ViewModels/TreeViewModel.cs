/*
 * View model for the tree view of the asset browser, built on a shared AssetBrowserContext. Its
 * root nodes are the children of the context's top category view model, so it loads no tree of its
 * own. Its Visibility follows the context's ViewType, and a change is announced again whenever the
 * context reports a ViewType change.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

using CoreBrowser = Autodesk.Factory.Core.Browser;
using AssetService = Autodesk.Factory.Core.AssetService;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    public sealed class TreeViewModel : CoreBrowser.BrowserViewModel
    {
        private readonly AssetBrowserContext m_browserContext;

        #region Constructor

        public TreeViewModel(AssetBrowserContext browserContext)
        {
            m_browserContext = browserContext;
            m_browserContext.PropertyChanged += OnContextPropertyChanged;

            AllowDrop = true;
        }

        #endregion

        #region Properties

        public AssetBrowserContext AssetBrowserContext
        {
            get { return m_browserContext; }
        }

        public Visibility Visibility
        {
            get
            {
                if (AssetBrowserContext.ViewType != ViewType.TreeView)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        #endregion

        #region Overrides

        public override ObservableCollection<CoreBrowser.BrowserNodeViewModel> RootNodes
        {
            get
            {
                // Returns the live collection held by the shared context, so changes to the top
                // category's children appear in the tree without a reload.
                return m_browserContext.TopCategoryViewModel.Children;
            }
        }

        /// <summary>
        /// Left empty because RootNodes reads straight from the context.
        /// </summary>
        protected override void LoadTree()
        {
        }

        #endregion

        #region Events handling
        private void OnContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ViewType":
                    // Visibility is computed from ViewType, so bindings to it are refreshed here.
                    OnPropertyChanged("Visibility");
                    break;
            }
        }

        #endregion
    }
}
