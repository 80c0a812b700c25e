/*
 * Builds a compact navigation tree around the asset browser context's current category: the
 * current category node with its category children, nested under one node per ancestor up to the
 * root. The tree is rebuilt whenever the context reports a new CurrentCategoryViewModel, and
 * picking a category node in the tree writes it back to the context. The m_raisedByMe flag, held
 * by PreventCyclicUpdate for the length of a rebuild, stops the selection made during the build
 * from being written back and stops context notifications from starting a nested rebuild.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.Images;
using Autodesk.Factory.Core.Main;
using Autodesk.Factory.Core.Wpf.Threading;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

namespace Autodesk.Factory.Core.AssetService.Browser.ViewModels
{
    /// <summary>
    /// This class sole purpose is to manage the UI state of navigation view.
    /// </summary>
    public class NavigationViewModel : ObservableObject
    {
        #region Data Members

        readonly AssetBrowserContext m_context;

        /// <summary>
        /// Replaced on every rebuild, so RootNodes returns a new collection afterwards and the view
        /// picks it up through the RootNodes notification.
        /// </summary>
        BrowserViewModel m_browserViewModel;

        BrowserNodeViewModel m_selectedViewModel;

        /// <summary>
        /// True only while a PreventCyclicUpdate scope is open; it tells selections made by
        /// BuildNavigationHierarchy apart from selections made by the view.
        /// </summary>
        bool m_raisedByMe;

        #endregion

        #region ctor

        public NavigationViewModel(AssetBrowserContext assetBrowserContext)
        {
            if (assetBrowserContext == null)
                throw new ArgumentNullException("assetBrowserContext");

            m_context = assetBrowserContext;

            // Runs before the subscription, so the first build does not react to context
            // notifications; the context's CurrentCategoryViewModel must already be set, since its
            // Children are read.
            BuildNavigationHierarchy();

            m_context.PropertyChanged += OnContextPropertyChanged;
        }

        #endregion

        #region Properties

        public AssetBrowserContext AssetBrowserContext
        {
            get
            {
                return m_context;
            }
        }

        public ObservableCollection<BrowserNodeViewModel> RootNodes
        {
            get { return m_browserViewModel.RootNodes; }
        }

        void RootNodesChanged()
        {
            OnPropertyChanged("RootNodes");
        }
        
        public BrowserNodeViewModel SelectedNode
        {
            get 
            { 
                return m_selectedViewModel; 
            }

            // A selection from the view pushes the chosen category to the context, and
            // OnContextPropertyChanged rebuilds the tree when the context reports that change; an
            // internal selection only notifies the view.
            set
            {
                m_selectedViewModel = value;

                if (m_selectedViewModel != null && ! m_raisedByMe)
                {
                    var categoryViewModel = m_selectedViewModel.DataObject as CategoryViewModel;

                    if (categoryViewModel != null)
                    {
                        this.AssetBrowserContext.CurrentCategoryViewModel = categoryViewModel;
                    }
                }

                if(m_raisedByMe)
                    OnPropertyChanged("SelectedNode");
            }
        }

        /// <summary>
        /// Wraps a browser node for the navigation tree: the name is copied once, the wrapped node
        /// is kept as DataObject, and the image is read from the wrapped node on each access.
        /// </summary>
        sealed class NavigationNodeViewModel : BrowserNodeViewModel
        {
            internal NavigationNodeViewModel(BrowserNodeViewModel parentViewModel, BrowserNodeViewModel categoryNodeViewModel)
                : base(parentViewModel)
            {
                Name = categoryNodeViewModel.Name;
                DataObject = categoryNodeViewModel;
                IsExpanded = true;
            }

            public override ImageSource ImageSource
            {
                get
                {
                    return ((BrowserNodeViewModel)DataObject).ImageSource;
                }
            }
        }
        #endregion

        #region Methods

        void BuildNavigationHierarchy()
        {
            m_browserViewModel = new BrowserViewModel();
            
            BrowserNodeViewModel currentViewModel = this.AssetBrowserContext.CurrentCategoryViewModel;

            var currentNavViewModel = new NavigationNodeViewModel(null, currentViewModel);

            // Only category children are listed; families and other node types are left out.
            foreach (BrowserNodeViewModel child in currentViewModel.Children)
            {
                if (child is CategoryViewModel)
                {
                    var navNodeViewModel = new NavigationNodeViewModel(currentNavViewModel, child);

                    currentNavViewModel.Children.Add(navNodeViewModel);
                    navNodeViewModel.Parent = currentNavViewModel;
                }
            }

            BrowserNodeViewModel lastViewModel = currentNavViewModel;

            // Walks up from the current category, wrapping each ancestor with the previous wrapper
            // as its only child, so an ancestor's other children are not shown. Example: with Root
            // > A > B current and category children C1 and C2, the tree is Root > A > B > {C1,
            // C2}.
            while (currentViewModel.Parent != null)
            {
                var newNavViewModel = new NavigationNodeViewModel(null, currentViewModel.Parent);

                newNavViewModel.Children.Add(lastViewModel);
                lastViewModel.Parent = newNavViewModel;

                currentViewModel = currentViewModel.Parent;
                lastViewModel = newNavViewModel;

            }

            // The topmost wrapper becomes the single root node.
            m_browserViewModel.AddRootNode(lastViewModel);

            // Inside the guard the SelectedNode setter raises its notification and skips writing
            // the category back to the context, which would otherwise start another rebuild.
            using (new PreventCyclicUpdate(this))
            {
                RootNodesChanged();

                SelectedNode = currentNavViewModel;
            }
        }

        void CurrentNavigationTreeUpdated()
        {
            // Posts the rebuild to the UI thread without waiting; the posted call skips the
            // rebuild if a guarded update is in progress when it runs.
            UISynchronizationContext.Instance.InvokeWithoutBlocking(
                        _CurrentNavigationTreeUpdated);
        }

        void _CurrentNavigationTreeUpdated()
        {
            if (!m_raisedByMe)
                BuildNavigationHierarchy();
        }

        void OnContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The name comparison ignores case, and notifications arriving while the guard is set
            // are ignored.
            if (e.PropertyName.Equals("CurrentCategoryViewModel", StringComparison.OrdinalIgnoreCase) && !m_raisedByMe)
                BuildNavigationHierarchy();
        }

        /// <summary>
        /// Sets m_raisedByMe when constructed and clears it on Dispose; used in a using block so
        /// the flag is cleared even if the build throws.
        /// </summary>
        sealed class PreventCyclicUpdate : IDisposable
        {
            readonly NavigationViewModel m_viewModel;

            internal PreventCyclicUpdate(NavigationViewModel viewModel)
            {
                m_viewModel = viewModel;
                m_viewModel.m_raisedByMe = true;
            }

            public void Dispose()
            {
                m_viewModel.m_raisedByMe = false;
            }
        }

        #endregion
    }
}
