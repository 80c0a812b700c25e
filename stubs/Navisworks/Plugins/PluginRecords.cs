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
        /// Registers every class of the assembly that carries a PluginAttribute, not yet loaded. The
        /// classes are looked at without being loaded, so one that cannot load fails in LoadPlugin only.
        /// </summary>
        public IList<PluginRecord> AddPlugins(Assembly assembly)
        {
            List<PluginRecord> added = new List<PluginRecord>();
            foreach (Type type in assembly.GetTypes())
            {
                PluginAttribute attribute = type.GetCustomAttribute<PluginAttribute>(false);
                if (attribute != null && !type.IsAbstract)
                {
                    added.Add(DerivesFrom(type, typeof(DockPanePlugin))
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
        /// True when the type is the base or derives from it.
        /// </summary>
        public static bool DerivesFrom(Type type, Type baseType)
        {
            for (; type != null; type = type.BaseType)
            {
                if (type == baseType)
                {
                    return true;
                }
            }
            return false;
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
