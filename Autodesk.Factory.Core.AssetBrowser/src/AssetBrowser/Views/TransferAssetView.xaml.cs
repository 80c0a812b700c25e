/*
 * Dialog for transferring (copying or moving) assets, driven by a TransferAssetViewModel held as
 * its DataContext. ShowTransferDialog runs each asset's TransferPreCheck, builds the view model
 * and shows the view modally within the main window, then disposes the view model. Once the window
 * is loaded, its handle is passed to the view model. OK asks the view model for a transfer error:
 * if there is one, it is shown as a warning and the dialog stays open; otherwise the view model is
 * marked validated and the dialog closes with DialogResult true.
 */
using Autodesk.Factory.Core.AssetBrowser.ViewModels;
using Autodesk.Factory.Core.AssetService.Browser.ViewModels;
using Autodesk.Factory.Core.AssetService.Utility;
using Autodesk.Factory.Core.Wpf.Dialogs;

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace Autodesk.Factory.Core.AssetBrowser.Views
{
    /// <summary>
    /// Interaction logic for TransferAssetView.xaml
    /// </summary>
    public partial class TransferAssetView
    {
        #region Construct
        internal TransferAssetView(TransferAssetViewModel vm)
        {
            InitializeComponent();
            this.ViewModel = vm;
        }

        private void Window_Loaded(object sender, EventArgs e)
        {
            // The Win32 handle only exists once the window has been created, so it is read on load
            // rather than in the constructor.
            ViewModel.ViewHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
        }
        #endregion

        #region Event Handles
        internal TransferAssetViewModel ViewModel
        {
            get { return this.DataContext as TransferAssetViewModel; }
            private set { this.DataContext = value; }
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            var errorMsg = ViewModel.GetTransferErrorMessage();
            // A non-null message means the transfer cannot go ahead. Returning without setting
            // DialogResult keeps the dialog open so the user can change the destination or
            // options.
            if (errorMsg != null)
            {
                var sb = new StringBuilder();
                sb.Append(errorMsg);
                sb.Append("\n");
                MessageBox.Show(sb.ToString(), ViewModel.ActionDisplayName, MessageBoxButton.OK, MessageBoxImage.Warning);
                ViewModel.IsValidated = false;
                return;
            }

            ViewModel.IsValidated = true; 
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

        #region Public Methods
        public static void ShowTransferDialog(IList<AssetService.Browser.ViewModels.AssetInfoViewModel> sourceAssetInfoVMs, TransferAssetHandler handler)
        {
            //Precheck if Copy/Move file can be started
            foreach (var assetInfoViewModel in sourceAssetInfoVMs)
            {
                // The first asset that fails its pre-check ends the method: no dialog is opened
                // and the remaining assets are not checked.
                if (!assetInfoViewModel.TransferPreCheck())
                {
                    return;
                }
            }

            // The using block disposes the view model after the modal dialog has returned.
            using (var viewModel = new TransferAssetViewModel(sourceAssetInfoVMs, handler))
            {
                viewModel.PublishDestinationViewModel.SetCloudPublishEnableLocalSetting(handler.SupportTransferToCloud);
                    
                var view = new TransferAssetView(viewModel);
                view.ShowDialogWithinMainWindow();
            }
        }
        public static void ShowTransferDialog(AssetService.Browser.ViewModels.AssetInfoViewModel sourceAssetInfoVM, TransferAssetHandler handler)
        {
            ShowTransferDialog(new List<AssetService.Browser.ViewModels.AssetInfoViewModel>() { sourceAssetInfoVM }, handler);
        }
        #endregion
    }
}
