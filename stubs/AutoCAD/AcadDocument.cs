// Stand-in for an AutoCAD ActiveX drawing (Autodesk.AutoCAD.Interop.AcadDocument); compiled into Autodesk.Factory.Interop, whose embedded IAcadDocument and event delegates it uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop
{
    /// <summary>
    /// A drawing: the bytes of its file, its system variables and the commands run in it. Commands
    /// run at once, one per line; a line starting with "(" is a LISP expression. CLOSE closes the
    /// drawing. Each command raises EndCommand with its global name, each expression EndLisp.
    /// </summary>
    public class AcadDocument : IAcadDocument
    {
        private readonly AcadApplication m_application;
        private readonly Dictionary<string, object> m_variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private byte[] m_content;

        internal AcadDocument(AcadApplication application, string fullName, byte[] content)
        {
            m_application = application;
            FullName = fullName;
            m_content = content;
        }

        public event _DAcadDocumentEvents_EndCommandEventHandler EndCommand;

        public event _DAcadDocumentEvents_EndLispEventHandler EndLisp;

        /// <summary>
        /// Empty until a new drawing is saved.
        /// </summary>
        public string FullName { get; private set; }

        /// <summary>
        /// The commands and expressions run in this drawing, in order.
        /// </summary>
        public List<string> CommandHistory { get; } = new List<string>();

        public void Activate()
        {
            m_application.Documents.Active = this;
        }

        public void SaveAs(string FullFileName, object SaveAsType = null, object vSecurityParams = null)
        {
            File.WriteAllBytes(FullFileName, m_content);
            FullName = Path.GetFullPath(FullFileName);
        }

        public object GetVariable(string Name)
        {
            object value;
            if (!m_variables.TryGetValue(Name, out value))
            {
                throw new COMException("Unknown system variable " + Name);
            }
            return value;
        }

        public void SetVariable(string Name, object Value)
        {
            m_variables[Name] = Value;
        }

        public void SendCommand(string Command)
        {
            Run(Command);
        }

        public void PostCommand(string Command)
        {
            Run(Command);
        }

        private void Run(string text)
        {
            foreach (string line in text.Replace("\x03", "").Split('\n'))
            {
                string command = line.Trim();
                if (command.Length == 0)
                {
                    continue;
                }

                m_application.CommandStarted();
                try
                {
                    if (command.StartsWith("("))
                    {
                        CommandHistory.Add(command);
                        EndLisp?.Invoke();
                        continue;
                    }

                    string name = command.Split(' ')[0].TrimStart('_', '.', '-').ToUpperInvariant();
                    CommandHistory.Add(name);
                    if (name == "CLOSE")
                    {
                        m_application.Documents.Remove(this);
                    }
                    EndCommand?.Invoke(name);
                }
                finally
                {
                    m_application.CommandEnded();
                }
            }
        }
    }
}
