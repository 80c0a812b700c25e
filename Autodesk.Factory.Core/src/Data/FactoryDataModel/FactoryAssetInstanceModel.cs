using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;
using Autodesk.Factory.Core.Data.FactoryDataModel.Entities;
using Autodesk.Factory.Utils;

namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>
    /// One placed instance of a library asset.
    /// </summary>
    public class FactoryAssetInstanceModel : FactoryEntity
    {
        public FactoryAssetInstanceModel()
        {
        }

        /// <summary>
        /// Copies the values and the lists; the list items are shared.
        /// </summary>
        public FactoryAssetInstanceModel(FactoryAssetInstanceModel copy)
        {
            EntityId = copy.EntityId;
            NativeObject = copy.NativeObject;
            Recipe = copy.Recipe == null ? null : new AssetRecipe { AssetID = copy.Recipe.AssetID };
            ChildIDs = copy.ChildIDs == null ? null : new List<string>(copy.ChildIDs);
            InstanceProperties = copy.InstanceProperties;
            KeyParameterList = copy.KeyParameterList == null ? null : new List<AssetKeyParameter>(copy.KeyParameterList);
            NonKeyParameterList = copy.NonKeyParameterList == null ? null : new List<AssetKeyParameter>(copy.NonKeyParameterList);
            PositionValues = copy.PositionValues;
        }

        /// <summary>
        /// The library asset this instance was placed from.
        /// </summary>
        public AssetRecipe Recipe { get; set; }

        /// <summary>
        /// Ids of the instances that belong to this one.
        /// </summary>
        public List<string> ChildIDs { get; set; } = new List<string>();

        public FactoryAssetInstancePropertyModel InstanceProperties { get; set; } = new FactoryAssetInstancePropertyModel();

        public List<AssetKeyParameter> KeyParameterList { get; set; } = new List<AssetKeyParameter>();

        public List<AssetKeyParameter> NonKeyParameterList { get; set; } = new List<AssetKeyParameter>();

        /// <summary>
        /// The placement; stored as PositionValues.
        /// </summary>
        [XmlIgnore]
        public Matrix3D Position
        {
            get { return Placement.ToMatrix(PositionValues); }
            set { PositionValues = Placement.ToValues(value); }
        }

        /// <summary>
        /// The placement as it is serialized (see Placement), so the model also loads where WPF
        /// does not.
        /// </summary>
        public string PositionValues { get; set; } = Placement.Identity;

        /// <summary>
        /// True when both instances serialize to the same data.
        /// </summary>
        public bool EqualsByDeepComparison(FactoryAssetInstanceModel other)
        {
            return other != null && SerializableUtil.SerializeToString(this) == SerializableUtil.SerializeToString(other);
        }
    }

    /// <summary>
    /// Where an asset instance comes from.
    /// </summary>
    public class AssetRecipe
    {
        /// <summary>
        /// The library asset's id, a GUID string.
        /// </summary>
        public string AssetID { get; set; }
    }
}
