using System.IO;
using System.Xml.Serialization;

namespace Autodesk.Factory.Core.AssetChaining.Lightweight
{
    /// <summary>
    /// The chaining file of an asset chain: one style with its schema version and unit type,
    /// written as XML into the chain's family folder.
    /// </summary>
    [XmlRoot("ChainingStyles")]
    public class ChainingStyles
    {
        [XmlAttribute]
        public string SchemaVersion { get; set; }

        [XmlAttribute]
        public string UnitType { get; set; }

        public ChainingStyle ChainingStyle { get; set; }

        /// <summary>
        /// Overwrites the file at path. It reads back with an XmlSerializer of this type.
        /// </summary>
        public void Save(string path)
        {
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(ChainingStyles)).Serialize(stream, this);
            }
        }
    }
}
