/*
 * Code-behind of the browser tree that forwards selection, double-click and key events to
 * BrowserViewInput along with the selected node view model, and drives the text box used to rename
 * a node in place. The box is filled and focused when it becomes visible. Enter commits the edit,
 * Escape cancels it, and losing focus commits an edit that is still open.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Factory.Core.Events;

namespace Autodesk.Factory.Core.Browser
{
    /// <summary>
    /// Tree of a BrowserViewModel (its DataContext): shows each node's image and name, its context
    /// menu, edits names in place, and reports selection, double-click, keys and drags to
    /// BrowserEventsHandler.
    /// </summary>
    public partial class BrowserTreeView : UserControl
    {
        /// <summary>
        /// Consumers bind this to receive the node events; while it is null, the input helpers
        /// raise nothing.
        /// </summary>
        public static readonly DependencyProperty BrowserEventsHandlerProperty =
            DependencyProperty.Register("BrowserEventsHandler", typeof(BrowserEvents), typeof(BrowserTreeView));

        /// <summary>
        /// Holds the drag start point for this view between mouse down and mouse move.
        /// </summary>
        private readonly BrowserViewInput _input = new BrowserViewInput();

        public BrowserTreeView()
        {
            InitializeComponent();
        }

        public BrowserEvents BrowserEventsHandler
        {
            get { return (BrowserEvents)GetValue(BrowserEventsHandlerProperty); }
            set { SetValue(BrowserEventsHandlerProperty, value); }
        }

        private BrowserNodeViewModel SelectedNode
        {
            get { return Tree.SelectedItem as BrowserNodeViewModel; }
        }

        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            BrowserViewInput.Selected(BrowserEventsHandler, e.NewValue as BrowserNodeViewModel);
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BrowserViewInput.DoubleClicked(BrowserEventsHandler, SelectedNode);
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Keys typed into the rename box stay with the box instead of reaching the browser's
            // key handlers.
            if (!(e.OriginalSource is TextBox))
                BrowserViewInput.KeyDown(BrowserEventsHandler, SelectedNode, e.Key);
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The position is taken relative to Tree, the same element that MouseMove measures
            // against.
            _input.MouseDown(e.GetPosition(Tree));
        }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            _input.MouseMove(Tree, e, BrowserEventsHandler, SelectedNode);
        }

        private void OnItemExpanded(object sender, RoutedEventArgs e)
        {
            var item = e.OriginalSource as TreeViewItem;
            if (item?.DataContext is BrowserNodeViewModel node && node.IsBroughtIntoViewWhenExpanded)
                item.BringIntoView();
        }

        private void OnEditBoxVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var box = (TextBox)sender;
            if (box.IsVisible)
            {
                // The box starts with the node's current name, all selected, so typing replaces
                // it.
                box.Text = (box.DataContext as BrowserNodeViewModel)?.Name;
                box.Focus();
                box.SelectAll();
            }
        }

        private void OnEditBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Escape)
            {
                var box = (TextBox)sender;
                (box.DataContext as BrowserNodeViewModel)?.EndNameEdit(box.Text, e.Key == Key.Escape);
                // Marked handled so that Enter or Escape does not also act on the tree.
                e.Handled = true;
            }
        }

        private void OnEditBoxLostFocus(object sender, RoutedEventArgs e)
        {
            var box = (TextBox)sender;
            // EndNameEdit clears NameEditMode first, so after Enter or Escape the box's loss of
            // focus finds edit mode off and does not end the edit a second time.
            if (box.DataContext is BrowserNodeViewModel node && node.NameEditMode)
                node.EndNameEdit(box.Text, false);
        }
    }
}
