// Stand-in for Inventor's add-ins and commands (ApplicationAddIns, ApplicationAddIn, CommandManager, ControlDefinitions, ControlDefinition).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Inventor
{
    /// <summary>
    /// The installed add-ins, each known by its client id.
    /// </summary>
    public class ApplicationAddIns : IEnumerable
    {
        private readonly List<ApplicationAddIn> m_addIns = new List<ApplicationAddIn>();

        /// <summary>
        /// Installs an add-in; it is loaded when activated.
        /// </summary>
        public ApplicationAddIn Add(string clientId, object automation)
        {
            ApplicationAddIn addIn = new ApplicationAddIn(clientId, automation);
            m_addIns.Add(addIn);
            return addIn;
        }

        public IEnumerator GetEnumerator()
        {
            return m_addIns.GetEnumerator();
        }
    }

    public class ApplicationAddIn
    {
        internal ApplicationAddIn(string clientId, object automation)
        {
            ClientId = clientId;
            Automation = automation;
        }

        public string ClientId { get; }

        /// <summary>
        /// The object the add-in offers to other programs.
        /// </summary>
        public object Automation { get; }

        public bool Activated { get; private set; }

        public void Activate()
        {
            Activated = true;
        }
    }

    /// <summary>
    /// Runs commands: the command executed last is the active one until it is stopped.
    /// </summary>
    public class CommandManager
    {
        public CommandManager()
        {
            ControlDefinitions = new ControlDefinitions(this);
        }

        public ControlDefinitions ControlDefinitions { get; }

        /// <summary>
        /// Internal name of the running command; empty when none runs.
        /// </summary>
        public string ActiveCommand { get; internal set; } = "";

        public void StopActiveCommand()
        {
            ActiveCommand = "";
        }
    }

    public class ControlDefinitions
    {
        private readonly CommandManager m_commandManager;
        private readonly Dictionary<string, ControlDefinition> m_definitions = new Dictionary<string, ControlDefinition>();

        internal ControlDefinitions(CommandManager commandManager)
        {
            m_commandManager = commandManager;
        }

        /// <summary>
        /// Throws COMException for an unknown internal name, as COM collections do.
        /// </summary>
        public ControlDefinition this[string internalName]
        {
            get
            {
                ControlDefinition definition;
                if (!m_definitions.TryGetValue(internalName, out definition))
                {
                    throw new COMException("No command " + internalName);
                }
                return definition;
            }
        }

        /// <summary>
        /// Defines a command, as an add-in does for its buttons.
        /// </summary>
        public ControlDefinition Add(string internalName)
        {
            ControlDefinition definition = new ControlDefinition(m_commandManager, internalName);
            m_definitions.Add(internalName, definition);
            return definition;
        }
    }

    public class ControlDefinition
    {
        private readonly CommandManager m_commandManager;

        internal ControlDefinition(CommandManager commandManager, string internalName)
        {
            m_commandManager = commandManager;
            InternalName = internalName;
        }

        public string InternalName { get; }

        public void Execute()
        {
            m_commandManager.ActiveCommand = InternalName;
        }
    }
}
