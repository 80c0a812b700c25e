/*
 * Final summary page of the wizard. Each time it loads, it builds a fresh
 * AssetChainSummaryViewModel from the shared model, and its edit hyperlinks send the wizard back
 * to a chosen page through the same builder view model that the dialog uses.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Core.AssetChaining.Util;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.View
{
    /// <summary>
    /// Interaction logic for AssetChainSummaryPage.xaml
    /// </summary>
    public partial class AssetChainSummaryPage : AssetChainPageBase
    {
        AssetChainBuilderModel _dataModel;
        AssetChainBuilderViewModel _viewModel;
        /// <summary>
        /// Constructor of a new Instance of AssetChainSummaryPage
        /// </summary>
        /// <param name="dataModel">The asset chain builder model</param>
        public AssetChainSummaryPage(AssetChainBuilderModel dataModel, AssetChainBuilderViewModel viewModel)
            : base("FACT_ASSETCHAIN_SUMMARY")
        {
            InitializeComponent();
            _dataModel = dataModel;
            _viewModel = viewModel;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Built on every Loaded rather than in the constructor, so coming back here after
            // editing another page shows the current model values.
            DataContext = new AssetChainSummaryViewModel(_dataModel);
        }

        /// <summary>
        /// Maps the hyperlink's Name to a page index. For example, a link named
        /// "TurnSegmentSettings" selects TurnSegmentSettingsPage. A sender that is not a Hyperlink,
        /// or an unknown name, does nothing.
        /// </summary>
        private void Editlink_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink linkButton = sender as Hyperlink;
            if (linkButton != null)
            {
                AssetChainBuilderPageIndex pageIndex;
                if (linkButton.Name == "AssetChainBasic")
                    pageIndex = AssetChainBuilderPageIndex.AssetChainBasicPage;
                else if (linkButton.Name == "StraightSegmentSettings")
                    pageIndex = AssetChainBuilderPageIndex.StraightSegmentSettingsPage;
                else if (linkButton.Name == "TurnSegmentSettings")
                    pageIndex = AssetChainBuilderPageIndex.TurnSegmentSettingsPage;
                else if (linkButton.Name == "SaveLocation")
                    pageIndex = AssetChainBuilderPageIndex.SaveLocationPage;
                else
                    return;

                // The view model must update CurrentPage before this page's NavigationService
                // navigates to it, just as the dialog's Back and Next handlers do.
                _viewModel.GoToPage(pageIndex);
                NavigationService.Navigate(_viewModel.CurrentPage);
            }
        }
    }
}
