using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.Factory.Utils
{
    /// <summary>
    /// Writes objects as XML text and reads them back, with XmlSerializer.
    /// </summary>
    public static class SerializableUtil
    {
        public enum XmlSettings
        {
            /// <summary>
            /// Indented XML.
            /// </summary>
            None,

            /// <summary>
            /// XML without indentation.
            /// </summary>
            Compact,

            /// <summary>
            /// XML without indentation whose element texts are CDATA sections, so they keep every
            /// character as it is.
            /// </summary>
            CDataSerialization,
        }

        public static string SerializeToString(object obj)
        {
            return SerializeToString(obj, XmlSettings.None);
        }

        public static string SerializeToString(object obj, XmlSettings settings)
        {
            return SerializeToString(obj, settings, Encoding.Unicode);
        }

        /// <summary>
        /// The encoding is the one the XML declaration names.
        /// </summary>
        public static string SerializeToString(object obj, XmlSettings settings, Encoding encoding)
        {
            var text = new EncodedStringWriter(encoding);
            using (var writer = new SettingsXmlWriter(text, settings))
            {
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add(string.Empty, string.Empty);
                new XmlSerializer(obj.GetType()).Serialize(writer, obj, namespaces);
            }

            return text.ToString();
        }

        /// <summary>
        /// The object the XML describes, or the type's default when the text is empty or is no
        /// such object.
        /// </summary>
        public static T DeserializeFromString<T>(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return default(T);
            }

            try
            {
                using (var reader = new StringReader(xml))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Reads the object from XML in the stream; the encoding is detected.
        /// </summary>
        public static T Load<T>(Stream stream)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        private class EncodedStringWriter : StringWriter
        {
            private readonly Encoding m_encoding;

            internal EncodedStringWriter(Encoding encoding)
            {
                m_encoding = encoding;
            }

            public override Encoding Encoding
            {
                get { return m_encoding; }
            }
        }

        private class SettingsXmlWriter : XmlTextWriter
        {
            private readonly bool m_cdata;

            internal SettingsXmlWriter(TextWriter writer, XmlSettings settings)
                : base(writer)
            {
                Formatting = settings == XmlSettings.None ? Formatting.Indented : Formatting.None;
                m_cdata = settings == XmlSettings.CDataSerialization;
            }

            public override void WriteString(string text)
            {
                // A CDATA section cannot hold its own end marker; such text is escaped instead.
                if (m_cdata && (WriteState == WriteState.Element || WriteState == WriteState.Content))
                {
                    if (!text.Contains("]]>"))
                    {
                        WriteCData(text);
                        return;
                    }
                }

                base.WriteString(text);
            }
        }
    }
}
