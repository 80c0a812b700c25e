using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Factory.Core.Settings
{
    /// <summary>
    /// Named string settings in groups, kept per user in Settings.xml under the user's
    /// application data folder; Save writes them.
    /// </summary>
    public static class SettingsManager
    {
        /// <summary>
        /// Guards s_document; Document and Find are only called while holding it.
        /// </summary>
        private static readonly object s_lock = new object();
        private static XDocument s_document;

        /// <summary>The per-user folder of the program's settings files.</summary>
        internal static string SettingsFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "Factory"); }
        }

        internal static string SettingsFilePath
        {
            get { return Path.Combine(SettingsFolder, "Settings.xml"); }
        }

        /// <summary>The value, or null when the setting was never set.</summary>
        public static string GetSetting(string group, string name)
        {
            lock (s_lock)
            {
                // Null when the group, the setting or its Value attribute is missing.
                return (string)Find(group, name, false)?.Attribute("Value");
            }
        }

        /// <summary>Sets the value; null removes the setting.</summary>
        public static void SetSetting(string group, string name, string value)
        {
            lock (s_lock)
            {
                if (value == null)
                {
                    // Removing a missing setting does nothing; a group left empty stays in the
                    // document.
                    Find(group, name, false)?.Remove();
                    return;
                }
                // Creates the group and setting elements when needed.
                Find(group, name, true).SetAttributeValue("Value", value);
            }
        }

        public static void Save()
        {
            lock (s_lock)
            {
                Directory.CreateDirectory(SettingsFolder);
                // Overwrites Settings.xml with everything in memory, including changes made by
                // other callers.
                Document.Save(SettingsFilePath);
            }
        }

        /// <summary>Drops the settings in memory; they are read from the file again on next use.</summary>
        internal static void Reload()
        {
            lock (s_lock)
            {
                // Unsaved changes are lost.
                s_document = null;
            }
        }

        private static XDocument Document
        {
            get
            {
                if (s_document == null)
                {
                    try
                    {
                        // A missing, unreadable or rootless file gives an empty Settings document;
                        // a failed read is not tried again until Reload.
                        s_document = File.Exists(SettingsFilePath) ? XDocument.Load(SettingsFilePath) : null;
                    }
                    catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Xml.XmlException)
                    {
                        System.Diagnostics.Trace.WriteLine("Settings not read: " + e.Message);
                    }
                    if (s_document?.Root == null)
                        s_document = new XDocument(new XElement("Settings"));
                }
                return s_document;
            }
        }

        private static XElement Find(string group, string name, bool create)
        {
            XElement root = Document.Root;
            // Only the first group and setting with a matching Name count; later duplicates are
            // ignored.
            XElement groupElement = root.Elements("Group").FirstOrDefault(g => (string)g.Attribute("Name") == group);
            if (groupElement == null)
            {
                // Without create, a missing group or setting gives null.
                if (!create)
                    return null;
                root.Add(groupElement = new XElement("Group", new XAttribute("Name", group)));
            }
            XElement setting = groupElement.Elements("Setting").FirstOrDefault(s => (string)s.Attribute("Name") == name);
            if (setting == null && create)
                groupElement.Add(setting = new XElement("Setting", new XAttribute("Name", name)));
            return setting;
        }
    }
}
