// Stand-in for Navisworks' plug-in registry (Application.Plugins and its PluginRecord entries).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Autodesk.Navisworks.Api
{
    public static partial class Application
    {
        /// <summary>
        /// The plug-ins known to the Navisworks running in this process.
        /// </summary>
        public static Plugins.PluginRecords Plugins { get; } = new Plugins.PluginRecords();
    }
}

namespace Autodesk.Navisworks.Api.Plugins
{
    public sealed class PluginRecords : IEnumerable<PluginRecord>
    {
        private readonly List<PluginRecord> m_records = new List<PluginRecord>();
        private readonly List<Assembly> m_assemblies = new List<Assembly>();

        /// <summary>
        /// The assemblies plug-ins were registered from; their string tables and images are the plug-ins'.
        /// </summary>
        internal IEnumerable<Assembly> Assemblies
        {
            get { return m_assemblies; }
        }

        /// <summary>
        /// Registers every class of the assembly that carries a PluginAttribute, not yet loaded.
        /// </summary>
        public IList<PluginRecord> AddPlugins(Assembly assembly)
        {
            List<PluginRecord> added = new List<PluginRecord>();
            foreach (Type type in assembly.GetTypes().Where(t => typeof(Plugin).IsAssignableFrom(t) && !t.IsAbstract))
            {
                PluginAttribute attribute = type.GetCustomAttribute<PluginAttribute>();
                if (attribute != null)
                {
                    added.Add(typeof(DockPanePlugin).IsAssignableFrom(type)
                        ? new DockPanePluginRecord(type, attribute)
                        : new PluginRecord(type, attribute));
                }
            }
            m_records.AddRange(added);
            if (!m_assemblies.Contains(assembly))
            {
                m_assemblies.Add(assembly);
            }
            return added;
        }

        /// <summary>
        /// The plug-in with the id Name.DeveloperId, or null.
        /// </summary>
        public PluginRecord FindPlugin(string id)
        {
            return m_records.Find(r => r.Id == id);
        }

        public IEnumerator<PluginRecord> GetEnumerator()
        {
            return m_records.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class PluginRecord
    {
        internal PluginRecord(Type pluginType, PluginAttribute attribute)
        {
            PluginType = pluginType;
            Name = attribute.Name;
            DeveloperId = attribute.DeveloperId;
        }

        /// <summary>
        /// The class of the plug-in.
        /// </summary>
        public Type PluginType { get; }

        public string Name { get; }

        public string DeveloperId { get; }

        public string Id
        {
            get { return Name + "." + DeveloperId; }
        }

        /// <summary>
        /// The stand-in enables every plug-in it registers.
        /// </summary>
        public bool IsEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Null until the plug-in is loaded.
        /// </summary>
        public Plugin LoadedPlugin { get; private set; }

        /// <summary>
        /// Creates the plug-in and calls its OnLoaded, once.
        /// </summary>
        public void LoadPlugin()
        {
            if (LoadedPlugin == null)
            {
                LoadedPlugin = (Plugin)Activator.CreateInstance(PluginType);
                LoadedPlugin.Load();
            }
        }

        /// <summary>
        /// Calls OnUnloading of the loaded plug-in and lets it go.
        /// </summary>
        internal void UnloadPlugin()
        {
            if (LoadedPlugin != null)
            {
                Plugin plugin = LoadedPlugin;
                LoadedPlugin = null;
                plugin.Unload();
            }
        }
    }

    public class DockPanePluginRecord : PluginRecord
    {
        internal DockPanePluginRecord(Type pluginType, PluginAttribute attribute)
            : base(pluginType, attribute)
        {
        }
    }
}
