/*
 * Carries the end or cancellation of an in-place rename to subscribers, with the node as sender
 * and the text the user typed.
 */
using System;

namespace Autodesk.Factory.Core.Browser
{
    /// <summary>The events of a node's in-place name editing.</summary>
    public class EditableTextBlockEvents
    {
        public event EventHandler<EditableTextBlockEventArgs> EditingEnded;
        public event EventHandler<EditableTextBlockEventArgs> EditingCanceled;

        internal void RaiseEditingEnded(EditableTextBlockEventArgs args)
        {
            // With no subscriber the event is skipped; the sender is the node held in the
            // arguments.
            EditingEnded?.Invoke(args.ViewModel, args);
        }

        internal void RaiseEditingCanceled(EditableTextBlockEventArgs args)
        {
            EditingCanceled?.Invoke(args.ViewModel, args);
        }
    }

    public class EditableTextBlockEventArgs : EventArgs
    {
        public EditableTextBlockEventArgs(BrowserNodeViewModel viewModel, string editingText)
        {
            ViewModel = viewModel;
            // On cancel this is the discarded text, not the node's name.
            EditingText = editingText;
        }

        public BrowserNodeViewModel ViewModel { get; private set; }

        public string EditingText { get; private set; }
    }
}
