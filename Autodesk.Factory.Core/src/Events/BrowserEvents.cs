/*
 * Carries the events of one browser view, named by Id. Each event is raised through its own Raise
 * method, which passes the arguments to the subscribers and does nothing when there are none. Two
 * raisers are public and four are internal, so only this assembly can raise node selection,
 * double-click, before-place and key-down.
 */
using System;
using System.Windows.Input;
using Autodesk.Factory.Core.Browser;

namespace Autodesk.Factory.Core.Events
{
    /// <summary>Relays what happens in a browser view (selection, double-click, keys, drag, preview) to its listeners.</summary>
    public class BrowserEvents
    {
        /// <summary>
        /// The id names the view whose events this instance relays, and it cannot change
        /// afterwards.
        /// </summary>
        public BrowserEvents(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public event EventHandler<BrowserEventArgs> NodeSelected;
        public event EventHandler<BrowserEventArgs> SelectedItemChanged;
        public event EventHandler<BrowserEventArgs> DoubleClicked;
        public event EventHandler<BrowserEventArgs> OnAssetPreview;
        public event EventHandler<BrowserValidateEventArgs> BeforePlace;
        public event EventHandler<BrowserKeyEventArgs> OnKeyDown;

        public void RaiseSelectedItemChanged(BrowserEventArgs args)
        {
            SelectedItemChanged?.Invoke(this, args);
        }

        public void RaiseOnAssetPreview(BrowserEventArgs args)
        {
            OnAssetPreview?.Invoke(this, args);
        }

        internal void RaiseNodeSelected(BrowserEventArgs args)
        {
            NodeSelected?.Invoke(this, args);
        }

        internal void RaiseDoubleClicked(BrowserEventArgs args)
        {
            DoubleClicked?.Invoke(this, args);
        }

        internal void RaiseBeforePlace(BrowserValidateEventArgs args)
        {
            BeforePlace?.Invoke(this, args);
        }

        internal void RaiseOnKeyDown(BrowserKeyEventArgs args)
        {
            OnKeyDown?.Invoke(this, args);
        }
    }

    public class BrowserEventArgs : EventArgs
    {
        public BrowserNodeViewModel BrowserNodeViewModel { get; set; }

        public object DataObject { get; set; }
    }

    /// <summary>Set StopEvent to cancel the action (placing the dragged asset).</summary>
    public class BrowserValidateEventArgs : BrowserEventArgs
    {
        /// <summary>
        /// Every subscriber gets the same args object, so after RaiseBeforePlace returns, this
        /// holds whatever the last handler to write it left.
        /// </summary>
        public bool StopEvent { get; set; }
    }

    public class BrowserKeyEventArgs : BrowserEventArgs
    {
        public Key Key { get; set; }
    }
}
