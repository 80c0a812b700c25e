// Stand-in for Inventor's user interface objects (UserInterfaceManager, ribbons and their tabs, environments, EnvironmentManager).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Inventor
{
    public class UserInterfaceManager
    {
        internal UserInterfaceManager(Application application)
        {
            Ribbons = new Ribbons(application);
        }

        public Ribbons Ribbons { get; }

        public Environments Environments { get; } = new Environments();
    }

    /// <summary>
    /// One ribbon per kind of active document: ZeroDoc without a document, Part, Assembly.
    /// Indexed from 1.
    /// </summary>
    public class Ribbons
    {
        private readonly Ribbon[] m_ribbons;

        internal Ribbons(Application application)
        {
            m_ribbons = new[] { new Ribbon(application, "ZeroDoc"), new Ribbon(application, "Part"), new Ribbon(application, "Assembly") };
        }

        public int Count
        {
            get { return m_ribbons.Length; }
        }

        public Ribbon this[int index]
        {
            get { return m_ribbons[index - 1]; }
        }
    }

    public class Ribbon
    {
        private readonly Application m_application;
        private readonly string m_internalName;

        internal Ribbon(Application application, string internalName)
        {
            m_application = application;
            m_internalName = internalName;
        }

        /// <summary>
        /// Whether this is the ribbon of the active document's kind.
        /// </summary>
        public bool Active
        {
            get
            {
                Document document = m_application.ActiveDocument;
                string kind = document is PartDocument ? "Part" : document is AssemblyDocument ? "Assembly" : document == null ? "ZeroDoc" : "";
                return kind == m_internalName;
            }
        }

        public RibbonTabs RibbonTabs { get; } = new RibbonTabs();
    }

    public class RibbonTabs
    {
        private readonly Dictionary<string, RibbonTab> m_tabs = new Dictionary<string, RibbonTab>();

        internal RibbonTab ActiveTab { get; set; }

        /// <summary>
        /// Throws COMException for an unknown internal name.
        /// </summary>
        public RibbonTab this[string internalName]
        {
            get
            {
                RibbonTab tab;
                if (!m_tabs.TryGetValue(internalName, out tab))
                {
                    throw new COMException("No ribbon tab " + internalName);
                }
                return tab;
            }
        }

        /// <summary>
        /// Adds a tab, as an add-in does for its commands.
        /// </summary>
        public RibbonTab Add(string internalName)
        {
            RibbonTab tab = new RibbonTab(this);
            m_tabs.Add(internalName, tab);
            return tab;
        }
    }

    /// <summary>
    /// One tab of a ribbon is active at a time.
    /// </summary>
    public class RibbonTab
    {
        private readonly RibbonTabs m_tabs;

        internal RibbonTab(RibbonTabs tabs)
        {
            m_tabs = tabs;
        }

        public bool Active
        {
            get { return m_tabs.ActiveTab == this; }
            set
            {
                if (value)
                {
                    m_tabs.ActiveTab = this;
                }
                else if (m_tabs.ActiveTab == this)
                {
                    m_tabs.ActiveTab = null;
                }
            }
        }
    }

    /// <summary>
    /// The environments add-ins define.
    /// </summary>
    public class Environments : IEnumerable
    {
        private readonly List<Environment> m_environments = new List<Environment>();

        /// <summary>
        /// Defines an environment of the add-in with this client id.
        /// </summary>
        public Environment Add(string clientId)
        {
            Environment environment = new Environment(clientId);
            m_environments.Add(environment);
            return environment;
        }

        public IEnumerator GetEnumerator()
        {
            return m_environments.GetEnumerator();
        }
    }

    public class Environment
    {
        internal Environment(string clientId)
        {
            ClientId = clientId;
        }

        /// <summary>
        /// Client id of the add-in that defined the environment.
        /// </summary>
        public string ClientId { get; }
    }

    /// <summary>
    /// The environment a document is edited in; null is the document's own base environment.
    /// </summary>
    public class EnvironmentManager
    {
        public Environment CurrentEnvironment { get; private set; }

        public void SetCurrentEnvironment(Environment environment)
        {
            CurrentEnvironment = environment;
        }
    }
}
