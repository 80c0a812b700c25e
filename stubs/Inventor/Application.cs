// Stand-in for Inventor's application object (Inventor.Application) and the options and version hanging off it.
using System;
using System.Linq;

namespace Inventor
{
    /// <summary>
    /// An Inventor running inside this process. While it runs it is registered in the application
    /// domain's data under its ProgId, where Autodesk.Factory.Interop looks for running applications on a runtime without
    /// a running-object table.
    /// </summary>
    public class Application
    {
        private const string ProgId = "Inventor.Application";

        public Application()
        {
            UserInterfaceManager = new UserInterfaceManager(this);
            AppDomain.CurrentDomain.SetData(ProgId, this);
        }

        public ApplicationAddIns ApplicationAddIns { get; } = new ApplicationAddIns();

        public CommandManager CommandManager { get; } = new CommandManager();

        public DesignProjectManager DesignProjectManager { get; } = new DesignProjectManager();

        public Documents Documents { get; } = new Documents();

        /// <summary>
        /// The visible document opened or added last, or null.
        /// </summary>
        public Document ActiveDocument
        {
            get { return Documents.LastOrDefault(d => d.Visible); }
        }

        public FileManager FileManager { get; } = new FileManager();

        /// <summary>
        /// The stand-in has no window of its own.
        /// </summary>
        public int MainFrameHWND
        {
            get { return 0; }
        }

        public PartOptions PartOptions { get; } = new PartOptions();

        /// <summary>
        /// The stand-in is ready as soon as it runs.
        /// </summary>
        public bool Ready
        {
            get { return true; }
        }

        public SketchOptions SketchOptions { get; } = new SketchOptions();

        public SoftwareVersion SoftwareVersion { get; } = new SoftwareVersion();

        public TransientObjects TransientObjects { get; } = new TransientObjects();

        public UserInterfaceManager UserInterfaceManager { get; }

        public bool Visible { get; set; }

        /// <summary>
        /// Ends this Inventor: it is no longer registered as running.
        /// </summary>
        public void Quit()
        {
            if (AppDomain.CurrentDomain.GetData(ProgId) == this)
            {
                AppDomain.CurrentDomain.SetData(ProgId, null);
            }
        }
    }

    public class SoftwareVersion
    {
        /// <summary>
        /// The stand-in stands for release 24, the one the program is built for.
        /// </summary>
        public int Major { get; set; } = 24;
    }

    public enum SketchCreationOnNewPartEnum
    {
        kNoSketch,
        kXYPlaneSketch,
        kYZPlaneSketch,
        kZXPlaneSketch
    }

    public class PartOptions
    {
        public SketchCreationOnNewPartEnum SketchCreationOnNewPart { get; set; } = SketchCreationOnNewPartEnum.kXYPlaneSketch;
    }

    public class SketchOptions
    {
        public bool AutoProjectPartOrigin { get; set; } = true;
    }
}
