// Stand-in for Navisworks' plug-in base classes and attribute (Autodesk.Navisworks.Api.Plugins: Plugin, AddInPlugin, PluginAttribute).
using System;

namespace Autodesk.Navisworks.Api.Plugins
{
    /// <summary>
    /// Base of every plug-in; created and loaded through its PluginRecord.
    /// </summary>
    public abstract class Plugin
    {
        protected virtual void OnLoaded()
        {
        }

        internal void Load()
        {
            OnLoaded();
        }
    }

    /// <summary>
    /// A plug-in run with string parameters, from a menu or through automation.
    /// </summary>
    public abstract class AddInPlugin : Plugin
    {
        public abstract int Execute(params string[] parameters);
    }

    /// <summary>
    /// Names a plug-in class; its id is Name + "." + DeveloperId.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginAttribute : Attribute
    {
        public PluginAttribute(string name, string developerId)
        {
            Name = name;
            DeveloperId = developerId;
        }

        public string Name { get; }

        public string DeveloperId { get; }

        public string ToolTip { get; set; }

        public string DisplayName { get; set; }
    }
}
