using System.Windows;
using Autodesk.Factory.Core.AssetBrowser.ViewModels;

namespace Autodesk.Factory.Core.AssetBrowser.Views
{
    /// <summary>
    /// Interaction logic for EditFavoriteFolderView.xaml
    /// </summary>
    public partial class EditFavoriteFolderView : System.Windows.Window
    {
        /// <summary>
        /// ctor.
        /// </summary>
        public EditFavoriteFolderView(EditFavoriteFolderViewModel vm)
        {
            this.InitializeComponent();
            this.ViewModel = vm;
            // Focus is set after InitializeComponent, when the name box exists, so the user can
            // type straight away.
            this.favoriteFolderName.Focus();
        }

        internal EditFavoriteFolderViewModel ViewModel
        {
            get
            {
                return this.DataContext as EditFavoriteFolderViewModel;
            }
            private set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// The bound OkCommand does the add or rename. This handler only decides whether the dialog
        /// closes, and an invalid name leaves it open.
        /// </summary>
        private void OnOK(object sender, RoutedEventArgs e)
        {
            // setting the DialogResult = true will close the window.
            // DialogResult = false will also close the window.
            if (this.ViewModel.DataValid) {
                this.DialogResult = true; // thus close the window
            }
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
