using System;
using System.Linq;
using System.Text;

using Autodesk.Factory.DataManagement.Objects.VersionedObjectHandlers;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using Autodesk.Factory.Utils;
using Autodesk.Factory.DataManagement.Util;

namespace Autodesk.Factory.DataManagement.Objects.VersionedObjectSerializers
{
    /// <summary>
    /// This is a document that doesn't have a version specified or uses the default serialization structure.
    /// </summary>
    internal class LayoutSerializerNoVersion : IVersionedObjectSerializer<FactoryModel>
    {
        #region IVersioned
        /// <summary>
        /// An empty string means the data carries no version.
        /// </summary>
        public string SchemaVersion
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        #region IVersionedObjectSerializer
        /// <summary>
        /// Parses plain XML with no decompression.
        /// </summary>
        public FactoryModel DeserializeObject(string serializedObject)
        {
            return SerializableUtil.DeserializeFromString<FactoryModel>(serializedObject);
        }

        public string SeralizeObject(FactoryModel obj)
        {
            return SerializableUtil.SerializeToString(obj, SerializableUtil.XmlSettings.CDataSerialization, Encoding.Unicode);
        }

        /// <summary>
        ///  Data object type for this serializer
        /// </summary>
        public Type DataObjectType
        {
            get
            {
                return typeof(FactoryModel);
            }
        }
        #endregion
    }

    #pragma warning disable 1591

    /// <summary>
    ///  This implementation compresses the serialized data and stores it as base-64 encoded strings.
    /// </summary>
    internal class LayoutSerializer20181114 : LayoutSerializerNoVersion, IVersionedObjectSerializer<FactoryModel>
    {
        #region IVersioned
        /// <summary>
        /// Hides the base property. Callers through IVersionedObjectSerializer get this value,
        /// while callers through a LayoutSerializerNoVersion reference get the empty one.
        /// </summary>
        public new string SchemaVersion
        {
            get
            {
                // Differs from the "2018-11-14" returned by
                // ObjectSerializers.LayoutSerializer20181114, so the two never share a version
                // string.
                return "2018114";
            }
        }
        #endregion

        #region IVersionedObjectSerializer
        /// <summary>
        ///  De-serialize the data object.  Converts from string data stored to object data
        /// </summary>
        FactoryModel IVersionedObjectSerializer<FactoryModel>.DeserializeObject(string serializedObject)
        {
            // Convert from Base64 to base XML structure.
            string data = Base64Decode(serializedObject);
            data = StringCompression.Decompress(data);

            // Calls the public base method, which parses plain XML, not this explicit
            // implementation.
            return DeserializeObject(data);
        }

        /// <summary>
        ///  Serialize the data object.  Converts from data object to string data
        /// </summary>
        string IVersionedObjectSerializer<FactoryModel>.SeralizeObject(FactoryModel obj)
        {
            // Calls the public base method, so there is no recursion into this explicit
            // implementation.
            string resultData = SeralizeObject(obj);

            // Compress the serialized data into Base64 encoded text.
            resultData = StringCompression.Compress(resultData);
            return Base64Encode(resultData);
        }

        /// <summary>
        ///  Data object type for this serializer
        /// </summary>
        Type IVersionedObjectSerializer<FactoryModel>.DataObjectType
        {
            get
            {
                return DataObjectType;
            }
        }
        #endregion

        #region Private Methods
        private string Base64Encode(string plainText)
        {
            // Base64 of the text's UTF-8 bytes.
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        private string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
        #endregion
    }
}
