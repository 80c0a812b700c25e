/*
 * Static helpers wrap a node and its DataObject in event arguments and raise them on
 * BrowserEvents, while one instance per view tracks a left-button press to decide when a move
 * becomes a drag.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Autodesk.Factory.Core.Events;

namespace Autodesk.Factory.Core.Browser
{
    /// <summary>Turns a browser view's input into BrowserEvents: selection, double-click, keys and the drag of a node.</summary>
    internal sealed class BrowserViewInput
    {
        /// <summary>
        /// Null when no press is pending, or when a drag has already started from this press.
        /// </summary>
        private Point? _dragStart;

        internal static void Selected(BrowserEvents events, BrowserNodeViewModel node)
        {
            if (events == null || node == null)
                return;
            var args = new BrowserEventArgs { BrowserNodeViewModel = node, DataObject = node.DataObject };
            // Both events get the same arguments, with the selection change raised first.
            events.RaiseSelectedItemChanged(args);
            events.RaiseNodeSelected(args);
        }

        internal static void DoubleClicked(BrowserEvents events, BrowserNodeViewModel node)
        {
            if (events != null && node != null)
                events.RaiseDoubleClicked(new BrowserEventArgs { BrowserNodeViewModel = node, DataObject = node.DataObject });
        }

        internal static void KeyDown(BrowserEvents events, BrowserNodeViewModel node, Key key)
        {
            // Raised even when no node is selected; the arguments then carry a null node and null
            // data.
            if (events != null)
                events.RaiseOnKeyDown(new BrowserKeyEventArgs { BrowserNodeViewModel = node, DataObject = node?.DataObject, Key = key });
        }

        internal void MouseDown(Point position)
        {
            _dragStart = position;
        }

        /// <summary>Once the pressed mouse has moved far enough over a draggable node, asks BeforePlace and drags the node's data.</summary>
        internal void MouseMove(UIElement view, MouseEventArgs e, BrowserEvents events, BrowserNodeViewModel node)
        {
            if (e.LeftButton != MouseButtonState.Pressed || _dragStart == null || node == null || !node.SupportsDrag)
                return;
            Vector moved = e.GetPosition(view) - _dragStart.Value;
            // A drag starts once either axis reaches its system minimum. With a horizontal minimum
            // of 4, a move of (5, 1) starts it, while a move of (3, 3) with both minimums at 4
            // does not.
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;
            // Cleared so that one press starts at most one drag.
            _dragStart = null;

            var args = new BrowserValidateEventArgs { BrowserNodeViewModel = node, DataObject = node.DataObject };
            events?.RaiseBeforePlace(args);
            // A BeforePlace handler can set StopEvent to cancel the drag; a node without data is
            // never dragged.
            if (!args.StopEvent && node.DataObject != null)
                DragDrop.DoDragDrop(view, node.DataObject, DragDropEffects.Copy);
        }
    }
}
