// Stand-in for Navisworks' application object (Autodesk.Navisworks.Api.Application): documents, events, GUI and resources.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Navisworks.Api.ApplicationParts;
using Autodesk.Navisworks.Api.Plugins;

namespace Autodesk.Navisworks.Api
{
    public static partial class Application
    {
        /// <summary>
        /// The one document of the Navisworks running in this process; null until the host opens it.
        /// </summary>
        public static Document MainDocument { get; private set; }

        public static Document ActiveDocument
        {
            get { return MainDocument; }
        }

        public static event EventHandler<EventArgs> Idle;

        public static event EventHandler<DocumentEventArgs> DocumentAdded;

        public static event EventHandler<DocumentEventArgs> DocumentRemoved;

        /// <summary>
        /// True when Navisworks was started through its automation interface.
        /// </summary>
        public static bool IsAutomated { get; internal set; }

        /// <summary>
        /// The user has not agreed to usage-data collection in the stand-in.
        /// </summary>
        public static bool IsUserDataCollectionEnabled
        {
            get { return false; }
        }

        public static ApplicationGui Gui { get; } = new ApplicationGui();

        public static ApplicationResources Resources { get; } = new ApplicationResources();

        /// <summary>
        /// The host's, once its plug-ins are loaded: creates the main document and raises DocumentAdded.
        /// Returns the main document that is open already, if any.
        /// </summary>
        public static Document OpenMainDocument()
        {
            if (MainDocument == null)
            {
                MainDocument = new Document();
                DocumentAdded?.Invoke(null, new DocumentEventArgs(MainDocument));
            }
            return MainDocument;
        }

        /// <summary>
        /// The host's, whenever its message loop has nothing to do: raises Idle, then the idle of the
        /// Windows Forms loop that Navisworks runs. Every handler runs; what they throw is thrown
        /// together afterwards.
        /// </summary>
        public static void RaiseIdle()
        {
            List<Exception> errors = new List<Exception>();
            List<Action> handlers = (Idle?.GetInvocationList() ?? new Delegate[0])
                .Select(h => (Action)(() => ((EventHandler<EventArgs>)h)(null, EventArgs.Empty))).ToList();
            handlers.Add(() => System.Windows.Forms.Application.RaiseIdle(EventArgs.Empty));
            foreach (Action handler in handlers)
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    errors.Add(e);
                }
            }
            if (errors.Count > 0)
            {
                throw new AggregateException(errors);
            }
        }

        /// <summary>
        /// The host's, when it quits: closes the main document (DocumentRemoved) and unloads the loaded
        /// plug-ins (OnUnloading). The plug-ins stay registered.
        /// </summary>
        public static void Exit()
        {
            Document document = MainDocument;
            if (document != null)
            {
                MainDocument = null;
                DocumentRemoved?.Invoke(null, new DocumentEventArgs(document));
            }
            foreach (PluginRecord record in Plugins)
            {
                record.UnloadPlugin();
            }
            IsAutomated = false;
        }
    }
}

namespace Autodesk.Navisworks.Api.ApplicationParts
{
    public class ApplicationGui
    {
        internal ApplicationGui()
        {
        }

        public MainWindow MainWindow { get; } = new MainWindow();
    }

    /// <summary>
    /// The stand-in draws no window of its own: its main window's handle is the id of this process,
    /// which is not zero and no other process has.
    /// </summary>
    public class MainWindow
    {
        internal MainWindow()
        {
        }

        public IntPtr Handle
        {
            get { return new IntPtr(Process.GetCurrentProcess().Id); }
        }
    }

    /// <summary>
    /// The strings of the loaded plug-ins. Each plug-in assembly ships a string table beside it,
    /// "&lt;assembly name&gt;.strings.txt": UTF-8, one "key=value" a line (the first '=' ends the key; "\n"
    /// in a value is a line break; blank lines and lines starting with '#' are skipped).
    /// </summary>
    public class ApplicationResources
    {
        private readonly Dictionary<Assembly, Dictionary<string, string>> m_tables = new Dictionary<Assembly, Dictionary<string, string>>();

        internal ApplicationResources()
        {
        }

        /// <summary>
        /// The string of the key in the tables of the registered plug-ins; null when none has it.
        /// </summary>
        public string TryGetString(string key)
        {
            foreach (Assembly assembly in Application.Plugins.Assemblies)
            {
                string value;
                if (Table(assembly).TryGetValue(key, out value))
                {
                    return value;
                }
            }
            return null;
        }

        private Dictionary<string, string> Table(Assembly assembly)
        {
            Dictionary<string, string> table;
            if (!m_tables.TryGetValue(assembly, out table))
            {
                table = new Dictionary<string, string>();
                string path = Path.Combine(Path.GetDirectoryName(assembly.Location), assembly.GetName().Name + ".strings.txt");
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path).Where(l => l.Contains('=') && !l.StartsWith("#", StringComparison.Ordinal)))
                    {
                        int equals = line.IndexOf('=');
                        table[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Replace("\\n", "\n");
                    }
                }
                m_tables[assembly] = table;
            }
            return table;
        }
    }
}
