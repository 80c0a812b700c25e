// Stand-in for AutoCAD's ActiveX application object (Autodesk.AutoCAD.Interop.AcadApplication); compiled into Autodesk.Factory.Interop, whose embedded interfaces and event delegates it uses.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop
{
    /// <summary>
    /// An AutoCAD running inside this process. While it runs it is registered in the application
    /// domain's data under its ProgId, which is where Autodesk.Factory.Interop looks for running applications on a
    /// runtime without a running-object table.
    /// </summary>
    public class AcadApplication
    {
        private const string ProgId = "AutoCAD.Application";
        private int m_runningCommands;

        public AcadApplication()
        {
            Documents = new AcadDocuments(this);
            AppDomain.CurrentDomain.SetData(ProgId, this);
        }

        public event _DAcadApplicationEvents_EndOpenEventHandler EndOpen;

        public AcadDocuments Documents { get; }

        public AcadPreferences Preferences { get; } = new AcadPreferences();

        public bool Visible { get; set; }

        /// <summary>
        /// The stand-in has no window of its own.
        /// </summary>
        public int HWND
        {
            get { return 0; }
        }

        /// <summary>
        /// The executable AutoCAD runs in: this process.
        /// </summary>
        public string FullName
        {
            get { return Process.GetCurrentProcess().MainModule.FileName; }
        }

        /// <summary>
        /// Throws COMException when no drawing is open, as AutoCAD does.
        /// </summary>
        public AcadDocument ActiveDocument
        {
            get
            {
                if (Documents.Active == null)
                {
                    throw new COMException("No document is open.");
                }
                return Documents.Active;
            }
        }

        /// <summary>
        /// Quiescent unless a command is running.
        /// </summary>
        public AcadState GetAcadState()
        {
            return new AcadState(m_runningCommands == 0);
        }

        /// <summary>
        /// Creates the object of a ProgId inside AutoCAD's process, which is this one; throws when no
        /// loaded class carries that ProgId (for example the modules of the verticals).
        /// </summary>
        public object GetInterfaceObject(string ProgID)
        {
            return Microsoft.VisualBasic.Interaction.CreateObject(ProgID);
        }

        /// <summary>
        /// The stand-in draws nothing, so there is no view to zoom.
        /// </summary>
        public void ZoomExtents()
        {
        }

        /// <summary>
        /// Ends this AutoCAD: it is no longer registered as running.
        /// </summary>
        public void Quit()
        {
            if (AppDomain.CurrentDomain.GetData(ProgId) == this)
            {
                AppDomain.CurrentDomain.SetData(ProgId, null);
            }
        }

        internal void RaiseEndOpen(string fileName)
        {
            EndOpen?.Invoke(fileName);
        }

        internal void CommandStarted()
        {
            m_runningCommands++;
        }

        internal void CommandEnded()
        {
            m_runningCommands--;
        }
    }

    public class AcadState
    {
        internal AcadState(bool isQuiescent)
        {
            IsQuiescent = isQuiescent;
        }

        public bool IsQuiescent { get; }
    }

    public class AcadPreferences
    {
        public AcadPreferencesFiles Files { get; } = new AcadPreferencesFiles();
    }

    public class AcadPreferencesFiles
    {
        public string QNewTemplateFile { get; set; } = "";

        public string ActiveInvProject { get; set; } = "";
    }
}

namespace Autodesk.AutoCAD.Interop.Common
{
    /// <summary>
    /// Base of the document interface; the stand-in's drawings hold no database objects.
    /// </summary>
    public interface IAcadDatabase
    {
    }
}
