/*
 * Wizard page for the basic asset chain settings. It registers its help context ID with the base
 * page, wraps the shared builder model in an AssetChainBasicViewModel, and binds that view model
 * as DataContext, so the base class's CheckValidation reads the view model's errors.
 */
using Autodesk.Factory.Core.AssetChaining.Model;
using Autodesk.Factory.Core.AssetBrowser.AssetChaining.ViewModel;

namespace Autodesk.Factory.Core.AssetBrowser.AssetChaining.View
{
    /// <summary>
    /// Interaction logic for AssetChainBasicPage.xaml
    /// </summary>
    public partial class AssetChainBasicPage : AssetChainPageBase
    {
        AssetChainBuilderModel _dataModel;
        AssetChainBasicViewModel basicViewModel;

        public AssetChainBasicPage(AssetChainBuilderModel dataModel)
            : base("FACT_ASSETCHAIN_BASICS")
        {
            InitializeComponent();
            _dataModel = dataModel;
            basicViewModel = new AssetChainBasicViewModel(_dataModel);
            DataContext = basicViewModel;
        }
    }
}
