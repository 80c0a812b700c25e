// Stand-in for Navisworks' plug-in attributes (Autodesk.Navisworks.Api.Plugins) and the plug-in licence attribute.
using System;

namespace Autodesk.Navisworks.Api.Plugins
{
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

    /// <summary>
    /// This stub's enum holds only None and Help; Navisworks' own AddInLocation also has other
    /// places, such as AddIn, Import and Export.
    /// </summary>
    public enum AddInLocation
    {
        None,
        Help
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddInPluginAttribute : Attribute
    {
        public AddInPluginAttribute(AddInLocation location)
        {
            Location = location;
        }

        public AddInLocation Location { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DockPanePluginAttribute : Attribute
    {
        public DockPanePluginAttribute(int preferredWidth, int preferredHeight)
        {
            PreferredWidth = preferredWidth;
            PreferredHeight = preferredHeight;
        }

        public int PreferredWidth { get; }

        public int PreferredHeight { get; }

        public bool FixedSize { get; set; }
    }

    public enum CallCanExecute
    {
        Always
    }

    /// <summary>
    /// A command a command-handler plug-in handles.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class CommandAttribute : Attribute
    {
        public CommandAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public bool CanToggle { get; set; }

        public string Shortcut { get; set; }

        public CallCanExecute CallCanExecute { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RibbonTabAttribute : Attribute
    {
        public RibbonTabAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public bool LoadForCanExecute { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RibbonLayoutAttribute : Attribute
    {
        public RibbonLayoutAttribute(string resourceName)
        {
            ResourceName = resourceName;
        }

        public string ResourceName { get; }
    }

    /// <summary>
    /// Names the localised strings of a plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StringsAttribute : Attribute
    {
        public StringsAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Autodesk.Navisworks.Internal.ApiImplementation
{
    /// <summary>
    /// The licence key of a plug-in. The stand-in host checks no key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseAttribute : Attribute
    {
        public PluginLicenseAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
