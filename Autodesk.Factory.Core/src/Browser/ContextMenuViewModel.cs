/*
 * One entry of a context menu, holding a header, command, check state, separator flag and tooltip
 * that are fixed at construction, plus a list of child entries for a submenu that can nest to any
 * depth.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Autodesk.Factory.Core.Browser
{
    /// <summary>One context menu entry; Children holds its submenu.</summary>
    public class ContextMenuViewModel
    {
        public ContextMenuViewModel(string header, ICommand command, bool isCheckable, bool isChecked, bool isSeparator, string toolTip)
        {
            Header = header;
            Command = command;
            IsCheckable = isCheckable;
            IsChecked = isChecked;
            IsSeparator = isSeparator;
            // An empty tooltip is stored as null, so both values mean the entry has no tooltip.
            ToolTip = string.IsNullOrEmpty(toolTip) ? null : toolTip;
            Children = new ObservableCollection<ContextMenuViewModel>();
        }

        public string Header { get; private set; }
        public ICommand Command { get; private set; }
        public bool IsCheckable { get; private set; }
        public bool IsChecked { get; private set; }
        public bool IsSeparator { get; private set; }
        public string ToolTip { get; private set; }
        public ObservableCollection<ContextMenuViewModel> Children { get; private set; }

        /// <summary>Adds a submenu entry.</summary>
        public ContextMenuViewModel Add(string header, ICommand command, bool isCheckable, bool isChecked, bool isSeparator, string toolTip)
        {
            // The child is built by the same constructor as this entry and returned, so deeper
            // levels can be added to it.
            var item = new ContextMenuViewModel(header, command, isCheckable, isChecked, isSeparator, toolTip);
            Children.Add(item);
            return item;
        }
    }
}
