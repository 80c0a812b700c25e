using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

namespace Autodesk.Factory.Core.Browser
{
    /// <summary>The view model of a browser tree: its root nodes, filled by LoadTree on first use.</summary>
    public class BrowserViewModel : ObservableObject
    {
        private ObservableCollection<BrowserNodeViewModel> _rootNodes;

        public virtual ObservableCollection<BrowserNodeViewModel> RootNodes
        {
            get
            {
                if (_rootNodes == null)
                {
                    _rootNodes = new ObservableCollection<BrowserNodeViewModel>();
                    LoadTree();
                }
                return _rootNodes;
            }
        }

        /// <summary>The root nodes and every node below them.</summary>
        public IEnumerable<BrowserNodeViewModel> AllContainingChildren
        {
            get { return RootNodes.SelectMany(root => new[] { root }.Concat(root.AllContainingChildren)); }
        }

        public bool AllowDrop { get; set; }

        public void AddRootNode(BrowserNodeViewModel node)
        {
            RootNodes.Add(node);
        }

        /// <summary>Selects the node; with clearOthers, every other node is deselected.</summary>
        public void AddSelectedNode(BrowserNodeViewModel node, bool clearOthers)
        {
            if (clearOthers)
            {
                foreach (BrowserNodeViewModel other in AllContainingChildren.Where(n => n != node && n.IsSelected).ToList())
                    other.IsSelected = false;
            }
            node.IsSelected = true;
        }

        protected virtual void LoadTree()
        {
        }
    }
}
