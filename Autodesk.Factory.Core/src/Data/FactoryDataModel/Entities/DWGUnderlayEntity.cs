/*
 * Describes a drawing underlay: its file path, its visibility and its placement. The placement is
 * kept as the 16-number string in PositionValues, which is what gets serialized, and Position
 * converts it to and from a Matrix3D on each get and set.
 */
using System.Windows.Media.Media3D;
using System.Xml.Serialization;

namespace Autodesk.Factory.Core.Data.FactoryDataModel.Entities
{
    /// <summary>
    /// A drawing shown under the layout.
    /// </summary>
    public class DWGUnderlayEntity : FactoryEntity
    {
        public DWGUnderlayEntity()
        {
        }

        /// <summary>
        /// Copies every stored field; NativeObject is assigned by reference, so both entities refer
        /// to the same host object.
        /// </summary>
        public DWGUnderlayEntity(DWGUnderlayEntity copy)
        {
            EntityId = copy.EntityId;
            NativeObject = copy.NativeObject;
            FullPath = copy.FullPath;
            Visible = copy.Visible;
            PositionValues = copy.PositionValues;
        }

        public string FullPath { get; set; }

        public bool Visible { get; set; } = true;

        /// <summary>
        /// The placement; stored as PositionValues.
        /// </summary>
        [XmlIgnore]
        public Matrix3D Position
        {
            // A null or blank PositionValues reads as the identity matrix.
            get { return Placement.ToMatrix(PositionValues); }
            set { PositionValues = Placement.ToValues(value); }
        }

        public string PositionValues { get; set; } = Placement.Identity;
    }
}
