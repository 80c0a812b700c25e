/*
 * Wizard page for choosing where the asset chain is saved. It binds a SaveLocationViewModel over
 * the shared model and calls its UpdateDataModel whenever the page unloads, for example when the
 * wizard navigates to another page.
 */
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.View
{
    /// <summary>
    /// Interaction logic for SaveLocationPage.xaml
    /// </summary>
    public partial class SaveLocationPage : AssetChainPageBase
    {
        AssetChainBuilderModel _dataModel;
        SaveLocationViewModel _viewModel;

        public SaveLocationPage(AssetChainBuilderModel dataModel)
            : base("FACT_ASSETCHAIN_SAVE")
        {
            InitializeComponent();
            _dataModel = dataModel;
            _viewModel = new SaveLocationViewModel(_dataModel);
            DataContext = _viewModel;
        }

        /// <summary>
        /// Runs on every unload, so the model is updated each time the user leaves this page, not
        /// only when the wizard finishes.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            _viewModel.UpdateDataModel();
        }
    }
}
