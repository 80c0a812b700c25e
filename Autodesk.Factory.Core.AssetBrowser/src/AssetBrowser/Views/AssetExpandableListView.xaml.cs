/*
 * Code-behind for a tree-list of browser nodes, plus a converter that indents its items. When the
 * tree's selection changes, the handler clears IsSelected on the old node and sets it on the new
 * one. If a BrowserEvents object is bound to BrowserEventsHandler, the handler then raises its
 * selected-item event with the new node and that node's DataObject. TreeListItemIndentConverter
 * turns a TreeViewItem into a left margin that grows with its nesting depth.
 */
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.Events;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Autodesk.Factory.Core.AssetBrowser.Views
{
    /// <summary>
    /// Interaction logic for AssetExpandableListView.xaml
    /// </summary>
    public partial class AssetExpandableListView
    {
        #region Construct
        public AssetExpandableListView()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        /// A dependency property, so the handler can be supplied by binding from XAML; while it is
        /// unset the value is null and no selection event is raised.
        /// </summary>
        public static readonly DependencyProperty BrowserEventsHandlerProperty = DependencyProperty.Register("BrowserEventsHandler", typeof(BrowserEvents), typeof(AssetExpandableListView));

        public BrowserEvents BrowserEventsHandler
        {
            get { return (BrowserEvents)GetValue(BrowserEventsHandlerProperty); }
            set { SetValue(BrowserEventsHandlerProperty, value); }
        }
        #endregion

        #region Private Methods
        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var viewModel = e.NewValue as BrowserNodeViewModel;
            var oldViewModel = e.OldValue as BrowserNodeViewModel;
            if (oldViewModel != null)
            {
                //Set oldViewModel to NOT selected
                //otherwise, the highlight background of oldViewModel will not be removed!
                oldViewModel.IsSelected = false;
            }

            // A null new value, as when the selection is cleared, only deselects the old node and
            // raises nothing.
            if (viewModel != null)
            {
                viewModel.IsSelected = true;

                var args = new BrowserEventArgs();
                args.BrowserNodeViewModel = viewModel;
                args.DataObject = viewModel.DataObject;

                if (BrowserEventsHandler != null)
                    BrowserEventsHandler.RaiseSelectedItemChanged(args);
            }
        }
        #endregion
    }

    public class TreeListItemIndentConverter : System.Windows.Data.IValueConverter
    {
        private const double _indentPerLevel = 12;
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int nLevel = 0;

            // Walks up the visual tree from the item's parent until it reaches a TreeView or runs
            // out of parents, counting only TreeViewItem ancestors. For example, an item nested
            // under two items gets nLevel 2 and a left margin of 24. Values that are not
            // TreeViewItems get a zero margin.
            if (value is TreeViewItem)
            {
                for (DependencyObject d = System.Windows.Media.VisualTreeHelper.GetParent(value as DependencyObject);
                     !(d is TreeView) && d != null; d = System.Windows.Media.VisualTreeHelper.GetParent(d))
                {
                    if (d is TreeViewItem) nLevel++;
                }
            }
            return new Thickness(nLevel * _indentPerLevel, 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException("The 'ConvertBack' is not implemented.");
        }
    }
}
