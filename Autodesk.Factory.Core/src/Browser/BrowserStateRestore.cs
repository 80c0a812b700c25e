/*
 * Snapshots the expanded and selected state of every identified node when constructed, and on
 * Dispose reapplies it to whatever nodes the browser holds at that point, so a using block can
 * wrap a rebuild of the tree. Nodes are matched by UniqueIdentifier, ignoring case, and nodes
 * without one are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Factory.Core.Browser
{
    /// <summary>
    /// Remembers which nodes of a browser are expanded and selected (by UniqueIdentifier) and
    /// gives the rebuilt nodes the same state on dispose.
    /// </summary>
    public sealed class BrowserStateRestore : IDisposable
    {
        private readonly BrowserViewModel _browser;
        private readonly HashSet<string> _expanded;
        private readonly HashSet<string> _selected;

        public BrowserStateRestore(BrowserViewModel browser)
        {
            _browser = browser;
            var nodes = browser.AllContainingChildren.Where(n => n.UniqueIdentifier != null).ToList();
            _expanded = new HashSet<string>(nodes.Where(n => n.IsExpanded).Select(n => n.UniqueIdentifier), StringComparer.OrdinalIgnoreCase);
            _selected = new HashSet<string>(nodes.Where(n => n.IsSelected).Select(n => n.UniqueIdentifier), StringComparer.OrdinalIgnoreCase);
        }

        public void Dispose()
        {
            // Dispose only turns states on: a node that is absent from the snapshot keeps whatever
            // state the rebuild gave it. The tree is listed before any state is changed.
            foreach (BrowserNodeViewModel node in _browser.AllContainingChildren.Where(n => n.UniqueIdentifier != null).ToList())
            {
                if (_expanded.Contains(node.UniqueIdentifier))
                    node.IsExpanded = true;
                if (_selected.Contains(node.UniqueIdentifier))
                    node.IsSelected = true;
            }
        }
    }
}
