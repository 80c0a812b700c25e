// Stand-in for Navisworks' automation API (Autodesk.Navisworks.Api.Automation.NavisworksApplication).
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Navisworks.Api.Plugins;

namespace Autodesk.Navisworks.Api.Automation
{
    /// <summary>
    /// Drives the Navisworks that runs in this process (it runs while its main document is open),
    /// whose add-in plug-ins are those of Application.Plugins. A Navisworks file the automation writes
    /// lists the full paths of the model files it holds, one per line.
    /// </summary>
    public class NavisworksApplication
    {
        private readonly List<string> m_models = new List<string>();

        /// <summary>
        /// Starts Navisworks in this process, automated, unless it runs already, and attaches to it.
        /// </summary>
        public NavisworksApplication()
        {
            if (Application.MainDocument == null)
            {
                Application.IsAutomated = true;
                Application.OpenMainDocument();
            }
        }

        /// <summary>
        /// Attaches to the Navisworks running in this process; null when none runs.
        /// </summary>
        public static NavisworksApplication TryGetRunningInstance()
        {
            return Application.MainDocument != null ? new NavisworksApplication() : null;
        }

        public bool Visible { get; set; }

        /// <summary>
        /// The in-process Navisworks runs as long as the process.
        /// </summary>
        public void StayOpen()
        {
        }

        /// <summary>
        /// The stand-in shows no progress.
        /// </summary>
        public void EnableProgress()
        {
        }

        /// <summary>
        /// The stand-in shows no progress.
        /// </summary>
        public void DisableProgress()
        {
        }

        /// <summary>
        /// Loads the add-in plug-in if needed and returns what its Execute returns. Throws when no
        /// add-in plug-in with that id is registered.
        /// </summary>
        public int ExecuteAddInPlugin(string pluginId, params string[] parameters)
        {
            PluginRecord record = Application.Plugins.FindPlugin(pluginId);
            if (record == null || !record.IsEnabled)
            {
                throw new InvalidOperationException("No add-in plug-in " + pluginId + " is loaded.");
            }

            record.LoadPlugin();
            AddInPlugin addIn = record.LoadedPlugin as AddInPlugin;
            if (addIn == null)
            {
                throw new InvalidOperationException(pluginId + " is not an add-in plug-in.");
            }
            return addIn.Execute(parameters);
        }

        public void AppendFile(string fileName)
        {
            m_models.Add(ExistingFullPath(fileName));
        }

        public void SaveFile(string fileName)
        {
            File.WriteAllLines(fileName, m_models);
        }

        /// <summary>
        /// Writes the cache of a model file beside it, with the extension .nwc.
        /// </summary>
        public void CreateCache(string fileName)
        {
            File.WriteAllLines(Path.ChangeExtension(fileName, ".nwc"), new[] { ExistingFullPath(fileName) });
        }

        private static string ExistingFullPath(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Cannot open " + fileName, fileName);
            }
            return Path.GetFullPath(fileName);
        }
    }
}
