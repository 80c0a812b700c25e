using System.Windows.Media.Media3D;
using System.Xml.Serialization;

namespace Autodesk.Factory.Core.Data.FactoryDataModel.Entities
{
    /// <summary>
    /// A point cloud placed in the layout.
    /// </summary>
    public class PointCloudEntity : FactoryEntity
    {
        public PointCloudEntity()
        {
        }

        public PointCloudEntity(PointCloudEntity copy)
        {
            EntityId = copy.EntityId;
            NativeObject = copy.NativeObject;
            FullPath = copy.FullPath;
            Visible = copy.Visible;
            Scale = copy.Scale;
            PositionValues = copy.PositionValues;
        }

        public string FullPath { get; set; }

        public bool Visible { get; set; } = true;

        /// <summary>
        /// The cloud's scale relative to centimetres.
        /// </summary>
        public double Scale { get; set; } = 1.0;

        /// <summary>
        /// The placement; stored as PositionValues.
        /// </summary>
        [XmlIgnore]
        public Matrix3D Position
        {
            get { return Placement.ToMatrix(PositionValues); }
            set { PositionValues = Placement.ToValues(value); }
        }

        public string PositionValues { get; set; } = Placement.Identity;
    }
}
