/*
 * Runs a serializer pipeline whose steps are replaceable delegates. Saving runs CheckOkToUse,
 * StructureNormalizer, XML serialization with CDATA settings and UTF-16 encoding, then Encoder.
 * Loading runs CheckOkToUse, Decoder, then XML deserialization. Subclass constructors assign these
 * delegates after the identity defaults below are set, so their choices win.
 */
using System;
using System.Text;

using Autodesk.Factory.DataManagement.Util;
using Autodesk.Factory.DataManagement.Interfaces;
using Autodesk.Factory.Utils;

namespace Autodesk.Factory.DataManagement.Objects.ObjectSerializers
{
    internal abstract class BaseClass_ObjectXMLSerializer<TDataObject> : IObjectSerializer<TDataObject>
    {
        /// <summary>
        /// An empty version makes StoredObjectManager register the serializer under its no-version
        /// key.
        /// </summary>
        protected virtual string GetVersion()
        {
            return string.Empty;
        }

        string IObjectSerializer<TDataObject>.SchemaVersion
        {
            get
            {
                return GetVersion();
            }
        }

        public Type DataObjectType
        {
            get
            {
                return typeof(TDataObject);
            }
        }

        TDataObject IObjectSerializer<TDataObject>.DeserializeObject(string serializedObject)
        {
            CheckOkToUse();

            // Decoding comes before XML parsing, the reverse of the save order, so Decoder must
            // undo Encoder.
            serializedObject = Decoder(serializedObject);

            return SerializableUtil.DeserializeFromString<TDataObject>(serializedObject);
        }

        string IObjectSerializer<TDataObject>.SeralizeObject(TDataObject obj)
        {
            CheckOkToUse();

            string resultData = SerializableUtil.SerializeToString(StructureNormalizer(obj), SerializableUtil.XmlSettings.CDataSerialization, Encoding.Unicode);

            resultData = Encoder(resultData);

            return resultData;
        }

        protected Func<string, string> Decoder = (x) => { return x; };

        protected Func<string, string> Encoder = (x) => { return x; };

        protected Func<TDataObject, TDataObject> StructureNormalizer = (x) => { return x; };

        protected Action CheckOkToUse = () => { };

    }
}
