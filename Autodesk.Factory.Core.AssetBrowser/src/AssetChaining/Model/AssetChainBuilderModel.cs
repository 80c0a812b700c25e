/*
 * Holds the asset chain builder's state: the chain family, its lightweight chaining style, the
 * destination category and the shared flag. The constructor that takes a family loads an existing
 * chain for editing, and the parameterless one starts an empty new chain with no destination.
 */
using Autodesk.Factory.Core.AssetService.Objects;
using Autodesk.Factory.Core.AssetChaining.Util;
using Autodesk.Factory.Core.AssetChaining.Lightweight;

namespace Autodesk.Factory.Core.AssetChaining.Model
{


    public class AssetChainBuilderModel
    {
        public Family AssetChainFamily { get; set; }

        public ChainingStyle AssetChainStyle { get; set; }

        public Category DestinationCategory { get; set; }

        public bool Shared { get; set; }

        public bool IsEditModel { get; set; }

        public string Destination
        {
            get
            {
                // A server category reports its server path and any other category its directory
                // path, while no category gives "".
                if (DestinationCategory == null)
                    return string.Empty;
                if (DestinationCategory is ServerCategory)
                    return (DestinationCategory as ServerCategory).ServerCategoryPath;
                return DestinationCategory.DirectoryPath;
            }
        }

        public AssetChainBuilderModel(Family chainFamily)
        {
            IsEditModel = true; 
            DestinationCategory = chainFamily.Category;
            AssetChainFamily = chainFamily;
            AssetChainStyle = chainFamily.GetChainingStyle().ConvertToLightWeightModel();
            // Invalid parameters are cleared from the converted style before anything else uses
            // it.
            AssetChainStyle.ClearInvalidParameters();
            var cloudFamily = chainFamily as CloudFamily;
            if (cloudFamily == null)
            {
                Shared = false;
                return;
            }
            // Only a cloud family with Public availability counts as shared; any other family is
            // not shared.
            Shared = cloudFamily.Availability == Web.Storage.CaaS.CaasAvailabilityType.Public;
        }

        public AssetChainBuilderModel()
        {
            IsEditModel = false;
            DestinationCategory = null;
            Shared = false;
            AssetChainFamily = LightWeightModelExtension.GenerateEmptyAssetChainFamily();
            AssetChainStyle = LightWeightModelExtension.GenerateEmptyAssetChainStyle();
        }
    }
}
