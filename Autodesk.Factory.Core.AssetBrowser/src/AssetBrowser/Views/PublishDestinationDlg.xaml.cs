using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using System.Windows;

namespace Autodesk.Factory.Core.AssetBrowser.Views
{
    /// <summary>
    /// Interaction logic for PublishDestinationDlg.xaml
    /// </summary>
    public partial class PublishDestinationDlg : Window
    {
        /// <summary>
        /// Initializes the Publish Destination Dialog.
        /// </summary>
        /// <param name="viewModel">PublishDestinationViewModel</param>
        public PublishDestinationDlg(PublishDestinationViewModel viewModel)
        {
            InitializeComponent();
            // The view model goes on the embedded view, not on the window, so only the view's
            // bindings see it.
            this.publishDestinationView.DataContext = viewModel;
        }

        /// <summary>
        /// Cancel needs no handler because IsCancel closes the dialog with a false result.
        /// </summary>
        private void OkClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
