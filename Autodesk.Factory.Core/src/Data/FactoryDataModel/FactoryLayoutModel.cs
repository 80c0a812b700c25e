using System.Collections.Generic;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;

namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>
    /// The layout domain: the entities placed in one layout document and the document's settings.
    /// </summary>
    public class FactoryLayoutModel : FactoryDomain
    {
        public List<FactoryAssetInstanceModel> AssetInstanceList { get; set; } = new List<FactoryAssetInstanceModel>();

        public List<FactorySublayoutInstanceModel> SublayoutInstanceList { get; set; } = new List<FactorySublayoutInstanceModel>();

        public List<DWGUnderlayEntity> DWGUnderlayInstanceList { get; set; } = new List<DWGUnderlayEntity>();

        public List<PointCloudEntity> PointCloudInstanceList { get; set; } = new List<PointCloudEntity>();

        public List<FactoryFloor> FactoryFloorList { get; set; } = new List<FactoryFloor>();

        public List<FactoryLayerModel> FactoryLayerList { get; set; } = new List<FactoryLayerModel>();

        public List<Property> DomainProperties { get; set; } = new List<Property>();

        /// <summary>
        /// The name of the document's LengthUnit, e.g. "MM" or "Inch".
        /// </summary>
        public string DocumentUnit { get; set; }

        /// <summary>
        /// The layout file's name without extension.
        /// </summary>
        public string LayoutName { get; set; }

        /// <summary>
        /// The full path of the layout's CAD file; sublayout paths are relative to its folder.
        /// </summary>
        public string LayoutFilePath { get; set; }

        public override bool DeleteEntity(string entityId)
        {
            int removed = Remove(AssetInstanceList, entityId) + Remove(SublayoutInstanceList, entityId)
                + Remove(DWGUnderlayInstanceList, entityId) + Remove(PointCloudInstanceList, entityId)
                + Remove(FactoryFloorList, entityId) + Remove(FactoryLayerList, entityId);
            return removed > 0;
        }

        private static int Remove<T>(List<T> entities, string entityId) where T : FactoryEntity
        {
            return entities == null ? 0 : entities.RemoveAll(e => e.EntityId == entityId);
        }
    }
}
