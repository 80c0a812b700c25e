/*
 * Wizard page for the turn segment, built the same way as the straight segment page. It takes the
 * turn segment from the model's style, binds a SegmentViewModel over it, refreshes parameter unit
 * types on each load, and passes asset selection to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel;
using Autodesk.Factory.Core.AssetChaining.Lightweight;
using Autodesk.Factory.Core.AssetChaining.Util;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.View
{
    /// <summary>
    /// Interaction logic for TurnSegmentSettingsPage.xaml
    /// </summary>
    public partial class TurnSegmentSettingsPage : AssetChainPageBase
    {
        AssetChainBuilderModel _dataModel;
        SegmentViewModel turnSegmentViewModel;

        public TurnSegmentSettingsPage(AssetChainBuilderModel dataModel)
            : base("FACT_TURN_SEG_SETTINGS")
        {
            InitializeComponent();
            _dataModel = dataModel;
            TurnSegment turnSegment = _dataModel.AssetChainStyle.GetTurnSegmentFromStyle();
            turnSegmentViewModel = new SegmentViewModel(_dataModel, turnSegment);
            DataContext = turnSegmentViewModel;
        }

        /// <summary>
        /// Called on every Loaded, so unit types are refreshed again on each revisit of the page.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            turnSegmentViewModel.Parameters.RefreshPropertiesUnitType();
        }

        private void OnAssetSelectClick(object sender, RoutedEventArgs e)
        {
            turnSegmentViewModel.SelectAsset();
        }
    }
}
