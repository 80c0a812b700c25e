using System.Xml.Serialization;

namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>
    /// A named part of a factory model holding entities.
    /// </summary>
    [XmlInclude(typeof(FactoryLayoutModel))]
    public abstract class FactoryDomain
    {
        public string Name { get; set; }

        /// <summary>
        /// Removes every entity with this id; false when the domain holds none.
        /// </summary>
        public abstract bool DeleteEntity(string entityId);
    }
}
