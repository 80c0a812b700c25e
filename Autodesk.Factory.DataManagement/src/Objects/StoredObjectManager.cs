/*
 * Converts data objects to and from a stored text form. The object's registered serializer
 * produces a data string, which is wrapped in a StoredObject with schema version, salt, context
 * info and a SHA-1 hash, and that wrapper is written as JSON. Serializers live in a static
 * registry keyed by type name and schema version, filled once by the static constructor. Loading
 * parses the wrapper, picks the serializer by its recorded version and checks the hash.
 * InternalDiagnosticMode, read once from an environment variable, switches both directions to
 * unwrapped raw data with no hash check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Autodesk.Factory.DataManagement.Interfaces;
using Autodesk.Factory.Core.Data.FactoryDataModel;
using static Autodesk.Factory.FactoryHost.Host;
using System.Web.Script.Serialization;

namespace Autodesk.Factory.DataManagement.Objects
{
    internal static class StoredObjectManager
    {
        private const string ENV_VAR_NAME = "FactoryEnableFDMWriteButton";

        /// <summary>
        /// Registry key suffix for serializers whose SchemaVersion is null or whitespace.
        /// </summary>
        private const string NO_VERSION = "__NOVERSION";

        /// <summary>
        /// Dictionary.Add throws on a repeated type and version pair, which would make the type
        /// initializer fail.
        /// </summary>
        static StoredObjectManager()
        {
            AddToSerializerRegistry(new ObjectSerializers.LayoutSerializerRawNoVersion());
            AddToSerializerRegistry(new ObjectSerializers.LayoutSerializer20181114());
        }

        private static void AddToSerializerRegistry<TDataObject>(IObjectSerializer<TDataObject> ser)
        {
            string schemaVersion = ser.SchemaVersion;

            if (string.IsNullOrWhiteSpace(schemaVersion))
            {
                schemaVersion = NO_VERSION;
            }

            // For example, the raw serializer's empty version gives FactoryModel___NOVERSION: type
            // name, separator underscore, then the constant.
            string registryKey = GetRegistryKey(ser.DataObjectType.Name, schemaVersion);

            serializerRegistry.Add(registryKey, ser);
        }

        /// <summary>
        /// Treats the matching key that compares greatest under culture-sensitive string.Compare as
        /// the latest. The match is a prefix test on the type name, so the no-version key is also a
        /// candidate.
        /// </summary>
        private static IObjectSerializer<TDataObject> FindSerializer<TDataObject>()
        {
            IObjectSerializer<TDataObject> result = null;

            string latestKey = null;
            string typeName = typeof(TDataObject).Name;

            foreach (string registeredKey in serializerRegistry.Keys)
            {
                if (registeredKey.StartsWith(typeName))
                {
                    if (latestKey == null)
                    {
                        latestKey = registeredKey;
                    }
                    else if (string.Compare(registeredKey, latestKey) > 0)
                    {
                        latestKey = registeredKey;
                    }
                }
            }

            if (latestKey != null)
            {
                result = (IObjectSerializer<TDataObject>)serializerRegistry[latestKey];
            }

            return result;
        }

        /// <summary>
        /// Exact lookup that ignores case. A null version yields a key ending in the separator,
        /// which matches no registered entry.
        /// </summary>
        private static IObjectSerializer<TDataObject> FindSerializer<TDataObject>(string schemaVersion)
        {
            string registryKey = GetRegistryKey(typeof(TDataObject).Name, schemaVersion);

            if (serializerRegistry.TryGetValue(registryKey, out object foundSerializer))
            {
                return (IObjectSerializer<TDataObject>)foundSerializer;
            }

            return null;
        }

        private static string GetRegistryKey(string objectType, string schemaVersion)
        {
            return string.Format("{0}_{1}", objectType, schemaVersion);
        }

        /// <summary>
        /// Values are stored as object so that serializers for different data types can share this
        /// one dictionary.
        /// </summary>
        private static Dictionary<string, object> serializerRegistry = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Null until first read, so the environment variable is read once per process and later
        /// changes to it are ignored.
        /// </summary>
        private static bool? internalDiagnosticMode = null;
        internal static bool InternalDiagnosticMode
        {
            get
            {
                if (!internalDiagnosticMode.HasValue)
                {
                    internalDiagnosticMode = ("1" == System.Environment.GetEnvironmentVariable(ENV_VAR_NAME));
                }

                return internalDiagnosticMode.Value;
            }
        }

        /// <summary>
        /// Any failure from parsing, serializer lookup, deserialization or the hash check is
        /// rethrown as FactoryDataModelException with the original as inner exception.
        /// </summary>
        internal static TDataObject StringToDataObject<TDataObject>(string storedObject)
        {
            try
            {
                return StringToDataObject_DoWork<TDataObject>(storedObject);
            }
            catch (Exception ex)
            {
                throw new Core.Data.Exceptions.FactoryDataModelException(string.Format(Properties.Resources.FailedToLoadDataObjectFromString, typeof(TDataObject).Name), ex);
            }
        }

        /// <summary>
        ///  Loads and converts a document to a data model.  Individual objects may handle change managemnt if the data model has changed or
        ///  even break the data model up into separate documents in the future.  Also performs verification of the data.
        /// </summary>
        private static TDataObject StringToDataObject_DoWork<TDataObject>(string storedObject)
        {
            TDataObject result = default(TDataObject);
            bool compareHash = true;

            // In diagnostic mode, text that fails to parse comes back as a wrapper with only
            // ObjectData set, so its SchemaVersion is null.
            StoredObject storedData = LoadStoredObjectFromString(storedObject);

            IObjectSerializer<TDataObject> serializer = FindSerializer<TDataObject>(storedData.SchemaVersion);

            Exception osException = null;
            bool osSucceeded = false;

            if (serializer != null)
            {
                try
                {
                    result = serializer.DeserializeObject(storedData.ObjectData);
                    osSucceeded = true;
                }
                catch (Exception ex)
                {
                    osException = ex;
                }
            }

            // The fallback applies only in diagnostic mode and only when the wrapper recorded no
            // version, as with raw text saved in that mode. It decodes with the no-version
            // serializer and turns off the hash check, because raw text carries no hash.
            if (!osSucceeded)
            {
                if (InternalDiagnosticMode)
                {
                    if (string.IsNullOrWhiteSpace(storedData.SchemaVersion))  // Only valid with no version number
                    {
                        serializer = FindSerializer<TDataObject>(NO_VERSION);

                        if (serializer != null)
                        {
                            try
                            {
                                result = serializer.DeserializeObject(storedData.ObjectData);
                                compareHash = false;
                            }
                            catch (Exception ex)
                            {
                                osException = ex;
                            }
                        }
                    }
                }
            }

            // An unknown version with no fallback leaves serializer null and ends here; a
            // serializer that was found but threw is reported below instead.
            if (serializer == null)
            {
                throw new ArgumentException(string.Format(Properties.Resources.UnableToFindObjectSerializer, typeof(TDataObject).Name));
            }

            if (osException != null)
            {
                throw new InvalidOperationException(Properties.Resources.DeserializationFailed, osException);
            }

            // The hash covers only ObjectData and Salt, so changes to ObjectType, SchemaVersion or
            // ContextInfo are not detected.
            if (compareHash)
            {
                string actualHashComputed = ComputeHash(storedData.ObjectData, storedData.Salt);

                if (actualHashComputed != storedData.Hash)
                {
                    throw new InvalidOperationException(string.Format(Properties.Resources.HashMismatch, storedData.Hash, actualHashComputed));
                }
            }

            return result;
        }

        /// <summary>
        /// Wraps any failure of the save path in FactoryDataModelException, the same way as
        /// StringToDataObject.
        /// </summary>
        internal static string DataObjectToString<TDataObject>(TDataObject obj)
        {
            try
            {
                return DataObjectToString_DoWork<TDataObject>(obj);
            }
            catch (Exception ex)
            {
                throw new Core.Data.Exceptions.FactoryDataModelException(string.Format(Properties.Resources.FailedToStoreDataObjectToString, typeof(TDataObject).Name), ex);
            }
        }

        private static string DataObjectToString_DoWork<TDataObject>(TDataObject obj)
        {
            IObjectSerializer<TDataObject> serializer = null;

            // Using the internal diagnostic flag, serialize the older format
            // This is done to fix the situation where the latest serializer has a bug in it
            // We need a way to keep using the older serializer that we know works.

            if (InternalDiagnosticMode)
            {
                // Diagnostic mode saves with the raw no-version serializer, whose guard allows
                // direct use only in this mode.
                serializer = FindSerializer<TDataObject>(NO_VERSION);
            }
            else
            {
                // This will fetch the latest object serializer available
                serializer = FindSerializer<TDataObject>();
            }

            if (serializer == null)
            {
                throw new ArgumentException(string.Format(Properties.Resources.UnableToFindObjectSerializer, typeof(TDataObject).Name));
            }

            // Setup a storage object, add the serialized object, compute a hash and serialize the storage object itself.

            StoredObject storedObject = new StoredObject()
            {
                ObjectType = serializer.DataObjectType.Name,
                SchemaVersion = serializer.SchemaVersion,
                Salt = Guid.NewGuid().ToString().Replace("-", string.Empty),
                ObjectData = serializer.SeralizeObject(obj)
            };

            storedObject.ContextInfo.Add("Product", HostApplicationUtility.ProductName);
            storedObject.ContextInfo.Add("ProductVersion", Autodesk.Factory.Core.Analytics.AnalyticsDataRecorder.ProductVersion);
            storedObject.ContextInfo.Add("DateTimeUTC", DateTime.UtcNow.ToString("s"));

            // The salt is a new GUID's 32 hex digits with dashes removed, so saving the same model
            // twice gives different salts and hashes.
            storedObject.Hash = ComputeHash(storedObject.ObjectData, storedObject.Salt);

            // In diagnostic mode only ObjectData is written, so salt, hash, version and context
            // info are dropped.
            return SaveStoredObjectToString(storedObject);
        }

        /// <summary>
        /// Appends the reversed salt to the data, hashes the UTF-16 bytes with SHA-1 and returns 40
        /// uppercase hex digits. For example, data "X" with salt "ab12" hashes "X21ba", and
        /// BitConverter output such as "0A-1B" becomes "0A1B".
        /// </summary>
        private static string ComputeHash(string data, string salt)
        {
            // Reverse the salt to build the salted data

            char[] dataArray = salt.ToCharArray();
            Array.Reverse(dataArray);
            salt = new string(dataArray);

            data += salt;

            System.Security.Cryptography.SHA1CryptoServiceProvider cryptoService = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            return BitConverter.ToString(cryptoService.ComputeHash(Encoding.Unicode.GetBytes(data))).Replace("-", "");
        }

        private static StoredObject LoadStoredObjectFromString(string storedObject)
        {
            StoredObject result = null;

            try
            {
                // The limit is set just above the input's length so that inputs longer than the
                // serializer's default limit still parse.
                JavaScriptSerializer jsSerializer = new JavaScriptSerializer() { MaxJsonLength = storedObject.Length + 10000 };
                result = jsSerializer.Deserialize<StoredObject>(storedObject);
            }
            catch (Exception ex) when (ex is ArgumentNullException
                                        || ex is ArgumentException
                                        || ex is InvalidOperationException)
            {
                // Only the three exception types above are handled. In diagnostic mode the whole
                // text becomes raw object data with no version, salt or hash; otherwise the
                // exception is rethrown unchanged.
                if (InternalDiagnosticMode)
                {
                    result = new StoredObject()
                    {
                        ObjectData = storedObject
                    };
                }
                else
                {
                    throw;
                }
            }

            return result;
        }

        private static string SaveStoredObjectToString(StoredObject obj)
        {
            if (InternalDiagnosticMode)
            {
                // Just return the data with no outer object
                return obj.ObjectData;
            }
            else
            {
                JavaScriptSerializer jsSerializer = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
                return jsSerializer.Serialize(obj);
            }
        }
    }
}
