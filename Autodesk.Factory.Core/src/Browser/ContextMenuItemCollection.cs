/*
 * Builds the flat list of context menu entries that a node fills in AddContextMenuItems, made up
 * of plain commands and separators.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Autodesk.Factory.Core.Browser
{
    /// <summary>The entries a node puts into its context menu.</summary>
    public class ContextMenuItemCollection : Collection<ContextMenuViewModel>
    {
        /// <summary>
        /// Entries added here are never checkable; the item is returned so that a submenu can be
        /// added to it.
        /// </summary>
        public ContextMenuViewModel Add(string header, ICommand command, string toolTip, bool isChecked)
        {
            var item = new ContextMenuViewModel(header, command, false, isChecked, false, toolTip);
            Add(item);
            return item;
        }

        public void AppendSeparator()
        {
            Add(new ContextMenuViewModel(null, null, false, false, true, null));
        }
    }
}
