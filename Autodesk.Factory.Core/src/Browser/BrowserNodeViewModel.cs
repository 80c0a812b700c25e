using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Autodesk.Factory.Utils.Wpf.MvvmFoundation;

namespace Autodesk.Factory.Core.Browser
{
    /// <summary>
    /// A node of a browser tree: name, image, children, selection and expansion state, context
    /// menu, and in-place renaming. DataObject is the model object the node shows.
    /// </summary>
    public class BrowserNodeViewModel : ObservableObject
    {
        private string _name;
        private bool _isSelected;
        private bool _isExpanded;
        private bool _isActive;
        private bool _nameEditMode;

        public BrowserNodeViewModel()
            : this(null)
        {
        }

        public BrowserNodeViewModel(BrowserNodeViewModel parent)
            : this(parent, null, null, false)
        {
        }

        public BrowserNodeViewModel(BrowserNodeViewModel parent, string name, bool nameEditable)
            : this(parent, null, name, nameEditable)
        {
        }

        public BrowserNodeViewModel(BrowserNodeViewModel parent, object dataObject, string name, bool nameEditable)
        {
            Parent = parent;
            DataObject = dataObject;
            _name = name;
            NameEditable = nameEditable;
            Children = new ObservableCollection<BrowserNodeViewModel>();
            NameEditEventsHandler = new EditableTextBlockEvents();
            BrowserNodeContextMenuVisibility = true;
        }

        public BrowserNodeViewModel Parent { get; set; }

        public object DataObject { get; protected set; }

        public string UniqueIdentifier { get; set; }

        public ObservableCollection<BrowserNodeViewModel> Children { get; private set; }

        /// <summary>All nodes below this one, depth first.</summary>
        public IEnumerable<BrowserNodeViewModel> AllContainingChildren
        {
            get { return Children.SelectMany(child => new[] { child }.Concat(child.AllContainingChildren)); }
        }

        /// <summary>The topmost ancestor, or this node when it has no parent.</summary>
        public BrowserNodeViewModel RootBrowserNodeViewModel
        {
            get
            {
                BrowserNodeViewModel node = this;
                while (node.Parent != null)
                    node = node.Parent;
                return node;
            }
        }

        public string Name
        {
            get { return _name; }
            set { SetField(ref _name, value, nameof(Name)); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetField(ref _isSelected, value, nameof(IsSelected)); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetField(ref _isExpanded, value, nameof(IsExpanded)); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { SetField(ref _isActive, value, nameof(IsActive)); }
        }

        public bool NameEditable { get; set; }

        /// <summary>While true the view shows an edit box for the name.</summary>
        public bool NameEditMode
        {
            get { return _nameEditMode; }
            set { SetField(ref _nameEditMode, value, nameof(NameEditMode)); }
        }

        /// <summary>Raised when the user ends or cancels editing the name.</summary>
        public EditableTextBlockEvents NameEditEventsHandler { get; private set; }

        public bool IsBroughtIntoViewWhenExpanded { get; set; }

        public bool SupportsDrag { get; set; }

        public bool EnablePopupWindow { get; set; }

        public bool BrowserNodeContextMenuVisibility { get; set; }

        public virtual ImageSource ImageSource
        {
            get { return null; }
        }

        public virtual ImageSource BigImageSource
        {
            get { return ImageSource; }
        }

        public virtual string ToolTip
        {
            get { return null; }
        }

        public virtual string BadgeIconNumber
        {
            get { return null; }
        }

        public virtual Visibility CloudStateIconVisibility
        {
            get { return Visibility.Collapsed; }
        }

        public virtual Visibility AssetChainIndicatorVisibility
        {
            get { return Visibility.Collapsed; }
        }

        public virtual Visibility iAssetIndicatorVisibility
        {
            get { return Visibility.Collapsed; }
        }

        public virtual IEnumerable<KeyValuePair<string, string>> ItemProperties
        {
            get { return null; }
        }

        public virtual IEnumerable<LinkableProperty> HyperlinkedProperties
        {
            get { return null; }
        }

        public virtual ObservableCollection<BrowserNodeActionViewModel> PopupWindowActions
        {
            get { return null; }
        }

        /// <summary>The context menu, built by AddContextMenuItems on every read.</summary>
        public ObservableCollection<ContextMenuViewModel> ContextMenus
        {
            get
            {
                var items = new ContextMenuItemCollection();
                AddContextMenuItems(items);
                return new ObservableCollection<ContextMenuViewModel>(items);
            }
        }

        /// <summary>Makes the view read the context menu again, e.g. after the options behind it changed.</summary>
        public void UpdateNodeContextMenu()
        {
            OnPropertyChanged(nameof(ContextMenus));
        }

        protected virtual void AddContextMenuItems(ContextMenuItemCollection items)
        {
        }

        /// <summary>Fills Children from DataObject.</summary>
        public virtual void LoadChildren()
        {
        }

        public virtual void Clear()
        {
            Children.Clear();
        }

        public virtual void Refresh()
        {
            Clear();
            LoadChildren();
        }

        /// <summary>Applies a new name given by the user.</summary>
        public virtual void Rename(string newName)
        {
            Name = newName;
        }

        /// <summary>The first node at or below this one whose DataObject equals dataObject.</summary>
        public BrowserNodeViewModel GetBrowserNode(object dataObject)
        {
            if (dataObject == null)
                return null;
            if (Equals(DataObject, dataObject))
                return this;
            return AllContainingChildren.FirstOrDefault(node => Equals(node.DataObject, dataObject));
        }

        /// <summary>The child whose DataObject equals dataObject.</summary>
        public BrowserNodeViewModel GetDirectChildBrowserNode(object dataObject)
        {
            if (dataObject == null)
                return null;
            return Children.FirstOrDefault(node => Equals(node.DataObject, dataObject));
        }

        /// <summary>Called after one of this node's properties raised its change.</summary>
        protected virtual void PropertyChangedCompleted(string propertyName)
        {
        }

        /// <summary>Ends in-place editing: a changed name is applied by Rename, then the listeners hear of it.</summary>
        internal void EndNameEdit(string text, bool canceled)
        {
            NameEditMode = false;
            var args = new EditableTextBlockEventArgs(this, text);
            if (canceled)
            {
                NameEditEventsHandler.RaiseEditingCanceled(args);
                return;
            }
            if (!string.Equals(text, Name, StringComparison.Ordinal))
                Rename(text);
            NameEditEventsHandler.RaiseEditingEnded(args);
        }

        private void SetField<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(propertyName);
            PropertyChangedCompleted(propertyName);
        }
    }
}
