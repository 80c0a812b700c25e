using System;
using System.Linq;

namespace Autodesk.Factory.DataManagement.Interfaces
{
    /// <summary>
    ///  Serializer interface for serializing and deserializing level-1 objects (FactoryModel only at this point).
    /// </summary>
    internal interface IObjectSerializer<TDataObject>
    {
        /// <summary>
        /// Written into each stored record and matched on load, ignoring case. A blank value is
        /// registered under the no-version key.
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
