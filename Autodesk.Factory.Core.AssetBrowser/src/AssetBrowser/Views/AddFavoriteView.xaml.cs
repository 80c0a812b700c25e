/*
 * Code-behind for a dialog driven by an AddFavoriteDestinationViewModel. The constructor stores
 * the view model as the DataContext. OK and Cancel close the dialog by setting DialogResult to
 * true or false, and the help command is passed on to the view model's HelpCommand.
 */
using Autodesk.Factory.Core.AssetBrowser.ViewModels;
using Autodesk.Factory.Core.Wpf.Dialogs;

using System.Windows;
using System.Windows.Input;

namespace Autodesk.Factory.Core.AssetBrowser.Views
{
    /// <summary>
    /// Interaction logic for AddFavoriteView.xaml
    /// </summary>
    public partial class AddFavoriteView
    {
        #region Construct
        public AddFavoriteView(AddFavoriteDestinationViewModel vm)
        {
            InitializeComponent();
            this.ViewModel = vm;
        }
        #endregion

        #region Event Handles
        internal AddFavoriteDestinationViewModel ViewModel
        {
            // Reads the view model back through DataContext, so it is null if the DataContext is
            // later replaced with an object of another type.
            get { return this.DataContext as AddFavoriteDestinationViewModel; }
            private set { this.DataContext = value; }
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ViewModel.HelpCommand.Execute(null);
        }
        #endregion
    }
}
