namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;

    using Autodesk.Factory.Core.Browser;
    using Autodesk.Factory.Core.Events;
    using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

    /// <summary>
    /// Thumbnail view of the current category. The current category lives on the shared context, so
    /// the toolbar and this view always see the same one. Double-click and Enter open a category,
    /// and Backspace goes to the parent.
    /// </summary>
    public class ThumbnailViewModel : ObservableObject
    {
        #region Members

        private readonly AssetBrowserContext m_assetBrowserContext;

        private readonly NavigationViewModel m_navigationViewModel;

        #endregion

        #region ViewModels

        /// <summary>
        /// Thumbnail View constructor
        /// </summary>
        /// <param name="assetBrowserContext">context</param>
        public ThumbnailViewModel(AssetBrowserContext assetBrowserContext)
        {
            if (assetBrowserContext == null)
            {
                throw new ArgumentNullException("assetBrowserContext");
            }

            m_assetBrowserContext = assetBrowserContext;
            // Children and Visibility are derived from the context, so they are re-raised from its
            // change notifications.
            m_assetBrowserContext.PropertyChanged += OnContextPropertyChanged;

            m_navigationViewModel = new NavigationViewModel(m_assetBrowserContext);

            // With no events handler, double-click and key navigation are never wired.
            if (m_assetBrowserContext.BrowserEventsHandler != null)
            {
                m_assetBrowserContext.BrowserEventsHandler.DoubleClicked += BrowserEvents_OnDoubleClick;
                m_assetBrowserContext.BrowserEventsHandler.OnKeyDown += BrowserEvents_OnKeyDown;
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Gets the visibility of the thumbnail view
        /// </summary>
        public Visibility Visibility
        {
            get
            {
                // Collapsed for every ViewType other than ThumbnailView.
                return (AssetBrowserContext.ViewType == ViewType.ThumbnailView) ?
                    Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets the asset browser context
        /// </summary>
        public AssetBrowserContext AssetBrowserContext
        {
            get
            {
                return m_assetBrowserContext;
            }
        }

        /// <summary>
        /// Gets the navigation view model
        /// </summary>
        public NavigationViewModel NavigationViewModel
        {
            get
            {
                return m_navigationViewModel;
            }
        }

        /// <summary>
        /// Gets or sets the current category node view model
        /// </summary>
        private CategoryViewModel CurrentCategoryViewModel
        {
            get
            {
                return AssetBrowserContext.CurrentCategoryViewModel;
            }

            set
            {
                AssetBrowserContext.CurrentCategoryViewModel = value;
            }
        }

        /// <summary>
        /// Gets the current category node view model's all children nodes view models
        /// </summary>
        public ObservableCollection<BrowserNodeViewModel> Children
        {
            get
            {
                // Read through the context on every get, so CurrentCategoryViewModel must be set
                // before this binds.
                return CurrentCategoryViewModel.Children;
            }
        }

        /// <summary>
        /// Gets the current category node view model's all context menus
        /// </summary>
        public ObservableCollection<ContextMenuViewModel> ContextMenus
        {
            get
            {
                // OnContextPropertyChanged raises this property along with Children on a category
                // change.
                return CurrentCategoryViewModel.ContextMenus;
            }
        }

        #endregion

        #region Handlers

        /// <summary>
        /// When we double-click on category nodes, change the current category
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        private void BrowserEvents_OnDoubleClick(object sender, BrowserEventArgs e)
        {
            // Only category nodes navigate; double-clicking an asset node does nothing here.
            CategoryViewModel theBrowserNodeViewModel = e.BrowserNodeViewModel as CategoryViewModel;

            if (theBrowserNodeViewModel != null)
            {
                CurrentCategoryViewModel = theBrowserNodeViewModel;
            }
        }

        /// <summary>
        /// Process key down for navigating in category nodes
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        private void BrowserEvents_OnKeyDown(object sender, BrowserKeyEventArgs e)
        {
            // enter for enter into selected category
            if (e.Key == Key.Return)
            {
                CategoryViewModel theBrowserNodeViewModel = e.BrowserNodeViewModel as CategoryViewModel;

                if (theBrowserNodeViewModel != null)
                {
                    CurrentCategoryViewModel = theBrowserNodeViewModel;
                    // Enter on a non-category node falls through to the Back check, which then
                    // does nothing.
                    return;
                }
            }

            // backspace for returning to parent category
            if (e.Key == Key.Back)
            {
                // Goes up whatever node is selected.
                AssetBrowserContext.NavigateToParentCategory();
            }
        }

        /// <summary>
        /// Captures changes in the asset browser context
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event arguments</param>
        private void OnContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names are matched case-sensitively here, while ToolBarViewModel ignores case.
            switch (e.PropertyName)
            {
                case "CurrentCategoryViewModel":
                    OnPropertyChanged("Children");
                    OnPropertyChanged("ContextMenus");
                    break;
                case "ViewType":
                    OnPropertyChanged("Visibility");
                    break;
            }
        }

        #endregion
    }
}
