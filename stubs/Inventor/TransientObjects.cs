// Stand-in for Inventor's transient objects (TransientObjects, NameValueMap, DataMedium, TranslationContext).
using System.Collections.Generic;

namespace Inventor
{
    public enum IOMechanismEnum
    {
        kUnspecifiedIOMechanism,
        kFileBrowseIOMechanism
    }

    public class TransientObjects
    {
        public DataMedium CreateDataMedium()
        {
            return new DataMedium();
        }

        public NameValueMap CreateNameValueMap()
        {
            return new NameValueMap();
        }

        public TranslationContext CreateTranslationContext()
        {
            return new TranslationContext();
        }
    }

    /// <summary>
    /// Named option values.
    /// </summary>
    public class NameValueMap
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        /// <summary>
        /// The indexed property Value[name]: C# reaches it through the map's own indexer.
        /// </summary>
        public NameValueMap Value
        {
            get { return this; }
        }

        public object this[string name]
        {
            get { return m_values[name]; }
            set { m_values[name] = value; }
        }

        public void Add(string name, object value)
        {
            m_values.Add(name, value);
        }

        public void Clear()
        {
            m_values.Clear();
        }
    }

    /// <summary>
    /// Where a translator reads or writes; the stand-in has no translators to hand it to.
    /// </summary>
    public class DataMedium
    {
    }

    public class TranslationContext
    {
        public IOMechanismEnum Type { get; set; }
    }
}
