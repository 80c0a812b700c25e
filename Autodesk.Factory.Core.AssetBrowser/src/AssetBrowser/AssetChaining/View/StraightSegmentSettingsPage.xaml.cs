/*
 * Wizard page for the straight segment. It takes the straight segment from the model's asset chain
 * style, wraps it with the model in a SegmentViewModel that becomes the DataContext, refreshes the
 * parameters' unit types each time the page loads, and passes the asset-select click to the view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel;
using Autodesk.Factory.Core.AssetChaining.Lightweight;
using Autodesk.Factory.Core.AssetChaining.Util;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.View
{
    /// <summary>
    /// Interaction logic for StraightSegmentSettingsPage.xaml
    /// </summary>
    public partial class StraightSegmentSettingsPage : AssetChainPageBase
    {
        AssetChainBuilderModel _dataModel;
        SegmentViewModel straightSegmentViewModel;

        public StraightSegmentSettingsPage(AssetChainBuilderModel dataModel)
            : base("FACT_STRAIGHT_SEG_SETTINGS")
        {
            InitializeComponent();
            _dataModel = dataModel;
            StraightSegment straightSegment = _dataModel.AssetChainStyle.GetStraightSegmentFromStyle();
            straightSegmentViewModel = new SegmentViewModel(_dataModel, straightSegment);
            DataContext = straightSegmentViewModel;
        }

        /// <summary>
        /// Runs on every Loaded rather than once in the constructor, so unit types are refreshed
        /// each time the wizard returns to this page.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            straightSegmentViewModel.Parameters.RefreshPropertiesUnitType();
        }

        /// <summary>
        /// Asset selection is handled entirely by the SegmentViewModel.
        /// </summary>
        private void OnAssetSelectClick(object sender, RoutedEventArgs e)
        {
            straightSegmentViewModel.SelectAsset();
        }
    }
}
