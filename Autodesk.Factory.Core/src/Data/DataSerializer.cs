using System.IO;
using System.Xml.Serialization;

namespace Autodesk.Factory.Core.Data
{
    /// <summary>Writes an object as the XML document of its data type TData.</summary>
    public abstract class DataSerializer<TData, TObj>
    {
        /// <summary>The document that stores the object.</summary>
        protected abstract TData ToData(TObj obj);

        public void Save(TObj obj, string path)
        {
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(TData)).Serialize(stream, ToData(obj), namespaces);
            }
        }
    }
}
