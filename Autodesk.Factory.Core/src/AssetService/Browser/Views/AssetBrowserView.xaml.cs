/*
 * Code-behind that hands the thumbnail list's selection, double-click, key and mouse events to
 * BrowserViewInput, together with the BrowserEvents kept in the list's Tag and the selected node
 * view model. Selection, double-click and keys go through static calls. Mouse down and mouse move
 * both go to one instance held by the view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Factory.Core.Browser;
using Autodesk.Factory.Core.Events;

namespace Autodesk.Factory.Core.AssetService.Browser.Views
{
    /// <summary>
    /// The asset browser palette: search box, toolbar, and the tree or the thumbnails of the
    /// current category with its navigation path.
    /// </summary>
    public partial class AssetBrowserView : UserControl
    {
        /// <summary>
        /// One instance per view, so mouse down and the mouse moves that follow reach the same
        /// object.
        /// </summary>
        private readonly BrowserViewInput _input = new BrowserViewInput();

        public AssetBrowserView()
        {
            InitializeComponent();
        }

        private BrowserEvents ThumbnailEvents
        {
            // Null when the Tag holds no BrowserEvents.
            get { return Thumbnails.Tag as BrowserEvents; }
        }

        private BrowserNodeViewModel SelectedThumbnail
        {
            get { return Thumbnails.SelectedItem as BrowserNodeViewModel; }
        }

        /// <summary>Choosing a node of the navigation path opens its category.</summary>
        private void OnNavigationSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            object navigation = ((FrameworkElement)sender).DataContext;
            // The property is found by reflection, so nothing is set when the data context is null
            // or has no SelectedNode property.
            navigation?.GetType().GetProperty("SelectedNode")?.SetValue(navigation, e.NewValue);
        }

        private void OnThumbnailSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BrowserViewInput.Selected(ThumbnailEvents, SelectedThumbnail);
        }

        private void OnThumbnailDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BrowserViewInput.DoubleClicked(ThumbnailEvents, SelectedThumbnail);
        }

        private void OnThumbnailKeyDown(object sender, KeyEventArgs e)
        {
            BrowserViewInput.KeyDown(ThumbnailEvents, SelectedThumbnail, e.Key);
        }

        private void OnThumbnailMouseDown(object sender, MouseButtonEventArgs e)
        {
            _input.MouseDown(e.GetPosition(Thumbnails));
        }

        private void OnThumbnailMouseMove(object sender, MouseEventArgs e)
        {
            _input.MouseMove(Thumbnails, e, ThumbnailEvents, SelectedThumbnail);
        }
    }
}
