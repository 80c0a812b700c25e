using System.Xml.Serialization;

namespace Autodesk.Factory.Core.Data.FactoryDataModel.Entities
{
    /// <summary>
    /// Anything placed in a layout, known by its id.
    /// </summary>
    public abstract class FactoryEntity
    {
        public string EntityId { get; set; }

        /// <summary>
        /// The host's own object for the entity; not stored.
        /// </summary>
        [XmlIgnore]
        public object NativeObject { get; set; }
    }

    /// <summary>
    /// A floor of the layout.
    /// </summary>
    public class FactoryFloor : FactoryEntity
    {
    }
}
