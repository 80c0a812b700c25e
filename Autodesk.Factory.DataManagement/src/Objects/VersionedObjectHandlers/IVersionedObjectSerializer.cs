using System;
using System.Linq;

namespace Autodesk.Factory.DataManagement.Objects.VersionedObjectHandlers
{
    /// <summary>
    ///  Serializer interface for serializing and deserializing level-1 objects (FactoryModel only at this point) that are versioned
    /// </summary>
    internal interface IVersionedObjectSerializer<TDataObject>
    {
        /// <summary>
        /// Returns the schema definition version for this serializer.  The specific schema version is embedded in the data file and 
        /// will be connected to the serializer when the file is loaded.
        /// </summary>
        string SchemaVersion { get; }

        /// <summary>
        /// Serializes a data model object to the proper save format based on the serializer implementation.
        /// </summary>
        string SeralizeObject(TDataObject obj);

        /// <summary>
        /// Deserializes a data model object from the proper save format based on the serializer implementation.
        /// </summary>
        TDataObject DeserializeObject(string serializedObject);

        /// <summary>
        ///  Data object type for this serializer
        /// </summary>
        Type DataObjectType { get; }
    }
}
