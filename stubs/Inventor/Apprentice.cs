// Stand-in for Inventor Apprentice (ApprenticeServerComponent, ApprenticeServerDocument) and property sets (PropertySets, PropertySet, Property).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Inventor
{
    /// <summary>
    /// Reads Inventor files without Inventor.
    /// </summary>
    public class ApprenticeServerComponent
    {
        /// <summary>
        /// The folder Apprentice is installed in: the stand-in's own.
        /// </summary>
        public string InstallPath
        {
            get { return Path.GetDirectoryName(typeof(ApprenticeServerComponent).Assembly.Location); }
        }

        public ApprenticeServerDocument Open(string fullFileName)
        {
            return new ApprenticeServerDocument(fullFileName, DocumentContent.Load(fullFileName));
        }

        /// <summary>
        /// The stand-in reads a file whole when opening it and keeps none open.
        /// </summary>
        public void Close()
        {
        }
    }

    public class ApprenticeServerComponentClass : ApprenticeServerComponent
    {
    }

    public class ApprenticeServerDocument
    {
        internal ApprenticeServerDocument(string fullFileName, XElement content)
        {
            File = new File(fullFileName, content);
            DocumentInterests = new DocumentInterests(content);
            PropertySets = new PropertySets(content);
        }

        public File File { get; }

        public DocumentInterests DocumentInterests { get; }

        public PropertySets PropertySets { get; }
    }

    public class PropertySets : IEnumerable
    {
        private readonly List<PropertySet> m_sets;

        internal PropertySets(XElement content)
        {
            m_sets = content.Elements("PropertySet").Select(e => new PropertySet((string)e.Attribute("Name"), e)).ToList();
        }

        public PropertySet Add(string name)
        {
            PropertySet set = new PropertySet(name, new XElement("PropertySet"));
            m_sets.Add(set);
            return set;
        }

        public IEnumerator GetEnumerator()
        {
            return m_sets.GetEnumerator();
        }
    }

    public class PropertySet : IEnumerable
    {
        private readonly List<Property> m_properties;

        internal PropertySet(string name, XElement content)
        {
            Name = name;
            // Values read from the file always come back here as strings, while Inventor gives
            // each property its own type, such as a number, a boolean or a date.
            m_properties = content.Elements("Property").Select(e => new Property((string)e.Attribute("Name"), (string)e.Attribute("Value"))).ToList();
        }

        public string Name { get; }

        public Property Add(object value, string name)
        {
            Property property = new Property(name, value);
            m_properties.Add(property);
            return property;
        }

        public IEnumerator GetEnumerator()
        {
            return m_properties.GetEnumerator();
        }
    }

    public class Property
    {
        internal Property(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; set; }
    }
}
