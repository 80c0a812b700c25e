using System.Collections.Generic;

namespace Autodesk.Factory.DataManagement.Objects
{
    /// <summary>
    ///  Base class for all stored data types
    /// </summary>
    internal class StoredObject 
    {
        /// <summary>
        /// Name of the data type being stored.
        /// </summary>
        public string ObjectType { get; set; }

        /// <summary>
        /// Version of the object being stored for inspection by serializers/deserializers
        /// </summary>
        public string SchemaVersion { get; set; }

        /// <summary>
        /// Context info records various things like nuiqe machine id, factory version, etc.  For future diagnostic info.
        /// </summary>
        public Dictionary<string, string> ContextInfo { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// A random number used to generate the hash.  For minor security purposes.
        /// </summary>
        public string Salt { get; set; }
        
        /// <summary>
        /// The genrated object data.  This may be either JSON or Base64 encoded strings.
        /// </summary>
        public string ObjectData { get; set; }

        /// <summary>
        /// The generated hash value for the stored ObjectData with the specified Salt.  Minor security and error detection.
        /// </summary>
        public string Hash { get; set; }
    }
}
